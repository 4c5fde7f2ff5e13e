/*
 * Relays dialog events to three optional delegates, each checked for null before it runs.
 * PopupManager names this object when loading starts, and DontDestroyOnLoad keeps it across scene
 * loads.
 */
using UnityEngine;

namespace LanveBex.Aid
{
	public class AidCallbackReceiver : MonoBehaviour 
	{
		public System.Action OnAdOpend;
		public System.Action OnAdClosed;
		public System.Action OnAdClicked;

		void Awake()
		{
			DontDestroyOnLoad(this.gameObject);
		}

		private void adAgentDidOpenDialog()
		{
			if (OnAdOpend != null) {
				OnAdOpend ();
			}
		}

		private void adAgentDidDetectCloseButtonWasTapped()
		{
			if (OnAdClosed != null) {
				OnAdClosed ();
			}
		}

		private void adAgentDidDetectDetailButtonWasTapped()
		{
			if (OnAdClicked != null) {
				OnAdClicked ();
			}
		}
	}//class
}
