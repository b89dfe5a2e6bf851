/*
 * Grants a random whole number of hundreds of gems. The +1 makes the maximum reachable, so 2 and 5
 * give 200, 300, 400 or 500.
 */
using UnityEngine;

public class GemRewardWholeHundreds : RewardItem 
{
	[SerializeField]
	private int minAmountInHundreds, maxAmountInHundreds;
	
	public override void CollectReward() 
	{
		int finalValue = Random.Range(minAmountInHundreds, maxAmountInHundreds+1) * 100;
		GameDatabase.Instance.AddGems(finalValue);
		this.processedDescription = this.localizedDescription.InsertSubStrings(new string[] {finalValue.ToString()});
	}
}
