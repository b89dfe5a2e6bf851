/*
 * Tunes the speed particles to the game speed, taking the object's z position as the distance each
 * particle travels. Start applies the current speed with emission turned off.
 */
using UnityEngine;

public class SpeedEffectBehaviour : MonoBehaviour
{
	public ParticleSystem speedParticles;
	
	const float startAmountParticles = 4f;
	const float maxAmountParticles = 30f;
	float animationDistanceDelta;
	
	float particleDistance = 50f;
	float speedMultiplier = 2f;

	// Use this for initialization
	void Start ()
	{
		speedParticles = gameObject.particleSystem;
		particleDistance =  transform.position.z;
		UpdateParticleEmission (GameManager.Instance.Speed, false);
	}
	
	public void UpdateParticleEmission (float speed, bool emit)
	{
		particleSystem.enableEmission = emit;
		
		if (emit) {
			particleSystem.enableEmission = emit;
			// Lifetime times speed equals particleDistance whatever the multiplier. For example,
			// speed 50 at distance 50 gives delta 1, multiplier 2.75, a lifetime of about 0.364 s,
			// start speed -137.5, and a rate of 25 after clamping to 4..30.
			animationDistanceDelta = speed / particleDistance;
			speedMultiplier = 1.75f + animationDistanceDelta;
			speedParticles.startLifetime = (1 / animationDistanceDelta) / speedMultiplier;
			speedParticles.startSpeed = animationDistanceDelta * -particleDistance * speedMultiplier;
			speedParticles.emissionRate = Mathf.Clamp (Mathf.RoundToInt (speed / 2), startAmountParticles, maxAmountParticles);
		}
	}
	
	public void Reset()
	{
		particleSystem.Clear ();
	}
}
