// Stand-in for the Android side that the game reaches through AndroidJavaClass: the Unity
// activity (package info, the native quit dialog), jp.co.belravio.Twitter (tweets are printed and
// answered as sent) and jp.co.magicant.Aid (a popup ad that opens and is closed at once). Native
// answers reach the game as messages to named objects, as UnitySendMessage does.
using UnityEngine;

namespace Android
{
	[JavaClass ("com.unity3d.player.UnityPlayer")]
	public class UnityPlayer
	{
		public static Activity currentActivity = new Activity ();

		public static void UnitySendMessage (string objectName, string methodName, string message)
		{
			var go = GameObject.Find (objectName);
			if (go == null) {
				Debug.Log ("[Android] no object " + objectName + " for " + methodName);
				return;
			}
			go.SendMessage (methodName, message);
		}
	}

	public class PackageInfo
	{
		/// <summary>GAME_VERSION_NAME sets it.</summary>
		public string versionName = System.Environment.GetEnvironmentVariable ("GAME_VERSION_NAME") ?? "1.0.0";
	}

	public class Activity
	{
		public static bool QuitDialogShown { get; private set; }

		/// <summary>
		/// Returns the activity itself for both the application context and the package manager,
		/// where Android hands back separate objects.
		/// </summary>
		public Activity getApplicationContext () { return this; }
		public Activity getPackageManager () { return this; }
		/// <summary>
		/// Gives a fixed package name and a fresh PackageInfo whatever name and flags are passed,
		/// where Android's package manager throws for a package that is not installed.
		/// </summary>
		public string getPackageName () { return "com.example.game"; }
		public PackageInfo getPackageInfo (string packageName, int flags) { return new PackageInfo (); }

		public void initQuitView (string adUnitId, string[] testDevices)
		{
			Debug.Log ("[Android] quit view ready, rectangle ad " + adUnitId);
		}

		public void showQuitView (string title, string positive, string negative)
		{
			QuitDialogShown = true;
			Debug.Log ("[Android] quit dialog \"" + title + "\" [" + positive + "] [" + negative + "]");
		}

		/// <summary>The player answers the open quit dialog.</summary>
		public static void AnswerQuitDialog (bool ok)
		{
			if (!QuitDialogShown) {
				Debug.Log ("[Android] no dialog is open");
				return;
			}
			QuitDialogShown = false;
			UnityPlayer.UnitySendMessage ("~QuitDialog", ok ? "DialogOK" : "DialogCancel", "");
		}
	}

	[JavaClass ("jp.co.belravio.Twitter")]
	public class Twitter
	{
		public static void tweet (Activity activity, string message, string url, AndroidJavaProxy listener)
		{
			Debug.Log ("[Twitter] tweet: " + message + (url == null ? "" : " " + url));
			if (listener != null) {
				listener.Invoke ("onComplete", new object[] { true });
			}
		}

		public static void tweet (Activity activity, string message, string url)
		{
			tweet (activity, message, url, null);
		}

		public static void tweet (Activity activity, string message, AndroidJavaProxy listener)
		{
			tweet (activity, message, null, listener);
		}

		public static void tweet (Activity activity, string message)
		{
			tweet (activity, message, null, null);
		}
	}

	[JavaClass ("jp.co.magicant.Aid")]
	public class Aid
	{
		static string receiver;
		static bool shown;

		public static void startLoading (string appId, int adType, Activity activity, string callbackObject)
		{
			receiver = callbackObject;
			Debug.Log ("[Aid] popup loaded, app " + appId + " type " + adType);
		}

		public static bool hasLoadedContent () { return receiver != null; }
		public static bool isDialogShown () { return shown; }

		public static void showDialog ()
		{
			if (receiver == null) {
				Debug.Log ("[Aid] no popup loaded");
				return;
			}
			shown = true;
			Debug.Log ("[Aid] popup shown");
			UnityPlayer.UnitySendMessage (receiver, "adAgentDidOpenDialog", "");
			shown = false;
			Debug.Log ("[Aid] popup closed");
			UnityPlayer.UnitySendMessage (receiver, "adAgentDidDetectCloseButtonWasTapped", "");
		}

		public static void stopLoading () { receiver = null; }
		public static void destroy () { receiver = null; }
	}
}
