/*
 * Holds shop prices and rebuilds the five boost prices on each UpdateBoostPrices call: every boost
 * returns to its base price, then one random boost may become free.
 */
using System;
using UnityEngine;

[Serializable]
public class PriceManager
{
	public int runsBeforeFreeBoosts;
	public float freeBoostChance;
	public int repairDroidBasePrice = 600;
	public int boostChargerBasePrice = 1000;
	public int tripleScoreBasePrice = 1500;
	public int superFuelBasePrice = 2000;
	public int boostDurationBasePrice = 3000;
	public int[] characterBasePrices = new int[] {0, 0, 50000, 0, 95000};
	
	private int[] boostPrices = new int[5];
	private int repairDroid {
		get { return repairDroidBasePrice; }
	}
	private int boostCharger {
		get { return boostChargerBasePrice; }
	}
	private int tripleScore {
		get { return tripleScoreBasePrice; }
	}
	private int superFuel {
		get { return superFuelBasePrice; }
	}
	private int boostDuration {
		get { return boostDurationBasePrice; }
	}
	
	public int[] upgradePrices = new int[] {1000, 2500, 5000, 10000, 25000, 50000};

	public void UpdateBoostPrices()
	{
		this.ResetBoostPrices();
		
		// A free boost needs at least runsBeforeFreeBoosts runs since a boost was last used, then
		// a winning roll. A freeBoostChance of 0.25 wins about one time in four.
		if(GameDatabase.Instance.RunsSinceLastBoostUse >= this.runsBeforeFreeBoosts && UnityEngine.Random.value < this.freeBoostChance)
		{
			this.boostPrices[UnityEngine.Random.Range(0, this.boostPrices.Length)] = 0;
		}
	}
	
	public int[] GetBoostPrices()
	{
		// Returns the stored array itself, indexed as repair droid, boost charger, triple score,
		// super fuel, boost duration.
		return this.boostPrices;
	}

	private void ResetBoostPrices()
	{
		this.boostPrices[0] = this.repairDroid;
		this.boostPrices[1] = this.boostCharger;
		this.boostPrices[2] = this.tripleScore;
		this.boostPrices[3] = this.superFuel;
		this.boostPrices[4] = this.boostDuration;
	}
}
