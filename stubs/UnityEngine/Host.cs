// Not Unity API: the host's side of the stand-in engine, doing what the Unity player would. The
// example and the tests register a builder per level, load levels, run frames with a given frame
// time, queue touches, clicks and keys, and read what the last Repaint drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		public struct DrawCall
		{
			public string kind;
			public Rect rect;
			public string content;
			public override string ToString ()
			{
				return string.Format ("{0} ({1:0},{2:0} {3:0}x{4:0}) {5}", kind, rect.x, rect.y, rect.width, rect.height, content);
			}
		}

		class InputStep
		{
			public List<Touch> touches = new List<Touch> ();
			public List<Event> events = new List<Event> ();
			public List<KeyCode> keys = new List<KeyCode> ();
			public Vector2 mouse;
		}

		// Settings: what a device would report.
		public static string PlayerPrefsPath = Environment.GetEnvironmentVariable ("UNITY_PLAYERPREFS") ?? "playerprefs.txt";
		public static string ResourcesPath = Path.Combine (AppContext.BaseDirectory, "Resources");
		public static int ScreenWidth = 640, ScreenHeight = 1136;
		public static float Dpi = 326f;
		public static SystemLanguage Language = (SystemLanguage)Enum.Parse (typeof (SystemLanguage), Environment.GetEnvironmentVariable ("UNITY_SYSTEM_LANGUAGE") ?? "English");
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static Vector3 Acceleration;
		public static TextWriter LogWriter = Console.Error;

		// What the game did that a device would show elsewhere.
		public static readonly List<Exception> Exceptions = new List<Exception> ();
		public static bool QuitRequested { get; private set; }
		public static List<DrawCall> LastRepaint { get; private set; }
		internal static List<DrawCall> Drawn = new List<DrawCall> ();

		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action> ();
		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		static readonly Queue<InputStep> inputQueue = new Queue<InputStep> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static List<Component> pendingWake;
		static AsyncOperation pendingLoad;
		static Vector2 lastMouse;
		static InputStep step = new InputStep ();

		// Levels

		public static void RegisterLevel (int index, Action build) { levels [index] = build; }

		public static void LoadLevel (int index)
		{
			foreach (GameObject go in objects.ToArray ())
				if (go && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow (go);
			// What the builder attaches waits in pendingWake and wakes only after it returns, even
			// if it throws; then every awoken script, kept ones included, hears OnLevelWasLoaded.
			pendingWake = new List<Component> ();
			try {
				levels [index] ();
			} finally {
				List<Component> wake = pendingWake;
				pendingWake = null;
				foreach (Component c in wake)
					if (c && !c.awoken && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab)
						Wake (c);
				foreach (MonoBehaviour b in behaviours.ToArray ())
					if (b && b.awoken)
						Send (b, "OnLevelWasLoaded", index);
			}
		}

		internal static AsyncOperation LoadAsync (int index)
		{
			pendingLoad = new AsyncOperation { level = index, allowSceneActivation = true };
			return pendingLoad;
		}

		// Builds a prefab: an asset object that is neither updated nor found, only instantiated.
		public static GameObject Prefab (GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform> (true)) {
				t.gameObject.isPrefab = true;
				objects.Remove (t.gameObject);
				foreach (Component c in t.gameObject.components)
					if (c is MonoBehaviour)
						behaviours.Remove ((MonoBehaviour)c);
			}
			return go;
		}
		internal static GameObject NewPrefab (string name)
		{
			GameObject go = new GameObject (name, true);
			go.isPrefab = true;
			go.SetTransform ((Transform)Attach (go, typeof (Transform), false));
			return go;
		}

		// Frames

		public static void Frame (float dt)
		{
			Time.frames++;
			Time.unscaledTime += dt;
			Time.delta = dt * Time.timeScale;
			Time.scaledTime += Time.delta;

			// One queued step per frame: a Tap's press and release land in two frames, and a Swipe
			// of n frames takes n + 2. With the queue empty the mouse stays where it last was.
			step = inputQueue.Count > 0 ? inputQueue.Dequeue () : new InputStep { mouse = lastMouse };
			lastMouse = step.mouse;
			Input.currentTouches = step.touches.ToArray ();
			Input.keysUp = new HashSet<KeyCode> (step.keys);

			foreach (MonoBehaviour b in behaviours.ToArray ())
				if (Ready (b) && !b.started) {
					b.started = true;
					Send (b, "Start");
				}
			foreach (MonoBehaviour b in behaviours.ToArray ())
				if (Ready (b) && b.started)
					Send (b, "Update");
			StepCoroutines ();
			foreach (MonoBehaviour b in behaviours.ToArray ())
				if (Ready (b) && b.started)
					Send (b, "LateUpdate");

			// Each queued event gets its own OnGUI pass after a Layout pass; the Repaint pass runs
			// last and replaces LastRepaint.
			foreach (Event e in step.events)
				GuiPass (e);
			Drawn = new List<DrawCall> ();
			GuiPass (new Event { type = EventType.Repaint, screenMouse = lastMouse });
			LastRepaint = Drawn;

			for (int i = 0; i < destroyQueue.Count; i++)
				if (destroyQueue [i].Value <= Time.scaledTime) {
					Object o = destroyQueue [i].Key;
					destroyQueue.RemoveAt (i--);
					if (o)
						DestroyNow (o);
				}

			// Progress grows a tenth per frame and stops at 0.9 while allowSceneActivation is
			// false; once allowed, the level loads at the end of that frame and isDone turns true.
			if (pendingLoad != null && !pendingLoad.isDone) {
				AsyncOperation op = pendingLoad;
				op.progress = Math.Min (0.9f, op.progress + 0.1f);
				if (op.progress >= 0.9f && op.allowSceneActivation) {
					pendingLoad = null;
					LoadLevel (op.level);
					op.progress = 1f;
					op.isDone = true;
				}
			}
		}

		// Runs frames for the given seconds, at the given frame time.
		public static void Run (float seconds, float dt)
		{
			// t stays below seconds minus half a frame, so the count is seconds / dt rounded: Run
			// (1, 0.3) runs frames at t 0, 0.3 and 0.6 and stops at 0.9, three in all.
			for (float t = 0; t < seconds - dt * 0.5f && !QuitRequested; t += dt)
				Frame (dt);
		}

		static bool Ready (MonoBehaviour b) { return b && b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.isPrefab; }

		static void GuiPass (Event e)
		{
			if (e.type != EventType.Layout && e.type != EventType.Repaint)
				GuiPass (new Event { type = EventType.Layout, screenMouse = e.screenMouse });
			foreach (MonoBehaviour b in behaviours.ToArray ()) {
				if (!Ready (b) || !b.started || FindMessage (b.GetType (), "OnGUI", 0) == null)
					continue;
				GUI.ResetState ();
				GUILayout.ResetState ();
				Event.current = e;
				Send (b, "OnGUI");
			}
			GUI.ResetState ();
			Event.current = null;
		}

		// Input: points are in GUI coordinates (origin top left), as `screen` prints them.

		public static void Tap (Vector2 point)
		{
			Touch (point, TouchPhase.Began, Vector2.zero, EventType.MouseDown);
			Touch (point, TouchPhase.Ended, Vector2.zero, EventType.MouseUp);
		}

		public static void Swipe (Vector2 from, Vector2 to, int frames)
		{
			Touch (from, TouchPhase.Began, Vector2.zero, EventType.MouseDown);
			for (int i = 1; i <= frames; i++) {
				Vector2 p = Vector2.Lerp (from, to, (float)i / frames), last = Vector2.Lerp (from, to, (float)(i - 1) / frames);
				Touch (p, TouchPhase.Moved, p - last, EventType.MouseDrag);
			}
			Touch (to, TouchPhase.Ended, Vector2.zero, EventType.MouseUp);
		}

		public static void Key (KeyCode key)
		{
			InputStep s = new InputStep { mouse = lastMouse };
			s.keys.Add (key);
			s.events.Add (new Event { type = EventType.KeyDown, screenMouse = lastMouse });
			s.events.Add (new Event { type = EventType.KeyUp, screenMouse = lastMouse });
			inputQueue.Enqueue (s);
		}

		static void Touch (Vector2 point, TouchPhase phase, Vector2 delta, EventType mouse)
		{
			InputStep s = new InputStep { mouse = point };
			// Touches use Unity's screen coordinates, origin bottom left, so y is flipped against
			// ScreenHeight; the GUI event keeps the top-left point.
			s.touches.Add (new Touch { fingerId = 0, phase = phase, position = new Vector2 (point.x, ScreenHeight - point.y) });
			s.events.Add (new Event { type = mouse, screenMouse = point, delta = delta });
			inputQueue.Enqueue (s);
		}

		// The texts a camera would show: active TextMeshes whose renderer is on, and GUITexts.
		public static List<string> VisibleTexts ()
		{
			List<string> texts = new List<string> ();
			foreach (Object o in Find (typeof (GUIText)))
				texts.Add (o.name + ": " + ((GUIText)o).text);
			foreach (Object o in Find (typeof (TextMesh))) {
				TextMesh t = (TextMesh)o;
				Renderer r = t.GetComponent<Renderer> ();
				if ((r == null || r.enabled) && !string.IsNullOrEmpty (t.text))
					texts.Add (t.name + ": " + t.text);
			}
			return texts;
		}

		public static bool InputPending { get { return inputQueue.Count > 0; } }

		internal static void Quit ()
		{
			if (QuitRequested)
				return;
			QuitRequested = true;
			foreach (MonoBehaviour b in behaviours.ToArray ())
				if (b && b.awoken)
					Send (b, "OnApplicationQuit");
			PlayerPrefs.Save ();
		}

		// Stops the player: OnApplicationQuit, prefs saved, every object destroyed, time and input
		// cleared, levels forgotten. A test starts from here.
		public static void Reset ()
		{
			Quit ();
			foreach (GameObject go in objects.ToArray ())
				if (go && go.transform.parent == null)
					DestroyNow (go);
			objects.Clear ();
			behaviours.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			inputQueue.Clear ();
			levels.Clear ();
			pendingLoad = null;
			pendingWake = null;
			step = new InputStep ();
			Time.scaledTime = Time.unscaledTime = Time.delta = 0;
			Time.frames = 0;
			Time.timeScale = 1f;
			Input.currentTouches = new Touch[0];
			PlayerPrefs.Forget ();
			Social.Active = null;
			Exceptions.Clear ();
			LastRepaint = null;
			QuitRequested = false;
		}

		internal static void Log (string prefix, object message)
		{
			string line = prefix + message;
			if (LogWriter != null)
				LogWriter.WriteLine (line);
		}

		// Objects and components

		internal static void Register (GameObject go)
		{
			objects.Add (go);
		}

		internal static Component Attach (GameObject go, Type type, bool wake)
		{
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				foreach (Type required in r.types)
					if (go.GetComponent (required) == null)
						Attach (go, required, wake);
			Component c = (Component)Activator.CreateInstance (type, true);
			c.owner = go;
			go.components.Add (c);
			if (c is MonoBehaviour && !go.isPrefab)
				behaviours.Add ((MonoBehaviour)c);
			if (!wake || go.isPrefab)
				return c;
			if (pendingWake != null)
				pendingWake.Add (c);
			else if (go.activeInHierarchy)
				Wake (c);
			return c;
		}

		static void Wake (Component c)
		{
			c.awoken = true;
			Send (c, "Awake");
			if (c && c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy)
				Send (c, "OnEnable");
		}

		internal static void ActiveChanged (GameObject go, bool active)
		{
			if (go.isPrefab)
				return;
			foreach (Component c in go.components.ToArray ()) {
				if (!c)
					continue;
				if (active && !c.awoken) {
					if (pendingWake != null)
						pendingWake.Add (c);
					else
						Wake (c);
				} else if (c.awoken && c is Behaviour && ((Behaviour)c).enabled)
					Send (c, active ? "OnEnable" : "OnDisable");
				if (!active && c is MonoBehaviour)
					StopCoroutines ((MonoBehaviour)c, null);
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					ActiveChanged (child.gameObject, active);
		}

		internal static IEnumerable<Object> Find (Type type)
		{
			foreach (GameObject go in objects.ToArray ()) {
				if (!go || !go.activeInHierarchy)
					continue;
				if (type.IsAssignableFrom (typeof (GameObject)))
					yield return go;
				foreach (Component c in go.components.ToArray ())
					if (c && type.IsInstanceOfType (c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
						yield return c;
			}
		}

		internal static Type TypeByName (string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type t = a.GetType (name);
				if (t != null)
					return t;
			}
			return null;
		}

		internal static void QueueDestroy (Object o, float delay) { destroyQueue.Add (new KeyValuePair<Object, float> (o, Time.scaledTime + delay)); }

		internal static void DestroyNow (Object o)
		{
			if (!o)
				return;
			GameObject go = o as GameObject;
			if (o is Transform)
				go = ((Transform)o).gameObject;
			if (go != null) {
				foreach (Transform child in go.transform)
					DestroyNow (child.gameObject);
				bool active = go.activeInHierarchy;
				// Every script hears OnDisable and OnDestroy while its siblings still exist.
				foreach (Component c in go.components.ToArray ())
					Notify (c, active);
				foreach (Component c in go.components.ToArray ())
					DestroyComponent (c, false);
				go.destroyed = true;
				if (go.transform.parentTransform != null)
					go.transform.parentTransform.children.Remove (go.transform);
				objects.Remove (go);
			} else if (o is Component)
				DestroyComponent ((Component)o, ((Component)o).gameObject.activeInHierarchy);
			else
				o.destroyed = true;
		}

		static void Notify (Component c, bool active)
		{
			if (c.destroyed || !c.awoken)
				return;
			if (active && c is Behaviour && ((Behaviour)c).enabled)
				Send (c, "OnDisable");
			Send (c, "OnDestroy");
			c.awoken = false;
		}

		static void DestroyComponent (Component c, bool active)
		{
			if (c.destroyed)
				return;
			Notify (c, active);
			if (c is MonoBehaviour) {
				StopCoroutines ((MonoBehaviour)c, null);
				behaviours.Remove ((MonoBehaviour)c);
			}
			c.destroyed = true;
			if (!(c is Transform))
				c.owner.components.Remove (c);
		}

		// Messages: the scripts' own methods, found by name as Unity finds them. An exception is
		// logged and the frame goes on, as in Unity.

		internal static MethodInfo FindMethod (Type type, string name) { return FindMessage (type, name, -1); }

		static MethodInfo FindMessage (Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo m;
			if (methods.TryGetValue (key, out m))
				return m;
			for (Type t = type; t != null && m == null && t != typeof (MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && (parameters < 0 || candidate.GetParameters ().Length == parameters)) {
						m = candidate;
						break;
					}
			methods [key] = m;
			return m;
		}

		internal static void Send (Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour))
				return;
			MethodInfo m = FindMessage (c.GetType (), message, args.Length);
			if (m == null)
				return;
			object result = Invoke (m, c, args);
			// Only Start is run as a coroutine when it returns an enumerator; any other message's
			// enumerator is dropped unstarted.
			if (result is IEnumerator && message == "Start")
				StartCoroutine ((MonoBehaviour)c, (IEnumerator)result, null);
		}

		static object Invoke (MethodInfo m, object target, object[] args)
		{
			try {
				return m.Invoke (target, args.Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Exceptions.Add (e.InnerException);
				Log ("Exception: ", e.InnerException);
				return null;
			}
		}

		// Coroutines

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy) {
				Log ("Error: ", "Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add (co);
			StepCoroutine (co);
			return co;
		}

		internal static void StopCoroutines (MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals (co.owner, owner) && (methodName == null || co.methodName == methodName))
					co.done = true;
		}

		static void StepCoroutine (Coroutine co)
		{
			co.steppedFrame = Time.frames;
			bool more;
			try {
				more = co.routine.MoveNext ();
			} catch (Exception e) {
				Exceptions.Add (e);
				Log ("Exception: ", e);
				more = false;
			}
			if (!more) {
				co.done = true;
				return;
			}
			co.waitingOn = co.routine.Current;
			if (co.waitingOn is WaitForSeconds)
				co.resumeAt = Time.scaledTime + ((WaitForSeconds)co.waitingOn).seconds;
		}

		static void StepCoroutines ()
		{
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (!co.done && (!co.owner || !co.owner.gameObject.activeInHierarchy))
					co.done = true;
				if (co.done) {
					coroutines.Remove (co);
					continue;
				}
				// A coroutine started or stepped this frame waits for the next, so one started in
				// Update is not stepped twice in its first frame.
				if (co.steppedFrame == Time.frames)
					continue;
				object w = co.waitingOn;
				// Every other yielded value, null and WaitForEndOfFrame included, resumes the next
				// frame right after Update, where Unity resumes WaitForEndOfFrame after rendering.
				bool due = w is WaitForSeconds ? Time.scaledTime >= co.resumeAt
					: w is Coroutine ? ((Coroutine)w).done
					: w is AsyncOperation ? ((AsyncOperation)w).isDone
					: true;
				if (due)
					StepCoroutine (co);
			}
		}

		// Instantiate: a copy of the object with its children and components. Serialized fields are
		// copied (public ones and [SerializeField], as Unity does; every field of the engine's own
		// components), and references inside the copied hierarchy point at the copies.

		internal static Object Clone (Object original)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) {
				// Any other Object is copied field by field with a fresh id, so arrays, lists and
				// objects it holds are shared with the original; Unity's Instantiate copies their
				// serialized data instead.
				Object copy = (Object)typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (original, null);
				copy.id = new Object ().id;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree (source, map);
			// Fields are copied only once the whole tree exists, so references into the tree can
			// be swapped for their copies through map; references outside it stay as they are.
			foreach (KeyValuePair<object, object> kv in map)
				if (kv.Key is Component)
					CopyFields (kv.Key, kv.Value, map, kv.Key.GetType ().Assembly == typeof (Object).Assembly);
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			root.name = source.name + "(Clone)";
			List<Component> all = new List<Component> ();
			foreach (Transform t in root.GetComponentsInChildren<Transform> (true)) {
				objects.Add (t.gameObject);
				foreach (Component c in t.gameObject.components) {
					if (c is MonoBehaviour)
						behaviours.Add ((MonoBehaviour)c);
					all.Add (c);
				}
			}
			// Copies made while a level is being built wait with the other pending components;
			// otherwise each active one wakes now.
			foreach (Component c in all)
				if (pendingWake != null)
					pendingWake.Add (c);
				else if (c && !c.awoken && c.gameObject.activeInHierarchy)
					Wake (c);
			return (Object)map [original];
		}

		static GameObject CopyTree (GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject (source.name, true) { layer = source.layer, tag = source.tag };
			copy.activeSelfFlag = source.activeSelfFlag;
			map [source] = copy;
			foreach (Component c in source.components) {
				Component cc = (Component)Activator.CreateInstance (c.GetType (), true);
				cc.owner = copy;
				copy.components.Add (cc);
				if (cc is Transform)
					copy.SetTransform ((Transform)cc);
				map [c] = cc;
			}
			foreach (Transform child in source.transform) {
				GameObject childCopy = CopyTree (child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add (childCopy.transform);
			}
			return copy;
		}

		// The fields a scene or prefab saves, own and inherited, most derived first: the public and
		// [SerializeField] ones that are neither readonly nor [NonSerialized] (with everyField, the
		// private ones too, as for the engine's own components).
		public static IEnumerable<FieldInfo> SerializedFields (Type type, bool everyField = false)
		{
			for (Type t = type; t != null && t != typeof (Object) && t != typeof (object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (everyField || f.IsPublic || f.IsDefined (typeof (SerializeField), false)))
						yield return f;
		}

		static void CopyFields (object from, object to, Dictionary<object, object> map, bool engine)
		{
			foreach (FieldInfo f in SerializedFields (from.GetType (), engine))
				if (engine || Serializable (f.FieldType))
					f.SetValue (to, CopyValue (f.GetValue (from), map, engine));
		}

		static bool Serializable (Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof (string) || typeof (Object).IsAssignableFrom (type))
				return true;
			if (type.IsArray)
				return type.GetArrayRank () == 1 && Serializable (type.GetElementType ());
			if (type.IsGenericType)
				return type.GetGenericTypeDefinition () == typeof (List<>) && Serializable (type.GetGenericArguments () [0]);
			if (type.IsValueType && type.Namespace == "UnityEngine")
				return true;
			return !type.IsAbstract && type.IsDefined (typeof (SerializableAttribute), false) && !typeof (Delegate).IsAssignableFrom (type);
		}

		static object CopyValue (object v, Dictionary<object, object> map, bool engine)
		{
			if (v == null || v is string || v.GetType ().IsPrimitive || v.GetType ().IsEnum)
				return v;
			object mapped;
			if (v is Object)
				return map.TryGetValue (v, out mapped) ? mapped : v;
			Type type = v.GetType ();
			if (type.IsArray) {
				Array a = (Array)v, copy = Array.CreateInstance (type.GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue (CopyValue (a.GetValue (i), map, engine), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof (List<>)) {
				IList list = (IList)Activator.CreateInstance (type);
				foreach (object e in (IList)v)
					list.Add (CopyValue (e, map, engine));
				return list;
			}
			if (type.IsValueType && type.Namespace == "UnityEngine")
				return v;
			if (!type.IsDefined (typeof (SerializableAttribute), false))
				return v;
			object o = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance (type, true) : RuntimeHelpers.GetUninitializedObject (type);
			CopyFields (v, o, map, engine || type.Assembly == typeof (Object).Assembly);
			return o;
		}
	}
}
