/*
 * Builds a table of store products, keyed by the ProductID name, once the billing connection
 * succeeds. UpdateProductPrices sends those keys for prices, and OnPrices writes the prices back
 * onto the shop's product entries. Buy and Restore store the state to go back to, and the billing
 * callbacks read it in Finish. A second Buy or Restore made before the first one answers replaces
 * that stored state for both of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store back-end on Android: products, prices, purchases and restores go through the billing
/// service. A product is granted only when the service says it was paid; either way the waiting
/// popup is cleared and the game returns to the state the purchase was made from.
/// </summary>
public class IAPManagerAndroid : AIAPManager
{
	private State returnState;

	public override void Start(bool isTest)
	{
		// products stays null, and so ShopInitialized stays false, until OnConnected reports a
		// successful connection.
		BillingService.Connect(OnConnected);
	}

	private void OnConnected(bool connected)
	{
		// On failure the table is never built, so UpdateProductPrices returns early after this.
		if (!connected)
		{
			Debug.LogWarning("The billing service is unavailable.");
			return;
		}
		products = new Dictionary<string, StoreProduct>();
		// Gem products are set with the indexer, so a later product with the same name replaces an
		// earlier one.
		foreach (StoreProduct p in GUIManager.Instance.gemShopGUI.storeGemProducts)
		{
			products[Enum.GetName(typeof(ProductID), p.productID)] = p;
		}
		foreach (StoreProduct p in GUIManager.Instance.gemShopGUI.storeShopProducts)
		{
			string name = Enum.GetName(typeof(ProductID), p.productID);
			// Shop products priced in gems are left out. A name already taken by a gem product
			// keeps the gem product.
			if (!p.useGems && !products.ContainsKey(name))
			{
				products.Add(name, p);
			}
		}
	}

	public override void OnUpdate()
	{
	}

	public override void OnEnable()
	{
	}

	public override void OnDisable()
	{
	}

	public override void UpdateProductPrices()
	{
		if (products == null)
		{
			return;
		}
		BillingService.QueryPrices(new List<string>(products.Keys), OnPrices);
	}

	private void OnPrices(Dictionary<string, string> prices)
	{
		// Prices are written onto every listed product whose name has a price, including
		// gem-priced shop products that were left out of the table. Products with no price keep
		// their current formattedPrice.
		List<StoreProduct> listed = new List<StoreProduct>(GUIManager.Instance.gemShopGUI.storeGemProducts);
		listed.AddRange(GUIManager.Instance.gemShopGUI.storeShopProducts);
		foreach (StoreProduct p in listed)
		{
			string name = Enum.GetName(typeof(ProductID), p.productID);
			if (prices.ContainsKey(name))
			{
				p.formattedPrice = prices[name];
			}
		}
	}

	public override void Buy(ProductID productID)
	{
		// With no return state given, the purchase returns to GameManager's previous state.
		Buy(productID, GameManager.Instance.prevState);
	}

	public override void Buy(ProductID productID, State returnState)
	{
		this.returnState = returnState;
		BillingService.Purchase(Enum.GetName(typeof(ProductID), productID), OnPurchased);
	}

	public override void Restore()
	{
		returnState = GameManager.Instance.prevState;
		BillingService.Restore(OnRestored);
	}

	private void OnPurchased(string sku, bool paid)
	{
		if (paid)
		{
			// The sku is parsed back to a ProductID. Enum.Parse throws if the sku is not one of
			// its names.
			Grant((ProductID)Enum.Parse(typeof(ProductID), sku));
		}
		else
		{
			Debug.Log("Purchase of " + sku + " was not paid.");
		}
		// Runs whether or not the purchase was paid, so the popup is always cleared.
		Finish();
	}

	private void OnRestored(List<string> ownedSkus)
	{
		// Only the gem doubler is kept for good; the other products are used up when bought.
		if (ownedSkus.Contains(Enum.GetName(typeof(ProductID), ProductID.US_NG_SH_GemDoubler_01)) && !GameDatabase.Instance.DoubleGems)
		{
			Grant(ProductID.US_NG_SH_GemDoubler_01);
		}
		Finish();
	}

	private void Finish()
	{
		GUIManager.Instance.drawPopup = null;
		GameManager.Instance.ChangeState(returnState);
	}

	private void Grant(ProductID productID)
	{
		// The doubler sets its flag, also adds its amount as gems, and shows two messages. The
		// three life pod packs add to Lifepods, and every other product adds gems.
		int amount = GUIManager.Instance.gemShopGUI.GetProductRecivedAmount(productID);
		switch (productID)
		{
			case ProductID.US_NG_SH_GemDoubler_01:
				GameDatabase.Instance.DoubleGems = true;
				GameDatabase.Instance.AddGems(amount);
				GUIManager.Instance.ShowMessage(Localized.MESSAGE_DOUBLERBOUGHT);
				GUIManager.Instance.ShowMessage(Localized.MESSAGE_ADDEDGEMS.InsertSubStrings(amount.ToString()));
				break;
			case ProductID.US_NG_SH_LifePodsSmall_01:
			case ProductID.US_NG_SH_LifePodsMedium_01:
			case ProductID.US_NG_SH_LifePodsLarge_01:
				GameDatabase.Instance.Lifepods += amount;
				GUIManager.Instance.ShowMessage(Localized.MESSAGE_ADDEDLIFEPODS.InsertSubStrings(amount.ToString()));
				break;
			default:
				GameDatabase.Instance.AddGems(amount);
				GUIManager.Instance.ShowMessage(Localized.MESSAGE_ADDEDGEMS.InsertSubStrings(amount.ToString()));
				break;
		}
	}
}
