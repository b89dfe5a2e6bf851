/*
 * Moves and animates the player's ship each frame: lane changes, barrel rolls, idle bobbing and
 * shadow placement, and runs the per-frame collision sweep; it also switches the repair droid,
 * blink, bling, shield and EMP effects. Update stores where the ship was, moved back by one frame
 * of level speed, and LateUpdate then moves the ship and ray-casts from that point to the new
 * position against level colliders, pickups and the wall colliders, passing hits to GameManager.
 * Move and BarrelRoll share rollTime and completeRoll, so a half roll that stops at 0.25 is
 * finished by the next lane change. Other code reaches the live component through the static
 * Instance set in Awake.
 */
using System;
using UnityEngine;
using System.Collections;

public class Fighter : MonoBehaviour {
	
	#region Singleton
	/// <summary>
	/// Set in Awake; the most recently awakened Fighter wins.
	/// </summary>
	private static Fighter instance;
	
	public static Fighter Instance {
		get {
			return instance;
		}
	}
	#endregion
	
	// Transforms
	public Transform movementTransform;
	public Transform auxMovementTransform;
	public Transform auxRotationTransform;
	public Transform barrelRollTransform;
	public Transform animationRotationTransform;
	
	// Animations
	public Animation movementAnimComp;
	public Animation shakeAnimComp;
	public AnimationClip[] verticalAnimations;
	public AnimationClip[] horizontalAnimations;
	public AnimationClip[] shakeAnimations;
	private string laneChangeAnimationName = string.Empty,
		shakeAnimationName = string.Empty;
	
	// Lane changes
	public float laneChangeSpeed = 4;
	private Direction changeDirection;
	private bool moving = false;
	private float changeTime;
	private Vector3 startPos, endPos;
	/// <summary>
	/// Indexed by the log2 of a Direction value in Move, so index 0 to 3 means left, right, up and
	/// down, and that log2 must land in 0..3.
	/// </summary>
	private Vector3[] positionOffset = new Vector3[] { Vector3.left, Vector3.right, Vector3.up, Vector3.down };
	
	// Bobbing
	public float springPower = 0.25f;
	private Vector3 initialPosition;
	/// <summary>
	/// Phase of the two bobbing curves, each wrapping from 1 back to 0.
	/// </summary>
	private float lerpTime1, lerpTime2;
	public AnimationCurve animCurve1, animCurve2; // Defines the fighter's "floating" animation
	
	// Shaking
	public float shakeDuration = 2.0f; // How long to shake the fighter
	public float shakeMagnitude = 0.15f;
	public float shakeRotationMagnitude = 45.0f;
	public float shakeXHz = 20.0f;
	public float shakeYHz = 50.0f;
	
	// Bobbing
	public float bobbingAmplitude = 0.15f;
	public float bobbingSpeed = 10;
	/// <summary>
	/// Raised to 2.5 when a lane change ends, then decays towards 1, briefly making the bobbing
	/// faster and wider.
	/// </summary>
	private float bobbingDamper = 1;
	public float bobbingHz = 1.0f;
	
	
	// Barrel rolls
	private bool isRolling = false;
	public float rollDuration;
	private Orientation rollOrientation;
	private float rollTime;
	
	private Vector3 eulerRotation = Vector3.zero;
	
	/// <summary>
	/// Sign applied to the roll angle: -1 or 1, picked at random for each half roll.
	/// </summary>
	private float rollDirection = -1; // left or right
	/// <summary>
	/// Flipped by each BarrelRoll call; starts true, so the first roll is a half roll.
	/// </summary>
	private bool completeRoll = true;
	
	// Explosions
	public ExplosionEffect explosionScript, gameOverExplosionScript;
	
	
	// Bling
	public AnimationCurve blingAnimation;
	public Transform blingModel;
	private float blingTime = 0;
	
	// Sounds
	public AudioClip explosionSound;
	public AudioClip[] laneSwooshSound, barrelRollSound;
	
	// Shadow projection
	public Transform shadowProjection;
	private Vector3 shadowPosition, shadowLocalScale;
	public Renderer shadowRenderer;
	
	// Smoke particles
	public ParticleSystem smokeParticleSystem;
	public ParticleSystem sparksParticleSystem;
	
	// Shields
	public ShieldEffect shieldEffect;
	public float scaleSpeed;
	
