/*
 * Loading screen for scene 1. Start begins the load with scene activation held back, chooses
 * fonts, frame textures and border scale from the screen width, picks a splash image from the
 * aspect ratio, and then scales the layout rects through SFTools. OnGUI draws the splash, a
 * progress bar, the localized loading label and one random tip inside a framed group. Update lets
 * the scene activate once at least 4 seconds of real time have passed since Start.
 */
using UnityEngine;

public class SplashScreenGUI : MonoBehaviour
{
	
	Texture2D currentSplashTexture;
	Rect splashTextureRect;
	
	Rect[] loadingBarStepRect = new Rect[28];
	public Rect loadingBarRect;
	
	public RectOffset loadingBarBorderRect;
	
	public Color loadingBarColor;
	public Color loadingTextColor;
	public Texture2D whiteTexture;
	
	private float loadingBarStepWidth;
	
	public Rect loadingBarFrameRect;
	public Rect splashFrameRect;
	
	public Texture2D[] simpleFrameTexture;
	public RectOffset simpleFrameBorders;
	
	public Texture2D[] loadingBarTexture;
	public RectOffset loadingBarBorders;
	
	public LocalizedString[] tipString;
	int tipIndex;
	public Rect tipRect;
	
	public Font[] smallFont;
	
	public Rect contentRect;
	
	public GUISkin gameSkin;
	
	GUIStyle simpleFrameStyle;
	GUIStyle loadingBarFrameStyle;
	GUIStyle smallTextStyle;
	GUIStyle upperCenterText;
	
	float sceneMinChangeTime;
	
	ScreenAspectRatio aspectRatio;
	
	AsyncOperation asyncOperation;
	
	public bool checkLanguage;
	
	// Use this for initialization
	void Start ()
	{		
		// Holding activation keeps the splash up even when loading finishes early; Update releases
		// it.
		asyncOperation = Application.LoadLevelAsync (1);
		asyncOperation.allowSceneActivation = false;
		
		tipIndex = Random.Range (0, tipString.Length);
		
		simpleFrameStyle = gameSkin.GetStyle ("SimpleFrame");
		loadingBarFrameStyle = gameSkin.GetStyle ("LoadingBarFrame");
		smallTextStyle = gameSkin.GetStyle ("SmallText");
		upperCenterText = gameSkin.GetStyle ("UpperCenterText");
		
		SetFontSizeBasedOnDevice ();
		SetGUITextureAndBorders ();
		// Must run before splashFrameRect goes through ScaleAndRoundToPixels below, because it
		// adds offsets to that rect's raw values.
		AssignSplashTexture (SFTools.GetAspectRatio ());
		
		// loading bar initialization
		for (int i = 0; i < loadingBarStepRect.Length; i ++) {
			loadingBarStepRect [i] = new Rect ((loadingBarStepWidth * i), 0, loadingBarStepWidth, (loadingBarStepWidth * 4));
			SFTools.ScaleAndRoundToPixels (ref loadingBarStepRect [i]);
		}
		
		SFTools.ScaleAndRoundToPixels (ref contentRect);
		SFTools.ScaleAndRoundToPixels (ref splashFrameRect);
		SFTools.ScaleAndRoundToPixels (ref loadingBarFrameRect);
		SFTools.ScaleAndRoundToPixels (ref loadingBarRect);
		SFTools.ScaleAndRoundToPixels (ref tipRect);
		
		// Uses real time, so the 4-second minimum does not depend on the time scale.
		sceneMinChangeTime = Time.realtimeSinceStartup + 4f;		
	}
	
	/// <summary>
	/// Releases the splash texture that AssignSplashTexture loaded with Resources.Load.
	/// </summary>
	void OnDestroy ()
	{
		Resources.UnloadAsset (currentSplashTexture);
	}
	
	void Update ()
	{
		if (Time.realtimeSinceStartup > sceneMinChangeTime && !asyncOperation.allowSceneActivation) {
			asyncOperation.allowSceneActivation = true;
		}
	}
			
