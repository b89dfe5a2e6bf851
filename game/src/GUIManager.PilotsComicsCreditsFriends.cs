/*
 * Sets up and draws four menu screens of the GUI manager: pilot selection with buy, unlock and
 * select actions, a comic log overlay, scrolling credits, and a friends high-score board. Each
 * screen has a Setup method that scales its authored rects to menuWidth and builds derived rects,
 * which must run before the matching Draw method reads them. Draw methods are called once per GUI
 * event; camera renders and most painting happen only on Repaint, while buttons run on every event
 * so clicks register. The shop keeps activeChar, the button label and style, and the icon flags in
 * fields that UpdateBuySelectButtonLabel writes and DrawShopGUI reads. The credits use creditTime
 * and creditIndex, which ResetCredits sets, CreditsUpdate advances and DrawCreditScreen reads.
 */
using UnityEngine;

/// <summary>
/// Manages the creation and drawing of the in-game GUI.
/// </summary>
public partial class GUIManager : MonoBehaviour {

	// -------------------------------------- SHIP SELECTION -------------------------------------- //
	#region SHIP SELECTION
	public void InitShop() {
		// activeChar starts at the saved selection, and the character and fighter previews are
		// switched to it before the label and slot textures are computed from it.
		activeChar = (int)GameDatabase.Instance.SelectedCharacter;
		CharacterManager.Instance.ChangeCharacter((Character)activeChar);
		Fighter.Instance.ChangeFighter(activeChar);

		// Boosts are hidden while the shop is open; CharacterSelectionBack shows them again.
		Instance.ShowBoosts(false);

		UpdateBuySelectButtonLabel();
		UpdateCharacterStatusTextures();

		// The third dock boost effect is turned off on entry, as it is again whenever a portrait
		// is clicked.
		briefingGUI.dockBoostsEffects[2].SetActive(false);

		// change textures
		for (int i = 0; i < characterSlotRects.Length; i++) {
			// Slot i maps to mask bit 2^i, so slot 3 checks mask 8. Only unlocked slots are
			// written: the selected one gets the checkmark, the others null. A locked slot keeps
			// its previous entry, which is null after SetupShopGUI allocates the array.
			if (GameDatabase.Instance.IsCharacterUnlocked((CharacterMask)(int)Mathf.Pow(2, i))) {
				characterStatusTextures[i] = (i == (int)GameDatabase.Instance.SelectedCharacter ? commonGUI.checkmarkOnTexture : null);
			}
		}
	}

	/// <summary>
	/// Reads three styles from gameSkin by name, then lays out the portrait row in authored units
	/// before scaling each rect.
	/// </summary>
	private void SetupShopGUI() {
		smallQuoteText = gameSkin.GetStyle("SmallQuoteText");
		buySelectButtonStyleBlue = gameSkin.GetStyle("BuySelectButton");
		buySelectButtonStyleGreen = gameSkin.GetStyle("BuySelectButtonGreen");

		// The number of portrait textures sets the slot count, and every per-slot array is sized
		// from it.
		characterSlotRects = new Rect[commonGUI.characterPortraitsTexture.Length];
		characterSlotUnlockedRects = new Rect[characterSlotRects.Length];

		// Construct initial character portrait rects
		float spacing = charGUI.characterSlotBorder;

		// Slots run left to right: the first starts at characterSlotBorder, and each next one adds
		// the slot width plus characterSlotRect.x as a gap. With border 10, width 100 and gap 20,
		// slots start at 10, 130 and 250. Each unlocked badge rect is offset from its own slot.
		for (int i = 0; i < characterSlotRects.Length; i++) {
			characterSlotRects[i] = new Rect(spacing, charGUI.characterSlotRect.y,
												charGUI.characterSlotRect.width, charGUI.characterSlotRect.height);
			characterSlotUnlockedRects[i] = new Rect(spacing + charGUI.characterSlotUnlockedRect.x,
														charGUI.characterSlotRect.y + charGUI.characterSlotUnlockedRect.y,
														charGUI.characterSlotUnlockedRect.width, charGUI.characterSlotUnlockedRect.height);

			spacing += charGUI.characterSlotRect.width + charGUI.characterSlotRect.x;

			SFTools.ScaleAndRoundToPixels(ref characterSlotRects[i], menuWidth);
			SFTools.ScaleAndRoundToPixels(ref characterSlotUnlockedRects[i], menuWidth);
		}
		// The aspect ratio is taken from the authored characterRenderRect, before it is scaled
		// below and later replaced.
		charGUI.characterCamera.aspect = charGUI.characterRenderRect.width / charGUI.characterRenderRect.height;

		// The content width is (n-1) slot steps plus one scroll-view width. For example, 4 slots
		// with step 120 and view width 300 give 660.
		charsViewRect = new Rect(0.0f, 0.0f,
			(characterSlotRects.Length -1) * (charGUI.characterSlotRect.width + charGUI.characterSlotRect.x) + charGUI.charsScrollViewRect.width,
			charGUI.charsScrollViewRect.height);
		SFTools.ScaleAndRoundToPixels(ref charsViewRect, menuWidth);

		// create textures
		characterStatusTextures = new Texture2D[characterSlotRects.Length];

		// Rects
		SFTools.ScaleAndRoundToPixels(ref charGUI.shipRenderRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.gemShopButtonRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.charsScrollViewRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.characterNameRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.charQuoteRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.buySelectCharButtonRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.buyCharGemIconRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.unlockCharIconRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.charShipFrameRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.charInfoRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.characterRenderRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.charCornerMaskRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref charGUI.characterSlotRect, menuWidth);
		// The shadow rect is derived after the button rect has been scaled, with an offset of
		// menuRect.width / 180.
		charGUI.buySelectCharButtonShadowRect = SFTools.DropShadowRect(ref charGUI.buySelectCharButtonRect, menuWidth, menuRect.width / 180);

		// offset render rects for overlay projection
		charGUI.shipRenderRect.x += menuRect.x;
		// Camera pixel rects have a bottom-left origin, while GUI rects have a top-left origin
		// relative to menuRect, so x is shifted by menuRect.x and y is flipped. With screen height
		// 1080, menuRect.y 40, y 100 and height 300, the result is 640.
		charGUI.shipRenderRect.y = Screen.height - charGUI.shipRenderRect.y - charGUI.shipRenderRect.height - menuRect.y;

		// The character camera takes its size from characterRenderRect but its position from the
		// ship frame, flipped the same way. The result replaces characterRenderRect.
		Rect distortShipRenderRect = new Rect(0, 0, charGUI.characterRenderRect.width, charGUI.characterRenderRect.height);
		distortShipRenderRect.y = Screen.height - charGUI.charShipFrameRect.y - charGUI.charShipFrameRect.height - menuRect.y;
		distortShipRenderRect.x = charGUI.charShipFrameRect.x + menuRect.x;
		charGUI.characterRenderRect = distortShipRenderRect;
	}

