/*
 * Builds and draws the gem shop, the high score screen, the in-game overlay and the main menu
 * layout for the partial GUIManager. Each screen has a setup method that scales its rects once and
 * a draw method that paints them and handles clicks. Some screens also have an update method that
 * advances timed animation. Shop clicks either spend gems through GameDatabase or hand a product
 * to IAPManager. While a popup delegate is queued in drawPopup, the shop buttons get false as
 * their last argument. State shared across calls includes gemsShort, returnToShop and the tap
 * texture index and timer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Here is where all the in game GUI is drawn and handled
/// it deals with the scaling of the menu panel
/// </summary>

public partial class GUIManager : MonoBehaviour 
{
	// ------------------------------
	// SETUP GEM SHOP GUI
	// ------------------------------
    
    private void SetupGemShopGUI()
    {
        // The tab style is fetched here because DrawTab paints every shop tab with it.
        tabButtonStyle = gameSkin.GetStyle("TabButton");
		
        // Each product builds its description text once here, before any shop tab draws it.
        foreach (StoreProduct storeProduct in this.gemShopGUI.storeGemProducts)
        {
            storeProduct.SetupDescription();
        }
        foreach (StoreProduct storeProduct in this.gemShopGUI.storeShopProducts)
        {
            storeProduct.SetupDescription();
        }
        
        // Rects
        SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.totalUpgradeCostPriceRect, this.menuWidth);
        // All gem shop rects are scaled by menuWidth, because they are drawn inside groups that
        // sit within menuRect.
        SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.totalUpgradeCostGemIconRect, this.menuWidth);
        SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.totalUpgradeCostBackgroundRect, this.menuWidth);
		for (int i = 0; i < this.gemShopGUI.upgradeGroupRect.Length; ++i)
		{
			SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.upgradeGroupRect[i], this.menuWidth);
		}
		SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.UpgradeIconRect, this.menuWidth);
		SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.UpgradeTextRect, this.menuWidth);
		SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.UpgradeButtonRect, this.menuWidth);
		SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.UpgradeBarRect, this.menuWidth);
		SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.UpgradeButtonGemIconRect, this.menuWidth);
		SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.UpgradeMaxUpgradedIconRect, this.menuWidth);
        SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.shipRect, this.menuWidth);
        SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.shipFrameRect, this.menuWidth);
		// The icon and title arrays are indexed with the button array's length, so each must hold
		// at least as many entries.
		for (int i = 0; i < this.gemShopGUI.shopStateButtonRect.Length; ++i)
		{
			SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.shopStateButtonRect[i], this.menuWidth);
			SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.shopStateIconRect[i], this.menuWidth);
			SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.shopStateTitleRect[i], this.menuWidth);
		}
        for (int i = 0; i < this.gemShopGUI.shopProductsRects.Length; ++i)
		{
			SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.shopProductsRects[i], this.menuWidth);
		}
		SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.productIconRect, this.menuWidth);
        SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.productIconQuadraticRect, this.menuWidth);
		SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.productTextRect, this.menuWidth);
		SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.productButtonRect, this.menuWidth);
        SFTools.ScaleAndRoundToPixels(ref this.gemShopGUI.gemDoublerCheckmarkRect, this.menuWidth);
        
        // Styles
        this.blueButtonStyle.padding.left = Mathf.RoundToInt(this.gemShopGUI.UpgradeButtonGemIconRect.width * 0.5f);
        
        // Ship
        this.gemShopGUI.shipRect.x += this.menuRect.x;
        // Flips y from a top-left GUI coordinate to the bottom-left origin that Camera.pixelRect
        // uses, measured within the menu. For example, with Screen.height 1280, y 200, height 300
        // and menuRect.y 100 it becomes 1280 - 200 - 300 - 100 = 680.
        this.gemShopGUI.shipRect.y = Screen.height - this.gemShopGUI.shipRect.y - this.gemShopGUI.shipRect.height - this.menuRect.y;
        
        // Check if gem icons are quadratic
        this.gemShopGUI.storeGemIconIsQuadratic = new bool[this.gemShopGUI.storeGemProducts.Length];
        // A product icon counts as quadratic when its width equals its height. The draw methods
        // then pick productIconQuadraticRect instead of productIconRect; for example, a 128 by 128
        // icon gives true and a 256 by 128 icon gives false.
        for (int i = 0; i < this.gemShopGUI.storeGemProducts.Length; ++i)
        {
            StoreProduct storeProduct = this.gemShopGUI.storeGemProducts[i];
            this.gemShopGUI.storeGemIconIsQuadratic[i] = storeProduct.icon.width == storeProduct.icon.height;
        }
        
        // Check if shop icons are quadratic
        this.gemShopGUI.storeShopIconIsQuadratic = new bool[this.gemShopGUI.storeShopProducts.Length];
        for (int i = 0; i < this.gemShopGUI.storeShopProducts.Length; ++i)
        {
            StoreProduct storeProduct = this.gemShopGUI.storeShopProducts[i];
            this.gemShopGUI.storeShopIconIsQuadratic[i] = storeProduct.icon.width == storeProduct.icon.height;
        }
    }
    
    /// <summary>
    /// Changing tabs also copies the tracker's exclamation value for that tab into GameDatabase.
    /// The Gems tab has no case in the switch, so it copies nothing.
    /// </summary>
    public void SetShopState(ShopState state)
    {
        this.gemShopGUI.shopState = state;
        
        switch (state)
        {
            case ShopState.Upgrades:
                GameDatabase.Instance.Exclamations[0] = ExclamationTracker.Exclamation[0];
				break;
            case ShopState.Shop:
                GameDatabase.Instance.Exclamations[1] = ExclamationTracker.Exclamation[1];
				break;
        }
    }
    
    /// <summary>
    /// The method wraps the shop in menuRect, draws the background and inventory, then the tabs,
    /// then the body of the selected tab. The scan line and the back button are drawn last, so they
    /// sit on top.
    /// </summary>
    private void DrawGemShopGUI()
    {
		this.DrawBackgroundFrame();
        GUI.BeginGroup(this.menuRect);

            this.DrawBackground(this.commonGUI.mainScreenAreaRect, true);
    
            this.DrawInventoryGUI();


				//	
				// TABS
				//
				int shopState = (int)this.gemShopGUI.shopState;
				
				// Draw back tabs
				for (int i = 0; i < 3; ++i)
				{
					// Skip current tab
					if (i == shopState)
						continue;
					
					// The two unselected tabs are drawn first and the selected one last, so the
					// selected tab overlaps its neighbours. For example, with shopState 1, tabs 0
					// and 2 are drawn, then tab 1.
					this.DrawTab(this.gemShopGUI.shopStateButtonRect[i], this.gemShopGUI.shopStateIconRect[i], this.gemShopGUI.shopIconTexture[i], this.gemShopGUI.shopStateTitleRect[i], (string)this.gemShopGUI.shopStateTitles[i], (ShopState)i);
				}
				
				// Draw current tab
				this.DrawTab(this.gemShopGUI.shopStateButtonRect[shopState], this.gemShopGUI.shopStateIconRect[shopState], this.gemShopGUI.shopIconTexture[shopState], this.gemShopGUI.shopStateTitleRect[shopState], (string)this.gemShopGUI.shopStateTitles[shopState], (ShopState)shopState);
				//
				// END TABS
				//
				
				switch (gemShopGUI.shopState)
				{
					case ShopState.Upgrades:
						this.DrawUpgradesTab();
						break;
						
					case ShopState.Shop:
						this.DrawShopTab();
						break;
					
					case ShopState.Gems:
						this.DrawGemsTab();
						break;
                }

                // The scan line is painted after the tab content so that it overlays it.
                this.DrawScanLine();            
            	
				
            
            this.DrawBackButton(this.commonGUI.closeButtonRect);
        
        GUI.EndGroup(); 
    }
	
	/// <summary>
	/// The tab background is painted as selected or not. An invisible button over the same rect
	/// switches the shop state, and only the selected tab tints its icon and title with the heading
	/// colour.
	/// </summary>
	private void DrawTab(Rect rect, Rect iconRect, Texture texture, Rect titleRect, string title, ShopState state)
	{
        Color currentGUIColor = Color.white;
        
		bool selected = this.gemShopGUI.shopState == state;
		SFTools.Paint(rect, string.Empty, this.tabButtonStyle, selected);
		
		// The last argument is true only while no popup is queued, so the tab's clicks go with
		// whether a popup is showing.
		if (SFTools.Button(rect, string.Empty, this.cleanButtonStyle, this.drawPopup == null)) 
        {
            SoundManager.Instance.PlaySound(this.commonGUI.standardClick);
			SetShopState(state);
		}
		
        GUI.contentColor = selected ? this.headingColor : currentGUIColor;
		GUI.DrawTexture(iconRect, texture);
		SFTools.Paint(titleRect, title, this.smallTextAlignLeft);
        // contentColor is reset afterwards so that later controls are not tinted.
        GUI.contentColor = currentGUIColor;
	}
    
	/// <summary>
	/// The method draws the ship preview and four upgrade rows. A clicked row is bought at the
	/// price for its current level.
	/// </summary>
	private void DrawUpgradesTab()
	{
        // Ship position
		GUI.backgroundColor = this.blueGUIColor;
			SFTools.Paint(this.gemShopGUI.shipFrameRect, string.Empty, this.bigFrameStyle);
		GUI.backgroundColor = Color.white;
		
		// Moving the camera and rendering it is done only on Repaint, so the ship is rendered once
		// per frame and not once for every GUI event.
		if (Event.current.type == EventType.Repaint)
		{
			// Reposition ship
			Vector3 shipPos = this.briefingGUI.shipGUICamera.transform.localPosition;
			shipPos.y = 0.1f;
			this.briefingGUI.shipGUICamera.transform.localPosition = shipPos;
            
            this.briefingGUI.shipGUICamera.fieldOfView = 12.5f;
			this.briefingGUI.shipGUICamera.pixelRect = this.gemShopGUI.shipRect;
			this.briefingGUI.shipGUICamera.Render();
		}
		
		
		//
		// Upgrade buttons
		//
		for (int i = 0; i < 4; ++i)
		{
			// DrawUpgradeButton reports a click only when the upgrade is below max level. That
			// keeps the upgradePrices index below in range.
			if (this.DrawUpgradeButton((Powerups)i))
			{
				// The current level doubles as the price index. For example, at level 2 the cost
				// is upgradePrices[2], and a successful spend raises the level to 3.
				int upgradeIndex = GameDatabase.Instance.Upgrades[i];
                int upgradePrice = this.priceManager.upgradePrices[upgradeIndex];
				if (GameDatabase.Instance.SpendGems(upgradePrice))
				{
					GameDatabase.Instance.Upgrades[i]++;
					
					Dictionary<string, string> flurryParameters = new Dictionary<string,string>();
					// The event records the powerup name and its new level, for example "Shield 3"
					// after an upgrade to level 3.
					flurryParameters.Add("Type", "" + (Powerups)i + " " + GameDatabase.Instance.Upgrades[i]);
					FlurryManager.LogEvent("Upgrade", flurryParameters);
				}
                else
                {
                    // gemsShort holds the missing amount for the popup. For example, a price of 50
                    // with 30 gems gives 20.
                    this.gemsShort = upgradePrice - GameDatabase.Instance.GemCount;
                    this.drawPopup += this.DrawNeedGemsInShopPopup;
                }
			}
		}
	}
	
	/// <summary>
	/// The method draws one upgrade row inside its group rect and returns true only when its buy
	/// button was clicked this event.
	/// </summary>
	private bool DrawUpgradeButton(Powerups type)
	{
		bool upgradesPurchased = false;
		
		int id = (int)type;
        int level = GameDatabase.Instance.Upgrades[id];
		// A level equal to or above the number of prices counts as fully upgraded. For example,
		// with 5 prices, level 5 shows the checkmark instead of a price.
		bool maxLevel = level >= this.priceManager.upgradePrices.Length;
            
		GUI.BeginGroup(this.gemShopGUI.upgradeGroupRect[id]);
                        
		GUI.DrawTexture(this.gemShopGUI.UpgradeIconRect, this.gemShopGUI.UpgradeIconTexture[id]);
		
		GUI.contentColor = this.headingColor;
			SFTools.Paint(this.gemShopGUI.UpgradeTextRect, (string)this.gemShopGUI.upgradeTitles[(int)type], this.smallTextAlignLeft);
		GUI.contentColor = Color.white;
		
		// The bar texture index is clamped to the last texture. For example, with 4 textures and
		// level 6 it uses index 3.
		GUI.DrawTexture(this.gemShopGUI.UpgradeBarRect, this.gemShopGUI.UpgradeBarTexture[Mathf.Min(this.gemShopGUI.UpgradeBarTexture.Length - 1, level)]);
		
		if (maxLevel)
        {
			GUI.Label(this.gemShopGUI.UpgradeButtonRect, string.Empty, this.inactiveButtonStyle);
			GUI.DrawTexture(this.gemShopGUI.UpgradeMaxUpgradedIconRect, this.commonGUI.checkmarkOnTexture);
		}
		else
		{
            this.DrawGemButton(this.gemShopGUI.UpgradeButtonRect, this.priceManager.upgradePrices[level].ToString());
            if (SFTools.Button(this.gemShopGUI.UpgradeButtonRect, string.Empty, this.cleanButtonStyle, this.drawPopup == null))
			{
                SoundManager.Instance.PlaySound(this.commonGUI.equipBoost);
				upgradesPurchased = true;
			}
		}
		
		GUI.EndGroup();
		
		return upgradesPurchased;
	}
    
    
	
	/// <summary>
	/// The method draws five shop products. Gem-priced ones are bought directly from the player's
	/// gems; the others go through BuyProduct.
	/// </summary>
	private void DrawShopTab()
	{			
		// The fixed count of 5 means storeShopProducts, shopProductsRects and
		// storeShopIconIsQuadratic must each hold at least five entries.
		for (int i = 0; i < 5; ++i)
		{
			StoreProduct storeProduct = this.gemShopGUI.storeShopProducts[i];
            if (storeProduct.useGems)
            {                
                if (this.DrawShopGemsItem(this.gemShopGUI.shopProductsRects[i], storeProduct.icon, storeProduct.description, storeProduct.gemCost.ToString(), this.gemShopGUI.storeShopIconIsQuadratic[i]))
                {
                    // Only SpaceCrate has a case here, so clicking any other gem-priced product
                    // does nothing.
                    switch (storeProduct.productID)
                    {
                        case ProductID.SpaceCrate:
                            if (GameDatabase.Instance.SpendGems(storeProduct.gemCost))
                            {
                                // shownGemCount is set to the new balance straight after the
                                // spend.
                                this.shownGemCount = GameDatabase.Instance.GemCount;
                                GameManager.Instance.CollectShopCrate();
                            }
                            else
                            {
                                this.gemsShort = storeProduct.gemCost - GameDatabase.Instance.GemCount;
                                this.drawPopup += this.DrawNeedGemsInShopPopup;
                            }
                            break;
                    }
                }
            }
            else
            {
                // The last argument marks the product as owned when its ID is 0 and DoubleGems is
                // already set. That draws a checkmark instead of a price.
                if (this.DrawShopMoneyItem(this.gemShopGUI.shopProductsRects[i], storeProduct.icon, storeProduct.description, storeProduct.formattedPrice, this.gemShopGUI.storeShopIconIsQuadratic[i], (int)storeProduct.productID == 0 && GameDatabase.Instance.DoubleGems))
                {
                    this.BuyProduct(storeProduct);
                }
            }
        }
    }
	
    /// <summary>
    /// The method lists five real-money gem products and hands any clicked one to BuyProduct.
    /// </summary>
    private void DrawGemsTab()
	{			
		for (int i = 0; i < 5; ++i)
		{
            StoreProduct storeProduct = this.gemShopGUI.storeGemProducts[i];

            if (this.DrawShopMoneyItem(this.gemShopGUI.shopProductsRects[i], storeProduct.icon, storeProduct.description, storeProduct.formattedPrice, this.gemShopGUI.storeGemIconIsQuadratic[i], (int)storeProduct.productID == 0 && GameDatabase.Instance.DoubleGems))
			{
                this.BuyProduct(storeProduct);
			}
		}
	}
    
    /// <summary>
    /// Product ID 0 is refused once DoubleGems is set, and an already-owned popup is queued
    /// instead.
    /// </summary>
    void BuyProduct(StoreProduct sp)
    {
        if ((int)sp.productID == 0 && GameDatabase.Instance.DoubleGems)
        {
			this.drawPopup += this.DrawAlreadyOwnedGemDoublerPopUp;
            return;
		}        
	
        // The state to enter after the purchase is the shop while returnToShop is set, otherwise
        // the state the game came from.
        State followState = returnToShop ? State.Shop : GameManager.Instance.prevState;
        
        // In simulated mode the purchase starts at once without the waiting popup.
        if (GameManager.Instance.simulateShop)
        {
            IAPManager.Instance.Buy(sp.productID, followState);
        }
        else
        {
            // If the store is not initialized, the click has no effect.
            if (IAPManager.Instance.ShopInitialized)
            {
                this.ShowWaitingPopup(PopupWaitingText.ConnectingStore);
                IAPManager.Instance.Buy(sp.productID, followState);
            }
        }
    }

    
    
    /// <summary>
    /// The method draws a framed product with a gem price button. Only that button is clickable,
    /// and its rect is relative to the item group.
    /// </summary>
    private bool DrawShopGemsItem(Rect rect, Texture2D texture, string descriptionText, string buttonText, bool isIconQuadratic)
    {
        bool clicked = false;
        
        GUI.backgroundColor = this.blueGUIColor;
            GUI.BeginGroup(rect, string.Empty, this.smallFrameStyle);
        GUI.backgroundColor = Color.white;
        
            // Texture	
            GUI.DrawTexture(isIconQuadratic ? this.gemShopGUI.productIconQuadraticRect : this.gemShopGUI.productIconRect, texture, ScaleMode.ScaleToFit);
            SFTools.Paint(this.gemShopGUI.productTextRect, descriptionText, this.smallTextAlignLeft);
            
            // Button
            this.DrawGemButton(this.gemShopGUI.productButtonRect, buttonText);
            // This check sits inside the group, so productButtonRect is read in the item's local
            // coordinates.
            if (SFTools.Button(this.gemShopGUI.productButtonRect, string.Empty, this.cleanButtonStyle, this.drawPopup == null))
            {
                SoundManager.Instance.PlaySound(this.commonGUI.standardClick);
                clicked = true;
            }
        
        GUI.EndGroup();
        
        return clicked;
    }
    
    /// <summary>
    /// The method draws a framed product with a price or an owned checkmark. The whole item rect
    /// acts as the button.
    /// </summary>
    private bool DrawShopMoneyItem(Rect rect, Texture2D texture, string descriptionText, string buttonText, bool isIconQuadratic, bool bought = false)
    {            
        GUI.backgroundColor = this.blueGUIColor;
            GUI.BeginGroup(rect, string.Empty, this.smallFrameStyle);
        GUI.backgroundColor = Color.white;

            // Texture	
            GUI.DrawTexture(isIconQuadratic ? this.gemShopGUI.productIconQuadraticRect : this.gemShopGUI.productIconRect, texture, ScaleMode.ScaleToFit);
            SFTools.Paint(this.gemShopGUI.productTextRect, descriptionText, this.smallTextAlignLeft);
            
			if (bought == false)
			{
				SFTools.Paint(this.gemShopGUI.productButtonRect, buttonText, greenButtonSmallTextStyle);
			}
			else
			{
                SFTools.Paint(this.gemShopGUI.productButtonRect, string.Empty, this.inactiveButtonStyle);
				GUI.DrawTexture(this.gemShopGUI.gemDoublerCheckmarkRect, this.commonGUI.checkmarkOnTexture);
			}
        
        GUI.EndGroup();
        
        // The button is placed after EndGroup, so rect is in the parent's coordinates and covers
        // the full item frame. It still reports clicks when bought is true; BuyProduct handles
        // that case.
        if (SFTools.Button(rect, string.Empty, this.cleanButtonStyle, this.drawPopup == null))
        {
            SoundManager.Instance.PlaySound(this.commonGUI.standardClick);
            return true;
        }
        
        return false;
    }
	
    
	/// <summary>
	/// The method paints a price button and puts the gem icon just left of the centred text.
	/// </summary>
	private void DrawGemButton(Rect rect, string text)
	{
		// Draw Button
		SFTools.Paint(rect, text, this.blueButtonStyle);
        
		// CalcMinMaxWidth and DrawTexture are used only on Repaint, since the icon draws nothing
		// useful during other events.
		if (Event.current.type == EventType.Repaint)
		{
            float minWidth = 0.0f;
            float maxWidth = 0.0f;
			this.blueButtonStyle.CalcMinMaxWidth(new GUIContent(text), out minWidth, out maxWidth);
			
        	Rect iconRect = new Rect();
            iconRect.width = this.gemShopGUI.UpgradeButtonGemIconRect.width;
            iconRect.height = this.gemShopGUI.UpgradeButtonGemIconRect.height;
            // For example, with rect.x 0, width 200, text maxWidth 60, icon width 40 and padding
            // 20, x is 0 + 70 - 40 + 20 = 50.
            iconRect.x = rect.x + (rect.width - maxWidth) * 0.5f - iconRect.width + this.blueButtonStyle.padding.left;
            // The icon is centred vertically on the button.
            iconRect.y = rect.y + rect.height * 0.5f - iconRect.height * 0.5f;
            GUI.DrawTexture(iconRect, this.spaceGemIconStyle.normal.background);
		}
	}
	
	private void DrawFullUpgradedButton(Rect rect)
	{
		// The rect parameter is not used; the label and checkmark use the fixed gem shop rects.
		GUI.Label(this.gemShopGUI.productButtonRect, string.Empty, this.inactiveButtonStyle);
        
        // Draw Check Sign
        GUI.DrawTexture(this.gemShopGUI.UpgradeMaxUpgradedIconRect, this.commonGUI.checkmarkOnTexture);
	}
		
	/// <summary>
	/// Setting returnToShop makes the next BuyProduct return to State.Shop after the purchase.
	/// </summary>
	public void ResetReturnToShop()
	{
		returnToShop = true;
	}
	
    // ------------------------------
	// SETUP HIGH SCORE GUI
	// ------------------------------
    
    private void SetupHighScoreGUI()
    {        
        // Rects
		SFTools.ScaleAndRoundToPixels(ref this.highScoreGUI.highScoreBoxRect, this.menuWidth);
		// These rects are scaled by menuWidth because the high score screen draws inside menuRect.
		SFTools.ScaleAndRoundToPixels(ref this.highScoreGUI.highScoreTitleRect, this.menuWidth);
		SFTools.ScaleAndRoundToPixels(ref this.highScoreGUI.highScoreRect, this.menuWidth);
        SFTools.ScaleAndRoundToPixels(ref this.highScoreGUI.tapRect, this.menuWidth);
        SFTools.ScaleAndRoundToPixels(ref this.highScoreGUI.tapTextRect, this.menuWidth);
        // Flips tapRect.y so the stored value counts from the bottom of the screen. For example,
        // Screen.height 1280, height 100 and y 40 give 1140.
        this.highScoreGUI.tapRect.y = Screen.height - this.highScoreGUI.tapRect.height - this.highScoreGUI.tapRect.y;
    }
    
    /// <summary>
    /// The method shows the compound score inside a box and a tap prompt on a black bar. A tap
    /// anywhere moves the game to GameOver.
    /// </summary>
    private void DrawHighScoreGUI()
    {	//BEGIN GROUP
        GUI.BeginGroup(this.menuRect, string.Empty, this.cleanButtonStyle);
            this.DrawBackground(this.highScoreGUI.highScoreBoxRect, true);

            GUI.BeginGroup(this.highScoreGUI.highScoreBoxRect);
            
                GUI.contentColor = Color.white;
					GUI.Label(this.highScoreGUI.highScoreTitleRect, Localized.HIGHSCORE_SCORE, this.headingStyleCentered);
				// The title is drawn white and the score value in the heading colour. White is
				// then restored for the controls that follow.
				GUI.contentColor = this.headingColor;
				
					GUI.Label(this.highScoreGUI.highScoreRect, GameManager.Instance.CompundScore.ToString(), this.headingStyleCentered);
				GUI.contentColor = Color.white;
						
            GUI.EndGroup();
            
            GUI.BeginGroup(this.highScoreGUI.tapRect, string.Empty, this.blackBarStyle);
            
                GUI.color = this.tapTextColor;
                    GUI.Label(this.highScoreGUI.tapTextRect, Localized.REWARD_TAPCONTINUE, this.smallText);
                GUI.color = Color.white;
        
            GUI.EndGroup();
            
            // This full-screen button is placed after the labels, so a tap on any of them also
            // counts. It lies inside the menuRect group, so screenRect is read relative to that
            // group.
            if (GUI.Button(this.screenRect, string.Empty, this.cleanButtonStyle))
            {
                // The delayed Everyplay pause is cancelled before the state change.
                GameManager.Instance.CancelDelayedEveryplayPause();
                GameManager.Instance.ChangeState(State.GameOver);
            }
            
            
            this.DrawScanLine();            
            
            
        //END GROUP
        GUI.EndGroup();
    }
    
	/// <summary>
	/// The high score screen advances the tap text colour and the scan line each update.
	/// </summary>
	private void HighScoreUpdate()
	{
		this.TapTextColorUpdate();
		this.ScanLineUpdate();
	}
	
    // ------------------------------
	// SHOW TAP TEXTURES
	// ------------------------------
	
    public bool ShowTapTextures
    {
        // Turning the property on restarts the animation at frame 0 and schedules the next frame.
        // Turning it off keeps the current index.
        get { return this.showTapTextures; }
        set 
        { 
            this.showTapTextures = value;
            if (value)
            {
                // RealTime time is used for the animation timer.
                this.nextTapTextureTime = RealTime.Instance.time + this.inGameGUI.tapTextureSpeed;
                this.tapTexturesIndex = 0;
            }
        }
    }
    
	
    // ------------------------------
	// SETUP IN GAME GUI
	// ------------------------------

    private void SetupInGameGUI()
    { 
        // spaceGemIconStyle is also read by DrawGemButton in the shop, so this setup must run
        // before any gem button is drawn.
        this.spaceGemIconStyle = this.gameSkin.GetStyle("SpaceGemIcon");
        this.inGameMissionStyle = this.gameSkin.GetStyle("InGameMission");
        this.inGameTextStyle = this.gameSkin.GetStyle("InGameText");

        // Rects
        SFTools.ScaleAndRoundToPixels(ref this.inGameGUI.inGameTextRect, 1f);
        // These overlay rects are scaled with a factor of 1, while the mission text rects below
        // use menuWidth.
        SFTools.ScaleAndRoundToPixels(ref this.inGameGUI.tapTexturesRect, 1f);
        SFTools.ScaleAndRoundToPixels(ref this.inGameGUI.countDownRect, 1f);
        SFTools.ScaleAndRoundToPixels(ref this.inGameGUI.countDownTextRect, 1f);
        SFTools.ScaleAndRoundToPixels(ref this.inGameGUI.countDownFigureRect, 1f);

        for (int i = 0; i < this.inGameGUI.missionTextRect.Length; ++i)
        {
            SFTools.ScaleAndRoundToPixels(ref this.inGameGUI.missionTextRect[i], this.menuWidth);
        }
        
        // The 3D in-game labels reuse the black bar's border and background. Refresh is called
        // after they are assigned.
        ingame3dGui.multiplier.border = blackBarStyle.border;
        ingame3dGui.pointLabel.border = blackBarStyle.border;
        ingame3dGui.pointLabel.Texture = blackBarStyle.normal.background;
        ingame3dGui.gemLabel.border = blackBarStyle.border;
        ingame3dGui.gemLabel.Texture = blackBarStyle.normal.background;
		ingame3dGui.button.scaleFactor = this.menuWidth;
        ingame3dGui.Refresh();   
    }
    
    /// <summary>
    /// The method passes every GUI event to the 3D in-game GUI but paints the 2D overlay only on
    /// Repaint.
    /// </summary>
    private void DrawInGameGUI()
    {
		ingame3dGui.UpdateEvent(Event.current.type, Event.current.mousePosition);
		if(Event.current.type == EventType.Repaint)
		{
			if (showingMissions)
			{
				// Each current mission needs a matching missionTextRect, so the rect array must be
				// at least as long as CurrentMissions.
				for (int i = 0; i < MissionsManager.Instance.CurrentMissions.Length; i++)
				{
					SFTools.Paint(inGameGUI.missionTextRect[i], MissionsManager.Instance.CurrentMissions[i].Description, inGameMissionStyle);
				}
			}
            
            // Count down
            if (GameManager.Instance.CurrentState == State.Countdown)
            {
                GUI.backgroundColor = this.resumeGameRectColor;
                SFTools.Paint(this.inGameGUI.countDownRect, string.Empty, this.simpleFrameStyle);
                GUI.backgroundColor = Color.white;
                
                
                SFTools.Paint(this.inGameGUI.countDownTextRect, Localized.GAME_COUNTDOWN, this.smallText);
                // The remaining time is rounded up. For example, 2.3 seconds shows "3" and exactly
                // 2 shows "2".
                SFTools.Paint(this.inGameGUI.countDownFigureRect, "" + Mathf.Ceil(GameManager.Instance.CountdownTime), this.largeTextCentered);
            }
				
			
			// A black background is set only while the tutorial text is painted.
			if (this.showTutorialMessage)
			{
                GUI.backgroundColor = Color.black;
				SFTools.Paint(this.inGameGUI.inGameTextRect, GameManager.Instance.tutorialManager.TutorialText, this.inGameTextStyle);
                GUI.backgroundColor = Color.white;
			}
				
			if (this.showTapTextures)
            {
                // tapTexturesIndex is kept within the array by InGameUpdate.
                GUI.DrawTexture(this.inGameGUI.tapTexturesRect, this.inGameGUI.tapTextures[this.tapTexturesIndex]);
            }
		}
    }
    
    /// <summary>
    /// This must be called each update for the tap animation to advance. Each elapsed interval
    /// moves to the next texture and wraps to 0 at the end; with 3 textures the order is 0, 1, 2,
    /// 0.
    /// </summary>
    public void InGameUpdate()
    {
        if (this.showTapTextures)
        {
            if (RealTime.Instance.time > this.nextTapTextureTime)
            {
                this.tapTexturesIndex++;
                if (this.tapTexturesIndex == this.inGameGUI.tapTextures.Length)
                {
                    this.tapTexturesIndex = 0;
                }
                this.nextTapTextureTime = RealTime.Instance.time + this.inGameGUI.tapTextureSpeed;
            }
        }
    }
    
    // ------------------------------
	// SETUP MAIN MENU GUI
	// ------------------------------
    
    private void SetupMainMenuGUI()
    {
        // Rects
        SFTools.ScaleAndRoundToPixels(ref this.mainMenuGUI.playButtonRect, 1f);
        // Main menu rects are scaled with a factor of 1, not menuWidth.
        SFTools.ScaleAndRoundToPixels(ref this.mainMenuGUI.pilotButtonRect, 1f);
		for (int i = 0; i < this.mainMenuGUI.mainMenuButtonRect.Length; ++i)
		{
			SFTools.ScaleAndRoundToPixels(ref this.mainMenuGUI.mainMenuButtonRect[i], 1f);
		}
        // Only buttons 0, 1, 3, 4, 5, 9 and 10 are passed through CalculateLowerButton; 2, 6, 7
        // and 8 keep their scaled rects.
        this.mainMenuGUI.mainMenuButtonRect[0] = SFTools.CalculateLowerButton(this.mainMenuGUI.mainMenuButtonRect[0]);
        this.mainMenuGUI.mainMenuButtonRect[1] = SFTools.CalculateLowerButton(this.mainMenuGUI.mainMenuButtonRect[1]);
        this.mainMenuGUI.mainMenuButtonRect[3] = SFTools.CalculateLowerButton(this.mainMenuGUI.mainMenuButtonRect[3]);
        this.mainMenuGUI.mainMenuButtonRect[4] = SFTools.CalculateLowerButton(this.mainMenuGUI.mainMenuButtonRect[4]);        
        this.mainMenuGUI.mainMenuButtonRect[5] = SFTools.CalculateLowerButton(this.mainMenuGUI.mainMenuButtonRect[5]);        
        this.mainMenuGUI.mainMenuButtonRect[9] = SFTools.CalculateLowerButton(this.mainMenuGUI.mainMenuButtonRect[9]);            
        this.mainMenuGUI.mainMenuButtonRect[10] = SFTools.CalculateLowerButton(this.mainMenuGUI.mainMenuButtonRect[10]);         
        for (int i = 0; i < this.mainMenuGUI.mainMenuExclamationRect.Length; ++i)
		{
			SFTools.ScaleAndRoundToPixels(ref this.mainMenuGUI.mainMenuExclamationRect[i], 1f);
		}
        
        // Calculate Icon Positions within move
        float iconRatio = 0.86f;
        // Icon rects are made from the adjusted button rects. Three ratios are used: 0.86, 0.65
        // and button 2's own 0.6.
        float iconRatioLarge = 0.65f;
        
        // mainMenuButtonIconRect and mainMenuButtonRect must each hold at least 11 entries.
        this.mainMenuButtonIconRect[0] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[0], iconRatioLarge);
        this.mainMenuButtonIconRect[1] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[1], iconRatioLarge);
        this.mainMenuButtonIconRect[2] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[2], 0.6f);
        this.mainMenuButtonIconRect[3] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[3], iconRatio);
        this.mainMenuButtonIconRect[4] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[4], iconRatio);
        this.mainMenuButtonIconRect[5] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[5], iconRatio);
        this.mainMenuButtonIconRect[6] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[6], iconRatioLarge);
        this.mainMenuButtonIconRect[7] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[7], iconRatioLarge);
        this.mainMenuButtonIconRect[8] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[8], iconRatio);
        this.mainMenuButtonIconRect[9] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[9], iconRatioLarge);
        this.mainMenuButtonIconRect[10] = SFTools.GetButtonIcon(this.mainMenuGUI.mainMenuButtonRect[10], iconRatio);
        
		SFTools.ScaleAndRoundToPixels(ref this.mainMenuGUI.shopIconRect[0], 1f);
        
        // Only exclamation rects 0 and 4 have their y flipped to count from the bottom, the same
        // way as tapRect.
        this.mainMenuGUI.mainMenuExclamationRect[0].y = Screen.height - this.mainMenuGUI.mainMenuExclamationRect[0].height - this.mainMenuGUI.mainMenuExclamationRect[0].y;
		this.mainMenuGUI.mainMenuExclamationRect[4].y = Screen.height - this.mainMenuGUI.mainMenuExclamationRect[4].height - this.mainMenuGUI.mainMenuExclamationRect[4].y;
        
        // The play and pilot buttons stretch down to just above the first menu button. For
        // example, with button 0 at y 900 and the play button at y 100, the height is 900 - 103 =
        // 797. Button 0 must already be adjusted when this runs.
        this.mainMenuGUI.playButtonRect.height = this.mainMenuGUI.mainMenuButtonRect[0].y - this.mainMenuGUI.playButtonRect.y * 1.03f;
        this.mainMenuGUI.pilotButtonRect.height = this.mainMenuGUI.mainMenuButtonRect[0].y - this.mainMenuGUI.pilotButtonRect.y * 1.03f;
    }
}
