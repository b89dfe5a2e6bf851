/*
 * Runs the pre-run briefing screen, where the player fills three boost slots from five boost
 * buttons, sees the running gem cost and starts a run; the rest of this partial class is field
 * declarations for its other screens. SetupBriefingGUI scales the layout once, ReadActiveBoosts
 * loads the saved loadout and must run before drawing because it creates boostsUsesLeft, and
 * BriefingUpdate animates the message fade, price tally and free-caption blink each frame.
 * DrawBriefingGUI and DrawBoostsSelection handle clicks by changing activeBoosts,
 * boostsTexIndices, totalPrice and selectedBoostsCount together, write the slots back to
 * GameDatabase, then refresh the icons through UpdateBoostButtonIcons.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManager : MonoBehaviour {
    #region BREIFING GUI
    public BriefingVariables briefingGUI;
    Color fadingPopUpColor = new Color(0f, 0f, 0f, 1f);
    float popUpAlpha;
    private Rect[] availableBoostGemIconRect = new Rect[5];
    private Rect[] freeBoostCaptionRect = new Rect[5];
    private GUIStyle cleanButtonStyle;
    /// <summary>
    /// Six entries: indexes 0 to 4 match the boost types drawn as the five buttons, and index 5 is
    /// the text shown when all three slots are taken. GetBoostInformation and the locked-slot
    /// message index into it with the boost type.
    /// </summary>
    protected LocalizedString[] boostMSGHeader = new LocalizedString[] { Localized.BRIEFING_BOOSTHEADER_1, Localized.BRIEFING_BOOSTHEADER_2, Localized.BRIEFING_BOOSTHEADER_3, Localized.BRIEFING_BOOSTHEADER_4, Localized.BRIEFING_BOOSTHEADER_5, Localized.BRIEFING_BOOSTALLUSEDHEADER };
    private LocalizedString[] boostMSG = new LocalizedString[] { Localized.BRIEFING_BOOSTDESCRIPTION_1, Localized.BRIEFING_BOOSTDESCRIPTION_2, Localized.BRIEFING_BOOSTDESCRIPTION_3, Localized.BRIEFING_BOOSTDESCRIPTION_4, Localized.BRIEFING_BOOSTDESCRIPTION_5, Localized.BRIEFING_BOOSTALLUSEDDESCRIPTION };
    private string activeBoostMSGHeader;
    private string activeBoostMSG;
    /// <summary>
    /// Three equip slots holding boost types, with BoostType.None marking an empty slot that
    /// FirstFreeBoostSpot can return.
    /// </summary>
    private BoostType[] activeBoosts = new BoostType[] { BoostType.None, BoostType.None, BoostType.None };
    /// <summary>
    /// Indexed by boost type, not by slot; holds 1 to 3, where 3 means unused. It is created only
    /// in ReadActiveBoosts, so the drawing code needs that call first.
    /// </summary>
    private int[] boostsUsesLeft;
    /// <summary>
    /// Per-slot icons, kept in step with activeBoosts: either the empty texture or texture 1 of the
    /// equipped boost.
    /// </summary>
    private Texture[] activeBoostsTextures = new Texture2D[3];
    private int selectedBoostsCount;
    /// <summary>
    /// Texture index per boost button, set by UpdateBoostButtonIcons: 0 can be equipped, 1
    /// equipped, 2 unavailable because all three slots are full, 3 equipped with uses already
    /// spent.
    /// </summary>
    private int[] boostsTexIndices = new int[5];
    /// <summary>
    /// Gems to be charged at Play: the summed price of equipped boosts not yet paid for. shownPrice
    /// is only the displayed value, which BriefingUpdate moves toward this total.
    /// </summary>
    private int totalPrice;
    private int shownPrice;
    /// <summary>
    /// True for a boost type carried over with fewer than 3 uses left; such a boost cannot be
    /// unequipped and adds nothing to the price.
    /// </summary>
    private bool[] boostsLocked = new bool[5];
    private float defaultMessageTime;
    private bool showBoostDescription;
    private bool freeBlink;

    /// <summary>
    /// Runs once to scale the authored briefing rects by menuWidth and to derive the price,
    /// gem-icon and FREE caption rects under each boost button from that button's scaled rect.
    /// </summary>
    private void SetupBriefingGUI() {
        activeBoostsTextures = new Texture2D[] { briefingGUI.emptyBoostTexture, briefingGUI.emptyBoostTexture, briefingGUI.emptyBoostTexture };
        cleanButtonStyle = gameSkin.GetStyle("CleanButton");

        activeBoostMSGHeader = Localized.BRIEFING_DEFAULTHEADER;
        activeBoostMSG = Localized.BRIEFING_DEFAULTDESCRIPTION;
        // The message backdrop starts dark blue; from the first BriefingUpdate it is replaced by
        // the lerped colour.
        fadingPopUpColor = darkBlueGUIColor;
        SFTools.ScaleAndRoundToPixels(ref briefingGUI.shipRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref briefingGUI.totalBoostCostPriceRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref briefingGUI.totalBoostCostGemIconRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref briefingGUI.totalBoostCostBackgroundRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref briefingGUI.selectMessageTitleRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref briefingGUI.selectMessageRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref briefingGUI.selectMessageBackgroundRect, menuWidth);
        SFTools.ScaleAndRoundToPixels(ref briefingGUI.boostMessageBarRect, menuWidth);

        SFTools.ScaleAndRoundToPixels(ref briefingGUI.shipBoostFrameRect, menuWidth);
        //ship and equipped boost stuff
        for (int i = 0; i < briefingGUI.activeBoostRect.Length; i++) {
            SFTools.ScaleAndRoundToPixels(ref briefingGUI.activeBoostRect[i], menuWidth);
        }
        //boosts to choose from, prizes etc.
        for (int i = 0; i < briefingGUI.availableBoostRect.Length; i++) {
            //scale these rects to screen
            SFTools.ScaleAndRoundToPixels(ref briefingGUI.availableBoostRect[i], menuWidth);
            //make prize price rect relative to prize icon
            briefingGUI.availableBoostPriceRect[i] = new Rect(briefingGUI.availableBoostRect[i].x + briefingGUI.availableBoostRect[i].width * 0.1f,
            briefingGUI.availableBoostRect[i].y + briefingGUI.availableBoostRect[i].height,
            briefingGUI.availableBoostRect[i].width,
            briefingGUI.availableBoostRect[i].height * 0.3f);
            //make prize icon rect relative to prize icon
            availableBoostGemIconRect[i] = new Rect(briefingGUI.availableBoostRect[i].x + briefingGUI.availableBoostRect[i].width * 0.03f,
            briefingGUI.availableBoostRect[i].y + briefingGUI.availableBoostRect[i].height * 1.02f,
            briefingGUI.availableBoostRect[i].width * 0.3f,
            briefingGUI.availableBoostRect[i].height * 0.3f);
            //make free rect relative to prize icon
            freeBoostCaptionRect[i] = new Rect(briefingGUI.availableBoostRect[i].x - briefingGUI.availableBoostRect[i].width * 0.2f,
            briefingGUI.availableBoostRect[i].y + briefingGUI.availableBoostRect[i].height,
            briefingGUI.availableBoostRect[i].width * 0.4f + briefingGUI.availableBoostRect[i].width,
            briefingGUI.availableBoostRect[i].height * 0.3f);
        }


        // Converts shipRect from menu-relative GUI space, which has its origin at the top left, to
        // the camera's pixelRect, which has its origin at the bottom left. Example: Screen.height
        // 1000, y 100, height 300, menuRect.y 50 gives y = 1000 - 100 - 300 - 50 = 550.
        briefingGUI.shipRect.x += menuRect.x;
        briefingGUI.shipRect.y = Screen.height - briefingGUI.shipRect.y - briefingGUI.shipRect.height - menuRect.y;

    }

    /// <summary>
    /// Draws the whole briefing screen inside the menuRect group, so every rect it uses is relative
    /// to the menu and not to the screen.
    /// </summary>
    private void DrawBriefingGUI() {
        DrawBackgroundFrame();
        GUI.BeginGroup(menuRect);

        DrawBackground(commonGUI.mainScreenAreaRect, true);

        DrawInventoryGUI();
        GUI.backgroundColor = blueGUIColor;
        SFTools.Paint(briefingGUI.shipBoostFrameRect, string.Empty, bigFrameStyle);
        GUI.backgroundColor = Color.white;
        // GUI code runs for several events each frame; rendering the ship camera only on Repaint
        // stops it from drawing once per layout or input event.
        if (Event.current.type == EventType.Repaint) {
            Vector3 cameraPosition = briefingGUI.shipGUICamera.transform.localPosition;
            cameraPosition.y = 0f;
            briefingGUI.shipGUICamera.transform.localPosition = cameraPosition; //setting the camera to sit flat again
            briefingGUI.shipGUICamera.fieldOfView = 18f;
            // shipRect is already in screen pixels with a bottom-left origin, because
            // SetupBriefingGUI flipped it.
            briefingGUI.shipGUICamera.pixelRect = briefingGUI.shipRect;
            briefingGUI.shipGUICamera.Render();
        }

        DrawBoostsSelection();

        // The final argument is true only while no popup delegate is set, so Play ignores clicks
        // while a popup is open.
        if (SFTools.Button(commonGUI.playButtonRect, string.Empty, playButtonStyle, drawPopup == null)) {
            // Example: a cost of 30 with 20 gems sets gemsShort to 10 and queues the need-gems
            // popup; no gems are spent and the run does not start.
            if (totalPrice > GameDatabase.Instance.GemCount) {
                gemsShort = totalPrice - GameDatabase.Instance.GemCount;
                drawPopup += DrawNeedGemsPopup;
            } else {
                if (totalPrice > 0) {
                    GameDatabase.Instance.SpendGems(totalPrice);
                }

                // A slot whose boost still has all 3 uses was bought for this run, so it is logged
                // as a purchase; a locked carry-over with fewer uses is skipped. The price type
                // comes from the current price table: 0 logs Free.
                for (int i = 0; i < GameDatabase.Instance.ActiveBoosts.Length; i++) {
                    if (GameDatabase.Instance.ActiveBoosts[i] != BoostType.None) {
                        if (boostsUsesLeft[(int)GameDatabase.Instance.ActiveBoosts[i]] == 3) {
                            Dictionary<string, string> logParams = new Dictionary<string, string>();
                            logParams.Add("Boost", GameDatabase.Instance.ActiveBoosts[i].ToString());
                            logParams.Add("Price Type", priceManager.GetBoostPrices()[(int)GameDatabase.Instance.ActiveBoosts[i]] == 0 ? "Free" : "Paid");
                            FlurryManager.LogEvent("Boost bought", logParams);
                            if (GameDatabase.Instance.ActiveBoosts[i] == BoostType.RepairDroid) {
                                AchievementManager.Instance.HandleEvent(AchievementEventType.RepairDroidBought, 1);
                            }
                        }
                    }
                }

                // Works on a sorted clone so the logged combination does not depend on slot order,
                // and the live slot array stays unsorted. The log line reads exactly three
                // entries.
                BoostType[] sortedActiveBoosts = (BoostType[])GameDatabase.Instance.ActiveBoosts.Clone();
                System.Array.Sort(sortedActiveBoosts);

                Dictionary<string, string> logParameters = new Dictionary<string, string>();
                logParameters.Add("Pilot", CharacterManager.Instance.CharacterScripts[(Character)ActiveChar].name);
                logParameters.Add("Boosts", sortedActiveBoosts[0] + " - " + sortedActiveBoosts[1] + " - " + sortedActiveBoosts[2]);
                FlurryManager.LogEvent("Run initiated", logParameters);

                // Sets the shown gem counter straight to the new balance after the spend, before
                // the loadout is committed and the run starts.
                shownGemCount = GameDatabase.Instance.GemCount;
                GameDatabase.Instance.UpdateActiveBoosts();
                GameManager.Instance.StartRun();
            }
        }
        // The Play label is drawn twice: once in the shadow colour at the offset rect, then in
        // white over the button, so the shadow sits behind the text.
        GUI.color = dropShadowColor;
        SFTools.Paint(playButtonTextDropShadowRect, Localized.SHARED_PLAY, largeTextCentered);
        GUI.color = Color.white;
        SFTools.Paint(commonGUI.playButtonRect, Localized.SHARED_PLAY, largeTextCentered);


        DrawScanLine();

        DrawCloseButton(commonGUI.closeButtonRect);

        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the three equip slots, the cost bar and message box, and the five boost buttons, and
    /// handles their clicks. Each equip or unequip changes activeBoosts, its slot texture,
    /// totalPrice and selectedBoostsCount together and then calls UpdateBoostButtonIcons, which
    /// resets every button's texture index.
    /// </summary>
    private void DrawBoostsSelection() {
        //draw active boost slots

        for (int i = 0; i < 3; i++) {
            if (activeBoosts[i] != BoostType.None) {
                // The uses-left overlay is picked as boostsUsesLeft - 1, so 1, 2 or 3 uses map to
                // texture 0, 1 or 2.
                GUI.DrawTexture(briefingGUI.activeBoostRect[i], briefingGUI.usesLeftTextures[boostsUsesLeft[activeBoosts[i] == BoostType.None ? 2 : (int)activeBoosts[i]] - 1], ScaleMode.StretchToFill);
            }

            if (SFTools.Button(briefingGUI.activeBoostRect[i], activeBoostsTextures[i], cleanButtonStyle, drawPopup == null)) {
                if (activeBoosts[i] != BoostType.None) {
                    // Clicking an equipped, unlocked slot unequips it and refunds its price from
                    // the running total.
                    if (!boostsLocked[(int)activeBoosts[i]]) {
                        boostsTexIndices[(int)activeBoosts[i]] = 0;
                        SoundManager.Instance.PlaySound(commonGUI.unequipBoost, false, 1f, 128);
                        totalPrice -= priceManager.GetBoostPrices()[(int)activeBoosts[i]];
                        activeBoosts[i] = BoostType.None;
                        activeBoostsTextures[i] = briefingGUI.emptyBoostTexture;
                        GameDatabase.Instance.ActiveBoosts = activeBoosts;
                        selectedBoostsCount--;
                        UpdateBoostButtonIcons();
                    } else {
                        //play a sound
                        SoundManager.Instance.PlaySound(commonGUI.unequipBoost, false, 1f, 128);
                        // A locked slot cannot be emptied; it shows a timed message naming the
                        // boost and its uses left, in singular wording for exactly 1 use and
                        // plural otherwise.
                        defaultMessageTime = Time.time + briefingGUI.boostMessageTime;
                        activeBoostMSGHeader = Localized.BRIEFING_SLOTLOCKED;
                        LocalizedString tempMessage = null;
                        if (boostsUsesLeft[(int)activeBoosts[i]] == 1) {
                            tempMessage = Localized.BRIEFING_BOOSTUSELEFT;
                        } else {
                            tempMessage = Localized.BRIEFING_BOOSTUSESLEFT;
                        }
                        tempMessage.InsertSubStrings(new string[] { boostMSGHeader[(int)activeBoosts[i]], boostsUsesLeft[(int)activeBoosts[i]].ToString() });
                        activeBoostMSG = tempMessage;
                        showBoostDescription = true;
                        popUpAlpha = 1f;
                    }
                }
            }
        }

        // fadingPopUpColor brightens when a message appears (popUpAlpha is set to 1) and fades
        // back as BriefingUpdate lowers the alpha.
        GUI.color = fadingPopUpColor;
        SFTools.Paint(briefingGUI.selectMessageBackgroundRect, string.Empty, smallFrameStyle);
        GUI.color = Color.white;

        GUI.Label(briefingGUI.totalBoostCostBackgroundRect, string.Empty, blackBarStyle);
        GUI.DrawTexture(briefingGUI.totalBoostCostGemIconRect, spaceGemIconStyle.normal.background, ScaleMode.StretchToFill);
        GUI.Label(briefingGUI.totalBoostCostPriceRect, shownPrice.ToString(), smallTextAlignRight);

        GUI.color = headingColor;
        SFTools.Paint(briefingGUI.selectMessageTitleRect, activeBoostMSGHeader, smallText);
        GUI.color = Color.white;
        SFTools.Paint(briefingGUI.selectMessageRect, activeBoostMSG, smallText);


        for (int i = 0; i < 5; i++) {
            GUI.DrawTexture(briefingGUI.availableBoostRect[i], briefingGUI.usesLeftTextures[boostsUsesLeft[i] - 1]);
            if (SFTools.Button(briefingGUI.availableBoostRect[i], briefingGUI.boostButtonTextures[i].textures[boostsTexIndices[i]], cleanButtonStyle, drawPopup == null)) {
                if (!boostsLocked[i]) {
                    // Index 0 equips the boost into the first empty slot. FirstFreeBoostSpot's -1
                    // is not expected here, because once three slots are full
                    // UpdateBoostButtonIcons moves every unequipped button to index 2.
                    if (boostsTexIndices[i] == 0) {
                        int emptySpot = FirstFreeBoostSpot();
                        SoundManager.Instance.PlaySound(commonGUI.equipBoost, false, 1f, 128);
                        activeBoostsTextures[emptySpot] = briefingGUI.boostButtonTextures[i].textures[1];
                        boostsTexIndices[i] = 1;
                        activeBoosts[emptySpot] = (BoostType)i;
                        GameDatabase.Instance.ActiveBoosts = activeBoosts;
                        selectedBoostsCount++;
                        UpdateBoostButtonIcons();
                        totalPrice += priceManager.GetBoostPrices()[i];
                    } else if (boostsTexIndices[i] == 1) {
                        boostsTexIndices[i] = 0;
                        SoundManager.Instance.PlaySound(commonGUI.unequipBoost, false, 1f, 128);
                        for (int j = 0; j < activeBoosts.Length; j++) {
                            if ((int)activeBoosts[j] == i) {
                                activeBoosts[j] = BoostType.None;
                                GameDatabase.Instance.ActiveBoosts = activeBoosts;
                                activeBoostsTextures[j] = briefingGUI.emptyBoostTexture;
                            }
                        }
                        selectedBoostsCount--;
                        UpdateBoostButtonIcons();
                        totalPrice -= priceManager.GetBoostPrices()[i];
                    }
                } else {
                    //play a sound
                    SoundManager.Instance.PlaySound(commonGUI.unequipBoost, false, 1f, 128);
                }
                //show boost description in label
                GetBoostInformation(boostsTexIndices[i] == 2 ? 5 : i);
            }

            // Boosts priced 0 show a blinking FREE caption instead of a price and gem icon; the
            // blink state comes from BriefingUpdate.
            if (priceManager.GetBoostPrices()[i] == 0) {
                GUI.color = freeBlink ? briefingGUI.freeBlinkColor : Color.white;
                SFTools.Paint(freeBoostCaptionRect[i], Localized.BRIEFING_FREE, smallText);
                GUI.color = Color.white;
            } else {
                SFTools.Paint(briefingGUI.availableBoostPriceRect[i], priceManager.GetBoostPrices()[i].ToString(), smallText);
                GUI.DrawTexture(availableBoostGemIconRect[i], spaceGemIconStyle.normal.background, ScaleMode.StretchToFill);
            }
        }

    }

    /// <summary>
    /// Recomputes every button's texture index and dock effect from the current slots: equipped
    /// boosts get 3 if partly used and 1 if not; unequipped ones get 0 while a slot is free and 2
    /// when selectedBoostsCount is 3.
    /// </summary>
    private void UpdateBoostButtonIcons() {
        for (int i = 0; i < 5; i++) {
            if (IsAnActiveBoost((BoostType)i)) {
                briefingGUI.dockBoostsEffects[i].SetActive(true);
                boostsTexIndices[i] = boostsUsesLeft[i] < 3 ? 3 : 1;
            } else {
                briefingGUI.dockBoostsEffects[i].SetActive(false);
                boostsTexIndices[i] = selectedBoostsCount < 3 ? 0 : 2;
            }
        }
    }

    /// <summary>
    /// Hiding turns off every dock boost effect; showing rebuilds them from the equipped boosts.
    /// </summary>
    public void ShowBoosts(bool show) {
        if (show) {
            UpdateBoostButtonIcons();
        } else {
            foreach (DockBoostEffect effect in briefingGUI.dockBoostsEffects) {
                effect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the lowest empty slot index, or -1 when all three are filled.
    /// </summary>
    private int FirstFreeBoostSpot() {
        for (int i = 0; i < activeBoosts.Length; i++) {
            if (activeBoosts[i] == BoostType.None) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Shows the header and description at boostIndex and starts the timer after which
    /// BriefingUpdate restores the default text; it also resets the backdrop fade to full.
    /// </summary>
    private void GetBoostInformation(int boostIndex) {
        defaultMessageTime = Time.time + briefingGUI.boostMessageTime;
        activeBoostMSGHeader = boostMSGHeader[boostIndex];
        activeBoostMSG = boostMSG[boostIndex];
        showBoostDescription = true;
        popUpAlpha = 1f;
    }

    /// <summary>
    /// Loads the saved loadout and resets prices, locks and uses. A saved uses-left of 0 is treated
    /// as 3 (unused). Partly used boosts stay equipped, locked and unpaid. Unused ones stay
    /// equipped and are charged again only when RenewBoosts is set; otherwise they are removed.
    /// Both arrays are then written back and the icons refreshed.
    /// </summary>
    public void ReadActiveBoosts() {
        activeBoosts = GameDatabase.Instance.ActiveBoosts;
        int[] activeBoostUsesLeft = GameDatabase.Instance.ActiveBoostUsesLeft;
        totalPrice = 0;
        shownPrice = 0;

        boostsLocked = new bool[5];
        // Every boost type starts at 3 uses; only equipped ones are then overwritten with their
        // saved count.
        boostsUsesLeft = new int[] { 3, 3, 3, 3, 3 };
        selectedBoostsCount = 0;
        for (int i = 0; i < 3; i++) {
            if (activeBoosts[i] != BoostType.None) {
                if (activeBoostUsesLeft[i] == 0) {
                    activeBoostUsesLeft[i] = 3;
                }
                boostsUsesLeft[(int)activeBoosts[i]] = activeBoostUsesLeft[i];
                // Example: a boost saved with 2 uses left is locked, counted as selected and adds
                // nothing to totalPrice, since it was paid for in an earlier run.
                if (activeBoostUsesLeft[i] < 3) {
                    boostsLocked[(int)activeBoosts[i]] = true;
                    selectedBoostsCount++;
                } else if (GameDatabase.Instance.RenewBoosts == true) {
                    totalPrice += priceManager.GetBoostPrices()[(int)activeBoosts[i]];
                    selectedBoostsCount++;
                } else {
                    activeBoosts[i] = BoostType.None;
                }
            }
            activeBoostsTextures[i] = activeBoosts[i] == BoostType.None ? briefingGUI.emptyBoostTexture : briefingGUI.boostButtonTextures[(int)activeBoosts[i]].textures[1];
        }
        GameDatabase.Instance.ActiveBoosts = activeBoosts;
        GameDatabase.Instance.ActiveBoostUsesLeft = activeBoostUsesLeft;
        UpdateBoostButtonIcons();
    }

    /// <summary>
    /// Linear scan of the three slots for a matching boost type.
    /// </summary>
    private bool IsAnActiveBoost(BoostType boostType) {
        bool isActive = false;
        foreach (BoostType activeBoost in activeBoosts) {
            if (boostType == activeBoost) {
                isActive = true;
            }
        }
        return isActive;
    }
    /// <summary>
    /// Called each frame while the briefing is open to expire timed messages and drive its
    /// animations.
    /// </summary>
    private void BriefingUpdate() {
        if (showBoostDescription && defaultMessageTime < Time.time) {
            activeBoostMSGHeader = Localized.BRIEFING_DEFAULTHEADER;
            activeBoostMSG = Localized.BRIEFING_DEFAULTDESCRIPTION;
            defaultMessageTime = 0f;
            showBoostDescription = false;
        }
        // Alpha falls by one unit per boostMessageTime/5 seconds. Example: with boostMessageTime 5
        // it loses 1 per second, so after the clamp it goes from 0.85 to 0.15 in 0.7 s.
        popUpAlpha -= Time.deltaTime / (briefingGUI.boostMessageTime / 5f);

        // The clamp keeps the backdrop from fully reaching either colour, and it turns the 1 set
        // on a click into 0.85.
        popUpAlpha = Mathf.Clamp(popUpAlpha, 0.15f, 0.85f);

        fadingPopUpColor = Color.Lerp(dropShadowColor, purpleGUIColor, popUpAlpha);
        shownPrice = SFTools.Tally(shownPrice, totalPrice, Time.deltaTime * 10f);

        // Toggles every freeBlinkSpeed seconds. Example: with speed 0.5, time 1.2 gives floor 2,
        // which is even, so the blink is off; time 1.6 gives 3, so it is on.
        freeBlink = Mathf.FloorToInt(RealTime.Instance.time / briefingGUI.freeBlinkSpeed) % 2 == 1;
        ScanLineUpdate();
    }

    #endregion


    #region CHARACTER SELECTION GUI


    public CharacterSelectionGUIVariables charGUI;
    /// <summary>
    /// -1 means not yet read; ActiveChar then loads the selected character from GameDatabase on
    /// first access and caches it.
    /// </summary>
    int activeChar = -1;
    public int ActiveChar {
        get {
            if (activeChar == -1) {
                activeChar = (int)GameDatabase.Instance.SelectedCharacter;
            }
            return activeChar;
        }
    }

    Rect charsViewRect;
    Rect[] characterSlotRects;
    Rect[] characterSlotUnlockedRects;
    Vector2 scrollViewPosition = Vector2.zero;
    public bool dragStartedInScrollView;

    float scrollViewVelocity;
    GUIStyle charMenuStyle;
    GUIStyle smallQuoteText;
    GUIStyle buySelectButtonStyleBlue;
    GUIStyle buySelectButtonStyleGreen;
    GUIStyle buySelectButtonStyle;
    string buySelectButtonLabel = string.Empty;
    bool drawGemIcon;
    bool drawUnlockIcon = true;
    GUIContent widthCalculationContent = new GUIContent();
    Texture2D[] characterStatusTextures;

    #endregion

    #region COMIC GUI


    public comicGUIVariables comicGUI;
    Rect comicTextRect;

    #endregion

    #region CREDIT GUI


    public CreditVariables creditGUI;
    private Rect exitCreditsRect;
    private float creditTime;

    int creditIndex;
    float creditOffsetX;

    #endregion

    #region BASE GUI

    #region VARIABLES

    #region Prive Field
    static GUIManager instance = null;
    #endregion

    public FriendsGUIVariables friendsGUI;
    private ScrollView friendsScrollView;

    public Color[] highScoreColors = new Color[0];
    public Color highScorePlayerColor = Color.white;
    private string friendsTitleText;
    private string facebookConnectToText = string.Empty;
    private string friendsConnectRewardText = string.Empty;
    private ScreenAspectRatio aspectRatio;

    public GUISkin gameSkin;

    #region COLORS & COLOUR FILTERS

    public Color headingColor;

    public Color dropShadowColor;

    public Color inactiveButtonColor;

    public Color lightGreyGUIColor;

    public Color purpleGUIColor;

    public Color resumeGameRectColor;

    public Color darkBlueGUIColor;

    public Color blueGUIColor;

    public Color brightBlueGUIColor;

    #endregion

    public PriceManager priceManager;

    #region COMMON GUI VARIABLES

    public CommonGUIVariables commonGUI;

    private Rect shopButtonMainMenuRect;
    private Rect fillScreenRect;
    private Rect menuRect;
    public Rect playButtonTextDropShadowRect;

    #endregion

    #endregion

    #region SETUP

    private GUIStyle menuBackgroundStyle2;
    private GUIStyle playButtonStyle;
    private GUIStyle darkenedBGStyle;

    private GUIStyle headingStyleCentered;
    private GUIStyle headingStyleAlignLeft;
    private GUIStyle HeadingStyleAlignLeft;
    private GUIStyle largeTextCentered;
    private GUIStyle GemInventoryAddStyle;
    private GUIStyle closeButtonStyle;
    private GUIStyle backButtonStyle;
    private GUIStyle lifePodIconStyle;
    private GUIStyle smallText;
    private GUIStyle smallTextAlignLeft;
    private GUIStyle smallTextAlignRight;
    private GUIStyle greenButtonLargeTextStyle;
    private GUIStyle greenButtonSmallTextStyle;
    private GUIStyle inactiveButtonStyle;
    private GUIStyle loadingBarStyle;
    private GUIStyle goldenButtonStyle;
    private GUIStyle inventoryBarStyle;
    private GUIStyle blackBarStyle;
    private GUIStyle orangeBarStyle;
    private GUIStyle bigFrameStyle;
    private GUIStyle smallFrameStyle;
    private GUIStyle simpleFrameStyle;
    private GUIStyle greenFrameStyle;
    private GUIStyle loadingBarFrameStyle;

    private Rect lifepodPlusIconRect;
    private Rect gemPlusIconRect;

    private float scanTimeDelta;
    private float sideMargin;
    private float menuWidth;
    private float inGameMenuWidth;
    private float topMargin;
    public bool tallyGemsCount = true;
    private int shownGemCount;
    public bool tallyLifepodsCount = true;
    private int shownLifepodsCount;
    public bool checkLanguage;

    private Texture2D scanLineMaskTexture;
    public Rect backgroundRect;
    public Rect backgroundDotsRect;
    public Rect backgroundDotsScaledRect;
    public GameOverGUIVariables gameOverGUI;
    private float highScoreMargin;

    private int gameOverScore;
    private int distance;
    private int gemAmount;
    private int scoreMultiplierInstance;


    private float roundUpStartTime;
    private float roundUpCounter;
    private int targetScore;
    private int originalGameOverScore;
    private int originalGameOverGemScore;
    private float roundUpDelay;
    private float startingPitch = 0.5f;
    private float nextPitchShiftTime = 0.1f;
    private float pitchInterval = 0.06f;
    private int gemDoublerFrameNumber;
    private float tallyPitch = 1f;
    private float gemDoublerHalfScale;
    private Rect gemDoublerOriginalRect;
    private float gemDoublerAnimTime;
    private float gemDoublerScale;
    private Rect gameScoreTitleDropShadowRect;
    private float tallyStartTime;
    private float doubleGemsStartTime;
    private bool gemsDoubled = false;
    private int shownCompundScore;
    private int shownCollectedGems;

    private GUIStyle shareButtonStyle;
    private Rect fbButtonRect;
    private Rect twitterButtonRect;
    private Rect shareButtonRect;
    private Rect facebookButtonHolderRect;

    private bool tallyScoreCount = false;
    private bool waitForPopup = false;

    #endregion

    /// <summary>
    /// Text variants for social posts, three per network.
    /// </summary>
    LocalizedString[] twitterPosts = { Localized.SOCIAL_TWITTER_POST_1, Localized.SOCIAL_TWITTER_POST_2, Localized.SOCIAL_TWITTER_POST_3 };
    LocalizedString[] facebookPosts = {Localized.SOCIAL_FACEBOOK_POST_1, Localized.SOCIAL_FACEBOOK_POST_2, Localized.SOCIAL_FACEBOOK_POST_3};

    private ScrollView gameOverScrollView;
    private string facebookConnectToText1 = string.Empty;
    private string facebookConnectToText2 = string.Empty;
    private bool returnToShop = true;

    private GUIStyle blueButtonStyle;

    private GUIStyle tabButtonStyle;


    public GemShopGUIVariables gemShopGUI;

    public HighScoreGUIVariables highScoreGUI;

    private string scoreString;
    public InGameGUIVariables inGameGUI;

    private GUIStyle spaceGemIconStyle;
    private GUIStyle inGameMissionStyle;
    private GUIStyle inGameTextStyle;
    public bool showTutorialMessage;
    private bool showTapTextures = false;
    private int tapTexturesIndex = 0;
    private float nextTapTextureTime = 0f;
    public GUI3DFormIngame ingame3dGui;
    public Rect shopButtonTextDropShadowRect;

    private Rect[] mainMenuButtonIconRect = new Rect[11];

    
    #region MAIN MENU OVERLORD SPECIFIC ASSETS
    private float creditStartTime;

    public MainMenuGUIVariables mainMenuGUI;
    private string shopText = string.Empty;

    #endregion

    #region MESSAGE VARIABLES

    public MessageGUIVariables messageGUI;
    private GUIStyle messageStyle;
    private string currentMessage = string.Empty;
    private int currentAmount;
    private Texture2D currentImage;
    private bool showingMessage;

    /// <summary>
    /// Messages waiting to be shown, kept in arrival order.
    /// </summary>
    private Queue<Message> messages = new Queue<Message>();
    private float onScreenY;
    private float offScreenY;
    private float messageAnimationTime;

    /// <summary>
    /// On-screen and off-screen x positions plus animation time for each of three mission entries.
    /// </summary>
    private float[] missionsOnScreenX = new float[3];
    private float[] missionsOffScreenX = new float[3];
    private float[] missionsAnimationTime = new float[3];
    private bool showingMissions;

    #endregion

    #region PAUSE MENU VARIABLES

    public PauseGUIVariables pauseGUI;
    float realTime;
    Rect pausedSettingsIconRect;

    #endregion

    #region BUY CONFORMATION variables

    public AnimationCurve bobbingCurve;
    private Vector3 dockFighterInitPosition;
    private float bobTime1;
    private float bobTime2;

    #endregion

    #region WAITING POPUP variables

    /// <summary>
    /// Draw callback for the current popup; a non-null value disables the briefing buttons, and
    /// DrawBriefingGUI adds DrawNeedGemsPopup to it when gems are short.
    /// </summary>
    public DrawPopup drawPopup;
    public DrawPopup waitingPopup;
    

    private int framesToWait;
    /// <summary>
    /// Gems the player lacks for the current purchase, set before the need-gems popup is queued.
    /// </summary>
    private int gemsShort;
    private int lifepodsShort;
    private int buyAmount;

    private int waitingStringsIndex;
    private float nextStringTime;
    private string currentWaitingPopupText = string.Empty;
    /// <summary>
    /// Dot suffixes for the waiting popup, one to three dots, chosen by dotStringIndex.
    /// </summary>
    private string[] dotStrings = { ".", "..", "..." };
    private int dotStringIndex = 0;
    /// <summary>
    /// Waiting popup messages, selected by waitingStringsIndex.
    /// </summary>
    LocalizedString[] waitingPopupTexts = { Localized.POPUP_CONNECTINGSTORE, Localized.POPUP_POSTINGFACEBOOK, Localized.POPUP_POSTINGTWITTER, Localized.POPUP_CONTACTINGFACEBOOK, Localized.POPUP_RETRIEVINGFACEBOOKHIGHSCORE };

    #endregion

    #region LIFEPOD COUNT variables

    private Rect buttonLifepodIconOriginalRect;
    private Rect buttonLifepodCenteredRect;
    private float buttonLifepodIconHalfScale;
    private float lifepodAnimTime;
    private float lifepodIconScale;
    private float lifepodIconScaleDuration;
    private Rect lifePodCountDropShadowRect;

    #endregion

    #region POPUP variables

    public PopupGUIVariables popupGUI;

    private Rect continueBackgroundRect;
    public Rect continueTiledOverlayRect;
    private Rect continueTiledUVRect;
    private Rect countDownBarRect;
    private string popupGUIBuyButtonText = string.Empty;
    private GUIStyle blueButtonCenteredStyle;

    #endregion

    #region REWARD variables

    public RewardGUIVariables rewardGUI;
    private AnimationState highlightAnimationState;

    private string tapString;
    private string rewardString;
    private BoxState boxState;
    /// <summary>
    /// Eighteen stored positions and rotations, one pair per index.
    /// </summary>
    private Vector3[] originalPosition = new Vector3[18];
    private Vector3[] originalRotation = new Vector3[18];
    private float rewardStartSize = 0.1f;
    private Vector3 awayPoint = new Vector3(-1000f, -1000f, -1000f);
    private bool tapTextState = false;
    private Color tapTextColor;
    private float tapTextStateTime = 0f;

    private Rect screenRect;
    private RewardItem rewardItem;


    public Texture2D maskTexture;
    private Rect scanLineRect;
    private float scanLineTime;
    private Texture2D scanLineMask;
    private Vector2 scanLineOffset;
    private Rect scanLineBaseRect;
    private float scanLineProgress;
    private float scanLineScale;
    private float oneMinusScale;
    #endregion

    #region SETTINGS OPTIONS variables

    public SettingsGUIVariables settingsGUI;
    /// <summary>
    /// One rect per settings icon, five in all.
    /// </summary>
    private Rect[] settingsIconRect = new Rect[5];
    private string settingsTitleText;

    #endregion

    #region SPECIAL OFFER variables
    public SpecialOfferGUIVariables specialOfferGUI;
    #endregion

    #endregion
}
