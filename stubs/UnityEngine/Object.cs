// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, with Instantiate that copies a hierarchy and remaps the references inside it.
// The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>A destroyed object compares equal to null, as in the engine.</summary>
		public static bool operator == (Object a, Object b)
		{
			bool aNull = ReferenceEquals (a, null) || a.destroyed;
			bool bNull = ReferenceEquals (b, null) || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return other is Object ? this == (Object)other : other == null && destroyed;
		}

		public override int GetHashCode ()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);
		}

		public override string ToString ()
		{
			return name;
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Cloner.Clone (original, null, null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone (original, position, rotation);
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object obj)
		{
			if (obj != null) {
				Engine.destroyQueue.Add (obj);
			}
		}

		public static void DontDestroyOnLoad (Object obj)
		{
			var go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) {
				go.transform.root.gameObject.SetScene (Engine.DontDestroyScene);
			}
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			var found = new List<T> ();
			foreach (var go in Engine.objects.ToArray ()) {
				if (go is T && go.activeInHierarchy) {
					found.Add ((T)(Object)go);
				}
				if (go.activeInHierarchy) {
					found.AddRange (go.components.OfType<T> ());
				}
			}
			return found.ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool isAsset;
		internal string scene;
		Transform transformField;
		bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject (string name)
		{
			this.name = name;
			transformField = new Transform ();
			Attach (transformField);
			isAsset = Engine.assetMode > 0;
			if (!isAsset) {
				scene = Engine.loadingScene ?? Engine.activeScene;
				Engine.objects.Add (this);
			}
		}

		public Transform transform { get { return transformField; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				var parent = transformField.parent;
				return active && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public bool CompareTag (string t)
		{
			// Only compares strings, so a tag that is not defined simply gives false, where Unity
			// throws for an undefined tag.
			return tag == t;
		}

		public void SetActive (bool value)
		{
			if (active == value) {
				return;
			}
			active = value;
			// Only switching an object on does anything beyond the flag; switching it off sends no
			// OnDisable, which Unity does send.
			if (value) {
				Engine.AwakeTree (this);
			}
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type, true);
			if (c is Transform) {
				// A RectTransform takes the place of the plain Transform.
				var old = transformField;
				var rt = (Transform)c;
				rt.TakePlaceOf (old);
				components [components.IndexOf (old)] = rt;
				rt.gameObject = this;
				transformField = rt;
				old.destroyed = true;
				return rt;
			}
			Attach (c);
			Engine.Added (c);
			return c;
		}

		internal void Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
		}

		public T GetComponent<T> ()
		{
			foreach (var c in components) {
				if (c is T && !c.destroyed) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T> ()
		{
			return components.Where (c => !c.destroyed).OfType<T> ().ToArray ();
		}

		/// <summary>
		/// Searches this object and its children whether they are active or not, where Unity's
		/// GetComponentInChildren skips inactive GameObjects unless told to include them.
		/// </summary>
		public T GetComponentInChildren<T> ()
		{
			var own = GetComponent<T> ();
			if (own != null) {
				return own;
			}
			foreach (Transform child in transform) {
				var found = child.gameObject.GetComponentInChildren<T> ();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}

		/// <summary>Calls the named method, private ones included, on every script of this object.</summary>
		public void SendMessage (string methodName, object value = null)
		{
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour> ().ToArray ()) {
				var m = Engine.FindMethod (b.GetType (), methodName);
				if (m != null) {
					Engine.Invoke (m, b, new[] { value });
					received = true;
				}
			}
			if (!received) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public static GameObject Find (string name)
		{
			// Matches the whole name only, so "A/B" finds nothing unless an object is literally
			// named so, where Unity walks a name containing '/' as a path through the hierarchy.
			return Engine.objects.FirstOrDefault (go => go.name == name && go.activeInHierarchy && !go.destroyed);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.objects.FirstOrDefault (go => go.tag == tag && go.activeInHierarchy && !go.destroyed);
		}

		internal void SetScene (string sceneName)
		{
			scene = sceneName;
			foreach (Transform child in transform) {
				child.gameObject.SetScene (sceneName);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> ()
		{
			return gameObject.GetComponentInChildren<T> ();
		}

	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			// Only stores the flag, where Unity also sends OnEnable or OnDisable when the value
			// changes.
			set { m_Enabled = value; }
		}

		internal bool isActiveAndEnabled {
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine);
		}
	}

	/// <summary>Copies a hierarchy with its components' serialized fields, remapping references
	/// that point inside the copy, as the engine's Instantiate does.</summary>
	static class Cloner
	{
		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			var go = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			var copy = cloneTree (go, map);
			if (position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			foreach (var pair in map.ToArray ()) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					copyFields (pair.Key, pair.Value, pair.Key.GetType (), map);
				}
			}
			Engine.AwakeTree (copy);
			return map [original];
		}

		static GameObject cloneTree (GameObject source, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's name, where Unity appends "(Clone)" to the name of the
			// instantiated root.
			var copy = new GameObject (source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (source.transform is RectTransform) {
				copy.AddComponent<RectTransform> ();
			}
			copy.transform.CopyFrom (source.transform);
			copy.SetActive (source.activeSelf);
			map [source] = copy;
			map [source.transform] = copy.transform;
			foreach (Transform child in source.transform) {
				cloneTree (child.gameObject, map).transform.SetParent (copy.transform, false);
			}
			foreach (var c in source.components) {
				if (!(c is Transform)) {
					var componentCopy = (Component)Activator.CreateInstance (c.GetType (), true);
					copy.Attach (componentCopy);
					map [c] = componentCopy;
				}
			}
			return copy;
		}

		static void copyFields (object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (; type != null && type != typeof(Component); type = type.BaseType) {
				foreach (var f in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Public readonly fields pass this test and are copied, where Unity's
					// serializer skips readonly fields.
					bool serialized = (f.IsPublic || f.IsDefined (typeof(SerializeField))) && !f.IsNotSerialized;
					object value;
					if (serialized && tryCopy (f.GetValue (from), f.FieldType, map, out value)) {
						f.SetValue (to, value);
					}
				}
			}
		}

		static bool tryCopy (object value, Type type, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			// A null reference stays null in the copy, where for a field of a [Serializable] class
			// Unity's serializer gives the copy a new empty instance.
			if (value == null || value is string || type.IsValueType) {
				return true;
			}
			if (value is Object) {
				Object mapped;
				if (map.TryGetValue ((Object)value, out mapped)) {
					copy = mapped;
				}
				return true;
			}
			if (value is Array) {
				var source = (Array)value;
				var array = Array.CreateInstance (type.GetElementType (), source.Length);
				for (int i = 0; i < source.Length; i++) {
					object item;
					tryCopy (source.GetValue (i), type.GetElementType (), map, out item);
					array.SetValue (item, i);
				}
				copy = array;
				return true;
			}
			if (type.IsDefined (typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom (type) && !(value is IDictionary)) {
				copy = Activator.CreateInstance (type, true);
				if (value is IList) {
					var list = (IList)copy;
					var itemType = type.GetGenericArguments ().FirstOrDefault () ?? typeof(object);
					foreach (var item in (IList)value) {
						object itemCopy;
						tryCopy (item, itemType, map, out itemCopy);
						list.Add (itemCopy);
					}
				} else {
					copyFields (value, copy, type, map);
				}
				return true;
			}
			return false;
		}
	}
}
