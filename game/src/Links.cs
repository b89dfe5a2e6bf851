/// <summary>
/// Fixed links used when sharing or promoting the game
/// </summary>
public static class Links {
	/// <summary>
	/// Being const, these strings are copied into every use at compile time.
	/// </summary>
	public const string Icon = "http://www.game.example/game_icon.jpg";
	public const string Store = "http://www.game.example";
	public const string StoreShort = "http://short.example/store";
}
