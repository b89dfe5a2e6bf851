/*
 * Animates a shield mesh. While it is enabled and visible, LateUpdate scrolls the texture's
 * vertical offset and spins it, using RealTime's unscaled delta. SetActive starts a coroutine that
 * scales the object between 0 and 1 and hides the renderer once the shield is fully down.
 * PowerShield swaps the texture on the material instance taken in Awake.
 */
using UnityEngine;
using System.Collections;

public class ShieldEffect : MonoBehaviour {

	public Transform shieldTransform;
	
	public Renderer shieldRenderer;
	public Texture2D normalShieldTexture;
	public Texture2D powerShieldTexture;
	
	public Vector2 uvAnimationRate = new Vector2( 0.6f, 1.0f);
	public float rotationSpeed = 30.0f;
	
	Vector2 uvOffset = Vector2.zero;
	Vector3 shieldScaleVector = new Vector3(1,0.7f,1);
	

	Material shieldMaterial;
	
	void Awake()
	{
		shieldMaterial = shieldRenderer.material;
		shieldRenderer.enabled = false;
	}

	bool scalingShield = false, shieldUp = false;
	
	float shieldScale = 0;
	
	void LateUpdate()
	{
		if (shieldRenderer.enabled && shieldRenderer.isVisible){
			
			// The offset wraps once it reaches 1, so it stays within about 0..1.
			if (uvOffset.y < 1) uvOffset.y += RealTime.Instance.deltaTime;
			else uvOffset.y = RealTime.Instance.deltaTime;
			
			shieldTransform.Rotate(0,0,RealTime.Instance.deltaTime * rotationSpeed, Space.Self);
			shieldRenderer.material.SetTextureOffset("_MainTex", uvOffset);
		}
	}
	
	public void PowerShield(bool isPowerShield)
	{
		shieldMaterial.SetTexture("_MainTex", isPowerShield ? powerShieldTexture : normalShieldTexture);
	}
	
	public void SetActive(bool value, float scaleSpeed)
	{
		// A repeated call with the current state is ignored.
		if (shieldUp == value) return;
		
		shieldUp = value;
		// During a running scale, only shieldUp changes; the coroutine reads it each step, so it
		// reverses direction without restarting.
		if (!scalingShield)
		{
			shieldScale = (value ? 0.0f : 1.0f);
			scalingShield = true;
			StartCoroutine(ScaleShield(scaleSpeed));
		}
	}
	
	IEnumerator ScaleShield(float scaleSpeed){
		shieldRenderer.enabled = true;
		do{
			// Uses scaled Time.deltaTime, unlike LateUpdate. With scaleSpeed 2, a full rise takes
			// 0.5 seconds.
			shieldScale = Mathf.Clamp01(shieldScale + Time.deltaTime * scaleSpeed * (shieldUp ? 1 : -1));
			// Scales this object's own transform, with y flattened to 0.7 of x and z.
			transform.localScale = shieldScaleVector * shieldScale;
			yield return null;
		}while(shieldScale != (shieldUp ? 1 : 0));
		shieldRenderer.enabled = shieldUp;
		scalingShield = false;
	}
}
