// The GUI's inspector values: array sizes the scripts index, named styles, products, credits.
using UnityEngine;
using static SceneTools;

static partial class Scenes
{
	/// <summary>
	/// Returns count rects, each from its own NextCell call in index order. Cells (3) makes three
	/// calls, and the first result goes to index 0.
	/// </summary>
	static Rect[] Cells (int count)
	{
		Rect[] r = new Rect[count];
		for (int i = 0; i < count; i++)
			r [i] = NextCell ();
		return r;
	}

	// Rows across the menu, each holding its own group of controls.
	static Rect[] Rows (int count, float top, float step, float height)
	{
		Rect[] r = new Rect[count];
		for (int i = 0; i < count; i++) {
			// NextCell is still called once per row and its result is dropped. Rows (n) therefore
			// makes as many NextCell calls as Cells (n) would, and the fields after it draw the
			// same part of the sequence either way.
			NextCell ();
			// Row i starts at top + i * step, and every row spans x 0.05 to 0.95. Rows (4, 0.35f,
			// 0.2f, 0.18f) gives tops 0.35, 0.55, 0.75 and 0.95, each 0.18 high, with 0.02 between
			// rows. Rows (5, 0.35f, 0.17f, 0.15f) gives tops 0.35, 0.52, 0.69, 0.86 and 1.03.
			r [i] = new Rect (0.05f, top + i * step, 0.9f, height);
		}
		return r;
	}

	/// <summary>
	/// Returns count copies of the unit rect (0, 0, 1, 1). Unlike Cells and Rows it makes no
	/// NextCell call, so a field filled by Whole does not shift which cell any other field gets.
	/// </summary>
	static Rect[] Whole (int count)
	{
		Rect[] r = new Rect[count];
		for (int i = 0; i < count; i++)
			r [i] = new Rect (0, 0, 1, 1);
		return r;
	}

	/// <summary>
	/// Both icons are looked up by the enum's name: ProductID.SpaceCrate loads "SpaceCrate" and
	/// "SpaceCrateDisabled". Every product built here gets the same testPrice "9".
	/// </summary>
	static StoreProduct Product (ProductID id, int amount, bool useGems, int gemCost, LocalizedString description)
	{
		return new StoreProduct { productID = id, recivedAmount = amount, useGems = useGems, gemCost = gemCost, description = description, testPrice = "9", icon = Tex (id.ToString ()), disabledIcon = Tex (id + "Disabled") };
	}

