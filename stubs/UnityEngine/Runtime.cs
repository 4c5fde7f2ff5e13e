// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Application, Debug,
// PlayerPrefs, Resources (an asset registry the player fills), WWW (a real HTTP GET that a
// setting sends to a host on this machine), JsonUtility and Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }

		/// <summary>The player's clock: simulated, unscaled seconds since start.</summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }

		internal static void Advance (float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			unscaledTime += dt;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	/// <summary>The player presses keys and the mouse (a touch) for one frame.</summary>
	public static class Input
	{
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		static bool mouseDown;

		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }

		public static void PressKey (KeyCode key)
		{
			keysDown.Add (key);
		}

		public static void Press (Vector3 position)
		{
			mousePosition = position;
			mouseDown = true;
		}

		public static void Release (Vector3 position)
		{
			mousePosition = position;
		}

		internal static void EndFrame ()
		{
			keysDown.Clear ();
			mouseDown = false;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }

		static Screen ()
		{
			SetResolution (1080, 1920, true);
		}

		/// <summary>
		/// Width and height change at once and the fullscreen flag is ignored, where Unity applies
		/// a resolution switch when the current frame ends.
		/// </summary>
		public static void SetResolution (int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public enum SystemLanguage
	{
		Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown
	}

	public static class Application
	{
		/// <summary>GAME_LANGUAGE (a SystemLanguage name) sets it; English when unset.</summary>
		public static SystemLanguage systemLanguage = setting ("GAME_LANGUAGE", SystemLanguage.English);
		/// <summary>GAME_DATA_DIR sets it.</summary>
		public static string persistentDataPath = Environment.GetEnvironmentVariable ("GAME_DATA_DIR")
			?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "game-player");
		public static bool isQuitting { get; private set; }

		static SystemLanguage setting (string name, SystemLanguage fallback)
		{
			SystemLanguage value;
			return Enum.TryParse (Environment.GetEnvironmentVariable (name), out value) ? value : fallback;
		}

		public static void OpenURL (string url)
		{
			// Only logs the URL, where Unity opens it with the system's browser or handler.
			Debug.Log ("[OpenURL] " + url);
		}

		public static void Quit ()
		{
			// Does not end the program itself: it logs, saves the prefs and sets isQuitting, where
			// Unity's Quit shuts the player down.
			Debug.Log ("[Application] Quit");
			PlayerPrefs.Save ();
			isQuitting = true;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here, where Unity gives true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("Error: " + message);
		}

		public static void LogException (Exception exception)
		{
			Console.WriteLine (exception);
		}
	}

	/// <summary>Key-value strings kept in a file under persistentDataPath; Save (or Quit) writes it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string path { get { return Path.Combine (Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> data {
			get {
				if (values == null) {
					values = File.Exists (path)
						? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (path))
						: new Dictionary<string, string> ();
				}
				return values;
			}
		}

		public static bool HasKey (string key) { return data.ContainsKey (key); }
		public static void SetString (string key, string value) { data [key] = value; }
		public static void DeleteAll () { data.Clear (); }

		public static string GetString (string key, string defaultValue = "")
		{
			string value;
			return data.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void Save ()
		{
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllText (path, JsonSerializer.Serialize (data));
		}
	}

	/// <summary>Paths the player registers; a path nobody registered loads as null.</summary>
	public static class Resources
	{
		static Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>> ();
		static Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		/// <summary>Not an engine API: the player registers an asset, built on first load.</summary>
		public static void Register (string path, Func<Object> build)
		{
			factories [path] = build;
		}

		public static T Load<T> (string path) where T : Object
		{
			return Load (path) as T;
		}

		public static Object Load (string path)
		{
			Object asset;
			Func<Object> build;
			if (!loaded.TryGetValue (path, out asset) && factories.TryGetValue (path, out build)) {
				asset = Engine.BuildAsset (build);
				asset.name = Path.GetFileName (path);
				loaded [path] = asset;
			}
			return asset;
		}

		/// <summary>
		/// An empty body that returns nothing, where Unity unloads unreferenced assets and returns
		/// an AsyncOperation; everything Load built stays cached in loaded.
		/// </summary>
		public static void UnloadUnusedAssets ()
		{
		}
	}

	/// <summary>WWW_HOST (host:port) sends every URL there, keeping the path and query.</summary>
	public class WWW : CustomYieldInstruction
	{
		public static string RedirectHost = Environment.GetEnvironmentVariable ("WWW_HOST");
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };

		public string text { get; private set; }
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public override bool keepWaiting { get { return false; } }

		/// <summary>
		/// The GET runs to the end inside the constructor, blocking the caller for up to the
		/// 10-second timeout, which is why keepWaiting is false at once; Unity's WWW downloads in
		/// the background.
		/// </summary>
		public WWW (string url)
		{
			responseHeaders = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
			var uri = new Uri (url);
			if (RedirectHost != null) {
				uri = new Uri ("http://" + RedirectHost + uri.PathAndQuery);
			}
			try {
				using (var response = client.GetAsync (uri).GetAwaiter ().GetResult ()) {
					foreach (var h in response.Headers.Concat (response.Content.Headers)) {
						responseHeaders [h.Key] = string.Join (", ", h.Value);
					}
					if (response.IsSuccessStatusCode) {
						text = response.Content.ReadAsStringAsync ().GetAwaiter ().GetResult ();
					} else {
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T> (string json)
		{
			return JsonSerializer.Deserialize<T> (json, options);
		}
	}

	public enum AndroidActivityIndicatorStyle
	{
		DontShow = -1,
		Large = 0,
		InversedLarge = 1,
		Small = 2,
		InversedSmall = 3
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle (AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator ()
		{
			Debug.Log ("[Handheld] activity indicator on");
		}

		public static void StopActivityIndicator ()
		{
			Debug.Log ("[Handheld] activity indicator off");
		}
	}
}
