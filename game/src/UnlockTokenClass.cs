/// <summary>
/// Four persisted integer slots, indexed 0 to 3; each is read from CPlayerPrefs on first get, then
/// cached, and saved on every set.
/// </summary>
public class UnlockTokenClass
{
	private int?[] unlockTokens = new int?[4];
	
	public int this[int i]
	{
		get
		{
			if(!this.unlockTokens[i].HasValue)
			{
				this.unlockTokens[i] = CPlayerPrefs.GetInt("UnlockTokens" + i, 0);
			}
			
			return this.unlockTokens[i].Value;
		}
		set
		{
			this.unlockTokens[i] = value;
			CPlayerPrefs.SetInt("UnlockTokens" + i, value);
		}
	}
}
