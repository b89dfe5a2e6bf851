/*
 * Declares serializable data holders for GUIManager: screen rects and textures for the settings
 * and special-offer screens, a delegate type for drawing popups, and a Message struct holding a
 * popup's text, character, amount and icon.
 */
using UnityEngine;
using System;

public partial class GUIManager : MonoBehaviour {
	
	[Serializable]
	public class SettingsGUIVariables {
		public Rect[] settingsButtonRect;
		public Rect[] settingsTextRect;
		public Rect[] settingsItemFrameRect;
		public Rect gemDoublerCheckmarkRect;
		
		public Texture2D[] settingsIconTexture;
		public Texture2D settingsButtonOffTexturew;
		
		public Rect[] settingTitleIconRect;
		public Rect[] settingTitleIconSubRect;
		public Texture2D[] settingTitleIcon;
		
		public Rect versionNoRect;
		
	}
	
	[Serializable]
	public class SpecialOfferGUIVariables {
		public Rect specialMessageRect;
		public Rect specialRect;
		public Rect buySpecialRect;
	}
	
	public delegate void DrawPopup();
	
	#region Popup Message
	public struct Message {
		
		public string text;
		public Character kid;
		public int amount;
		public Texture2D icon;
	}
	#endregion
}