	// Repair droids
	public Transform droidTransform;
	public float droidScaleSpeed;
	/// <summary>
	/// True while a ScaleDroid coroutine runs, so Droid never starts a second one.
	/// </summary>
	private bool scalingDroid;
	private bool droidUp;
	private float droidScale;
	public InGameRepairDroid droidScript;
	
	// LifePod
	private bool isBlinking;
	// Blink Power Effect
	private AnimationCurve blinkLifePodCurve = new AnimationCurve
		(
				new Keyframe(0f, 0f),
				new Keyframe(0.4f, 0f),
				new Keyframe(0.5f, 1f),
				new Keyframe(0.6f, 0f),
				new Keyframe(0.7f, 1f),
				new Keyframe(0.8f, 0f),
				new Keyframe(0.9f, 1f),
				new Keyframe(1f, 1f)
		);
	/// <summary>
	/// Seconds the blink curve is stretched over; with the curve ending at time 1, the default 5
	/// makes every curve unit last 5 seconds.
	/// </summary>
	public float blinkLifePodDuration = 5;
	public Material[] blinkMaterials = new Material[0];
	/// <summary>
	/// Shared materials saved when a blink starts, restored by StopBlink.
	/// </summary>
	private Material[] blinkOriginalMaterials = new Material[0];
	public Color blinkColor1 = Color.white;
	public Color blinkColor2 = Color.white;
	
	// EMP
	public EMPEffect empEffect;
	
	// Collision detection
	private Vector3 oldPosition;
	/// <summary>
	/// Unit direction from oldPosition to the current position, used by every ray-cast in
	/// LateUpdate.
	/// </summary>
	private Vector3 direction;
	private float distance;
	
	/// <summary>
	/// LateUpdate reads indices 0 to 3, so this array needs at least four entries.
	/// </summary>
	public TunnelElementCollider[] tunnelWallColliders;
	#region Unity Functions

	// Properties
	public bool Moving { get { return moving; } }
	public Direction ChangeDirection { get { return changeDirection; } }
	public Orientation RollOrientation { get { return rollOrientation; } }
	public bool DroidUp { get { return droidUp; } }
	
	public FighterManager fighterManager;
	/// <summary>
	/// -1 marks "not read yet"; the first property read fills it from FighterManager.Radius.
	/// </summary>
	private float colliderDiameter = -1, 
				  colliderRadius = -1;
	/// <summary>
	/// Cached because FighterManager.Radius destroys its collider on first read and only its own
	/// cached value survives.
	/// </summary>
	public float ColliderDiameter {
		get {
			if(colliderDiameter == -1) {
				colliderDiameter = fighterManager.Radius * 2;
				
			}
			return colliderDiameter;	
			      
		} 
	}
	public float ColliderRadius { 
		get {
			if(colliderRadius == -1) {
				colliderRadius = fighterManager.Radius;
			}
			return colliderRadius;	
		}
	}
	
	public GameCamera gameCamera;
	
	void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// Registers every lane-change clip under its own name so Move can play it by name, then speeds
	/// each clip up by laneChangeSpeed.
	/// </summary>
	void Start () {
		// Add lane changing animations
		foreach(AnimationClip verticalAnimation in verticalAnimations) {
			movementAnimComp.AddClip(verticalAnimation, verticalAnimation.name);	
		}
		foreach(AnimationClip horizontalAnimation in horizontalAnimations) {
			movementAnimComp.AddClip(horizontalAnimation, horizontalAnimation.name);	
		}
		
		foreach(AnimationState animation in movementAnimComp) {
			animation.speed = laneChangeSpeed;
		}
		// The shadow keeps a fixed height of -1.4 and the depth of the aux transform; LateUpdate
		// updates only x.
		shadowPosition = new Vector3(0, -1.4f, auxMovementTransform.position.z);
		shadowLocalScale = Vector3.one;
	}
	
	void Update() {	
		// Taking the start point before LateUpdate moves the ship makes the ray span this frame's
		// whole motion.
		oldPosition = movementTransform.position;
		// Moving the start back by one frame of level speed makes the ray cover forward travel
		// too, even when the ship sits still in z.
		oldPosition.z -= GameManager.Instance.Speed * Time.deltaTime;
		// Clears the bobbing tilt so nothing carries over into this frame's start point;
		// FighterBobbing sets it again in LateUpdate.
		auxRotationTransform.rotation = Quaternion.identity;
	}
	
