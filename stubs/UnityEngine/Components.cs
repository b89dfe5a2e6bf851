// Stand-in for the Unity 4 engine (UnityEngine.dll), which is absent here: renderers, materials,
// meshes, textures, cameras, particles, audio, animation, colliders and text. Plain holders of what
// the scripts set and read; nothing is drawn or heard. Playing sounds and animations run on Time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Shader shader;
		/// <summary>
		/// Fixed at 2000 whatever the shader; in Unity a material reports its shader's queue unless
		/// a queue was set.
		/// </summary>
		public int renderQueue = 2000;
		Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		Dictionary<string, float> floats = new Dictionary<string, float> ();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2> ();

		public Material (Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material (Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color> (source.colors);
			floats = new Dictionary<string, float> (source.floats);
			textures = new Dictionary<string, Texture> (source.textures);
			offsets = new Dictionary<string, Vector2> (source.offsets);
			scales = new Dictionary<string, Vector2> (source.scales);
		}
		static T Get<T> (Dictionary<string, T> d, string key, T fallback) { T v; return d.TryGetValue (key, out v) ? v : fallback; }
		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get (offsets, "_MainTex", Vector2.zero); } set { offsets ["_MainTex"] = value; } }
		public Vector2 mainTextureScale { get { return Get (scales, "_MainTex", Vector2.one); } set { scales ["_MainTex"] = value; } }
		public Color GetColor (string p) { return Get (colors, p, Color.white); }
		public void SetColor (string p, Color c) { colors [p] = c; }
		public void SetFloat (string p, float f) { floats [p] = f; }
		public Texture GetTexture (string p) { return Get (textures, p, null); }
		public void SetTexture (string p, Texture t) { textures [p] = t; }
		public void SetTextureOffset (string p, Vector2 o) { offsets [p] = o; }
		public void SetVector (string p, Vector4 v) { colors [p] = new Color (v.x, v.y, v.z, v.w); }
	}

	// As in Unity, the arrays are copied in and out, so a mesh's data changes only when assigned.
	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0], normalArray = new Vector3[0];
		Vector2[] uvArray = new Vector2[0];
		Color[] colorArray = new Color[0];
		int[] triangleArray = new int[0];
		public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone (); } set { vertexArray = (Vector3[])value.Clone (); } }
		public Vector3[] normals { get { return (Vector3[])normalArray.Clone (); } set { normalArray = (Vector3[])value.Clone (); } }
		public Vector2[] uv { get { return (Vector2[])uvArray.Clone (); } set { uvArray = (Vector2[])value.Clone (); } }
		public Color[] colors { get { return (Color[])colorArray.Clone (); } set { colorArray = (Color[])value.Clone (); } }
		/// <summary>
		/// Assigning triangles leaves bounds as they were until RecalculateBounds runs; Unity
		/// recalculates the bounds on that assignment.
		/// </summary>
		public int[] triangles { get { return (int[])triangleArray.Clone (); } set { triangleArray = (int[])value.Clone (); } }
		public Bounds bounds;
		public void RecalculateBounds ()
		{
			if (vertexArray.Length == 0) {
				bounds = new Bounds ();
				return;
			}
			Bounds b = new Bounds (vertexArray [0], Vector3.zero);
			foreach (Vector3 v in vertexArray)
				b.Encapsulate (v);
			bounds = b;
		}
		/// <summary>
		/// Does nothing here; in Unity it only hints that the mesh will be changed often.
		/// </summary>
		public void MarkDynamic () { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool ownMaterials;

		public Material sharedMaterial {
			get { return sharedMaterials.Length > 0 ? sharedMaterials [0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials [0] = value; }
		}
		// Reading material or materials gives this renderer its own copies, as Unity does.
		public Material[] materials {
			get {
				if (!ownMaterials) {
					sharedMaterials = Array.ConvertAll (sharedMaterials, m => m == null ? null : new Material (m) { name = m.name + " (Instance)" });
					ownMaterials = true;
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; ownMaterials = true; }
		}
		public Material material {
			get { Material[] m = materials; return m.Length > 0 ? m [0] : null; }
			set { sharedMaterial = value; ownMaterials = true; }
		}
		/// <summary>
		/// True whenever the renderer is enabled and its object is active; in Unity it is true only
		/// while some camera renders it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds {
			get {
				MeshFilter f = GetComponent<MeshFilter> ();
				// The box is centred on the transform's position and sized from the mesh's size
				// times the scale, leaving out the mesh's own centre and the rotation; Unity gives
				// the world-space box around the placed mesh.
				Vector3 size = f != null && f.sharedMesh != null ? Vector3.Scale (f.sharedMesh.bounds.size, transform.lossyScale) : Vector3.zero;
				return new Bounds (transform.position, size);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public int eventMask = -1;
		[NonSerialized] float fixedAspect;
		public Rect rect = new Rect (0, 0, 1, 1);

		public static Camera main {
			get {
				foreach (Object o in Host.Find (typeof (Camera)))
					if (((Camera)o).enabled && ((Camera)o).CompareTag ("MainCamera"))
						return (Camera)o;
				return null;
			}
		}
		public Rect pixelRect {
			get { return new Rect (rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect (value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float aspect {
			get { Rect p = pixelRect; return fixedAspect > 0 ? fixedAspect : p.height == 0 ? 1f : p.width / p.height; }
			set { fixedAspect = value; }
		}
		// Draws nothing: there is no renderer here.
		public void Render () { }

		float HalfHeightAt (float distance)
		{
			return orthographic ? orthographicSize : distance * (float)Math.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Rect r = pixelRect;
			float h = HalfHeightAt (p.z);
			float nx = (p.x - r.x) / r.width * 2f - 1f, ny = (p.y - r.y) / r.height * 2f - 1f;
			return transform.TransformPoint (new Vector3 (nx * h * aspect, ny * h, p.z));
		}
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			Rect r = pixelRect;
			float h = HalfHeightAt (local.z);
			if (h == 0)
				return new Vector3 (r.center.x, r.center.y, local.z);
			return new Vector3 (r.x + (local.x / (h * aspect) + 1f) * 0.5f * r.width, r.y + (local.y / h + 1f) * 0.5f * r.height, local.z);
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startLifetime = 5f, startSpeed = 5f;
		/// <summary>
		/// Play, Clear and Emit do nothing here, so no particles ever exist; in Unity they start,
		/// empty and spawn the system's particles.
		/// </summary>
		public void Play () { }
		public void Clear () { }
		public void Emit (int count) { }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		public int priority = 128;
		[NonSerialized] float startedAt = float.NegativeInfinity;
		[NonSerialized] bool paused;

		public bool isPlaying {
			get { return clip != null && !paused && (loop ? startedAt > float.NegativeInfinity : Time.time - startedAt < clip.length / Math.Max (pitch, 0.01f)); }
		}
		public void Play () { startedAt = Time.time; paused = false; }
		public void Stop () { startedAt = float.NegativeInfinity; paused = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
	}

	public enum WrapMode { Once = 1, Loop = 2 }
	public enum AnimationBlendMode { Blend = 0 }

	public class AnimationClip : Object
	{
		[NonSerialized] float lastKey;
		public float length { get { return lastKey; } }
		// Only the curve's last key time is kept: it gives the clip its length.
		public void SetCurve (string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (curve != null && curve.length > 0)
				lastKey = Math.Max (lastKey, curve [curve.length - 1].time);
		}
	}

	[Serializable]
	public class AnimationState
	{
		[NonSerialized] internal float startedAt;
		[NonSerialized] internal bool playing;
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float weight = 1f;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip == null ? 0 : clip.length; } }
		public float time {
			get { return playing ? (Time.time - startedAt) * speed : 0f; }
			set { startedAt = Time.time - (speed == 0 ? 0 : value / speed); }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState> ();

		public AnimationState this [string name] { get { return states.Find (s => s.name == name); } }
		public IEnumerator GetEnumerator () { return states.GetEnumerator (); }
		public void AddClip (AnimationClip c, string name)
		{
			states.RemoveAll (s => s.name == name);
			states.Add (new AnimationState { clip = c, name = name });
			if (clip == null)
				clip = c;
		}
		public bool Play () { return clip != null && Play (clip.name); }
		public bool Play (string name)
		{
			AnimationState state = this [name];
			if (state == null && clip != null && clip.name == name) {
				AddClip (clip, name);
				state = this [name];
			}
			if (state == null)
				return false;
			foreach (AnimationState s in states)
				if (s != state && s.layer == state.layer)
					s.playing = false;
			state.playing = true;
			state.startedAt = Time.time;
			if (state.speed < 0)
				state.time = state.length;
			return true;
		}
		public void Blend (string name, float targetWeight, float fadeLength)
		{
			AnimationState state = this [name];
			if (state == null)
				return;
			if (!state.playing) {
				state.playing = true;
				state.startedAt = Time.time;
			}
			// The weight is set at once and fadeLength is ignored; Unity moves the weight toward
			// targetWeight over fadeLength seconds.
			state.weight = targetWeight;
		}
		public void Stop () { foreach (AnimationState s in states) s.playing = false; }
		public void Rewind () { foreach (AnimationState s in states) s.time = 0; }
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class Font : Object
	{
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject, new() { return new T (); }
	}

	public struct LayerMask
	{
		static List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer (string name)
		{
			int i = layers.IndexOf (name);
			if (i >= 0)
				return i;
			// The project's own layers start at 8, as in Unity's Tags and Layers settings.
			while (layers.Count < 8)
				layers.Add ("");
			// An unknown name is added as a new layer from 8 up; Unity's NameToLayer gives -1 for
			// a name not set up in the project.
			layers.Add (name);
			return layers.Count - 1;
		}
	}

	public static class Gizmos
	{
		public static void DrawIcon (Vector3 center, string name, bool allowScaling) { }
	}

	public static class Graphics
	{
		public static void DrawTexture (Rect screenRect, Texture texture, Material mat) { GUI.Record ("texture", screenRect, texture == null ? null : texture.name); }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject (string className, params object[] args) { this.className = className; }
		public void Call (string method, params object[] args) { Debug.Log ("Java: " + className + "." + method + "(" + string.Join (", ", args) + ")"); }
		public void Dispose () { }
	}

	// There is no Java VM here: calls are logged and answer defaults.
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className) { }
		public void CallStatic (string method, params object[] args) { Call (method, args); }
	}
}