	void SetFontSizeBasedOnDevice ()
	{
		aspectRatio = SFTools.GetAspectRatio ();
		int fontIndex = 0;
		
		// Widths not listed keep font 0, as do 640 and 768 with an aspect ratio not named.
		// smallFont needs at least 8 entries because 540 and 600 use index 7. For example, 768 at
		// 3:4 uses font 3.
		switch (SFTools.GetRoundedScreenWidth()) {
		
		case 320:
				fontIndex = 0;
				break;
				
		case 480:
				fontIndex = 1;
				break;
			
		case 540:
		case 600:
				fontIndex = 7;
				break;
				
		case 640:
				if (aspectRatio == ScreenAspectRatio.AR2by3) {
					fontIndex = 2;
				} else if (aspectRatio == ScreenAspectRatio.AR9by16) {
					fontIndex = 3;
				}
				break;
			
		case 720:
		case 800:
				fontIndex = 4;
				break;
		
		case 768:
				if (aspectRatio == ScreenAspectRatio.AR3by4 || aspectRatio == ScreenAspectRatio.AR2by3) {
					fontIndex = 3;
				} else if (aspectRatio == ScreenAspectRatio.AR9by15) {
					fontIndex = 4;
				}
				break;
			
		case 1080:
		case 1200:
				fontIndex = 5;
				break;
			
		case 1536:
		case 1600:
				fontIndex = 6;
				break;
		}
		
		smallTextStyle.font = smallFont [fontIndex];
		upperCenterText.font = smallFont [fontIndex];
	}
		
	public void SetGUITextureAndBorders ()
	{
		int index = 0;
		float multiplicator = 1f;
		
		// Widths below 480 use texture 0 at 1x, 480 to 639 use texture 1 at 1.5x, 640 to 1080 use
		// texture 2 at 2x, and anything wider uses texture 3 at 4x. Both texture arrays therefore
		// need four entries.
		if (Screen.width >= 320 && Screen.width < 480) {
			index = 0;
			multiplicator = 1f;
		}
		
		if (Screen.width >= 480 && Screen.width < 640) {
			index = 1;
			multiplicator = 1.5f;
		}
		
		if (Screen.width >= 640 && Screen.width <= 1080) {
			index = 2;
			multiplicator = 2f;
		}
		if (Screen.width > 1080) {
			index = 3;
			multiplicator = 4f;
		}
		
		simpleFrameStyle.normal.background = simpleFrameTexture [index];
		loadingBarFrameStyle.normal.background = loadingBarTexture [index];
		
		simpleFrameStyle.border = ScaleAndRoundBorders (simpleFrameBorders, multiplicator);
		loadingBarFrameStyle.border = ScaleAndRoundBorders (loadingBarBorders, multiplicator);
	}

	void OnGUI ()
	{		
		GUI.DrawTexture (splashTextureRect, currentSplashTexture, ScaleMode.StretchToFill);
		// Rects drawn inside the group are relative to splashFrameRect's origin.
		GUI.BeginGroup (splashFrameRect, string.Empty, simpleFrameStyle);
		
		GUI.color = loadingBarColor;
		// Unity holds progress at 0.9 until activation is allowed, so the factor 1.3 lets the bar
		// fill. A progress of 0.9 gives 1.17, which is clamped to full width, and 0.5 gives 0.65
		// of the width.
		GUI.DrawTexture (new Rect ((loadingBarRect.x), (loadingBarRect.y),
			loadingBarRect.width * Mathf.Clamp01 (asyncOperation.progress * 1.3f), loadingBarRect.height), whiteTexture, ScaleMode.StretchToFill);
		// Restoring white keeps the tint off everything drawn after the bar.
		GUI.color = Color.white;

		
		// The frame and the loading text share one rect, with the text drawn on top.
		GUI.Label (loadingBarFrameRect, "", loadingBarFrameStyle);
		GUI.contentColor = loadingTextColor;
		GUI.Label (loadingBarFrameRect, Localized.SHARED_LOADING, smallTextStyle);
		GUI.contentColor = Color.white;
		
		GUI.Label (tipRect, Localized.TIP_TIP + " " + tipString [tipIndex], upperCenterText);
		
		GUI.EndGroup ();
	}
	
