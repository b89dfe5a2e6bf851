/// <summary>
/// Defines a class for keeping track of the level of upgrades/exclamationmarks for levels.
/// </summary>
public class ExclamationClass // class instead of struct so we can initialize the array
{
	/// <summary>
	/// Three slots, indexes 0 to 2. Null means the slot has not been read from CPlayerPrefs yet.
	/// </summary>
	private int?[] ExclamationMarks = new int?[3];
	
	public int this[int i]
	{
		get
		{
			// If the upgrade level isn't cached and readed from PlayerPrefs do so.
			if(!ExclamationMarks[i].HasValue)
				ExclamationMarks[i] = CPlayerPrefs.GetInt("ExclamationMarks" + i, 0);
			
			return ExclamationMarks[i].Value;
		}

		set
		{
			int? oldValue = ExclamationMarks[i];
			// Writes only on a change or on the first access, which avoids redundant CPlayerPrefs
			// writes.
			if(oldValue != value || !oldValue.HasValue)
			{
				ExclamationMarks[i] = value;
				CPlayerPrefs.SetInt("ExclamationMarks" + i, value);
			}
		}
	}
}
