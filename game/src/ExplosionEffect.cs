/*
 * Plays a one-shot explosion by growing an explosion mesh, a flare and an optional shock wave over
 * frames in a coroutine, then hiding them again. eTime runs from 0 to 1 at eSpeed per second and
 * drives all three scales. The coroutine runs either from Start when explodeInstantly is set or
 * from TriggerExplosion.
 */
using UnityEngine;
using System.Collections;


public class ExplosionEffect : MonoBehaviour {

	public float eSize = 3;
	public float eSpeed = 5;
		
	private float eTime;
		
	public Transform explosion, flare;
	public ParticleSystem smoke;
	public Transform shockWave;
		
	public bool explodeInstantly = false,
				destroyAfterwards = false;
		
	void Start(){
			
		// All parts start hidden at zero scale, so nothing shows until Explode runs.
		explosion.localScale = Vector3.zero;
		flare.localScale = Vector3.zero;
			
		if(shockWave != null){
			shockWave.localScale = Vector3.zero;
		}
			
			if(explodeInstantly) StartCoroutine(Explode());
		
	}
		
	public void TriggerExplosion(){
		StartCoroutine(Explode());
	}
		
	public IEnumerator Explode(){
			
		// The 180 degree yaw turns the effect round, and the random roll of up to 30 degrees
		// either way varies each blast.
		transform.eulerAngles = new Vector3( 0, 180, UnityEngine.Random.Range(-30f, 30f) );
			
		if(smoke != null){
			smoke.Emit(15);
		}

		
		do {
		
			// At the default eSpeed of 5 the loop lasts about a fifth of a second.
			eTime += Time.deltaTime * eSpeed;
			// Lerp clamps its t, so this grows and settles at 1; at eTime 0.5 the scale is
			// Lerp(0.5, 1, 0.5) = 0.75.
			explosion.localScale = Vector3.one * Mathf.Lerp(eTime, 1, eTime);
			// The flare peaks early, then shrinks to 0; with eSize 3 and eTime 0.5 it is Lerp(1.5,
			// 0, 0.5) = 0.75.
			flare.localScale = Vector3.one * Mathf.Lerp(eTime * eSize, 0, eTime);
			
			if(shockWave != null){
				shockWave.localScale = Vector3.one * eTime * (eSize/3);
			}
			
			yield return null;

		} while(eTime < 1);
			
		explosion.localScale = Vector3.zero;
		flare.localScale = Vector3.zero;
		if(shockWave != null){
			shockWave.localScale = Vector3.zero;
		}
		// eTime goes back to 0 so a later TriggerExplosion replays from the start.
		eTime = 0;
			
		if(destroyAfterwards) Destroy(gameObject);
			
	}

}
