/*
 * Gives a camera a handheld sway by adding small sine-driven pitch and yaw to the rotation
 * captured in Start; an owner must call DoUpdate each frame.
 */
using UnityEngine;

public class DockCamHandheldEffect : MonoBehaviour {
	
	Transform cameraTransform;
	
	Quaternion camInitRotation;
	public float	xAmplitude;
	public float	yAmplitude;
	
	void Start () {
		cameraTransform = transform;
		camInitRotation = cameraTransform.rotation;
	}
	
	public void DoUpdate(){
		float tmpNoise = Mathf.Sin(RealTime.Instance.time*2.4f);
		float tmpNoise2 = Mathf.Sin(RealTime.Instance.time*1.7f);
		// Pitch is sin(2.4t)·sin(1.7t)·xAmplitude and yaw sin(1.7t)·yAmplitude, so each stays
		// within plus or minus its amplitude.
		cameraTransform.rotation = camInitRotation * Quaternion.Euler (tmpNoise*tmpNoise2*xAmplitude, tmpNoise2*yAmplitude, 0);
	}
}