	void DrawShopGUI()
	{
		// The background frame is drawn before the menu group opens, so it is not offset by
		// menuRect.
		DrawBackgroundFrame();

		GUI.BeginGroup(menuRect);

			DrawBackground(commonGUI.mainScreenAreaRect, true);
			DrawInventoryGUI();
		
			// character display
			if(Event.current.type == EventType.Repaint) {
				GUI.backgroundColor = blueGUIColor;
				GUI.Label(charGUI.charShipFrameRect, string.Empty, bigFrameStyle);
				GUI.backgroundColor = brightBlueGUIColor;
				GUI.Label(charGUI.charInfoRect, string.Empty, bigFrameStyle);
				GUI.backgroundColor = Color.white;

				// draw ship boosts

				Vector3 shipPosition = briefingGUI.shipGUICamera.transform.localPosition;
				// The ship camera is repositioned and given a narrow field of view on every
				// repaint before it renders into the shop's ship rect, because the same camera is
				// shared with the briefing screen.
				shipPosition.y = 0.05f;
				briefingGUI.shipGUICamera.transform.localPosition = shipPosition;
				
				briefingGUI.shipGUICamera.fieldOfView = 14.5f;
				
				briefingGUI.shipGUICamera.pixelRect = charGUI.shipRenderRect;
				briefingGUI.shipGUICamera.Render();

				charGUI.characterCamera.pixelRect = charGUI.characterRenderRect;
				charGUI.characterCamera.Render();
				GUI.DrawTexture(charGUI.charCornerMaskRect, charGUI.cornerMaskTexture);

				GUI.color = headingColor;
				// The name and quote come from the script of activeChar, which can be a previewed
				// pilot rather than the saved one.
				GUI.Label(charGUI.characterNameRect, CharacterManager.Instance.CharacterScripts[(Character)activeChar].characterName, headingStyleAlignLeft);
				GUI.color = Color.white;
				GUI.Label(charGUI.charQuoteRect, CharacterManager.Instance.CharacterScripts[(Character)activeChar].quote, smallQuoteText);
			}

			// The button is disabled while a popup is attached to drawPopup. On a click the
			// branches are tried in order: already selected goes to Briefing, the unlock label
			// unlocks with tokens, and a gem-priced pilot opens a popup. Any other click only
			// refreshes the label and textures.
			if (SFTools.Button(charGUI.buySelectCharButtonRect, buySelectButtonLabel, buySelectButtonStyle, drawPopup == null)) {

				// Select
				if((int)GameDatabase.Instance.SelectedCharacter == activeChar) {
					GameManager.Instance.ChangeState(State.Briefing);
					SoundManager.Instance.PlaySound(commonGUI.equipBoost, false, 1.0f, (int)SoundManager.Channel.Interface);
				}
				// Unlock
				else if(buySelectButtonLabel == Localized.CHARACTER_UNLOCK) {
					GameDatabase.Instance.UnlockCharacter((Character)activeChar);
					ShowMessage(Localized.MESSAGE_JOINED.InsertSubStrings(new string[] { CharacterManager.Instance.CharacterScripts[(Character)activeChar].characterName }), 0, Character.CurrentActive);
					SoundManager.Instance.PlaySound(commonGUI.equipBoost, false, 1.0f, (int)SoundManager.Channel.Interface);
					AchievementManager.Instance.HandlePilotUnlockedAchievement((Character)activeChar);
				}
				// Locked
				else if(CharacterManager.Instance.CharacterScripts[(Character)activeChar].unlockAmount <= 0) {
					// open buy popup
					if(priceManager.characterBasePrices[activeChar] > GameDatabase.Instance.GemCount) {
						gemsShort = priceManager.characterBasePrices[activeChar] - GameDatabase.Instance.GemCount;
						// The popup is added to the delegate; because the button is disabled while
						// drawPopup is non-null, one click attaches at most one popup.
						drawPopup += DrawNeedGemsPopup;
						SoundManager.Instance.PlaySound(commonGUI.equipBoost, false, 1.0f, (int)SoundManager.Channel.Interface);
					}
					else {
						drawPopup += DrawBuyCharacterPopUp;
						SoundManager.Instance.PlaySound(commonGUI.equipBoost, false, 1.0f, (int)SoundManager.Channel.Interface);
					}
				}
				
				// Refreshing after the click lets a pilot unlocked just now show the play label
				// and its checkmark at once.
				UpdateBuySelectButtonLabel();
				UpdateCharacterStatusTextures();
			}
			
			if(Event.current.type == EventType.Repaint) {
				// For unlocked pilots the button label is empty, so the PLAY text is drawn here
				// instead: first the shadow copy, then the main copy on top.
				if(GameDatabase.Instance.IsCharacterUnlocked((CharacterMask)(int)Mathf.Pow(2, activeChar))) {
					GUI.color = dropShadowColor;
					GUI.Label(charGUI.buySelectCharButtonShadowRect, Localized.SHARED_PLAY, largeTextCentered);
					GUI.color = Color.white;
					GUI.Label(charGUI.buySelectCharButtonRect, Localized.SHARED_PLAY, largeTextCentered);
				}

				// Draw Cost Icons
				if(drawGemIcon) {
					// The x positions of both cost icons were set in UpdateBuySelectButtonLabel so
					// that the icon and text are centred together.
					GUI.DrawTexture(charGUI.buyCharGemIconRect, spaceGemIconStyle.normal.background);
				}
				
				if(drawUnlockIcon) {
					GUI.DrawTexture(charGUI.unlockCharIconRect, charGUI.unlockIconTexture[activeChar] );
				}
			}

			// Character portrait slots
			GUI.BeginGroup(charGUI.charsScrollViewRect, GUIStyle.none);
				for (int i = 0; i < commonGUI.characterPortraitsTexture.Length; i++) {
					// Clicking a portrait previews that pilot and refreshes the button, without
					// saving the selection.
					if(SFTools.Button(characterSlotRects[i], commonGUI.characterPortraitsTexture[i], cleanButtonStyle, drawPopup == null)) {
						SoundManager.Instance.PlaySound(commonGUI.standardClick, false, 1.0f, (int)SoundManager.Channel.Interface);
						activeChar = i;

						CharacterManager.Instance.ChangeCharacter((Character)i);
						UpdateBuySelectButtonLabel();
						UpdateCharacterStatusTextures();

						briefingGUI.dockBoostsEffects[2].SetActive(false);
					}

					// Only slots that hold a status texture draw the overlay; this is the
					// checkmark on the selected pilot.
					if (characterStatusTextures[i] != null) {
						GUI.DrawTexture(characterSlotUnlockedRects[i], characterStatusTextures[i]);
					}
				}
			GUI.EndGroup();
		DrawScanLine();
		DrawCloseButton(commonGUI.closeButtonRect);
		
		GUI.EndGroup();
	}
	
