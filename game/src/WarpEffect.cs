/*
 * Animates a warp visual each time DoUpdate is called. It scrolls the texture of each enabled
 * renderer, with uvOffset's two slots matched by index to warpRenderer and uvAnimationRate. It
 * also spins the background and pulses and spins the highlight, all timed by RealTime.
 */
using UnityEngine;

public class WarpEffect : MonoBehaviour {
	
	public Transform collectibleTransform;
	public Vector2[] uvAnimationRate;
	public Renderer[] warpRenderer;
	public Transform WarpBG;
	public Transform highlight;
	private Transform cachedTransform;
		
	public float angularSpeed = 150.0f;
	private Vector2[] uvOffset = new Vector2[]{Vector2.zero, Vector2.zero};
	public float highlightAngularSpeed = 150.0f;
	public float pulsateAmount = 1.0f;
	public float pulsateSpeed = 10.0f;
	
	public void DoUpdate() 
	{
		for(int a = 0; a < warpRenderer.Length; a++) {
		if(warpRenderer[a].enabled)
		{
			// Offsets wrap with % 1; a rate of 0.5 at deltaTime 0.1 adds 0.05 per frame, a full
			// loop every 2 seconds.
			uvOffset[a].x = (uvOffset[a].x + uvAnimationRate[a].x * RealTime.Instance.deltaTime) % 1.0f;
			uvOffset[a].y = (uvOffset[a].y + uvAnimationRate[a].y * RealTime.Instance.deltaTime) % 1.0f;
			
			warpRenderer[a].material.SetTextureOffset("_MainTex", uvOffset[a]);
		}
		}
		if (WarpBG)
			WarpBG.localRotation *= Quaternion.AngleAxis(RealTime.Instance.deltaTime * angularSpeed, Vector3.up);
		
		if(highlight)
		{
			// PingPong runs from 0 to pulsateAmount and is divided by 5, so with the default of 1
			// the scale swings between 1 and 1.2.
			highlight.localScale = Vector3.one + (Vector3.one *(Mathf.PingPong(RealTime.Instance.time*pulsateSpeed, pulsateAmount)/5.0f));
			highlight.localRotation *= Quaternion.AngleAxis(RealTime.Instance.deltaTime * highlightAngularSpeed, Vector3.up);
		}
	}
}
