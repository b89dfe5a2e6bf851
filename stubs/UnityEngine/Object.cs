// Stand-in for the Unity 4 engine (UnityEngine.dll), which is absent here: objects, game objects,
// components, the transform hierarchy, behaviours and coroutines. Only the members the game's
// scripts call; the frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		[NonSerialized] internal int id = nextId++;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }
		public override int GetHashCode () { return id; }
		public override bool Equals (object o) { return o is Object && this == (Object)o; }

		static bool Alive (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static implicit operator bool (Object o) { return Alive (o); }
		public static bool operator == (Object a, Object b)
		{
			if (ReferenceEquals (a, b))
				return true;
			if (ReferenceEquals (b, null))
				return !Alive (a);
			if (ReferenceEquals (a, null))
				return !Alive (b);
			return false;
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static void Destroy (Object o) { Destroy (o, 0f); }
		public static void Destroy (Object o, float t) { if (Alive (o)) Host.QueueDestroy (o, t); }
		public static void DontDestroyOnLoad (Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate (Object original) { return Host.Clone (original); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Host.Clone (original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : clone is Component ? ((Component)clone).transform : null;
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (Object o in Host.Find (type))
				return o;
			return null;
		}
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> (Host.Find (type));
			Object[] result = (Object[])Array.CreateInstance (type, found.Count);
			found.CopyTo (result);
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component> ();
		[NonSerialized] internal bool activeSelfFlag = true;
		[NonSerialized] internal bool isPrefab;
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] Transform cachedTransform;
		public int layer;
		public string tag = "Untagged";

		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			cachedTransform = (Transform)Host.Attach (this, typeof (Transform), false);
			Host.Register (this);
			foreach (Type t in types)
				AddComponent (t);
		}
		internal GameObject (string name, bool bare) { this.name = name; }
		internal void SetTransform (Transform t) { cachedTransform = t; }

		public Transform transform { get { return cachedTransform; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive (bool value)
		{
			if (activeSelfFlag == value)
				return;
			bool before = activeInHierarchy;
			activeSelfFlag = value;
			if (before != activeInHierarchy)
				Host.ActiveChanged (this, activeInHierarchy);
		}

		public Component AddComponent (Type type) { return Host.Attach (this, type, true); }
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (c && type.IsAssignableFrom (c.GetType ()))
					return c;
			return null;
		}
		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof (T)); }
		public Component[] GetComponents (Type type)
		{
			return components.FindAll (c => c && type.IsAssignableFrom (c.GetType ())).ToArray ();
		}

		public Component[] GetComponentsInChildren (Type type, bool includeInactive)
		{
			List<Component> found = new List<Component> ();
			Collect (type, includeInactive, found);
			return found.ToArray ();
		}
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component { return Array.ConvertAll (GetComponentsInChildren (typeof (T), includeInactive), c => (T)c); }
		public T[] GetComponentsInChildren<T> () where T : Component { return GetComponentsInChildren<T> (false); }
		public Component GetComponentInChildren (Type type)
		{
			Component[] all = GetComponentsInChildren (type, false);
			return all.Length > 0 ? all [0] : null;
		}
		public T GetComponentInChildren<T> () where T : Component { return (T)GetComponentInChildren (typeof (T)); }
		void Collect (Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange (GetComponents (type));
			foreach (Transform child in transform)
				child.gameObject.Collect (type, includeInactive, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken, started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag (string t) { return owner.tag == t; }

		public Component GetComponent (Type type) { return owner.GetComponent (type); }
		public T GetComponent<T> () where T : Component { return owner.GetComponent<T> (); }
		public T GetComponentInChildren<T> () where T : Component { return owner.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return owner.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T> (includeInactive); }

		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.animation; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool enabledFlag = true;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				if (awoken && owner.activeInHierarchy)
					Host.Send (this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m = Host.FindMethod (GetType (), methodName);
			object result = m.Invoke (this, m.GetParameters ().Length == 0 ? null : new object[] { value });
			return Host.StartCoroutine (this, (IEnumerator)result, methodName);
		}
		public void StopCoroutine (string methodName) { Host.StopCoroutines (this, methodName); }
		public void StopAllCoroutines () { Host.StopCoroutines (this, null); }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitingOn;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3 (Div (s.x, ps.x), Div (s.y, ps.y), Div (s.z, ps.z));
			}
		}
		static float Div (float a, float b) { return b == 0 ? a : a / b; }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children [i]; }
		public IEnumerator GetEnumerator () { return new List<Transform> (children).GetEnumerator (); }

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) {
						next = c;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild (string path) { return Find (path); }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale (localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint (local);
		}
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			if (parentTransform != null)
				p = parentTransform.InverseTransformPoint (p);
			Vector3 v = Quaternion.Inverse (localRotation) * (p - localPosition);
			return new Vector3 (Div (v.x, localScale.x), Div (v.y, localScale.y), Div (v.z, localScale.z));
		}
		public Vector3 TransformDirection (float x, float y, float z) { return rotation * new Vector3 (x, y, z); }

		public void Translate (Vector3 d) { position += rotation * d; }
		public void Rotate (Vector3 euler) { localRotation = localRotation * Quaternion.Euler (euler); }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }
		// Space.Self is the one space the scripts pass.
		public void Rotate (float x, float y, float z, Space space) { Rotate (new Vector3 (x, y, z)); }
		/// <summary>
		/// The space argument is ignored and the rotation is always applied about the local axis,
		/// which matches Unity only for Space.Self.
		/// </summary>
		public void Rotate (Vector3 axis, float angle, Space space) { localRotation = localRotation * Quaternion.AngleAxis (angle, axis); }
		public void LookAt (Vector3 target) { LookAt (target, Vector3.up); }
		public void LookAt (Vector3 target, Vector3 up) { rotation = Quaternion.LookRotation (target - position, up); }
		public void LookAt (Transform target) { LookAt (target.position); }
	}

	/// <summary>
	/// Only Self is defined, with Unity's value of 1; Unity also has World = 0, which this stub
	/// does not offer.
	/// </summary>
	public enum Space
	{
		Self = 1
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type[] types;
		public RequireComponent (params Type[] types) { this.types = types; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		/// <summary>
		/// Both arguments are dropped in this stub; Unity keeps them in the attribute's public min
		/// and max fields.
		/// </summary>
		public RangeAttribute (float min, float max) { }
	}
}
