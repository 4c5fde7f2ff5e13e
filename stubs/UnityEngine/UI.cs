// Stand-in for the Unity engine's UI, events and scene management: UnityEngine.UI (Text, Image,
// Button, InputField, CanvasScaler), UnityEngine.Events, UnityEngine.EventSystems (pointer data and
// EventTrigger) and UnityEngine.SceneManagement, whose scenes the player builds in code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void RemoveAllListeners () { listeners.Clear (); }

		public void Invoke ()
		{
			foreach (var l in listeners.ToArray ()) {
				l ();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		[NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>> ();

		public void AddListener (UnityAction<T0> call) { listeners.Add (call); }

		public void Invoke (T0 arg0)
		{
			foreach (var l in listeners.ToArray ()) {
				l (arg0);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
	}

	public enum EventTriggerType
	{
		PointerDown,
		PointerUp,
		BeginDrag,
		Drag,
		EndDrag
	}

	/// <summary>Calls the entries wired for each pointer event it receives.</summary>
	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : Events.UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent ();
		}

		public List<Entry> triggers = new List<Entry> ();

		/// <summary>
		/// Send is not a Unity method: here the player calls it to hand a pointer event to the
		/// entries of that type, while Unity's EventTrigger is called by the event system.
		/// </summary>
		public void Send (EventTriggerType type, PointerEventData data)
		{
			foreach (var e in triggers.Where (e => e.eventID == type).ToArray ()) {
				e.callback.Invoke (data);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : Events.UnityEvent<string>
		{
		}

		[SerializeField] string m_Text = "";
		public OnChangeEvent onValueChanged = new OnChangeEvent ();

		/// <summary>Setting the text raises onValueChanged, as typing does.</summary>
		public string text {
			get { return m_Text; }
			set {
				m_Text = value ?? "";
				onValueChanged.Invoke (m_Text);
			}
		}
	}

	public class CanvasScaler : MonoBehaviour
	{
		/// <summary>
		/// Unity's CanvasScaler starts with a reference resolution of 800 by 600; this stub starts
		/// at 720 by 1280.
		/// </summary>
		public Vector2 referenceResolution = new Vector2 (720, 1280);
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	/// <summary>Scenes are built by code the player registers; LoadScene takes effect at the end of
	/// the frame, UnloadScene at once.</summary>
	public static class SceneManager
	{
		static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static List<string> loaded = new List<string> ();

		/// <summary>Not an engine API: the player registers how a scene is built.</summary>
		public static void Register (string name, Action build)
		{
			builders [name] = build;
		}

		public static IEnumerable<string> LoadedScenes { get { return loaded; } }

		public static void LoadScene (string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builders.ContainsKey (sceneName)) {
				// An unregistered scene throws here, at the call, while Unity's LoadScene logs an
				// error and loads nothing.
				throw new ArgumentException ("Scene '" + sceneName + "' couldn't be loaded");
			}
			Engine.endOfFrame.Add (() => load (sceneName, mode));
		}

		static void load (string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single) {
				foreach (var go in Engine.objects.ToArray ()) {
					if (go.scene != Engine.DontDestroyScene && go.transform.parent == null) {
						Engine.DestroyNow (go);
					}
				}
				loaded.Clear ();
				Engine.activeScene = sceneName;
			}
			loaded.Add (sceneName);
			Debug.Log ("[Scene] load " + sceneName + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
			Engine.BuildScene (sceneName, builders [sceneName]);
		}

		public static bool UnloadScene (string sceneName)
		{
			if (!loaded.Remove (sceneName)) {
				return false;
			}
			Debug.Log ("[Scene] unload " + sceneName);
			foreach (var go in Engine.objects.ToArray ()) {
				if (go.scene == sceneName && go.transform.parent == null) {
					Engine.DestroyNow (go);
				}
			}
			return true;
		}
	}
}
