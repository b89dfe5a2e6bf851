using UnityEngine;

/// <summary>
/// Static class for updating live tile
/// </summary>
public static class WP8LiveTile {
	/// <summary>
	/// Empty body: calling it leaves the live tile unchanged.
	/// </summary>
	public static void UpdateFlipTile(string title, string content) {
	}
}
