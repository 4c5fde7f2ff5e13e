/*
 * Shows a text popup through AidPlugin, with its events received by name on a GameObject called
 * ~Aid that the constructor creates and Load passes to StartLoading. Closing the popup or tapping
 * its detail button destroys that GameObject and the plugin, logs analytics, then runs the
 * onClosed given to Show.
 */
using UnityEngine;

namespace LanveBex.Aid
{
    public class PopupManager
    {
		readonly string gameObjectName = "~Aid";
		readonly AidAdType adType = AidAdType.Text;
		System.Action onClosed;

        public PopupManager()
        {
			GameObject go = new GameObject (gameObjectName);
			AidCallbackReceiver receiver = go.AddComponent<AidCallbackReceiver> ();
			receiver.OnAdOpend = () => {
				AnalyticsManager.PopupAdEvent (AnalyticsManager.PopupAdEvents.Opening);
			};
			receiver.OnAdClosed = () => {
				GameObject.Destroy (go);
				AidPlugin.Destroy ();
				AnalyticsManager.PopupAdEvent (AnalyticsManager.PopupAdEvents.Closed);
				if (onClosed != null) {
					onClosed ();
				}
			};
			receiver.OnAdClicked = () => {
				GameObject.Destroy (go);
				AidPlugin.Destroy ();
				AnalyticsManager.PopupAdEvent (AnalyticsManager.PopupAdEvents.LeavingApplication);
				if (onClosed != null) {
					onClosed ();
				}
			};
        }

		public void Load ()
		{
			AidPlugin.StartLoading (adType, gameObjectName);
		}

		/// <summary>
		/// onClosed (null allowed) runs when the popup is closed or left for its detail page.
		/// </summary>
		public void Show (System.Action onClosed)
		{
			this.onClosed = onClosed;
			AidPlugin.ShowDialog ();
		}
    }
}
