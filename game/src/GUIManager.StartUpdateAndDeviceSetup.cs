/*
 * Builds the menu GUI's pixel layout once in Start, then drives per-state GUI updates every frame.
 * Start reads named styles from gameSkin and derives a menu rectangle from the screen size and
 * aspect ratio. It scales the shared commonGUI rectangles to pixels, picks fonts for the screen
 * width and runs the per-screen setup methods. It then sets padding and drop-shadow offsets and
 * finally lays out icons inside localized text. Update dispatches on GameManager's current state,
 * promotes a queued popup after a frame countdown, and animates the shown gem and lifepod counts
 * toward the database values. The close and back buttons all end in GUIChangeState, which closes
 * an open popup before it changes any game state.
 */
using System;

using UnityEngine;

public partial class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Order matters here: menuWidth must exist before the ScaleAndRoundToPixels calls that take
    /// it, and the message rect must be adjusted while menuRect is still a fraction. The padding
    /// pass must run after the in-game and message setups whose rects it reads, and before the
    /// drop-shadow rects that use the offset unit it sets.
    /// </summary>
    private void Start()
    {
        // Turns off Unity's GUILayout pass for this component's OnGUI, so only fixed-rect GUI
        // calls are usable here.
        useGUILayout = false;

        // The aspect ratio enum is cast to int to index the per-ratio menuOffset table, so that
        // table needs an entry for every enum value.
        aspectRatio = SFTools.GetAspectRatio();
        sideMargin = commonGUI.menuOffset[(int)aspectRatio].x;
       
        playButtonStyle = gameSkin.GetStyle("PlayButton");
        lifePodIconStyle = gameSkin.GetStyle("LifePodIcon");
        loadingBarFrameStyle = gameSkin.GetStyle("LoadingBarFrame");
        loadingBarStyle = gameSkin.GetStyle("LoadingBar");
        orangeBarStyle = gameSkin.GetStyle("OrangeBar");
        inactiveButtonStyle = gameSkin.GetStyle("InactiveButton");
        blueButtonStyle = gameSkin.GetStyle("BlueButton");
        greenButtonLargeTextStyle = gameSkin.GetStyle("GreenButtonLargeText");
        greenButtonSmallTextStyle = gameSkin.GetStyle("GreenButtonSmallText");
        goldenButtonStyle = gameSkin.GetStyle("GoldenButton");
        inventoryBarStyle = gameSkin.GetStyle("InventoryBar");
        blackBarStyle = gameSkin.GetStyle("BlackBar");
        orangeBarStyle = gameSkin.GetStyle("OrangeBar");
        bigFrameStyle = gameSkin.GetStyle("BigFrame");
        smallFrameStyle = gameSkin.GetStyle("SmallFrame");
        simpleFrameStyle = gameSkin.GetStyle("SimpleFrame");
        greenFrameStyle = gameSkin.GetStyle("GreenFrame");
        
        // menuWidth is a fraction of screen width; with sideMargin 0.05 it is 0.9.
        menuWidth = 1.0f - 2.0f * sideMargin;
        // Everything is in units of screen width: height/width minus the menu's height
        // (menuAspectRatio × menuWidth), halved, centers the menu vertically, plus the per-ratio y
        // offset. For 1080×1920, menuAspectRatio 1.5 and menuWidth 0.9: (1.778 − 1.35) / 2 ≈ 0.214
        // before the offset.
        topMargin = (((float)Screen.height / (float)Screen.width) - (commonGUI.menuAspectRatio * menuWidth)) / 2.0f + commonGUI.menuOffset[(int)aspectRatio].y;
		menuRect = new Rect(sideMargin, topMargin, menuWidth, commonGUI.menuAspectRatio * menuWidth);

        messageGUI.messageRect.width *= menuRect.width;
        // Shifts x right by half the unused width, so with x at 0 a 0.72 wide rect moves to 0.14
        // and is centered.
        messageGUI.messageRect.x += (1f - messageGUI.messageRect.width) / 2f;

        fillScreenRect = new Rect(0f, 0f, Screen.width, Screen.height);

        // All four components of menuRect are width-relative fractions, so the single factor
        // Screen.width is passed for them all.
        SFTools.ScaleAndRound(ref menuRect, Screen.width);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.closeButtonRect, menuWidth);

        smallText = gameSkin.GetStyle("SmallText");
        smallTextAlignLeft = gameSkin.GetStyle("SmallTextAlignLeft");
        smallTextAlignRight = gameSkin.GetStyle("SmallTextAlignRight");
        largeTextCentered = gameSkin.GetStyle("LargeTextCentered");

        closeButtonStyle = gameSkin.GetStyle("CloseButton");
        backButtonStyle = gameSkin.GetStyle("BackButton");
        darkenedBGStyle = gameSkin.GetStyle("DarkenedBG");
        headingStyleCentered = gameSkin.GetStyle("HeadingStyleCentered");
        headingStyleAlignLeft = gameSkin.GetStyle("HeadingStyleAlignLeft");

        SFTools.ScaleAndRoundToPixels(ref commonGUI.menuTitleHeaderRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.mainScreenAreaRect, menuWidth);

        SFTools.ScaleAndRoundToPixels(ref commonGUI.playButtonRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.shopButtonRect, Screen.width);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.friendsButtonRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.inventoryRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.GemInventoryCountRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.GemInventoryGemIconRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.GemInventoryAddRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.lifePodInventoryCountRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.lifePodInventoryIconRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.lifePodInventoryAddRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.friendsFacebookRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.gameOverFacebookRect, menuWidth);

        SFTools.ScaleAndRoundToPixels(ref commonGUI.cornerGUIRect[0], menuWidth);
        // The top-right corner mirrors the top-left one: it keeps its y and size and is pushed
        // against the right edge.
        commonGUI.cornerGUIRect[1] = new Rect(Screen.width - commonGUI.cornerGUIRect[0].width, commonGUI.cornerGUIRect[0].y, commonGUI.cornerGUIRect[0].width, commonGUI.cornerGUIRect[0].height);

        SFTools.ScaleAndRoundToPixels(ref commonGUI.cornerGUIRect[2], menuWidth);
        // The bottom-left corner is anchored to the bottom edge, with its own scaled height but
        // the top-left corner's width, so all four corners share one width.
        commonGUI.cornerGUIRect[2] = new Rect(0, Screen.height - commonGUI.cornerGUIRect[2].height, commonGUI.cornerGUIRect[0].width, commonGUI.cornerGUIRect[2].height);
        // The bottom-right corner combines the shared width with the bottom corners' height and
        // sits in the screen's lower-right.
        commonGUI.cornerGUIRect[3] = new Rect(Screen.width - commonGUI.cornerGUIRect[0].width, Screen.height - commonGUI.cornerGUIRect[2].height, commonGUI.cornerGUIRect[0].width, commonGUI.cornerGUIRect[2].height);

        SFTools.ScaleAndRoundToPixels(ref commonGUI.sideGUIRect[0], menuWidth);
        // The side strips fill the gap between top and bottom corners: on a 1920 high screen with
        // corners 200 and 150 high, the strip starts at 200 and is 1570 tall.
        commonGUI.sideGUIRect[0] = new Rect(0f, commonGUI.cornerGUIRect[0].height, commonGUI.sideGUIRect[0].width, Screen.height - commonGUI.cornerGUIRect[0].height - commonGUI.cornerGUIRect[2].height);
        // The right strip reuses the left strip's width and vertical span, placed against the
        // right edge.
        commonGUI.sideGUIRect[1] = new Rect(Screen.width - commonGUI.sideGUIRect[0].width, commonGUI.cornerGUIRect[0].height, commonGUI.sideGUIRect[0].width, Screen.height - commonGUI.cornerGUIRect[0].height - commonGUI.cornerGUIRect[2].height);
        
        SFTools.ScaleAndRoundToPixels(ref commonGUI.topBottomGUIRect[0], menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.topBottomGUIRect[1], menuWidth);

        // The top bar keeps its scaled x, y and height but always spans the full screen width.
        commonGUI.topBottomGUIRect[0] = new Rect(commonGUI.topBottomGUIRect[0].x, commonGUI.topBottomGUIRect[0].y, Screen.width, commonGUI.topBottomGUIRect[0].height);
        // For the bottom bar the scaled y acts as an offset from the bottom edge: y =
        // Screen.height − height + y.
        commonGUI.topBottomGUIRect[1] = new Rect(0f, Screen.height - commonGUI.topBottomGUIRect[1].height + commonGUI.topBottomGUIRect[1].y, Screen.width, commonGUI.topBottomGUIRect[1].height);
        
        SFTools.ScaleAndRoundToPixels(ref commonGUI.bottomPiece, menuWidth);
        commonGUI.bottomPiece = new Rect(commonGUI.bottomPiece.x, Screen.height - commonGUI.bottomPiece.height, commonGUI.bottomPiece.width, commonGUI.bottomPiece.height);
        // Only the scaled height is kept; the piece is 40% of the screen wide starting at 30%, so
        // its center is at 0.3 + 0.2 = 0.5 of the width.
        commonGUI.bottomPiece = new Rect(Screen.width * 0.3f, Screen.height - commonGUI.bottomPiece.height, Screen.width * 0.4f, commonGUI.bottomPiece.height);

        SFTools.ScaleAndRoundToPixels(ref commonGUI.leftButtonRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref commonGUI.rightButtonRect, menuWidth);

        //Set font size based on device 
        SetFontSizeBasedOnDevice();

        //setup guis
        SetupMainMenuGUI();
        // These setups run after the font choice; the padding pass further down reads inGameGUI
        // and messageGUI rects, so SetupInGameGUI and SetupMessageGUI must stay ahead of it.
        SetupSettingsGUI();
        SetupShopGUI();
        SetupGemShopGUI();
        SetupFriendsGUI();
        SetupSpecialOfferGUI();
        SetupBriefingGUI();
        SetupInGameGUI();
        SetupPausedGUI();
        SetupRewardGUI();
        SetupGameOverGUI();
        SetupMessageGUI();
        SetupComicGUI();
        SetupCreditScreen();
        // Also sets commonGUI.DropShadowOffsetUnit, which the drop-shadow rects below read, so it
        // must run before them.
        SetBordersAndPaddingBasedOnDevice();
        SetupHighScoreGUI();
        SetupPopupGUI();

        gemPlusIconRect = SFTools.GetButtonIcon(commonGUI.GemInventoryAddRect, 0.5f);
        lifepodPlusIconRect = SFTools.GetButtonIcon(commonGUI.lifePodInventoryAddRect, 0.5f);
        
        //Sets GUI Textures, Borders and Padding Based on Device
        SetGUITextureAndBorders();

        //Set drop shadow rect for text in .area rect
        playButtonTextDropShadowRect = SFTools.DropShadowRect(ref commonGUI.playButtonRect, menuWidth, commonGUI.DropShadowOffsetUnit);
        // DropShadowRect takes each source rect by ref, so the button rect itself can be changed
        // by this call.
        shopButtonTextDropShadowRect = SFTools.DropShadowRect(ref mainMenuGUI.mainMenuButtonRect[7], menuWidth, commonGUI.DropShadowOffsetUnit);
        gameScoreTitleDropShadowRect = SFTools.DropShadowRect(ref gameOverGUI.gameScoreTitleRect, menuWidth, commonGUI.DropShadowOffsetUnit);
        lifePodCountDropShadowRect = SFTools.DropShadowRect(ref popupGUI.continuePopup.buttonTextRect, menuWidth, commonGUI.DropShadowOffsetUnit);
        

        // Runs last so the layout calls get rects and styles after the font and padding passes.
        SetupIconsInText();
    }

    /// <summary>
    /// Lays out count high-score rows for a scroll view and caches them in the ref arrays. Rows are
    /// spread so a whole number fills the visible height: with position height 500 and row height
    /// 120, 4 rows fit, the 20 spare pixels give spacing 5 and a pitch of 125.
    /// </summary>
    private static void ConstructHighScoreScrollViewRects(int count, Rect position, Rect templateRect, ref float spacing, ref Rect viewRect, ref Rect[] groups, ref Rect[] ranks, ref Rect[] names, ref Rect[] scores, Rect templateRank, Rect templateName, Rect templateScore)
    {
        // Number of whole rows that fit in the visible area; FloorToInt drops the partial one.
        float entriesPerScreen = Mathf.FloorToInt(position.height / templateRect.height);
        // The leftover height is shared out evenly between the visible rows.
        float adjustedSpacing = (position.height % templateRect.height) / entriesPerScreen;

        // The content height uses the adjusted spacing, the one the rows are laid out with.
        viewRect.height = (templateRect.height + adjustedSpacing) * count;

        // Reuses the cached rects when the arrays already hold at least count rows and the spacing
        // is unchanged; in that case longer arrays are not shrunk.
        if (count <= groups.Length && Mathf.Approximately(adjustedSpacing, spacing)) return;

        spacing = adjustedSpacing;

        // Array.Resize keeps existing elements and trims or extends to exactly count; every row is
        // rewritten below anyway.
        Array.Resize(ref groups, count);
        Array.Resize(ref ranks, count);
        Array.Resize(ref names, count);
        Array.Resize(ref scores, count);

        float rowWidth = position.width;
        float rowHeight = templateRect.height;

        for (int i = 0; i < count; ++i)
        {
            // Row tops are rounded to whole pixels; with pitch 125, row 3 starts at 375.
            float rowTop = Mathf.RoundToInt((templateRect.height + spacing) * i);

            // The group rect starts at x 0 and spans the full visible width.
            groups[i] = new Rect(0, rowTop, rowWidth, rowHeight);

            // Rank, name and score keep their template x and size and are shifted down by the
            // row's top.
            ranks[i] = new Rect(templateRank.x, rowTop + templateRank.y, templateRank.width, templateRank.height);
            names[i] = new Rect(templateName.x, rowTop + templateName.y, templateName.width, templateName.height);
            scores[i] = new Rect(templateScore.x, rowTop + templateScore.y, templateScore.width, templateScore.height);
        }
    }

    /// <summary>
    /// States without a case, such as the main menu or comic, get no per-state update, but the
    /// popup, message and tally steps below run in every state.
    /// </summary>
    private void Update()
    {
        switch (GameManager.Instance.CurrentState)
        {
            case State.Game:
                InGameUpdate();
                break;

            case State.Briefing:
                BriefingUpdate();
                break;

            case State.Paused:
                PausedUpdate();
                break;

            case State.Reward:
                RewardUpdate();
                break;

            case State.HighScore:
                HighScoreUpdate();
                break;

            case State.GameOver:
                GameOverUpdate();
                break;

            case State.Credits:
                CreditsUpdate();
                break;

            case State.Settings:
            case State.Shop:
            case State.GemShop:
            case State.Continue:
            case State.Friends:
                ScanLineUpdate();
                break;
        }

        // A queued popup waits framesToWait frames before it becomes the drawn one: with 2, it is
        // promoted on the third Update.
        if (waitingPopup != null)
        {
            if (framesToWait > 0) framesToWait--;
            else
            {
                drawPopup = waitingPopup;
                waitingPopup = null;
            }
        }

        // Can run in the same frame the popup was promoted.
        if (drawPopup != null)
            PopupUpdate();

        MessageUpdate();

        // Moves the shown count toward the stored gem count at a rate scaled by Time.deltaTime ×
        // 10, only while tallying is on and the two differ.
        if (tallyGemsCount && shownGemCount != GameDatabase.Instance.GemCount) shownGemCount = SFTools.Tally(shownGemCount, GameDatabase.Instance.GemCount, (Time.deltaTime * 10f));

        if (tallyLifepodsCount && shownLifepodsCount != GameDatabase.Instance.Lifepods)
            shownLifepodsCount = SFTools.Tally(shownLifepodsCount, GameDatabase.Instance.Lifepods, (Time.deltaTime * 10f));
    }

    private void DrawCloseButton(Rect positionRect)
    {
        // The last argument is false while a popup is showing, so this button is tied to having no
        // popup open.
        if (SFTools.Button(positionRect, string.Empty, closeButtonStyle, drawPopup == null))
        {
            SoundManager.Instance.PlaySound(commonGUI.closeClick);
            GUIChangeState();
        }
    }

    private void DrawPopUpCloseButton(Rect positionRect)
    {
        // Uses plain GUI.Button with no popup check, so it reacts while a popup is shown;
        // GUIChangeState then just closes that popup.
        if (GUI.Button(positionRect, string.Empty, closeButtonStyle))
        {
            SoundManager.Instance.PlaySound(commonGUI.closeClick);
            GUIChangeState();
        }
    }

    private void DrawBackButton(Rect positionRect)
    {
        if (SFTools.Button(positionRect, string.Empty, backButtonStyle, drawPopup == null))
        {
            SoundManager.Instance.PlaySound(commonGUI.closeClick);
            GUIChangeState();
        }
    }

    private void GUIChangeState()
    {
        // An open popup is closed first and the game state is left alone; a second press then
        // changes state.
        if (drawPopup != null) { drawPopup = null; return; }

        switch (GameManager.Instance.CurrentState)
        {
            case State.Briefing:
            case State.Comic:
                GameManager.Instance.ChangeState(State.MainMenu);
                break;

            case State.GameOver:
                // Turns on tallying so the shown gem count animates toward the stored count once
                // back on the main menu.
                tallyGemsCount = true;
                GameManager.Instance.ChangeState(State.MainMenu);
                break;

            case State.Settings:
                GameManager.Instance.GoBack();
                break;
            case State.Paused:
				SoundManager.Instance.PlaySound (commonGUI.closeClick);
                // Leaving a paused game for the main menu clears active boosts and the level's
                // gems.
                GameDatabase.Instance.ResetActiveBoosts();
                LevelManager.Instance.ResetGems();
                GameManager.Instance.ChangeState(State.MainMenu);
                break;

            case State.Shop:
                CharacterSelectionBack();
                break;

            // GemShop, Friends and any state not listed go back through GoBack and also clear
            // drawPopup.
            case State.GemShop:
            case State.Friends:
            default:
                drawPopup = null;
                GameManager.Instance.GoBack();
                break;

        }
    }

    private void DrawInventoryGUI()
    {
        // Child rects below are relative to inventoryRect's top-left corner until EndGroup.
        GUI.BeginGroup(commonGUI.inventoryRect, string.Empty);
        //game paused means we with to draw inventory icon but not the add button since changing states then would destroy the currently existing score
        if (GameManager.Instance.CurrentState != State.Paused)
        {
            SFTools.Paint(commonGUI.GemInventoryCountRect, shownGemCount.ToString(), inventoryBarStyle);
            // Gem add button: opens the GemShop state with the Gems shop state set first.
            if (SFTools.Button(commonGUI.GemInventoryAddRect, string.Empty, blueButtonStyle, drawPopup == null))
            {

				SoundManager.Instance.PlaySound (commonGUI.standardClick);
                instance.SetShopState(ShopState.Gems);
                GameManager.Instance.ChangeState(State.GemShop);
            }
        
            // Drawn after the button so the plus icon is painted on top of it.
            GUI.DrawTexture(gemPlusIconRect, commonGUI.plusIconTexture);

            SFTools.Paint(commonGUI.lifePodInventoryCountRect, shownLifepodsCount.ToString(), inventoryBarStyle);

            // The lifepod add button also goes to the GemShop state, but with ShopState.Shop set
            // first.
            if (SFTools.Button(commonGUI.lifePodInventoryAddRect, string.Empty, blueButtonStyle, drawPopup == null))
            {
                SoundManager.Instance.PlaySound(commonGUI.standardClick);
                instance.SetShopState(ShopState.Shop);
                GameManager.Instance.ChangeState(State.GemShop);
            }

            GUI.DrawTexture(lifepodPlusIconRect, commonGUI.plusIconTexture);


            // The count bars were painted first, so these icons sit on top of them.
            GUI.DrawTexture(commonGUI.lifePodInventoryIconRect, lifePodIconStyle.normal.background);

            GUI.DrawTexture(commonGUI.GemInventoryGemIconRect, spaceGemIconStyle.normal.background);
        }
        else
        {
            SFTools.Paint(commonGUI.GemInventoryCountRect, shownGemCount.ToString(), inventoryBarStyle);
            // The add buttons are only painted with the inactive style, so they show but take no
            // clicks.
            SFTools.Paint(commonGUI.GemInventoryAddRect, string.Empty, inactiveButtonStyle);

            SFTools.Paint(commonGUI.lifePodInventoryCountRect, shownLifepodsCount.ToString(), inventoryBarStyle);
            SFTools.Paint(commonGUI.lifePodInventoryAddRect, string.Empty, inactiveButtonStyle);

            GUI.DrawTexture(commonGUI.lifePodInventoryIconRect, lifePodIconStyle.normal.background);
            GUI.DrawTexture(commonGUI.GemInventoryGemIconRect, spaceGemIconStyle.normal.background);

        }
        GUI.EndGroup();
    }

    // Sets the fonts size used in GUI based on the device width
    private void SetFontSizeBasedOnDevice()
    {
        // Stays 0 for any width not listed below, and for 640 or 768 when the aspect ratio matches
        // none of that case's branches.
        int fontIndex = 0; 

        //Here we check the screen width to deside on what font to use.
        switch (SFTools.GetRoundedScreenWidth())
        {

            //Kindle Fire 8GB has 320x480 so we use font 0 (smallest) here.
            case 320: //Kindle Fire 8GB
                fontIndex = 0;
                break;

            //Android low end devices AR 3:5
            case 480:
                fontIndex = 1;
                break;

            //Android low end devices AR 2:3
            case 640:
                if (aspectRatio == ScreenAspectRatio.AR2by3)
                    fontIndex = 2;
                else if (aspectRatio == ScreenAspectRatio.AR9by16)
                {
                    fontIndex = 3;
                }
                break;
            //Kindle Fire HD 7 has 600x1024 resuloution with AR 9: 15
            case 540:
            case 600: //Kindle Fire HD 7
                // Index 7 is the highest used, so smallFont and largeFont need at least 8 entries.
                fontIndex = 7;
                break;

            //Motorola Xoom, Apple Ipad 2 & Samsung Galaxy Nexus 
            //All these devices has 800x1280
            case 720:
            case 800:
                fontIndex = 4;
                break;

            case 768: //Asus Nexus 7
                if(aspectRatio == ScreenAspectRatio.AR3by5 || aspectRatio == ScreenAspectRatio.AR2by3)
                    fontIndex = 3;
                else if (aspectRatio == ScreenAspectRatio.AR9by15)
                    fontIndex = 4;
                break; 

            //Iphone 6+ & Iphone 5
            case 1080:
            case 1200:
                fontIndex = 5;
                break;

            //Apple Retina devices has this resolution 1536x2048.
            case 1536:
            case 1600:
                fontIndex = 6;
                break;

        }

        //Sets the style defined in Application Assets font grid.
        //This value is used each time any GUI Text is set using Skin style.
        //Use unity inspector Skin panel to see the sizes.
        gameSkin.customStyles[2].font = commonGUI.smallFont[fontIndex];
        // The customStyles indexes are fixed positions in the skin; reordering its custom styles
        // changes which styles get which font. Indexes not listed keep the font set in the skin.
        gameSkin.customStyles[4].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[5].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[6].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[7].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[8].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[9].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[10].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[11].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[12].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[14].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[15].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[16].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[17].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[18].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[19].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[22].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[23].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[24].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[26].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[27].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[28].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[29].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[30].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[31].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[33].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[34].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[35].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[36].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[37].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[38].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[45].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[46].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[47].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[48].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[49].font = commonGUI.largeFont[fontIndex];
        gameSkin.customStyles[50].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[51].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[52].font = commonGUI.smallFont[fontIndex];
        gameSkin.customStyles[53].font = commonGUI.smallFont[fontIndex];


    }

    //Sets Border and Padding for different UI Elements in GUI
    private void SetBordersAndPaddingBasedOnDevice()
    {
        //Used to set padding and border
        commonGUI.styleOffsetUnit = Mathf.RoundToInt(menuRect.width / 70f);
        // Both units follow the menu's pixel width: at 972 pixels, styleOffsetUnit is 972 / 70 ≈
        // 13.9, rounded to 14, and the drop-shadow unit is 5.4, left unrounded.
        commonGUI.DropShadowOffsetUnit = menuRect.width / 180f;

        gameSkin.customStyles[4].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[5].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        // Right padding of about a fifth of the menu width: 972 / 4.7 ≈ 207 pixels.
        gameSkin.customStyles[6].padding = new RectOffset(0, Mathf.RoundToInt(menuRect.width / 4.7f), commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[7].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[10].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        // This left padding follows the full screen width, not the menu width.
        gameSkin.customStyles[11].padding = new RectOffset(Mathf.RoundToInt(Screen.width / 11f), 0, commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[12].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[16].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[17].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[18].padding = new RectOffset(0, 0, Mathf.RoundToInt(commonGUI.styleOffsetUnit / 1.5f), 0);
        gameSkin.customStyles[22].padding = new RectOffset(0, Mathf.RoundToInt(menuRect.width / 7.3f), commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[23].padding = new RectOffset(0, Mathf.RoundToInt(menuRect.width / 9f), commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[24].padding = new RectOffset(Mathf.RoundToInt(menuRect.width / 20f), Mathf.RoundToInt(menuRect.width / 20f), Mathf.RoundToInt(commonGUI.styleOffsetUnit / 1.5f), 0);
        // Keeps the left padding already set in the skin and replaces only the other sides.
        gameSkin.customStyles[26].padding = new RectOffset(gameSkin.customStyles[26].padding.left, 0, commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[27].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        // Bottom padding is a tenth of the countdown rect's height, so SetupInGameGUI must have
        // run first.
        gameSkin.customStyles[29].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, Mathf.RoundToInt(inGameGUI.countDownRect.height / 10f));
        // Left padding is derived from the score multiplier rect's width from the in-game setup.
        gameSkin.customStyles[33].padding = new RectOffset(Mathf.RoundToInt(inGameGUI.inGameScoreMultiplierRect.width / 7.25f), 0, commonGUI.styleOffsetUnit, 0);
        gameSkin.customStyles[34].padding = new RectOffset(Mathf.RoundToInt(menuRect.width / 20f), Mathf.RoundToInt(Screen.width / 30f), Mathf.RoundToInt(commonGUI.styleOffsetUnit / 2),
        0);
        gameSkin.customStyles[46].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit * 2, 0);
        gameSkin.customStyles[49].padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);

        // A small upward shift: on a 1296 pixel high menu, 1296 / −160 ≈ −8.1, rounded to −8.
        gameSkin.customStyles[37].contentOffset = new Vector2(gameSkin.customStyles[37].contentOffset.x, Mathf.RoundToInt(menuRect.height / -160f));
        // The x part is copied from style 37's content offset.
        gameSkin.customStyles[46].contentOffset = new Vector2(gameSkin.customStyles[37].contentOffset.x, Mathf.RoundToInt(menuRect.height / -160f));

        messageStyle.padding = new RectOffset(Mathf.RoundToInt(messageGUI.messageRect.width / 5.3f), Mathf.RoundToInt(messageGUI.messageRect.width / 20f), Mathf.RoundToInt(messageGUI.messageRect.height / 2.6f), 0);
        // Replaces the left padding just computed, so message text starts 8 pixels past the
        // portrait's right edge.
        messageStyle.padding.left = (int)messageGUI.messagePortraitRect.xMax + 8;

        greenButtonSmallTextStyle.padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        playButtonStyle.padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        // Extra right padding of three offset units keeps the count text clear of the add button.
        inventoryBarStyle.padding = new RectOffset(0, commonGUI.styleOffsetUnit * 3, commonGUI.styleOffsetUnit, 0);
        loadingBarFrameStyle.padding = new RectOffset(0, 0, commonGUI.styleOffsetUnit, 0);
        buySelectButtonStyleBlue.padding = new RectOffset(0, 0, Mathf.RoundToInt(commonGUI.styleOffsetUnit * 2.75f), 0);
        buySelectButtonStyleBlue.padding = new RectOffset(0, 0, Mathf.RoundToInt(commonGUI.styleOffsetUnit * 2.75f), 0);
        // RectOffset is a class, so this shares one padding object between both styles; changing
        // either later changes both.
        shareButtonStyle.padding = greenButtonSmallTextStyle.padding;
    }

    private void SetupIconsInText()
    {
        // For French, German and Russian the shop label has no "@" prefix and the shop icon array
        // is emptied before the layout call.
        if (LocalizationManager.Instance.CurrentLanguage == SystemLanguage.French || LocalizationManager.Instance.CurrentLanguage == SystemLanguage.German || LocalizationManager.Instance.CurrentLanguage == SystemLanguage.Russian)
        {
            shopText = Localized.SHARED_SHOP;
            mainMenuGUI.shopIconRect = new Rect[0];
        }
        else
        {
            shopText = "@" + Localized.SHARED_SHOP;
        }

        // Text and icon rects are passed by ref, so shopText and shopIconRect hold whatever
        // CalculateIconRects leaves in them.
        SFTools.CalculateIconRects(mainMenuGUI.mainMenuButtonRect[7], ref shopText, largeTextCentered, mainMenuGUI.shopIconSubRect, ref mainMenuGUI.shopIconRect);
        //Top Title text setup
        friendsTitleText = Localized.FRIENDS_MENUTITLE;
        SFTools.CalculateIconRects(commonGUI.menuTitleHeaderRect, ref friendsTitleText, headingStyleCentered, friendsGUI.friendsTitleIconSubRect, ref friendsGUI.friendsTitleIconRect);

        facebookConnectToText = Localized.FRIENDS_CONNECT2;
        SFTools.CalculateIconRects(friendsGUI.facebookButtonHolderLabelRect, ref facebookConnectToText, smallText, friendsGUI.connectIconSubRects, ref friendsGUI.connectIconRects);

        string[] substrings = { HighScoreManager.Instance.facebookLoginReward.ToString() };
        // The Facebook login reward amount is inserted into the localized text before layout.
        friendsConnectRewardText = Localized.FRIENDS_YOU_GET_5000.InsertSubStrings(substrings);
        SFTools.CalculateIconRects(friendsGUI.textRect2, ref friendsConnectRewardText, smallText, friendsGUI.gemIconSubRect, ref friendsGUI.gemIconRect);


        string[] substrings1 = { HighScoreManager.Instance.facebookLoginReward.ToString() };
        // The same reward amount goes into the first game-over connect line.
        facebookConnectToText1 = Localized.FRIENDS_CONNECT.InsertSubStrings(substrings1);

        facebookConnectToText2 = Localized.FRIENDS_CONNECT2;

        SFTools.CalculateIconRects(gameOverGUI.facebookButtonHolderLabelRect, ref facebookConnectToText1, smallText, gameOverGUI.connectIconSubRects1, ref gameOverGUI.connectIconRects1);
        // Both game-over connect lines are laid out against the same holder label rect, each with
        // its own icon arrays.
        SFTools.CalculateIconRects(gameOverGUI.facebookButtonHolderLabelRect, ref facebookConnectToText2, smallText, gameOverGUI.connectIconSubRects2, ref gameOverGUI.connectIconRects2);

        popupGUIBuyButtonText = "@ " + Localized.SHARED_BUY;
        blueButtonCenteredStyle = new GUIStyle(blueButtonStyle);
        // Making the left padding equal to the right gives the copied style symmetric padding, so
        // its content is centered.
        blueButtonCenteredStyle.padding.left = blueButtonCenteredStyle.padding.right;
        SFTools.CalculateIconRects(popupGUI.noButtonRect, ref popupGUIBuyButtonText, blueButtonCenteredStyle, popupGUI.iconSubRects, ref popupGUI.iconRects);

        settingsTitleText = Localized.SETTINGS_MENUTITLE;
        SFTools.CalculateIconRects(commonGUI.menuTitleHeaderRect, ref settingsTitleText, headingStyleCentered, settingsGUI.settingTitleIconSubRect, ref settingsGUI.settingTitleIconRect);
    }
}