	/// <summary>
	/// In Game state the ship moves and animates, then falls through to the Crash case, which
	/// places the shadow and runs collision checks; in Crash state only that second half runs.
	/// </summary>
	void LateUpdate () {
		switch(GameManager.Instance.CurrentState) {
		case State.Game:
			if(moving) {
				
				// Evaluate lane changing
				changeTime = Mathf.Clamp01(changeTime + Time.deltaTime * laneChangeSpeed);
				if(changeTime == 1) {
					moving = false;
					// Above the 2.3 clamp in FighterBobbing, so the first frame brings it down to
					// 2.3 and it then decays by one per second to 1.
					bobbingDamper = 2.5f;
					changeDirection = Direction.None;
					fighterManager.ShowTrail(false);
				}
				movementTransform.position = Vector3.Lerp(startPos, endPos, changeTime);
			}
			
			FighterBobbing(10, 1, auxMovementTransform, auxRotationTransform);
			
			// Evaluate barrel roll
			if(isRolling) {
				// A full roll takes a third of a second: rollTime goes from 0 to 1 at three units
				// per second.
				rollTime = rollTime + Time.deltaTime * 3;
				
				if(completeRoll) {
					if(rollTime >= 1) {
						rollTime = 0;
						isRolling = false;
						fighterManager.ShowTrail(false);
						MissionsManager.Instance.HandleEvent(MissionEventType.BarrelRoll, 1);
					}
				}
				else { // half roll
					// A half roll stops at 0.25, which is 90 degrees; rollTime keeps that value,
					// so the next Move calls BarrelRoll instead of a lane animation and the roll
					// carries on from 90 degrees to 360.
					if(rollTime >= 0.25f) {
						rollTime = 0.25f;
						isRolling = false;
						fighterManager.ShowTrail(false);
					}
				}
				
				eulerRotation = animationRotationTransform.localRotation.eulerAngles;
				// rollTime maps straight to angle: 0.25 gives 90 degrees and 1 gives a full 360,
				// in rollDirection's sense.
				eulerRotation.z = 360 * rollTime * rollDirection;
				barrelRollTransform.localRotation = Quaternion.Euler(eulerRotation);
				
				// Narrows the shadow as the ship turns on its side: rollTime 0.125 gives 0.75,
				// 0.25 gives 0.5, and 0.5 returns it to 1.
				shadowLocalScale.x = 1 - (Mathf.PingPong(rollTime, 0.25f) * 2);
				shadowProjection.localScale = shadowLocalScale;
			}
			else if(moving) {
				// Only Right and Down have cases: Right mirrors the animated yaw and roll, Down
				// mirrors the pitch, and both jump to None to apply the rotation; Left and Up
				// match no case and apply nothing here.
				switch(changeDirection) {
				case Direction.Right:
					eulerRotation = animationRotationTransform.eulerAngles;
					eulerRotation.z = -eulerRotation.z;
					eulerRotation.y = -eulerRotation.y;
					goto case Direction.None;
				case Direction.Down:
					eulerRotation = animationRotationTransform.eulerAngles;
					eulerRotation.x = -eulerRotation.x;
					goto case Direction.None;
				case Direction.None:
					animationRotationTransform.rotation = Quaternion.Euler(eulerRotation);
					break;
				}
			}

			// Falls through so Game state runs the same shadow and collision code as Crash state.
			goto case State.Crash;
		case State.Crash:
			// The 1.1 factor moves the shadow slightly farther sideways than the ship.
			shadowPosition.x = auxMovementTransform.position.x * 1.1f;
			shadowProjection.position = shadowPosition;
			
			// Magnitude is taken before Normalize, so distance is the true travel length and
			// direction a unit vector.
			direction = movementTransform.position - oldPosition;
			distance = Vector3.Magnitude(direction);
			direction = Vector3.Normalize(direction);
			
			// Colliders from two groups are swept the same way, one after the other; elements that
			// aren't visible are skipped.
			foreach(TunnelElementCollider c in LevelManager.Instance.GetLevelColliders(0)) {
				if(c.Element.IsVisible) {
					IntersectionType intersectionType = c.RayCast(oldPosition, 
						movementTransform.position, direction,
						distance, changeDirection);
					
					// Both tests are separate ifs, so one ray can report entering and exiting on
					// the same frame; only the frontal, sideways and graze bits are passed on.
					if((intersectionType & IntersectionType.Entering) == IntersectionType.Entering) {
						GameManager.Instance.HandleCollision(c.Element, 
							intersectionType & IntersectionType.FrontalSidewaysAndGraze);
					} if((intersectionType & IntersectionType.Exiting) == IntersectionType.Exiting) {
						GameManager.Instance.HandleTriggerExit(c.Element);	
					}
				}
			}
			
			foreach(TunnelElementCollider c in LevelManager.Instance.GetLevelColliders(1)) {
				if(c.Element.IsVisible) {
					IntersectionType intersectionType = c.RayCast(oldPosition, 
						movementTransform.position, direction,
						distance, changeDirection);
					
					if((intersectionType & IntersectionType.Entering) == 
						IntersectionType.Entering) {
						GameManager.Instance.HandleCollision(c.Element, 
							intersectionType & IntersectionType.FrontalSidewaysAndGraze);
					} if((intersectionType & IntersectionType.Exiting) == 
						IntersectionType.Exiting) {
						GameManager.Instance.HandleTriggerExit(c.Element);	
					}
				}
			}
		
			// Any result other than NotColliding counts as a pickup and is always reported as
			// frontal.
			foreach(PowerupPickup p in LevelManager.Instance.powerupPickups) {
				if(p.sphereCollider.RayCast(oldPosition, 
					movementTransform.position, direction,
					distance, changeDirection) != IntersectionType.NotColliding) {
					GameManager.Instance.HandleCollision(p, 
						IntersectionType.Frontal);
				}	
			}
			
			// Wall hits are only checked for entering and always reported as sideways.
			for(int i = 0; i < 4; ++i) {
				if((tunnelWallColliders[i].RayCast(oldPosition, 
					movementTransform.position, direction,
					distance, changeDirection) & 
					IntersectionType.Entering) == 
					IntersectionType.Entering) {
					GameManager.Instance.HandleCollision(tunnelWallColliders[i].Element,
						IntersectionType.Sideways);
				}	
			}
			
			break;
		}
		
		
	}
	
