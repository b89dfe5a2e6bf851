/*
 * Dock boost effect that raises or lowers the shield at its configured scale speed.
 */
using UnityEngine;

public class DockEffectShielded : DockBoostEffect {

	public ShieldEffect shieldEffect;
	public float scaleSpeed;
	
	public override void SetActive(bool value)
	{
		shieldEffect.SetActive(value, scaleSpeed) ;
	}
}
