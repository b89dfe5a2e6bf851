/*
 * Thin static layer over Unity PlayerPrefs whose setters write the value and then call Save
 * straight away, so each change is flushed to disk; getters return defaultValue when the key is
 * absent.
 */
using UnityEngine;

/// <summary>
/// Wrapper to execute after PlayerPrefs does something
/// </summary>
public static class CPlayerPrefs {
	
	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static int GetInt(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	
	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}
	
	public static string GetString(string key, string defaultValue) {
		return PlayerPrefs.GetString(key, defaultValue);
	}
	
	public static void DeleteAll() {
		PlayerPrefs.DeleteAll();
	}
	
	/// <summary>
	/// Lets callers flush explicitly, for example after DeleteAll, which does not call Save itself.
	/// </summary>
	public static void Save() {
		PlayerPrefs.Save();
	}
}
