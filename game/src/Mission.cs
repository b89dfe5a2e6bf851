/*
 * Describes a mission whose goal and reward grow with a stored level. Initialize reads the level
 * from GameDatabase, and Setup derives the goal, reward and description and clears progress.
 * HandleEvent adds event values to the progress when the event and condition masks match. On
 * reaching the goal, the mission shows a message, pays the reward, reports an achievement event
 * and raises the stored level for the next Setup.
 */
using UnityEngine;

[System.Serializable]
public class Mission
{
	public string name;
	public void Initialize(MissionType missionType, int index)
	{
		this.missionType = missionType;
		this.index = index;
		
		level = GameDatabase.Instance.GetMissionLevel(missionType, index);
	}

	// Unity's weird salvation mode doesn't keep track of the mission level, hence this method.
	public void SetLevel(int level)
	{
		this.level = level;
	}

	public LocalizedString baseLocalizedDescription;
	private string description;
	public string Description
	{
		get
		{
			return description;
		}
	}
	
	public int baseGoal;
	public int baseReward;
	
	public int maxLevel;
	public int goalIncrementSteps;
	public int rewardIncrementSteps;
	public int introduceMissionAt;
	
	private int level;
	private int Level
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
			// Only this setter writes through to GameDatabase; Initialize and SetLevel change the
			// field alone.
			GameDatabase.Instance.SetMissionLevel(missionType, index, level);
		}
	}
	
	private int goal;
	public int Goal
	{
		get
		{
			return goal;
		}
	}
	
	private int progressCounter;
	public int Progress
	{
		get
		{
			return progressCounter;
		}
	}
	
	private int reward;
	
	[HideInInspector]
	public MissionType missionType;
	
	[HideInInspector]
	public int index;
	
	private bool completed;
	public bool Completed
	{
		get
		{
			return completed;
		}
	}
	
	public bool hideAmoundLeftOnPauseScreen;
	
	[MissionEventType]
	public MissionEventType eventMask;
	
	[ConditionType]
	public ConditionType conditionMask;
	
	[MissionEventType]
	public MissionEventType resetEventMask;
	
	public void Setup()
	{
		// Example: baseGoal 10, goalIncrementSteps 5 and level 2 give a goal of 20.
		goal = baseGoal + goalIncrementSteps * Level;
		
		// Example: baseReward 50, rewardIncrementSteps 20 and level 2 give 90, which is clamped up
		// to 100; the result never goes above 600.
		reward = Mathf.Clamp(baseReward + rewardIncrementSteps * Level, 100, 600);
		
		progressCounter = 0;
		
		description = baseLocalizedDescription.InsertSubStrings(goal.ToString());
		
		completed = false;
	}

	public void Reset()
	{
		progressCounter = 0;
	}
	
	public void HandleEvent(MissionEventType e, int value)
	{
		if(completed)
			return;
		
		// If eventMask has any bit set in mask.
		if((e & eventMask) != 0)
		{
			// Every bit in conditionMask must be set in the database mask, so a zero conditionMask
			// always passes.
			if((conditionMask & GameDatabase.Instance.ConditionMask) == conditionMask)
			{
				progressCounter += value;
				CheckForGoalCondition();
			}
		}
		else if((e & resetEventMask) != 0)
		{
			// A reset event applies only when the event shares no bits with eventMask.
			progressCounter = 0;
		}
	}

	private void CheckForGoalCondition()
	{
		if(progressCounter >= goal)
		{
			GUIManager.Instance.ShowMessage(Localized.MESSAGE_MISSIONCOMPLETE.InsertSubStrings(description), reward, Character.CurrentActive);
			GameManager.Instance.GemReward(reward);
			
			completed = true;
			
			AchievementManager.Instance.HandleEvent(AchievementEventType.MissionCompleted, 1);
			
			// The level rises here, but goal and reward stay as they are until Setup runs again.
			if(Level < maxLevel)
				Level++;
		}
	}
}
