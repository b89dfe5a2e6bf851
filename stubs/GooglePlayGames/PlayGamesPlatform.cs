// Stand-in for the Google Play Games plugin for Unity, a sign-in service that is not rebuilt here.
// Activate makes it Social.Active; the user signs in at once, and what is reported (progress and
// incremented steps) is kept in memory for the run.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static bool DebugLogEnabled;
		public readonly Dictionary<string, int> Steps = new Dictionary<string, int> ();

		public static PlayGamesPlatform Activate ()
		{
			PlayGamesPlatform platform = Social.Active as PlayGamesPlatform ?? new PlayGamesPlatform ();
			Social.Active = platform;
			return platform;
		}

		public void IncrementAchievement (string achievementID, int steps, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok) {
				int old;
				Steps [achievementID] = (Steps.TryGetValue (achievementID, out old) ? old : 0) + steps;
				Debug.Log ("PlayGames: " + achievementID + " incremented by " + steps + " to " + Steps [achievementID]);
			}
			if (callback != null)
				callback (ok);
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}

	public class TurnBasedMatch
	{
	}
}
