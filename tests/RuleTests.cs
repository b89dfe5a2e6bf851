using System;
using System.Collections;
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
}