	public void CharacterSelectionBack()
	{
		// Restores activeChar and the selected character to the saved one, which drops any pilot
		// previewed in the shop, then shows boosts and returns to the main menu.
		activeChar = (int)GameDatabase.Instance.SelectedCharacter;
		GameManager.Instance.SelectCharacter(GameDatabase.Instance.SelectedCharacter);
		
		Instance.ShowBoosts(true);		
		GameManager.Instance.ChangeState(State.MainMenu);
	}
	
	/// <summary>
	/// Sets the label, style and icon flags for activeChar from three cases: unlocked, priced in
	/// gems (unlockAmount &lt;= 0), or unlocked with tokens.
	/// </summary>
	private void UpdateBuySelectButtonLabel() {
		
		// Character is Unlocked
		if(GameDatabase.Instance.IsCharacterUnlocked((CharacterMask)(int)Mathf.Pow(2, activeChar))) {
			// An unlocked pilot is passed to GameManager.SelectCharacter as soon as it is
			// previewed.
			GameManager.Instance.SelectCharacter((Character)activeChar);

			// The label is left empty because DrawShopGUI draws PLAY with a shadow over the
			// button.
			buySelectButtonLabel = string.Empty;
			
			// The saved pilot gets greenButtonLargeTextStyle; other unlocked pilots get the green
			// buy/select style.
			buySelectButtonStyle = (activeChar == (int)GameDatabase.Instance.SelectedCharacter ? greenButtonLargeTextStyle : buySelectButtonStyleGreen);
			drawGemIcon = false;
			drawUnlockIcon = false;
		}
		else {
			// Character has Gem Cost
			CharacterScript charScript = CharacterManager.Instance.GetCharacter((Character)activeChar);
			if(charScript.unlockAmount <= 0) {
				buySelectButtonStyle = buySelectButtonStyleBlue;
				// The text width is measured without the leading spaces, which leave room for the
				// icon. The icon x is button.x + (button.width - 1.35 * icon.width - textWidth) /
				// 2; with button x 100, width 300, icon 40 and text 80, that is 100 + 166 / 2 =
				// 183.
				buySelectButtonLabel = priceManager.characterBasePrices[activeChar].ToString();
				widthCalculationContent.text = buySelectButtonLabel;
				buySelectButtonLabel = "    " + buySelectButtonLabel;
				
				charGUI.buyCharGemIconRect.x = charGUI.buySelectCharButtonRect.x + (charGUI.buySelectCharButtonRect.width - (charGUI.buyCharGemIconRect.width * 1.35f) - buySelectButtonStyle.CalcSize(widthCalculationContent).x) / 2;
				drawUnlockIcon = false;
				drawGemIcon = true;
			}
			else {
				// unlocked with tokens
				int unlockTokens = GameDatabase.Instance.UnlockTokens[activeChar];
				if(unlockTokens >= charScript.unlockAmount) {
					buySelectButtonStyle = greenButtonLargeTextStyle;
					// Both this branch and the next clear the gem icon below; this one also hides
					// the unlock icon.
					buySelectButtonLabel = Localized.CHARACTER_UNLOCK;
					drawUnlockIcon = false;
				}
				else {
					buySelectButtonStyle = buySelectButtonStyleBlue;
					// With 3 of 5 tokens the label reads "3/5", padded with seven spaces rather
					// than four to fit the unlock icon.
					buySelectButtonLabel = unlockTokens + "/" + charScript.unlockAmount;
					
					widthCalculationContent.text = buySelectButtonLabel;
					buySelectButtonLabel = "       " + buySelectButtonLabel;
					
					charGUI.unlockCharIconRect.x = charGUI.buySelectCharButtonRect.x + (charGUI.buySelectCharButtonRect.width - (charGUI.unlockCharIconRect.width * 1.35f) - buySelectButtonStyle.CalcSize(widthCalculationContent).x) / 2;
					drawUnlockIcon = true;
				}
				drawGemIcon = false;
			}
		}
	}
	
