/* GameManager.cs
 * ---------------------
 * Main game loop
 * */

#pragma warning disable 618 //Remove EveryPLay warnings
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton that drives the main loop: per-state Update, scoring, collisions, powerups and every
/// state transition. Instance is set in Awake, so it is null until this object has awoken.
/// </summary>
public class GameManager : MonoBehaviour 
{
	private static GameManager instance;
	public static GameManager Instance
	{
		get { return instance; }
	}
	
	//Game
	public const int scoreValue = 13;														/* Score = elapsed time in seconds (flooredValue) multiplied by 13 */
	public static int gemScoreValue = 30;
	public LevelManager levelManager;														/* Makes sure the level never derails */
	public GUIManager guiManager;															/* Takes care of the GUI (In-game, UI and effects) */
	public SkyCylinder skyCylinder;
	public SpaceDock spaceDock;																/* The poor ship that keeps getting blown up */
	public FighterEffectsManager fighterEffectsManager;										/* You know it, you love it, what more could you want, the explosions and the loot! THE LOOT! */
	public SpeedEffectBehaviour speedEffectBehaviour;										/* OMG OVER 9000! */
	public HighScoreScreen highScoreScreen;
	
	private bool newHighScore = false;
	public float startSpeed;																/* Should be somewhat reasonable to maintain balance */  
	public float maxSpeed;																	/* What is the highest speed the player can encounter */
	public float speedTimer = 0; 															/* Time can be measured, with influences from certain powerups */
	public AnimationCurve speedCurve;
	private float speedIncreaseInterval = 0;												/* Used with SpeedTimer on a Update method, so it just contains the timing interval it uses for increasing the speed */
	private float speed;
	private float speedAtCrash;																/* store speed when crash occurs */
	private float speedIncreaseIntervalAtCrash = 0;											/* Store interval when crash occurs */
	public bool damaged = false;															/* Have we been damaged? */
	public float damageDuration;															/* Duration of the damage done */
	private float damageEndTime = 0;														/* The time at which the player is considered not damaged anymore. When this time occures we trigger the damaged variable to false */
	public AnimationCurve smokeEmissionCurve; 												/* Smoke is blown from the spaceship when damaged */
	//Cost for continuing doubles on each continue per run, up to 32. Resets when a new run starts.
	private int continuesUsed = 0;															/* When you have continued gaming too long you will have to pay, the maximum is a wallop of 32 life pods per continue! */
	//Score computing
	private float cleanDistance = 0;														/* Really, an estimation of total distance traveled */
	private float score = 0;																/* Well, what do you think this stores? */
	private int oldScore = 0;																/* Optimization for missions */
	private int compundScore = 0;	
	
	//The final score, highscore is measured with the compund score as well
	private int collectedSpaceGems = 0;														/* Gems count to make us rich... */
	private int pendingReward = 0;
	//Powerups
	public Powerup[] powerups;																/* All powerups are stored here, with each their own parameters. Modify accordingly */
	public AudioClip removePowerupSound;
	public float clearDistance;																/* The signal that tells the Fighter to clear once he feels safe enough and is far away enough from the danger area */
	private Powerup[] activePowerups = new Powerup[4];										/* In which powerups are active -- DUUUH -- */
	public float magnetEffectRadius = 3;													/* The range of whacking gems into the spacehead astro-man */
	public float EMPTriggerDistance = 10;
	public float EMPRange = 70f;
	public ShieldEffect shieldEffect;														/* The shield effect */
	public InputManager inputManager;														/* Keeps track of input (duh) */
	private float countDownEndTime;															/* Time at which countdown ends */
	public float countDownDuration = 3f;													/* Total countdown time */
	private float continueProgress = 0;														/* Duration of the continueProgress bar */
	public float continueBaseDuration;														/* With out life pods */
	public Color continueBackgroundColor;
	public bool boughtLifePods = false;														/* Bought the life pods */
	public Material objectsTransparentMaterial;
	private float minLowCutFrequency = 925;													/* Sound low cut when in menus or Joyride */

	//Misc
	public TutorialManager tutorialManager;													/* Controlls tutorial messages in different levels */
	public SkyCylinder skycylinder;															/* In the background, yea */
	public AudioClip menuMusic;																/* Listen to the ass-kickin' BGmusic */
	public AudioClip inGameMusic;
	public AudioClip introSound;
	private AudioSource musicSource;														/* Music source, duh */
	public AudioLowPassFilter audioLowPassFilter;											/* LOW BASS just the way I like it */
	public Transform gameCameraRoot;
	public float crashDuration;																/* Duration of crash before ending game */
	private float crashEndTime;																/* The time at which the crashing ends, and game is over*/ 
	public EyeTarget eyeTarget;
	public bool useEveryplay;
	private float everyplayPauseDelayTime;													/* The delay of the pausing, since you need some space from what you are doing */
	private bool delayEveryplayPause;
	private float highScoreEveryplayPauseDelay;
	public float grazeSize;	
	
	//Reward
	public bool pickedUpReward;																/* You got reward! */
	public bool rewardSpawned;																/* But is the reward possible or not */
	public WarpEffect rewardWarpEffect;														/* Wowzer :o */
	public WarpEffect highScoreWarpEffect;													/* Wowzer :o */
	
	//Dockship
	public DockCamHandheldEffect dockCamHandheld;											/* Dodgy camera effects, just like in a Kung Fu movie */
	public DockShip dockShip;																/* You fly like this sometimes */
	
	//Daily crate
	private SpaceCrate collectingCrateFrom;
	
	//MineEmitter
	//Mines will be shown after the player has passed a certain distance
	[SerializeField]
	private float introduceMinesDistance;
	
	private bool showMines = false;
	
	//Used when showing message on screen, will slow down the pace of the ship to match speed of message
	//and add further focus by dimming screen and blocking inut controlls.
	private bool slowDown = false;
	
	public DockEffectEMP dockEffectEMP;														/* Clears the screen of mines */

	//Cheats
	public bool simulateShop;
	
	public Material mainGameMaterial;

    //Speedtest
    public float speedtestSpeedFactor = 1.0f;
	#region Helper classes
	/// <summary>
	/// The restrictions are reference-counted per direction. Overlapping triggers each add one, and
	/// a direction stays blocked until every trigger that set it has removed it.
	/// </summary>
	private class MoveRestrictions
	{
		private Direction restrictionsFlags;
		private int upwards = 0;
		private int downwards = 0;
		private int leftwards = 0;
		private int rightwards = 0;
		private int tapToVertical = 0;
		private int tapToHorizontal = 0;
		
		public Direction Restrictions
		{
			get { return restrictionsFlags; }
		}
		
