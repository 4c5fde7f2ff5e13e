// Stand-in for the Lobi Rec SDK's recorder and poster (Kayac.Lobi.SDK): it captures gameplay
// frames, one in every framesPerCapture, counting them from Time.frameCount, and posts the last
// capture as a replay. Posts are kept in replays.json under Application.persistentDataPath, so
// they survive a restart, and Play reports the replays posted under an id. Reports are tagged
// "[Rec]".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	/// <summary>
	/// A capture runs from StartCapturing to StopCapturing; while it is paused, the frames are not
	/// counted. A new StartCapturing drops the last capture.
	/// </summary>
	public static class Recorder
	{
		/// <summary>One replay as it is kept in the file.</summary>
		internal class ReplayPost
		{
			public string recId { get; set; }
			public string player { get; set; }
			public string title { get; set; }
			public string message { get; set; }
			public float score { get; set; }
			public int frames { get; set; }
		}

		static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { WriteIndented = true };

		static bool capturing;
		static bool paused;
		static int framesPerCapture = 1;
		// Frames of the capture's finished stretches, and the frame the running stretch began on.
		static int countedFrames;
		static int stretchStart;

		static string path { get { return Path.Combine (Application.persistentDataPath, "replays.json"); } }

		/// <summary>Frames captured in the current capture or, once it is stopped, the last one.</summary>
		public static int CapturedFrames {
			get {
				int frames = countedFrames + (capturing && !paused ? Time.frameCount - stretchStart : 0);
				return (frames + framesPerCapture - 1) / framesPerCapture;
			}
		}

		public static void StartCapturing (int framesPerCapture)
		{
			Recorder.framesPerCapture = Math.Max (1, framesPerCapture);
			capturing = true;
			paused = false;
			countedFrames = 0;
			stretchStart = Time.frameCount;
			Debug.Log ("[Rec] capture started (1 in " + Recorder.framesPerCapture + " frames)");
		}

		public static void PauseCapturing ()
		{
			if (!capturing || paused) {
				return;
			}
			countedFrames += Time.frameCount - stretchStart;
			paused = true;
			Debug.Log ("[Rec] capture paused");
		}

		public static void ResumeCapturing ()
		{
			if (!capturing || !paused) {
				return;
			}
			stretchStart = Time.frameCount;
			paused = false;
			Debug.Log ("[Rec] capture resumed");
		}

		public static void StopCapturing ()
		{
			if (!capturing) {
				return;
			}
			if (!paused) {
				countedFrames += Time.frameCount - stretchStart;
			}
			capturing = false;
			paused = false;
			Debug.Log ("[Rec] capture stopped (" + CapturedFrames + " frames)");
		}

		/// <summary>Posts the current or last capture under recId; onComplete gets whether it was posted.</summary>
		public static void Post (string recId, string playerName, string title, string message, float score, Action<bool> onComplete)
		{
			int frames = CapturedFrames;
			bool posted = frames > 0;
			if (posted) {
				var post = new ReplayPost {
					recId = recId,
					player = playerName,
					title = title,
					message = message,
					score = score,
					frames = frames
				};
				var posts = load ();
				posts.Add (post);
				Directory.CreateDirectory (Application.persistentDataPath);
				File.WriteAllText (path, JsonSerializer.Serialize (posts, fileOptions));
				Debug.Log ("[Rec] posted " + recId + " by " + playerName + ": \"" + title + "\" score " + format (score) + " (" + frames + " frames)");
			} else {
				Debug.Log ("[Rec] nothing captured to post for " + recId);
			}
			if (onComplete != null) {
				onComplete (posted);
			}
		}

		/// <summary>Reports the replays posted under recId, oldest first.</summary>
		public static void Play (string recId)
		{
			var posts = load ().Where (p => p.recId == recId).ToList ();
			if (posts.Count == 0) {
				Debug.Log ("[Rec] no replays of " + recId);
				return;
			}
			foreach (var p in posts) {
				Debug.Log ("[Rec] replay " + p.recId + " by " + p.player + " \"" + p.title + "\" score " + format (p.score) + " (" + p.frames + " frames)");
			}
		}

		static List<ReplayPost> load ()
		{
			if (!File.Exists (path)) {
				return new List<ReplayPost> ();
			}
			return JsonSerializer.Deserialize<List<ReplayPost>> (File.ReadAllText (path));
		}

		static string format (float score)
		{
			return score.ToString (CultureInfo.InvariantCulture);
		}
	}
}