	/// <summary>
	/// Repeats the slot texture loop from InitShop, so the checkmarks follow the current saved
	/// selection.
	/// </summary>
	private void UpdateCharacterStatusTextures()
	{
		// change textures
		for (int i = 0; i < characterSlotRects.Length; i++) {
			if (GameDatabase.Instance.IsCharacterUnlocked((CharacterMask)(int)Mathf.Pow(2, i))) {
				characterStatusTextures[i] = (i == (int)GameDatabase.Instance.SelectedCharacter ? commonGUI.checkmarkOnTexture : null);
			}
		}
	}
	#endregion

	// ------------------------------------ COMMUNICATION LOG ------------------------------------- //
	#region COMMUNICATION LOG
	void SetupComicGUI()
	{
		SFTools.ScaleAndRoundToPixels(ref comicGUI.closeButtonRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref comicGUI.comicTitleRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref comicGUI.pageRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref comicGUI.leftClickRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref comicGUI.comicMSGRect, menuWidth);
		
		// The message text is inset by 10% of the message width, half on each side: width 400
		// gives x + 20 and width 360.
		float indent = comicGUI.comicMSGRect.width * 0.1f;
		comicTextRect = new Rect(comicGUI.comicMSGRect.x + indent/2, comicGUI.comicMSGRect.y, comicGUI.comicMSGRect.width - indent, comicGUI.comicMSGRect.height);
	}