	#endregion
	#region Public Methods
	
	/// <summary>
	/// Starts a lane changing animation towards the given direction if not already 
	/// moving
	/// </summary>
	public void Move(Direction direction) {
		// A call during a lane change is ignored until changeTime reaches 1.
		if(!moving) {
			fighterManager.ShowTrail(true);
			changeDirection = direction;
			startPos = movementTransform.position;
			// End point is one unit from the start in the chosen direction.
			endPos = startPos + positionOffset[SFTools.GetLog2_DeBruijn((int)direction)];
			changeTime = 0;
			
			// Non-zero rollTime means a half roll is parked at 90 degrees, so this lane change
			// finishes that roll instead of playing a lane clip.
			if(rollTime > 0) {
				BarrelRoll();
			} else {
				switch(direction) {
				case(Direction.Left): case(Direction.Right):
					laneChangeAnimationName = horizontalAnimations[UnityEngine.Random.Range(0, horizontalAnimations.Length)].name;
					break;
				case Direction.Up: case Direction.Down:
					laneChangeAnimationName =verticalAnimations[UnityEngine.Random.Range(0, verticalAnimations.Length)].name;
					break;
				}
				
				// Rewind restarts the clip even when the same name was played last time.
				movementAnimComp.Rewind();
				movementAnimComp.Play(laneChangeAnimationName);
			}
			
			
			// Plays for every accepted lane change, rolls included.
			SoundManager.Instance.PlaySound(laneSwooshSound[UnityEngine.Random.Range(0, laneSwooshSound.Length)]);
			
			
			moving = true;
		}
	}
	
	public void BarrelRoll() {
		// Toggling makes calls alternate between half and full rolls; the half roll picks its
		// direction, and the full roll that follows keeps it.
		completeRoll = !completeRoll;
		fighterManager.ShowTrail(true);
		if(completeRoll) {
			rollOrientation = Orientation.Horizontal;
			SoundManager.Instance.PlaySound(barrelRollSound[0]);
		}
		else {
			rollDirection = UnityEngine.Random.value < 0.5f ? -1 : 1;
			SoundManager.Instance.PlaySound(barrelRollSound[1]);
			rollOrientation = Orientation.Vertical;
		}
		
		isRolling = true;
	}
	
