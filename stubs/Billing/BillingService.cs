// Stand-in for the app store's billing service that IAPManagerAndroid talks to (a billing
// service, not rebuilt here). It lists the products of its catalog with their prices and answers
// every purchase and restore unpaid, as a cancelled purchase. Only a test's own call may set
// PayPurchases.
using System;
using System.Collections.Generic;

public static class BillingService
{
	// The store's catalog for this app: product id and the price it shows.
	static readonly Dictionary<string, string> catalog = new Dictionary<string, string> {
		{ "US_NG_SH_GemDoubler_01", "$2.99" },
		{ "US_NG_SH_SmallGemStash_01", "$0.99" },
		{ "US_NG_SH_BucketOfGems_01", "$4.99" },
		{ "US_NG_SH_CaseOfGems_01", "$9.99" },
		{ "US_NG_SH_CrateOfGems_01", "$19.99" },
		{ "US_NG_SH_LifePodsSmall_01", "$0.99" },
		{ "US_NG_SH_LifePodsMedium_01", "$1.99" },
		{ "US_NG_SH_LifePodsLarge_01", "$3.99" },
	};
	static readonly List<string> owned = new List<string> ();

	public static bool PayPurchases;

	public static void Connect (Action<bool> onConnected)
	{
		onConnected (true);
	}

	public static void QueryPrices (List<string> skus, Action<Dictionary<string, string>> onPrices)
	{
		Dictionary<string, string> prices = new Dictionary<string, string> ();
		foreach (string sku in skus)
			if (catalog.ContainsKey (sku))
				prices [sku] = catalog [sku];
		onPrices (prices);
	}

	public static void Purchase (string sku, Action<string, bool> onResult)
	{
		bool paid = PayPurchases && catalog.ContainsKey (sku);
		UnityEngine.Debug.Log ("Billing: " + sku + (paid ? " paid" : " not paid"));
		if (paid && !owned.Contains (sku))
			owned.Add (sku);
		onResult (sku, paid);
	}

	public static void Restore (Action<List<string>> onRestored)
	{
		UnityEngine.Debug.Log ("Billing: restore answered " + (PayPurchases ? owned.Count : 0) + " products");
		onRestored (PayPurchases ? new List<string> (owned) : new List<string> ());
	}
}