	void DrawComicGUI()
	{
		GUI.backgroundColor = Color.grey;
		// The page counter and title are drawn before the menu group opens, so their rects are not
		// offset by menuRect, unlike comicMSGRect.
		GUI.Box(comicGUI.pageRect, ComicManager.Instance.ComicIndex + " / " + ComicManager.Instance.ComicsCount, blackBarStyle);
		GUI.backgroundColor = Color.white;
		
		GUI.backgroundColor = Color.grey;
		GUI.contentColor = creditGUI.creditTextColor;
		GUI.Box(comicGUI.comicTitleRect, ComicManager.Instance.ComicTitle, blackBarStyle);
		GUI.contentColor = Color.white;
		GUI.backgroundColor = Color.white;

		GUI.BeginGroup(menuRect);		
			// temp message
			if(ComicManager.Instance.ShowUnlockText) {
				GUI.Label(comicGUI.comicMSGRect, string.Empty, blackBarStyle);
				GUI.Label(comicTextRect, Localized.COMICS_PLAYTOUNLOCK, smallText);
			}
		GUI.EndGroup();
		
		DrawCloseButton(comicGUI.closeButtonRect);
	}

	#endregion

	// ------------------------------------- CREDIT SCREEN ---------------------------------------- //
	#region CREDIT SCREEN
	private void SetupCreditScreen() {
		// Runs two passes per credit entry: the first measures the heights of its parts, the
		// second stacks them centred vertically.
		SFTools.ScaleAndRoundToPixels(ref creditGUI.selrotecLogoRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref creditGUI.versionNoRect, menuWidth);

		// The skip button covers the whole screen.
		exitCreditsRect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
		// This is the bottom of the version label, which is used as the lowest y allowed for
		// credit text.
		float versionNoYPos = creditGUI.versionNoRect.y + smallText.CalcHeight(new GUIContent(Localized.SHARED_VERSION), creditGUI.versionNoRect.width);
		// The gap between parts is 2.5% of screen height, for example 27 pixels at 1080.
		float spacing = 0.025f * Screen.height;

		for(int i = 0; i < creditGUI.CreditEntries.Length; i++) {
			CreditEntry currentEntry = creditGUI.CreditEntries[i];
			float totalHeight = 0f;

			// Determine height of entry parts
			foreach(CreditEntryPart part in currentEntry.CreditEntryParts) {
				SFTools.ScaleAndRoundToPixels(ref part.textBoxRect, menuWidth);
				SFTools.ScaleAndRoundToPixels(ref part.imageBoxRect, menuWidth);

				bool isTitleNotEmpty = part.title != null && !string.IsNullOrEmpty(part.title.key);
				// Text
				if(!string.IsNullOrEmpty(part.text) || isTitleNotEmpty) {
					// The text is built the same way DrawCreditScreen builds its label, so the
					// measured height matches what is drawn.
					string totalText = isTitleNotEmpty ? part.title + (!string.Equals(part.text, string.Empty) ? "\n" : string.Empty) + part.text : part.text;
					// The authored text height is overwritten with the height that
					// headingStyleCentered needs at the box width.
					part.textBoxRect.height = headingStyleCentered.CalcHeight(new GUIContent(totalText), part.textBoxRect.width);
					totalHeight += part.textBoxRect.height;
				}

				// Image
				if(part.image != null) {
					totalHeight += part.imageBoxRect.height;
				}
			}
			if(currentEntry.CreditEntryParts.Length > 1) {
				// An entry has n-1 gaps. For example, parts of height 60, 200 and 40 with spacing
				// 27 total 354, and at screen height 1080 stacking starts at y = 363.
				totalHeight += spacing * (currentEntry.CreditEntryParts.Length - 1);
			}
			
			float totalYPos = (Screen.height - totalHeight) / 2f;

			// Create rects
			foreach(CreditEntryPart part in currentEntry.CreditEntryParts) {
				bool isTitleNotEmpty = part.title != null && !string.IsNullOrEmpty(part.title.key);
				// Text
				if(!string.IsNullOrEmpty(part.text) || isTitleNotEmpty) {
					// Only text y is clamped below the version label; images use the running y as
					// it is, and spacing is added only after parts that have text.
					part.textBoxRect.y = Mathf.Clamp(totalYPos, versionNoYPos, Screen.height);
					totalYPos += part.textBoxRect.height;
				}

				// Image
				if(part.image != null) {
					part.imageBoxRect.y = totalYPos;
					totalYPos += part.imageBoxRect.height;
				}

				// add spacing
				if(!string.IsNullOrEmpty(part.text) || isTitleNotEmpty) {
					totalYPos += spacing;
				}
			}
		}
	}

