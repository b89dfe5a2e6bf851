/*
 * Signs in to Google Play Games and sends queued achievement progress one item at a time. Start
 * activates the platform and authenticates, and while the user is not signed in and not marked
 * offline, Update keeps retrying. Items queued by ReportAchievementProgress are sent from Update
 * only when no report is outstanding and achievements have been loaded since the last resume. The
 * report callback dequeues the head item and, on success, subtracts the amount sent or records the
 * reported progress. A failed sign-in sets stayOffline, which stops the retries in Update.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;

public class SocialPlatformManager : MonoBehaviour
{
	private static SocialPlatformManager instance = null;
	private bool authenticating = false;
	private bool stayOffline = false;
	private bool sendingAchievementProgress = false;
	private bool progressUpdated = false;
	private Queue<Achievement> achievementQueue = new Queue<Achievement>();
	private double lastSentProgress;
	private int lastSentIntProgress;
	private bool openAchievementsUIAfterAuthentication = false;

	public static SocialPlatformManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	public bool isAuthenticated
	{
		get
		{
			return Social.localUser.authenticated;
		}
	}

	private void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		// Keeps this object alive across scene loads; any later copy destroys its own object in
		// Awake.
		DontDestroyOnLoad(this);
	}

	private void Start()
	{
		PlayGamesPlatform.Activate();
		Authenticate();
	}
	
	public void Authenticate()
	{
		if(authenticating)
		{
			return;
		}
		
		authenticating = true;
		Social.localUser.Authenticate(AuthenticationSuccessful);
	}
	
	void AuthenticationSuccessful(bool successful)
	{
		// After a failure, Update stops retrying, and only a direct Authenticate call, such as one
		// from ShowAchievements, tries again.
		stayOffline = !successful;

		if(successful)
		{
			Social.LoadAchievements(ProcessLoadedAchievements);
		}

		if(openAchievementsUIAfterAuthentication)
		{
			openAchievementsUIAfterAuthentication = false;
			Social.ShowAchievementsUI();
		}

		authenticating = false;
	}

	void Update()
	{
		if(!Social.localUser.authenticated && !stayOffline)
		{
			if(!authenticating)
			{
				Authenticate();
			}

			return;
		}

		if(achievementQueue.Count > 0)
		{
			// progressUpdated is cleared on pause and set again when LoadAchievements answers, so
			// sending waits for a fresh load after each resume.
			if(!sendingAchievementProgress && progressUpdated)
			{
				// Peek leaves the item at the head of the queue, so the report callback's Dequeue
				// removes exactly the item just sent.
				Achievement achievement = achievementQueue.Peek();
				if(achievement.androidIncrementalAchievement)
				{
					// For an incremental achievement, the counter is sent as the step count; an
					// item with nothing to send is dequeued without a call.
					if(achievement.ProgressCounter > 0)
					{
						sendingAchievementProgress = true;
						lastSentIntProgress = achievement.ProgressCounter;
						((PlayGamesPlatform)Social.Active).IncrementAchievement(achievement.androidAchievementID, lastSentIntProgress, ReportAchievementProgressSuccessful);
					}
					else
					{
						achievementQueue.Dequeue();
					}
				}
				else if(achievement.androidProcentIncrementalAchievement)
				{
					if(achievement.Progress >= 1)
					{
						sendingAchievementProgress = true;
						// Progress is a percentage: its floor is sent as the step count, while
						// lastSentIntProgress keeps the matching share of Goal. Example: Goal 200
						// and Progress 37.6 send 37 steps and store 74 to subtract from the
						// counter.
						lastSentIntProgress = (int)(achievement.Goal * (System.Math.Floor(achievement.Progress) / 100f));
						((PlayGamesPlatform)Social.Active).IncrementAchievement(achievement.androidAchievementID, (int)System.Math.Floor(achievement.Progress), ReportAchievementProgressSuccessful);
					}
					else
					{
						achievementQueue.Dequeue();
					}
				}
				else
				{
					if(achievement.Completed)
					{
						sendingAchievementProgress = true;
						lastSentProgress = achievement.Progress;
						Social.ReportProgress(achievement.androidAchievementID, achievement.Progress, ReportAchievementProgressSuccessful);
					}
					else
					{
						achievementQueue.Dequeue();
					}
				}
			}
		}
	}

	void ReportAchievementProgressSuccessful(bool successful)
	{
		Achievement achievement = achievementQueue.Dequeue();
		sendingAchievementProgress = false;
		if(successful)
		{	
			if(achievement.androidIncrementalAchievement)
			{
				// On a failed report, the item has already left the queue with its counter
				// unchanged, and it is sent again only if it is queued again.
				achievement.ProgressCounter -= lastSentIntProgress;
				lastSentIntProgress = 0;
			}
			else if(achievement.androidProcentIncrementalAchievement)
			{
				achievement.ProgressCounter -= lastSentIntProgress;
				lastSentIntProgress = 0;
			}
			else
			{
				achievement.ReportedProgress = lastSentProgress;
			}
		}
	}

	void ProcessLoadedAchievements(IAchievement[] achievements) 
	{
		// Any answer sets the flag, including an empty array.
		progressUpdated = true;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true) 
		{
			progressUpdated = false;
		}
		else 
		{
			Social.LoadAchievements(ProcessLoadedAchievements);
		}
	}

	public void ReportAchievementProgress(Achievement achievement)
	{
		achievementQueue.Enqueue(achievement);
	}

	public void ShowAchievements()
	{
		if(!Social.localUser.authenticated)
		{
			openAchievementsUIAfterAuthentication = true;
			Authenticate();
		}
		else
		{
			Social.ShowAchievementsUI();
		}
	}
}
