using UnityEngine;
using System.Collections;
using System;

//This class achieves a peculiar movement 
// of the monsters eyeballs, so that they look natural.
public class EyeTarget : MonoBehaviour {

	float lookRange =0.4f;
	public float sineRange =10;

	float randomTime;
	bool hasPriority;
	
	Transform eyeTargetTransform;
	
	int eyeTargetOffsetIndex;
	Vector3 baseOffset;
	
	Vector3[] eyeTargetOffsets= new Vector3[] {Vector3.zero, new Vector3(0, .15f, 0), Vector3.zero, new Vector3(-.5f, 0, 0), new Vector3(.5f, 0, 0)};//lower, upper, fixed, left far, right far,
	Vector3[] baseOffsets= new Vector3[] {new Vector3(0,.4f,0), new Vector3(0, .3f,0) };
	
	/// <summary>
	/// Starts with a quick movement, so hasPriority holds off random glances until it ends; the
	/// first random glance waits at least 5 seconds.
	/// </summary>
	void Start() {
		eyeTargetTransform = transform;
		randomTime = Time.time+5;
		eyeTargetTransform.localPosition = Vector3.right*UnityEngine.Random.Range(-lookRange, lookRange);
		
		baseOffset = baseOffsets[0];
		
		MoveTarget(true);
	}
	
	public void DoUpdate(){
		// Random glances run only while no quick movement holds priority; the next one comes 0.25
		// to 5 seconds later.
		if ( Time.time > randomTime && !hasPriority) {
			randomTime = Time.time + UnityEngine.Random.Range(0.25f, 5f);
			
			//Initially we dissable the lower point of view( For natural looking around )
			eyeTargetOffsetIndex = 0;
			MoveTarget(false);
		} 
	}
		
	void MoveTarget(bool quickEyeMovement)	{ 
		hasPriority = quickEyeMovement;
		// Only one transition runs at a time, so a new target cancels the one in progress.
		StopAllCoroutines();
		// 30% of the time the eyes go to baseOffset alone and the indexed offset is ignored;
		// otherwise a random sideways shift within ±lookRange is added to the indexed offset.
		StartCoroutine( EyeTransition(baseOffset + ((UnityEngine.Random.value < 0.3f) ? Vector3.zero : (Vector3.right * 	UnityEngine.Random.Range(-lookRange, lookRange))+eyeTargetOffsets[eyeTargetOffsetIndex]), quickEyeMovement) );
	}
	
	//This functions allows for monsters to look scared when near collectibles or anything bad.
	public void SetEyeTargetOffsetIndex(int index) {
		// Index must be 0 to 4, the length of eyeTargetOffsets.
		eyeTargetOffsetIndex = index;
		MoveTarget(true);
	}
	
	//This function allows for monsters to move its eyes, this is mostly used to notify users of how close they were from catching a power-up or a checkpoint
	public void SetBaseOffsetIndex(int i) {
		// Index must be 0 or 1. The new base applies only from the next MoveTarget.
		baseOffset = baseOffsets[i];
	}
	
	IEnumerator EyeTransition(Vector3 newOffset, bool quickEyeMovement)
	{
		float tTime = 0;//Transition upper control point to corresponding limit
		float waitTime = 0;
		
		float eyeSpeed = UnityEngine.Random.Range(0.75f, 3f);
		 // Quick movements are three times faster (2.25 to 9) and keep priority one more second
		 // after arriving.
		 if (quickEyeMovement) {
			eyeSpeed *= 3;
			waitTime = 1;
		}
		
		while (tTime < 1) {
			tTime+= Time.deltaTime*eyeSpeed;
			eyeTargetTransform.localPosition = Vector3.Lerp(eyeTargetTransform.localPosition,newOffset, tTime);
			
			yield return null;
		}
		yield return new WaitForSeconds(waitTime);
		hasPriority = false;
	}
	
}
