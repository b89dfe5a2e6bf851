// Scene 1: GameManager and every manager, camera, ship, pilot, GUI and effect object that the
// scripts reference, with made-up missions, products, rewards, comics, credits, achievements,
// pilots and tube sections built from the game's own TunnelElement classes.
using System.Collections.Generic;
using UnityEngine;
using static SceneTools;

static partial class Scenes
{
	/// <summary>
	/// The pilot objects, the CharacterScripts list and CharacterKeysEditorOnly all follow this
	/// order. The two editor lists therefore pair up index by index.
	/// </summary>
	static readonly Character[] pilots = { Character.Albin, Character.Chihiro, Character.Coyote, Character.Duke, Character.Panzer };

	/// <summary>
	/// Builds the whole game scene under one "Scene" root. Objects that later steps look up by type
	/// or through Camera.main are created before those steps: EyeTarget, TutorialManager, the
	/// tagged camera, GameCamera, SpaceDock and DockEffectEMP. BuildGUI comes last among the
	/// builders so it can find all of them.
	/// </summary>
	static void BuildGame ()
	{
		// ResetLayout runs before any Cells, Rows or Gui3D call made later in this build.
		ResetLayout ();
		LayerMask.NameToLayer ("Character");
		Transform root = Obj ("Scene").transform;

		Add<RealTime> ("RealTime", root);
		SoundManager sound = Add<SoundManager> ("SoundManager", root);
		Add<AudioListener> ("AudioListener", root);

		// Cameras, in CameraType order.
		CameraManager cameraManager = Obj ("Cameras", root).AddComponent<CameraManager> ();
		// Creates one camera for each index 0 to 5, each named after the CameraType of that value
		// plus "Camera".
		Camera[] cameras = new Camera[6];
		for (int i = 0; i < cameras.Length; i++)
			cameras [i] = Add<Camera> (((CameraType)i) + "Camera", cameraManager.transform);
		// Only camera 0 is tagged MainCamera, so Camera.main in BuildGameManager resolves to it.
		// BuildGameCamera also turns this camera into the GameCamera.
		cameras [0].tag = "MainCamera";
		cameraManager.cameras = cameras;

		// Pilots, their dock and game ships.
		CharacterManager characterManager = Add<CharacterManager> ("CharacterManager", root);
		// One EyeTarget is the lookTarget of every pilot. BuildGameManager later finds this same
		// object by type for game.eyeTarget.
		EyeTarget eyeTarget = Add<EyeTarget> ("EyeTarget", root);
		characterManager.eyeTarget = eyeTarget;
		List<CharacterScript> scripts = new List<CharacterScript> ();
		// Dock ships and game ships of all pilots are grouped under two separate parents.
		Transform dockShips = Obj ("DockShips", root).transform;
		Transform gameShips = Obj ("GameShips", root).transform;
		foreach (Character pilot in pilots)
			scripts.Add (Pilot (pilot, characterManager.transform, dockShips, gameShips, eyeTarget.transform));
		characterManager.CharacterScriptsEditorOnly = scripts;
		characterManager.CharacterKeysEditorOnly = new List<Character> (pilots);

		// The ship.
		Fighter fighter = BuildFighter (root);
		SkyCylinder sky = Add<SkyCylinder> ("SkyCylinder", root);
		Visible (sky.gameObject, "Sky");

		// Managers, in the Start order the scripts need: FighterManager and SkyCylinder before
		// GameManager, GUIManager before HighScoreManager.
		GameManager game = Add<GameManager> ("GameManager", root);
		GUIManager gui = Add<GUIManager> ("GUIManager", root);
		Add<HighScoreManager> ("HighScoreManager", root);
		Add<SHFacebookManager> ("SHFacebookManager", root);
		Add<IAPManager> ("IAPManager", root);
		Add<SocialPlatformManager> ("SocialPlatformManager", root);
		Add<DailyRewardManager> ("DailyRewardManager", root);
		Add<RateAppManager> ("RateAppManager", root);
		Add<FlurryManager> ("FlurryManager", root);
		MissionsManager missions = Add<MissionsManager> ("MissionsManager", root);
		AchievementManager achievements = Add<AchievementManager> ("AchievementManager", root);
		RewardManager rewards = Add<RewardManager> ("RewardManager", root);
		ComicManager comics = Add<ComicManager> ("ComicManager", root);
		JoyRideManager joyRide = Add<JoyRideManager> ("JoyRideManager", root);
		TutorialManager tutorial = Add<TutorialManager> ("TutorialManager", root);
		LevelManager level = Add<LevelManager> ("LevelManager", root);
		// Turns cameras[0] into the GameCamera that follows the fighter. BuildGUI later finds it
		// by type.
		GameCamera gameCamera = BuildGameCamera (root, cameras [0], fighter);

		// BuildGameManager must come before BuildGUI, because it creates the SpaceDock and
		// DockEffectEMP that BuildGUI and BriefingVariables find by type.
		BuildGameManager (game, gui, level, sky, fighter, sound);
		BuildMissions (missions);
		BuildAchievements (achievements);
		BuildRewards (rewards, root);
		BuildComics (comics, root);
		BuildTunnel (level, joyRide, root);
		// The tutorial gets only its GUI link explicitly, followed by a Fill pass of its own
		// before the general one below.
		tutorial.guiManager = gui;
		Fill (tutorial, tutorial);
		BuildGUI (gui, root);

		// After all explicit wiring, every MonoBehaviour under the root gets a Fill pass, inactive
		// ones included because of the true argument.
		foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour> (true))
			Fill (b, b);