		public void SetRestrictions(Direction directionMask)
		{
			if ((directionMask & Direction.Up) == Direction.Up)
				upwards++;
			if ((directionMask & Direction.Down) == Direction.Down)
				downwards++;
			if ((directionMask & Direction.Left) == Direction.Left)
				leftwards++;
			if ((directionMask & Direction.Right) == Direction.Right)
				rightwards++;
			if ((directionMask & Direction.TapToVertical) == Direction.TapToVertical)
				tapToVertical++;
			if ((directionMask & Direction.TapToHorizontal) == Direction.TapToHorizontal)
				tapToHorizontal++;
			UpdateRestrictions();
		}
		/// <summary>
		/// Must be called with the same mask that was set. An unmatched remove drives a counter
		/// below zero, and that direction then stays free after the next set.
		/// </summary>
		public void RemoveRestrictions(Direction directionMask)
		{
			if ((directionMask & Direction.Up) == Direction.Up)
				upwards--;
			if ((directionMask & Direction.Down) == Direction.Down)
				downwards--;
			if ((directionMask & Direction.Left) == Direction.Left)
				leftwards--;
			if ((directionMask & Direction.Right) == Direction.Right)
				rightwards--;
			if ((directionMask & Direction.TapToVertical) == Direction.TapToVertical)
				tapToVertical--;
			if ((directionMask & Direction.TapToHorizontal) == Direction.TapToHorizontal)
				tapToHorizontal--;
			UpdateRestrictions();
		}
		
		private void UpdateRestrictions()
		{
			restrictionsFlags = Direction.None;
			restrictionsFlags |= upwards > 0 ? Direction.Up : 0;
			if (downwards > 0)
				restrictionsFlags |= Direction.Down;
			if (leftwards > 0)
				restrictionsFlags |= Direction.Left;
			if (rightwards > 0)
				restrictionsFlags |= Direction.Right;
			if (tapToVertical > 0)
				restrictionsFlags |= Direction.TapToVertical;
			if (tapToHorizontal > 0)
				restrictionsFlags |= Direction.TapToHorizontal;
		}
		
		/// <summary>
		/// Used when a run starts and at tutorial triggers, to clear counts left by triggers that
		/// were never exited.
		/// </summary>
		public void ResetRestrictions()
		{
			upwards = 0;
			downwards = 0;
			leftwards = 0;
			rightwards = 0;
			tapToVertical = 0;
			tapToHorizontal = 0;
			UpdateRestrictions();
		}
	}
	#endregion
	
	// Input variables
	private MoveRestrictions moveRestrictions = new MoveRestrictions();
	private Queue<Direction> swipes = new Queue<Direction>(4);
	
	public float timeScaleSpeed = 1.0f;
	private float tempTimeScale = 1.0f;
	
	[SerializeField]
	private State state = State.AppStartup;
	public State prevState = State.AppStartup;
	
	private float maxSpeedTime = 300;
	
	public State CurrentState
	{
		get { return state; }
	}

	public bool NewHighScore
	{
		get {return newHighScore;}	
	}
	
	public float Speed
	{
		// Effective speed: the base speed scaled by the joy-ride factor and the speed-test factor.
		// Distance, score and particles all use this value, not the raw field.
		get { return speed * LevelManager.Instance.JoyRideSpeedIncreaseFactor * speedtestSpeedFactor; }
	}
	
	private int continuePrice = 1;
	public int ContinuePrice
	{
		get{ return continuePrice; }
	}
	
	public int ContinuesUsed
	{
		get{return continuesUsed;}
	}
	
	public float CleanDistance
	{
		get { return cleanDistance; }
	}
	
	public int Score
	{
		get { return Mathf.RoundToInt(score); }
	}
	
	public int CompundScore
	{
		get { return compundScore; }
	}

	public int PausedCompundScore
	{
		get
        {
            // Same formula as the compound score in EndGame, but it applies the double-gem bonus
            // without changing collectedSpaceGems, so it can be shown during pause.
            return Score + collectedSpaceGems * gemScoreValue * (GameDatabase.Instance.DoubleGems ? 2 : 1);
        }
	}
	
	public int CollectedSpaceGems
	{
		get {return collectedSpaceGems;}
	}
	
	private int baseScoreMultiplier = 1;
	private int scoreMultiplier = 1;
	public int ScoreMultiplier
	{
		get {return scoreMultiplier;}
	}
	
	public Powerup[] ActivePowerups
	{
		get { return activePowerups; }
	}

	[SerializeField]
	private float powerUpBaseDuration = 10;
	public float PowerUpDuration
	{
		get { return powerUpBaseDuration; }
	}

	[SerializeField]
	private float upgradeSteps = 2;
	public float UpgradeSteps
	{
		get { return upgradeSteps; }
	}
	
	public float CountdownTime
	{
		// Uses real time so that a timeScale of 0 does not freeze the countdown.
		get { return countDownEndTime - Time.realtimeSinceStartup;}
	}
	
	public float ContinueDuration
	{
		get {return continueBaseDuration * (boughtLifePods ? 2 : 1);}
	}
	
	public float ContinueCountDown
	{
		// From 0 to 1. Bought life pods double ContinueDuration, so the same progress fills the
		// bar half as fast.
		get {return Mathf.Clamp01(continueProgress/ContinueDuration);}
	}
	
	public int Runs { private set; get; }
	
	void Awake()
	{
		Runs = 0;
		instance = this;

		new GameObject("WP8BackButton").AddComponent<WP8BackButton>();
	}
	
	void Start()
	{
		musicSource = SoundManager.Instance.PlaySound(menuMusic,true,1,0);
		audioLowPassFilter.enabled = false;
		
		ChangeState(State.MainMenu);
		
		SelectCharacter(GameDatabase.Instance.SelectedCharacter);
		// After this the field holds the squared radius (3 becomes 9). Start must run only once,
		// or the value gets squared again.
		magnetEffectRadius *= magnetEffectRadius;
		guiManager.priceManager.UpdateBoostPrices();

		// Delay is the length of the high-score animation plus one second.
		highScoreEveryplayPauseDelay =  highScoreScreen.animationRoot.clip.length + 1;
	}
	
