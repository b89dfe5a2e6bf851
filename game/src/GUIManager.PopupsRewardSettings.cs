/*
 * Draws the game's immediate-mode popups, runs the reward-crate unboxing sequence, animates a
 * scan-line overlay and scales the settings layout rects. Popups dismiss themselves by clearing
 * drawPopup, while the continue flow queues its follow-up popup in waitingPopup. For the crate,
 * SetupRewardGUI snapshots the box pieces once, InitBox resets them and picks a reward for each
 * new crate, and RewardClicked starts the UnBox coroutine. UnBox moves boxState from Boxed through
 * Unboxing to Unboxed, and the next tap then leaves the reward state. PopupUpdate and RewardUpdate
 * advance the per-frame timers, and SetupScanLine must run before ScanLineUpdate or DrawScanLine
 * use its rects and scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GUIManager : MonoBehaviour {

    /// <summary>
    /// Read-only view of boxState; in this file only UnBox and InitBox write it.
    /// </summary>
    public BoxState BoxState {
        get {
            return boxState;
        }
    }

    /// <summary>
    /// Counter and inventory-icon rects are scaled by 1.0f, and menu-relative rects by menuWidth.
    /// The box pieces' starting pose is recorded so InitBox can restore it after UnBox scatters
    /// them, so originalPosition and originalRotation must be at least as long as
    /// boxPieceTransform.
    /// </summary>
    void SetupRewardGUI() {
        SFTools.ScaleAndRoundToPixels(ref rewardGUI.gemCounterRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref rewardGUI.lifePodCounterRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref rewardGUI.tapRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref rewardGUI.rewardMessageTextRect, menuWidth);
        
        SFTools.ScaleAndRoundToPixels(ref rewardGUI.gemInventoryIconRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref rewardGUI.lifePodInventoryIconRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref rewardGUI.rewardMessageFieldRect, menuWidth);

        for(int i = 0; i < rewardGUI.boxPieceTransform.Length; i++){
            // World position and world euler angles are stored, matching how InitBox writes them
            // back.
            originalPosition[i] = rewardGUI.boxPieceTransform[i].position;
            originalRotation[i] = rewardGUI.boxPieceTransform[i].eulerAngles;
        }

        // Same starting scales that InitBox applies: the reward starts at rewardStartSize and the
        // highlight is hidden at zero.
        rewardGUI.rewardTransform.localScale = Vector3.one * rewardStartSize;
        rewardGUI.highlightTransform.localScale = Vector3.zero;

        // Full-screen rect that DrawRewardGUI uses as an invisible tap target.
        screenRect = new Rect(0, 0, Screen.width, Screen.height);

        // Caches the AnimationState of the price animation's clip, whose time RewardUpdate sets
        // directly each frame.
        highlightAnimationState = rewardGUI.priceAnimation[rewardGUI.priceAnimation.clip.name]; 
    }

    /// <summary>
    /// Confirmation for buying the pilot at index activeChar; the title inserts the character name,
    /// and the message inserts the name and its base price.
    /// </summary>
    void DrawBuyCharacterPopUp() {
        GUI.Label(popupGUI.popUpBGRect, "", darkenedBGStyle);
        GUI.BeginGroup(menuRect, "");
        GUI.Label(popupGUI.standardPopUpBoxRect, "", greenFrameStyle);
        GUI.Label(popupGUI.standardPopupTitleRect, Localized.POPUP_BUYPILOT_TITLE.InsertSubStrings(new string[]{CharacterManager.Instance.CharacterScripts[(Character)activeChar].characterName}), headingStyleCentered);
        GUI.Label(popupGUI.standardPopupMessageRect, Localized.POPUP_BUYPILOT_DESCRIPTION.InsertSubStrings(new string[]{CharacterManager.Instance.CharacterScripts[(Character)activeChar].characterName, priceManager.characterBasePrices[activeChar].ToString()}), smallText);
        
        // On yes, the pilot is unlocked, its base price is spent as gems and reported to
        // achievements as gems used, and the on-screen counter is refreshed.
        if (SFTools.Button(popupGUI.yesButtonRect, Localized.POPUP_YES, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            GameDatabase.Instance.UnlockCharacter((Character)activeChar);
            GameDatabase.Instance.SpendGems(priceManager.characterBasePrices[activeChar]);
            
            AchievementManager.Instance.HandleEvent(AchievementEventType.GemsUsed, priceManager.characterBasePrices[activeChar]);
            
            // Read after SpendGems so the displayed count already reflects the purchase.
            shownGemCount = GameDatabase.Instance.GemCount;
            
            Instance.ShowMessage(Localized.MESSAGE_JOINED.InsertSubStrings(new string[]{CharacterManager.Instance.CharacterScripts[(Character)activeChar].characterName}));
            
            AchievementManager.Instance.HandlePilotUnlockedAchievement((Character)activeChar);
            // Selects and switches to the new pilot before the button label and status textures
            // are rebuilt, so they show it as unlocked and active.
            GameManager.Instance.SelectCharacter((Character)activeChar);
            CharacterManager.Instance.ChangeCharacter((Character)activeChar);
            UpdateBuySelectButtonLabel();
            UpdateCharacterStatusTextures();
            
            drawPopup = null;
        }

        if (SFTools.Button(popupGUI.noButtonRect, Localized.POPUP_NO, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            drawPopup = null;
        }
        GUI.EndGroup();
    }

    void DrawShopNotAvailablePopUp() {
        GUI.Label(popupGUI.popUpBGRect, "", darkenedBGStyle);
        GUI.BeginGroup(menuRect, "");
        GUI.Label(popupGUI.standardPopUpBoxRect, "", greenFrameStyle);
        GUI.Label(popupGUI.standardPopupTitleRect, Localized.POPUP_STOREUNAVAILABLE_TITLE, headingStyleCentered);
        GUI.Label(popupGUI.standardPopupMessageRect, Localized.POPUP_STOREUNAVAILABLE_DESCRIPTION, smallText);

        if (SFTools.Button(popupGUI.okButtonRect, Localized.POPUP_OK, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            drawPopup = null;
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Shows a countdown only once the daily reward clock is synced with the server. Before that it
    /// shows a connecting message whose dots cycle through PopupUpdate, plus a single OK button.
    /// </summary>
    void DrawDailyCratePopUp() {
            SFTools.Paint(popupGUI.popUpBGRect, "", darkenedBGStyle);
            GUI.BeginGroup(menuRect);
            SFTools.Paint(popupGUI.imagePopUpRect, "", simpleFrameStyle);
            if (DailyRewardManager.Instance.TimeSyncedWithServer) {
                SFTools.Paint(popupGUI.dailyPopUpTitleRect, Localized.POPUP_NEXT_DAILY_CRATE, smallText);
                SFTools.Paint(popupGUI.dailyPopUpTimeRect, SFTools.TimeSpanToString(DailyRewardManager.Instance.TimeToNextDailyCrate), headingStyleCentered);
                GUI.DrawTexture(popupGUI.imageRect, popupGUI.popUpImage[1], ScaleMode.StretchToFill);
                
                if (SFTools.Button(popupGUI.yesButtonRect, Localized.POPUP_OK, greenButtonLargeTextStyle)) {
                    SoundManager.Instance.PlaySound(commonGUI.standardClick);
                    drawPopup = null;
                }
                
                // Sets the shop state to Shop before switching the game state to GemShop, then
                // closes the popup.
                if (SFTools.IconButton(popupGUI.noButtonRect, popupGUIBuyButtonText, blueButtonCenteredStyle, popupGUI.iconRects, popupGUI.icons)) {
                    SoundManager.Instance.PlaySound(commonGUI.standardClick);
                    instance.SetShopState(ShopState.Shop);
                    GameManager.Instance.ChangeState(State.GemShop);
                    drawPopup = null;
                }
            } else {
                SFTools.Paint(popupGUI.dailyPopUpTitleRect, Localized.POPUP_CONNECTING, smallText);
                // dotStringIndex advances every half second in PopupUpdate, animating the
                // connecting dots.
                SFTools.Paint(popupGUI.dailyPopUpTimeRect, dotStrings[dotStringIndex], headingStyleCentered);
                
                if (SFTools.Button(popupGUI.okButtonRect, Localized.POPUP_OK, greenButtonLargeTextStyle)) {
                    SoundManager.Instance.PlaySound(commonGUI.standardClick);
                    drawPopup = null;
                }
            }

            GUI.EndGroup();
    }

    /// <summary>
    /// Both buttons clear waitForPopup and push tallyStartTime tallyWaitTime seconds past now, so
    /// the game-over tally resumes after the popup. For example, a time of 20 and a wait of 1.5
    /// give 21.5.
    /// </summary>
    void DrawRateMePopUp() {
        GUI.Label(popupGUI.popUpBGRect, "", darkenedBGStyle);
        GUI.BeginGroup(menuRect, "");
        
        GUI.Label(popupGUI.standardPopUpBoxRect, "", greenFrameStyle);
        GUI.Label(popupGUI.standardPopupTitleRect, Localized.POPUP_RATEME_TITLE, smallText);
        GUI.Label(popupGUI.ratingMessageRect, Localized.POPUP_RATEME_TEXT, smallText);
        GUI.DrawTexture(popupGUI.ratingStarsRect, popupGUI.popUpImage[0], ScaleMode.StretchToFill);
        
        if (SFTools.Button(popupGUI.yesButtonRect, Localized.POPUP_NOT_NOW, greenButtonSmallTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            drawPopup = null;
            waitForPopup = false;
            // Each choice logs a "Rate popup" analytics event with the popup count and the
            // response.
            tallyStartTime = Time.time + gameOverGUI.tallyWaitTime;

            // Analytics
            Dictionary<string, string> Params = new Dictionary<string, string>();
            // Not now resets the NewHighScoreCount and Plus2K counters, while OK sets AppRated
            // instead.
            GameDatabase.Instance.NewHighScoreCount = 0;
            GameDatabase.Instance.Plus2K = 0;
            Params.Add("Count", GameDatabase.Instance.RatingPopupCount.ToString());
            Params.Add("Responce", "Not now");
            FlurryManager.LogEvent("Rate popup", Params);
        }

        // AppRated is set before RateAppManager.Rate is called.
        if (SFTools.Button(popupGUI.noButtonRect, Localized.POPUP_OK, greenButtonLargeTextStyle)) {
            GameDatabase.Instance.AppRated = true;
            RateAppManager.Rate();
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            drawPopup = null;
            waitForPopup = false;
            tallyStartTime = Time.time + gameOverGUI.tallyWaitTime;

            // Analytics
            Dictionary<string, string> Params = new Dictionary<string, string>();
            Params.Add("Count", GameDatabase.Instance.RatingPopupCount.ToString());
            Params.Add("Responce", "OK");
            FlurryManager.LogEvent("Rate popup", Params);
        }
        GUI.EndGroup();
    }
    
    /// <summary>
    /// The title text is rebuilt every half second by PopupUpdate; the close button clears
    /// drawPopup.
    /// </summary>
    public void DrawWatingPopup() {
        GUI.Label(popupGUI.popUpBGRect, "", darkenedBGStyle);
        GUI.BeginGroup(menuRect);
        
        GUI.Label(popupGUI.waitPopUpTitleRect, currentWaitingPopupText, headingStyleCentered);
        GUI.Label(popupGUI.waitPopUpTitleRect, currentWaitingPopupText, headingStyleCentered);
        
        if (SFTools.Button(commonGUI.closeButtonGFXRect, "", closeButtonStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            drawPopup = null;
        }

        DrawPopUpCloseButton( commonGUI.closeButtonRect);

        GUI.EndGroup();
    }
    
    /// <summary>
    /// Drawn inside its own group at popupRect, so the rects below are relative to that popup.
    /// </summary>
    public void DrawContinuePopUp() {
        GUI.BeginGroup(popupGUI.continuePopup.popupRect, "");
        DrawBackground(continueBackgroundRect, true);
            
        
        GUI.backgroundColor = lightGreyGUIColor;
        GUI.Label(popupGUI.continuePopup.lifepodCountBackgroundRect, "", blackBarStyle);
        GUI.backgroundColor = Color.white;
        GUI.DrawTexture(popupGUI.continuePopup.lifepodIconRect, popupGUI.continuePopup.lifepodIcon);
        GUI.Label(popupGUI.continuePopup.lifepodCountTextRect, GameDatabase.Instance.Lifepods.ToString(), smallText);

        GUI.DrawTexture(popupGUI.continuePopup.lifepodIconRect, popupGUI.continuePopup.lifepodIcon);

        if (SFTools.Button(popupGUI.continuePopup.buttonRect, "", playButtonStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            // Shortfall between the continue price and owned lifepods; zero or negative means the
            // player can pay.
            lifepodsShort = GameManager.Instance.ContinuePrice - GameDatabase.Instance.Lifepods;
            
            // A shortfall of 25 or less picks the 25 pack, anything larger picks 55. For example,
            // price 10 with 4 owned gives 6, so 25; price 40 with 5 owned gives 35, so 55.
            buyAmount = lifepodsShort < 26 ? 25 : 55;
            
            // When short, the need-lifepods popup goes into waitingPopup instead of drawPopup.
            // Otherwise the popup closes and a lifepod is used.
            if (lifepodsShort > 0) {
                waitingPopup = new DrawPopup(DrawNeedLifepodsPopup);
            }
            else {
                drawPopup = null;
                GameManager.Instance.UseLifepod();
            }
        }

        //Special drop shadow stamp (lifepod icon scales)
        
        GUI.color = dropShadowColor;
        // The price is drawn twice, first in dropShadowColor at the shadow rect and then in white
        // on top.
        GUI.Label(lifePodCountDropShadowRect, GameManager.Instance.ContinuePrice.ToString(), largeTextCentered);
        GUI.color = Color.white;
        GUI.Label(popupGUI.continuePopup.buttonTextRect, GameManager.Instance.ContinuePrice.ToString(), largeTextCentered);
        
        // lifepodAnimTime runs from 0 to 1 at 1/lifepodIconScaleDuration per second, and the curve
        // value scales the icon. The x offset of half the scaled width keeps it centred on the
        // original rect's x; for example, x 100, width 40 and scale 1.2 give x 76 and width 48.
        if (lifepodAnimTime < 1.0f) {
            lifepodIconScale = popupGUI.continuePopup.lifepodAnimCurve.Evaluate(lifepodAnimTime);
            buttonLifepodIconHalfScale = lifepodIconScale * 0.5f;
            lifepodAnimTime += Time.deltaTime / lifepodIconScaleDuration;
            popupGUI.continuePopup.buttonLifepodIconRect = new Rect(
                buttonLifepodIconOriginalRect.x - (buttonLifepodIconOriginalRect.width * buttonLifepodIconHalfScale),
                buttonLifepodIconOriginalRect.y - (buttonLifepodIconOriginalRect.width * buttonLifepodIconHalfScale),
                buttonLifepodIconOriginalRect.width * lifepodIconScale,
                buttonLifepodIconOriginalRect.height * lifepodIconScale);
        }   else {
            // At the end of the cycle the time wraps to 0 and the centred rect is shown for that
            // frame, so the pulse loops.
            lifepodAnimTime = 0.0f;                            
            popupGUI.continuePopup.buttonLifepodIconRect = buttonLifepodCenteredRect;
        }
        GUI.DrawTexture(popupGUI.continuePopup.buttonLifepodIconRect, popupGUI.continuePopup.lifepodIcon);

        GUI.color = popupGUI.continuePopup.countDownBarBackgroundColor;
        GUI.DrawTexture(popupGUI.continuePopup.countDownBarBackgroundRect, popupGUI.continuePopup.WhiteTexture); 

        GUI.color = popupGUI.continuePopup.countDownBarColor;        
        // The bar's width is recomputed in PopupUpdate from the continue countdown.
        GUI.DrawTexture(countDownBarRect, popupGUI.continuePopup.WhiteTexture);
        GUI.color = Color.white;
        
        GUI.Label(popupGUI.continuePopup.countDownBarRect, Localized.POPUP_CONTINUE, loadingBarFrameStyle);
        
        // Drawn last, so the scan line sits on top of the popup contents.
        DrawScanLine();

        GUI.EndGroup();
    }
    
    /// <summary>
    /// The message inserts the shortfall and the pack size chosen in DrawContinuePopUp. Yes clears
    /// both popups, shows the store-connecting wait and starts the matching purchase to return to
    /// Continue; No ends the game.
    /// </summary>
    void DrawNeedLifepodsPopup() {
        GUI.Label(popupGUI.popUpBGRect, "", darkenedBGStyle);
        GUI.BeginGroup(menuRect, "");
        
        GUI.Label(popupGUI.needPopUpRect, "", greenFrameStyle);
        GUI.Label(popupGUI.needLifePodsPopUpTitleRect, Localized.POPUP_LIFEPODSNEEDED_TITLE, largeTextCentered);
        GUI.Label(popupGUI.dailyPopUpTimeRect, Localized.POPUP_LIFEPODSNEEDED_DESCRIPTION.InsertSubStrings(new string[] { lifepodsShort.ToString(), buyAmount.ToString()  }), smallText);
        GUI.DrawTexture(popupGUI.imageRect, popupGUI.popUpImage[5], ScaleMode.StretchToFill);
        
        if (SFTools.Button(popupGUI.yesButtonRect, Localized.POPUP_YES, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            waitingPopup = null;
            drawPopup = null;
            ShowWaitingPopup(PopupWaitingText.ConnectingStore);

            // buyAmount is only ever 25 or 55 as set in DrawContinuePopUp, so the else branch buys
            // the medium pack.
            if (buyAmount == 25) {
                IAPManager.Instance.Buy(ProductID.US_NG_SH_LifePodsSmall_01, State.Continue);
            } else {
                IAPManager.Instance.Buy(ProductID.US_NG_SH_LifePodsMedium_01, State.Continue);
            }
            // Marks the lifepod purchase on GameManager after starting the IAP request.
            GameManager.Instance.boughtLifePods = true;
        }
        
        if (SFTools.Button(popupGUI.noButtonRect, Localized.POPUP_NO, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            drawPopup = null;
            GameManager.Instance.EndGame(); 
        }
        
        GUI.EndGroup();
    }
    
    
    public void DrawErrorFBConnect() {
        GUI.Label(popupGUI.popUpBGRect, "", darkenedBGStyle);
        GUI.BeginGroup(menuRect, "");
        
        GUI.Label(popupGUI.imagePopUpRect, "", greenFrameStyle);
        GUI.Label(popupGUI.dailyPopUpTitleRect, Localized.POPUP_FB_UNAVAILABLE_TITLE, smallText);
        GUI.Label(popupGUI.dailyPopUpTimeRect, Localized.POPUP_FB_UNAVAILABLE_DESCRIPTION, smallText);
        GUI.DrawTexture(popupGUI.imageRect, popupGUI.popUpImage[4], ScaleMode.StretchToFill);
        
        if (SFTools.Button(popupGUI.okButtonRect, Localized.POPUP_OK, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick);
            drawPopup = null;
        }
        
        GUI.EndGroup();
    }

    /// <summary>
    /// Every half second of RealTime the dot index steps through 0, 1 and 2, so dotStrings needs at
    /// least three entries. The waiting text is then rebuilt as the current waiting message, a
    /// newline and the dots.
    /// </summary>
    public void PopupUpdate() {
        if (RealTime.Instance.time > nextStringTime) {
            nextStringTime = RealTime.Instance.time + 0.5f;
            dotStringIndex = (dotStringIndex + 1) % 3;
            currentWaitingPopupText = (string)waitingPopupTexts[waitingStringsIndex] + "\n" + dotStrings[dotStringIndex];
        }
        // The bar shrinks as ContinueCountDown rises toward 1; for example, a background width of
        // 200 and a countdown of 0.25 give 150.
        countDownBarRect.width = popupGUI.continuePopup.countDownBarBackgroundRect.width * (1.0f - GameManager.Instance.ContinueCountDown);
        ScanLineUpdate();
    }

    #region Reward methods

    /// <summary>
    /// The gem and lifepod counters are drawn outside the menu group. Inside it, one invisible
    /// full-screen button forwards any tap to RewardClicked, and the message field appears only
    /// after unboxing finishes.
    /// </summary>
    void DrawRewardGUI() {
        GUI.Label(rewardGUI.gemCounterRect, shownGemCount.ToString(), inventoryBarStyle);
        GUI.DrawTexture(rewardGUI.gemInventoryIconRect, spaceGemIconStyle.normal.background);
        GUI.Label(rewardGUI.lifePodCounterRect, shownLifepodsCount.ToString(), inventoryBarStyle);
        GUI.DrawTexture(rewardGUI.lifePodInventoryIconRect, lifePodIconStyle.normal.background);
        
        GUI.BeginGroup(menuRect, "", cleanButtonStyle);
        if (GUI.Button(screenRect, "", cleanButtonStyle)) {
            RewardClicked();
        }

        if (BoxState == BoxState.Unboxed) {
            GUI.BeginGroup(rewardGUI.rewardMessageFieldRect, "", simpleFrameStyle);
            GUI.color = tapTextColor;
            GUI.Label(rewardGUI.tapRect, tapString, smallText);
            GUI.color = Color.white;
            GUI.Label(rewardGUI.rewardMessageTextRect, rewardString, largeTextCentered);
            GUI.EndGroup();
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Taps are ignored outside State.Reward. Unboxing has no case, so taps during the animation
    /// neither restart nor skip it.
    /// </summary>
    public void RewardClicked() {
        if (GameManager.Instance.CurrentState != State.Reward) {
            return;
        }
        
        switch (BoxState) {
            case BoxState.Boxed:
            {
                StartCoroutine(UnBox());
            }
            break;
            case BoxState.Unboxed:
            {
                // Crate source is checked before the high-score flag: Daily goes to MainMenu and
                // Shop to GemShop, and only other crates go to HighScore or GameOver. Only the
                // daily and shop branches log analytics.
                if (GameManager.Instance.CollectingCrateFrom == SpaceCrate.Daily) {
                    GameManager.Instance.ChangeState(State.MainMenu);
                                        
                    // Analytics
                    Dictionary<string, string> Params = new Dictionary<string, string>();
                    Params.Add("From", "Daily");
                    FlurryManager.LogEvent("Crate", Params);
                }
                else if(GameManager.Instance.CollectingCrateFrom == SpaceCrate.Shop) {
                    GameManager.Instance.ChangeState(State.GemShop);

                    // Analytics
                    Dictionary<string, string> Params = new Dictionary<string, string>();
                    Params.Add("From", "Shop");
                    FlurryManager.LogEvent("Crate", Params);
                }
                else if (GameManager.Instance.NewHighScore) {
                    GameManager.Instance.ChangeState(State.HighScore);
                }
                else {
                    GameManager.Instance.ChangeState(State.GameOver);
                }
                // Hides the comic frame and clears the crate source so the next crate starts from
                // a clean state.
                RewardManager.Instance.ShowComicFrame(false);
                GameManager.Instance.ResetCollectingCrateFrom();
            }
            break;
        }
    }
    
    /// <summary>
    /// Spins the box at 360/8 = 45 degrees per real-time second, one turn per 8 seconds.
    /// </summary>
    private void RewardUpdate(){

        rewardGUI.boxRootTransform.Rotate(0.0f, RealTime.Instance.deltaTime * (360.0f / 8.0f), 0.0f);
        
        TapTextColorUpdate();
        
        // The highlight animation is driven by absolute real time rather than by playback.
        highlightAnimationState.time = RealTime.Instance.time;
    }

    /// <summary>
    /// First phase: the box spins by the curve value times 25 degrees per frame while time advances
    /// at 1.25 per second, lasting about 0.8 seconds of real time.
    /// </summary>
    public IEnumerator UnBox() {
        boxState = BoxState.Unboxing;
        float time = 0.0f;
        
        SoundManager.Instance.PlaySound(rewardGUI.unboxingSound);

        while (time < 1.0f) {
            rewardGUI.boxRootTransform.Rotate(Vector3.up * rewardGUI.boxAnimCurve.Evaluate(time) * 25.0f);
            time += RealTime.Instance.deltaTime * 1.25f;

            yield return null;
        }

        // Each piece gets up to ten degrees of random tilt on x and y, added to its local angles
        // but applied as a world rotation.
        for(int i = 0; i < rewardGUI.boxPieceTransform.Length; i++){
            Quaternion startRotation = new Quaternion();
            startRotation.eulerAngles = rewardGUI.boxPieceTransform[i].localRotation.eulerAngles + new Vector3(Random.Range(-10.0f, 10.0f), Random.Range(-10.0f, 10.0f), 0);
            rewardGUI.boxPieceTransform[i].rotation = startRotation;
        }
        
        time = 0.0f;
        
        // Second phase, about 0.67 seconds: pieces step forward by a growing amount each frame and
        // slerp toward endPoint. Meanwhile the reward and highlight scale up along their curves.
        while (time < 1.0f) {
            for(int i = 0; i < rewardGUI.boxPieceTransform.Length; i++){
                rewardGUI.boxPieceTransform[i].Translate(Vector3.forward * (time / 2.5f));
                Quaternion rotation = Quaternion.LookRotation(rewardGUI.endPoint.position - rewardGUI.boxPieceTransform[i].position);
                rewardGUI.boxPieceTransform[i].rotation = Quaternion.Slerp(rewardGUI.boxPieceTransform[i].rotation, rotation, RealTime.Instance.deltaTime);
            }
            
            rewardGUI.rewardTransform.localScale = Vector3.one * rewardGUI.rewardAnimCurve.Evaluate(time);
            rewardGUI.highlightTransform.localScale = Vector3.one * rewardGUI.hightlightAnim.Evaluate(time) * rewardGUI.highlightSize;
            
            time += RealTime.Instance.deltaTime * 1.5f;
            yield return null;
        }
        
        // Sets the highlight to the curve's end value, since the loop exits before time lands
        // exactly on 1.
        rewardGUI.highlightTransform.localScale = Vector3.one * rewardGUI.hightlightAnim.Evaluate(1.0f) * rewardGUI.highlightSize;
        
        int j = 0;
        while(j < rewardGUI.boxPieceTransform.Length){
            // Pieces are parked at awayPoint until InitBox restores their recorded pose.
            rewardGUI.boxPieceTransform[j].position = awayPoint;
            j++;
        }
        
        rewardItem.ShowRewardMessage();
        
        tapString = Localized.REWARD_TAPCONTINUE;
        rewardString = rewardItem.Description;
        
        boxState = BoxState.Unboxed;
        
        // The tally flags are raised only after unboxing, so the counters start counting once the
        // reward is shown.
        tallyGemsCount = true;
        tallyLifepodsCount = true;
    }

    /// <summary>
    /// Prepares a new crate. It stops tallies, selects a reward and applies its mesh and material,
    /// resets the texts, restores the pieces, sets Boxed and resets the scales and tap-text colour.
    /// </summary>
    public void InitBox() {

        tallyGemsCount = false;
        tallyLifepodsCount = false;

        // Select a reward
        rewardItem = RewardManager.Instance.SelectReward();
        rewardGUI.rewardMeshFilter.mesh = rewardItem.mesh;
        rewardGUI.rewardMeshFilter.renderer.material = rewardItem.material;
        
        // Reset text
        tapString = Localized.REWARD_TAPOPEN;
        rewardString = "";

        // Reset box pieces
        for (int i = 0; i < rewardGUI.boxPieceTransform.Length; i++) {
            rewardGUI.boxPieceTransform[i].position = originalPosition[i];
            rewardGUI.boxPieceTransform[i].eulerAngles = originalRotation[i];
        }
        boxState = BoxState.Boxed;

        rewardGUI.rewardTransform.localScale = Vector3.one * rewardStartSize;
        rewardGUI.highlightTransform.localScale = Vector3.zero;
        
        tapTextColor = rewardGUI.tapTextColor1;
        tapTextState = true;
    }
    #endregion
    
    #region ScanLine Methods
    
    /// <summary>
    /// The scan line is 10% of the screen width tall; for example, Screen.width 800 with a rect
    /// height of 300 gives a line height of 80 and a scale of about 0.267.
    /// </summary>
    void SetupScanLine(Rect rect, Texture2D maskTexture) {

        scanLineMask = maskTexture;
        float scanLineHeight = Screen.width * 0.1f;

        scanLineRect = new Rect(rect.x, rect.y, rect.width, scanLineHeight);
        scanLineBaseRect = new Rect(rect.x, rect.y, rect.width, rect.height);

        float invScaleX = scanLineBaseRect.width / scanLineMask.width;
        float invScaleY = scanLineBaseRect.height / scanLineMask.height;
        
        scanLineScale = scanLineRect.height / scanLineBaseRect.height;
        oneMinusScale = 1.0f - scanLineScale;

        // _Borders packs the ratio of the rect size to the mask texture size, and each ratio minus
        // one.
        commonGUI.scanLineMaterial.SetVector("_Borders", new Vector4(invScaleX, invScaleY, invScaleX - 1.0f, invScaleY - 1.0f));
        commonGUI.scanLineMaterial.SetFloat("_Progress", 0.0f);
        commonGUI.scanLineMaterial.SetFloat("_Scale", scanLineScale);
    }
    
    void DrawScanLine() {
        Graphics.DrawTexture(scanLineRect, scanLineMask, commonGUI.scanLineMaterial);
    }
    
    void ScanLineUpdate() {
        
        // Time decreases and wraps within 0 to 1 at scanLineSpeed per real second.
        scanLineTime = Mathf.Repeat(scanLineTime - commonGUI.scanLineSpeed * RealTime.Instance.deltaTime, 1.0f);
        // Maps time to a progress from -scale to 1+scale so the line can slide fully past both
        // edges; with scale 0.25, time 0 gives -0.25 and time 1 gives 1.25. Progress 1 puts the
        // line at the top and 0 at the bottom, and falling progress moves it downward.
        scanLineProgress = scanLineTime * (1 + 2 * scanLineScale) - scanLineScale;
        scanLineRect.y = scanLineBaseRect.y + (scanLineBaseRect.height - scanLineRect.height) * (1 - scanLineProgress);
        
        // The shader receives progress scaled by one minus the line's scale.
        commonGUI.scanLineMaterial.SetFloat("_Progress", scanLineProgress * oneMinusScale);
    }
    #endregion
    
    
    #region Settings methods
    
    /// <summary>
    /// Each icon rect is taken at 0.7 of its button after that button is scaled, so the order
    /// matters. settingsTextRect, settingsItemFrameRect and settingsIconRect must be at least as
    /// long as settingsButtonRect.
    /// </summary>
    void SetupSettingsGUI() {
        for (int i = 0; i < settingsGUI.settingsButtonRect.Length; i++) {
            SFTools.ScaleAndRoundToPixels(ref settingsGUI.settingsButtonRect[i], menuWidth);
            settingsIconRect[i] = SFTools.GetButtonIcon(settingsGUI.settingsButtonRect[i], 0.7f);
            SFTools.ScaleAndRoundToPixels(ref settingsGUI.settingsTextRect[i], menuWidth);
            SFTools.ScaleAndRoundToPixels(ref settingsGUI.settingsItemFrameRect[i], menuWidth);
        }
        SFTools.ScaleAndRoundToPixels(ref settingsGUI.gemDoublerCheckmarkRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref settingsGUI.versionNoRect, menuWidth);
        // Only the first title icon rect is scaled here.
        SFTools.ScaleAndRoundToPixels(ref settingsGUI.settingTitleIconRect[0], menuWidth);
    }
    #endregion
}