	void AssignSplashTexture (ScreenAspectRatio screenAspectRatio)
	{
		switch (screenAspectRatio) {
				
		case ScreenAspectRatio.AR3by4:
			currentSplashTexture = (Texture2D)Resources.Load ("Splashscreens/splash_ipad");
			splashFrameRect = new Rect ((splashFrameRect.x), splashFrameRect.y, 
				splashFrameRect.width, (splashFrameRect.height));
			splashTextureRect = new Rect (0, 0, Screen.width, Screen.height);
			break;

		case ScreenAspectRatio.AR2by3:
			currentSplashTexture = (Texture2D)Resources.Load ("Splashscreens/splash_iphone4");
			splashFrameRect = new Rect ((splashFrameRect.x), splashFrameRect.y + 0.15f,
				splashFrameRect.width, (splashFrameRect.height));
			splashTextureRect = new Rect (0, 0, Screen.width, Screen.height);
			break;
			
		case ScreenAspectRatio.AR9by16:
			currentSplashTexture = (Texture2D)Resources.Load ("Splashscreens/splash_9x16");
			splashFrameRect = new Rect ((splashFrameRect.x), splashFrameRect.y + 0.3f,
				splashFrameRect.width, (splashFrameRect.height));
			splashTextureRect = new Rect (0, 0, Screen.width, Screen.height);
			break;				

		case ScreenAspectRatio.AR9by15:
			currentSplashTexture = (Texture2D)Resources.Load ("Splashscreens/splash_9x16");
			splashFrameRect = new Rect ((splashFrameRect.x), splashFrameRect.y + 0.3f,
				splashFrameRect.width, (splashFrameRect.height));
			// The splash is drawn 5% taller and raised by half the extra, so it overflows top and
			// bottom equally. For example, a height of 1000 gives y -25 and height 1050, spanning
			// -25 to 1025.
			splashTextureRect = new Rect (0, -(Screen.height * 0.025f), Screen.width, (Screen.height * 1.05f));
			break;			

		case ScreenAspectRatio.AR10by16:
			currentSplashTexture = (Texture2D)Resources.Load ("Splashscreens/splash_9x16");
			splashFrameRect = new Rect ((splashFrameRect.x), splashFrameRect.y + 0.3f,
				splashFrameRect.width, (splashFrameRect.height));
			splashTextureRect = new Rect (0, -(Screen.height * 0.025f), Screen.width, (Screen.height * 1.05f));
			break;
				
		// An unrecognised ratio gets the 3:4 image with the 0.15 frame offset.
		case ScreenAspectRatio.Unsupported:
			currentSplashTexture = (Texture2D)Resources.Load ("Splashscreens/splash_ipad");
			splashFrameRect = new Rect ((splashFrameRect.x), splashFrameRect.y + 0.15f,
				splashFrameRect.width, (splashFrameRect.height));
			splashTextureRect = new Rect (0, 0, Screen.width, Screen.height);
			break;
		}
	}
	
	/// <summary>
	/// Example: a left border of 5 with scale = 1.5 gives 7.5, which rounds to 8.
	/// </summary>
	RectOffset ScaleAndRoundBorders (RectOffset rectOffset, float scale)
	{
		return new RectOffset (Mathf.RoundToInt (rectOffset.left * scale), Mathf.RoundToInt (rectOffset.right * scale),
		                       Mathf.RoundToInt (rectOffset.top * scale), Mathf.RoundToInt (rectOffset.bottom * scale));
	}
}
