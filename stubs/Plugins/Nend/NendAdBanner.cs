// Stand-in for the nend ad network's Unity plugin (NendUnityPlugin): a banner component that
// loads its Android spot in Start, the banner's first frame, and reports its loads and what is
// done to it under "[Nend]". A spot needs an api key and a positive spot id; without them the
// load fails.
using System;
using UnityEngine;
using NendUnityPlugin.Common;

namespace NendUnityPlugin.Common
{
	/// <summary>The api key and spot id of one platform's ad spot.</summary>
	[Serializable]
	public class NendAccount
	{
		public string apiKey = "";
		public int spotID;

		public override string ToString ()
		{
			return apiKey + "/" + spotID;
		}
	}

	/// <summary>The spots for each platform; the banner is a serialized field, so Instantiate
	/// copies it.</summary>
	[Serializable]
	public class NendAccounts
	{
		public NendAccount android = new NendAccount ();
		public NendAccount iOS = new NendAccount ();
	}

	public class NendAdErrorEventArgs : EventArgs
	{
		public int ErrorCode { get; set; }
		public string Message { get; set; }
	}
}

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		public const int InvalidSpotError = 340;

		public NendAccounts account = new NendAccounts ();

		public event EventHandler AdLoaded;
		public event EventHandler AdReceived;
		public event EventHandler<NendAdErrorEventArgs> AdFailedToReceive;
		public event EventHandler AdClicked;
		public event EventHandler AdBacked;

		bool loaded;
		bool visible = true;
		bool paused;

		/// <summary>The banner stays on screen across scene loads.</summary>
		void Awake ()
		{
			DontDestroyOnLoad (gameObject);
		}

		void Start ()
		{
			var spot = account.android;
			if (spot == null || string.IsNullOrEmpty (spot.apiKey) || spot.spotID <= 0) {
				Debug.Log ("[Nend] banner failed to receive (android " + spot + "): invalid api key or spot id");
				if (AdFailedToReceive != null) {
					AdFailedToReceive (this, new NendAdErrorEventArgs { ErrorCode = InvalidSpotError, Message = "invalid api key or spot id" });
				}
				return;
			}
			loaded = true;
			Debug.Log ("[Nend] banner loaded (android " + spot + ")" + (visible ? "" : ", hidden") + (paused ? ", paused" : ""));
			if (AdLoaded != null) {
				AdLoaded (this, EventArgs.Empty);
			}
			if (AdReceived != null) {
				AdReceived (this, EventArgs.Empty);
			}
		}

		public void Show ()
		{
			visible = true;
			Debug.Log ("[Nend] banner shown" + (loaded ? "" : " (not loaded yet)"));
		}

		public void Hide ()
		{
			visible = false;
			Debug.Log ("[Nend] banner hidden");
		}

		/// <summary>Stops the banner's ad rotation.</summary>
		public void Pause ()
		{
			paused = true;
			Debug.Log ("[Nend] banner paused");
		}

		/// <summary>Restarts the banner's ad rotation.</summary>
		public void Resume ()
		{
			paused = false;
			Debug.Log ("[Nend] banner resumed");
		}
	}
}