	/// <summary>
	/// Fills each GUIManager variable group in turn. Object initializer members run in the order
	/// written, and Cells, Rows and Gui3D each call NextCell. A field's position in this method
	/// therefore fixes its place in the NextCell sequence, and so does the BriefingVariables call
	/// between the settings and gem shop groups. SpaceDock, DockEffectEMP and GameCamera are found
	/// by type rather than created here, so BuildGame runs BuildGameCamera and BuildGameManager
	/// before calling this.
	/// </summary>
	static void BuildGUI (GUIManager gui, Transform root)
	{
		gui.gameSkin = Skin ();
		gui.priceManager = new PriceManager ();
		// menuOffset holds five zero vectors, and prices starts as an empty array. Most frame, bar
		// and button sets take four textures each. GUIFrameTextures takes seven, while
		// GUIFrameUVRect gets four unit rects that use no cells.
		gui.commonGUI = new GUIManager.CommonGUIVariables {
			menuAspectRatio = 1.5f,
			menuOffset = new Vector2[5],
			smallFont = Fonts ("smallFont", 8), largeFont = Fonts ("largeFont", 8),
			characterPortraitsTexture = Textures ("characterPortrait", 5),
			scanEffectMasks = Textures ("scanEffectMask", 4),
			blackBarTexture = Textures ("blackBar", 4), orangeBarTexture = Textures ("orangeBar", 4), bigFrameTexture = Textures ("bigFrame", 4),
			smallFrameTexture = Textures ("smallFrame", 4), simpleFrameTexture = Textures ("simpleFrame", 4), greenFrameTexture = Textures ("greenFrame", 4),
			blueButtonTexture = Textures ("blueButton", 4), greenButtonTexture = Textures ("greenButton", 4), inactiveButtonTexture = Textures ("inactiveButton", 4),
			goldenButtonTexture = Textures ("goldenButton", 4), loadingBarTexture = Textures ("loadingBar", 4), tabActiveTexture = Textures ("tabActive", 4),
			tabInactiveTexture = Textures ("tabInactive", 4),
			cornerGUIRect = Cells (4), sideGUIRect = Cells (2), topBottomGUIRect = Cells (2), GUIFrameUVRect = Whole (4), GUIFrameTextures = Textures ("GUIFrame", 7),
			styleOffsetUnit = 4, DropShadowOffsetUnit = 0.003f, prices = new string[0],
			dockFighterTransform = Obj ("DockFighter", gui.transform).transform,
			closeButtonRect = new Rect (0.82f, 0.02f, 0.15f, 0.1f), playButtonRect = new Rect (0.3f, 1.3f, 0.4f, 0.15f),
			inventoryRect = new Rect (0.05f, 0.13f, 0.9f, 0.08f), GemInventoryCountRect = new Rect (0, 0, 0.25f, 0.08f), GemInventoryGemIconRect = new Rect (0.25f, 0, 0.06f, 0.08f),
			GemInventoryAddRect = new Rect (0.32f, 0, 0.08f, 0.08f), lifePodInventoryCountRect = new Rect (0.5f, 0, 0.25f, 0.08f),
			lifePodInventoryIconRect = new Rect (0.75f, 0, 0.06f, 0.08f), lifePodInventoryAddRect = new Rect (0.82f, 0, 0.08f, 0.08f),
		};
		// spaceDock is found, not created: it is the one BuildSpaceDock made, and FindObjectOfType
		// returns null if none exists yet. The eleven button rects match the eleven mainMenuButton
		// textures in count.
		gui.mainMenuGUI = new GUIManager.MainMenuGUIVariables {
			mainMenuButtonRect = Cells (11), mainMenuButtonTexture = Textures ("mainMenuButton", 11), mainMenuExclamationRect = Cells (5),
			playButtonRect = new Rect (0.52f, 0.5f, 0.45f, 0.5f), pilotButtonRect = new Rect (0.03f, 0.5f, 0.45f, 0.5f),
			spaceDock = Object.FindObjectOfType<SpaceDock> (), wallHighscore = Add<TextMesh> ("WallHighscore", gui.transform),
		};
		// The five button, text and frame rects line up in count with the five settingsIcon
		// textures. The title icon takes one cell, while its sub-rect is a unit rect.
		gui.settingsGUI = new GUIManager.SettingsGUIVariables {
			settingsButtonRect = Cells (5), settingsTextRect = Cells (5), settingsItemFrameRect = Cells (5), settingsIconTexture = Textures ("settingsIcon", 5),
			settingTitleIconRect = Cells (1), settingTitleIconSubRect = Whole (1), settingTitleIcon = Textures ("settingTitleIcon", 1),
		};
		BriefingVariables (gui);
		// There are three shop tabs, each with a button, icon and title rect and a title string.
		// The four upgrade rows match four titles and four upgradeIcon textures, and the five
		// product rows match the five shop products. Of the ten products, only SpaceCrate is paid
		// in gems, at 2000 for one. The gem doubler appears in both lists with amount 0.
		gui.gemShopGUI = new GUIManager.GemShopGUIVariables {
			shopStateButtonRect = Cells (3), shopStateIconRect = Cells (3), shopStateTitleRect = Cells (3),
			shopStateTitles = new[] { Localized.GEMSHOP_TAB1, Localized.GEMSHOP_TAB2, Localized.GEMSHOP_TAB3 },
			upgradeGroupRect = Rows (4, 0.35f, 0.2f, 0.18f), UpgradeIconRect = new Rect (0.02f, 0.02f, 0.14f, 0.14f), UpgradeTextRect = new Rect (0.18f, 0.02f, 0.4f, 0.07f),
			UpgradeBarRect = new Rect (0.18f, 0.1f, 0.4f, 0.05f), UpgradeButtonRect = new Rect (0.62f, 0.03f, 0.25f, 0.12f),
			UpgradeButtonGemIconRect = new Rect (0.63f, 0.05f, 0.05f, 0.05f), UpgradeMaxUpgradedIconRect = new Rect (0.7f, 0.03f, 0.1f, 0.1f),
			productIconRect = new Rect (0.02f, 0.02f, 0.12f, 0.11f), productIconQuadraticRect = new Rect (0.02f, 0.02f, 0.11f, 0.11f),
			productTextRect = new Rect (0.16f, 0.02f, 0.45f, 0.11f), productButtonRect = new Rect (0.64f, 0.02f, 0.24f, 0.11f), gemDoublerCheckmarkRect = new Rect (0.7f, 0.03f, 0.08f, 0.08f),
			UpgradeIconTexture = Textures ("upgradeIcon", 4), UpgradeBarTexture = Textures ("upgradeBar", 6),
			upgradeTitles = new[] { Localized.GEMSHOP_UPGRADE_TITLE1, Localized.GEMSHOP_UPGRADE_TITLE2, Localized.GEMSHOP_UPGRADE_TITLE3, Localized.GEMSHOP_UPGRADE_TITLE4 },
			shopIconTexture = Textures ("shopIcon", 3), buyGemPackSlotRect = Cells (5), shopProductsRects = Rows (5, 0.35f, 0.17f, 0.15f),
			storeGemProducts = new[] {
				Product (ProductID.US_NG_SH_GemDoubler_01, 0, false, 0, Localized.GEMSHOP_GEMDOUBLER),
				Product (ProductID.US_NG_SH_SmallGemStash_01, 5000, false, 0, Localized.GEMSHOP_SMALLGEMSTASH),
				Product (ProductID.US_NG_SH_BucketOfGems_01, 30000, false, 0, Localized.GEMSHOP_BUCKETOFGEMS),
				Product (ProductID.US_NG_SH_CaseOfGems_01, 80000, false, 0, Localized.GEMSHOP_CASEOFGEMS),
				Product (ProductID.US_NG_SH_CrateOfGems_01, 200000, false, 0, Localized.GEMSHOP_GEMCRATE),
			},
			storeShopProducts = new[] {
				Product (ProductID.SpaceCrate, 1, true, 2000, Localized.GEMSHOP_SPACECRATE),
				Product (ProductID.US_NG_SH_LifePodsSmall_01, 5, false, 0, Localized.GEMSHOP_LIFEPOD1),
				Product (ProductID.US_NG_SH_LifePodsMedium_01, 25, false, 0, Localized.GEMSHOP_LIFEPOD2),
				Product (ProductID.US_NG_SH_LifePodsLarge_01, 100, false, 0, Localized.GEMSHOP_LIFEPOD3),
				Product (ProductID.US_NG_SH_GemDoubler_01, 0, false, 0, Localized.GEMSHOP_GEMDOUBLER),
			},
		};
		// The character camera is created here as a child of the GUIManager object rather than
		// taken from the scene's cameras.
		gui.charGUI = new GUIManager.CharacterSelectionGUIVariables {
			unlockIconTexture = Textures ("unlockIcon", 5), characterCamera = Add<Camera> ("CharacterCamera", gui.transform),
			charsScrollViewRect = new Rect (0.05f, 1.1f, 0.9f, 0.2f), characterSlotRect = new Rect (0, 0, 0.15f, 0.15f), characterSlotUnlockedRect = new Rect (0, 0, 0.15f, 0.15f),
		};
		// The template row splits its 0.9 width into rank 0.1, name 0.5 and score 0.3, at x 0, 0.1
		// and 0.6. All sub-rect fields get unit rects from Whole and take no cells.
		gui.friendsGUI = new GUIManager.FriendsGUIVariables {
			friendsTitleIcon = Textures ("friendsTitleIcon", 1), friendsTitleIconRect = Cells (1), friendsTitleIconSubRect = Whole (1),
			connectIconSubRects = Whole (1), gemIconSubRect = Whole (1),
			scrollGroupRect = new Rect (0.05f, 0.3f, 0.9f, 0.6f), templateRect = new Rect (0, 0, 0.9f, 0.1f),
			templateRankRect = new Rect (0, 0, 0.1f, 0.1f), templateNameRect = new Rect (0.1f, 0, 0.5f, 0.1f), templateScoreRect = new Rect (0.6f, 0, 0.3f, 0.1f),
		};
		// Uses the same rank, name and score split as the friends list. The two
		// connectIconSubRects1 entries match the two connectIcon textures in count.
		gui.gameOverGUI = new GUIManager.GameOverGUIVariables {
			connectIconSubRects1 = Whole (2), connectIconSubRects2 = Whole (1), connectIcons = Textures ("connectIcon", 2),
			highscoreRect = new Rect (0.05f, 0.3f, 0.9f, 0.6f), facebookHighscoreRect = new Rect (0.05f, 0.3f, 0.9f, 0.6f), templateRect = new Rect (0, 0, 0.9f, 0.1f),
			templateRankRect = new Rect (0, 0, 0.1f, 0.1f), templateNameRect = new Rect (0.1f, 0, 0.5f, 0.1f), templateScoreRect = new Rect (0.6f, 0, 0.3f, 0.1f),
		};
		// The three mission text rects are drawn from NextCell, like the three frame, checkmark
		// and statement rects of the pause group.
		gui.inGameGUI = new GUIManager.InGameGUIVariables { missionTextRect = Cells (3), tapTextures = Textures ("tap", 2) };
		gui.pauseGUI = new GUIManager.PauseGUIVariables { missionFrameRect = Cells (3), missionCheckmarkRect = Cells (3), missionStatementRect = Cells (3) };
		// The yes and no buttons sit side by side at y 0.9, at x 0.1 and 0.55, each 0.35 wide. The
		// ok button sits between them at x 0.3 with width 0.4. In the continue popup, the
		// countdown bar and its background share one rect, and so do the button and its text.
		gui.popupGUI = new GUIManager.PopupGUIVariables {
			popUpImage = Textures ("popUpImage", 6), iconSubRects = Whole (1),
			yesButtonRect = new Rect (0.1f, 0.9f, 0.35f, 0.12f), noButtonRect = new Rect (0.55f, 0.9f, 0.35f, 0.12f), okButtonRect = new Rect (0.3f, 0.9f, 0.4f, 0.12f),
			continuePopup = new GUIManager.PopupGUIVariables.ContinuePopup {
				popupRect = new Rect (0.05f, 0.4f, 0.9f, 0.7f), lifepodCountBackgroundRect = new Rect (0.05f, 0.05f, 0.3f, 0.1f), lifepodCountTextRect = new Rect (0.05f, 0.05f, 0.3f, 0.1f),
				lifepodIconRect = new Rect (0.36f, 0.05f, 0.08f, 0.1f), continueTextRect = new Rect (0.05f, 0.2f, 0.8f, 0.1f), buttonRect = new Rect (0.25f, 0.35f, 0.4f, 0.15f),
				buttonTextRect = new Rect (0.25f, 0.35f, 0.4f, 0.15f), buttonLifepodIconRect = new Rect (0.55f, 0.38f, 0.08f, 0.08f),
				countDownBarBackgroundRect = new Rect (0.05f, 0.55f, 0.8f, 0.05f), countDownBarRect = new Rect (0.05f, 0.55f, 0.8f, 0.05f),
			},
		};
		// There are two credit entries of one part each. The titles are localized strings, while
		// the text values are fixed strings.
		gui.creditGUI = new GUIManager.CreditVariables {
			creditDuration = 4f, startDelay = 0.5f, textAnimCurve = Curve (0, -1, 0.25f, 0, 0.75f, 0, 1, 1),
			CreditEntries = new[] {
				new GUIManager.CreditEntry { name = "Developers", CreditEntryParts = new[] { new GUIManager.CreditEntryPart { title = Localized.CREDITS_DEVELOPERS, text = "The studio" } } },
				new GUIManager.CreditEntry { name = "Music", CreditEntryParts = new[] { new GUIManager.CreditEntryPart { title = Localized.CREDITS_MUSIC, text = "The composer" } } },
			},
		};
		// The reward, highlight and end point objects are plain children of the GUIManager object.
		gui.rewardGUI = new GUIManager.RewardGUIVariables { rewardTransform = Obj ("Reward", gui.transform).transform, highlightTransform = Obj ("Highlight", gui.transform).transform };
		// The MeshFilter is read from the object whose renderer Visible returns, which is the
		// reward object itself.
		gui.rewardGUI.rewardMeshFilter = Visible (gui.rewardGUI.rewardTransform.gameObject, "Reward").GetComponent<MeshFilter> ();
		gui.rewardGUI.boxRootTransform = Obj ("Box", gui.transform).transform;
		// Six box pieces, BoxPiece0 to BoxPiece5, are children of Box, so they move with the box
		// root.
		gui.rewardGUI.boxPieceTransform = new Transform[6];
		for (int i = 0; i < 6; i++)
			gui.rewardGUI.boxPieceTransform [i] = Obj ("BoxPiece" + i, gui.rewardGUI.boxRootTransform).transform;
		gui.rewardGUI.endPoint = Obj ("RewardEnd", gui.transform).transform;
		gui.rewardGUI.priceAnimation = Animated (Obj ("PriceAnimation", gui.transform), Anim ("Price", 1f));
		gui.messageGUI = new GUIManager.MessageGUIVariables { messageRect = new Rect (0, 0.02f, 0.9f, 0.1f), messageAnimationLength = 2f, missionAnimationLength = 2f };
		GUI3DFormIngame ingame = Add<GUI3DFormIngame> ("Ingame3DGui", gui.transform);
		// Gui3D has already given the pause button a NextCell rect, which is then replaced by a
		// fixed top-right rect. The NextCell call still happened, so the labels after it keep
		// their place in the sequence.
		ingame.button = Gui3D<GUI3DObject> ("PauseButton", ingame.transform);
		ingame.button.normalizedRect = new Rect (0.85f, 0.02f, 0.12f, 0.06f);
		ingame.multiplier = Gui3D<GUI3DLabel> ("Multiplier", ingame.transform);
		ingame.pointLabel = Gui3D<GUI3DLabel> ("Points", ingame.transform);
		ingame.gemLabel = Gui3D<GUI3DLabel> ("Gems", ingame.transform);
		ingame.gemTexture = Gui3D<GUI3DObject> ("GemIcon", ingame.transform);
		// Both meter arrays are indexed here, not allocated, so GUI3DFormIngame must supply at
		// least four slots in each. Meter 2, for example, gets PowerupMeter2 and
		// PowerupMeterBackground2.
		for (int i = 0; i < 4; i++) {
			ingame.powerupMeterForegroundTextures [i] = Gui3D<GUI3DObject> ("PowerupMeter" + i, ingame.transform);
			ingame.powerupMeterBackgroundTextures [i] = Gui3D<GUI3DObject> ("PowerupMeterBackground" + i, ingame.transform);
		}
		// Reads the camera of the GameCamera that BuildGameCamera added to camera 0. If
		// FindObjectOfType found none, reading .camera would throw.
		ingame.parentCamera = Object.FindObjectOfType<GameCamera> ().camera;
		gui.ingame3dGui = ingame;
		gui.highScoreColors = new[] { Color.white, Color.yellow };
	}

