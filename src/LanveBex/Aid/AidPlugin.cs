/*
 * Static wrapper that forwards popup-ad calls to the Java class jp.co.magicant.Aid through one
 * shared AndroidJavaClass handle. StartLoading is the only call that passes configuration: the
 * popup app id from Properties, the ad type, the current activity and a callback object name. The
 * other methods are argument-free static calls, so any state they act on lives on the Java side.
 */
using UnityEngine;

namespace LanveBex.Aid
{
	public class AidPlugin
	{
		public AidPlugin ()
		{
		}
		/// <summary>
		/// Created when the class is first used, and reused by every method below.
		/// </summary>
		private static AndroidJavaClass aidJavaClass = new AndroidJavaClass ("jp.co.magicant.Aid");

		public static void StartLoading (AidAdType adType, string callbackObject)
		{
			var appId = Properties.GetData<string>(new[]{"adids", "popup"});
			var currentActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")
				.GetStatic<AndroidJavaObject> ("currentActivity"); //get current activity reference
			// The ad type crosses to Java as its int value, so reordering AidAdType changes what
			// Java receives.
			aidJavaClass.CallStatic ("startLoading", appId, (int)adType, currentActivity, callbackObject);
		}

		public static void ShowDialog ()
		{
			aidJavaClass.CallStatic ("showDialog");
		}

		public static void StopLoading ()
		{
			aidJavaClass.CallStatic ("stopLoading");
		}

		public static bool HasLoadedContent ()
		{
			return aidJavaClass.CallStatic<bool>("hasLoadedContent");
		}

		public static bool IsDialogShown ()
		{
			return aidJavaClass.CallStatic<bool>("isDialogShown");
		}

		public static void Destroy ()
		{
			aidJavaClass.CallStatic ("destroy");
		}
	}
}