	/// <summary>
	/// Starts at entry 0 with its parts moved one screen width to the left, and sets creditTime to
	/// minus startDelay so the delay phase runs first.
	/// </summary>
	public void ResetCredits() {
		creditIndex = 0;
		foreach(CreditEntryPart part in creditGUI.CreditEntries[creditIndex].CreditEntryParts) {
			part.currentTextBoxRect = part.textBoxRect;
			part.currentTextBoxRect.x -= Screen.width;

			part.currentImageBoxRect = part.imageBoxRect;
			part.currentImageBoxRect.x -= Screen.width;
		}

		creditTime = -creditGUI.startDelay;
	}

	/// <summary>
	/// creditTime has three phases. Below 0 is the start delay; from 0 to 1 the current entry slides
	/// along the animation curve; at 1 or above the last entry has finished, and after another
	/// startDelay the menu returns.
	/// </summary>
	private void CreditsUpdate() {
		if(creditTime < 0) {
			creditTime += Time.deltaTime;
			// Clamping to 0 makes the slide start exactly at the curve's start.
			if(creditTime > 0) {
				creditTime = 0;
			}
		}
		else if(creditTime >= 1f) {
			creditTime += Time.deltaTime	;
			if(creditTime > creditGUI.startDelay + 1) {
				GameManager.Instance.ChangeState(State.MainMenu);
			}
		}
		else {
			// The offset is evaluated before creditTime advances, so it lags one step behind the time
			// value.
			creditOffsetX = creditGUI.textAnimCurve.Evaluate(creditTime) * Screen.width;
			// Progress advances as a fraction of creditDuration; with a 4 s duration and a 0.02 s
			// frame it rises by 0.005. Clamp01 lands exactly on 1, which the equality check below
			// depends on.
			creditTime = Mathf.Clamp01(creditTime + Time.deltaTime / creditGUI.creditDuration);
			
			foreach(CreditEntryPart part in creditGUI.CreditEntries[creditIndex].CreditEntryParts) {
				// Each part is drawn at its laid-out x plus the offset; a curve value of -1 would
				// put it one screen width to the left.
				part.currentTextBoxRect.x = creditOffsetX + part.textBoxRect.x;
				part.currentImageBoxRect.x = creditOffsetX + part.imageBoxRect.x;
			}

			// Move to next one
			if(creditTime == 1f) {
				creditIndex++;
				// After the last entry the index wraps to 0 but creditTime stays at 1, which sends the
				// next update into the exit phase.
				if(creditIndex == creditGUI.CreditEntries.Length) {
					creditIndex = 0;
					creditOffsetX = Screen.width;
				}
				else {
					// The next entry starts one screen width to the left, just as ResetCredits
					// places the first.
					foreach(CreditEntryPart part in creditGUI.CreditEntries[creditIndex].CreditEntryParts) {
						part.currentTextBoxRect = part.textBoxRect;
						part.currentTextBoxRect.x -= Screen.width;

						part.currentImageBoxRect = part.imageBoxRect;
						part.currentImageBoxRect.x -= Screen.width;

						// creditTime is reset only inside the part loop, so an entry with no parts
						// leaves creditTime at 1.
						creditTime = 0f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws the logo, the version label and the current entry's parts at the positions
	/// CreditsUpdate last set; this method does no layout of its own.
	/// </summary>
	void DrawCreditScreen() {
		GUI.BeginGroup(menuRect, string.Empty, cleanButtonStyle);

		GUI.DrawTexture(creditGUI.selrotecLogoRect, creditGUI.selrotecLogoTex);

		GUI.color = creditGUI.creditTextColor;
		GUI.Label(creditGUI.versionNoRect, Localized.SHARED_VERSION, smallText);
		GUI.color = Color.white;

		foreach(CreditEntryPart part in creditGUI.CreditEntries[creditIndex].CreditEntryParts) {
			bool isTitleNotEmpty = part.title != null && !string.IsNullOrEmpty(part.title.key);
			if(isTitleNotEmpty || part.text != string.Empty) {
				GUI.color = creditGUI.creditTextColor;
				string label = string.Empty;
				if(isTitleNotEmpty) {
					label += part.title + (!string.Equals(part.text, string.Empty) ? "\n" : string.Empty);
				}
				label += part.text;
				GUI.Label(part.currentTextBoxRect, label, headingStyleCentered);
				GUI.color = Color.white;
			}
			if(part.image != null) {
				GUI.DrawTexture(part.currentImageBoxRect, part.image);
			}
		}

		GUI.EndGroup();

		// Tap to skip
		if(GUI.Button(exitCreditsRect, string.Empty, largeTextCentered)) {
			GameManager.Instance.ChangeState(State.MainMenu);
		}
	}
	#endregion

	// ------------------------------------- FRIENDS SCREEN --------------------------------------- //
	#region FRIENDS SCREEN
	void SetupFriendsGUI()
	{
		// Only element 0 of each icon rect array is scaled here.
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.friendsFrameRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.bigFrameRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.closeButtonRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.textRect1, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.textRect2, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.textRect3, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.friendsPlayRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.facebookButtonRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.facebookButtonTextRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.scoreBoardPartRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.scrollGroupRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.templateRankRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.templateNameRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.templateScoreRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.templateRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.friendsTitleIconRect[0], menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.connectIconRects[0], menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.facebookButtonHolderLabelRect, menuWidth);
		SFTools.ScaleAndRoundToPixels(ref friendsGUI.gemIconRect[0], menuWidth);

		// Inside the Facebook button group, the holder fills the group from 0,0, and its label
		// keeps the authored y but spans the holder.
		friendsGUI.facebookButtonHolderRect = new Rect(0f, 0f, friendsGUI.facebookButtonRect.width, friendsGUI.facebookButtonRect.height);
		friendsGUI.facebookButtonHolderLabelRect = new Rect(friendsGUI.facebookButtonHolderRect.x, friendsGUI.facebookButtonHolderLabelRect.y, friendsGUI.facebookButtonHolderRect.width, friendsGUI.facebookButtonHolderRect.height);
		// The list width is the menu width minus the left margin on both sides: menu 800 with x 30
		// gives 740. The template and view widths follow it.
		friendsGUI.scrollGroupRect.width = menuRect.width - 2 * friendsGUI.scrollGroupRect.x;
		friendsGUI.templateRect.width = friendsGUI.scrollGroupRect.width;
		friendsGUI.scrollGroupViewRect.width = friendsGUI.scrollGroupRect.width;

		friendsScrollView = new ScrollView(true, false, true);
	}

	/// <summary>
	/// Builds rows for at least two entries and sets the initial scroll so the player's row is in
	/// range.
	/// </summary>
	private void InitFriendsHighScoreGUI() {
		
		HighScoreEntry[] friendsEntries = HighScoreManager.Instance.Current;
		HighScoreEntry playerEntry = HighScoreManager.Instance.GetPlayerHighScore(HighScoreManager.Instance.IsUsingFacebook);

		ConstructFriendsHighScoreScrollViewRects(Mathf.Max(2, friendsEntries.Length));

		// If the player's entry is not in the list, row 0 is used.
		int playerRow = System.Array.IndexOf(friendsEntries, playerEntry);
		if(playerRow == -1) {
			playerRow = 0;
		}
		Rect playerScoreRect = friendsGUI.scrollGroupRects[playerRow];
		float maxScrollPosition = friendsGUI.scrollGroupViewRect.height - friendsGUI.scrollGroupRect.height;
		// When the content fits inside the view, the maximum scroll is 0.
		if(friendsGUI.scrollGroupViewRect.height <= friendsGUI.scrollGroupRect.height) {
			maxScrollPosition = 0;
		}
		// The scroll is the distance from the row's bottom to the content's bottom, clamped. For
		// example, view 1000 and a row at y 200 with height 80 give 720.
		friendsGUI.scrollPosition.y = Mathf.Clamp(friendsGUI.scrollGroupViewRect.height - playerScoreRect.y - playerScoreRect.height, 
											0, maxScrollPosition);

		// Snapping steps by one row height plus the row spacing.
		friendsScrollView.SetSnapObjectDimensions(friendsGUI.scrollGroupRects[0].width, friendsGUI.scrollGroupRects[0].height + friendsGUI.spacing);
	}

	void DrawFriendsGUI()
	{	
		// The darkened backdrop is painted outside the menu group, with popup coordinates.
		SFTools.Paint(popupGUI.popUpBGRect, string.Empty, darkenedBGStyle);

		GUI.BeginGroup(menuRect);
		// Frame
		DrawBackground(friendsGUI.friendsFrameRect, true);

		GUI.color = headingColor;
		SFTools.IconLabel(commonGUI.menuTitleHeaderRect, friendsTitleText, headingStyleCentered, 
							friendsGUI.friendsTitleIconRect, friendsGUI.friendsTitleIcon);
		GUI.color = Color.white;
		
		// IsUsingFacebook chooses between the score list and the connect panel.
		if(HighScoreManager.Instance.IsUsingFacebook) {
			DrawConnectedToFacebook();
		}
		else {
			DrawDisconnectedFromFacebook();
		}
		
		DrawScanLine();

		// Board Corners
		GUI.DrawTexture(friendsGUI.scoreBoardPartRect, friendsGUI.scoreBoardPartTexture);

		DrawCloseButton(friendsGUI.closeButtonRect);		
		GUI.EndGroup();
	}

	private void DrawConnectedToFacebook() {

		HighScoreEntry[] entries = HighScoreManager.Instance.Current;
		if(Event.current.type == EventType.Repaint) {
			// The rects are rebuilt on each repaint from the current entry count, so a list that
			// changes length is laid out again.
			ConstructFriendsHighScoreScrollViewRects(entries.Length);
		}

		friendsGUI.scrollPosition = friendsScrollView.Begin(friendsGUI.scrollGroupRect, 
															friendsGUI.scrollPosition, friendsGUI.scrollGroupViewRect);

		if(Event.current.type == EventType.Repaint) {
			// i walks entries forward while j walks rects backward, so with 3 entries, entry 0
			// goes in rect 2 and entry 2 in rect 0. Only rows for which Draw returns true are
			// painted. Colours cycle by j, and the player row uses highScorePlayerColor.
			for(int i = 0, j = entries.Length - 1;  i < entries.Length; i++, j--) {
				Rect highScoreRect = friendsGUI.scrollGroupRects[j];
				if(friendsScrollView.Draw(highScoreRect, friendsGUI.scrollPosition, friendsGUI.scrollGroupRect)) {

					HighScoreEntry entry = entries[i];
					Color eColor = (highScoreColors.Length > 0) ? highScoreColors[j % highScoreColors.Length] : darkBlueGUIColor;

					GUI.backgroundColor = entry.isPlayer ? highScorePlayerColor : eColor;
					SFTools.Paint(highScoreRect, string.Empty, smallFrameStyle);
					SFTools.Paint(friendsGUI.rankRects[j], entry.rank.ToString(), smallText);
					SFTools.Paint(friendsGUI.nameRects[j], entry.name, smallTextAlignLeft);
					SFTools.Paint(friendsGUI.scoreRects[j], entry.score.ToString(), smallTextAlignRight);
					GUI.backgroundColor = Color.white;
				}
			}
		}

		// End runs on every event type, matching the Begin call above.
		friendsScrollView.End();
	}

	private void DrawDisconnectedFromFacebook() {
		GUI.DrawTexture(friendsGUI.friendsPlayRect, friendsGUI.friendsPlayTexture);

		GUI.backgroundColor = friendsGUI.bigFrameColor;
		SFTools.Paint(friendsGUI.bigFrameRect, string.Empty, bigFrameStyle);
		GUI.backgroundColor = Color.white;

		// With FacebookReward set, one line of connect text is shown in textRect3; otherwise the
		// connect text is shown together with the reward line and its gem icon.
		if(GameDatabase.Instance.FacebookReward) {
			SFTools.Paint(friendsGUI.textRect3, Localized.FRIENDS_CONNECT_PLAY, smallText);
		}
		else {
			SFTools.Paint(friendsGUI.textRect1, Localized.FRIENDS_CONNECT_PLAY, smallText);
			SFTools.IconLabel(friendsGUI.textRect2, friendsConnectRewardText, smallText, friendsGUI.gemIconRect, popupGUI.icons);
		}
		
		GUI.BeginGroup(friendsGUI.facebookButtonRect, cleanButtonStyle);
		// The login button is disabled while a popup is pending; the click plays a sound and
		// starts the Facebook login.
		if(SFTools.Button(friendsGUI.facebookButtonHolderRect, string.Empty, goldenButtonStyle, drawPopup == null)) {
			SoundManager.Instance.PlaySound(commonGUI.standardClick, false, 1.0f, (int)SoundManager.Channel.Interface);
			SHFacebookManager.Instance.Login();
		}
		SFTools.IconLabel(friendsGUI.facebookButtonHolderLabelRect, facebookConnectToText, smallText, 
							friendsGUI.connectIconRects, friendsGUI.connectIcons);
		GUI.EndGroup();
	}

	/// <summary>
	/// Passes the friends screen's rects to the shared builder, which rewrites the view rect,
	/// spacing and per-row arrays through ref.
	/// </summary>
	private void ConstructFriendsHighScoreScrollViewRects(int i_Count) {

		ConstructHighScoreScrollViewRects(i_Count, friendsGUI.scrollGroupRect, friendsGUI.templateRect, ref friendsGUI.spacing, 
								ref friendsGUI.scrollGroupViewRect, ref friendsGUI.scrollGroupRects, 
								ref friendsGUI.rankRects, ref friendsGUI.nameRects, ref friendsGUI.scoreRects, 
								friendsGUI.templateRankRect, friendsGUI.templateNameRect, friendsGUI.templateScoreRect);
	}
	#endregion
}
