/*
 * Groups the inspector-edited layout rectangles, textures, audio clips, curves and scene
 * references of the GUIManager screens into serializable nested classes, one per screen, and draws
 * the settings and special-offer screens. Rects drawn between GUI.BeginGroup on menuRect and
 * GUI.EndGroup are relative to that group, not to the screen. The settings screen handles its five
 * button presses first and only then draws icons, overlays and labels from GameDatabase, so a
 * toggle made in a pass already shows in that same pass. SetupSpecialOfferGUI rewrites the
 * special-offer rects in place, and DrawSpecialOfferGUI reads one of those scaled rects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManager : MonoBehaviour {

	/// <summary>
	/// Layout and art for the boost selection screen. Array sizes set in field initializers here
	/// are only defaults; the lengths saved with the component replace them when Unity deserializes
	/// it.
	/// </summary>
	[Serializable]
	public class BriefingVariables {
		public Rect[] activeBoostRect;
		public Rect[] availableBoostRect;
		public Rect[] availableBoostPriceRect;
		public Rect shipBoostFrameRect;
		public Rect totalBoostCostPriceRect, totalBoostCostGemIconRect, totalBoostCostBackgroundRect;
		public Rect selectMessageTitleRect, selectMessageRect, selectMessageBackgroundRect;
		public Rect boostMessageBarRect;
		public Rect shipRect;
		/// <summary>
		/// Five entries by default, the same default count as dockBoostsEffects below; each entry
		/// holds its own texture array.
		/// </summary>
		public BoostButtonTextures[] boostButtonTextures = new BoostButtonTextures[5];
		/// <summary>
		/// Three textures by default; which one is drawn is not decided in this file.
		/// </summary>
		public Texture2D[] usesLeftTextures = new Texture2D[3];
		public Texture2D emptyBoostTexture;
		public float boostMessageTime = 3f;
		
		public Camera shipGUICamera;
		
		public DockBoostEffect[] dockBoostsEffects = new DockBoostEffect[5];
		
		public float freeBlinkSpeed;
		public Color freeBlinkColor;
	}
	
	/// <summary>
	/// Wraps a texture array so that a set of textures per boost can sit inside another serialized
	/// array, because Unity does not serialize arrays of arrays directly.
	/// </summary>
	[Serializable]
	public class BoostButtonTextures {
		public Texture2D[] textures = new Texture2D[3];
	}

	
	/// <summary>
	/// Shared fonts, button and frame art, sounds and layout values used by several screens. The
	/// settings screen below reads closeButtonRect, mainScreenAreaRect, menuTitleHeaderRect,
	/// checkmarkOnTexture and standardClick from this group.
	/// </summary>
	[Serializable]
	public class CommonGUIVariables {
		
		public Font[] smallFont, largeFont;
		public Rect leftButtonRect, rightButtonRect;
		public Texture2D checkmarkOnTexture, checkmarkOffTexture;
		public Texture2D[] characterPortraitsTexture;
		public Texture2D[] scanEffectMasks;
		public float scanLineSpeed;
		public Material scanLineMaterial;
		public Rect scanLineEffectRectOffset;
		public Texture2D plusIconTexture, exclamationTexture;
		
		public Texture2D mainScreenBackgroundTexture;
		
		
		// SFX
		public AudioClip standardClick, selectClick, closeClick, flipPageSwoosh, equipBoost, unequipBoost, messageSound;
		
		// all GUI art below
		
		public Rect playButtonRect, shopButtonRect, friendsButtonRect, friendsFacebookRect, gameOverFacebookRect;
		public RectOffset buttonBorders;
		public Texture2D[] blackBarTexture;
		public RectOffset blackBarBorders;
		public Texture2D[] orangeBarTexture;
		public Texture2D[] bigFrameTexture;
		public RectOffset bigFrameBorders;
		public Texture2D[] smallFrameTexture;
		public RectOffset smallFrameBorders;
		public Texture2D[] simpleFrameTexture, greenFrameTexture;
		public RectOffset simpleFrameBorders;
		public Texture2D[] blueButtonTexture, greenButtonTexture, inactiveButtonTexture, goldenButtonTexture;
		public Texture2D[] loadingBarTexture;
		public RectOffset loadingBarBorders;
		public Texture2D[] tabActiveTexture, tabInactiveTexture;
		public RectOffset tabTextureBorders;
		
		public Texture2D bgPatternTexture1;
		
		public Rect[] cornerGUIRect, sideGUIRect, topBottomGUIRect;
		public Rect bottomPiece;
		
		public Rect[] GUIFrameUVRect;
		public Texture2D[] GUIFrameTextures;
		
		public AnimationCurve scanEffectAlpha;
		
		// variables
		
		public Rect menuTitleHeaderRect;
		public Vector2[] menuOffset;
		
		public float menuAspectRatio;
		public Rect mainScreenAreaRect;
		
		public Rect closeButtonGFXRect, closeButtonRect;
		
		public Rect inventoryRect, GemInventoryCountRect,GemInventoryGemIconRect, GemInventoryAddRect;
		public Rect lifePodInventoryCountRect, lifePodInventoryIconRect, lifePodInventoryAddRect;
		
		public int styleOffsetUnit;
		public float DropShadowOffsetUnit;
		
		public string[] prices;
		
		public Transform dockFighterTransform;
	}
	
	/// <summary>
	/// Layout for the character selection screen; the camera and the character objects are scene
	/// references assigned in the inspector.
	/// </summary>
	[Serializable]
	public class CharacterSelectionGUIVariables {
		public Rect backButtonRect;
		public Rect shipRenderRect, characterRenderRect;
		public Rect charCornerMaskRect, charShipFrameRect, charInfoRect;
		public GameObject[] charGameObject;
		public Rect gemShopButtonRect, characterNameRect, charQuoteRect, buySelectCharButtonRect, buySelectCharButtonShadowRect;
		public Rect buyCharGemIconRect, unlockCharIconRect;
		public Rect charsScrollViewRect;
		public float characterSlotBorder;
		public Rect characterSlotRect, characterSlotUnlockedRect;
		
		public Texture2D cornerMaskTexture, buySelectTexture;
		public Texture2D[] unlockIconTexture;
		
		public Camera characterCamera;
	}
	[Serializable]
	public class comicGUIVariables {
		public Rect closeButtonRect, comicTitleRect, pageRect, leftClickRect, comicMSGRect;
	}
	/// <summary>
	/// Settings for the credits sequence, where CreditEntries lists named entries and each entry is
	/// split into parts.
	/// </summary>
	[Serializable]
	public class CreditVariables {
		public Rect selrotecLogoRect;
		public float creditDuration, startDelay;
		public AnimationCurve textAnimCurve;
		public Color creditTextColor;
		public Texture2D selrotecLogoTex;
		public Rect versionNoRect;
		
		public CreditEntry[] CreditEntries;
	}
	
	[Serializable]
	public class CreditEntry {
		public string name;
		public CreditEntryPart[] CreditEntryParts;
	}
	
	/// <summary>
	/// One text-and-image piece of a credit entry. Each authored rect has a hidden current copy
	/// beside it, so only the authored rect appears in the inspector.
	/// </summary>
	[Serializable]
	public class CreditEntryPart {
		public Rect textBoxRect;
		[HideInInspector]
		public Rect currentTextBoxRect;
		public LocalizedString title;
		public string text;
		public Rect imageBoxRect;
		[HideInInspector]
		public Rect currentImageBoxRect;
		public Texture2D image;
	}
	
	
	/// <summary>
	/// Layout for the friends scoreboard. The template rects describe a single row, and the hidden
	/// arrays hold rects for each row plus the scroll state.
	/// </summary>
	[Serializable]
	public class FriendsGUIVariables {
		public Rect friendsFrameRect, bigFrameRect, closeButtonRect;
		public Color bigFrameColor;
		public Texture2D[] friendsTitleIcon;
		public Rect[] friendsTitleIconRect, friendsTitleIconSubRect;
		public Rect textRect1, textRect2, textRect3, facebookButtonRect, facebookButtonTextRect, facebookButtonHolderRect;
		public Texture2D friendsPlayTexture;
		public Rect friendsPlayRect;
		public Rect scoreBoardPartRect;
		public Texture2D scoreBoardPartTexture;
		[HideInInspector]
		public float spacing;
		public Rect templateRect = new Rect(0.0f,0.0f,0.0f,0.0f),
			templateRankRect = new Rect(0.0f,0.0f,0.0f,0.0f),
			templateNameRect = new Rect(0.0f,0.0f,0.0f,0.0f),
			templateScoreRect = new Rect(0.0f,0.0f,0.0f,0.0f);
		public Rect scrollGroupRect = new Rect(0.0f,0.0f,0.0f,0.0f);
		[HideInInspector]
		public Rect scrollGroupViewRect = new Rect(0.0f,0.0f,0.0f,0.0f);
		/// <summary>
		/// These start as empty arrays rather than null, so reading Length before any row exists
		/// gives zero.
		/// </summary>
		[HideInInspector]
		public Rect[] scrollGroupRects = new Rect[0],
			rankRects = new Rect[0],
			nameRects = new Rect[0],
			scoreRects = new Rect[0];
		[HideInInspector]
		public Vector2 scrollPosition = Vector2.zero;
		public Rect facebookButtonHolderLabelRect = new Rect(0.0f,0.0f,0.0f,0.0f);
		/// <summary>
		/// Default length of one; the inspector can store a different count, as with the other icon
		/// arrays in this group.
		/// </summary>
		public Rect[] connectIconRects = new Rect[1];
		public Rect[] connectIconSubRects = new Rect[1];
		public Texture2D[] connectIcons = new Texture2D[1];
		public Rect[] gemIconRect = new Rect[1];
		public Rect[] gemIconSubRect = new Rect[1];
	}
	
	/// <summary>
	/// Game over screen layout, scoreboard row templates, and wait times for the score tally and
	/// for gem doubling.
	/// </summary>
	[Serializable]
	public class GameOverGUIVariables {
		public Texture2D twitterButtonTexture, facebookButtonTexture;
		public Rect gameOverRenderRect, gameScoreTitleRect, gameScoreTallyRect, gameOverFrameRect, spaceGemsCollectedRect, spaceGemIconRect;
		public Rect gameOverCharacterRect, scoreBoxRect, gemDoublerRect, facebookButtonRect, facebookTextRect, facebookGemRewardRect, facebookIconRect, fbButtonGemIconRect, highscoreRect;
		public Rect facebookHighscoreRect, friendScoreTemplate, shareScoreFBRect, shareScoreTwitterRect, charCornerMaskRect;
		public Texture2D gemDoublerTexture;
		public AudioClip gemDoublingSound;
		public AnimationCurve gemDoublerAnimCurve;
		public Rect everyplayButton;
		public Texture2D everyplayButtonIcon;
		public Rect everyplayButtonIconRect;
		
		public float tallyWaitTime, doubleGemsWaitTime;
		public AudioClip tallyUpAudioClip;
		
		[HideInInspector]
		public float spacing;
		public Rect templateRect = new Rect(0.0f,0.0f,0.0f,0.0f),
			templateRankRect = new Rect(0.0f,0.0f,0.0f,0.0f),
			templateNameRect = new Rect(0.0f,0.0f,0.0f,0.0f),
			templateScoreRect = new Rect(0.0f,0.0f,0.0f,0.0f);
		[HideInInspector]
		public Rect scrollGroupViewRect = new Rect(0.0f,0.0f,0.0f,0.0f);
		[HideInInspector]
		public Rect[] scrollGroupRects = new Rect[0],
			rankRects = new Rect[0],
			nameRects = new Rect[0],
			scoreRects = new Rect[0];
		[HideInInspector]
		public Vector2 scrollPosition = Vector2.zero;
		public Rect facebookButtonHolderLabelRect = new Rect(0.0f,0.0f,0.0f,0.0f);
		/// <summary>
		/// Two sets of connect icon rects, the first defaulting to two entries and the second to
		/// one, next to connectIcons with two textures.
		/// </summary>
		public Rect[] connectIconRects1 = new Rect[2];
		public Rect[] connectIconSubRects1 = new Rect[2];
		public Rect[] connectIconRects2 = new Rect[1];
		public Rect[] connectIconSubRects2 = new Rect[1];
		public Texture2D[] connectIcons = new Texture2D[2];
	}
	/// <summary>
	/// Shop layout plus the product lists. shopState is hidden from the inspector, so it is not
	/// edited there.
	/// </summary>
	[Serializable]
	public class GemShopGUIVariables {
		public Rect[] shopStateButtonRect,shopStateIconRect,shopStateTitleRect;
		public LocalizedString[] shopStateTitles;
		
		public Rect totalUpgradeCostPriceRect, totalUpgradeCostGemIconRect, totalUpgradeCostBackgroundRect;
		
		public Rect[] upgradeGroupRect;
		public Rect UpgradeIconRect, UpgradeTextRect, UpgradeButtonRect, UpgradeBarRect, UpgradeButtonGemIconRect, UpgradeMaxUpgradedIconRect;
		public Texture2D[] UpgradeIconTexture, UpgradeBarTexture;
		public LocalizedString[] upgradeTitles;
		
		[HideInInspector]
		public ShopState shopState;
		
		public Texture2D[] shopIconTexture;

		public Rect[] buyGemPackSlotRect;
		
		public Rect gemDoublerCheckmarkRect;
		
		public StoreProduct[] storeGemProducts, storeShopProducts;
		/// <summary>
		/// Empty by default, unlike the product arrays, which take their length from the inspector.
		/// </summary>
		[HideInInspector]
		public bool[] storeGemIconIsQuadratic = new bool[0];
		public Rect[] shopProductsRects;
		public Rect productIconRect, productIconQuadraticRect, productTextRect, productButtonRect;
		[HideInInspector]
		public bool[] storeShopIconIsQuadratic = new bool[0];
		
		public Rect shipRect, shipFrameRect;
		
		/// <summary>
		/// Finds how much a product grants by scanning storeGemProducts first and then
		/// storeShopProducts, returning recivedAmount of the first match. If an ID appears in both
		/// lists, the gem list wins. An ID found in neither returns 0, which a caller cannot tell
		/// apart from a product that grants zero.
		/// </summary>
		public int GetProductRecivedAmount(ProductID productid)
		{
			foreach (StoreProduct product in storeGemProducts)
			{
				if (product.productID == productid) return product.recivedAmount;
			}
			
			foreach (StoreProduct product in storeShopProducts)
			{
				if (product.productID == productid) return product.recivedAmount;
			}
			return 0;
		}
	}
	[Serializable]
	public class HighScoreGUIVariables {
		public Rect highScoreBoxRect, highScoreTitleRect, highScoreRect, tapRect, tapTextRect;
	}
	[Serializable]
	public class InGameGUIVariables {
		public Rect inGameScoreMultiplierRect;
		public Rect[] missionTextRect;
		public Rect countDownRect, countDownTextRect, countDownFigureRect;
		public Rect inGameTextRect;
		public Rect tapTexturesRect;
		public Texture2D[] tapTextures;
		public float tapTextureSpeed;
	}
	[Serializable]
	public class MainMenuGUIVariables {
		public Rect homeSettingsButtonRect, pilotButtonRect, playButtonRect, scoreSignRect;
		public Rect[] mainMenuButtonRect, mainMenuExclamationRect;
		public Texture2D[] mainMenuButtonTexture;
		
		public Rect[] shopIconRect = new Rect[1],
			shopIconSubRect = new Rect[1];
		public Texture2D[] shopIcon = new Texture2D[1];
		
		public SpaceDock spaceDock;
		
		public float secondsUntilCredits = 30f;
		
		public TextMesh wallHighscore;
	}
	[Serializable]
	public class MessageGUIVariables {
		public Rect messageRect;
		public RectOffset messageBorderRect;
		public Rect messagePortraitRect;
		public Rect messageRewardRect;
		public Rect messageGemIconRect;
		public AnimationCurve messageAnimation;
		public float messageAnimationLength;
		public AnimationCurve missionAnimation;
		public float missionAnimationLength;
		[HideInInspector]
		public GUIStyle blackBarStyle;
		public Texture2D generalAchievementsIcon;
	}
	[Serializable]
	public class PauseGUIVariables {
		public Rect bigFrameRect, shipRect, pauseSettingsRect;
		public Rect everyplayButton;
		public Rect[] missionFrameRect,missionCheckmarkRect,missionStatementRect;
	}
	[Serializable]
	public class PopupGUIVariables {
		public Rect standardPopUpBoxRect, imagePopUpRect, needPopUpRect;
		public Rect standardPopupTitleRect, standardPopupMessageRect;
		public Rect popUpBGRect, yesButtonRect, noButtonRect, okButtonRect;
		public Rect dailyPopUpTitleRect, dailyPopUpTimeRect, needPopUpTitleRect, needLifePodsPopUpTitleRect, ratingMessageRect, waitPopUpTitleRect;
		public Rect ratingStarsRect;
		public Rect imageRect, imageWideRect;
		
		public Rect[] iconRects = new Rect[1], iconSubRects = new Rect[1];
		public Texture2D[] icons = new Texture2D[1];

		public Texture2D[] popUpImage;

		/// <summary>
		/// Being a serializable class held in a field, this shows as one foldout under
		/// continuePopup in the inspector.
		/// </summary>
		[Serializable]
		public class ContinuePopup {
			public Texture2D lifepodIcon;
			public Rect popupRect;
			public Rect lifepodCountBackgroundRect;
			public Rect lifepodCountTextRect;
			public Rect lifepodIconRect;
			public Rect buttonRect;
			public Rect buttonTextRect;
			public Rect buttonLifepodIconRect;
			public AnimationCurve lifepodAnimCurve;
			public Rect continueTextRect;
			public Rect countDownBarRect;
			public Rect countDownBarBackgroundRect;
			public Texture2D WhiteTexture;
			public Color countDownBarColor;
			public Color countDownBarBackgroundColor;
		}
		
		public ContinuePopup continuePopup;
	}
	[Serializable]
	public class RewardGUIVariables {
		public Rect gemCounterRect, lifePodCounterRect;
		public Rect gemInventoryIconRect, lifePodInventoryIconRect;
		public Rect rewardMessageTextRect, tapRect, rewardMessageFieldRect;
		public Transform rewardTransform;
		public MeshFilter rewardMeshFilter;
		public Transform[] boxPieceTransform;
		public Transform highlightTransform, boxRootTransform;
		public AnimationCurve rewardAnimCurve, boxAnimCurve, hightlightAnim;
		public AudioClip unboxingSound;
		
		public Transform endPoint;
		public float highlightSize = 1.5f;
		public Color tapTextColor1, tapTextColor2;
		
		public Animation priceAnimation;
	}

	/// <summary>
	/// Draws the settings screen in one IMGUI pass. It draws the background frame, then opens a
	/// group at menuRect holding the title, five toggle buttons with their icons and labels, the
	/// version text, the scan line and the close button. It ends with the matching EndGroup.
	/// </summary>
	void DrawSettingsGUI() {
		DrawBackgroundFrame();
		// Everything up to EndGroup is positioned relative to menuRect and clipped to it, so all
		// settingsGUI rects are group coordinates.
		GUI.BeginGroup(menuRect,string.Empty);

		DrawBackground(commonGUI.mainScreenAreaRect);
		// The heading colour tints only the title; it is reset to white on the next line so the
		// buttons are not tinted.
		GUI.color = headingColor;
        SFTools.IconLabel(commonGUI.menuTitleHeaderRect, settingsTitleText, headingStyleCentered, settingsGUI.settingTitleIconRect, settingsGUI.settingTitleIcon);
		GUI.color = Color.white;

		// The blue background tint covers the five frame buttons and is reset to white once the
		// drawing block starts.
		GUI.backgroundColor = blueGUIColor;
        // The last argument is true only while no popup delegate is queued in drawPopup; all five
        // buttons pass the same condition.
        if (SFTools.Button(settingsGUI.settingsItemFrameRect[0], string.Empty, smallFrameStyle, drawPopup == null))
        {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
			SoundManager.Instance.ToggleSound();
		}
		if (SFTools.Button(settingsGUI.settingsItemFrameRect[1], String.Empty, smallFrameStyle, drawPopup == null)) {
			SoundManager.Instance.PlaySound(commonGUI.standardClick);
			GameDatabase.Instance.ToggleFlag(DBFlags.RenewBoosts);
			
			// ToggleFlag has already run, so the logged State is the value after the tap, for
			// example "False" when auto-renew has just been switched off.
			Dictionary<string,string> flurryParams = new Dictionary<string,string>();
			flurryParams.Add("State", GameDatabase.Instance.RenewBoosts.ToString());
			FlurryManager.LogEvent("AutoRenewBoosts", flurryParams);
		}
		if (SFTools.Button(settingsGUI.settingsItemFrameRect[2], String.Empty, smallFrameStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
			GameDatabase.Instance.ToggleFlag(DBFlags.Tutorial);
		}
		if(SFTools.Button(settingsGUI.settingsItemFrameRect[3], String.Empty, smallFrameStyle, drawPopup == null)) {
			// If the gem doubler is already owned, the tap queues the has-doubler popup instead of
			// contacting the store, and drawPopup is no longer null on later passes.
			if(GameDatabase.Instance.DoubleGems) {	
				// Using += on a null delegate yields a delegate holding only this handler.
				drawPopup += new DrawPopup(DrawHasGemDoublerPopUp);
			}
			else {
				SoundManager.Instance.PlaySound(commonGUI.standardClick);
				// The waiting popup is shown before Restore starts, so it is up while the store is
				// contacted.
				ShowWaitingPopup(PopupWaitingText.ConnectingStore);
				IAPManager.Instance.Restore();
			}
		}
		if(SFTools.Button(settingsGUI.settingsItemFrameRect[4], String.Empty, smallFrameStyle, drawPopup == null)) {
			SoundManager.Instance.PlaySound(commonGUI.standardClick);
			Application.OpenURL("http://www.game-studio.example/privacypolicy.html");
		}
		
		// From here on the method only draws, reading the flags after the buttons above may have
		// changed them.
		GUI.backgroundColor = Color.white;
		GUI.Label(settingsGUI.settingsButtonRect[0],String.Empty, blueButtonStyle);
		GUI.DrawTexture(settingsIconRect[0], settingsGUI.settingsIconTexture[0], ScaleMode.StretchToFill);
		// When sound is off, the off overlay is drawn over the icon. The auto-renew and tutorial
		// items below follow the same pattern.
		if(!GameDatabase.Instance.Sound)
			GUI.DrawTexture(settingsIconRect[0], settingsGUI.settingsButtonOffTexturew);
			
		GUI.Label(settingsGUI.settingsButtonRect[1],String.Empty, blueButtonStyle);
		GUI.DrawTexture(settingsIconRect[1], settingsGUI.settingsIconTexture[1], ScaleMode.StretchToFill);
		if(!GameDatabase.Instance.RenewBoosts)
			GUI.DrawTexture(settingsIconRect[1], settingsGUI.settingsButtonOffTexturew);
		
		
		GUI.Label(settingsGUI.settingsButtonRect[2],String.Empty, blueButtonStyle);
		GUI.DrawTexture(settingsIconRect[2], settingsGUI.settingsIconTexture[2], ScaleMode.StretchToFill);
		if(!GameDatabase.Instance.Tutorial)
			GUI.DrawTexture(settingsIconRect[2], settingsGUI.settingsButtonOffTexturew);
		
		
		GUI.Label(settingsGUI.settingsButtonRect[3],String.Empty, blueButtonStyle);
		// When the doubler is owned, a checkmark is drawn and the restore icon is tinted with
		// inactiveButtonColor. The colour returns to white right after, so nothing drawn later
		// inherits the tint.
		if(GameDatabase.Instance.DoubleGems) {
			GUI.DrawTexture(settingsGUI.gemDoublerCheckmarkRect, commonGUI.checkmarkOnTexture);
			GUI.color = inactiveButtonColor;
		}
		GUI.DrawTexture(settingsIconRect[3], settingsGUI.settingsIconTexture[3], ScaleMode.StretchToFill);
		GUI.color = Color.white;
		
		
		// The fifth item keeps no state, so its icon never gets an overlay.
		GUI.Label(settingsGUI.settingsButtonRect[4],String.Empty, blueButtonStyle);
		GUI.DrawTexture(settingsIconRect[4], settingsGUI.settingsIconTexture[4], ScaleMode.StretchToFill);
		
		// The label texts follow the same flags as the overlays, for example SETTINGS_SOUND_OFF
		// when Sound is false.
		GUI.Label(settingsGUI.settingsTextRect[0],(GameDatabase.Instance.Sound ? Localized.SETTINGS_SOUND_ON : Localized.SETTINGS_SOUND_OFF), smallTextAlignLeft);
		GUI.Label(settingsGUI.settingsTextRect[1],(GameDatabase.Instance.RenewBoosts ? Localized.SETTINGS_AUTORENEW_ON : Localized.SETTINGS_AUTORENEW_OFF), smallTextAlignLeft);
		GUI.Label(settingsGUI.settingsTextRect[2],(GameDatabase.Instance.Tutorial ? Localized.SETTINGS_TUTORIAL_ON : Localized.SETTINGS_TUTORIAL_OFF), smallTextAlignLeft);
		GUI.Label(settingsGUI.settingsTextRect[3],Localized.SETTINGS_RESTORE, smallTextAlignLeft);
		GUI.Label(settingsGUI.settingsTextRect[4],Localized.SETTINGS_PRIVACY, smallTextAlignLeft);
		
		GUI.color = headingColor;
		GUI.Label(settingsGUI.versionNoRect, Localized.SHARED_VERSION, smallTextAlignRight);
		
		GUI.color = Color.white;
		// The scan line and close button come last so they draw over the items, and they stay
		// inside the group so they use group coordinates.
		DrawScanLine();
		DrawCloseButton(commonGUI.closeButtonRect);
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Scales the three special-offer rects by menuWidth and rounds them to pixels, writing each
	/// result back into its field through ref rather than returning a copy.
	/// </summary>
	void SetupSpecialOfferGUI()
	{
		SFTools.ScaleAndRoundToPixels(ref specialOfferGUI.specialMessageRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref specialOfferGUI.specialRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref specialOfferGUI.buySpecialRect, menuWidth);
	}
	
	/// <summary>
	/// Draws the special offer as a boxed group at menuRect. The CONTINUE button reuses
	/// commonGUI.playButtonRect and, when pressed, switches the game state to Briefing. Of the
	/// three rects set up above, only specialMessageRect is read here.
	/// </summary>
	void DrawSpecialOfferGUI() {
		GUI.BeginGroup(menuRect,string.Empty,GUI.skin.box);
		GUI.Label(specialOfferGUI.specialMessageRect,"SPECIAL OFFER:\n-50% off\nEmergency Shields");
		if(GUI.Button(commonGUI.playButtonRect,"CONTINUE")) GameManager.Instance.ChangeState(State.Briefing);
		GUI.EndGroup();
	}

}
