/// <summary>
/// Used to keep track of which exclamation(s) that is supposed to appear, dependent on #.
/// Every number from 0 to (upgrades.Length - 1) represents an upgrade, for example: if upgrades = {1,1,1}
/// the first three upgrades have to be equal to one or less for the exclamationmark to appear next to it.
/// 
/// if upgrades[i] = 2, all upgrades that are 2 or less will get an exclamationmark next to it.
/// This can be useful for explaining beginners how features of the game works. :)
/// 
/// When this is set, there has to be an updated version of the game, it's purpose
/// is to make it easy to add new content in the game. A new version of the exclamation
/// tracker forces all upgrades in the game to display an exclamation mark next to it
/// until they've been readed. This archieved by PlayerPrefs.
/// </summary>
public static class ExclamationTracker
{
	/// <summary>
	/// The version array is static and shared by every instance. It has three entries, so an index
	/// above 2 throws.
	/// </summary>
	public class ExclamationVersionClass
	{
		private static int[] version = { 1, 1, 1};
		
		public int this[int i]
		{
			get
			{
				return version[i];
			}
		}
	}

	/// <summary>
	/// Exposed only through a read-only indexer, so callers can read versions but not replace them.
	/// </summary>
	private static ExclamationVersionClass exclamation = new ExclamationVersionClass();

	public static ExclamationVersionClass Exclamation
	{
		get
		{
			return exclamation;
		}
	}
}
