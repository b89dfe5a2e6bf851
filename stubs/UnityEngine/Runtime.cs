// Stand-in for the Unity 4 engine (UnityEngine.dll), which is absent here: time, application,
// levels, player prefs, input, screen, resources and the log. The host (Host.cs) sets what a device
// would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static float scaledTime, unscaledTime, delta;
		internal static int frames;
		public static float time { get { return scaledTime; } }
		public static float deltaTime { get { return delta; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeScale = 1f;
		public static int frameCount { get { return frames; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int level;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static NetworkReachability internetReachability { get { return Host.Reachability; } }
		/// <summary>
		/// Only writes the address to the log through Debug.Log and opens nothing, unlike Unity,
		/// which hands the address to the system to open.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("OpenURL: " + url); }
		public static void Quit () { Host.Quit (); }
		public static AsyncOperation LoadLevelAsync (int index) { return Host.LoadAsync (index); }
	}

	// Kept in memory and written to one file (Host.PlayerPrefsPath) on Save and when the host stops,
	// so a later start reads what an earlier one saved.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static Dictionary<string, object> Values {
			get {
				if (values == null)
					values = Load ();
				return values;
			}
		}
		internal static void Forget () { values = null; }

		static Dictionary<string, object> Load ()
		{
			Dictionary<string, object> d = new Dictionary<string, object> ();
			if (!File.Exists (Host.PlayerPrefsPath))
				return d;
			foreach (string line in File.ReadAllLines (Host.PlayerPrefsPath)) {
				string[] parts = line.Split ('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape (parts [1]), v = Unescape (parts [2]);
				d [key] = parts [0] == "i" ? (object)int.Parse (v, CultureInfo.InvariantCulture) : v;
			}
			return d;
		}
		static string Escape (string s) { return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r"); }
		static string Unescape (string s)
		{
			StringBuilder b = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s [i] == '\\' && i + 1 < s.Length) {
					char c = s [++i];
					b.Append (c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				} else
					b.Append (s [i]);
			}
			return b.ToString ();
		}

		public static void Save ()
		{
			if (values == null)
				return;
			StringBuilder b = new StringBuilder ();
			foreach (KeyValuePair<string, object> kv in values) {
				string type = kv.Value is int ? "i" : "s";
				string v = Convert.ToString (kv.Value, CultureInfo.InvariantCulture);
				b.Append (type).Append ('\t').Append (Escape (kv.Key)).Append ('\t').Append (Escape (v)).Append ('\n');
			}
			string dir = Path.GetDirectoryName (Path.GetFullPath (Host.PlayerPrefsPath));
			Directory.CreateDirectory (dir);
			File.WriteAllText (Host.PlayerPrefsPath, b.ToString ());
		}

		public static void DeleteAll () { Values.Clear (); }
		public static void SetInt (string key, int value) { Values [key] = value; }
		public static void SetString (string key, string value) { Values [key] = value; }
		public static int GetInt (string key, int fallback) { object v; return Values.TryGetValue (key, out v) && v is int ? (int)v : fallback; }
		public static string GetString (string key, string fallback) { object v; return Values.TryGetValue (key, out v) && v is string ? (string)v : fallback; }
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public static class Input
	{
		internal static Touch[] currentTouches = new Touch[0];
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode> ();
		public static Vector3 acceleration { get { return Host.Acceleration; } }
		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone (); } }
		public static bool GetKeyUp (KeyCode key) { return keysUp.Contains (key); }
	}

	public enum ScreenOrientation { Portrait = 1, AutoRotation = 5 }

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
		public static float dpi { get { return Host.Dpi; } }
		/// <summary>
		/// A plain field in this stub, so setting it turns nothing, unlike Unity, where setting it
		/// changes the device's screen orientation.
		/// </summary>
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	public static class Debug
	{
		public static void Log (object message) { Host.Log ("", message); }
		public static void LogWarning (object message) { Host.Log ("Warning: ", message); }
		public static void LogError (object message) { Host.Log ("Error: ", message); }
	}

	// Loads from the folder Host.ResourcesPath: a PNG image as a Texture2D named after its file, a
	// .prefab (JSON: {"name", "components": {"Type": {"field": value}}}) as a prefab object whose
	// components' serialized fields are filled by name.
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		public static Object Load (string path) { return Load (path, typeof (Object)); }
		public static Object Load (string path, Type type)
		{
			Object o;
			if (loaded.TryGetValue (path, out o) && o && type.IsInstanceOfType (o))
				return o;
			string dir = Path.Combine (Host.ResourcesPath, Path.GetDirectoryName (path) ?? "");
			if (!Directory.Exists (dir))
				return null;
			string name = Path.GetFileName (path);
			foreach (string file in Directory.GetFiles (dir, name + ".*")) {
				o = LoadFile (file, name);
				if (o != null && type.IsInstanceOfType (o)) {
					loaded [path] = o;
					return o;
				}
			}
			return null;
		}
		public static void UnloadAsset (Object o)
		{
			foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>> (loaded))
				if (ReferenceEquals (kv.Value, o))
					loaded.Remove (kv.Key);
		}

		static Object LoadFile (string file, string name)
		{
			string ext = Path.GetExtension (file).ToLowerInvariant ();
			if (ext == ".png") {
				// Unlike Unity, where a texture loaded from resources holds the decoded image,
				// this stub reads only the width and height from the file's header and decodes no
				// pixels. A file shorter than 24 bytes gives a 0 by 0 texture.
				byte[] data = File.ReadAllBytes (file);
				int w = 0, h = 0;
				if (data.Length >= 24) {
					w = data [16] << 24 | data [17] << 16 | data [18] << 8 | data [19];
					h = data [20] << 24 | data [21] << 16 | data [22] << 8 | data [23];
				}
				return new Texture2D (w, h) { name = name };
			}
			if (ext == ".prefab")
				return LoadPrefab (file, name);
			return null;
		}

		static GameObject LoadPrefab (string file, string name)
		{
			using (JsonDocument doc = JsonDocument.Parse (File.ReadAllText (file))) {
				JsonElement root = doc.RootElement;
				JsonElement n;
				GameObject go = Host.NewPrefab (root.TryGetProperty ("name", out n) ? n.GetString () : name);
				JsonElement comps;
				if (root.TryGetProperty ("components", out comps))
					foreach (JsonProperty c in comps.EnumerateObject ()) {
						Component component = Host.Attach (go, Host.TypeByName (c.Name), false);
						Fill (component, c.Value);
					}
				return go;
			}
		}

		static void Fill (object target, JsonElement json)
		{
			foreach (JsonProperty p in json.EnumerateObject ())
				foreach (FieldInfo f in Host.SerializedFields (target.GetType ()))
					if (f.Name == p.Name) {
						f.SetValue (target, Convert (p.Value, f.FieldType));
						break;
					}
		}

		static object Convert (JsonElement v, Type type)
		{
			if (type == typeof (string))
				return v.GetString ();
			// An asset is named by a string: a resource of that path, or a blank placeholder.
			if (typeof (Texture2D).IsAssignableFrom (type))
				return Load (v.GetString (), typeof (Texture2D)) ?? new Texture2D (1, 1) { name = v.GetString () };
			if (type == typeof (bool))
				return v.GetBoolean ();
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof (List<>)) {
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance (type);
				foreach (JsonElement e in v.EnumerateArray ())
					list.Add (Convert (e, type.GetGenericArguments () [0]));
				return list;
			}
			object o = RuntimeHelpers.GetUninitializedObject (type);
			Fill (o, v);
			return o;
		}
	}
}
