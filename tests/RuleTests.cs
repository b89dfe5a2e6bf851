using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

// Rules the jobs rest on, through the game's own classes.
public class RuleTests
{
	[Fact]
	public void NTimeReadsTheServersTimeFromTheSettingsAddress ()
	{
		Environment.SetEnvironmentVariable ("NTP_SERVERS", "127.0.0.201");
		using (new NtpResponder (IPAddress.Parse ("127.0.0.201"))) {
			NTime time = new NTime ();
			IEnumerator check = time.CheckTime ();
			for (int i = 0; i < 2000 && check.MoveNext (); i++)
				Thread.Sleep (1);
			Assert.True (time.HasReceivedTime);
			Assert.False (time.Failed);
			Assert.InRange ((time.Time - DateTime.UtcNow).TotalSeconds, -5, 5);
		}
		Environment.SetEnvironmentVariable ("NTP_SERVERS", null);
	}

	[Fact]
	public void NTimeFailsWhenNoServerAnswers ()
	{
		Environment.SetEnvironmentVariable ("NTP_SERVERS", "127.0.0.202");
		NTime time = new NTime { TimeoutTimerPerConnection = 0.2f };
		IEnumerator check = time.CheckTime ();
		for (int i = 0; i < 2000 && check.MoveNext (); i++)
			Thread.Sleep (1);
		Assert.True (time.Failed);
		Assert.False (time.HasReceivedTime);
		Environment.SetEnvironmentVariable ("NTP_SERVERS", null);
		// A server whose lookup cannot even start fails the check too.
		time = new NTime { servers = new[] { "0.0.0.0" } };
		check = time.CheckTime ();
		for (int i = 0; i < 2000 && check.MoveNext (); i++)
			Thread.Sleep (1);
		Assert.True (time.Failed);
	}

	[Fact]
	public void TubeSetsAreDrawnOnlyOnceTheirLoopIsReached ()
	{
		Host.Reset ();
		new GameObject ("LevelManager").AddComponent<LevelManager> ();
		TubeSet first = new TubeSet { name = "first", introduceAtLoop = 0 }, later = new TubeSet { name = "later", introduceAtLoop = 1 };
		LevelSegment segment = new LevelSegment { tubeSets = new[] { first, later } };
		segment.Reset ();
		for (int i = 0; i < 50; i++)
			Assert.Same (first, segment.GetTubeSet ());
		Host.Reset ();
	}

	// Starts the game in this process on a save of its own and plays an input script, so that a
	// test's own call can set what the stand-ins answer.
	static void PlayInProcess (string prefsPath, string script)
	{
		Host.Reset ();
		Host.PlayerPrefsPath = prefsPath;
		SavedStateTests.FreshStart ();
		Scenes.Register ();
		Host.LoadLevel (0);
		Program.Play (script.Split ('\n'), TextWriter.Null);
	}

	[Fact]
	public void TheSoundSettingTurnsTheListenerFullOnOrOff ()
	{
		try {
			PlayInProcess (Path.GetTempFileName (), "wait 6\n");
			Assert.Equal (1f, AudioListener.volume);
			Program.Play ("click 440 1100\nclick 560 220\n".Split ('\n'), TextWriter.Null);
			Assert.Equal (0f, AudioListener.volume);
		} finally {
			Host.Reset ();
		}
	}

	[Fact]
	public void AnExpiredFacebookSessionFallsBackToTheOfflineListAndTheNextHighScoreIsSet ()
	{
		try {
			// Connected, then the session expires: the scores request is refused.
			PlayInProcess (Path.GetTempFileName (), "wait 6\nclick 440 1100\nclick 30 270\nclick 570 130\nclick 290 1055\nclick 400 800\nwait 0.5\nclick 80 800\n");
			FB.Logout ();
			SHFacebookManager.Instance.GetScores (HighScoreManager.Instance.CallbackUpdateHighScores);
			Assert.False (HighScoreManager.Instance.IsUsingFacebook);
			// The end of the next run with a new high score.
			HighScoreManager.Instance.SetScore (2000);
			Assert.Equal (2000, HighScoreManager.Instance.GetPlayerHighScore (false).score);
			Assert.Equal (2000, GameDatabase.Instance.HighScore);
		} finally {
			Host.Reset ();
		}
	}

	[Fact]
	public void APaidPurchaseIsGrantedAndARestoreOnAFreshSaveTurnsTheDoublerOn ()
	{
		BillingService.PayPurchases = true;
		try {
			// The gems tab: a small gem stash, then the doubler (a purchase returns to the pilots).
			PlayInProcess (Path.GetTempFileName (), "wait 6\nclick 180 70\nclick 390 320\nclick 500 470\nkey escape\nclick 180 70\nclick 390 320\nclick 500 360\n");
			Assert.Equal (7777777 + 5000, GameDatabase.Instance.GemCount);
			Assert.True (GameDatabase.Instance.DoubleGems);
			PlayInProcess (Path.GetTempFileName (), "wait 6\nclick 440 1100\nclick 80 270\n");
			Assert.True (GameDatabase.Instance.DoubleGems);
			Assert.Equal (State.MainMenu, GameManager.Instance.CurrentState);
			Assert.Empty (Host.Exceptions);
		} finally {
			BillingService.PayPurchases = false;
			Host.Reset ();
		}
	}
}
