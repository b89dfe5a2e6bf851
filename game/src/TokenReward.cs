/*
 * Reward that adds one unlock token for a character. It depletes itself once the tokens reach the
 * character's unlockAmount, checked both in Initialize and after each collect.
 */
using UnityEngine;

public class TokenReward : RewardItem 
{
	public Character character;
	
	public override void Initialize() 
	{
		if (GameDatabase.Instance.UnlockTokens[(int)character] >= CharacterManager.Instance.GetCharacter(character).unlockAmount) {
			this.probability = 0.0f;
			this.depleted = true;
		}
	}

	public override void CollectReward() 
	{
	    GameDatabase.Instance.UnlockTokens[(int)character]++;	
		// With an unlockAmount of 5, the fifth token shows "5/5", depletes the reward and lets
		// ShowRewardMessage announce the unlock.
		this.processedDescription = this.localizedDescription.InsertSubStrings(new string[] {GameDatabase.Instance.UnlockTokens[(int)character] + "/" + 
				CharacterManager.Instance.GetCharacter(character).unlockAmount});
		if (GameDatabase.Instance.UnlockTokens[(int)character] >= CharacterManager.Instance.GetCharacter(character).unlockAmount) {
			this.probability = 0.0f;
			this.depleted = true;
		}
	}
	
	public override void ShowRewardMessage() 
	{
		if (this.Depeleted) {
			GUIManager.Instance.ShowMessage(Localized.MESSAGE_UNLOCKABLE.InsertSubStrings(
				new string[] {CharacterManager.Instance.GetCharacter(character).characterName}), 0, character);
		}
	}

}
