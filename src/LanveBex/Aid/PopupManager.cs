using UnityEngine;

namespace LanveBex.Aid
{
    /// <summary>
    /// Each instance makes its own receiver object under a fixed name that the plugin sends
    /// messages to.
    /// </summary>
    public class PopupManager
    {
		readonly string gameObjectName = "~Aid";
		readonly AidAdType adType = AidAdType.Text;

        public PopupManager()
        {
			GameObject go = new GameObject (gameObjectName);
			AidCallbackReceiver receiver = go.AddComponent<AidCallbackReceiver> ();
			receiver.OnAdOpend = () => {
				AnalyticsManager.PopupAdEvent (AnalyticsManager.PopupAdEvents.Opening);
			};
			// Closing or clicking destroys the receiver and the plugin, so this manager cannot
			// receive later popup events.
			receiver.OnAdClosed = () => {
				GameObject.Destroy (go);
				AidPlugin.Destroy ();
				AnalyticsManager.PopupAdEvent (AnalyticsManager.PopupAdEvents.Closed);
			};
			receiver.OnAdClicked = () => {
				GameObject.Destroy (go);
				AidPlugin.Destroy ();
				AnalyticsManager.PopupAdEvent (AnalyticsManager.PopupAdEvents.LeavingApplication);
			};
        }

		public void Load ()
		{
			// The object name passed here must match the receiver created in the constructor.
			AidPlugin.StartLoading (AidAdType.Text, gameObjectName);
		}

		public void Show ()
		{
			AidPlugin.ShowDialog ();
		}
    }
}
