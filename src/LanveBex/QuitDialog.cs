/*
 * Android quit confirmation shown as a native view on the current activity. InitQuitDialog hands
 * the quit-rectangle ad unit to the activity's initQuitView with no test devices. ShowQuitDialog
 * logs the screen and creates a persistent "~QuitDialog" object holding this component. It then
 * pauses the game and asks the activity to show the view with localized texts. DialogOK and
 * DialogCancel are private and take no arguments, matching calls delivered by message to that
 * object by name.
 */
using UnityEngine;

namespace LanveBex
{
	public class QuitDialog : MonoBehaviour
	{
		public QuitDialog ()
		{
		}

		public static void InitQuitDialog(){
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			var activity = jc.GetStatic<AndroidJavaObject> ("currentActivity");

			// An empty array rather than null, so Java receives a zero-length String[].
			var testDevices = new string[0];

			var adUnitId = AdMob.Config.AndroidQuitRectangleUnitId;
			activity.Call ("initQuitView", adUnitId, testDevices);
		}

		public static void ShowQuitDialog(){
			AnalyticsManager.LogScreen ("AndroidQuitDialog");

			var obj = new UnityEngine.GameObject ("~QuitDialog");
			obj.AddComponent<QuitDialog> ();
			UnityEngine.Object.DontDestroyOnLoad (obj);

			// Pause is set before the native view appears and is cleared only by DialogCancel.
			ApplicationController.Instance.Pause = true;

			//ダイアログタイトル取得
			var title = LocalizeText.GetText("quit_dialog_title").text;
			var positive = LocalizeText.GetText("quit_dialog_positive_button_name").text;
			var negative = LocalizeText.GetText("quit_dialog_negative_button_name").text;

			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			var activity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			activity.Call ("showQuitView",title,positive,negative);
		}

		private void DialogOK(){
			AnalyticsManager.AndroidQuit ();
			UnityEngine.Application.Quit ();
			UnityEngine.Object.Destroy (gameObject);
		}

		private void DialogCancel(){
			// Cancel undoes the pause and removes the helper object, so the next ShowQuitDialog
			// creates a fresh one.
			ApplicationController.Instance.Pause = false;
			UnityEngine.Object.Destroy (gameObject);
		}
	}
}
