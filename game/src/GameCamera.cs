/*
 * Drives the main game camera as a singleton: it follows the player target with damped motion,
 * shakes a child camera transform, fades a full-screen flash plane, and plays the joyride zoom
 * transition. Awake must run before the other members, because it caches the transform, the blur
 * component, the flash material and the box collider's bounds. Update handles the shake and the
 * follow. LateUpdate moves the cached box with the camera to make overlapped tunnel pieces and
 * pickups transparent during play, and tints the screen while a continue countdown runs.
 * FlashCamera, JoyRideTransition, SetFlashPlanColor and the continue branch all write the shared
 * flashPlaneColor.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour {
	private static GameCamera instance;
	
	private Transform	cachedTransform;
	
	public AudioClip joyrideEnterSound;
	public AudioLowPassFilter audioLowPassFilter;
	
    private BlurEffect	blurEffect;
	public Renderer			flashPlane;
	
	private Material		flashPlaneMat;
	private Color			flashPlaneColor;
	
	public  float			decreaseSpeed	= 0.5f;
    public  float			magnitude		= .15f ;
    public  float			xHz				= 20;
    public  float			yHz				= 50;
	
	/// <summary>
	/// Remaining shake strength. ShakeCamera sets it to magnitude and Update lowers it to zero; for
	/// example, 0.15 falling at 0.5 per second lasts 0.3 s.
	/// </summary>
	private float			currentMagnitude;
	
	public float			joyRideTransitionDuration = 2f;
	
	public float 			switchTime		= 1.42f;
	
	public AnimationCurve 	camFOVCurve;
	public AnimationCurve 	flashPlaneAlphaCurve;
	
	public new Camera 		camera;
	public Transform		targetTransform;
	public Transform		cameraTransform;

	public float 	 		smooth 			= 20;
	public float			camHeight		= 0.8f;
	
	public float			followLimiterX	= 0.75f;
	public float			followLimiterY	= 0.35f;
	
	/// <summary>
	/// The follow target; z is fixed in Awake to the starting depth, so following moves only x and
	/// y.
	/// </summary>
	private Vector3			calculatedPosition;
	
	public bool				follow;
	
	/// <summary>
	/// Pose captured in Awake and restored by MainMenuSettings.
	/// </summary>
	private Vector3 		initPosition;
	private Quaternion 		initRotation;
	
	public static GameCamera Instance {
		get { return(instance); }
	}
	
	private void Awake () {
		cachedTransform		= transform;
		initPosition 		= cachedTransform.position;
		initRotation 		= cachedTransform.rotation;
		
		instance			= this;
		
		// With both landscape sides excluded, AutoRotation can only choose among the remaining
		// allowed orientations.
		Screen.autorotateToLandscapeLeft	= false;
		Screen.autorotateToLandscapeRight	= false;
		Screen.orientation					= ScreenOrientation.AutoRotation;
		
		blurEffect			= camera.GetComponent<BlurEffect>();
		
		flashPlaneMat						= flashPlane.material;
		// The plane starts as fully transparent white.
		flashPlaneColor						= Color.white; 
		flashPlaneColor.a 					= 0f;
		flashPlaneMat.SetColor("_Color", flashPlaneColor);
		
		calculatedPosition.z 				= cachedTransform.position.z;	
		
		// The collider must be a BoxCollider or this cast throws. Its size and center are kept and
		// the component is destroyed, so LateUpdate tests overlap against a box it moves by hand
		// rather than through physics.
		BoxCollider col						= (BoxCollider)collider;
		colliderHalfSize 					= col.size / 2;
		colliderCenter						= col.center;
		Destroy(collider);
	}
	
    private void Update() {
		if (currentMagnitude > 0) {
			currentMagnitude -= decreaseSpeed * Time.deltaTime;
			if (currentMagnitude < 0){
				currentMagnitude = 0;
			}
	        // The offset goes on the child cameraTransform, leaving the followed parent position
	        // alone. On the frame the magnitude clamps to zero this still runs, which resets the
	        // offset to zero.
	        cameraTransform.localPosition = new Vector3 ( Mathf.Cos (Time.time * xHz) ,Mathf.Sin (Time.time * yHz) , 0) * currentMagnitude;
		}
		
		if (follow) {
			// Example: a target at x 2, y 1 gives x 1.5 and y 0.35 + 0.8 = 1.15.
			calculatedPosition.x				= targetTransform.position.x * followLimiterX;
			calculatedPosition.y				= targetTransform.position.y * followLimiterY + camHeight;
			// The lerp factor is deltaTime times smooth, about 0.33 at 60 fps, so each frame
			// covers a third of the remaining distance.
			cachedTransform.position			= Vector3.Lerp(cachedTransform.position, calculatedPosition, Time.deltaTime*smooth);
		}
	}
	
	public void JoyRideEffect () {
		StartCoroutine(JoyRideTransition());
		SoundManager.Instance.PlaySound(joyrideEnterSound, false, 1f, 128);
	}
	
	/////////////////
	// SHAKE CAMERA!
	/////////////////
	public void ShakeCamera() {
		currentMagnitude = magnitude;
    }
	
	public void StartFlashCamera (float flashDuration, Color color) {
		StartCoroutine(FlashCamera(flashDuration, color));
	}
	
	public IEnumerator FlashCamera (float flashDuration, Color color){
		float timer			= 0f;
		
		// Replaces the whole shared color, alpha included, so this tint stays for later alpha-only
		// writes.
		flashPlaneColor 	= color;
		flashPlane.enabled	= true;
		
		while (timer < 1f) {
			// Alpha starts near 0.67 (1/1.5) and falls linearly to zero as timer reaches 1 after
			// flashDuration seconds. A zero flashDuration makes timer infinite after the first
			// frame, which ends the flash.
			flashPlaneColor.a = (1-timer)/1.5f;
			flashPlaneMat.SetColor("_Color", flashPlaneColor);
			timer += Time.deltaTime / flashDuration;
			yield return null;
		}
		flashPlaneColor.a 		= 0f;
		flashPlaneMat.SetColor("_Color", flashPlaneColor);
		
		flashPlane.enabled		= false;
	}
	
	/////////////////////
	// Do Joy Ride!
	/////////////////////
	public IEnumerator JoyRideTransition () {
		flashPlane.enabled	= true;
		
		float joyrideTransTime = 0f;
		bool  stateChanged    = false;
		do {
			// Progress is clamped to 0..1; the level switch below compares its seconds with
			// switchTime.
			joyrideTransTime 			= Mathf.Clamp01(joyrideTransTime + Time.deltaTime / joyRideTransitionDuration);
			camera.fieldOfView 			= camFOVCurve.Evaluate(joyrideTransTime); 

			flashPlaneColor.a			= flashPlaneAlphaCurve.Evaluate(joyrideTransTime);
			flashPlaneMat.SetColor("_Color", flashPlaneColor);
			
			
			// The level switch runs once. With the defaults of 2 s and 1.42 s it fires at progress
			// 0.71; if switchTime exceeds the duration it never fires.
			if (!stateChanged && joyrideTransTime * joyRideTransitionDuration >= switchTime) {
				stateChanged		= true;
				LevelManager.Instance.JoyRide();
				Fighter.Instance.ResetPosition();
			}
			yield return null;
		} while (joyrideTransTime < 1);
		// Reached only after progress hits 1, so it always follows the level switch when that
		// fired.
		JoyRideManager.Instance.TransitionOver();
		flashPlane.enabled 	= false;
	}
	
	public bool BlurEnabled {
		get { return blurEffect.enabled;}	
		set { blurEffect.enabled = value;}
	}
	
	public void InGameSettings () {
		follow						= true;
		cachedTransform.rotation 	= Quaternion.identity;
	}
	
	public void MainMenuSettings() {
		follow						= false;
		cachedTransform.position 	= initPosition;
		cachedTransform.rotation 	= initRotation;
	}
	
	public void UpdateCollider () {
	}
	
	public void SetFlashPlanColor (Color color) {
		flashPlaneColor	= color;
		flashPlaneMat.SetColor("_Color", flashPlaneColor);
	}
	
	public void ShowFlashPlane (bool show) {
		flashPlane.enabled	= show;
	}
	
	
	private Vector3 colliderMin, colliderMax, colliderHalfSize, colliderCenter;
	/// <summary>
	/// During play or crash, the stored box is offset by the camera position to give world-space
	/// min and max corners for the overlap tests.
	/// </summary>
	private void LateUpdate () {
		switch (GameManager.Instance.CurrentState) {
		case State.Game :
		case State.Crash :
			colliderMin				= cachedTransform.position + colliderCenter - colliderHalfSize;
			colliderMax				= cachedTransform.position + colliderCenter + colliderHalfSize;
			
			LevelManager levelMgr	= LevelManager.Instance;
			foreach (TunnelElementCollider col in levelMgr.GetLevelColliders(0)) {
				if (col.CheckCameraCollision(colliderMin, colliderMax)) {
					// The insideCameraTrigger flag on each collider makes the calls fire only on
					// entering and leaving, not on every frame of overlap.
					if (col.insideCameraTrigger == false) {
						col.insideCameraTrigger		= true;
						col.Element.MakeTransparent();
					} 	
				} else {
					if (col.insideCameraTrigger) {
						col.insideCameraTrigger		= false;
						col.Element.MakeOpaque();
					}
				}	
			}
			
			// Same enter and leave handling for the second collider list.
			foreach (TunnelElementCollider col in levelMgr.GetLevelColliders(1)) {
				if (col.CheckCameraCollision(colliderMin, colliderMax)) {
					if (col.insideCameraTrigger == false) {
						col.insideCameraTrigger		= true;
						col.Element.MakeTransparent();
					} 	
				} else {
					if (col.insideCameraTrigger) {
						col.insideCameraTrigger		= false;
						col.Element.MakeOpaque();
					}
				}	
			}
			
			// Pickups track overlap on their sphereCollider flag but switch the whole pickup.
			foreach(PowerupPickup pickup in levelMgr.powerupPickups) {
				
				if (pickup.sphereCollider.CheckCameraCollision(colliderMin, colliderMax)) {
					if (pickup.sphereCollider.insideCameraTrigger == false) {
						pickup.sphereCollider.insideCameraTrigger	= true;
						pickup.MakeTransparent();
					} 	
				} else {
					if (pickup.sphereCollider.insideCameraTrigger) {
						pickup.sphereCollider.insideCameraTrigger	= false;
						pickup.MakeOpaque();
					}
				}	
			}
			break;
		case State.Continue :
			flashPlaneColor.a			= GameManager.Instance.ContinueCountDown * 0.75f; //make screen a bit lighter, not fully black
			flashPlaneMat.SetColor("_Color", flashPlaneColor);
			break;
		}
	}
}
