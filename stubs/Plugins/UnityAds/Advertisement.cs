// Stand-in for Unity Ads (UnityEngine.Advertisements): a reward video is always ready, and when
// shown it plays to the end at once and reports "[UnityAds] reward video finished" before the
// result callback gets ShowResult.Finished.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady ()
		{
			return true;
		}

		/// <summary>A null placementId plays the default placement.</summary>
		public static void Show (string placementId, ShowOptions options)
		{
			Debug.Log ("[UnityAds] reward video finished" + (placementId == null ? "" : " (" + placementId + ")"));
			if (options != null && options.resultCallback != null) {
				options.resultCallback (ShowResult.Finished);
			}
		}
	}
}
