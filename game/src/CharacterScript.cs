/*
 * Drives a character model's idle behaviour through the legacy Animation component: a looping base
 * clip, random one-shot variations blended over it, eyes that track a target, and timed eyelid
 * blinks. Awake records the clip names in component order, and Start configures each clip by its
 * position in that list. ChangeCharacter shows or hides the model and restarts both timers.
 * DoUpdate then fires a blink or a variation whenever Time.time passes its stored deadline.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CharacterScript : MonoBehaviour
{
	public Character character;
	public LocalizedString characterName;
	public FighterCore dockFighter;
	public FighterCore gameFighter;
	public Transform spine1Transform;
	public Transform neckTransform;
	public Renderer eyelidRenderer;
	public Transform eyelidTransform;
	public AnimationCurve eyelidAnimCurve;
	/// <summary>
	/// Divides the random intervals in DoUpdate, so a value of 2 halves the time between blinks and
	/// between variations.
	/// </summary>
	public float restlessness = 1f;
	
	private List<string> animations = new List<string>();
	private AnimationState idleTop;
	private AnimationState idleVariation1;
	private AnimationState idleVariation2;
	private AnimationState idleVariation3;
	private AnimationState headVariation1;
	private AnimationState headVariation2;
	private float doNewBLinkTime;
	private float doNewAnimTime;
	private int animIndexer;
	public Transform[] eyes = new Transform[2];
	public LocalizedString quote;
	public Transform lookTarget;
	private int animSeed;
	private int keyNo;
	private Renderer[] renderers;
	public int unlockAmount;
	public ExhaustColor exhaustColor;

	private void Awake()
	{
		this.renderers = GetComponentsInChildren<Renderer>();

		animation.Stop();
		
		foreach(AnimationState animationState in animation)
		{
			// Start reads this list by position, so the component needs at least six clips in this
			// order: base idle, three idle variations, then two head variations.
			this.animations.Add(animationState.name);
		}
	}
	
	private void Start() 
	{
		this.idleTop = animation[this.animations[0]];
		this.idleTop.weight = 1f;
		// The loop runs on layer 1 and every variation on layer 2, so a blended variation takes
		// weight ahead of the loop while it plays.
		this.idleTop.layer = 1;
		this.idleTop.wrapMode = WrapMode.Loop;
		this.idleTop.blendMode = AnimationBlendMode.Blend;
		this.idleVariation1 = animation[this.animations[1]];
		this.idleVariation1.layer = 2;
		this.idleVariation1.wrapMode = WrapMode.Once;
		this.idleVariation1.blendMode = AnimationBlendMode.Blend;
		this.idleVariation2 = animation[this.animations[2]];
		this.idleVariation2.layer = 2;
		this.idleVariation2.wrapMode = WrapMode.Once;
		this.idleVariation2.blendMode = AnimationBlendMode.Blend;
		this.idleVariation3 = animation[this.animations[3]];
		this.idleVariation3.layer = 2;
		this.idleVariation3.wrapMode = WrapMode.Once;
		this.idleVariation3.blendMode = AnimationBlendMode.Blend;
		this.headVariation1 = animation[this.animations[4]];
		this.headVariation1.weight = 0.7f;
		this.headVariation1.speed = 1.0f;
		this.headVariation1.layer = 2;
		this.headVariation1.wrapMode = WrapMode.Once;
		this.headVariation1.blendMode = AnimationBlendMode.Blend;
		this.headVariation2 = animation[this.animations[5]];
		this.headVariation2.weight = 0.7f;
		this.headVariation2.speed = 1.0f;
		this.headVariation2.layer = 2;
		this.headVariation2.wrapMode = WrapMode.Once;
		this.headVariation2.blendMode = AnimationBlendMode.Blend;
	}

	public void ChangeCharacter(bool select)
	{
		foreach(Renderer renderer in this.renderers)
		{
			renderer.enabled = select;
		}
		
		if(this.eyelidRenderer != null)
		{
			// Hidden even when selecting, because DoBlink turns it on only for the length of a
			// blink.
			this.eyelidRenderer.enabled = false;
		}
		
		this.doNewBLinkTime = Time.time + UnityEngine.Random.Range(0.5f, 10f);
		this.doNewAnimTime = Time.time + UnityEngine.Random.Range(0.5f, 4f);
		
		animation[this.animations[0]].enabled = select;
	}

	public void DoUpdate()
	{
		foreach(Transform eye in this.eyes)
		{
			eye.LookAt(this.lookTarget);
		}
		
		if(this.eyelidRenderer != null && Time.time > this.doNewBLinkTime)
		{
			// With restlessness 1 the next blink is 0.5 to 7 seconds away; with 2 it is 0.25 to
			// 3.5 seconds away.
			this.doNewBLinkTime = Time.time + UnityEngine.Random.Range(0.5f, 7f) / this.restlessness;
			StartCoroutine(this.DoBlink());
		}

		if(Time.time > this.doNewAnimTime)
		{
			this.doNewAnimTime = Time.time + UnityEngine.Random.Range(5f, 8f) / this.restlessness;
			this.DoNewAnimation();
		}
	}

	public IEnumerator DoBlink()
	{
		float timePhase = 0;
		// The phase advances this much per second, so a full blink lasts between 1/12 and 1/5 of a
		// second.
		var blinkSpeed = UnityEngine.Random.Range(5f,12f);	
		do {
			var eyelidRotation = new Vector3(0,0,eyelidAnimCurve.Evaluate(timePhase));
			timePhase += Time.deltaTime * blinkSpeed;
			eyelidTransform.localEulerAngles = eyelidRotation;
			eyelidRenderer.enabled = true;
			yield return null;
		}while(timePhase < 1);
		eyelidRenderer.enabled = false;
	}
	
	private void DoNewAnimation()
	{
		var oldAnimSeed = this.animSeed;
		
		this.animSeed = UnityEngine.Random.Range(1, 6);
		
		// Range(1, 6) yields 1 to 5, and the starting value 0 never matches. A repeat of 1 to 4
		// moves to the next index and a repeat of 5 re-rolls among 1 to 4, so no variation plays
		// twice in a row.
		if(this.animSeed == oldAnimSeed)
		{
			if(this.animSeed == 5)
			{
				this.animSeed = UnityEngine.Random.Range(1, 5);
			}
			else if(this.animSeed != 5)
			{
				this.animSeed++;
			}
		}
		
		// Fades the chosen clip to a weight of 0.75 to 1 over 0.5 to 0.75 seconds.
		animation.Blend(this.animations[animSeed], UnityEngine.Random.Range(0.75f, 1f), UnityEngine.Random.Range(0.5f, 0.75f));
		// Variations 1 to 5 map to eye-offset indices 0 to 4.
		this.lookTarget.GetComponent<EyeTarget>().SetEyeTargetOffsetIndex(this.animSeed - 1);
	}
}
