using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GamePlayer
{
	/// <summary>
	/// Starts the data-server replacement, does the engine's part (frames at a fixed step of
	/// simulated time, the scenes, the assets) and plays the typed commands, one a line.
	/// </summary>
	public static class Program
	{
		const float frameTime = 1f / 60f;

		public static int Main (string[] args)
		{
			var server = new DataServer.Server (Environment.GetEnvironmentVariable ("DATA_SERVER_DIR"));
			int port = server.Start ();
			WWW.RedirectHost = WWW.RedirectHost ?? "127.0.0.1:" + port;
			Screen.SetResolution (1080, 1920, true);
			Console.WriteLine ("[Player] data server on 127.0.0.1:" + port + ", language " + Application.systemLanguage
				+ ", data in " + Application.persistentDataPath);
			Assets.Register ();
			Scenes.Register ();
			SceneManager.LoadScene ("Start");
			Engine.Step (frameTime);

			string line;
			while (!Application.isQuitting && (line = Console.In.ReadLine ()) != null) {
				line = line.Trim ();
				if (line.Length > 0 && !line.StartsWith ("#")) {
					Console.WriteLine ("> " + line);
					Run (line);
				}
			}
			if (!Application.isQuitting) {
				Application.Quit ();
			}
			server.Stop ();
			return 0;
		}

		static void Wait (float seconds)
		{
			for (float t = 0; t < seconds && !Application.isQuitting; t += frameTime) {
				Engine.Step (frameTime);
			}
		}

		static float number (string s)
		{
			return float.Parse (s, CultureInfo.InvariantCulture);
		}

		/// <summary>Plays one command.</summary>
		public static void Run (string line)
		{
			var words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring (words [0].Length).Trim ();
			switch (words [0]) {
			case "wait":
				Wait (number (words [1]));
				return;
			case "tap":
				pointer (new Vector2 (number (words [1]), number (words [2])), new Vector2 (number (words [1]), number (words [2])));
				return;
			case "swipe":
				pointer (new Vector2 (number (words [1]), number (words [2])), new Vector2 (number (words [3]), number (words [4])));
				return;
			case "drag":
				drag (number (words [1]));
				return;
			case "click":
				click (words [1], words.Length > 2 ? rest.Substring (words [1].Length).Trim () : null);
				break;
			case "type":
				var field = Object.FindObjectOfType<InputField> ();
				if (field == null) {
					Console.WriteLine ("[Player] no input field");
				} else {
					field.text = rest;
				}
				break;
			case "back":
				Input.PressKey (KeyCode.Escape);
				break;
			case "pause":
			case "resume":
				Engine.ApplicationPause (words [0] == "pause");
				break;
			case "page":
				var view = Object.FindObjectOfType<WebViewObject> ();
				if (view == null) {
					Console.WriteLine ("[Player] no web view");
				} else {
					view.gameObject.SendMessage ("CallFromJS", rest);
				}
				break;
			case "dialog":
				Android.Activity.AnswerQuitDialog (rest == "ok");
				break;
			case "screen":
				Screenshot.Print ();
				return;
			case "quit":
				Application.Quit ();
				return;
			default:
				Console.WriteLine ("[Player] unknown command " + words [0]);
				return;
			}
			Engine.Step (frameTime);
		}

		/// <summary>The topmost active trigger takes the pointer; without one it is a touch for the scripts.</summary>
		static EventTrigger trigger (EventTriggerType type)
		{
			return Object.FindObjectsOfType<EventTrigger> ().LastOrDefault (t => t.enabled && t.triggers.Any (e => e.eventID == type));
		}

		static void pointer (Vector2 down, Vector2 up)
		{
			var t = trigger (EventTriggerType.PointerDown);
			if (t != null) {
				t.Send (EventTriggerType.PointerDown, new PointerEventData { position = down });
				Engine.Step (frameTime);
				if (t != null) {
					t.Send (EventTriggerType.PointerUp, new PointerEventData { position = up });
				}
			} else {
				Input.Press (down);
				Engine.Step (frameTime);
				Input.Release (up);
			}
			Engine.Step (frameTime);
		}

		/// <summary>Drags from the screen centre by dx pixels over a few frames.</summary>
		static void drag (float dx)
		{
			var t = trigger (EventTriggerType.BeginDrag);
			if (t == null) {
				Console.WriteLine ("[Player] nothing to drag");
				return;
			}
			var start = new Vector2 (Screen.width / 2, Screen.height / 2);
			t.Send (EventTriggerType.BeginDrag, new PointerEventData { position = start });
			for (int i = 1; i <= 10; i++) {
				Engine.Step (frameTime);
				t.Send (EventTriggerType.Drag, new PointerEventData { position = start + new Vector2 (dx * i / 10, 0) });
			}
			t.Send (EventTriggerType.EndDrag, new PointerEventData { position = start + new Vector2 (dx, 0) });
			Engine.Step (frameTime);
		}

		/// <summary>Clicks the topmost active button of that name (or path end), or of that name and label.</summary>
		static void click (string name, string label)
		{
			var button = Object.FindObjectsOfType<Button> ().LastOrDefault (b => ("/" + Screenshot.PathOf (b.transform)).EndsWith ("/" + name)
				&& (label == null || b.GetComponentInChildren<Text> () != null && b.GetComponentInChildren<Text> ().text == label));
			if (button == null) {
				Console.WriteLine ("[Player] no button " + name + (label == null ? "" : " " + label));
			} else if (!button.enabled || !button.interactable) {
				Console.WriteLine ("[Player] button " + name + " is disabled");
			} else {
				button.onClick.Invoke ();
			}
		}
	}
}