	void Update ()
	{
		switch (state) 
		{
			case State.Game:
				
				//Score increases over time until first MAX speed increase			
				//We use max speed timer, to add to speed since the first interval has already been added once
				//In this update function		
				if(speedTimer >  speedIncreaseInterval)
				{				
					if(speedTimer > maxSpeedTime)
					{
						speed += 0.006f;
					}
					else
					{
						speed = speedCurve.Evaluate(Mathf.Clamp01(speedTimer / maxSpeedTime));
					}
	
					speedEffectBehaviour.UpdateParticleEmission(Speed, true);
					speedIncreaseInterval += 5.0f;
				}
				// speedTimer runs on scaled time, so slow-down and pause also stop the speed ramp.
				speedTimer += Time.deltaTime;
				
				cleanDistance += Speed * Time.deltaTime;
				// Score grows with the effective speed. For example, Speed 10 × 13 × 0.02 s ×
				// multiplier 2 = 5.2 points in one frame.
				score += Speed * scoreValue * Time.deltaTime * scoreMultiplier;
                
				// Missions get the change in the rounded score. oldScore must be updated straight
				// afterwards or the same points would be reported again.
				MissionsManager.Instance.HandleEvent(MissionEventType.ScoreChanged, Score - oldScore);
				oldScore = Score;

				foreach (Powerup p in activePowerups)
				{
					if (p != null)
						p.ConsumeSteam();
				}		
				
				// At most one queued swipe is used per frame, and only once the previous move has
				// finished, so quick swipes are buffered instead of lost.
				if (!Fighter.Instance.Moving && swipes.Count > 0)
				{
					// A swipe in a restricted direction is dropped rather than held, so it cannot
					// fire after the restriction lifts.
					if ((swipes.Peek() & moveRestrictions.Restrictions) != Direction.None)
					{
						swipes.Dequeue();
					}
					else if (GameDatabase.Instance.Tutorial)
					{
						switch (swipes.Peek()) 
						{
						   //To prevent strange behaviour, if player gets stuck in tutorial
						   //just make sure we only allow them to respond to input that will
						   //get them back to initial flight settings
						   case Direction.Up:
								// In the tutorial, a swipe toward an edge the fighter is already
								// on (±1) is thrown away. Any other swipe moves the fighter and
								// ends the slow-down prompt.
								if (Fighter.Instance.Position.y == 1)
									swipes.Dequeue();
								else
									goto default;
							break;
						   case Direction.Down:
								if (Fighter.Instance.Position.y == -1)
									swipes.Dequeue();
								else
									goto default;
							break;
						   case Direction.Left:
								if (Fighter.Instance.Position.x == -1)
									swipes.Dequeue();
								else
									goto default;
							break;
						   case Direction.Right:
								if (Fighter.Instance.Position.x == 1)
									swipes.Dequeue();
								else
									goto default;
							break;
						default:
							Fighter.Instance.Move(swipes.Dequeue());
							if (slowDown)
							{
									slowDown = false;
									tutorialManager.ShowTutorialText(slowDown);
							}
							break;
					   }						
					}
					else
					{
						Fighter.Instance.Move(swipes.Dequeue());
					}
				}
				
				if (damaged)
				{
					// Fraction of the damage time already used, from 0 to 1. For example, with
					// damageDuration 4 and 1 s left it is (4 - 1) / 4 = 0.75. The repair droid
					// shortens damageEndTime, so this value can start above 0.
					float timePercent = (damageDuration - (damageEndTime - Time.time)) / damageDuration;
					Fighter.Instance.smokeParticleSystem.emissionRate = smokeEmissionCurve.Evaluate(timePercent);
					
					if (Time.time > damageEndTime)
					{	
						damaged = false;
						Fighter.Instance.DamageSmoke(false);
						Fighter.Instance.Droid(false);
						GameDatabase.Instance.SetCondition(ConditionType.Damaged, false);
						MissionsManager.Instance.HandleEvent(MissionEventType.DammageTimeOut, 1);
					}
				}
				
				if (GameDatabase.Instance.GetCondition(ConditionType.Magnet))
				{
					fighterEffectsManager.MagnetizeEffect();
				}
				inputManager.DoUpdate();			
				if(slowDown)
				{
					// Uses RealTime's delta instead of Time.deltaTime because the time scale is
					// the thing being changed. A scaled delta would shrink toward 0 and the ramp
					// would stall. The result stays clamped to 0..1.
					tempTimeScale = Mathf.Clamp01(Time.timeScale - RealTime.Instance.deltaTime * timeScaleSpeed);
					Time.timeScale = tempTimeScale;
				}
				else if(Time.timeScale < 1)
				{
					tempTimeScale = Mathf.Clamp01(Time.timeScale + RealTime.Instance.deltaTime * timeScaleSpeed);
					Time.timeScale = tempTimeScale;
				}
                break;
		    case State.Countdown:
                // Goes from 1 down to 0 over the countdown, so the low-pass cutoff opens from 925
                // Hz toward 8000 Hz. It uses real time because the countdown runs while timeScale
                // may be 0.
                float normalizedTime = (countDownEndTime - Time.realtimeSinceStartup) / countDownDuration;
                audioLowPassFilter.cutoffFrequency = Mathf.Lerp(8000, minLowCutFrequency, normalizedTime);
                if (countDownEndTime < Time.realtimeSinceStartup)
				{
					// Brings back the time scale saved during play, which may still be below 1 if
					// a tutorial slow-down was active.
					Time.timeScale = tempTimeScale;
					speedEffectBehaviour.UpdateParticleEmission(Speed, true);
					ChangeState(State.Game);
				}
				break;
		    case State.Crash:			
				// The crash timer runs on scaled time. The life-pod purchase flag is cleared
				// before every continue offer.
				if (crashEndTime < Time.time)
				{
					boughtLifePods = false;
					ChangeState(State.Continue);
				}
				break;
			case State.GemShop:
			case State.Briefing:	
			case State.Paused:
				dockShip.DoUpdate();
				break;
			case State.MainMenu:
				dockCamHandheld.DoUpdate();
				dockShip.DoUpdate();
              	CharacterManager.Instance.DoUpdate(); 
				break;
			case State.GameOver:
				CharacterManager.Instance.DoUpdate();
				break;
			case State.Shop:
				dockShip.DoUpdate();
				CharacterManager.Instance.DoUpdate();
				break;
			case State.Reward:
				rewardWarpEffect.DoUpdate();
				break;
			case State.HighScore:
				highScoreWarpEffect.DoUpdate();
				highScoreScreen.DoUpdate();
				break;
			case State.Comic:
				inputManager.DoUpdate();
				ComicManager.Instance.DoUpdate();
				break;
			case State.Continue:
				//Continue progress for a game over in-game since the game does not end but still uses the same GUI.
				if(guiManager.drawPopup == new GUIManager.DrawPopup(guiManager.DrawContinuePopUp))
					continueProgress += Time.deltaTime;

				audioLowPassFilter.cutoffFrequency = Mathf.Lerp(8000, minLowCutFrequency, ContinueCountDown);
				// When the bar fills without a lifepod being used, the popup is cleared and the
				// run ends.
				if(continueProgress >= ContinueDuration)
				{
					GUIManager.Instance.drawPopup = null;
					EndGame();
				}
				break;
		}
	}
	
	#region Helper methods
	public void DelayEveryplayPause(float seconds)
	{
	}
	
	public void CancelDelayedEveryplayPause()
	{
	}
	#endregion
	
	/* ResetRuns
	 * --------------
	 * Used when TOS has been accepted.
	 * Will punish player by increasing daily crate run amount.
	 */
	public void ResetRuns()
	{
		Runs = 0;
	}
	
	/* Pause
	 * -----
	 * Pause the game
	 * Shows overview of gems collected, powerups, boosts etc.
	 * Allows player to return to shop to buy boosts or powerups.
	 */
	void OnApplicationPause(bool paused)
	{
		//If iPhone loses focus we pause the game and load up the paused GUI.
		if(state == State.Game)
		{
			ChangeState(State.Paused);
		}
		
		if (FlurryManager.Instance != null)
		{
			FlurryManager.Instance.HandleOnApplicationPause(paused);
		}
	}
	
