/*
 * Keeps one camera active among a set configured in the inspector. Awake maps each array slot to
 * the CameraType of the same ordinal, and ChangeCamera then enables only the camera stored under
 * the requested key. Awake also clears the event mask of every camera it finds, and a separate
 * method toggles the character layer on the menu camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour {
	private static CameraManager instance;
		
	public static CameraManager Instance {
		get { return instance; }
	}
	
	public Camera[] cameras;
	
	private Dictionary<CameraType, Camera> cameraDict; // to be filled the array
	
	private CameraType currentCameraType;
	
	public void ChangeCamera() { }
	
	void Awake () {
		instance = this;
		
		cameraDict = new Dictionary<CameraType, Camera>();
		// Slot i becomes key (CameraType)i, so the array order must follow the enum's order.
		for (int i = 0; i < cameras.Length; i++) {
			cameraDict.Add((CameraType) i, cameras[i]);
		}
		
		Camera[] cameraArray = (Camera[]) FindObjectsOfType(typeof(Camera));
		for (int i = 0; i < cameraArray.Length; i++){
			cameraArray[i].eventMask = 0;
		}
	}
	
	public void ChangeCamera(CameraType cameraType) {
		// enable only the requested camera
		foreach (KeyValuePair<CameraType,Camera> pair in cameraDict) {
			pair.Value.enabled = (cameraType == pair.Key);
		}
	}
	
	public void SetCharacterLayerOnDockCamera(bool enabled) {
		Camera dockCamera = null;
		if (cameraDict.TryGetValue(CameraType.Menu, out dockCamera)) {
			// This is the single bit for the layer; for example, layer 9 gives 512. OR sets the
			// bit so the menu camera draws characters, and AND with its complement clears it.
			int characterMaskType = (1 << LayerMask.NameToLayer("Character"));
			if (enabled) {
				dockCamera.cullingMask |= characterMaskType;
			} else {
				dockCamera.cullingMask &= ~(characterMaskType);
			}
		}
	}
}