	// A quad of the in-game 3D GUI; a label has its text in a child TextMesh.
	static T Gui3D<T> (string name, Transform parent) where T : GUI3DObject
	{
		T o = Add<T> (name, parent);
		// Each object gets its own material with a null shader, named after the object. The
		// texture of the same name is set on it under "_MainTexture".
		Material m = new Material ((Shader)null) { name = name };
		m.SetTexture ("_MainTexture", Tex (name));
		// No MeshRenderer is added here, so one must already be on the object after Add<T>.
		// Otherwise GetComponent yields null and the assignment throws.
		o.GetComponent<MeshRenderer> ().sharedMaterial = m;
		// The next cell becomes the object's rect. Callers such as the pause button setup may
		// overwrite it afterwards.
		o.normalizedRect = NextCell ();
		// Labels also get a child TextMesh named after the label plus "Text", for example
		// PointsText. It has its own MeshRenderer and its own material.
		if (o is GUI3DLabel)
			Add<TextMesh> (name + "Text", o.transform).gameObject.AddComponent<MeshRenderer> ().sharedMaterial = new Material ((Shader)null) { name = name + "Text" };
		return o;
	}

	/// <summary>
	/// Builds the briefing group and hands it to gui.briefingGUI only after every slot is filled.
	/// Its Cells (5), Cells (5) and Cells (3) calls come between the settings and gem shop groups
	/// in BuildGUI's NextCell sequence.
	/// </summary>
	static void BriefingVariables (GUIManager gui)
	{
		GUIManager.BriefingVariables b = new GUIManager.BriefingVariables {
			availableBoostRect = Cells (5), availableBoostPriceRect = Cells (5), activeBoostRect = Cells (3),
			usesLeftTextures = Textures ("usesLeft", 3), shipGUICamera = Add<Camera> ("ShipGUICamera", gui.transform),
		};
		// boostButtonTextures is indexed, not allocated, so BriefingVariables must provide five
		// slots. Boost i takes four textures from "boost" + i + "Button", for example
		// boost2Button.
		for (int i = 0; i < 5; i++)
			b.boostButtonTextures [i] = new GUIManager.BoostButtonTextures { textures = Textures ("boost" + i + "Button", 4) };
		Transform dock = Obj ("DockBoosts", gui.transform).transform;
		// dockBoostsEffects must already have five slots. The index order is RepairDroid,
		// PowerShield, EMP, PowerupDuration, ScoreChaser, the same order as the Engineer through
		// LookAtMe achievements in BuildAchievements.
		b.dockBoostsEffects [0] = Add<DockEffectRepairDroid> ("RepairDroid", dock);
		b.dockBoostsEffects [1] = Add<DockEffectShielded> ("PowerShield", dock);
		// The EMP effect is found, not created: BuildGameManager adds it under the GameManager,
		// and the same object is game.dockEffectEMP.
		b.dockBoostsEffects [2] = Object.FindObjectOfType<DockEffectEMP> ();
		b.dockBoostsEffects [3] = Add<DockBoostEffect> ("PowerupDuration", dock);
		// The cast on the next line requires slot 4 to hold a DockEffectScoreChaser, which then
		// receives five ScoreChaser meshes.
		b.dockBoostsEffects [4] = Add<DockEffectScoreChaser> ("ScoreChaser", dock);
		((DockEffectScoreChaser)b.dockBoostsEffects [4]).scoreChasers = Meshes ("ScoreChaser", 5);
		gui.briefingGUI = b;
	}
}
