/*
 * Keeps a clock tied to a server time and uses it to decide when the daily crate can be collected.
 * FetchTime polls for a server time and stores it, converted to local time, together with the
 * realtime-since-startup reading taken when it arrived. Now adds the realtime elapsed since that
 * reading. The crate is available once the stored collection date falls on an earlier calendar day
 * than Now.
 */
using UnityEngine;
using System;
using System.Collections;

public class DailyRewardManager : MonoBehaviour
{
	private static DailyRewardManager instance;
	
	public static DailyRewardManager Instance
	{
		get
		{
			return instance;
		}
	}

	private DateTime lastServerTime = DateTime.MinValue;
	private TimeSpan timeSinceStartupAtLastServerTime;
	
	private DateTime Now
	{
		get
		{
			// realtimeSinceStartup is in seconds, and multiplying by 10,000,000 turns it into
			// 100-nanosecond ticks. Example: synced at 5 s after startup and read at 65 s, Now is
			// the server time plus 60 s. Before any sync, lastServerTime is DateTime.MinValue, so
			// Now is near that minimum.
			return lastServerTime.Add(new TimeSpan((long)(Time.realtimeSinceStartup * 10000000))
			                          .Subtract(timeSinceStartupAtLastServerTime));
		}
	}

	public bool DailyCrateAvailable
	{
		get
		{
			// Only calendar days are compared. A crate collected yesterday at 23:59 is available
			// again at 00:00 today.
			return DateTime.Compare(GameDatabase.Instance.LastDailyCrateDate.Date, Now.Date) < 0; 
		}
	}
	
	private bool fetchingTime = false;
	private bool timeSyncedWithServer = false;
	public bool TimeSyncedWithServer
	{
		get
		{
			return timeSyncedWithServer;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	public void CollectDailyCrate()
	{
		GameDatabase.Instance.LastDailyCrateDate = Now;
		
		GameManager.Instance.CollectDailyCrate();
	}

	public TimeSpan TimeToNextDailyCrate
	{
		get
		{
			// Gives the time from Now until the midnight after the last collection day, floored at
			// zero.
			TimeSpan result = GameDatabase.Instance.LastDailyCrateDate.Date.AddDays(1) - Now;
			
			return result > TimeSpan.Zero ? result : TimeSpan.Zero;
		}
	}

	public void UpdateTime()
	{
		// The fetchingTime check keeps a second polling coroutine from starting while one is
		// already looping.
		if(timeSyncedWithServer == false && !fetchingTime)
		{
			StartCoroutine(FetchTime());
		}
	}
	
	public IEnumerator FetchTime()
	{
		// Polling ends when the game state becomes State.Game. In that case fetchingTime is
		// cleared without a sync, so UpdateTime can start polling again.
		while(GameManager.Instance.CurrentState != State.Game)
		{
			fetchingTime = true;
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				NTime time = new NTime();
				yield return StartCoroutine(time.CheckTime());
				
				// This reading is taken right after the request returns, so that it pairs with the
				// server time stored below.
				timeSinceStartupAtLastServerTime = new TimeSpan((long)(Time.realtimeSinceStartup * 10000000));
				
				if(time.HasReceivedTime)
				{
					// Server times at or before a fixed cutoff date are rejected and retried after
					// 30 seconds.
					if(time.Time.CompareTo(new DateTime(2013, 12, 23)) > 0)
					{
						lastServerTime = time.Time.ToLocalTime();
						
						timeSyncedWithServer = true;
						break;
					}
				}
				
				yield return new WaitForSeconds(30);
			}
			else
			{
				// With no network, the loop checks again every 10 seconds.
				yield return new WaitForSeconds(10);
			}
		}
		
		fetchingTime = false;
	}
}
