using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

namespace LanveBex
{
	/// <summary>
	/// Screen fade on unscaled time, so it runs while the game is paused. It is kept across scene
	/// loads and destroys itself once its fade-in is done.
	/// </summary>
	public class Fade : MonoBehaviour
	{
		public enum Mode
		{
			IN,
			OUT
		}

		const float defaultFadeTime = 0.5f;

		Mode mode = Mode.OUT;
		float fadeTime = defaultFadeTime;
		float time;
		bool running;
		// Set by LoadScene: loaded when the fade-out completes, then it fades in by itself.
		string sceneName;

		List<Action<Fade>> onFadeOutComplete = new List<Action<Fade>> ();
		List<Action<Fade>> onFadeInComplete = new List<Action<Fade>> ();
		List<Action<Fade, Mode, float>> onFadeUpdate = new List<Action<Fade, Mode, float>> ();

		static Fade create ()
		{
			var obj = new GameObject ("~Fade");
			DontDestroyOnLoad (obj);
			return obj.AddComponent<Fade> ();
		}

		/// <summary> フェードアウト開始（In() を呼ぶまで暗いまま） </summary>
		public static Fade Out ()
		{
			var fade = create ();
			fade.begin (Mode.OUT);
			return fade;
		}

		/// <summary> フェードアウト → シーン読み込み → フェードイン </summary>
		public static Fade LoadScene (string name)
		{
			var fade = Out ();
			fade.sceneName = name;
			return fade;
		}

		/// <summary> フェードイン開始 </summary>
		public Fade In ()
		{
			begin (Mode.IN);
			return this;
		}

		public Fade AddOnFadeOutComplete (Action<Fade> action)
		{
			onFadeOutComplete.Add (action);
			return this;
		}

		public Fade AddOnFadeInComplete (Action<Fade> action)
		{
			onFadeInComplete.Add (action);
			return this;
		}

		/// <summary> 毎フレーム (fade, mode, 現在のモードでの経過時間) で呼ばれる </summary>
		public Fade AddOnFadeUpdate (Action<Fade, Mode, float> action)
		{
			onFadeUpdate.Add (action);
			return this;
		}

		/// <summary> フェード時間（秒）；開始後に設定してもよい </summary>
		public Fade SetFadeTime (float seconds)
		{
			fadeTime = seconds;
			return this;
		}

		void begin (Mode newMode)
		{
			mode = newMode;
			time = 0f;
			running = true;
		}

		void Update ()
		{
			if (!running) {
				return;
			}
			time = Mathf.Min (time + Time.unscaledDeltaTime, Mathf.Max (fadeTime, 0f));
			var current = mode;
			foreach (var action in onFadeUpdate.ToArray ()) {
				action (this, current, time);
			}
			// A callback may have started the other mode.
			if (mode != current || time < fadeTime) {
				return;
			}

			running = false;
			if (mode == Mode.OUT) {
				if (sceneName != null) {
					SceneManager.LoadScene (sceneName, LoadSceneMode.Single);
				}
				foreach (var action in onFadeOutComplete.ToArray ()) {
					action (this);
				}
				// A fade made by LoadScene fades in by itself, unless a callback already did.
				if (sceneName != null && !running) {
					In ();
				}
			} else {
				foreach (var action in onFadeInComplete.ToArray ()) {
					action (this);
				}
				if (!running) {
					Destroy (gameObject);
				}
			}
		}
	}
}