		// WithDrivers is set by the --drivers argument, and these extra components are added only
		// then.
		if (WithDrivers) {
			Add<TestStability> ("TestStability", root);
			AccelerometerControl accelerometer = Add<AccelerometerControl> ("AccelerometerControl", root);
			accelerometer.gui = Add<GUIText> ("AccelerometerText", root);
			Add<AndroidIncrementalAchievementTest> ("AndroidIncrementalAchievementTest", root);
			TransformCachingTest caching = Add<TransformCachingTest> ("TransformCachingTest", root);
			// The caching test's backup transform is its own transform.
			caching.backupTransform = caching.transform;
			Add<WP8Mem> ("WP8Mem", root);
		}
	}

	/// <summary>
	/// Builds one pilot object on the Character layer with a body, six clips, two eyes and its own
	/// dock and game ships, and returns its CharacterScript.
	/// </summary>
	static CharacterScript Pilot (Character pilot, Transform parent, Transform dockShips, Transform gameShips, Transform lookTarget)
	{
		GameObject go = Obj (pilot.ToString (), parent);
		go.layer = LayerMask.NameToLayer ("Character");
		Visible (Obj ("Body", go.transform), pilot + "Body");
		List<AnimationClip> clips = new List<AnimationClip> ();
		// Clip names carry the pilot prefix, for example AlbinIdleTop through AlbinHeadVariation2,
		// each two seconds long.
		foreach (string n in new[] { "IdleTop", "IdleVariation1", "IdleVariation2", "IdleVariation3", "HeadVariation1", "HeadVariation2" })
			clips.Add (Anim (pilot + n, 2f));
		Animated (go, clips.ToArray ());
		CharacterScript script = go.AddComponent<CharacterScript> ();
		script.character = pilot;
		// The name and quote are read by reflection from static fields of Localized, built from
		// the upper-cased pilot: Character.Coyote gives CHARACTER_PILOTNAME_COYOTE. A pilot
		// without such fields makes GetField return null, and GetValue then throws.
		script.characterName = (LocalizedString)typeof (Localized).GetField ("CHARACTER_PILOTNAME_" + pilot.ToString ().ToUpperInvariant ()).GetValue (null);
		script.quote = (LocalizedString)typeof (Localized).GetField ("CHARACTER_PILOTQUOTE_" + pilot.ToString ().ToUpperInvariant ()).GetValue (null);
		script.eyes = new[] { Obj ("LeftEye", go.transform).transform, Obj ("RightEye", go.transform).transform };
		script.lookTarget = lookTarget;
		// The modulo keeps the color value in 0 to 3 for any pilot: an enum value of 5 gives 1.
		// This matches the four exhaust colors set in BuildGameManager.
		script.exhaustColor = (ExhaustColor)((int)pilot % 4);
		// Chihiro and Duke are unlocked with tokens, Coyote and Panzer with gems.
		script.unlockAmount = pilot == Character.Chihiro || pilot == Character.Duke ? 3 : 0;
		// Each pilot gets two separate ships, for example AlbinDockShip under DockShips and
		// AlbinGameShip under GameShips.
		script.dockFighter = Ship (pilot + "DockShip", dockShips);
		script.gameFighter = Ship (pilot + "GameShip", gameShips);
		// Fill runs here on the script, and again in BuildGame's final pass over every
		// MonoBehaviour.
		Fill (script, script);
		return script;
	}

	static FighterCore Ship (string name, Transform parent)
	{
		FighterCore ship = Add<FighterCore> (name, parent);
		// The ship has a single renderer, its hull, named after the ship, for example
		// AlbinDockShipHull.
		ship.shipRenderers = new Renderer[] { Visible (Obj ("Hull", ship.transform), name + "Hull") };
		ship.trail = Obj ("Trail", ship.transform);
		ship.landingGear = Obj ("LandingGear", ship.transform);
		// boostEffects is filled, not allocated, so FighterCore sets its length. Slot i gets an
		// object named after BoostType i.
		for (int i = 0; i < ship.boostEffects.Length; i++)
			ship.boostEffects [i] = Obj (((BoostType)i).ToString (), ship.transform);
		return ship;
	}

	static Fighter BuildFighter (Transform root)
	{
		GameObject ship = Obj ("Fighter", root);
		// Each transform is a child of the one before it, so Movement, AuxMovement, AuxRotation,
		// BarrelRoll and AnimationRotation compose. Moving or rotating an outer one carries all
		// the inner ones.
		Transform movement = Obj ("Movement", ship.transform).transform;
		Transform auxMovement = Obj ("AuxMovement", movement).transform;
		Transform auxRotation = Obj ("AuxRotation", auxMovement).transform;
		Transform barrelRoll = Obj ("BarrelRoll", auxRotation).transform;
		Transform animationRotation = Obj ("AnimationRotation", barrelRoll).transform;
		// FighterManager and the sphere collider of radius 0.3 sit on the innermost transform, so
		// the collider follows every level of movement, roll and animation above it.
		FighterManager fighterManager = animationRotation.gameObject.AddComponent<FighterManager> ();
		animationRotation.gameObject.AddComponent<SphereCollider> ().radius = 0.3f;
		Fighter fighter = ship.AddComponent<Fighter> ();
		fighter.fighterManager = fighterManager;
		fighter.movementTransform = movement;
		fighter.auxMovementTransform = auxMovement;
		fighter.auxRotationTransform = auxRotation;
		fighter.barrelRollTransform = barrelRoll;
		fighter.animationRotationTransform = animationRotation;
		// The movement animation object gets no clips here; only the shake object gets clips, a
		// few lines below.
		fighter.movementAnimComp = Animated (Obj ("MovementAnimation", ship.transform));
		fighter.shakeAnimComp = Animated (Obj ("ShakeAnimation", ship.transform));
		fighter.verticalAnimations = new[] { Anim ("LaneUp", 1f), Anim ("LaneDown", 1f) };
		fighter.horizontalAnimations = new[] { Anim ("LaneLeft", 1f), Anim ("LaneRight", 1f) };
		fighter.shakeAnimations = new[] { Anim ("Shake0", 0.5f), Anim ("Shake1", 0.5f), Anim ("Shake2", 0.5f), Anim ("Shake3", 0.5f) };
		// The shake object receives the same four Shake clips that are stored in shakeAnimations.
		Animated (fighter.shakeAnimComp.gameObject, fighter.shakeAnimations);
		fighter.laneSwooshSound = new[] { Clip ("LaneSwoosh0", 0.3f), Clip ("LaneSwoosh1", 0.3f) };
		fighter.barrelRollSound = new[] { Clip ("BarrelRoll0", 0.3f), Clip ("BarrelRoll1", 0.3f) };
		fighter.rollDuration = 0.33f;
		// animCurve1 and animCurve2 share their points except the middle value, 1 versus -1, so
		// they mirror each other. blingAnimation repeats animCurve1's arguments.
		fighter.animCurve1 = Curve (0, 0, 0.5f, 1, 1, 0);
		fighter.animCurve2 = Curve (0, 0, 0.5f, -1, 1, 0);
		fighter.blingAnimation = Curve (0, 0, 0.5f, 1, 1, 0);
		fighter.smokeParticleSystem = Add<ParticleSystem> ("Smoke", ship.transform);
		fighter.sparksParticleSystem = Add<ParticleSystem> ("Sparks", ship.transform);
		fighter.shadowRenderer = Visible (Obj ("Shadow", ship.transform), "Shadow");
		fighter.shadowProjection = fighter.shadowRenderer.transform;
		fighter.blinkMaterials = new[] { new Material ((Shader)null) { name = "Blink" } };
		// The tunnel's four walls, each an element of type TunnelWall with a box collider.
		fighter.tunnelWallColliders = new TunnelElementCollider[4];
		// The left and right walls sit 2 units from the axis on x, and the top and bottom walls 2
		// units on y. The first two boxes are 1 wide and 5 tall, the others 5 wide and 1 tall, all
		// 1000 deep. Each wall therefore spans -2.5 to 2.5 along its side, and the walls overlap
		// at the corners.
		Vector3[] wallCenters = { new Vector3 (-2, 0, 0), new Vector3 (2, 0, 0), new Vector3 (0, 2, 0), new Vector3 (0, -2, 0) };
		Transform walls = Obj ("TunnelWalls", root).transform;
		for (int i = 0; i < 4; i++) {
			GameObject wall = Obj ("Wall" + i, walls);
			wall.transform.position = wallCenters [i];
			InteractiveElement element = wall.AddComponent<InteractiveElement> ();
			Set (element, "type", ElementType.TunnelWall);
			wall.AddComponent<BoxCollider> ().size = i < 2 ? new Vector3 (1, 5, 1000) : new Vector3 (5, 1, 1000);
			// Collider i belongs to wall i, in the order of wallCenters.
			fighter.tunnelWallColliders [i] = wall.AddComponent<TunnelElementCollider> ();
		}
		return fighter;
	}

	static GameCamera BuildGameCamera (Transform root, Camera camera, Fighter fighter)
	{
		GameObject go = camera.gameObject;
		// Puts the camera 0.8 up and 4 back from the origin.
		go.transform.position = new Vector3 (0, 0.8f, -4f);
		go.AddComponent<BlurEffect> ().enabled = false;
		go.AddComponent<BoxCollider> ().size = new Vector3 (1, 1, 2);
		GameCamera gameCamera = go.AddComponent<GameCamera> ();
		gameCamera.camera = camera;
		gameCamera.cameraTransform = go.transform;
		// The camera follows AuxMovement rather than an inner transform, so roll and animation
		// rotations on the child transforms don't move its target.
		gameCamera.targetTransform = fighter.auxMovementTransform;
		gameCamera.flashPlane = Visible (Obj ("FlashPlane", go.transform), "FlashPlane");
		// The FOV goes 60, 100, 60, with the middle point at 0.7. That is the same 0.7 as
		// switchTime and as the flash plane's alpha peak.
		gameCamera.camFOVCurve = Curve (0, 60, 0.7f, 100, 1, 60);
		gameCamera.flashPlaneAlphaCurve = Curve (0, 0, 0.7f, 1, 1, 0);
		gameCamera.switchTime = 0.7f;
		gameCamera.joyRideTransitionDuration = 1f;
		return gameCamera;
	}

	static void BuildGameManager (GameManager game, GUIManager gui, LevelManager level, SkyCylinder sky, Fighter fighter, SoundManager sound)
	{
		Transform t = game.transform;
		game.guiManager = gui;
		game.levelManager = level;
		game.skyCylinder = sky;
		// skyCylinder and skycylinder are two separate fields, and both get the same sky.
		game.skycylinder = sky;
		game.startSpeed = 20f;
		game.maxSpeed = 40f;
		// speedCurve carries the same 20 and 40 as startSpeed and maxSpeed.
		game.speedCurve = Curve (0, 20, 1, 40);
		game.damageDuration = 3f;
		game.smokeEmissionCurve = Curve (0, 30, 1, 0);
		game.clearDistance = 10f;
		game.continueBaseDuration = 4f;
		game.crashDuration = 1.5f;
		game.grazeSize = 0.15f;
		game.menuMusic = Clip ("MenuMusic", 120f);
		game.inGameMusic = Clip ("InGameMusic", 120f);
		game.introSound = Clip ("IntroSound", 2f);
		game.removePowerupSound = Clip ("RemovePowerup", 0.5f);
		game.objectsTransparentMaterial = new Material ((Shader)null) { name = "ObjectsTransparent" };
		game.powerups = new Powerup[5];
		// Shield appears twice: at index 2 as an ordinary entry, and at index 4 as the only entry
		// with unlimited set. Each icon is Tex ("Powerup" + i).
		Powerups[] types = { Powerups.DoubleScore, Powerups.Magnet, Powerups.Shield, Powerups.JoyRide, Powerups.Shield };
		for (int i = 0; i < 5; i++)
			game.powerups [i] = new Powerup { powerupType = types [i], icon = Tex ("Powerup" + i), unlimited = i == 4 };
		game.inputManager = Add<InputManager> ("InputManager", t);
		game.inputManager.minSwipeDistance = 0.5f;
		game.speedEffectBehaviour = Add<ParticleSystem> ("SpeedEffect", t).gameObject.AddComponent<SpeedEffectBehaviour> ();
		game.audioLowPassFilter = Add<AudioLowPassFilter> ("LowPass", t);
		// Camera.main depends on the MainCamera tag set on cameras[0] in BuildGame. Without that
		// tag it is null and .transform throws.
		game.gameCameraRoot = Camera.main.transform;
		game.dockShip = Add<DockShip> ("DockShip", t);
		game.dockCamHandheld = Add<DockCamHandheldEffect> ("DockCam", t);
		// The EMP effect lives under the GameManager. BriefingVariables later finds it by type and
		// stores it as dock effect 2.
		DockEffectEMP emp = Add<DockEffectEMP> ("DockEffectEMP", t);
		emp.orientations = new[] { Obj ("MainMenuPlace", t).transform, Obj ("BriefingPlace", t).transform };
		emp.exhaustRenderers = new Renderer[] { Visible (Obj ("Exhaust", emp.transform), "Exhaust") };
		// Four colors, the same count as the values Pilot gives exhaustColor through modulo 4.
		emp.exhaustColors = new[] { Color.red, Color.yellow, Color.green, Color.blue };
		game.dockEffectEMP = emp;
		HighScoreScreen highScore = Add<HighScoreScreen> ("HighScoreScreen", t);
		highScore.animationRoot = Animated (Obj ("AnimationRoot", highScore.transform), Anim ("NewHighScore", 2f));
		game.highScoreScreen = highScore;
		// These are found, not created: BuildGame adds the EyeTarget and TutorialManager before
		// calling this.
		game.eyeTarget = Object.FindObjectOfType<EyeTarget> ();
		game.tutorialManager = Object.FindObjectOfType<TutorialManager> ();
		// The shield effect is parented to AuxMovement, so it moves with the ship. The same
		// component is shared by the GameManager and the Fighter.
		game.shieldEffect = Add<ShieldEffect> ("ShieldEffect", fighter.auxMovementTransform);
		fighter.shieldEffect = game.shieldEffect;
		game.spaceDock = BuildSpaceDock (t);
		game.rewardWarpEffect = Warp ("RewardWarp", t);
		game.highScoreWarpEffect = Warp ("HighScoreWarp", t);
		Set (game, "introduceMinesDistance", 300f);
	}

	static WarpEffect Warp (string name, Transform parent)
	{
		WarpEffect warp = Add<WarpEffect> (name, parent);
		// Each warp gets two renderers, for example RewardWarp0 and RewardWarp1, and two UV rates
		// to match in count.
		warp.warpRenderer = new Renderer[] { Visible (Obj ("Warp0", warp.transform), name + "0"), Visible (Obj ("Warp1", warp.transform), name + "1") };
		warp.uvAnimationRate = new[] { new Vector2 (0.1f, 0.5f), new Vector2 (-0.1f, 0.3f) };
		return warp;
	}

	static SpaceDock BuildSpaceDock (Transform parent)
	{
		SpaceDock dock = Add<SpaceDock> ("SpaceDock", parent);
		Transform dummies = Obj ("SpacedockPosDummies", dock.transform).transform;
		// Three layout groups, for example 16x9SpacedockTransformDummy, each get the same set of
		// dummies.
		foreach (string layout in new[] { "4x3", "3x2", "16x9" }) {
			Transform l = Obj (layout + "SpacedockTransformDummy", dummies).transform;
			// One dummy for each transform the dock places, named after its field.
			foreach (System.Reflection.FieldInfo f in typeof (SpaceDock).GetFields ())
				if (f.FieldType == typeof (Transform) && f.Name != "scoreSignAnimRoot" && f.Name != "cameraTransform")
					Obj (char.ToUpperInvariant (f.Name [0]) + f.Name.Substring (1) + "Dummy", l);
		}
		dock.spaceDockMeshFilter = dock.gameObject.AddComponent<MeshFilter> ();
		dock.spaceDockMesh = Meshes ("SpaceDock", 3);
		dock.tapSign = Animated (Obj ("TapSign", dock.transform), Anim ("TapSign", 1f));
		dock.scoreSignAnimTimeLength = 1f;
		return dock;
	}

	static void BuildMissions (MissionsManager missions)
	{
		// Three groups of two missions, plus the tutorial mission, all made through MissionOf.
		missions.pickupMissions = new[] {
			MissionOf ("PickupBlue", Localized.MISSION_PICKUP_BLUE, MissionEventType.BlueGemPickedUp, 10, 200),
			MissionOf ("PickupShield", Localized.MISSION_PICKUP_SHIELD, MissionEventType.ShieldPickedUp, 1, 300),
		};
		missions.scoreMissions = new[] {
			MissionOf ("ScorePoints", Localized.MISSION_SCORE_POINTS, MissionEventType.ScoreChanged, 500, 200),
			MissionOf ("ScoreWithoutDamage", Localized.MISSION_SCORE_WITHOUTDAMAGE, MissionEventType.ScoreChanged, 1000, 300),
		};
		// Damage starts the score without damage over.
		missions.scoreMissions [1].resetEventMask = MissionEventType.Damaged;
		missions.movesMissions = new[] {
			MissionOf ("BarrelRolls", Localized.MISSION_MOVE_BARRELROLLS, MissionEventType.BarrelRoll, 3, 200),
			MissionOf ("Graze", Localized.MISSION_MOVE_GRAZE, MissionEventType.GrazeCollision, 2, 300),
		};
		missions.TutorialMission = MissionOf ("Tutorial", Localized.MISSION_TUTORIAL, MissionEventType.TutorialCompleted, 1, 500);
		// MissionOf sets the goal step equal to the goal; the tutorial mission gets 0 instead.
		missions.TutorialMission.goalIncrementSteps = 0;
	}

	static Mission MissionOf (string name, LocalizedString description, MissionEventType events, int goal, int reward)
	{
		// Every mission gets maxLevel 5 and a reward step of 100, and its goal step equals its
		// base goal. PickupBlue, for example, has goal 10, goal step 10, reward 200 and reward
		// step 100.
		return new Mission {
			name = name, baseLocalizedDescription = description, eventMask = events,
			baseGoal = goal, baseReward = reward, maxLevel = 5, goalIncrementSteps = goal, rewardIncrementSteps = 100, introduceMissionAt = 0
		};
	}

	static void BuildAchievements (AchievementManager manager)
	{
		// Nine achievements, each with its own event type and goal. The five dock boost
		// achievements each need 5 uses.
		manager.achievements = new[] {
			AchievementOf ("Stubborn", Localized.ACHIEVEMENT_STUBBORN, AchievementEventType.RunStart, 3),
			AchievementOf ("PowerUp", Localized.ACHIEVEMENT_POWERUP, AchievementEventType.PowerUpPickedUp, 5),
			AchievementOf ("CloseShave", Localized.ACHIEVEMENT_CLOSESHAVE, AchievementEventType.GrazeCollision, 10),
			AchievementOf ("ShieldsUp", Localized.ACHIEVEMENT_SHIELDSUP, AchievementEventType.SavedByShield, 1),
			AchievementOf ("Engineer", Localized.ACHIEVEMENT_ENGINEER, AchievementEventType.RepairDroidUsed, 5),
			AchievementOf ("Gadgets", Localized.ACHIEVEMENT_GADGETS, AchievementEventType.PowerShieldUsed, 5),
			AchievementOf ("Kaboom", Localized.ACHIEVEMENT_KABOOOM, AchievementEventType.EMPUsed, 5),
			AchievementOf ("Curious", Localized.ACHIEVEMENT_CURIOUS, AchievementEventType.PowerupDurationUsed, 5),
			AchievementOf ("LookAtMe", Localized.ACHIEVEMENT_LOOKATME, AchievementEventType.ScoreChaserUsed, 5),
		};
		// Power-ups are counted on the platform step by step; close shaves within one run.
		manager.achievements [1].androidIncrementalAchievement = true;
		manager.achievements [2].resetEventMask = AchievementEventType.RunStart;
	}

	static Achievement AchievementOf (string id, LocalizedString name, AchievementEventType events, int goal)
	{
		// IDs derive from the id argument: Stubborn gets androidAchievementID "android.Stubborn"
		// and message icon texture "Stubborn". The goal is set through Set, not in the
		// initializer.
		Achievement a = new Achievement { name = name, achievementID = id, androidAchievementID = "android." + id, eventMask = events, messageIcon = Tex (id) };
		Set (a, "goal", goal);
		return a;
	}

	static void BuildRewards (RewardManager rewards, Transform root)
	{
		Transform t = rewards.transform;
		GemReward gems = Add<GemReward> ("GemReward", t);
		// Gem reward bounds are 100 and 500, set by field name through Set, like the descriptions.
		Set (gems, "minAmount", 100);
		Set (gems, "maxAmount", 500);
		Set (gems, "localizedDescription", Localized.MESSAGE_ADDEDGEMS);
		// The three probabilities, 0.6, 0.25 and 0.15, add up to 1.
		gems.probability = 0.6f;
		TokenReward token = Add<TokenReward> ("TokenReward", t);
		// The token is for Duke, one of the two pilots that Pilot gives an unlockAmount of 3.
		token.character = Character.Duke;
		Set (token, "localizedDescription", Localized.REWARD_TOKENDUKE);
		token.probability = 0.25f;
		ComicReward comic = Add<ComicReward> ("ComicReward", t);
		Set (comic, "localizedDescription", Localized.REWARD_COMIC);
		comic.probability = 0.15f;
		// The rewardItems order is gems, token, comic.
		rewards.rewardItems = new RewardItem[] { gems, token, comic };
		rewards.comicFrameRenderer = Visible (Obj ("ComicFrame", t), "ComicFrame");
	}

	static void BuildComics (ComicManager comics, Transform root)
	{
		comics.comics = new Comic[4];
		LocalizedString[] titles = { Localized.COMICS_COMICTITLE_1, Localized.COMICS_COMICTITLE_2, Localized.COMICS_COMICTITLE_3, Localized.COMICS_COMICTITLE_4 };
		// Four comics with 1-based names and ids, Comic1 and comic1 through Comic4 and comic4.
		// Only the first starts unlocked. titles must have as many entries as comics.
		for (int i = 0; i < comics.comics.Length; i++)
			comics.comics [i] = new Comic { name = "Comic" + (i + 1), id = "comic" + (i + 1), localizedName = titles [i], unlocked = i == 0, comicTexture = Tex ("Comic" + (i + 1)) };
		// comicContainers is indexed, not allocated, so ComicManager sets its length. Each
		// container shows its own page renderer and carries a half-second ComicSlide clip.
		for (int i = 0; i < comics.comicContainers.Length; i++) {
			ComicContainer c = Add<ComicContainer> ("ComicContainer" + i, comics.transform);
			c.frameRenderer = Visible (c.gameObject, "ComicPage" + i);
			Animated (c.gameObject, Anim ("ComicSlide", 0.5f));
			comics.comicContainers [i] = c;
		}
		comics.comicFrameRenderer = new Renderer[] { Visible (Obj ("ComicFrame", comics.transform), "ComicFrame") };
		// The left and right positions sit 10 units either side of the origin.
		comics.leftPosition = new Vector3 (-10, 0, 0);
		comics.rightPosition = new Vector3 (10, 0, 0);
	}
}
