/*
 * Grants a random number of gems and shows it in the description. Range excludes maxAmount, so 10
 * and 20 give 10 to 19.
 */
using UnityEngine;

public class GemReward : RewardItem 
{
	[SerializeField]
	private int minAmount, maxAmount;
	
	public override void CollectReward() 
	{
		int finalValue = Random.Range(minAmount, maxAmount);
		GameDatabase.Instance.AddGems(finalValue);
		this.processedDescription = this.localizedDescription.InsertSubStrings(new string[] {finalValue.ToString()});
	}
}
