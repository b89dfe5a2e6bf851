/*
 * Picks resolution-dependent textures and border sizes for the shared GUIStyles, then draws the
 * screen that matches GameManager's current state on every OnGUI call, with any popup and message
 * drawn on top. ChangeState fits the scan-line effect to the frame of the screen being entered.
 * The game-over screen works in four steps: SetupGameOverGUI scales its layout rects once,
 * InitGameOverGUI resets its tally state for each game over, GameOverUpdate animates gem doubling
 * and the score tally each frame, and DrawGameOverGUI draws it. DrawGameOverGUI renders the
 * character camera into a frame and lists high scores in a scroll view. The high-score row rects
 * are shared state, rebuilt by both UpdateGameOverHighScorePlacement and each repaint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Picks one texture index and one border scale from Screen.width: below 480 gives 0 and 1,
    /// below 640 gives 1 and 1.5, up to and including 1080 gives 2 and 2, and above that 3 and 4.
    /// For example, width 750 gives index 2 and scale 2. The ranges don't overlap, so at most one
    /// branch runs, and widths below 320 keep the initial 0 and 1.
    /// </summary>
    public void SetGUITextureAndBorders()
    {
        int index = 0;
        float borderScale = 1f;
        if (Screen.width >= 320 && Screen.width < 480) {
            index = 0;
            borderScale = 1f;
        }
        if (Screen.width >= 480 && Screen.width < 640) {
            index = 1;
            borderScale = 1.5f;
        }
        if (Screen.width >= 640 && Screen.width <= 1080) {
            index = 2;
            borderScale = 2f;
        }
        if (Screen.width > 1080) {
            index = 3;
            borderScale = 4f;
        }
        inventoryBarStyle.normal.background = commonGUI.blackBarTexture[index];
        // The chained assignment gives this style and the message GUI's black bar style the same
        // texture.
        blackBarStyle.normal.background = messageGUI.blackBarStyle.normal.background = commonGUI.blackBarTexture[index];
        orangeBarStyle.normal.background = commonGUI.orangeBarTexture[index];
        bigFrameStyle.normal.background = commonGUI.bigFrameTexture[index];
        smallFrameStyle.normal.background = commonGUI.smallFrameTexture[index];
        simpleFrameStyle.normal.background = commonGUI.simpleFrameTexture[index];
        greenFrameStyle.normal.background = commonGUI.greenFrameTexture[index];
        blueButtonStyle.normal.background = commonGUI.blueButtonTexture[index];
        greenButtonLargeTextStyle.normal.background = commonGUI.greenButtonTexture[index];
        greenButtonSmallTextStyle.normal.background = commonGUI.greenButtonTexture[index];
        inactiveButtonStyle.normal.background = commonGUI.inactiveButtonTexture[index];
        goldenButtonStyle.normal.background = commonGUI.goldenButtonTexture[index];
        loadingBarStyle.normal.background = commonGUI.loadingBarTexture[index];
        tabButtonStyle.normal.background = commonGUI.tabInactiveTexture[index];
        tabButtonStyle.onActive.background = commonGUI.tabActiveTexture[index];
        messageStyle.normal.background = simpleFrameStyle.normal.background;
        // GUIStyle.border marks the edge area that is not stretched when the style is drawn. Each
        // border is multiplied by the same factor that picked the texture set, so a left border of
        // 12 at scale 1.5 becomes 18.
        blackBarStyle.border = messageGUI.blackBarStyle.border = ScaleAndRoundBorders(commonGUI.blackBarBorders, borderScale);
        bigFrameStyle.border = ScaleAndRoundBorders(commonGUI.bigFrameBorders, borderScale);
        smallFrameStyle.border = ScaleAndRoundBorders(commonGUI.smallFrameBorders, borderScale);
        simpleFrameStyle.border = ScaleAndRoundBorders(commonGUI.simpleFrameBorders, borderScale);
        loadingBarStyle.border = ScaleAndRoundBorders(commonGUI.loadingBarBorders, borderScale);
        tabButtonStyle.border = ScaleAndRoundBorders(commonGUI.tabTextureBorders, borderScale);
        // One RectOffset instance is assigned to every button style below, so changing a side on
        // any of them changes it for all.
        RectOffset sharedButtonBorder = ScaleAndRoundBorders(commonGUI.buttonBorders, borderScale);
        greenButtonLargeTextStyle.border = sharedButtonBorder;
        greenButtonSmallTextStyle.border = sharedButtonBorder;
        blueButtonStyle.border = sharedButtonBorder;
        inactiveButtonStyle.border = sharedButtonBorder;
        goldenButtonStyle.border = sharedButtonBorder;
        playButtonStyle.border = sharedButtonBorder;
        buySelectButtonStyleBlue.border = sharedButtonBorder;
        buySelectButtonStyleGreen.border = sharedButtonBorder;
        shareButtonStyle.border = sharedButtonBorder;
        // These styles take the RectOffset objects already scaled above rather than scaling again.
        // They must come after those assignments or they would pick up unscaled borders.
        inGameTextStyle.border = bigFrameStyle.border;
        messageStyle.border = simpleFrameStyle.border;
        orangeBarStyle.border = blackBarStyle.border;
        inventoryBarStyle.border = blackBarStyle.border;
        greenFrameStyle.border = simpleFrameStyle.border;
        playButtonStyle.normal.background = commonGUI.greenButtonTexture[index];
        buySelectButtonStyleBlue.normal.background = blueButtonStyle.normal.background;
        buySelectButtonStyleGreen.normal.background = greenButtonLargeTextStyle.normal.background;
        shareButtonStyle.normal.background = blueButtonStyle.normal.background;
        inGameTextStyle.normal.background = commonGUI.bigFrameTexture[index];
        ingame3dGui.multiplier.Texture = commonGUI.blackBarTexture[index];
        ingame3dGui.gemLabel.Texture = commonGUI.blackBarTexture[index];
        ingame3dGui.pointLabel.Texture = commonGUI.blackBarTexture[index];
        // The scaled offset replaces the stored value, so from here on it is in screen pixels. For
        // example, an x of -4 at scale 2 becomes -8. ChangeState adds this offset to each frame
        // rect it passes to SetupScanLine.
        commonGUI.scanLineEffectRectOffset = new Rect(commonGUI.scanLineEffectRectOffset.x * borderScale, commonGUI.scanLineEffectRectOffset.y * borderScale, commonGUI.scanLineEffectRectOffset.width * borderScale, commonGUI.scanLineEffectRectOffset.height * borderScale);
        scanLineMaskTexture = commonGUI.scanEffectMasks[index];
    }

    /// <summary>
    /// Returns a new RectOffset and leaves the source unchanged. Mathf.RoundToInt rounds each side
    /// on its own, and a .5 goes to the even integer, so 5 × 1.5 = 7.5 becomes 8 and 7 × 1.5 = 10.5
    /// becomes 10.
    /// </summary>
    private RectOffset ScaleAndRoundBorders(RectOffset rectOffset, float scale)
    {
        return new RectOffset(Mathf.RoundToInt(rectOffset.left * scale), Mathf.RoundToInt(rectOffset.right * scale), Mathf.RoundToInt(rectOffset.top * scale), Mathf.RoundToInt(rectOffset.bottom * scale));
    }

    /// <summary>
    /// Adds up frame time and flips between the two reward colours once more than 0.9 s has built
    /// up. The timer resets to zero instead of subtracting 0.9, so the overshoot is dropped and
    /// each colour lasts slightly over 0.9 s.
    /// </summary>
    private void TapTextColorUpdate()
    {
        tapTextStateTime += Time.deltaTime;
        if (tapTextStateTime > 0.9f) {
            tapTextStateTime = 0f;
            tapTextState = !tapTextState;
            tapTextColor = tapTextState ? rewardGUI.tapTextColor1 : rewardGUI.tapTextColor2;
        }
    }

    private void OnGUI()
    {
        // OnGUI runs for every GUI event, layout and input as well as repaint, so the state's
        // screen is drawn and handles input once per event. States missing from this switch, such
        // as Continue, draw no screen here.
        switch (GameManager.Instance.CurrentState) {
            case State.Game:
            case State.Countdown:
                DrawInGameGUI();
                break;
            case State.MainMenu:
                DrawMainMenuGUI();
                break;
            case State.Settings:
                DrawSettingsGUI();
                break;
            case State.Shop:
                DrawShopGUI();
                break;
            case State.GemShop:
                DrawGemShopGUI();
                break;
            case State.SpecialOffer:
                DrawSpecialOfferGUI();
                break;
            case State.Briefing:
                DrawBriefingGUI();
                break;
            case State.Paused:
                DrawPausedGUI();
                break;
            case State.Reward:
                DrawRewardGUI();
                break;
            case State.GameOver:
                DrawGameOverGUI();
                break;
            case State.Comic:
                DrawComicGUI();
                break;
            case State.Credits:
                DrawCreditScreen();
                break;
            case State.HighScore:
                DrawHighScoreGUI();
                break;
            case State.Friends:
                DrawFriendsGUI();
                break;
        }
        // The popup is drawn after the state screen so it sits on top of it, and the message after
        // the popup so it sits above both.
        if (drawPopup != null) {
            drawPopup();
        }
        if (showingMessage) {
            DrawMessageGUI();
        }
    }

    public void ChangeState(State newState)
    {
        // Only the listed states set up the scan line; any other state leaves the previous
        // scan-line setup in place. Each case grows the frame rect of the entered screen by the
        // scaled offset, so an area with x 100 and an offset x of -8 starts the effect at 92.
        switch (newState) {
            case State.Settings:
            case State.Shop:
            case State.GemShop:
            case State.Briefing:
            case State.Paused:
            case State.GameOver:
                SetupScanLine(new Rect(commonGUI.mainScreenAreaRect.x + commonGUI.scanLineEffectRectOffset.x, commonGUI.mainScreenAreaRect.y + commonGUI.scanLineEffectRectOffset.y, commonGUI.mainScreenAreaRect.width + commonGUI.scanLineEffectRectOffset.width, commonGUI.mainScreenAreaRect.height + commonGUI.scanLineEffectRectOffset.height), scanLineMaskTexture);
                break;
            case State.HighScore:
                SetupScanLine(new Rect(highScoreGUI.highScoreBoxRect.x + commonGUI.scanLineEffectRectOffset.x, highScoreGUI.highScoreBoxRect.y + commonGUI.scanLineEffectRectOffset.y, highScoreGUI.highScoreBoxRect.width + commonGUI.scanLineEffectRectOffset.width, highScoreGUI.highScoreBoxRect.height + commonGUI.scanLineEffectRectOffset.height), scanLineMaskTexture);
                break;
            case State.Friends:
                SetupScanLine(new Rect(friendsGUI.friendsFrameRect.x + commonGUI.scanLineEffectRectOffset.x, friendsGUI.friendsFrameRect.y + commonGUI.scanLineEffectRectOffset.y, friendsGUI.friendsFrameRect.width + commonGUI.scanLineEffectRectOffset.width, friendsGUI.friendsFrameRect.height + commonGUI.scanLineEffectRectOffset.height), scanLineMaskTexture);
                // Entering Friends also initialises the friends high-score GUI, after its scan
                // line is set up.
                InitFriendsHighScoreGUI();
                break;
            case State.Continue:
                SetupScanLine(new Rect(continueBackgroundRect.x + commonGUI.scanLineEffectRectOffset.x, continueBackgroundRect.y + commonGUI.scanLineEffectRectOffset.y, continueBackgroundRect.width + commonGUI.scanLineEffectRectOffset.width, continueBackgroundRect.height + commonGUI.scanLineEffectRectOffset.height), scanLineMaskTexture);
                break;
        }
    }

    /// <summary>
    /// The dot layout is cached against the last rect. It is recalculated only when a different
    /// rect is passed, so the many OnGUI events of one frame reuse it. The frame is always painted,
    /// and the dot pattern only when dots is true.
    /// </summary>
    private void DrawBackground(Rect rect, bool dots = false)
    {
        if (rect != backgroundRect) {
            RecalcBackground(rect);
        }
        SFTools.Paint(backgroundRect, string.Empty, simpleFrameStyle);
        if (dots) {
            GUI.DrawTextureWithTexCoords(backgroundDotsRect, commonGUI.bgPatternTexture1, backgroundDotsScaledRect);
        }
    }

    private void RecalcBackground(Rect rect)
    {
        backgroundRect = rect;
        // A UV rect width of 37.5 with height 1 maps the pattern texture 37.5 times across the
        // strip and once down it.
        backgroundDotsScaledRect.width = 37.5f;
        backgroundDotsScaledRect.height = 1f;
        // Insets the dot strip from the frame width by the frame's left border times a factor for
        // the exact screen width: 0.8 at 320, 1 at 480, 3 at 1536 and 1.4 for every other width.
        // Only exact matches count, so 481 uses 1.4.
        if (Screen.width == 320) {
            backgroundDotsRect.width = backgroundRect.width - commonGUI.simpleFrameBorders.left * 0.8f;
        } else if (Screen.width == 480) {
            backgroundDotsRect.width = backgroundRect.width - commonGUI.simpleFrameBorders.left * 1f;
        } else if (Screen.width == 1536) {
            backgroundDotsRect.width = backgroundRect.width - commonGUI.simpleFrameBorders.left * 3f;
        } else {
            backgroundDotsRect.width = backgroundRect.width - commonGUI.simpleFrameBorders.left * 1.4f;       
        }
        // Height is width × (texture height / texture width) / 37.5, so each repeat keeps the
        // texture's proportions. For a 375 wide strip and a 64×32 texture, this gives 375 × 0.5 /
        // 37.5 = 5.
        backgroundDotsRect.height = backgroundDotsRect.width * ((float)commonGUI.bgPatternTexture1.height / (float)commonGUI.bgPatternTexture1.width / backgroundDotsScaledRect.width);
        // Centres the strip horizontally. Then it is placed at the bottom of the frame with a
        // bottom margin equal to one side margin.
        backgroundDotsRect.x = (backgroundRect.width - backgroundDotsRect.width) * 0.5f + backgroundRect.x;
        backgroundDotsRect.y = backgroundRect.y + backgroundRect.height - backgroundDotsRect.height - (backgroundRect.width - backgroundDotsRect.width) * 0.5f;
    }

    private void DrawBackgroundFrame()
    {
        // The full-screen background is stretched first so the frame pieces land on top of it.
        // Aspect ratios not listed get only this background.
        GUI.DrawTexture(fillScreenRect, commonGUI.mainScreenBackgroundTexture, ScaleMode.StretchToFill);
        switch (aspectRatio) {
            case ScreenAspectRatio.AR3by4:
            case ScreenAspectRatio.AR2by3:
                // Both side pieces come from the same frame texture and differ only in UV rect.
                // The four corners each use their own texture.
                GUI.DrawTextureWithTexCoords(commonGUI.sideGUIRect[0], commonGUI.GUIFrameTextures[1], commonGUI.GUIFrameUVRect[0]);
                GUI.DrawTextureWithTexCoords(commonGUI.sideGUIRect[1], commonGUI.GUIFrameTextures[1], commonGUI.GUIFrameUVRect[1]);
                GUI.DrawTexture(commonGUI.cornerGUIRect[0], commonGUI.GUIFrameTextures[2], ScaleMode.StretchToFill);
                GUI.DrawTexture(commonGUI.cornerGUIRect[1], commonGUI.GUIFrameTextures[3], ScaleMode.StretchToFill);
                GUI.DrawTexture(commonGUI.cornerGUIRect[2], commonGUI.GUIFrameTextures[4], ScaleMode.StretchToFill);
                GUI.DrawTexture(commonGUI.cornerGUIRect[3], commonGUI.GUIFrameTextures[5], ScaleMode.StretchToFill);
                break;
            case ScreenAspectRatio.AR9by16:
                // Tall ratios use top and bottom bars from one texture with two UV rects. Only
                // 9:16 adds the extra bottom piece.
                GUI.DrawTextureWithTexCoords(commonGUI.topBottomGUIRect[0], commonGUI.GUIFrameTextures[0], commonGUI.GUIFrameUVRect[2]);
                GUI.DrawTextureWithTexCoords(commonGUI.topBottomGUIRect[1], commonGUI.GUIFrameTextures[0], commonGUI.GUIFrameUVRect[3]);
                GUI.DrawTexture(commonGUI.bottomPiece, commonGUI.GUIFrameTextures[6], ScaleMode.StretchToFill);
                break;
            case ScreenAspectRatio.AR9by15:
            case ScreenAspectRatio.AR10by16:
                GUI.DrawTextureWithTexCoords(commonGUI.topBottomGUIRect[0], commonGUI.GUIFrameTextures[0], commonGUI.GUIFrameUVRect[2]);
                GUI.DrawTextureWithTexCoords(commonGUI.topBottomGUIRect[1], commonGUI.GUIFrameTextures[0], commonGUI.GUIFrameUVRect[3]);
                break;
        }
    }

    /// <summary>
    /// The scroll view's visible area depends on whether the Facebook high-score list is in use.
    /// Both the draw loop and the scroll clamping use it.
    /// </summary>
    private Rect HighScoreGroupRect
    {
        get
        {
            return HighScoreManager.Instance.IsUsingFacebook ? gameOverGUI.facebookHighscoreRect : gameOverGUI.highscoreRect;
        }
    }
    
    private void SetupGameOverGUI()
    {
        // The style is copied from the skin so that scaling its padding does not change the skin's
        // own ShareButton style.
        shareButtonStyle = new GUIStyle(gameSkin.GetStyle("ShareButton"));
        shareButtonStyle.padding = SFTools.ScaleAndRoundToPixels(shareButtonStyle.padding, menuWidth);
        // Each layout rect is scaled by menuWidth and rounded in place, so every later read of
        // these fields gets pixel values.
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.scoreBoxRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.gameScoreTitleRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.facebookButtonRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.facebookTextRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.facebookGemRewardRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.facebookIconRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.fbButtonGemIconRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.highscoreRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.facebookHighscoreRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.friendScoreTemplate, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.gameScoreTallyRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.gameOverFrameRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.gemDoublerRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.spaceGemsCollectedRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.spaceGemIconRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.charCornerMaskRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.templateRankRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.templateNameRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.templateScoreRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.templateRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.everyplayButton, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.everyplayButtonIconRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.connectIconRects1[0], menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.connectIconRects1[1], menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.connectIconRects2[0], menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.facebookButtonHolderLabelRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref gameOverGUI.gameOverRenderRect, menuWidth);
        // Keeps the resting doubler rect. ScaleGemDoubleSign overwrites gemDoublerRect each frame
        // and animates from this copy.
        gemDoublerOriginalRect = gameOverGUI.gemDoublerRect;
        // Spacing is 10% of a row's height. The share icons are squares of row height minus 30%,
        // placed 15% down, so a 40 px row gives spacing 4 and 28×28 icons at y 6. Their x
        // positions are 5.7 and 4.6 times the template width.
        float spacing = gameOverGUI.friendScoreTemplate.height * 0.1f;
        gameOverGUI.shareScoreFBRect = new Rect(gameOverGUI.friendScoreTemplate.width * 5.7f, spacing * 1.5f, gameOverGUI.friendScoreTemplate.height - spacing * 3f, gameOverGUI.friendScoreTemplate.height - spacing * 3f);
        // Separate copies are kept because UpdateGameOverHighScorePlacement moves these buttons' y
        // to the player's row, and that must not change the template rects.
        fbButtonRect = new Rect(gameOverGUI.shareScoreFBRect.x, gameOverGUI.shareScoreFBRect.y, gameOverGUI.shareScoreFBRect.width, gameOverGUI.shareScoreFBRect.height);
        gameOverGUI.shareScoreTwitterRect = new Rect(gameOverGUI.friendScoreTemplate.width * 4.6f, spacing * 1.5f, gameOverGUI.friendScoreTemplate.height - spacing * 3f, gameOverGUI.friendScoreTemplate.height - spacing * 3f);
        twitterButtonRect = new Rect(gameOverGUI.shareScoreTwitterRect.x, gameOverGUI.shareScoreTwitterRect.y, gameOverGUI.shareScoreTwitterRect.width, gameOverGUI.shareScoreTwitterRect.height);
        // The share button starts at the Twitter icon's x and is 2.3 icon widths wide. Its height
        // is the row height minus 15%.
        shareButtonRect = new Rect(twitterButtonRect.x, 0f, twitterButtonRect.width * 2.3f, gameOverGUI.friendScoreTemplate.height - spacing * 1.5f);
        // The holder starts at the origin because it is drawn inside a GUI group opened on
        // facebookButtonRect, where coordinates are relative to the group.
        facebookButtonHolderRect = new Rect(0f, 0f, gameOverGUI.facebookButtonRect.width, gameOverGUI.facebookButtonRect.height);
        gameOverGUI.facebookButtonHolderLabelRect = new Rect(facebookButtonHolderRect.x, gameOverGUI.facebookButtonHolderLabelRect.y, facebookButtonHolderRect.width, facebookButtonHolderRect.height);
        // The row template and the scroll content are made as wide as the visible high-score area,
        // so rows fill it horizontally.
        gameOverGUI.templateRect.width = gameOverGUI.highscoreRect.width;
        gameOverGUI.scrollGroupViewRect.width = gameOverGUI.highscoreRect.width;
        gameOverScrollView = new ScrollView(true, false, true);
    }
    
    private void DrawGameOverGUI()
    {
        DrawBackgroundFrame();
        // Everything up to the matching GUI.EndGroup at the end is positioned relative to
        // menuRect, and later draws cover earlier ones.
        GUI.BeginGroup(menuRect, string.Empty);
        DrawBackground(commonGUI.mainScreenAreaRect, true);
        DrawInventoryGUI();
        GUI.backgroundColor = blueGUIColor;
        SFTools.Paint(gameOverGUI.gameOverFrameRect, string.Empty, bigFrameStyle);
        GUI.backgroundColor = Color.white;
        // Camera.pixelRect uses screen pixels with the origin at the bottom left, while GUI rects
        // here are relative to the top left of the group. So x adds menuRect.x and y is flipped.
        // With a screen height of 960, a frame at y 100 and 300 high, and menuRect.y 30, the
        // result is 960 - 100 - 300 - 30 = 530.
        Rect renderRect = new Rect(0f, 0f, gameOverGUI.gameOverRenderRect.width, gameOverGUI.gameOverRenderRect.height);
        renderRect.x = gameOverGUI.gameOverFrameRect.x + menuRect.x;
        renderRect.y = Screen.height - gameOverGUI.gameOverFrameRect.y - gameOverGUI.gameOverFrameRect.height - menuRect.y;
        charGUI.characterCamera.pixelRect = renderRect;
        charGUI.characterCamera.Render();
        // The corner mask is drawn after the camera render so it covers the render's corners.
        GUI.DrawTexture(gameOverGUI.charCornerMaskRect, charGUI.cornerMaskTexture, ScaleMode.StretchToFill);
        GUI.color = brightBlueGUIColor;
        SFTools.Paint(gameOverGUI.scoreBoxRect, string.Empty, bigFrameStyle);
        GUI.color = darkBlueGUIColor;
        // The title is drawn twice: first in dark blue through the drop-shadow rect, then in the
        // heading colour on top.
        SFTools.Paint(gameScoreTitleDropShadowRect, Localized.GAMEOVER_SCORE, largeTextCentered);
        GUI.color = headingColor;
        SFTools.Paint(gameOverGUI.gameScoreTitleRect, Localized.GAMEOVER_SCORE, largeTextCentered);
        GUI.color = Color.white;
        SFTools.Paint(gameOverGUI.gameScoreTallyRect, string.Empty, orangeBarStyle);
        // The orange bar and the score text share one rect, the text painted over the bar.
        SFTools.Paint(gameOverGUI.gameScoreTallyRect, shownCompundScore.ToString(), largeTextCentered);
        SFTools.Paint(gameOverGUI.spaceGemsCollectedRect, shownCollectedGems.ToString(), orangeBarStyle);
        GUI.DrawTexture(gameOverGUI.spaceGemIconRect, spaceGemIconStyle.normal.background, ScaleMode.StretchToFill);
        if (gemsDoubled) {
            GUI.DrawTexture(gameOverGUI.gemDoublerRect, gameOverGUI.gemDoublerTexture, ScaleMode.StretchToFill);
        }
        // The connect button appears only while the Facebook list is not in use. Its last argument
        // is true only when no popup is open, as on every button here.
        if (!HighScoreManager.Instance.IsUsingFacebook) {
            GUI.BeginGroup(gameOverGUI.facebookButtonRect, cleanButtonStyle);
            if (SFTools.Button(facebookButtonHolderRect, string.Empty, goldenButtonStyle, (drawPopup == null))) {
                SoundManager.Instance.PlaySound(commonGUI.standardClick, false, 1f, 128);
                SHFacebookManager.Instance.Login();
            }
            // The label text and icon layout change with the FacebookReward flag; each text has
            // its own icon rect array.
            if (GameDatabase.Instance.FacebookReward) {
                SFTools.IconLabel(gameOverGUI.facebookButtonHolderLabelRect, facebookConnectToText2, smallText, gameOverGUI.connectIconRects2, gameOverGUI.connectIcons);
            } else {
                SFTools.IconLabel(gameOverGUI.facebookButtonHolderLabelRect, facebookConnectToText1, smallText, gameOverGUI.connectIconRects1, gameOverGUI.connectIcons);
            }
            GUI.EndGroup();
        }
        HighScoreEntry[] highScoreEntries = HighScoreManager.Instance.Current;
        // The row rects are rebuilt only during repaint. Layout and input events use the rects
        // from the last rebuild.
        if (Event.current.type == EventType.Repaint) {
            ConstructGameOverHighScoreScrollViewRects(highScoreEntries.Length);
        }
        gameOverGUI.scrollPosition = gameOverScrollView.Begin(HighScoreGroupRect, gameOverGUI.scrollPosition, gameOverGUI.scrollGroupViewRect);
        int i = 0;
        // i walks the entries forward while k walks the row rects backward, so entry 0 uses the
        // last row. With 3 entries, entry 0 gets row 2 and entry 2 gets row 0. Rows are painted
        // only when the Draw call returns true.
        int k = highScoreEntries.Length - 1;
        while (i < highScoreEntries.Length) {
            Rect clipRect = gameOverGUI.scrollGroupRects[k];
            if (friendsScrollView.Draw(clipRect, gameOverGUI.scrollPosition, HighScoreGroupRect)) {
                HighScoreEntry highScoreEntry = highScoreEntries[i];
                // Row colours cycle by row index, so with 3 colours row 4 uses colour 1. An empty
                // palette falls back to dark blue, and the player's row always uses the player
                // colour.
                Color backgroundColor = highScoreColors.Length > 0 ? highScoreColors[k % highScoreColors.Length] : darkBlueGUIColor;
                GUI.backgroundColor = highScoreEntry.isPlayer ? highScorePlayerColor : backgroundColor;
                SFTools.Paint(clipRect, string.Empty, smallFrameStyle);
                SFTools.Paint(gameOverGUI.rankRects[k], highScoreEntry.rank.ToString(), smallText);
                SFTools.Paint(gameOverGUI.nameRects[k], highScoreEntry.name, smallTextAlignLeft);
                SFTools.Paint(gameOverGUI.scoreRects[k], highScoreEntry.score.ToString(), smallTextAlignRight);
                GUI.backgroundColor = Color.white;
                // The && stops before the button call for non-player rows, so only the player's
                // row gets the share button. UpdateGameOverHighScorePlacement moves fbButtonRect
                // to that row. Pressing it shows a waiting popup and posts a randomly chosen text
                // with the entry's score filled in.
                if (highScoreEntry.isPlayer && SFTools.Button(fbButtonRect, gameOverGUI.facebookButtonTexture, cleanButtonStyle, (drawPopup == null))) {
                    SoundManager.Instance.PlaySound(commonGUI.standardClick, false, 1f, 128);
                    ShowWaitingPopup(PopupWaitingText.PostingFacebook);
                    SHFacebookManager.Instance.PostLinkAndImage(facebookPosts[UnityEngine.Random.Range(0, facebookPosts.Length)].InsertSubStrings(new string[] {highScoreEntry.score.ToString(), "http://link.example/game"}), "http://www.game.example", Localized.SOCIAL_FACEBOOK_LINK1, "http://www.game.example/game_image.jpg", Localized.SOCIAL_FACEBOOK_LINK2);
                }
            }
            i++;
            k--;
        }
        gameOverScrollView.End();
        if (SFTools.Button(commonGUI.playButtonRect, string.Empty, playButtonStyle, (drawPopup == null))) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false, 1f, 128);
            // Setting tallyGemsCount before the state change lets the next screen count the gems.
            tallyGemsCount = true;
            GameManager.Instance.ChangeState(State.Briefing);
        }
        // The label is drawn twice, shadow colour first and then white on top, over the play
        // button.
        GUI.color = dropShadowColor;
        GUI.Label(playButtonTextDropShadowRect, Localized.SHARED_PLAY, largeTextCentered);
        GUI.color = Color.white;
        GUI.Label(commonGUI.playButtonRect, Localized.SHARED_PLAY, largeTextCentered);
        // The scan line and close button are drawn last so they cover the rest of the screen.
        DrawScanLine();
        DrawCloseButton(commonGUI.closeButtonRect);
        GUI.EndGroup();
    }

    private void GameOverUpdate()
    {
        // While tallying, gems shown run down toward zero, and each gem moved adds gemScoreValue
        // to the displayed score. With Score 1000, 10 gems collected, 4 still shown and a value of
        // 50, the score shows 1000 + 6 × 50 = 1300. The tally sound plays at most once per
        // pitchInterval, its pitch rising by 0.05 until it passes 10.
        if (tallyScoreCount) {
            if (shownCompundScore != GameManager.Instance.CompundScore) {
                if (Time.time > nextPitchShiftTime) {
                    nextPitchShiftTime = Time.time + pitchInterval;
                    if (tallyPitch < 10f) {
                        tallyPitch += 0.05f;
                    }
                    SoundManager.Instance.PlaySound(gameOverGUI.tallyUpAudioClip, false, tallyPitch, 128);
                }
                shownCollectedGems = SFTools.Tally(shownCollectedGems, 0, Time.deltaTime);
                shownCompundScore = GameManager.Instance.Score + (GameManager.Instance.CollectedSpaceGems - shownCollectedGems) * GameManager.gemScoreValue; 
            }
        } else if (!waitForPopup) {
            // With zero gems shown, neither doubling nor the tally starts, and only the scan line
            // updates.
            if (shownCollectedGems == 0) {
                ScanLineUpdate();
                return;
            }
            // The tally check comes first. Once tallyStartTime passes, the tally starts and the
            // doubling branch can't run again, so doubling only happens if its start time comes
            // earlier.
            if (Time.time > tallyStartTime) {
                tallyScoreCount = true;
            } else if (GameDatabase.Instance.DoubleGems && !gemsDoubled && Time.time > doubleGemsStartTime) {
                gemsDoubled = true;
                SoundManager.Instance.PlaySound(gameOverGUI.gemDoublingSound, false, 1f, 128);
                StartCoroutine(ScaleGemDoubleSign());
                // Doubling restores the full gem count that InitGameOverGUI halved, so the number
                // visibly jumps.
                shownCollectedGems = GameManager.Instance.CollectedSpaceGems;
            }
        }
        ScanLineUpdate();
    }

    /// <summary>
    /// Steps the doubler animation curve over one second of frame time, one step per frame.
    /// </summary>
    private IEnumerator ScaleGemDoubleSign()
    {
        gemDoublerAnimTime = 0f;
        do {
            gemDoublerScale = gameOverGUI.gemDoublerAnimCurve.Evaluate(gemDoublerAnimTime);
            gemDoublerHalfScale = gemDoublerScale * 0.5f;
            gemDoublerAnimTime += Time.deltaTime;
            // A scale of 0 keeps the original rect and a scale of 1 doubles it. x and y shift by
            // half the added width and height to keep the sign centred.
            gameOverGUI.gemDoublerRect = new Rect(gemDoublerOriginalRect.x - gemDoublerHalfScale * gemDoublerOriginalRect.width, gemDoublerOriginalRect.y - gemDoublerHalfScale * gemDoublerOriginalRect.height, gemDoublerOriginalRect.width * (gemDoublerScale + 1f), gemDoublerOriginalRect.height * (gemDoublerScale + 1f));
            yield return null;
        } while (gemDoublerAnimTime < 1f);
        // The last frame's curve value may not be zero, so the rect is set back to its exact
        // resting size.
        gameOverGUI.gemDoublerRect = gemDoublerOriginalRect;
    }

    public void InitGameOverGUI()
    {
        // The rating popup is queued only for players who have not rated, after more than 2 new
        // high scores or a Plus2K count above 3. Each time it is queued the counter goes up, and
        // after the third time AppRated is set so it stops appearing. waitForPopup holds the tally
        // meanwhile.
        if (!GameDatabase.Instance.AppRated) {
            if (GameDatabase.Instance.NewHighScoreCount > 2 || GameDatabase.Instance.Plus2K > 3) {
                waitingPopup = DrawRateMePopUp;
                framesToWait = 1;
                waitForPopup = true;
                GameDatabase.Instance.RatingPopupCount++;
                if (GameDatabase.Instance.RatingPopupCount > 2) {
                    GameDatabase.Instance.AppRated = true;
                }
            }
        }
        tallyStartTime = Time.time + gameOverGUI.tallyWaitTime;
        shownCompundScore = GameManager.Instance.Score;
        // With gem doubling on, the shown count starts at half, cast down, so 15 collected shows
        // 7. GameOverUpdate later sets it back to 15.
        shownCollectedGems = (int)(GameManager.Instance.CollectedSpaceGems * (GameDatabase.Instance.DoubleGems ? 0.5f : 1f));
        tallyPitch = startingPitch;
        doubleGemsStartTime = Time.time + gameOverGUI.doubleGemsWaitTime;
        gemsDoubled = false;
        tallyScoreCount = false;
        UpdateGameOverHighScorePlacement();
    }

    public void UpdateGameOverHighScorePlacement()
    {
        HighScoreEntry[] highScoreEntries = HighScoreManager.Instance.Current;
        // The player's entry is looked up with Array.IndexOf. If it is missing, row 0 is used.
        HighScoreEntry playerHighScore = HighScoreManager.Instance.GetPlayerHighScore(HighScoreManager.Instance.IsUsingFacebook);
        // Rects are built for at least 2 rows, even for a shorter list.
        ConstructGameOverHighScoreScrollViewRects(Mathf.Max(2, highScoreEntries.Length));
        int scrollId = Array.IndexOf(highScoreEntries, playerHighScore);
        if (scrollId == -1) {
           scrollId = 0;
        }
        // The row index is reversed the same way as in the draw loop, so the share buttons move to
        // the row where that entry is drawn. Each is inset by the Facebook icon's offset, or half
        // of it for the share button.
        Rect localRect = gameOverGUI.scrollGroupRects[highScoreEntries.Length - scrollId-1];
        fbButtonRect.y = localRect.y + gameOverGUI.shareScoreFBRect.y;
        twitterButtonRect.y = localRect.y + gameOverGUI.shareScoreFBRect.y;
        shareButtonRect.y = localRect.y + gameOverGUI.shareScoreFBRect.y * .5f;
        localRect = gameOverGUI.scrollGroupRects[scrollId];
        // The scroll is clamped between 0 and the content height minus the visible height; when
        // the content fits, maxScroll is 0. With content 500, visible 200 and a row at y 100 that
        // is 40 high, 500 - 100 - 40 = 360 is clamped to 300.
        float maxScroll = gameOverGUI.scrollGroupViewRect.height - HighScoreGroupRect.height;
        if (gameOverGUI.scrollGroupViewRect.height <= HighScoreGroupRect.height) {
            maxScroll = 0f;
        }
        gameOverGUI.scrollPosition.y = Mathf.Clamp(gameOverGUI.scrollGroupViewRect.height - localRect.y - localRect.height, 0f, maxScroll);
        // Snapping uses one row's width, and its height plus the spacing between rows.
        gameOverScrollView.SetSnapObjectDimensions(gameOverGUI.scrollGroupRects[0].width, gameOverGUI.scrollGroupRects[0].height + gameOverGUI.spacing);
    }

    private void ConstructGameOverHighScoreScrollViewRects(int count)
    {
        // Passes the game-over template rects to the shared builder, which overwrites the spacing,
        // the view rect and all four row rect arrays by reference.
        ConstructHighScoreScrollViewRects(count, HighScoreGroupRect, gameOverGUI.templateRect, ref gameOverGUI.spacing, ref gameOverGUI.scrollGroupViewRect, ref gameOverGUI.scrollGroupRects, ref gameOverGUI.rankRects, ref gameOverGUI.nameRects, ref gameOverGUI.scoreRects, gameOverGUI.templateRankRect, gameOverGUI.templateNameRect, gameOverGUI.templateScoreRect);
    }
}
