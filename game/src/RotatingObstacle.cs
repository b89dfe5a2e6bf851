using UnityEngine;


/// <summary>
/// An obstacle that is rotating around itself.
/// </summary>
public class RotatingObstacle : InteractiveElement {
	public Transform rotatingTransform;
	public float angularSpeed = 150.0f;
  
	void DoUpdate() {
		// rotate around the Y axis
		if (renderers[0].isVisible){
			// Rotate works in local space by default, matching the Y-axis spin of the decoration.
			// This needs at least one renderer.
			rotatingTransform.Rotate(0, Time.deltaTime *angularSpeed, 0 );
        }
	}
	
	
  protected override void AddActions(TubeSegment parent){
		base.AddActions(parent);
		parent.AddAction(DoUpdate);
    }
}
