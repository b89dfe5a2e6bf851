// Scene 0 (the splash) and scene 1 (the game), built as their scene files would have held them.
using System.Collections.Generic;
using UnityEngine;
using static SceneTools;

static partial class Scenes
{
	// Adds the developer drivers (TestStability, AccelerometerControl, ...) to scene 1.
	public static bool WithDrivers;

	/// <summary>
	/// Skin puts these 36 names first, in this order, as the skin's custom styles.
	/// </summary>
	static readonly string[] styleNames = {
		"BackButton", "BigFrame", "BlackBar", "BlueButton", "BuySelectButton", "BuySelectButtonGreen", "CleanButton", "CloseButton",
		"DarkenedBG", "GoldenButton", "GreenButtonLargeText", "GreenButtonSmallText", "GreenFrame", "HeadingStyleAlignLeft",
		"HeadingStyleCentered", "InGameMission", "InGameText", "InactiveButton", "InventoryBar", "LargeTextCentered", "LifePodIcon",
		"LoadingBar", "LoadingBarFrame", "Message", "OrangeBar", "PlayButton", "ShareButton", "SimpleFrame", "SmallFrame",
		"SmallQuoteText", "SmallText", "SmallTextAlignLeft", "SmallTextAlignRight", "SpaceGemIcon", "TabButton", "UpperCenterText"
	};

	/// <summary>
	/// Hands Host the builder for each level index: 0 for the splash, 1 for the game.
	/// </summary>
	public static void Register ()
	{
		Host.RegisterLevel (0, BuildSplash);
		Host.RegisterLevel (1, BuildGame);
	}

	public static GUISkin Skin ()
	{
		GUISkin skin = ScriptableObject.CreateInstance<GUISkin> ();
		skin.name = "GameSkin";
		List<GUIStyle> styles = new List<GUIStyle> ();
		foreach (string n in styleNames)
			styles.Add (new GUIStyle { name = n, fontSize = 20 });
		// Pads the list to 60 styles. Each new name takes the count at the time it is added, so
		// the 24 extra styles run from Style36 to Style59.
		while (styles.Count < 60)
			styles.Add (new GUIStyle { name = "Style" + styles.Count, fontSize = 20 });
		skin.customStyles = styles.ToArray ();
		return skin;
	}

	static Texture2D[] Textures (string name, int count)
	{
		Texture2D[] t = new Texture2D[count];
		// Names run from name0 up, so Textures("simpleFrameTexture", 4) gives simpleFrameTexture0
		// to simpleFrameTexture3.
		for (int i = 0; i < count; i++)
			t [i] = Tex (name + i);
		return t;
	}

	static Font[] Fonts (string name, int count)
	{
		Font[] f = new Font[count];
		for (int i = 0; i < count; i++)
			f [i] = new Font { name = name + i };
		return f;
	}

	static void BuildSplash ()
	{
		// Fill takes a grid cell for every Rect field, set or not, so the splash's rects take
		// cells from cell 0 on.
		ResetLayout ();
		SplashScreenGUI splash = Add<SplashScreenGUI> ("SplashScreen");
		splash.gameSkin = Skin ();
		splash.splashFrameRect = new Rect (0.05f, 1.2f, 0.9f, 0.4f);
		splash.loadingBarFrameRect = new Rect (0.05f, 0.05f, 0.8f, 0.08f);
		splash.loadingBarRect = new Rect (0.06f, 0.06f, 0.78f, 0.06f);
		splash.tipRect = new Rect (0.05f, 0.18f, 0.8f, 0.15f);
		splash.contentRect = new Rect (0, 0, 1, 1.7f);
		splash.simpleFrameTexture = Textures ("simpleFrameTexture", 4);
		splash.loadingBarTexture = Textures ("loadingBarTexture", 4);
		splash.smallFont = Fonts ("smallFont", 8);
		splash.loadingBarColor = Color.white;
		splash.loadingTextColor = Color.white;
		splash.tipString = new[] { Localized.TIP_COLLECTTOKENS, Localized.TIP_BOOSTS, Localized.TIP_TAPVERTICAL, Localized.TIP_VALUABLEGEMS, Localized.TIP_FREEBOOSTS, Localized.TIP_LIFEPODS };
		Fill (splash, splash);
	}
}
