/*
 * Simulates the in-app purchase manager without a store. Start fills the product table from the
 * gem shop GUI and gives every product a test price. Each Buy grants the product's reward at once
 * and returns the game to a given state. The lifecycle and price-refresh hooks do nothing.
 */
using System;
using UnityEngine;

public class IAPManagerEditor : AIAPManager
{
	public IAPManagerEditor ()
	{
	}

	public override void Start (bool isTest)
	{
		products = new System.Collections.Generic.Dictionary<string, StoreProduct>();
		foreach (StoreProduct p in GUIManager.Instance.gemShopGUI.storeGemProducts)
		{
			// Keys are the enum names of the product IDs; Dictionary.Add throws if two gem
			// products share an ID.
			products.Add(Enum.GetName(p.productID.GetType(), p.productID), p);
		}

		foreach (StoreProduct p in GUIManager.Instance.gemShopGUI.storeShopProducts)
		{
			string name = Enum.GetName(p.productID.GetType(), p.productID);
			// Shop products priced in gems are skipped, as are names already added from the gem
			// list.
			if (!p.useGems && !products.ContainsKey(name))
			{
				products.Add(name, p); 
			}
		}
		
		for (int i = 0; i < GUIManager.Instance.gemShopGUI.storeGemProducts.Length; i++)
		{
			// The display price is the test price prefixed with DKK, so a testPrice of 5 gives
			// DKK5.
			GUIManager.Instance.gemShopGUI.storeGemProducts[i].formattedPrice = "DKK"+GUIManager.Instance.gemShopGUI.storeGemProducts[i].testPrice;
		}
		
		for (int i = 0; i < GUIManager.Instance.gemShopGUI.storeShopProducts.Length; i++)
		{
			GUIManager.Instance.gemShopGUI.storeShopProducts[i].formattedPrice = "DKK"+GUIManager.Instance.gemShopGUI.storeShopProducts[i].testPrice;
		}
	}
	
	public override void OnUpdate ()
	{
	}
	
	public override void OnEnable ()
	{
	}
	
	public override void OnDisable ()
	{
	}
	
	public override void UpdateProductPrices ()
	{

	}

	public override void Buy (ProductID productID)
	{
		TestPurchaseSuccessful(productID, GameManager.Instance.prevState);
	}

	public override void Buy (ProductID productID, State returnState)
	{
		TestPurchaseSuccessful(productID, returnState);
	}

	public override void Restore ()
	{
		// Restoring simulates buying the gem doubler and returns to the previous state.
		Buy(ProductID.US_NG_SH_GemDoubler_01);
	}

	private void TestPurchaseSuccessful(ProductID productId, State returnState)
	{
		switch (productId)
		{
			case ProductID.US_NG_SH_SmallGemStash_01:
			case ProductID.US_NG_SH_BucketOfGems_01:
			case ProductID.US_NG_SH_CaseOfGems_01:
			case ProductID.US_NG_SH_CrateOfGems_01:
			{
				int gemsGained = GUIManager.Instance.gemShopGUI.GetProductRecivedAmount(productId);
				GUIManager.Instance.ShowMessage(Localized.MESSAGE_ADDEDGEMS.InsertSubStrings(gemsGained.ToString()));

				GameDatabase.Instance.AddGems(gemsGained);

				break;
			}
			case ProductID.US_NG_SH_GemDoubler_01:
			{
				int gemsGained = GUIManager.Instance.gemShopGUI.GetProductRecivedAmount(ProductID.US_NG_SH_GemDoubler_01);

				// The doubler sets the double-gems flag, adds its listed gem amount, and then
				// shows two messages.
				GameDatabase.Instance.DoubleGems = true;
				GameDatabase.Instance.AddGems(gemsGained);

				GUIManager.Instance.ShowMessage(Localized.MESSAGE_DOUBLERBOUGHT);
				GUIManager.Instance.ShowMessage(Localized.MESSAGE_ADDEDGEMS.InsertSubStrings(gemsGained.ToString()));
				break;
			}
			case ProductID.US_NG_SH_LifePodsSmall_01:
			case ProductID.US_NG_SH_LifePodsMedium_01:
			case ProductID.US_NG_SH_LifePodsLarge_01:
			{
				int lifepodsGained = GUIManager.Instance.gemShopGUI.GetProductRecivedAmount(productId);
				GUIManager.Instance.ShowMessage(Localized.MESSAGE_ADDEDLIFEPODS.InsertSubStrings(lifepodsGained.ToString()));

				GameDatabase.Instance.Lifepods += lifepodsGained;

				break;
			}
			default:
			{
				// Unknown products grant nothing but still close the popup and change state below.
				Debug.LogError("Unhandled product type!");
				break;
			}
		}

		GUIManager.Instance.drawPopup = null;
		GameManager.Instance.ChangeState(returnState);
	}
}
