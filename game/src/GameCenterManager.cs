using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
	Queue<KeyValuePair<string, long>> scoreQueue = new Queue<KeyValuePair<string, long>>();
	/// <summary>
	/// Each report adds one entry, and repeats are kept. This class only enqueues and never removes
	/// entries.
	/// </summary>
	Queue<Achievement> achievementQueue = new Queue<Achievement>();

	// Singleton instance.
	private static GameCenterManager instance = null;

	/// <summary>
	/// Gets the instance of the GameCenterManager.
	/// </summary>
	/// <value>The instance of the GameCenterManager.</value>
	public static GameCenterManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(this);

		instance = this;
	}

	public void ReportAchievementProgress(Achievement achievement)
	{
		// Achievement is a class, so the queue holds a reference, and later progress changes show
		// when the entry is read.
		achievementQueue.Enqueue(achievement);
	}

	public void ReportScore(string leaderboardID, long score)
	{
		scoreQueue.Enqueue(new KeyValuePair<string, long>(leaderboardID, score));
	}

	/// <summary>
	/// Shows game center view.
	/// </summary>
	public void ShowGameCenter()
	{
	}
}
