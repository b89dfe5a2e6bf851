using UnityEngine;

/// <summary>
/// Shows the EMP as a squashed tube that grows from zero to full scale once per second, fades out
/// and jitters in roll.
/// </summary>
public class EMPEffect : MonoBehaviour {
// This script makes sure the ellipsoid model for the EMP effect
// looks proper. It is stretched around a Z axis, so a cone is made around 
// that, player can visually see a wave of distorted air (really a rotating 
// squashed tube)
	
	public Color color;
	/// <summary>
	/// Colour to return to after a red flash ends.
	/// </summary>
	private Color baseColor;
	
	private float scaleFactor;
	
	private new Renderer renderer;
	
	private float effectUpdateCounter;
	private float effectUpdateFrequency = 0.06f;
	
	private int[] direction = new int[2];
	
	private Material material;
	
	private float  startTime;
	
	private bool flash;
	private float t = 1.0f;
	
	/// <summary>
	/// Starts hidden; Activate makes it visible.
	/// </summary>
	void Start () {
		direction[0] = -1;
		direction[1] = 1;
		
		baseColor = color;
		
		renderer = GetComponent<Renderer>();
		renderer.enabled = false;
		material = renderer.material;
	}
	
	void Update () {
		if(renderer.enabled){
			// Cycles 0..1 every second of RealTime since activation.
			scaleFactor = Mathf.Repeat(RealTime.Instance.time - startTime, 1);
			
			if(flash){
				color = Color.red;
				// t starts at 1, so the flash only shows after fireEMP sets it to 0, and lasts
				// about one second.
				if(t >= 1){
					t = 1;
					flash = false;
					color = baseColor;
				}
				
				t += RealTime.Instance.deltaTime;
			}
			
			
			effectUpdateCounter += RealTime.Instance.deltaTime;
			// Rotates only every 0.06 s, with random speed and sign, so the spin looks jittery.
			if(effectUpdateCounter > effectUpdateFrequency){
				effectUpdateCounter = 0;	
				transform.Rotate(0, 0, RealTime.Instance.deltaTime * 
					UnityEngine.Random.Range(50f, 250f) * direction[UnityEngine.Random.Range(0,2)]);
			}
			
			// Alpha drops from 0.3 to 0 as the cycle runs, e.g. scaleFactor 0.5 gives 0.15.
			color.a = Mathf.Clamp01((1 - scaleFactor)*0.3f);
			material.color = color;
			
			// Lerp of s to 1 by s gives s*(2-s): 0 at start, 0.75 at half, 1 at the end.
			transform.localScale = Vector3.Lerp(Vector3.one * scaleFactor, Vector3.one, scaleFactor);
		}
	}
	
	public void Activate(){
		// Restarting only when hidden keeps a running cycle from jumping back.
		if(renderer.enabled == false){
			// startTime uses RealTime, the clock Update reads, so each cycle grows from zero.
			startTime = RealTime.Instance.time;
			renderer.enabled = true;
		}
	}
	
	public void Deactivate(){
		renderer.enabled = false;
	}
	
	public void fireEMP(){
		flash = true;
		t = 0;
	}
}
