/*
 * Holds the app version as a System.Version, builds its text form once on first use and caches it,
 * and compares other versions against it.
 */
using System;

public static class Version
{
	private static System.Version version = new System.Version("1.2.2.0");
	private static string text = string.Empty;
	
	public static System.Version AppVersion {
		get {
			return version;
		}
	}
	
	public static string Text
	{
		get
		{
			if (text.Length == 0)
			{
				text = version.ToString();
			}
			
			return text;
		}
	}
	
	public static int CompareTo(System.Version value)
	{
		return version.CompareTo(value);
	}
}
