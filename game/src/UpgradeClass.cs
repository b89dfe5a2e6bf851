/// <summary>
/// Defines a class for keeping track of the level of upgrades.
/// </summary>
public class UpgradeClass // class instead of struct so we can initialize the array
{
	/// <summary>
	/// Four slots, indexes 0 to 3, persisted under "Upgrade" plus the index. The setter always
	/// writes, even when the value is unchanged.
	/// </summary>
	private int?[] upgrades = new int?[4];
	
	public int this[int i]
	{
		get
		{
			// If the upgrade level isn't cached and readed from PlayerPrefs do so.
			if(!upgrades[i].HasValue)
				upgrades[i] = CPlayerPrefs.GetInt("Upgrade" + i, 0);
			
			return upgrades[i].Value;
		}

		set
		{
			upgrades[i] = value;
			CPlayerPrefs.SetInt("Upgrade" + i, value);
		}
	}
}
