using System;
using UnityEngine;

[Serializable]
public class Achievement
{
	public LocalizedString name;

	public Texture2D messageIcon;

	[SerializeField]
	int goal;
	public int Goal
	{
		get { return goal; }
	}
	int progressCounter;
	public int ProgressCounter
	{
		get { return progressCounter; }
		set
		{
			progressCounter = value;
			GameDatabase.Instance.SetAchievementProgress(achievementID, progressCounter);
		}
	}

	public double Progress
	{
		// Percentage from 0 to 100, clamped. For example, a counter of 5 with a goal of 10 gives
		// 50, and 12 of 10 gives 100.
		get { return Mathf.Clamp01((float)progressCounter / (float)goal) * 100; }
	}

	bool completed;
	public bool Completed
	{
		get { return completed; }
	}

	public string achievementID;
	public string androidAchievementID;
	public bool reportUnfinishedProgress;
    
    /// <summary>
    /// Because of Android behaviour a incremental achievments does not need a explict produce call to increment 
    /// the achievment, but just a show call
    /// </summary>
    public bool androidIncrementalAchievement;

    /// <summary>
    /// Achievements where the progress is shown in percent can not use androidIncrementalAchievement, because 
    /// the progress is reported as the int progress so 1/100 =1 % is the earned percent but the int progress goal
    /// is reached to early. 5 / 10 for example is 50 percent but 5 would never reached.
    /// so the goal should be a percent value like 50 and the acheavment should be reported once the percent value is reachded.
    /// this acievment is infact an incremental achievment but should be reported implicitly on a Progressed call or GoalReached-condition
    /// </summary>
    public bool androidProcentIncrementalAchievement;
	
	public double ReportedProgress { get; set; }

	// event masks
	public bool allEventsNeeded;
	AchievementEventType completedEventsMask;
	[AchievementEventTypeAttribute]
	public AchievementEventType eventMask;
	[AchievementEventTypeAttribute]
	public AchievementEventType resetEventMask;

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		if(allEventsNeeded)
		{
			// In all-events mode the goal is the number of flag bits in eventMask. The stored
			// value is the mask of events seen, not a count. For example, three required events
			// with two seen give a progress of 2 out of 3.
			goal = SFTools.NumberOfSetBits((int)eventMask);

			completedEventsMask = (AchievementEventType)GameDatabase.Instance.GetAchievementProgress(achievementID);
			progressCounter = SFTools.NumberOfSetBits((int)completedEventsMask);
			
			// Completion needs exact equality with eventMask.
			completed = completedEventsMask == eventMask;
		}
		else
		{
			progressCounter = GameDatabase.Instance.GetAchievementProgress(achievementID);
			
			if(progressCounter >= goal)
			{
				completed = true;
			}
		}

		// Progress is 0 to 100 here, so ">= 1" means at least one percent.
		if(completed == true || 
            (androidIncrementalAchievement && progressCounter > 0) || 
            (androidProcentIncrementalAchievement && Progress >= 1))
		{
			SocialPlatformManager.Instance.ReportAchievementProgress(this);
		}
	}

	#region Event handling

	/// <summary>
	/// Handles the event.
	/// </summary>
	/// <param name='e'>
	/// E.
	/// </param>
	public void HandleEvent(AchievementEventType e, int value)
	{
		// Once completed, an achievement ignores every event, resets included.
		if(completed == false)
		{
			// An event matches if it shares any bit with eventMask. eventMask is checked first, so
			// it wins over resetEventMask. A reset zeroes the counter and the events seen, and
			// writes the counter to the database.
			if((e & eventMask) != 0)
			{
				if(allEventsNeeded)
				{
					// OR-ing makes a repeated event count once.
					completedEventsMask = completedEventsMask | e;
					// write to database
					GameDatabase.Instance.SetAchievementProgress(achievementID, (int)completedEventsMask);
				}
				else
				{
					// increase progress counter
					progressCounter = progressCounter + value;
					// write this to the database
					GameDatabase.Instance.SetAchievementProgress(achievementID, progressCounter);

                    // Both incremental modes report and return before CheckForGoalCondition, so
                    // this call never sets completed.
                    if (androidIncrementalAchievement || (androidProcentIncrementalAchievement&&Progress>=1))
                    {
                        SocialPlatformManager.Instance.ReportAchievementProgress(this);
                        return;
                    }
                }
				
				// check completion
				CheckForGoalCondition();
			}
			else if((e & resetEventMask) != 0)
			{
				// reset the score
				completedEventsMask = 0;
				ProgressCounter = 0;
			}
		}
	}

	#endregion
	
	#region Private Helper

	void CheckForGoalCondition()
	{
		if(allEventsNeeded)
		{
			// The count is rebuilt from the mask so that Progress reflects the distinct events
			// seen.
			progressCounter		= SFTools.NumberOfSetBits((int)completedEventsMask);
			
			completed = (completedEventsMask == eventMask);
		}
		else
		{
			if(progressCounter >= goal)
			{
				completed = true;
			}
		}
		
		if(completed)
		{
			SocialPlatformManager.Instance.ReportAchievementProgress(this);
		}
	}

	#endregion
}
