using System.IO;
using UnityEngine;
using Xunit;

public class SavedStateTests
{
	[Fact]
	public void ValuesSetThroughCPlayerPrefsAreReadBackByAFreshStart ()
	{
		Host.PlayerPrefsPath = Path.GetTempFileName ();
		Host.Reset ();
		CPlayerPrefs.SetInt ("gems", 1250);
		CPlayerPrefs.SetString ("name", "tab\there\nnew line");
		Host.Reset ();
		Assert.Equal (1250, CPlayerPrefs.GetInt ("gems", 0));
		Assert.Equal ("tab\there\nnew line", CPlayerPrefs.GetString ("name", ""));
		Assert.Equal (7, CPlayerPrefs.GetInt ("missing", 7));
	}
}
