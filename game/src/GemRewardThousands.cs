/*
 * Grants AmountInThousands times 1000 gems, so 3 gives 3000, and writes that number into the
 * description.
 */
using UnityEngine;

public class GemRewardThousands : RewardItem 
{
	[SerializeField]
	private int AmountInThousands;
	
	public override void CollectReward() 
	{
		int finalValue = AmountInThousands * 1000;
		GameDatabase.Instance.AddGems(finalValue);
		this.processedDescription = this.localizedDescription.InsertSubStrings(new string[] {finalValue.ToString()});
	}
}
