/*
 * Draws the main menu and the pause screen with Unity's immediate-mode GUI, shows queued messages,
 * slides the mission lines in and draws modal popups. The Setup methods scale and position rects
 * once, and the Draw methods run on every GUI event. The shared drawPopup delegate acts as the
 * modal layer: while anything is attached, the menu and pause buttons are drawn but disabled, and
 * each popup closes by setting it to null. Messages pass through a queue: ShowMessage enqueues,
 * MessageUpdate starts one Show coroutine at a time, and Show clears showingMessage when it ends.
 * The mission slide coroutines share the showingMissions flag, which HideMissions can clear early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GUIManager : MonoBehaviour
{

    /// <summary>
    /// Each button passes drawPopup == null as its enabled flag, so any attached popup makes the
    /// whole menu inert. Buttons have empty labels, and their icons are drawn right after them so
    /// the icons sit on top. The exclamation marks are drawn after all the buttons so they overlay
    /// them.
    /// </summary>
    private void DrawMainMenuGUI() {
        if (SFTools.Button(mainMenuGUI.mainMenuButtonRect[0], string.Empty, blueButtonStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            GameManager.Instance.ChangeState(State.Settings);
        }
        GUI.DrawTexture(mainMenuButtonIconRect[0], mainMenuGUI.mainMenuButtonTexture[0]);
        if (SFTools.Button(mainMenuGUI.mainMenuButtonRect[1], string.Empty, blueButtonStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            GameManager.Instance.ChangeState(State.Comic);
        }
        GUI.DrawTexture(mainMenuButtonIconRect[1], mainMenuGUI.mainMenuButtonTexture[1]);
        if (ComicManager.Instance.Unread) {
            GUI.DrawTexture(mainMenuGUI.mainMenuExclamationRect[0], commonGUI.exclamationTexture);
        }
        if (SFTools.Button(mainMenuGUI.mainMenuButtonRect[3], string.Empty, blueButtonStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            // Hands the address to the platform, which opens it outside the game.
            Application.OpenURL("https://www.facebook.com/spaceheadsgame");
        }
        GUI.DrawTexture(mainMenuButtonIconRect[3], mainMenuGUI.mainMenuButtonTexture[3]);
        if (SFTools.Button(mainMenuGUI.mainMenuButtonRect[10], string.Empty, blueButtonStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            // When the player is not signed in, the press only starts authentication, and the
            // achievements appear on a later press.
            if (SocialPlatformManager.Instance.isAuthenticated) {
                SocialPlatformManager.Instance.ShowAchievements();
            } else {
                SocialPlatformManager.Instance.Authenticate();
            }
        }
        GUI.DrawTexture(mainMenuButtonIconRect[10], mainMenuGUI.mainMenuButtonTexture[10]);
        if (SFTools.Button(mainMenuGUI.mainMenuButtonRect[6], string.Empty, blueButtonStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            // When no crate is ready, the info popup is attached with +=, which also disables
            // every menu button until it closes.
            if (DailyRewardManager.Instance.DailyCrateAvailable) {
                DailyRewardManager.Instance.CollectDailyCrate();
            } else {
                drawPopup += DrawDailyCratePopUp;
            }
        }
        // GUI.color is global state, so the inactive tint must be reset to white right after the
        // icon, or every later draw would inherit it.
        if (!DailyRewardManager.Instance.DailyCrateAvailable) {
            GUI.color = inactiveButtonColor;
        }
        GUI.DrawTexture(mainMenuButtonIconRect[6], mainMenuGUI.mainMenuButtonTexture[6]);
        GUI.color = Color.white;

        if (SFTools.Button(mainMenuGUI.mainMenuButtonRect[8], string.Empty, blueButtonStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            // The shop tab is set before the state change so that GemShop opens on the Upgrades
            // tab. The Shop button below does the same with ShopState.Shop.
            SetShopState(ShopState.Upgrades);
            GameManager.Instance.ChangeState(State.GemShop);
        }
        GUI.DrawTexture(mainMenuButtonIconRect[8], mainMenuGUI.mainMenuButtonTexture[8]);
        
        if (SFTools.Button(mainMenuGUI.mainMenuButtonRect[9], string.Empty, blueButtonStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            GameManager.Instance.ChangeState(State.Friends);
            // Copies the tracker's entry into the database's exclamation array at the same index
            // when the Friends screen is opened.
            GameDatabase.Instance.Exclamations[2] = ExclamationTracker.Exclamation[2];
        }
        GUI.DrawTexture(mainMenuButtonIconRect[9], mainMenuGUI.mainMenuButtonTexture[9]);
        
        if (SFTools.Button(mainMenuGUI.mainMenuButtonRect[7], string.Empty, greenButtonLargeTextStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            SetShopState(ShopState.Shop);
            GameManager.Instance.ChangeState(State.GemShop);
        }
        // Drop shadow: the text is painted first in dropShadowColor in an offset rect, then the
        // colour is reset and the real label is drawn over it.
        GUI.color = dropShadowColor;
        SFTools.Paint(shopButtonTextDropShadowRect, shopText, largeTextCentered);
        GUI.color = Color.white;
        SFTools.IconLabel(mainMenuGUI.mainMenuButtonRect[7], shopText
            , largeTextCentered
            , mainMenuGUI.shopIconRect
            , mainMenuGUI.shopIcon
        );
        
        if (DailyRewardManager.Instance.DailyCrateAvailable) {
            GUI.DrawTexture(mainMenuGUI.mainMenuExclamationRect[1], commonGUI.exclamationTexture);
        }
        if (GameDatabase.Instance.ShowExclamationMark(ExclamationMark.MainMenuUpgradesButton)) {
            GUI.DrawTexture(mainMenuGUI.mainMenuExclamationRect[2], commonGUI.exclamationTexture);
        }
        if (GameDatabase.Instance.ShowExclamationMark(ExclamationMark.MainMenuShopButton)) {
            GUI.DrawTexture(mainMenuGUI.mainMenuExclamationRect[3], commonGUI.exclamationTexture);
        }
        if (GameDatabase.Instance.ShowExclamationMark(ExclamationMark.MainMenuFriendsButton)) {
            GUI.DrawTexture(mainMenuGUI.mainMenuExclamationRect[4], commonGUI.exclamationTexture);
        }
        if (SFTools.Button(mainMenuGUI.pilotButtonRect, string.Empty, cleanButtonStyle, drawPopup == null)) {
            GameManager.Instance.ChangeState(State.Shop);
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
        }
        if (SFTools.Button(mainMenuGUI.playButtonRect, string.Empty, cleanButtonStyle, drawPopup == null)) {
            GameManager.Instance.ChangeState(State.Briefing);
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
        }
        // Compared every time this method runs. For example, if SetTimeForCredits ran at Time.time
        // 100 with secondsUntilCredits 30, the menu switches to credits on the first call after
        // 130 unless the deadline is pushed again.
        if ( Time.time > creditStartTime ) {
            GameManager.Instance.ChangeState(State.Credits);
        }

    }

    public void SetTimeForCredits() {
        // Pushes the credits deadline forward from the current Time.time, so calling this again
        // restarts the idle countdown.
        creditStartTime = Time.time + mainMenuGUI.secondsUntilCredits;
    }

    public static GUIManager Instance {
        get{
            // Set in Awake, so it is null until this component has awoken, and the last GUIManager
            // to wake replaces any earlier one.
            return instance;
        }
    }

    void Awake() {
        instance = this;
    }

    #region Message GUI

    /// <summary>
    /// Scales the message rects at factor 1.0 rather than menuWidth and centres the message
    /// horizontally. It pins the reward box to the message's bottom-right corner, keeps the gem
    /// icon at its original offset from that box, and parks the message above the screen and the
    /// mission lines off the left edge.
    /// </summary>
    private void SetupMessageGUI() {
        messageStyle = gameSkin.GetStyle("Message");
        // The skin's style is copied so that the alignment and padding changes below do not alter
        // the shared "BlackBar" style.
        messageGUI.blackBarStyle = new GUIStyle(gameSkin.GetStyle("BlackBar"));
        messageGUI.blackBarStyle.alignment = TextAnchor.MiddleRight;

        // Size and position of the message
        SFTools.ScaleAndRoundToPixels(ref messageGUI.messageRect, 1.0f);   // scale this larger or smaller if you are adjusting for clipUI or readNotification
        messageGUI.messageRect.x = (Screen.width - messageGUI.messageRect.width) * 0.5f;
        SFTools.ScaleAndRoundToPixels(ref messageGUI.messagePortraitRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref messageGUI.messageRewardRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref messageGUI.messageGemIconRect, 1.0f);
        // The icon's offset from the reward box must be captured before the box moves. For
        // example, an icon 10 px right of the box stays 10 px right of it after the box is pinned
        // to the corner.
        float messageGemIconXOffset = messageGUI.messageGemIconRect.x - messageGUI.messageRewardRect.x;
        float messageGemIconYOffset = messageGUI.messageGemIconRect.y - messageGUI.messageRewardRect.y;
        // These coordinates are relative to messageRect because DrawMessageGUI draws them inside
        // BeginGroup on that rect.
        messageGUI.messageRewardRect.x = messageGUI.messageRect.width - messageGUI.messageRewardRect.width;
        messageGUI.messageRewardRect.y = messageGUI.messageRect.height - messageGUI.messageRewardRect.height;
        messageGUI.messageGemIconRect.x = messageGUI.messageRewardRect.x + messageGemIconXOffset;
        messageGUI.messageGemIconRect.y = messageGUI.messageRewardRect.y + messageGemIconYOffset;

        // The designed y becomes the resting position, and minus the height puts the whole message
        // just above the top edge.
        onScreenY = messageGUI.messageRect.y;
        offScreenY = -messageGUI.messageRect.height;

        messageGUI.messageRect.y = offScreenY;

        // The count is fixed at 3, so missionTextRect and both X arrays need at least three
        // entries.
        for (int i = 0; i < 3; ++i) {
            missionsOnScreenX[i] = inGameGUI.missionTextRect[i].x;
            missionsOffScreenX[i] = -inGameGUI.missionTextRect[i].width;

            inGameGUI.missionTextRect[i].x = missionsOffScreenX[i];
        }

        // Reserves the gem icon's width plus 8 px on the left of the right-aligned reward text, so
        // long numbers stop before they reach the icon.
        messageGUI.blackBarStyle.padding.left = (int)(messageGUI.messageGemIconRect.xMax - messageGUI.messageGemIconRect.x) + 8;
    }


    void DrawMessageGUI() {
        // The method only draws and handles no input, so layout and input events are skipped.
        if (Event.current.type != EventType.Repaint) {
            return;
        }
        // BeginGroup clips to the message rect and makes the portrait, reward and icon rects
        // relative to it.
        GUI.BeginGroup(messageGUI.messageRect, currentMessage, messageStyle);
        if (currentImage != null) {
            GUI.DrawTexture(messageGUI.messagePortraitRect, currentImage);
        }
        // The reward row is hidden only at exactly zero, so negative amounts are still shown.
        if (currentAmount != 0) {
            SFTools.Paint(messageGUI.messageRewardRect, currentAmount.ToString(), messageGUI.blackBarStyle);
            GUI.DrawTexture(messageGUI.messageGemIconRect, spaceGemIconStyle.normal.background);
        }
        GUI.EndGroup();
    }


    public void MessageUpdate() {
        // Called each frame, this lets at most one message animate at a time, and the rest wait in
        // FIFO order.
        if (!showingMessage && messages.Count > 0) {
            showingMessage = true;
            StartCoroutine(Show(messages.Dequeue()));
        }
    }

    /// <summary>
    /// CurrentActive is stored as is and resolved to a portrait in Show, so it uses the active
    /// character at display time, not at queue time.
    /// </summary>
    public void ShowMessage(string message, int reward = 0, Character character = Character.CurrentActive, Texture2D image = null) {
        messages.Enqueue(new Message { text = message, kid = character, amount = reward, icon = image });
    }

    public IEnumerator Show(Message message) {

        currentMessage = message.text;
        currentAmount = message.amount;
        // An explicit image wins. Otherwise CurrentActive maps to ActiveChar, and any other
        // character is cast to its portrait index.
        currentImage = message.icon ?? commonGUI.characterPortraitsTexture[(message.kid == Character.CurrentActive?Instance.ActiveChar:(int)message.kid)];

        messageAnimationTime = 0.0f;

        SoundManager.Instance.PlaySound(commonGUI.messageSound, false);

        // Waits one frame before the slide starts, so the frame that started the coroutine adds no
        // time.
        yield return null;

        do {
            messageAnimationTime += RealTime.Instance.deltaTime;
            // The clamp makes the last step evaluate the curve at exactly its length and ends the
            // loop. For example, with length 2 and 0.5 s frames the times are 0.5, 1, 1.5 and 2,
            // which is four frames.
            if (messageAnimationTime > messageGUI.messageAnimationLength) {
                messageAnimationTime = messageGUI.messageAnimationLength;
            }

            // The curve turns elapsed time into a blend factor, and Mathf.Lerp clamps that factor
            // to 0..1 between the off-screen and on-screen y.
            messageGUI.messageRect.y = Mathf.Lerp(offScreenY, onScreenY, messageGUI.messageAnimation.Evaluate(messageAnimationTime));
            yield return null;
        } while (messageAnimationTime < messageGUI.messageAnimationLength);

        // The message stays where the curve left it. Clearing the flag lets MessageUpdate start
        // the next queued message, which overwrites the text and image.
        showingMessage = false;

    }

    #endregion



    public void ShowMissions() {
        StartCoroutine(ShowMissionsSequence());
    }

    public void HideMissions() {
        // Clearing the flag makes each running ShowMission jump to the end of its curve on its
        // next step.
        showingMissions = false;
    }

    public IEnumerator ShowMissionsSequence() {
        // Staggered start: after 0.5 s the three lines begin 0.05 s apart. WaitForSeconds follows
        // scaled time, so the sequence stalls while timeScale is 0.
        showingMissions = true;

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ShowMission(0,false));
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(ShowMission(1,false));
        yield return new WaitForSeconds(0.05f);
        // Only the last line clears showingMissions when it finishes. All three have the same
        // length and it starts last, so under the same deltas it ends last.
        StartCoroutine(ShowMission(2,true));
    }

    /// <summary>
    /// level indexes missionsAnimationTime, both X arrays and missionTextRect, so it must be 0 to
    /// 2. Time.deltaTime is scaled, so the slide pauses with timeScale.
    /// </summary>
    public IEnumerator ShowMission(int level, bool hideWhenFinished) {
        missionsAnimationTime[level] = 0.0f;

        do {
            missionsAnimationTime[level] += Time.deltaTime;
            // If showingMissions goes false mid-slide, time snaps to the full length, so the line
            // is placed at the curve's final value and the loop exits.
            if (missionsAnimationTime[level] > messageGUI.missionAnimationLength || !showingMissions) {
                missionsAnimationTime[level] = messageGUI.missionAnimationLength;
            }

            inGameGUI.missionTextRect[level].x = Mathf.Lerp(missionsOffScreenX[level], missionsOnScreenX[level], messageGUI.missionAnimation.Evaluate(missionsAnimationTime[level]));
            yield return null;
        } while (missionsAnimationTime[level] < messageGUI.missionAnimationLength);

        if (hideWhenFinished) {
            showingMissions = false;
        }
    }

    #region PauseGUI

    /// <summary>
    /// Stores the fighter's starting position as the base for PausedUpdate's bobbing. The mission
    /// loop is bounded by missionStatementRect, so the frame and checkmark arrays must be at least
    /// as long.
    /// </summary>
    private void SetupPausedGUI() {
        dockFighterInitPosition = commonGUI.dockFighterTransform.localPosition;
        SFTools.ScaleAndRoundToPixels(ref pauseGUI.bigFrameRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref pauseGUI.shipRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref pauseGUI.pauseSettingsRect, menuWidth);

        for (int i = 0; i < pauseGUI.missionStatementRect.Length; ++i) {
            SFTools.ScaleAndRoundToPixels(ref pauseGUI.missionFrameRect[i], menuWidth);
            SFTools.ScaleAndRoundToPixels(ref pauseGUI.missionCheckmarkRect[i], menuWidth);
            SFTools.ScaleAndRoundToPixels(ref pauseGUI.missionStatementRect[i], menuWidth);
        }


        pausedSettingsIconRect = SFTools.GetButtonIcon(pauseGUI.pauseSettingsRect, 0.7f);

        // Camera rect are in ingame GUI space
        pauseGUI.shipRect.x += menuRect.x;
        pauseGUI.shipRect.y = Screen.height - pauseGUI.shipRect.y - pauseGUI.shipRect.height - menuRect.y;
    }

    /// <summary>
    /// Draw order sets layering, so later calls appear on top: the frame and background first, then
    /// the inventory, the ship render, the missions, the buttons and finally the scan line.
    /// </summary>
    void DrawPausedGUI() {
        // Draw the frame before the contents
        DrawBackgroundFrame();

        GUI.BeginGroup(menuRect);

        // Full-height background
        DrawBackground(commonGUI.mainScreenAreaRect, true);

        DrawInventoryGUI();

        GUI.backgroundColor = blueGUIColor;
        SFTools.Paint(pauseGUI.bigFrameRect, string.Empty, bigFrameStyle);
        GUI.backgroundColor = Color.white;

        // The camera render happens only on Repaint, since OnGUI runs several times per frame. The
        // camera belongs to briefingGUI, so its height, field of view and viewport are set again
        // before each render.
        if (Event.current.type == EventType.Repaint) {
            Vector3 localPosition = briefingGUI.shipGUICamera.transform.localPosition;
            localPosition.y = 0.1f;
            briefingGUI.shipGUICamera.transform.localPosition = localPosition;
            briefingGUI.shipGUICamera.fieldOfView = 15f;
            briefingGUI.shipGUICamera.pixelRect = pauseGUI.shipRect;
            briefingGUI.shipGUICamera.Render();
        }

        // Draw the quests
        for (int i = 0; i < MissionsManager.Instance.CurrentMissions.Length; ++i) {

            GUI.backgroundColor = blueGUIColor;
            SFTools.Paint(pauseGUI.missionFrameRect[i], string.Empty, smallFrameStyle);
            GUI.backgroundColor = Color.white;

            GUI.DrawTexture(pauseGUI.missionCheckmarkRect[i],
                (MissionsManager.Instance.CurrentMissions[i].Completed
                    ? commonGUI.checkmarkOnTexture
                    : commonGUI.checkmarkOffTexture));

            string statement = MissionsManager.Instance.CurrentMissions[i].Description;

            // Remaining amount is Goal minus Progress, so Goal 10 with Progress 7 inserts "3". It
            // is omitted for completed missions or when the mission's hide flag is set.
            if (!MissionsManager.Instance.CurrentMissions[i].Completed && !MissionsManager.Instance.CurrentMissions[i].hideAmoundLeftOnPauseScreen) {
                statement += " " + Localized.MISSION_REMANING.InsertSubStrings(new string[] {
                    (
                        MissionsManager.Instance.CurrentMissions[i].Goal 
                        - MissionsManager.Instance.CurrentMissions[i].Progress
                    ).ToString()
                });
            }
            GUI.Label(pauseGUI.missionStatementRect[i], statement, smallTextAlignLeft);
        }

        if (SFTools.Button(pauseGUI.pauseSettingsRect, string.Empty, blueButtonStyle, drawPopup == null)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            // The off overlay below is drawn on the same icon rect whenever GameDatabase reports
            // sound disabled.
            SoundManager.Instance.ToggleSound();
        }

        GUI.DrawTexture(pausedSettingsIconRect, settingsGUI.settingsIconTexture[0]);
        if (!GameDatabase.Instance.Sound) {
            GUI.DrawTexture(pausedSettingsIconRect, settingsGUI.settingsButtonOffTexturew);
        }

        // Unlike the other buttons, this plain GUI.Button takes no drawPopup check, so it responds
        // whether or not a popup is attached.
        if (GUI.Button(commonGUI.playButtonRect, string.Empty, playButtonStyle)) {

            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            // Resuming goes through the Countdown state rather than straight back to play.
            GameManager.Instance.ChangeState(State.Countdown);
        }

        GUI.color = dropShadowColor;
        SFTools.Paint(playButtonTextDropShadowRect, Localized.PAUSE_RESUME, largeTextCentered);
        GUI.color = Color.white;
        SFTools.Paint(commonGUI.playButtonRect, Localized.PAUSE_RESUME, largeTextCentered);

        DrawScanLine();

        DrawCloseButton(commonGUI.closeButtonRect);

        GUI.EndGroup();
    }

    void PausedUpdate() {

        // Two phases wrap from 0 to 1 at different rates, 0.74 and 0.83 per second, so the
        // horizontal and vertical bob drift out of step. The reset happens on the frame after a
        // phase passes 1, so one evaluation can see a value slightly above 1, such as 0.99 + 0.02
        // = 1.01.
        realTime = RealTime.Instance.deltaTime;

        if (bobTime1 < 1.0f) {
            bobTime1 += realTime * 0.74f;
        } else {
            bobTime1 = 0.0f;
        }

        if (bobTime2 < 1.0f) {
            bobTime2 += realTime * 0.83f;
        } else {
            bobTime2 = 0.0f;
        }

        float x = bobbingCurve.Evaluate(bobTime1);
        float y = bobbingCurve.Evaluate(bobTime2);
        // The offset is always added to the stored start position, so the bobbing never drifts. x
        // drives both X and Z at 0.005, and y drives height at 0.2, so the motion is mostly
        // vertical.
        commonGUI.dockFighterTransform.localPosition = dockFighterInitPosition + new Vector3(x * 0.005f, y * 0.2f, x * 0.005f);

        ScanLineUpdate();
    }
    #endregion
    #region PopupGUI

    /// <summary>
    /// Menu popups scale by menuWidth, while the continue popup scales at 1.0 in screen space.
    /// popUpBGRect covers the whole screen for the darkened backdrop.
    /// </summary>
    private void SetupPopupGUI() {
        SFTools.ScaleAndRoundToPixels(ref popupGUI.standardPopUpBoxRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.imagePopUpRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.needPopUpRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.standardPopupTitleRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.standardPopupMessageRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.yesButtonRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.noButtonRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.okButtonRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.dailyPopUpTitleRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.waitPopUpTitleRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.dailyPopUpTimeRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.needPopUpTitleRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.needLifePodsPopUpTitleRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.ratingMessageRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.ratingStarsRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.imageRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.imageWideRect, menuWidth);
        // Continue popup
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.popupRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.lifepodCountBackgroundRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.lifepodCountTextRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.lifepodIconRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.buttonRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.buttonTextRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.buttonLifepodIconRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.continueTextRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.countDownBarRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.continuePopup.countDownBarBackgroundRect, 1.0f);
        SFTools.ScaleAndRoundToPixels(ref popupGUI.iconRects[0], menuWidth);
        popupGUI.popUpBGRect = new Rect(0f, 0f, Screen.width, Screen.height);

        // Rect is a struct, so the countdown bar starts as a full-width copy of its background and
        // can shrink without moving the background.
        countDownBarRect = popupGUI.continuePopup.countDownBarBackgroundRect;
        continueBackgroundRect = new Rect(0f, 0f, popupGUI.continuePopup.popupRect.width, popupGUI.continuePopup.popupRect.height);

        // set up time for scale to and from the lifepod holder
        buttonLifepodIconOriginalRect = popupGUI.continuePopup.buttonLifepodIconRect;
        // Moves the icon up and left by half its size, so the original x,y becomes its centre. For
        // example, (100, 50) at 40x20 becomes (80, 40).
        buttonLifepodCenteredRect = new Rect(
            buttonLifepodIconOriginalRect.x - buttonLifepodIconOriginalRect.width / 2,
            buttonLifepodIconOriginalRect.y - buttonLifepodIconOriginalRect.height / 2,
            buttonLifepodIconOriginalRect.width,
            buttonLifepodIconOriginalRect.height
        );
        // The icon's scale animation lasts exactly as long as the continue window.
        lifepodIconScaleDuration = GameManager.Instance.ContinueDuration;
    }

    public void ShowWaitingPopup(PopupWaitingText text) {
        // The enum value is used directly as the index of the waiting text. The popup is added
        // with +=, so it joins any popup already attached.
        waitingStringsIndex = (int)text;
        drawPopup += DrawWatingPopup;
    }

    /// <summary>
    /// The darkened label is drawn before BeginGroup so it covers the full screen, not just
    /// menuRect. "Yes" only switches the shop tab to Gems without a state change. Both buttons null
    /// the whole delegate, closing every attached popup.
    /// </summary>
    private void DrawNeedGemsInShopPopup() {
        GUI.Label(popupGUI.popUpBGRect, string.Empty, darkenedBGStyle);
        GUI.BeginGroup(menuRect, string.Empty);
        GUI.Label(popupGUI.standardPopUpBoxRect, string.Empty, greenFrameStyle);
        GUI.Label(popupGUI.standardPopupTitleRect, Localized.POPUP_GEMSNEEDED_TITLE, headingStyleCentered);
        GUI.Label(popupGUI.standardPopupMessageRect,
            Localized.POPUP_GEMSNEEDED_DESCRIPTION.InsertSubStrings(new string[] { gemsShort.ToString() })
            , smallText
        );
        if (SFTools.Button(popupGUI.yesButtonRect, Localized.POPUP_YES, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            SetShopState(ShopState.Gems);
            drawPopup = null;
        }
        if (SFTools.Button(popupGUI.noButtonRect, Localized.POPUP_NO, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            drawPopup = null;
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// "Yes" opens the GemShop state on the Gems tab and clears returnToShop. "No" goes through
    /// CancelNeedGemsPopup, which also removes the boosts that were being paid for.
    /// </summary>
    private void DrawNeedGemsPopup() {
        GUI.Label(popupGUI.popUpBGRect, string.Empty, darkenedBGStyle);
        GUI.BeginGroup(menuRect, string.Empty);
        GUI.Label(popupGUI.needPopUpRect, string.Empty, greenFrameStyle);
        GUI.Label(popupGUI.needPopUpTitleRect, Localized.POPUP_GEMSNEEDED_TITLE, headingStyleCentered);
        GUI.Label(popupGUI.standardPopupMessageRect,
            Localized.POPUP_GEMSNEEDED_DESCRIPTION.InsertSubStrings(new string[] { gemsShort.ToString() })
            , smallText
        );
        GUI.DrawTexture(popupGUI.imageWideRect, popupGUI.popUpImage[2]);

        if (SFTools.Button(popupGUI.yesButtonRect, Localized.POPUP_YES, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            instance.SetShopState(ShopState.Gems);
            GameManager.Instance.ChangeState(State.GemShop);
            returnToShop = false;
            drawPopup = null;
        }
        if (SFTools.Button(popupGUI.noButtonRect, Localized.POPUP_NO, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            CancelNeedGemsPopup();
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Clears each of the three boost slots whose boostsUsesLeft entry equals 3, resets its texture
    /// and lowers the selection count. For example, with slots {A, None, B}, where A's entry is 3
    /// and B's is 1, only A is cleared and the count drops by one.
    /// </summary>
    public void CancelNeedGemsPopup() {
        for (int i = 0; i < 3; i++) {
            if (activeBoosts[i] != BoostType.None && boostsUsesLeft[(int)activeBoosts[i]] == 3) {
                activeBoosts[i] = BoostType.None;

                activeBoostsTextures[i] = briefingGUI.emptyBoostTexture;
                --selectedBoostsCount;
            }
        }
        // Hands the updated slots to GameDatabase, then refreshes the boost icons, zeroes the
        // pending price and closes all popups.
        GameDatabase.Instance.ActiveBoosts = activeBoosts;
        UpdateBoostButtonIcons();
        totalPrice = 0;
        drawPopup = null;
    }

    /// <summary>
    /// An OK-only notice in the standard box. Closing it nulls the whole drawPopup delegate.
    /// </summary>
    private void DrawHasGemDoublerPopUp() {
        GUI.Label(popupGUI.popUpBGRect, string.Empty, darkenedBGStyle);
        GUI.BeginGroup(menuRect, string.Empty);
        GUI.Label(popupGUI.standardPopUpBoxRect, string.Empty, greenFrameStyle);
        GUI.Label(popupGUI.standardPopupTitleRect, Localized.POPUP_DOUBLER_TITLE, headingStyleCentered);
        GUI.Label(popupGUI.standardPopupMessageRect, Localized.POPUP_DOUBLER_ALREADYRESTORED, smallText);
        if (SFTools.Button(popupGUI.okButtonRect, Localized.POPUP_OK, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            drawPopup = null;
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Uses the image layout, with the daily popup's title and text rects plus a picture, instead
    /// of the standard box.
    /// </summary>
    private void DrawGemDoublerRestoredPopUp() {
        GUI.Label(popupGUI.popUpBGRect, string.Empty, darkenedBGStyle);
        GUI.BeginGroup(menuRect, string.Empty);
        GUI.Label(popupGUI.imagePopUpRect, string.Empty, greenFrameStyle);
        GUI.Label(popupGUI.dailyPopUpTitleRect, Localized.POPUP_DOUBLER_TITLE, headingStyleCentered);
        GUI.Label(popupGUI.dailyPopUpTimeRect, Localized.POPUP_DOUBLER_RESTORED, smallText);
        GUI.DrawTexture(popupGUI.imageRect, popupGUI.popUpImage[3]);
        if (SFTools.Button(popupGUI.okButtonRect, Localized.POPUP_OK, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            drawPopup = null;
        }
        GUI.EndGroup();
    }
    /// <summary>
    /// Same layout as DrawHasGemDoublerPopUp, with only the message text changed.
    /// </summary>
    private void DrawAlreadyOwnedGemDoublerPopUp() {
        GUI.Label(popupGUI.popUpBGRect, string.Empty, darkenedBGStyle);
        GUI.BeginGroup(menuRect, string.Empty);
        GUI.Label(popupGUI.standardPopUpBoxRect, string.Empty, greenFrameStyle);
        GUI.Label(popupGUI.standardPopupTitleRect, Localized.POPUP_DOUBLER_TITLE, headingStyleCentered);
        GUI.Label(popupGUI.standardPopupMessageRect, Localized.POPUP_DOUBLER_ALREADYOWNED, smallText);
        if (SFTools.Button(popupGUI.okButtonRect, Localized.POPUP_OK, greenButtonLargeTextStyle)) {
            SoundManager.Instance.PlaySound(commonGUI.standardClick, false);
            drawPopup = null;
        }
        GUI.EndGroup();
    }

    #endregion
}