	/* HandleSwipe
	 * -----------
	 * Lets us controll the spaceship. Takes the direction of a swipe.
	 */
	public void HandleSwipe(Direction direction)
	{
		if (state == State.Game)
		{
			if (!JoyRideManager.Instance.Transitioning)
				swipes.Enqueue(direction);
		}
		else if (state == State.Comic)
		{
			ComicManager.Instance.Swipe(direction);
		}
	}
	
	/* HandleTap
	 * ---------
	 * Performs a barrel roll
	 */
	public void HandleTap()
	{
		if (state == State.Game)
		{
			switch (Fighter.Instance.RollOrientation)
			{
				case Orientation.Horizontal:
				if ((moveRestrictions.Restrictions & Direction.TapToVertical) == Direction.None)
				{
					slowDown = false;
					tutorialManager.ShowTutorialText(slowDown);
					Fighter.Instance.BarrelRoll();
				}
				break;
			case Orientation.Vertical:
				if ((moveRestrictions.Restrictions & Direction.TapToHorizontal) == Direction.None)
				{
					slowDown = false;
					tutorialManager.ShowTutorialText(slowDown);
					Fighter.Instance.BarrelRoll();
				}
				break;
			}
		}
	}

	/* StartRun
	 * --------
	 * Takes the players to the game level and starts it up proper.
	 */
	public void StartRun()
	{
		//Run Variables
		cleanDistance = 0.0f;
		score = 0.0f;
		oldScore = 0;
		collectedSpaceGems = 0;
		continuesUsed = 0;
		// Pow(2, 0), so the first continue in each run costs 1.
		continuePrice = (int)Mathf.Pow(2, continuesUsed);
		rewardSpawned = false;
		pickedUpReward = false;
		showMines = false;
		
		ChangeState(State.Game);
		GameCamera.Instance.InGameSettings();
		
		// Speed
		speedTimer = 0;
		speedIncreaseInterval = 0;
		startSpeed = speedCurve.Evaluate(0);
		
		//Tutorial
		slowDown = false;
		
		//Time
		Time.timeScale = 1;
		
		//Easy easy easy with the controls (meh meh meh)
		moveRestrictions.ResetRestrictions();
		
		//Powerups
		RemovePowerup(null);
		
		//Particle
		speedEffectBehaviour.Reset();
		speedEffectBehaviour.UpdateParticleEmission(Speed, true);
		
		scoreMultiplier = baseScoreMultiplier * (GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser) ? 2 : 1);
		damaged = false;
		GameDatabase.Instance.SetCondition(ConditionType.Damaged, false);
		
		levelManager.Reset();
		Fighter.Instance.Reset();
		
		guiManager.showTutorialMessage = false;
		guiManager.ShowTapTextures = false;
		
		//ACHIEVEMENTS	
		if (GameDatabase.Instance.GetCondition(ConditionType.RepairDroid))
			AchievementManager.Instance.HandleEvent(AchievementEventType.RepairDroidUsed, 1);
			
		if (GameDatabase.Instance.GetCondition(ConditionType.PowerShield))
		{
			ShieldsUp();
			shieldEffect.PowerShield(true);
			AchievementManager.Instance.HandleEvent(AchievementEventType.PowerShieldUsed, 1);
		}
		else
		{
			shieldEffect.PowerShield(false);
		}
			
		if (GameDatabase.Instance.GetCondition(ConditionType.EMP))
			AchievementManager.Instance.HandleEvent(AchievementEventType.EMPUsed, 1);
		
		if (GameDatabase.Instance.GetCondition(ConditionType.PowerupDuration))
			AchievementManager.Instance.HandleEvent(AchievementEventType.PowerupDurationUsed, 1);
		
