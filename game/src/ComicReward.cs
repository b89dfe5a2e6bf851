/*
 * Reward that unlocks a random still-locked comic and removes it from its pool. Once the pool is
 * empty, the reward gets probability 0 and is marked depleted.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComicReward : RewardItem 
{
	List<Comic> comics = new List<Comic>(); 
	
	public override void Initialize() 
	{
		foreach(Comic comic in ComicManager.Instance.comics) {
			if (!comic.unlocked) comics.Add(comic);
		}
		if (comics.Count == 0) {
			probability = 0.0f;
			depleted = true;
		}
	}

	public override void CollectReward() 
	{
		// Needs at least one comic left in the pool. Random.Range with ints excludes the upper
		// bound, so every remaining index can be drawn.
		int comicAwardId = UnityEngine.Random.Range(0, comics.Count);
		Comic awardedComic = comics[comicAwardId];
		awardedComic.Unlock();
		this.material.mainTexture = comics[comicAwardId].comicTexture;
		this.processedDescription = this.localizedDescription.InsertSubStrings(new string[] {awardedComic.localizedName});
		comics.Remove(awardedComic);
		if (comics.Count == 0) {
			probability = 0.0f;
			depleted = true;
		}
		RewardManager.Instance.ShowComicFrame(true);
	}
	
	public override void ShowRewardMessage() 
	{
		GUIManager.Instance.ShowMessage(Localized.MESSAGE_COMICAVAILABLE);
	}
}
