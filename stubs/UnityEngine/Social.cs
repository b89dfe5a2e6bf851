// Stand-in for the Unity 4 engine (UnityEngine.dll), which is absent here: Social and
// UnityEngine.SocialPlatforms. The default platform, Local, keeps what is reported in memory for
// the run; its user signs in at once. A platform SDK may replace Social.Active.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void LoadAchievements (Action<IAchievement[]> callback);
		void ShowAchievementsUI ();
	}

	public class Local : ISocialPlatform
	{
		class User : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate (Action<bool> callback) { authenticated = true; if (callback != null) callback (true); }
		}

		class Progress : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100.0; } }
		}

		readonly User user = new User ();
		readonly Dictionary<string, double> achievements = new Dictionary<string, double> ();

		public ILocalUser localUser { get { return user; } }
		public virtual void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok) {
				double old;
				achievements [achievementID] = achievements.TryGetValue (achievementID, out old) ? Math.Max (old, progress) : progress;
				Debug.Log ("Social: " + achievementID + " reported at " + progress + "%");
			}
			if (callback != null)
				callback (ok);
		}
		public void LoadAchievements (Action<IAchievement[]> callback)
		{
			List<IAchievement> list = new List<IAchievement> ();
			foreach (KeyValuePair<string, double> kv in achievements)
				list.Add (new Progress { id = kv.Key, percentCompleted = kv.Value });
			if (callback != null)
				callback (list.ToArray ());
		}
		public void ShowAchievementsUI () { Debug.Log ("Social: achievements UI shown"); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;
		public static ISocialPlatform Active { get { return active ?? (active = new Local ()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) { Active.ReportProgress (achievementID, progress, callback); }
		public static void LoadAchievements (Action<IAchievement[]> callback) { Active.LoadAchievements (callback); }
		public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }
	}
}