	public void Explode() {
		SoundManager.Instance.PlaySound(explosionSound);
		// Stops new crack smoke; gameOverExplosionScript then plays the big blast.
		smokeParticleSystem.enableEmission = false;
		gameOverExplosionScript.TriggerExplosion();
		
		// Startlifetime is raised just for this 30-spark burst, then set back to the short value
		// that damage sparks use.
		sparksParticleSystem.startLifetime = 2;
		sparksParticleSystem.Emit(30);
		sparksParticleSystem.startLifetime = 0.12f;
		
		fighterManager.IsVisible = false;
		fighterManager.HideAllBoosts();
		movementAnimComp.Stop();
		moving = false;
		// Also switches the EMP effect off so it doesn't linger after the ship is gone.
		EMP(false);
		shadowRenderer.enabled = false;
	}
	
	/// <summary>
	/// The bobbingSpeed argument shadows the field of the same name; LateUpdate passes 10, so
	/// lerpTime1 advances 0.36 per second and loops in about 2.8 seconds.
	/// </summary>
	public void FighterBobbing(float bobbingSpeed, float bobbingScale, Transform auxMovement, Transform auxRotation) {
		if(lerpTime1 < 1) {
			lerpTime1 += Time.deltaTime * (bobbingSpeed * 0.036f);
		} else {
			lerpTime1 = 0;
		}
		
		if(lerpTime2 < 1) {
			// The second curve runs at 0.3 per second at rest and faster while bobbingDamper is
			// raised after a lane change.
			lerpTime2 += Time.deltaTime * (bobbingSpeed * 0.03f * bobbingDamper);
		} else {
			lerpTime2 = 0;
		}
		
		if(bobbingDamper > 1) {
			bobbingDamper = Mathf.Clamp(bobbingDamper - Time.deltaTime, 1, 2.3f);
		}
		
		// Overwrites the public field each call: 0.01 at rest, up to 0.023 while the damper is
		// raised.
		bobbingAmplitude = 0.01f * bobbingDamper * bobbingScale; 
		
		float yDisplacement = animCurve1.Evaluate(lerpTime1);
		float xDisplacement = animCurve2.Evaluate(lerpTime2);
		
		// The x curve sways the ship by up to five thousandths of its value sideways and also adds
		// to the vertical offset.
		auxMovement.localPosition = new Vector3(xDisplacement * 5f / 1000f, yDisplacement * bobbingAmplitude, 0) +
			(Vector3.up * xDisplacement * bobbingAmplitude);
		
		// Tilt grows with the same damper, so the ship rocks harder just after a lane change.
		auxRotation.localRotation = Quaternion.Euler(new Vector3(xDisplacement * (3f * bobbingDamper * bobbingScale), 0, yDisplacement * (3f * bobbingDamper * bobbingScale)));

	}
	
	/// <summary>
	/// Returns the ship to its lane origin and restores full shadow width, leaving rolls and
	/// animations as they are.
	/// </summary>
	public void ResetPosition() {
		movementTransform.localPosition = Vector3.zero;
		shadowLocalScale.x = 1f;
		shadowProjection.localScale = shadowLocalScale;
	}
	/// <summary>
	/// Puts every transform, animation, roll, effect and visibility flag back to its starting state
	/// for a new run.
	/// </summary>
	public void Reset() {
		// Position
		movementTransform.localPosition = Vector3.zero;
		auxMovementTransform.localPosition = Vector3.zero;
		auxRotationTransform.localRotation = Quaternion.identity;
		barrelRollTransform.localRotation = Quaternion.identity;
		animationRotationTransform.rotation = Quaternion.identity;
		movementAnimComp.Stop();
		movementAnimComp.Rewind();
		// changeTime at 1 matches the resting state moving = false implies.
		changeTime = 1.0f;
		moving = false;
		changeDirection = Direction.None;
		
		// Each boost model shows only if its matching condition is on in GameDatabase.
		fighterManager.ShowBoost(BoostType.PowerShield, GameDatabase.Instance.GetCondition(ConditionType.PowerShield));
		fighterManager.ShowBoost(BoostType.EMP, GameDatabase.Instance.GetCondition(ConditionType.EMP));
		fighterManager.ShowBoost(BoostType.PowerupDuration, GameDatabase.Instance.GetCondition(ConditionType.PowerupDuration));
		fighterManager.ShowBoost(BoostType.ScoreChaser, GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser));
		
		isRolling = false;
		// completeRoll true means the next BarrelRoll starts with a half roll.
		completeRoll = true;
		rollTime = 0;
		rollOrientation = Orientation.Horizontal;
		
