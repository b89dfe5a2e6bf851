/// <summary>
/// Holds three mission-type levels. Each is read from CPlayerPrefs under its prefix on first get
/// and cached, and a set updates both the cache and storage. Indexes run from 0 to 2.
/// </summary>
public class MissionTypeLevelClass
{

	#region members

	int?[] missionTypelevel = new int?[3];
	string[] missionPrefix = new string[]{"P", "S", "M"};

	#endregion


	#region properties

	public int this[int i]
	{
		get
		{
			if (missionTypelevel[i] == null)
					missionTypelevel[i] = CPlayerPrefs.GetInt(missionPrefix[i], 0);
			return missionTypelevel[i].Value;
		}
		set
		{
			missionTypelevel[i] = value;
			CPlayerPrefs.SetInt(missionPrefix[i], value);
		}
	}

	#endregion


}
