/*
 * Picks a reward item at random, with chances proportional to each item's probability weight. The
 * weight total is recomputed when the chosen item reports itself depleted.
 */
using UnityEngine;

public class RewardManager : MonoBehaviour
{
	private static RewardManager instance;
	
	public RewardItem[] rewardItems;

	public Renderer comicFrameRenderer;

	private float probabilitySum = 0;
	
	public static RewardManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	public RewardItem SelectReward()
	{
		float randomProbability = Random.Range(0, probabilitySum);
		
		float probabilityPartialSum = 0;
		int index;
		// The loop walks cumulative weights until the total reaches the draw. Example: weights 1
		// and 3 give a sum of 4, and a draw of 2.5 is first reached at 1+3, so index 1 is chosen.
		for(index = 0; index < rewardItems.Length; index++)
		{
			probabilityPartialSum += rewardItems[index].probability;
			
			if(randomProbability <= probabilityPartialSum)
				break;
		}
		
		rewardItems[index].CollectReward();
		if(rewardItems[index].Depeleted)
		{
			RecalculateProbabilitySum();
		}
		
		return rewardItems[index];
	}

	
	private void Start()
	{
		foreach(RewardItem item in rewardItems)
			item.Initialize();
		
		RecalculateProbabilitySum();
	}
	
	private void RecalculateProbabilitySum()
	{
		probabilitySum = 0;
		foreach(RewardItem item in rewardItems)
		{
			probabilitySum += item.probability;
		}
	}

	public void ShowComicFrame(bool show)
	{
		comicFrameRenderer.enabled = show;
	}
}
