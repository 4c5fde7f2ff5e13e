using UnityEngine;
using Kayac.Lobi.SDK;

namespace LanveBex
{
	/// <summary>
	/// Replay capture and sharing, over the recorder.
	/// </summary>
	public class RecManager
	{
		static RecManager _instance;
		// The name set in this run; null until SetPlayerName is called.
		string playerName;

		public static RecManager Instance {
			get {
				if (_instance == null) {
					_instance = new RecManager ();
				}
				return _instance;
			}
		}

		public class RecPostParams
		{
			public string title;
			public string message;
			public string recId;
			public float score;

			public RecPostParams (string title, string message, string recId, float score)
			{
				this.title = title;
				this.message = message;
				this.recId = recId;
				this.score = score;
			}
		}

		/// <summary> 録画開始 </summary>
		public void StartCapturing (int framesPerCapture)
		{
			Recorder.StartCapturing (framesPerCapture);
		}

		public void PauseCapturing ()
		{
			Recorder.PauseCapturing ();
		}

		public void ResumeCapturing ()
		{
			Recorder.ResumeCapturing ();
		}

		public void StopCapturing ()
		{
			Recorder.StopCapturing ();
		}

		public void SetPlayerName (string name)
		{
			playerName = name;
		}

		/// <summary>
		/// Posts the last capture under postParams.recId. Without a name set in this run, the saved
		/// one is used.
		/// </summary>
		public void PresentPost (RecPostParams postParams)
		{
			if (postParams == null) {
				return;
			}
			var name = playerName ?? DataSerializer.GetData<string> (DataKeys.RecPostName.ToString ());
			Recorder.Post (postParams.recId, name, postParams.title, postParams.message, postParams.score, success => {
				if (success) {
					AnalyticsManager.PostRec (postParams.recId, (int)postParams.score);
				}
			});
		}

		/// <summary> recId で投稿された録画を表示 </summary>
		public void PresentPlay (string recId)
		{
			Recorder.Play (recId);
		}
	}
}
