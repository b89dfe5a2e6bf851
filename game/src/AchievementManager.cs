using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	public Achievement[] achievements;

	Dictionary<string, Achievement> achievementDictionary = new Dictionary<string, Achievement>();

	// Singleton instance.
	private static AchievementManager instance = null;

	/// <summary>
	/// Gets the instance of the AchievementManager.
	/// </summary>
	/// <value>The instance of the AchievementManager.</value>
	public static AchievementManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		// A second copy destroys its whole GameObject and returns before DontDestroyOnLoad, so the
		// first instance stays the only one across scene loads.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(this);

		instance = this;
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start()
	{
		foreach(Achievement achievement in achievements)
		{
			achievement.Initialize();
			// Keyed by the Android ID, not achievementID. Dictionary.Add throws on a duplicate
			// Android ID, which stops the loop and leaves later achievements unregistered.
			achievementDictionary.Add(achievement.androidAchievementID, achievement);
		}
	}

	#region Callback and event handling

	/// <summary>
	/// Handles the event.
	/// </summary>
	/// <param name='achievementEvent'>
	/// Event.
	/// </param>
	public void HandleEvent(AchievementEventType achievementEvent, int value = 1)
	{
		// Every achievement receives every event. Each one filters by its own masks, so this loop
		// needs no lookup.
		foreach(Achievement achievement in achievements)
		{
			achievement.HandleEvent(achievementEvent, value);
		}
	}

	/// <summary>
	/// Handles the event that the video upload is completed
	/// </summary>
	/// <param name='videoID'>
	/// VideoID.
	/// </param>
	public void UploadDidCompleteDelegate (int videoID)
	{
		HandleEvent (AchievementEventType.VideoShared);
	}

	#endregion

	#region Android

	public void SetReportedProgress(string achievementID, double progress)
	{
		// IDs not registered in Start are ignored without error.
		if(achievementDictionary.ContainsKey(achievementID))
		{
			achievementDictionary[achievementID].ReportedProgress = progress;
		}
	}

	#endregion

	#region Character unlock helper

	/// <summary>
	/// Handles the pilot unlocked achievement.
	/// </summary>
	/// <param name="pilot">Pilot.</param>
	public void HandlePilotUnlockedAchievement(Character pilot)
	{
		// Characters without a case here raise no achievement event.
		switch(pilot)
		{
		case Character.Chihiro:
			HandleEvent(AchievementEventType.ChihiroUnlocked);
			break;
		case Character.Coyote:
			HandleEvent(AchievementEventType.CoyoteUnlocked);
			break;
		case Character.Duke:
			HandleEvent(AchievementEventType.DukeUnlocked);
			break;
		case Character.Panzer:
			HandleEvent(AchievementEventType.PanzerUnlocked);
			break;
		}
	}
	#endregion
}
