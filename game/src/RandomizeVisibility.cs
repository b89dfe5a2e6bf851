using UnityEngine;

/// <summary>
/// A TunnelElement that is allowed to randomize child visibility
/// 
/// The child can contain more than one interactiveElement, each of which
/// is randomly made visible or invisible
/// </summary>
public class RandomizeVisibility : TunnelElement {
	public bool onlyOneVisibleAtATime = true;
	public bool atLeastOneAlwaysVisible = true;
	
	void PostSetup() {
		if (onlyOneVisibleAtATime){
			// only one visible at a time
			int randomNormalVisible = Random.Range(atLeastOneAlwaysVisible ? 0 : -1, tunnelElements.Length);	// only one, or none		
			for ( int i = 0; i < tunnelElements.Length; i++) {
				tunnelElements[i].IsVisible = (i == randomNormalVisible);
            }        
        } else {
			// more than one
			bool anyVisible = true;
			// Each element is shown on a coin flip, independently of the others.
			foreach (TunnelElement randomNormal in tunnelElements){
				randomNormal.IsVisible = (Random.value > 0.5f);
				anyVisible &= (!randomNormal.IsVisible);	// stays true while none is visible
			}	
			
			// all are invisible
			if (atLeastOneAlwaysVisible && anyVisible){
				// set one visible
				tunnelElements[Random.Range(0, tunnelElements.Length)].IsVisible = true;
			}
		}
	}
	
   protected override void AddActions(TubeSegment parent){
		base.AddActions(parent);
		// PostSetup runs through the parent segment's action list, after the actions the base
		// class adds.
		parent.AddAction(PostSetup);
   }
}
