/*
 * Lazily created singleton holding player progress, persisted through CPlayerPrefs. Most values
 * are cached in nullable fields that are read from prefs, with a default, on first access and
 * written through on every set. Boost slots, mission indices, flags and unlocked characters are
 * each packed into a single int. The condition mask is different: it lives only in memory, and
 * UpdateActiveBoosts rebuilds it from the persisted boost slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameDatabase {

	private static GameDatabase instance = null;
	/// <summary>
	/// Indexed by the MissionType value; a mission level key is its prefix followed by the mission
	/// index, for example prefix "S" with index 3 gives "S3".
	/// </summary>
	private string[] missionPrefix = new string[]{ "P", "S", "M", "T"};

	/// <summary>
	/// The instance is created on first access and is a plain object, not a MonoBehaviour.
	/// </summary>
	public static GameDatabase Instance { get {
		if (instance == null)
			instance = new GameDatabase();
		return instance;
	} }
	
	private GameDatabase() {
		//Inialize fields that are just instances
		MissionTypeLevel = new MissionTypeLevelClass();
		UnlockTokens = new UnlockTokenClass();
		Comics = new ComicClass();
		Upgrades = new UpgradeClass();
		Exclamations = new ExclamationClass();
	}
	#region Fields
	public MissionTypeLevelClass MissionTypeLevel;
	public UnlockTokenClass UnlockTokens;
	public ComicClass Comics;
	public UpgradeClass Upgrades;
	public ExclamationClass Exclamations;
	#endregion

	int? gemCount;
	public int GemCount { get {
			if (!gemCount.HasValue)
				gemCount = CPlayerPrefs.GetInt("Gems", 7777777);
			return gemCount.Value;
	} private set {
			gemCount = value;
			CPlayerPrefs.SetInt("Gems", value);
	} } 

	int? lifepods;
	public int Lifepods { get {
			if (!lifepods.HasValue)
				lifepods = CPlayerPrefs.GetInt("Lifepods", 77777);
			return lifepods.Value;
	} set {
			lifepods = value;
			CPlayerPrefs.SetInt("Lifepods", value);
	} }
	#region BoostHandling
	int? activeBoostsInt;
	/// <summary>
	/// Each of the three slots takes one byte, with the boost type in the high nibble and the uses
	/// left in the low nibble. Slot 0 is in bits 16–23, slot 1 in bits 8–15 and slot 2 in bits 0–7.
	/// For example, 0x123456 gives types 1, 3 and 5 with uses 2, 4 and 6.
	/// </summary>
	void LoadBoosts(){
		activeBoostsInt = CPlayerPrefs.GetInt("ActiveBoosts", 5460819);	

		activeBoosts = new BoostType[]{
			(BoostType)((activeBoostsInt.Value & 0x00F00000) >> 20),
			(BoostType)((activeBoostsInt.Value & 0x0000F000) >> 12),
			(BoostType)((activeBoostsInt.Value & 0x000000F0) >> 4),
		};

		boostsUsesLeft = new int[3] { (activeBoostsInt.Value & 0x000F0000) >> 16, (activeBoostsInt.Value & 0x00000F00) >> 8, (activeBoostsInt.Value & 0x0000000F) };
	}
	void SaveBoosts(){
		// This is the inverse of LoadBoosts, so each type and each use count must fit in 0..15 to
		// come back unchanged.
		activeBoostsInt = (int)activeBoosts[0] << 20 | boostsUsesLeft[0] << 16 | (int)activeBoosts[1] << 12 | boostsUsesLeft[1] << 8 | (int)activeBoosts[2] << 4 | boostsUsesLeft[2];
		CPlayerPrefs.SetInt("ActiveBoosts", activeBoostsInt.Value);
	}
	BoostType[] activeBoosts;
	public BoostType[] ActiveBoosts { get { 
			// Both boost arrays share this single load check, so reading either one loads both.
			if (!activeBoostsInt.HasValue)
				LoadBoosts();

			return activeBoosts;
		} set {
			// The check compares references, so editing the returned array's elements and
			// assigning that same array back saves nothing. UpdateUsesLeftForActiveBoosts edits
			// the arrays in place and then calls SaveBoosts directly.
			if (activeBoosts != value){
				activeBoosts = value;
				SaveBoosts();
			}

	} }
	
	int[] boostsUsesLeft;
	public int[] ActiveBoostUsesLeft { get { 
			if (!activeBoostsInt.HasValue)
				LoadBoosts();

			return boostsUsesLeft;
		} set {
			if (boostsUsesLeft != value){
				boostsUsesLeft = value;
				SaveBoosts();
			}
	} }

	/// <summary>
	/// Sets each boost condition bit according to whether any of the three slots holds that boost.
	/// </summary>
	public void UpdateActiveBoosts() {
		SetCondition (ConditionType.RepairDroid, BoostArrayContains (BoostType.RepairDroid));
		SetCondition (ConditionType.PowerShield, BoostArrayContains (BoostType.PowerShield));
		SetCondition (ConditionType.EMP, BoostArrayContains (BoostType.EMP));
		SetCondition (ConditionType.PowerupDuration, BoostArrayContains (BoostType.PowerupDuration));
		SetCondition (ConditionType.ScoreChaser, BoostArrayContains (BoostType.ScoreChaser));
	}

	public void ResetActiveBoosts(){
		SetCondition (ConditionType.RepairDroid, false);
		SetCondition (ConditionType.PowerShield, false);
		SetCondition (ConditionType.EMP, false);
		SetCondition (ConditionType.PowerupDuration, false);
		SetCondition (ConditionType.ScoreChaser, false);
	}
	private bool BoostArrayContains(BoostType boostType){
		bool result = false;
		foreach (BoostType boost in ActiveBoosts)
			if (boost == boostType)
				result = true;
		return result;
	}
	#endregion

	#region Flags
	public bool Sound { get {
		return GetFlag (DBFlags.Sound);
	} set {
        SetFlag (DBFlags.Sound, value);
	} }

	public bool RenewBoosts { get {
		return GetFlag (DBFlags.RenewBoosts);
	} set {
		SetFlag (DBFlags.RenewBoosts, value);
	} }
	
	public bool DoubleGems { get {
		return GetFlag (DBFlags.DoubleGems);
	} set {
		SetFlag (DBFlags.DoubleGems, value);
	} }

	public bool Tutorial { get {
		return GetFlag (DBFlags.Tutorial);
	} set {
		SetFlag (DBFlags.Tutorial, value);
	} }
	public bool TutorialCompleted { get {
		return GetFlag (DBFlags.TutorialCompleted);
	} set {
		SetFlag (DBFlags.TutorialCompleted, true);
	} }
	public bool AppRated { get {
		return GetFlag (DBFlags.AppRated);
	} set {
		SetFlag (DBFlags.AppRated, value);
	} }
	public bool FacebookReward { get {
		return GetFlag (DBFlags.FacebookReward);
	} set {
		SetFlag (DBFlags.FacebookReward, value);
	} }

	public void ToggleFlag(DBFlags flag){
		SetFlag (flag, !GetFlag (flag));
	}


	DBFlags? flags;
	private DBFlags Flags { get { 
		if (!flags.HasValue)
			flags = (DBFlags)CPlayerPrefs.GetInt("Flags", 9);
		return flags.Value;
	} set {
		CPlayerPrefs.SetInt("Flags", (int)value);
	} }

	/// <summary>
	/// With a multi-bit flag this is true only if all of its bits are set.
	/// </summary>
	private bool GetFlag(DBFlags flag){
		return ((Flags & flag) == flag);
	}
	private void SetFlag(DBFlags flag, bool value) {
		// Updates the cache and writes the whole mask, so the other flags are kept.
		flags = value ? Flags | flag : Flags & ~flag;
		CPlayerPrefs.SetInt("Flags", (int)flags.Value);
	}
	#endregion

	/// <summary>
	/// If the balance is too low, this returns false and changes nothing. Otherwise the achievement
	/// event fires before the deduction. For example, with 10 gems, spending 15 fails, and spending
	/// 4 leaves 6.
	/// </summary>
	public bool SpendGems(int amount){
		if (GemCount < amount)
			return false;
        AchievementManager.Instance.HandleEvent(AchievementEventType.GemsUsed, amount);
		GemCount -= amount;
		
		return true;
	}

	public void AddGems(int amount){
		GemCount += amount;
	}

	/// <summary>
	/// Each non-empty slot loses one use. When a slot reaches 0 it is reset to 3 uses and cleared
	/// to None, unless RenewBoosts is set. For example, a slot with 1 use left becomes 3 uses with
	/// no boost when RenewBoosts is off.
	/// </summary>
	public void UpdateUsesLeftForActiveBoosts(){
		bool anyBoostsUsed = false;
		for (int i = 0; i < 3; i++)
			if (ActiveBoosts[i] != BoostType.None){
				ActiveBoostUsesLeft[i]-- ;
				if (ActiveBoostUsesLeft[i] == 0){
					ActiveBoostUsesLeft[i] = 3;
					if (!GameDatabase.Instance.RenewBoosts)
						ActiveBoosts[i] = BoostType.None;
				}
				anyBoostsUsed = true;
			}

		if (anyBoostsUsed)
			SaveBoosts();
	}

	#region ConditionHandling
	/// <summary>
	/// Not persisted; it starts at zero on each launch until UpdateActiveBoosts fills it.
	/// </summary>
	ConditionType conditionMask;
	public ConditionType ConditionMask { get { return conditionMask;
		} }
	
    public bool GetCondition(ConditionType condition){
        return ((conditionMask & condition) == condition);
    }

    public void SetCondition(ConditionType condition, bool state)
    {
        conditionMask = (state ? conditionMask | condition : conditionMask & ~condition);
    }

	/// <summary>
	/// True when none of the five boost condition bits is set; other condition bits are ignored.
	/// </summary>
	public bool noBoostsActive { get {
			return (conditionMask & (ConditionType.RepairDroid | ConditionType.PowerShield | ConditionType.EMP | ConditionType.PowerupDuration | ConditionType.ScoreChaser)) == 0;
	}}

	/// <summary>
	/// Counts the persisted slots that are not None, regardless of the condition mask.
	/// </summary>
	public int NumOfActiveBoosts { get {
			int result = 0;
			foreach (BoostType boost in ActiveBoosts)
				if (boost != BoostType.None)
					result++;

			return result;
	} }

	#endregion

	#region MissionHandling
	int? currentMissionsIndices;
	int[] currentMissionsIndicesArray;
	//Load from PlayerPrefs
	public int[] CurrentMissions { get { 
			if (!currentMissionsIndices.HasValue){
				currentMissionsIndices = CPlayerPrefs.GetInt("MissionIndices", 16777215);
				// Holds one byte per mission type for the first three types, so for example
				// 0x030201 gives [1, 2, 3].
				currentMissionsIndicesArray = new int[] { currentMissionsIndices.Value & 0x000000FF, (currentMissionsIndices.Value & 0x0000FF00) >> 8, (currentMissionsIndices.Value & 0x00FF0000) >> 16 };
			}
			return currentMissionsIndicesArray;
	} set {
		currentMissionsIndicesArray = value;
		SaveCurrentMissionIndices();
	} }
	
	/// <summary>
	/// The array is built only by the CurrentMissions getter, so that getter must be read first,
	/// and missionType must be 0..2.
	/// </summary>
	public void SetCurrentMission(MissionType missionType, int index){
		currentMissionsIndicesArray[(int)missionType] = index;
		SaveCurrentMissionIndices();
	}
	private void SaveCurrentMissionIndices(){
		// Each index must be 0..255, or it spills into the neighbouring byte.
		currentMissionsIndices = currentMissionsIndicesArray[0] | currentMissionsIndicesArray[1] << 8 | currentMissionsIndicesArray[2] << 16;
		CPlayerPrefs.SetInt("MissionIndices", currentMissionsIndices.Value);
	}
	//because mission progress is significantly larger amount of data, it shouldn't be in the memory at all times. 
	public void SetMissionLevel(MissionType missionType, int index, int level){
		// Mission levels have one prefs key each and are not cached; an unset level reads as 1.
		CPlayerPrefs.SetInt( missionPrefix[(int)missionType] + index, level);
	}
	
	public int GetMissionLevel(MissionType missionType, int index){
		return CPlayerPrefs.GetInt( missionPrefix[(int)missionType] + index, 1);
	}
	#endregion

	#region ChracterHandling
	CharacterMask? unlockedCharacters;
	/// <summary>
	/// A bitmask with one bit per character, where bit n stands for character n.
	/// </summary>
	CharacterMask UnlockedCharacters { get { 
		if (!unlockedCharacters.HasValue)
			unlockedCharacters = (CharacterMask)CPlayerPrefs.GetInt("UnlockedCharacters", 1);		
		return unlockedCharacters.Value;
	} set {
		unlockedCharacters = value;
		CPlayerPrefs.SetInt("UnlockedCharacters", (int)value);
	} }
	
	public bool IsCharacterUnlocked(CharacterMask character){
		// With a multi-bit mask, this is true only if every character in it is unlocked.
		return ((UnlockedCharacters & character) == character);
	}
	
	public void UnlockCharacter(Character character){
		var args = new Dictionary<string, string> {
			{ "Name", CharacterManager.Instance.CharacterScripts[character].characterName }};
		FlurryManager.LogEvent( "Character Unlocked", args);
		// Sets bit 2^character, so character 3 sets the bit with value 8.
		UnlockedCharacters = (CharacterMask)((int)UnlockedCharacters | (int)Mathf.Pow (2, (int)character));
	}
	
	int? selectedCharacterIndex;
	public Character SelectedCharacter { get {
		if (!selectedCharacterIndex.HasValue)
			selectedCharacterIndex = CPlayerPrefs.GetInt("SelectedCharacter", 0);
		return (Character)selectedCharacterIndex.Value;
	} set {
		selectedCharacterIndex = (int)value; 
		CPlayerPrefs.SetInt("SelectedCharacter", selectedCharacterIndex.Value);
	} }
	#endregion

	#region ClassicMode
	int? highScore;
	public int HighScore { get { 
		if (!highScore.HasValue)
			highScore = CPlayerPrefs.GetInt("HighScore", 0);
			
			return highScore.Value;
	} set {
		highScore = value;
		CPlayerPrefs.SetInt("HighScore", value);
	} }
	
	int? runsSinceLastBoostUse;
	public int RunsSinceLastBoostUse { get {
		if (!runsSinceLastBoostUse.HasValue)
			runsSinceLastBoostUse = CPlayerPrefs.GetInt ("RunsSinceLastBoostUse", 0);
		return runsSinceLastBoostUse.Value;
	} set {
		runsSinceLastBoostUse = value;
		CPlayerPrefs.SetInt("RunsSinceLastBoostUse", value);
	} }
	#endregion

	#region Achievements
	public int GetAchievementProgress(string achievementID){
		return CPlayerPrefs.GetInt("Achievement" + achievementID, 0);
	}

	public void SetAchievementProgress(string achievementID, int progress){
		CPlayerPrefs.SetInt("Achievement" + achievementID, progress);
	}
	#endregion

	#region Crates
	DateTime? lastDailyCrateDate;
	public DateTime LastDailyCrateDate { get { 
		if (!lastDailyCrateDate.HasValue)
			lastDailyCrateDate = DateTime.Parse(CPlayerPrefs.GetString("DailyCrateDate", new DateTime(2013, 12, 23).ToString()));
		return lastDailyCrateDate.Value;
	} set {
		lastDailyCrateDate = value;
		CPlayerPrefs.SetString("DailyCrateDate", value.ToString());
	} }
	#endregion
	
	#region Exclamationing
	int? newHighScoreCount;
	public int NewHighScoreCount { get { 
		if (!newHighScoreCount.HasValue)
			newHighScoreCount = CPlayerPrefs.GetInt("NewHigeScoreCount", 0);
		return newHighScoreCount.Value;
	} set {
		newHighScoreCount = value;
		CPlayerPrefs.SetInt( "NewHigeScoreCount", value);
	} }
	
	int? plus2K;
	public int Plus2K { get { 
		if (!plus2K.HasValue)
			plus2K = CPlayerPrefs.GetInt("Plus2K", 0);
			
			return plus2K.Value;
	} set {
		plus2K = value;
		CPlayerPrefs.SetInt("Plus2K", value);
	} }
	
	int? ratingPopupCount;
	public int RatingPopupCount { get { 
		if (!ratingPopupCount.HasValue)
			ratingPopupCount = CPlayerPrefs.GetInt("RatingPopupCount", 0);
			
			return ratingPopupCount.Value;
	} set {
		ratingPopupCount = value;
		CPlayerPrefs.SetInt("RatingPopupCount", value);
	} }
	
	public bool ShowExclamationMark(ExclamationMark mark){
		// Shows the mark while the stored count for it is below the value
		// ExclamationTracker.Exclamation holds at the same index.
		if (Exclamations[(int)mark] < ExclamationTracker.Exclamation[(int)mark])
			return true;
		else 
			return false;
	}
	#endregion
	
	#region Facebook
	string facebookUserID;
	public string FacebookUserID { 
		get {
			// null marks "not yet loaded", because a string cannot use the nullable pattern the
			// other fields use.
			if (facebookUserID == null)
				facebookUserID = CPlayerPrefs.GetString ("FBUID", "-1");
			return facebookUserID;
				
		} set {
			facebookUserID = value;
			CPlayerPrefs.SetString("FBUID", value);
		} 
	}
	#endregion
}
