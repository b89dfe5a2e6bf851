// What a scene file holds, made in code: objects, components, references, and the values the
// inspector would hold. Blank placeholders stand in for art and sound, named after their field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class SceneTools
{
	const int Columns = 12, Rows = 18;
	static int cell;

	public static void ResetLayout () { cell = 0; }

	// A rect of its own on a grid over the menu (width 1, height 1.5), so that each can be hit.
	public static Rect NextCell ()
	{
		int c = cell % Columns, r = cell / Columns % Rows;
		cell++;
		float w = 1f / Columns, h = 1.5f / Rows;
		return new Rect (c * w + 0.004f, r * h + 0.004f, w * 0.9f, h * 0.9f);
	}

	public static GameObject Obj (string name, Transform parent = null)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	public static T Add<T> (string name, Transform parent = null) where T : Component
	{
		return Obj (name, parent).AddComponent<T> ();
	}

	public static Texture2D Tex (string name) { return new Texture2D (64, 64) { name = name }; }

	public static AudioClip Clip (string name, float seconds = 1f) { return AudioClip.Create (name, (int)(44100 * seconds), 1, 44100, false, false); }

	public static AnimationClip Anim (string name, float length)
	{
		AnimationClip clip = new AnimationClip { name = name };
		clip.SetCurve ("", typeof (Transform), "localPosition.x", AnimationCurve.Linear (0, 0, length, 0));
		return clip;
	}

	public static Animation Animated (GameObject go, params AnimationClip[] clips)
	{
		Animation a = go.GetComponent<Animation> () ?? go.AddComponent<Animation> ();
		foreach (AnimationClip clip in clips)
			a.AddClip (clip, clip.name);
		a.clip = clips.Length > 0 ? clips [0] : null;
		return a;
	}

	public static MeshRenderer Visible (GameObject go, string material)
	{
		go.AddComponent<MeshFilter> ().sharedMesh = new Mesh { name = go.name };
		MeshRenderer r = go.AddComponent<MeshRenderer> ();
		r.sharedMaterial = new Material ((Shader)null) { name = material };
		return r;
	}

	public static AnimationCurve Curve (params float[] timeValuePairs)
	{
		Keyframe[] keys = new Keyframe[timeValuePairs.Length / 2];
		for (int i = 0; i < keys.Length; i++)
			keys [i] = new Keyframe (timeValuePairs [2 * i], timeValuePairs [2 * i + 1]);
		for (int i = 0; i + 1 < keys.Length; i++) {
			float s = (keys [i + 1].value - keys [i].value) / (keys [i + 1].time - keys [i].time);
			keys [i].outTangent = keys [i + 1].inTangent = s;
		}
		return new AnimationCurve (keys);
	}

	// Sets a field the inspector shows, private [SerializeField] ones too.
	public static void Set (object target, string field, object value)
	{
		foreach (FieldInfo f in Host.SerializedFields (target.GetType ()))
			if (f.Name == field) {
				f.SetValue (target, value);
				return;
			}
		throw new MissingFieldException (target.GetType ().Name, field);
	}

	// Fills what is still empty in the inspector's fields: zero rects get a cell of their own,
	// missing art, sound, styles, curves and inspector classes get blank stand-ins, and missing
	// references get a child object of that type under owner (or the scene's one for a script
	// that the scene holds once).
	public static void Fill (object target, Component owner)
	{
		foreach (FieldInfo f in Host.SerializedFields (target.GetType ())) {
			object v = f.GetValue (target);
			object filled = Value (f.FieldType, v, f.Name, owner);
			if (!ReferenceEquals (filled, v) || f.FieldType.IsValueType)
				f.SetValue (target, filled);
		}
	}

	static object Value (Type type, object v, string name, Component owner)
	{
		if (type == typeof (Rect)) {
			// Every rect takes its cell, set or not, so setting one moves no other.
			Rect next = NextCell ();
			return ((Rect)v).width == 0 && ((Rect)v).height == 0 ? next : v;
		}
		if (type.IsArray) {
			Array a = (Array)v;
			// Sounds, meshes and materials come two to a list; other lists are sized by the scene.
			Type e = type.GetElementType ();
			if (a == null && (e == typeof (AudioClip) || e == typeof (Mesh) || e == typeof (Material)))
				a = Array.CreateInstance (e, 2);
			if (a == null)
				return null;
			for (int i = 0; i < a.Length; i++)
				a.SetValue (Value (type.GetElementType (), a.GetValue (i), name + i, owner), i);
			return a;
		}
		if (v != null && !(v is Object && !(Object)v))
			return v is IList || type.IsValueType || v is Object || !type.IsDefined (typeof (SerializableAttribute), false) ? v : Filled (v, owner);
		if (type == typeof (Texture2D) || type == typeof (Texture))
			return Tex (name);
		if (type == typeof (Material))
			return new Material ((Shader)null) { name = name };
		if (type == typeof (Mesh))
			return new Mesh { name = name };
		if (type == typeof (AudioClip))
			return Clip (name);
		if (type == typeof (AnimationClip))
			return Anim (name, 1f);
		if (type == typeof (Font))
			return new Font { name = name };
		if (type == typeof (AnimationCurve))
			return Curve (0, 0, 1, 1);
		if (type == typeof (GUIStyle))
			return new GUIStyle { name = name };
		if (type == typeof (RectOffset))
			return new RectOffset ();
		// A created object is a visible one, as most that the scripts reference are.
		if (type == typeof (GameObject) && owner != null)
			return Shown (name, owner.transform);
		if (type == typeof (Renderer) && owner != null)
			return Shown (name, owner.transform).GetComponent<Renderer> ();
		if (typeof (Component).IsAssignableFrom (type) && owner != null && !type.IsAbstract) {
			if (typeof (MonoBehaviour).IsAssignableFrom (type)) {
				Object existing = Object.FindObjectOfType (type);
				if (existing != null)
					return existing;
			}
			GameObject created = Shown (name, owner.transform);
			Component c = created.GetComponent (type) ?? created.AddComponent (type);
			if (c is MonoBehaviour)
				Fill (c, c);
			return c;
		}
		if (type.IsClass && !type.IsAbstract && type.IsDefined (typeof (SerializableAttribute), false) && type.GetConstructor (Type.EmptyTypes) != null)
			return Filled (Activator.CreateInstance (type), owner);
		return v;
	}

	static GameObject Shown (string name, Transform parent)
	{
		GameObject go = Obj (name, parent);
		Visible (go, name);
		return go;
	}

	static object Filled (object o, Component owner)
	{
		Fill (o, owner);
		return o;
	}
}
