using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The saved game: what GameDatabase writes through CPlayerPrefs a fresh start reads back.
public class SavedStateTests
{
	internal static void FreshStart ()
	{
		Host.Reset ();
		typeof (GameDatabase).GetField ("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, null);
	}

	[Fact]
	public void GemsFlagsAndPackedBoostSlotsAreReadBackByAFreshStart ()
	{
		Host.PlayerPrefsPath = Path.GetTempFileName ();
		FreshStart ();
		GameDatabase.Instance.AddGems (-7777777 + 1250);
		GameDatabase.Instance.ToggleFlag (DBFlags.DoubleGems);
		// The slots are read before they are set, as the briefing does.
		Assert.Equal (3, GameDatabase.Instance.ActiveBoosts.Length);
		GameDatabase.Instance.ActiveBoosts = new[] { BoostType.EMP, BoostType.None, BoostType.ScoreChaser };
		GameDatabase.Instance.ActiveBoostUsesLeft = new[] { 2, 0, 3 };
		FreshStart ();
		Assert.Equal (1250, GameDatabase.Instance.GemCount);
		Assert.True (GameDatabase.Instance.DoubleGems);
		Assert.Equal (new[] { BoostType.EMP, BoostType.None, BoostType.ScoreChaser }, GameDatabase.Instance.ActiveBoosts);
		Assert.Equal (new[] { 2, 0, 3 }, GameDatabase.Instance.ActiveBoostUsesLeft);
	}
}
