/*
 * Keeps at most one AdMob interstitial and recycles it. Load creates and requests one only when
 * none exists, and Show displays it if it is loaded. Closing the ad or failing to load it destroys
 * it, so the next Load starts afresh. After a close the next ad is requested at once, and a show
 * attempt with nothing loaded destroys whatever is pending and requests again. An optional
 * Action<bool> reports through a CallbackInvoker: false when nothing could be shown, true after
 * the ad closes.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace LanveBex.AdMob
{
    using EventHandler = EventHandler<EventArgs>;

    public class InterstitialManager
    {
        string adUnitId;
        InterstitialAd interstitial;
        Action<bool> callback;
		CallbackInvoker callbackInvoker;

        public InterstitialManager()
        {
        }

        public void Load()
        {
            if (interstitial != null)
                return;

			string adUnit = Config.InterstitialUnitId;
            interstitial = new InterstitialAd(adUnit);
            // Listeners go on before LoadAd is issued, so the load result events reach them.
            addEventListener();
            var adRequest = new AdRequest.Builder()
                .Build();
            interstitial.LoadAd(adRequest);
        }

		public void Show(Action<bool> callback = null)
        {
			// A null callback leaves any earlier stored callback and invoker in place, while a new
			// one replaces them.
			if (callback != null) {
				this.callback = callback;
				this.callbackInvoker = CallbackInvoker.RegisterInvoker ();
			}

			if (interstitial == null || !interstitial.IsLoaded())
            {
				invokeCallback (false);
				destroyInterstitial ();
                Load();
            }
            else
            {
                interstitial.Show();
            }
        }

		public bool IsLoaded()
        {
			return interstitial != null && interstitial.IsLoaded();
        }

        #region private

        private void addEventListener()
        {
            // Called when an ad request has successfully loaded.
            interstitial.OnAdLoaded += (object sender, EventArgs e) =>
            {
				AnalyticsManager.InterstitialAdEvent (AnalyticsManager.InterstitialAdEvents.Loaded);
            };
            // Called when an ad request failed to load.
            interstitial.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs e) =>
            {
				AnalyticsManager.InterstitialAdEvent (AnalyticsManager.InterstitialAdEvents.FailedToLoad);
				// Clearing the field lets the next Load build a new ad instead of returning early.
				destroyInterstitial ();
            };
            // Called when an ad is shown.
            interstitial.OnAdOpening += (object sender, EventArgs e) =>
            {
				AnalyticsManager.InterstitialAdEvent (AnalyticsManager.InterstitialAdEvents.Opening);
            };
            // Called when the ad is closed.
            interstitial.OnAdClosed += (object sender, EventArgs e) =>
            {
				AnalyticsManager.InterstitialAdEvent (AnalyticsManager.InterstitialAdEvents.Closed);
				// Reports success, then replaces the spent ad with a freshly requested one.
				invokeCallback (true);
				destroyInterstitial ();
                Load();
            };
            // Called when the ad click caused the user to leave the application.
            interstitial.OnAdLeavingApplication += (object sender, EventArgs e) =>
            {
				AnalyticsManager.InterstitialAdEvent (AnalyticsManager.InterstitialAdEvents.LeavingApplication);
            };
        }

		private void invokeCallback (bool success)
		{
			if (callback == null) {
				return;
			}

			// The callback runs later through the invoker registered in Show and is cleared after
			// it runs, so a later close or failure does not call it again.
			callbackInvoker.DelayCall (() => {
				callback(success);
				callback = null;
			});
		}

		private void destroyInterstitial ()
		{
			if (interstitial == null) {
				return;
			}
			interstitial.Destroy ();
			interstitial = null;
		}

        #endregion
    }
}