		if (GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser))
		{
			fighterEffectsManager.ScoreChaserEffect(true);
			AchievementManager.Instance.HandleEvent(AchievementEventType.ScoreChaserUsed, 1);
		}
		else
		{
			fighterEffectsManager.ScoreChaserEffect(false);
		}
		
		if (GameDatabase.Instance.NumOfActiveBoosts == 3)
			AchievementManager.Instance.HandleEvent(AchievementEventType.AllBoostSlotsInUse, 1);
		
		tutorialManager.Reset();
		if (GameDatabase.Instance.Tutorial)
		{
			tutorialManager.Init();
		}
		
		MissionsManager.Instance.ResetCurrentMissions();
		
		GameDatabase.Instance.UpdateUsesLeftForActiveBoosts();
		if (GameDatabase.Instance.noBoostsActive)
		{
			GameDatabase.Instance.RunsSinceLastBoostUse++;
		}
		else
		{
			GameDatabase.Instance.RunsSinceLastBoostUse = 0;
		}
		
		AchievementManager.Instance.HandleEvent(AchievementEventType.RunStart, 1);

		switch (GUIManager.Instance.ActiveChar)
		{
		case (int)Character.Albin: AchievementManager.Instance.HandleEvent(AchievementEventType.PlayingAsAlbin, 1);
			break;
		case (int)Character.Chihiro: AchievementManager.Instance.HandleEvent(AchievementEventType.PlayingAsChihiro, 1);
			break;
		case (int)Character.Coyote: AchievementManager.Instance.HandleEvent(AchievementEventType.PlayingAsCoyote, 1);
			break;
		case (int)Character.Duke: AchievementManager.Instance.HandleEvent(AchievementEventType.PlayingAsDuke, 1);
			break;
		case (int)Character.Panzer: AchievementManager.Instance.HandleEvent(AchievementEventType.PlayingAsPanzer, 1);
			break;
		default:
			break;
		};
		
	}

	/* Pause
	 * -----
	 * You know what this does already... or?
	 */
	public void Pause()
	{
		Time.timeScale = 0;
		ChangeState(State.Paused);
	}
	
	/* Powerups
	 * --------
	 * MAGNETIC FIELD: Think in the universe, objects in space e.t.c
	 * SHIELD: Prevents damage from static objects. When hit game over.
	 * MAGNET: Have you heard of a powerup called magnet?
	 * JOYRIDE: filter joyRideElements are not removed when hit by the player.
	 */
	public void RemovePowerup(Powerup powerup)
	{
		// Null clears all four slots without sound or effects. It is used when a run starts or
		// ends.
		if(powerup == null)
		{
			activePowerups[0] = null;
			scoreMultiplier = baseScoreMultiplier * (GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser) ? 2 : 1);
			GameDatabase.Instance.SetCondition(ConditionType.ScoreMultiplier, false);
			
			activePowerups[1] = null;
			GameDatabase.Instance.SetCondition(ConditionType.Magnet, false);
			fighterEffectsManager.ResetMagnetEffect();
			
			activePowerups[2] = null;
			Fighter.Instance.Shields(false);
			GameDatabase.Instance.SetCondition(ConditionType.Shield, false);
			
			activePowerups[3] = null;
			return;
		}
		switch(powerup.powerupType)
		{
		case Powerups.DoubleScore:
			activePowerups[0] = null;
			scoreMultiplier = baseScoreMultiplier * (GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser) ? 2 : 1);
			GameDatabase.Instance.SetCondition(ConditionType.ScoreMultiplier, false);
			if (!GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser))
				fighterEffectsManager.ScoreChaserEffect(false);
			break;
		case Powerups.Magnet:
			activePowerups[1] = null;
			fighterEffectsManager.ResetMagnetEffect();
			GameDatabase.Instance.SetCondition(ConditionType.Magnet, false);
			break;
		case Powerups.Shield:
			activePowerups[2] = null;
			Fighter.Instance.Shields(false);
			GameDatabase.Instance.SetCondition(ConditionType.Shield, false);
			break;
		case Powerups.JoyRide:
			activePowerups[3] = null;
			JoyRideManager.Instance.ToggleJoyRide();
			break;
		}
		fighterEffectsManager.PowerEffect(false);
		SoundManager.Instance.PlaySound(removePowerupSound,false,1,128);
	}
	
	/* HandleCollision
	 * -----
	 * Takes care of... duh
	 */
	public void HandleCollision(InteractiveElement element, IntersectionType collisionType)
	{	
		if(element.IsVisible)
		{
			switch(element.Type)
			{
				case ElementType.SoftStatic:
					MissionsManager.Instance.HandleEvent(MissionEventType.GrazeCollision, 1);
					AchievementManager.Instance.HandleEvent(AchievementEventType.GrazeCollision, 1);
					GrazeCollision(element);
				break;
				case ElementType.EletricBeam:
					MissionsManager.Instance.HandleEvent(MissionEventType.ElectricBeamCollision, 1);
					AchievementManager.Instance.HandleEvent(AchievementEventType.ElectricBeamCollision, 1);
					GrazeCollision(element);				
				break;
				case ElementType.TunnelWall:
					MissionsManager.Instance.HandleEvent(MissionEventType.SidewayCollision, 1);
					SidewaysCollision(element);
				break;
				case ElementType.Static:
					switch (collisionType)
					{
						case IntersectionType.Frontal:
							MissionsManager.Instance.HandleEvent(MissionEventType.FrontalCollision, 1);
							GameOver(element);
						break;
						case IntersectionType.Sideways:
							MissionsManager.Instance.HandleEvent(MissionEventType.SidewayCollision, 1);
							SidewaysCollision(element);
						break;
						case IntersectionType.Graze:
							MissionsManager.Instance.HandleEvent(MissionEventType.GrazeCollision, 1);
							AchievementManager.Instance.HandleEvent(AchievementEventType.GrazeCollision, 1);
							GrazeCollision(element);				
						break;
					}	
				break;
				case ElementType.NarrowSpot:
					switch (collisionType)
					{
						case IntersectionType.Frontal:
							// A frontal hit on a narrow spot is fatal only when the roll
							// orientation does not match the gap. A matching roll passes through.
							if (Fighter.Instance.RollOrientation != ((NarrowSpot)element).orientation)
							{
								MissionsManager.Instance.HandleEvent(MissionEventType.FrontalCollision, 1);
								GameOver(element);
							}
						break;
						case IntersectionType.Sideways:
							MissionsManager.Instance.HandleEvent(MissionEventType.SidewayCollision, 1);
							SidewaysCollision(element);
						break;
						case IntersectionType.Graze:
							MissionsManager.Instance.HandleEvent(MissionEventType.GrazeCollision, 1);
							AchievementManager.Instance.HandleEvent(AchievementEventType.GrazeCollision, 1);
							GrazeCollision(element);				
						break;
					}	
				break;
				case ElementType.TutorialTrigger:
					tutorialManager.ShowTutorialMSG((TutorialTrigger)element);
					
					//Easy easy easy with the controls (meh meh meh)
					moveRestrictions.ResetRestrictions();
				break;
				case ElementType.SpaceGem:
					collectedSpaceGems += ((SpaceGem)element).GemValue;
					element.Hit();
					Fighter.Instance.PickUp();
				break;			
				case ElementType.DoubleScore:
					element.Hit();
					powerups[0].Reset();
					activePowerups[0] = powerups[0];
					// A double-score pickup gives ×2, or ×4 when Score Chaser is active. Removing
					// it puts back ×1 or ×2.
					scoreMultiplier = baseScoreMultiplier * (GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser) ? 4 : 2);
					GameDatabase.Instance.SetCondition(ConditionType.ScoreMultiplier, true);
					fighterEffectsManager.PowerEffect(true);
					fighterEffectsManager.ScoreChaserEffect(true);
					AchievementManager.Instance.HandleEvent(AchievementEventType.PowerUpPickedUp, 1);
				break;
				case ElementType.Magnet:
					element.Hit();
					powerups[1].Reset();
					activePowerups[1] = powerups[1];
					GameDatabase.Instance.SetCondition(ConditionType.Magnet, true);
					fighterEffectsManager.PowerEffect(true);
					AchievementManager.Instance.HandleEvent(AchievementEventType.PowerUpPickedUp, 1);
				break;
				case ElementType.Shield:
					element.Hit();
					ShieldsUp();
					fighterEffectsManager.PowerEffect(true);
					AchievementManager.Instance.HandleEvent(AchievementEventType.PowerUpPickedUp, 1);
				break;	
				case ElementType.JoyRide:
					element.Hit();
					powerups[3].Reset();
					activePowerups[3] = powerups[3];
					JoyRideManager.Instance.ToggleJoyRide();
					fighterEffectsManager.PowerEffect(true);
					AchievementManager.Instance.HandleEvent(AchievementEventType.PowerUpPickedUp, 1);
				break;
				case ElementType.RewardBox:
					element.Hit();
					pickedUpReward = true;
				break;
				case ElementType.SoundTrigger:
					element.Hit();
				break;
				case ElementType.NarrowSpotMissed:
					MissionsManager.Instance.HandleEvent(MissionEventType.NarrowSpotMissed, 1);
				break;
				case ElementType.MovementRestrictionTrigger:
					moveRestrictions.SetRestrictions((((MovementRestrictionTrigger)element).restrictionsMask));
				break;
				case ElementType.SlowDownTrigger:
				
					SlowDownTrigger slowDownTrigger = (SlowDownTrigger)element;
				
					tutorialManager.TutorialText = slowDownTrigger.localizedTutorialText;
					
					moveRestrictions.SetRestrictions(slowDownTrigger.restrictionsMask);
					
					// The slow-down is skipped when the trigger asks to ignore an orientation and
					// the fighter already has it.
					if ((slowDownTrigger.testIgnoreCondition && slowDownTrigger.ignoreOrientation == Fighter.Instance.RollOrientation))
						slowDown = false;
					else
						slowDown = true;
					tutorialManager.ShowTutorialText(slowDown);
				break;
			}
		}
	}
	
	private void GrazeCollision(InteractiveElement element)
	{
		// A second hit while still damaged ends the run. During a joy-ride transition the hit only
		// shakes the camera.
		if (damaged && !JoyRideManager.Instance.Transitioning)
		{
			GameOver(element);
		}
		else
		{		
			Fighter.Instance.OnCollision(false);
			GameCamera.Instance.ShakeCamera();	
			element.Hit();
			
			if (!JoyRideManager.Instance.Transitioning)
			{
				if (!GameDatabase.Instance.GetCondition(ConditionType.Shield))
				{
					Damaged();
				}
				else
				{
					RemovePowerup(activePowerups[2]);
					GameCamera.Instance.ShakeCamera();
					GameCamera.Instance.StartFlashCamera(0.6f, Color.white);
				}
			}
		}
	}
	
	private void SidewaysCollision(InteractiveElement element)
	{
		if (damaged && !JoyRideManager.Instance.Transitioning)
		{
			GameOver(element);
		}
		else
		{
			Fighter.Instance.OnCollision(true);
			GameCamera.Instance.ShakeCamera();
			element.Hit();
			
			if (!GameDatabase.Instance.GetCondition(ConditionType.Shield))
			{
				Damaged();
			}
			else
			{
				RemovePowerup(activePowerups[2]);
				GameCamera.Instance.ShakeCamera();
				GameCamera.Instance.StartFlashCamera(0.6f, Color.white);
			}
		}
	}
	
	private void GameOver(InteractiveElement element)
	{
		// No collision can end the run while a joy-ride transition is in progress.
		if (JoyRideManager.Instance.Transitioning)
			return;
		
		element.Hit();
		// A shield absorbs a fatal hit: the tunnel is cleared and the shield is used up instead of
		// the run ending.
		if (GameDatabase.Instance.GetCondition(ConditionType.Shield))
		{
			levelManager.ClearTunnel();
			RemovePowerup(activePowerups[2]);
			GameCamera.Instance.ShakeCamera();
			GameCamera.Instance.StartFlashCamera(0.6f, Color.white);
			AchievementManager.Instance.HandleEvent(AchievementEventType.SavedByShield, 1);
			return;
		}
		else
		{
			//Store away speed at crash
			speedAtCrash = speed;
			//store away when speed increases at crash
			speedIncreaseIntervalAtCrash = speedIncreaseInterval;
			//Freraze all time
			speed = 0;
			speedIncreaseInterval = 0;

			swipes.Clear();
			
			Fighter.Instance.Explode();
			Fighter.Instance.Droid(false);
			GameCamera.Instance.ShakeCamera();
			GameCamera.Instance.StartFlashCamera(0.3f, Color.white);
			
			// Uses the saved speed because the speed field has just been set to zero.
			speedEffectBehaviour.UpdateParticleEmission(speedAtCrash, false);
			fighterEffectsManager.ScoreChaserEffect(false);
			
			//Log some info to flurry...
			Dictionary<string, string> flurryParams = new Dictionary<string, string>();
			flurryParams.Add("Segment", element.transform.root.name);
			flurryParams.Add("Segment piece", element.name);
			flurryParams.Add("Segment piece position", (element.transform.position - element.transform.root.position).ToString());
			FlurryManager.LogEvent("Game over", flurryParams);
			
			ChangeState(State.Crash);
		}
	}
	
	public void HandleTriggerExit(InteractiveElement element)
	{
		if(element.IsVisible)
		{
			switch(element.Type)
			{
				case ElementType.NarrowSpot:
					
					MissionsManager.Instance.HandleEvent(MissionEventType.NarrowSpot, 1);
					AchievementManager.Instance.HandleEvent(AchievementEventType.NarrowSpotTraversed, 1);
				
					if (((NarrowSpot)element).orientation == Orientation.Horizontal)
						MissionsManager.Instance.HandleEvent(MissionEventType.HorizontalNarrowSpot, 1);
					else
						MissionsManager.Instance.HandleEvent(MissionEventType.VerticalNarrowSpot, 1);
				
				break;
				case ElementType.TutorialTrigger:				
					tutorialManager.LeavingTrigger(((TutorialTrigger)element).tutorialMessage);
				break;
				case ElementType.MovementRestrictionTrigger:					
					moveRestrictions.RemoveRestrictions(((MovementRestrictionTrigger)element).restrictionsMask);
				break;
				case ElementType.SlowDownTrigger:					
					moveRestrictions.RemoveRestrictions(((SlowDownTrigger)element).restrictionsMask);
					
					slowDown = false;
					tutorialManager.ShowTutorialText(slowDown);
				break;
			}
		}
	}
	
	public void ChangeState( State newState )
	{
        // GemShop and Reward are overlays, so leaving them keeps prevState pointing at the screen
        // beneath them and GoBack can return there. Opening one overlay from another keeps the
        // older prevState as well.
        if (state != State.GemShop && state != State.Reward)     //dont't change previous state if gemshop is opened to be able to return from it
        {
            prevState = state;
        }
        // Any exit from Continue other than resuming play ends the run, so missions are checked at
        // that point.
        if (prevState == State.Continue && newState != State.Game)
        {
            MissionsManager.Instance.CheckForCompletedMissions();
        }

		//Init & setup
		switch(newState)
		{
			case State.Game:
				// Music, intro sound and camera are set up only on a fresh start. Coming back from
				// Countdown or Continue keeps the music that is already playing.
				if(prevState != State.Countdown && prevState != State.Continue)
				{
					CameraManager.Instance.ChangeCamera(CameraType.Game);
					musicSource.Stop();
					SoundManager.Instance.PlaySound(introSound,false,1,128);
					musicSource = SoundManager.Instance.PlaySound(inGameMusic,true,1,0);
					GUIManager.Instance.ShowMissions();
				}
				inputManager.Reset();
				GUIManager.Instance.ingame3dGui.SetVisibility(true);
				audioLowPassFilter.enabled = false;
				break;
		case State.Paused:
				audioLowPassFilter.cutoffFrequency = minLowCutFrequency;
				audioLowPassFilter.enabled = true;
				
				//Show rocket bars when leaving game
				CharacterManager.Instance.ShowLandingGear(false);
				break;
		case State.Settings:
				break;
			case State.Countdown:
			case State.Crash:
			 	//Do absolutely NOTHING!!!
				break;
		 	case State.Shop:
				if (prevState != State.GemShop)
					GUIManager.Instance.InitShop();
				else
					GUIManager.Instance.ShowBoosts(false);
				break;
			case State.GameOver:
				eyeTarget.SetBaseOffsetIndex(1);
				
				if (state == State.Reward)
				{
					CameraManager.Instance.ChangeCamera(CameraType.Game);
				}
				else if (prevState == State.HighScore)
				{			
					highScoreScreen.SetVisibility(false,(int)GameDatabase.Instance.SelectedCharacter);
					CameraManager.Instance.ChangeCamera(CameraType.Menu);
				}
				
				if (state != State.GemShop)
					guiManager.InitGameOverGUI();
				// Falls through to default so the MainMenu and Continue audio handling also runs
				// for this state.
				goto default;
			case State.GemShop:
				//Update product prices 
				IAPManager.Instance.UpdateProductPrices();
				
				CharacterManager.Instance.ChangeCharacter(GameDatabase.Instance.SelectedCharacter);
				Fighter.Instance.ChangeFighter((int)GameDatabase.Instance.SelectedCharacter);
				GUIManager.Instance.ShowBoosts(true);
				CharacterManager.Instance.ShowLandingGear(true);
				goto default;
			case State.Reward:
				if (prevState == State.Continue)
				    audioLowPassFilter.enabled = false;
				
				guiManager.InitBox();
				CameraManager.Instance.ChangeCamera(CameraType.Reward);
				break;
			case State.Comic:
				inputManager.Reset();
				ComicManager.Instance.Setup();
				CameraManager.Instance.ChangeCamera(CameraType.Comic);
				break;
			case State.HighScore:			
				GameDatabase.Instance.NewHighScoreCount++;		
				newHighScore = false;
				highScoreScreen.SetVisibility(true,(int)GameDatabase.Instance.SelectedCharacter);
				CameraManager.Instance.ChangeCamera(CameraType.HighScore);
				
				if (prevState == State.Continue)
				    audioLowPassFilter.enabled = false;
				break;
			case State.Continue:

				CameraManager.Instance.ChangeCamera(CameraType.Game);
				continueBackgroundColor.a = 0;
				audioLowPassFilter.cutoffFrequency = 8000;
				audioLowPassFilter.enabled = true;
				GameCamera.Instance.SetFlashPlanColor(continueBackgroundColor);
				GameCamera.Instance.ShowFlashPlane(true);
				// The popup is added with += here. The Continue branch of Update compares
				// drawPopup with a new delegate of the same method, and that only matches while
				// this is the single handler.
				GUIManager.Instance.drawPopup += GUIManager.Instance.DrawContinuePopUp;
				continueProgress = 0; 
				break;
			case State.Friends:
				break;
			case State.Briefing:	
				CharacterManager.Instance.ShowLandingGear(true);
				goto default;
			default:
				if(newState == State.MainMenu)
				{
					if(prevState == State.Game || prevState == State.Paused)
					{
						musicSource.Stop();
						musicSource = SoundManager.Instance.PlaySound(menuMusic,true,1,0);
					    audioLowPassFilter.enabled = false;
					}
				}
				
				if (prevState == State.Continue)
				     audioLowPassFilter.enabled = false;
			break;
		}
		
		//Special GUI updates
		switch(newState)
		{
			case State.Settings:
				break;
			case State.Briefing:
				dockEffectEMP.SetOrientationIndex(1);
				GUIManager.Instance.HideMissions();
				if (prevState != State.GemShop)
					guiManager.ReadActiveBoosts();
				break;
			case State.MainMenu:
				eyeTarget.SetBaseOffsetIndex(0);
				dockEffectEMP.SetOrientationIndex(0);
				
				Time.timeScale = 1;
				GameCamera.Instance.MainMenuSettings();
				levelManager.CleanUp();
				guiManager.ReadActiveBoosts();
				//We load the scene again so we need to setup the credits time once again.
				guiManager.SetTimeForCredits();
				
				// The pending gem reward is paid only on return to the main menu, and is doubled
				// there when double gems are active.
				if (pendingReward > 0)
				{
					if (GameDatabase.Instance.DoubleGems)
					{
						pendingReward *= 2;
					}
					MissionsManager.Instance.CheckForCompletedMissions();
					GameDatabase.Instance.AddGems(pendingReward);
					GUIManager.Instance.ShowMessage(Localized.MESSAGE_RECIEVEDGEMS.InsertSubStrings(pendingReward.ToString()), 0, Character.CurrentActive, null);
					pendingReward = 0;
					
					Dictionary<string, string> flurryParams = new Dictionary<string, string>();
					flurryParams.Add("Gems", GameDatabase.Instance.GemCount.ToString());
					// Groups the balance into buckets of 1000 using integer division. For example,
					// 2345 is logged as "2000 - 2999".
					flurryParams.Add("Range", (GameDatabase.Instance.GemCount/1000 * 1000) + " - " + (GameDatabase.Instance.GemCount / 1000 * 1000 + 999));
					
					FlurryManager.LogEvent("Gems balance ",flurryParams);
				}
				
				// Make ship visible again since we set not visible when leaving the main menu for the store.
				CharacterManager.Instance.ShowLandingGear(true);
				
				//Change camera to menu camera
				CameraManager.Instance.ChangeCamera(CameraType.Menu);
				
				//Recalculate skycylinder offset
				skycylinder.SetNewOffset();
				
				if (prevState == State.Paused)
				{
					//Remove score chaser effect.
					fighterEffectsManager.ScoreChaserEffect(false);
				}
			
				collectingCrateFrom = SpaceCrate.Game;
				
				DailyRewardManager.Instance.UpdateTime();
				break;
			case State.Shop:
				eyeTarget.SetBaseOffsetIndex(1);
				break;
			case State.Countdown:
				countDownEndTime = Time.realtimeSinceStartup + countDownDuration;
				break;
			case State.Crash:
				crashEndTime = Time.time + crashDuration;
				break;
			case State.Credits:
				GUIManager.Instance.ResetCredits();
				CameraManager.Instance.ChangeCamera(CameraType.Credits);
				break;
		}
		
		// The state field still holds the old state here and is only assigned at the end, so
		// anything called during the transition that reads CurrentState sees the state being left.
		FlurryManager.ChangeState(state, newState);
		//Render on top mode depending on response
		
		CameraManager.Instance.SetCharacterLayerOnDockCamera(newState == State.MainMenu);
		
		if (prevState == State.Game)
		{
			GUIManager.Instance.ingame3dGui.SetVisibility(false);
		}
		
		//We need to reset this variable upon returning from reward/shop screen
		if (state != State.GemShop && state != State.Reward)
			GUIManager.Instance.ResetReturnToShop();
		
		
		guiManager.ChangeState(newState);
		// This must stay the last step: earlier checks compare against the old state, for example
		// the GemShop test before InitGameOverGUI and the ResetReturnToShop test.
		state = newState;
	}
	
	public void GoBack()
	{
		// Does nothing until some state has been left, since AppStartup is not a screen that can
		// be returned to.
		if (prevState != State.AppStartup)
			ChangeState(prevState);
	}

	public void FireEMP()
	{
		levelManager.ClearMines();
		Fighter.Instance.FireEMP();
	}
	
	private void Damaged()
	{
		Fighter.Instance.DamageSmoke(true);
		if (GameDatabase.Instance.GetCondition(ConditionType.RepairDroid))
			Fighter.Instance.Droid(true);
		
		damaged = true;
		// The repair droid halves the damage time. For example, a damageDuration of 4 becomes 2 s.
		damageEndTime = Time.time + (GameDatabase.Instance.GetCondition(ConditionType.RepairDroid) ? damageDuration / 2 : damageDuration);
		GameDatabase.Instance.SetCondition(ConditionType.Damaged, true);
		
		MissionsManager.Instance.HandleEvent(MissionEventType.Damaged, 1);
	}
	
	public void GemReward(int amount)
	{
		collectedSpaceGems += amount;
		pendingReward += amount;
	}

	public void SelectCharacter(Character newCharacter)
	{
		GameDatabase.Instance.SelectedCharacter = newCharacter;
		CharacterManager.Instance.ChangeCharacter(newCharacter);
		Fighter.Instance.ChangeFighter((int)newCharacter);
	}
	
	public void ShieldsUp()
	{
		damaged = false;
		Fighter.Instance.DamageSmoke(false);
		Fighter.Instance.Droid(false);
		
		Fighter.Instance.Shields(true);
		GameDatabase.Instance.SetCondition(ConditionType.Shield, true);
		GameDatabase.Instance.SetCondition(ConditionType.Damaged, false);
		// Slot 2 holds the power-shield entry (powerups[4]) when that boost is active, otherwise
		// the normal shield. RemovePowerup clears slot 2 either way.
		activePowerups[2] = GameDatabase.Instance.GetCondition(ConditionType.PowerShield) ? powerups[4] : powerups[2];
		activePowerups[2].Reset();
	}
	
	public void DoubleCollectedSpaceGems()
	{
		collectedSpaceGems *= 2;
	}
	
	public void ChangeExhaustColor(ExhaustColor exhaustColor)
	{
		dockEffectEMP.ChangeExhaustColor(exhaustColor);
	}
	
	public void UseLifepod()
	{
		//Clear tunnel
		LevelManager.Instance.ClearTunnel();
			
		//Reset spaceship
		//Time

		speed = speedAtCrash;
		// Puts back the speed and ramp position saved at the crash, so a continue resumes at the
		// same pace instead of starting again from zero.
		speedIncreaseInterval = speedIncreaseIntervalAtCrash;
		
		//Fighter
		Fighter.Instance.Reset();	

		//Time
		Time.timeScale = tempTimeScale;

		//Set normal speed settings from countdown if we are not in slowdown for tutorial texts.
		speedEffectBehaviour.UpdateParticleEmission(Speed, true);


		ChangeState(State.Game);
		// The flash runs as a coroutine on the camera.
		GameCamera.Instance.StartCoroutine(GameCamera.Instance.FlashCamera(0.3f, Color.white));
		 	
		//No longer damaged
		damaged = false;
	
		fighterEffectsManager.ScoreChaserEffect(GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser));
			
		//Pay for life pods
		GameDatabase.Instance.Lifepods -= continuePrice;
		// The current price is charged before the count goes up, so the next price is worked out
		// from the new count.
		continuesUsed ++;
		// The price doubles with each continue and is capped at 32. For example, the prices run 1,
		// 2, 4, 8, 16, 32, 32.
		continuePrice = Mathf.Min((int)Mathf.Pow(2, continuesUsed), 32);
		
		Fighter.Instance.Blink(true);
	}

	public void EndGame()
	{ 
		guiManager.priceManager.UpdateBoostPrices();
		pendingReward = 0;
        if (GameDatabase.Instance.DoubleGems)
		{
			// Double gems are applied once here, before both the gem payout and the compound
			// score, so both include the bonus.
			collectedSpaceGems *= 2;
		}
		
		GameDatabase.Instance.AddGems(collectedSpaceGems);
		
		// For example, a score of 1000 with 20 gems gives 1000 + 20 × 30 = 1600.
		compundScore = Score + (collectedSpaceGems * gemScoreValue);
		
		AchievementManager.Instance.HandleEvent(AchievementEventType.PointsScored, compundScore);
		
		if (compundScore > GameDatabase.Instance.HighScore)
		{
			newHighScore = true;
			GameDatabase.Instance.HighScore = compundScore;
			WP8LiveTile.UpdateFlipTile("Space Heads", Localized.TILE_HISCORE.InsertSubStrings(compundScore.ToString()));
			HighScoreManager.Instance.SetScore(GameDatabase.Instance.HighScore);
		}
		else
			HighScoreManager.Instance.UpdateFacebookHighScore();

		GameDatabase.Instance.ResetActiveBoosts();

		musicSource.Stop();
		musicSource = SoundManager.Instance.PlaySound(menuMusic, true, 1, 0);
		
		//Plus 2K
		if (Instance.CleanDistance > 2000)
			GameDatabase.Instance.Plus2K++;
		
		guiManager.showTutorialMessage = false;
		
		//Reset powerups
		RemovePowerup(null);
		
		//keep track of number of runs
		Runs ++;
		
		Dictionary<string, string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Gems", GameDatabase.Instance.GemCount.ToString());
		flurryParams.Add("Range", (GameDatabase.Instance.GemCount/1000 * 1000) + " - " + (GameDatabase.Instance.GemCount / 1000 * 1000 + 999));
		
		FlurryManager.LogEvent("Gems balance",flurryParams);
		
		Dictionary<string, string> flurryParams2 = new Dictionary<string, string>();
		flurryParams2.Add("Distance", cleanDistance.ToString());
		flurryParams2.Add("Clean score", Score.ToString());
		flurryParams2.Add("Collected gems", collectedSpaceGems.ToString());
		flurryParams2.Add("Compound score", compundScore.ToString());
		flurryParams2.Add("Crate collected", pickedUpReward.ToString());
		flurryParams2.Add("Continues", continuesUsed.ToString());
		
		FlurryManager.LogEvent("Game score", flurryParams2);
		
		GameCamera.Instance.ShowFlashPlane(false);
		// Only one screen follows: the reward crate first, then a new high score, then game over.
		// Entering HighScore clears newHighScore.
		if (pickedUpReward)
		{
			ChangeState(State.Reward);
		}
		else if (newHighScore)
		{
			ChangeState(State.HighScore);
		}
		else
		{
			ChangeState(State.GameOver);
		}
		// The level is cleaned up after the state change has run.
		levelManager.CleanUp();
	}
	
	public void CollectDailyCrate()
	{
		collectingCrateFrom = SpaceCrate.Daily;
		ChangeState(State.Reward);
	}
	
	public void CollectShopCrate()
	{
		collectingCrateFrom = SpaceCrate.Shop;
		ChangeState(State.Reward);
	}
	
	public void ResetCollectingCrateFrom()
	{
		collectingCrateFrom = SpaceCrate.Game;
	}
	public SpaceCrate CollectingCrateFrom
	{
		get { return collectingCrateFrom; }
	}
	
	public int appleID { get { return 0; } }

    public bool ShowMines
    {
        get
        {
            // Once the run's distance passes introduceMinesDistance, mines stay on. StartRun turns
            // them off again.
            if (!showMines && introduceMinesDistance < cleanDistance)
            {
                showMines = true;
            }

            return showMines;
        }
    }
}