		// Crack smoke particles
		smokeParticleSystem.enableEmission = false;
		sparksParticleSystem.enableEmission = false;
		
		// Set bling to 0
		blingModel.localScale = Vector3.zero;
		StopBlink();
		
		fighterManager.IsVisible = true;
		
		droidUp = false;
		scalingDroid = false;
		droidScale = 0;
		droidTransform.localScale = Vector3.zero;
		fighterManager.ShowTrail(false);
		shadowRenderer.enabled = true;
	}
	
	/// <summary>
	/// A sideways hit reverses the lane change: start and end swap and changeTime becomes 1 -
	/// changeTime, so the lerp resumes where it was; at 0.3 from A to B it becomes 0.7 from B to A,
	/// the same point.
	/// </summary>
	public void OnCollision(bool sideWays) {
		if(sideWays) {
			Vector3 temp = endPos;
			
			endPos = startPos;
			startPos = temp;
		}

		shakeAnimComp.Rewind();
		
		// Clips 0 and 1 are used while the repair droid condition is on and 2 and 3 otherwise, so
		// shakeAnimations needs at least four entries.
		if(GameDatabase.Instance.GetCondition(ConditionType.RepairDroid)) {
			shakeAnimationName = 
				shakeAnimations[UnityEngine.Random.Range(0, 2)].name;
		} else {
			shakeAnimationName =
				shakeAnimations[UnityEngine.Random.Range(2, 4)].name;
		}
		shakeAnimComp.Play(shakeAnimationName);
	
		changeTime = 1 - changeTime;
		explosionScript.TriggerExplosion();
	}
	
	public void FireEMP(){
		empEffect.fireEMP();
	}
	
	public void EMP(bool on) {
		if(on) {
			empEffect.Activate();
		} else {
			empEffect.Deactivate();
		}
	}
	public void Shields(bool up) {
		shieldEffect.SetActive(up, scaleSpeed);
	}
	/// <summary>
	/// Repeated calls with the same value return at once; if a scale is already running, only
	/// droidUp changes, and the running coroutine, which reads droidUp each frame, turns round.
	/// </summary>
	public void Droid(bool up) {
		if(droidUp == up) return;
		
		droidUp = up;	
		if(!scalingDroid) {
			// Scaling starts from the end opposite the target: 0 when showing, 1 when hiding.
			droidScale = droidUp ? 0.0f : 1.0f;
			scalingDroid = true;
			
			if(droidUp) {
				droidScript.ShowDroid(true);
				droidScript.ActivateDroid();
			}
			
			StartCoroutine(ScaleDroid());
		}
	}
	
	/// <summary>
	/// Moves droidScale towards 1 or 0 each frame; Clamp01 makes it hit the target exactly, so the
	/// loop ends, and the droid renderers are hidden only after shrinking to 0.
	/// </summary>
	public IEnumerator ScaleDroid() {
		do {
			droidScale = Mathf.Clamp01(droidScale + Time.deltaTime * droidScaleSpeed * (droidUp ? 1 : -1));
			droidTransform.localScale = Vector3.one * (droidScale);
			yield return null;
		} while(droidScale != (droidUp ? 1 : 0));
		
		if(!droidUp) {
			droidScript.ShowDroid(false);	
		}
		
		scalingDroid = false;
	}
	
	/// <summary>
	/// Restarts the bling at time 0 with a random tilt between 70 and 110 degrees about the forward
	/// axis.
	/// </summary>
	public void PickUp() {
		
		blingTime = 0;
		blingModel.rotation = Quaternion.AngleAxis(UnityEngine.Random.Range(70f, 110f), Vector3.forward);
		
		StartCoroutine(BlingEffect());
	}
	
	public void DamageSmoke(bool enable) {		
		smokeParticleSystem.enableEmission = enable;
		sparksParticleSystem.enableEmission = enable;
		if(enable) {
			sparksParticleSystem.Play();	
		}
	}
	
	public void ChangeFighter(int newFighterIndex) {
		StopBlink();
		
		fighterManager.SelectedFighter = newFighterIndex;
	}
	
	#endregion
	#region Coroutines
	public IEnumerator BlingEffect() {
		do {
			// At 7.5 units per second the bling lasts about 0.13 seconds.
			blingTime = Mathf.Clamp01(blingTime + Time.deltaTime * 7.5f);
		
			blingModel.localScale = Vector3.one * blingAnimation.Evaluate(blingTime);
			
			yield return null;
		}while(blingTime < 1);
		
		blingModel.localScale = Vector3.zero;
	}
	#endregion
	
	public Vector3 Position { get { return movementTransform.position; } }
	/// <summary>
	/// A second call while a blink runs is ignored.
	/// </summary>
	public void Blink(bool inverse) {
		if(isBlinking) {
			return;	
		}
		
		isBlinking = true;
		// Started by name so StopBlink can stop it with StopCoroutine by the same name.
		StartCoroutine("BlinkEffect", inverse);
	}

	private IEnumerator BlinkEffect(bool inverse) {
		float time = 0.0f;
		// The curve ends at time 1, so the loop runs until time reaches 1.
		float curveLength = blinkLifePodCurve.keys[blinkLifePodCurve.length - 1].time;
		// Scales real time to curve time: curve length 1 over duration 5 gives 0.2 curve units per
		// second.
		float multiplier = curveLength / blinkLifePodDuration;
		FighterCore fighter = fighterManager.Fighter;
		
		
		// Original materials array
		blinkOriginalMaterials = new Material[fighter.shipRenderers.Length];
		// Create new materials array if we don't have enough
		if(blinkOriginalMaterials.Length > blinkMaterials.Length) {
			// Missing entries are clones of the last existing material, so blinkMaterials must not
			// be empty when the ship has more renderers.
			int startIndex = blinkMaterials.Length;
			
			Array.Resize(ref blinkMaterials, blinkOriginalMaterials.Length);
			Material copyMaterial = blinkMaterials[startIndex - 1];
			
			while(startIndex < blinkMaterials.Length) {
				blinkMaterials[startIndex] = (Material) Instantiate(copyMaterial);
				startIndex++;
			}
		}
		
		// Set original materials to the new materials array
		for(int i = 0; i < blinkOriginalMaterials.Length; ++i) {
			// Each renderer gets a blink material carrying its own texture, offset and scale, so
			// the ship keeps its look while the colour changes.
			Material blinkingMaterial = blinkMaterials[i];
			Material original = fighter.shipRenderers[i].sharedMaterial;
			
			blinkOriginalMaterials[i] = original;
			
			blinkingMaterial.mainTexture = original.mainTexture;
			blinkingMaterial.mainTextureOffset = original.mainTextureOffset;
			blinkingMaterial.mainTextureScale = original.mainTextureScale;
			
			fighter.shipRenderers[i].material = blinkingMaterial;
		}
		
		Color color = Color.white;
		// The curve stays at 0 for the first 40 percent, then flips between 0 and 1 every tenth,
		// ending at 1.
		while(time < curveLength) {
			time += Time.deltaTime * multiplier;
			color.a = blinkLifePodCurve.Evaluate(time);
			
			if(inverse)	{
				color.a = 1.0f - color.a;
			}
			
			for(int i = 0; i < blinkOriginalMaterials.Length; ++i) {
				// The first material is tinted through _TintColor, moving between the two blink
				// colours; the others use the colour whose alpha follows the curve.
				if(i == 0) {
					blinkMaterials[i].SetColor("_TintColor", 
						Color.Lerp(blinkColor1, blinkColor2, color.a));
				} else {
					blinkMaterials[i].color = color;
				}
			}
			
			yield return null;	
		}
		
		// Restores the original materials once the curve finishes.
		StopBlink();
		
		yield return null;
	}
	
	/// <summary>
	/// Safe to call when no blink is running; it returns early.
	/// </summary>
	public void StopBlink() {
		if(!isBlinking) return;
		
		StopCoroutine("BlinkEffect");
		isBlinking = false;
		FighterCore fighter = fighterManager.Fighter;
		
		// Puts back the shared materials saved at blink start, then clears the saved list so a
		// later call restores nothing.
		for(int i = 0; i < blinkOriginalMaterials.Length; ++i) {
			fighter.shipRenderers[i].sharedMaterial = blinkOriginalMaterials[i];
		}
		blinkOriginalMaterials = new Material[0];
		
		// Clearing textures drops the blink materials' references to the ship textures until the
		// next blink sets them again.
		for(int i = 0; i < blinkMaterials.Length; ++i) {
			blinkMaterials[i].mainTexture = null;
		}
	}
}
