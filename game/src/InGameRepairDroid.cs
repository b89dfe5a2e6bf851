/*
 * Animates the repair droid while Fighter reports it up: it orbits the ship in a randomly
 * reversing direction, bobs in and out, faces the ship, and throws welding sparks with sound when
 * close. ActivateDroid sets a random start angle and plays a sound, ShowDroid toggles every child
 * renderer, and Fighter calls both.
 */
using UnityEngine;

public class InGameRepairDroid : MonoBehaviour {
	public float rotationSpeed = 50;
	
	private int[] directionValue = new int[2] {-1, 1};
		
	/// <summary>
	/// Hides the inherited transform and is assigned in Start, so Update works on this cached
	/// reference.
	/// </summary>
	private new Transform transform;
	public Transform droidTransform;
	
	private Renderer[] droidRenderers;
		
	void Awake() {
		droidRenderers = GetComponentsInChildren<Renderer>();
	}
		
	void Start () {
		
		transform = base.transform;
		
	}
	
	private int direction;
	private float switchDirTime = 0;
	
	public ParticleSystem weldingSparks;
	private float weldTime;
	public AudioClip[] droidSound, weldSound;
	public Transform repairDoneSphere;
	
	void Update () {
		if(Fighter.Instance.DroidUp) {
			// The sine is clamped at 0, so for half of each cycle the droid rests at its nearest
			// point, 0.18.
			float yPosition = Mathf.Clamp01(Mathf.Sin(Time.time * 2));
			float zPosition = Mathf.Lerp(0.18f, 0.35f, yPosition);
			droidTransform.localPosition = new Vector3(0, 0, zPosition); 
			
			// Every 0.5 to 2 seconds, direction picks index 0 or 1, meaning a y spin of -1 or +1.
			if(Time.time > switchDirTime) {
				direction = UnityEngine.Random.Range(0, 2);
				switchDirTime = Time.time + UnityEngine.Random.Range(0.5f, 2f);
			}
			
			if(Time.time > weldTime) {
				// Sparks need z under 0.20, that is yPosition below about 0.12, so they mostly
				// fall while the droid is close.
				if(zPosition < 0.20f) {
					weldingSparks.Emit(UnityEngine.Random.Range(5, 7));
					SoundManager.Instance.PlaySound(weldSound[UnityEngine.Random.Range(0, weldSound.Length)]);
				}
				
				weldTime = Time.time + UnityEngine.Random.Range(0.3f, 0.9f);
			}
			
			transform.Rotate(new Vector3(0.1f, directionValue[direction], 0.1f) * (Time.deltaTime * rotationSpeed));
		
			// LookRotation needs a non-zero vector, so facing is skipped when the two positions
			// coincide.
			if(transform.position - droidTransform.position != Vector3.zero) {
				Quaternion lookTarget = Quaternion.LookRotation(transform.position - droidTransform.position);
				droidTransform.rotation = lookTarget;
			}
		}
	}
	
	
	public void ActivateDroid() {
		// Integer Random.Range excludes its maximum, so each angle falls in 340 to 379, within 20
		// degrees of zero.
		transform.eulerAngles = new Vector3(UnityEngine.Random.Range(340, 380), UnityEngine.Random.Range(340, 380), 0);
		
		SoundManager.Instance.PlaySound (droidSound [UnityEngine.Random.Range (0, droidSound.Length)]);
	}
	
	public void ShowDroid(bool show) {
		foreach(Renderer toggleRenderer in droidRenderers) {
			toggleRenderer.enabled = show;
		}
	}
}
