/*
 * Logs achievement state through Google Play Games. Start makes Play Games the active Social
 * platform and signs in, and a successful sign-in loads the achievements and logs each one.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class AndroidIncrementalAchievementTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate has to run before Social.localUser is used, so that the authentication below
		// goes through Play Games.
		PlayGamesPlatform.Activate();
		
		Debug.Log("TEST START");
		
		Social.localUser.Authenticate(AuthenticationSuccessful);
	}
	
	void AuthenticationSuccessful(bool successful)
	{
		Debug.Log("TEST AUTHENTICATE: " + successful);
		
		if(successful)
		{
			Social.Active.LoadAchievements(ProcessLoadedAchievements);	
		}
	}
	
	void ProcessLoadedAchievements(IAchievement[] achievements)
	{
		if(achievements != null)
		{
			Debug.Log("TEST PROCESS ACHIEVEMENTS: " + achievements.Length);
		}
		else
		{
			Debug.Log("TEST PROCESS ACHIEVEMENTS - Achievements was null!");	
			return;
		}
		
		foreach(IAchievement achieve in achievements)
		{
			string report = "ID: " + achieve.id + "\nCompleted: " + achieve.completed + "\nPercent Completed: " + achieve.percentCompleted;
			Debug.Log(report);
		}
	}
	
	// Update is called once per frame
	void Update () {
	

	}
}
