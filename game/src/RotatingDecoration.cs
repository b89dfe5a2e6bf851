using UnityEngine;

/// <summary>
/// A TunnelElement that rotates a decoration object around its local Y axis
/// </summary>
public class RotatingDecoration : TunnelElement {
	public Transform rotatingObjectTransform;
	public float angularSpeed = 150.0f;
	
	private Vector3 up = Vector3.up;
  
	void DoUpdate() {
		// rotate around the Y axis
		if (renderers[0].isVisible){
			// Scaled by frame time, so the speed is in degrees per second: 150 at 60 fps gives 2.5
			// degrees per frame. Skipped while the first renderer is off screen.
			rotatingObjectTransform.localRotation *= Quaternion.AngleAxis(Time.deltaTime *angularSpeed, up);
        }
	}
	
	
  protected override void AddActions(TubeSegment parent){
		base.AddActions(parent);
		parent.AddAction(DoUpdate);
    }
}
