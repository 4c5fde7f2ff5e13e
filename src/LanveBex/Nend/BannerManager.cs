/*
 * Creates one nend banner ad from a prefab, sets its iOS and Android account ids from Properties,
 * and forwards its events to AnalyticsManager. Show and Hide also resume or pause the banner as
 * they show or hide it.
 */
using UnityEngine;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;

namespace LanveBex.Nend
{
	public class BannerManager
	{
		NendAdBanner nendAdBanner;

		public BannerManager ()
		{
			// バナー広告
			GameObject bannerPrefab = Resources.Load<GameObject> ("Prefabs/Nend/NendAdBanner");
			// The ids are written onto the prefab's component before Instantiate, so the created
			// instance carries them.
			NendAdBanner banner = bannerPrefab.GetComponent<NendAdBanner> ();
			
			// iOS認証IDをセット
			var iosAccount = Properties.GetData <string> ("adids", "banner", "ios")
				.Split ('/');
			banner.account.iOS.apiKey = iosAccount [0];
			banner.account.iOS.spotID = int.Parse (iosAccount [1]);
			
			// Android認証IDをセット
			var androidAccount = Properties.GetData <string> ("adids", "banner", "android")
				.Split ('/');
			banner.account.android.apiKey = androidAccount [0];
			banner.account.android.spotID = int.Parse (androidAccount [1]);

			GameObject instance = Object.Instantiate (bannerPrefab);
			nendAdBanner = instance.GetComponent<NendAdBanner> ();
			setCallback ();

		}

		void setCallback ()
		{

			// Loaded, failed and clicked events each log one analytics event; received and backed
			// events do nothing.
			nendAdBanner.AdLoaded += (sender, e) => {
				AnalyticsManager.BannerAdEvent(AnalyticsManager.BannerAdEvents.Loaded);
			};
			
			nendAdBanner.AdReceived += (sender, e) => {
			};

			nendAdBanner.AdFailedToReceive += (sender, e) => {
				AnalyticsManager.BannerAdEvent(AnalyticsManager.BannerAdEvents.FailedToLoad);
			};

			nendAdBanner.AdClicked += (sender, e) => {
				AnalyticsManager.BannerAdEvent(AnalyticsManager.BannerAdEvents.LeavingApplication);
			};

			nendAdBanner.AdBacked += (sender, e) => {
			};

		}
		
		public void Show ()
		{
			// Resume is paired with Show here, and Pause with Hide below, so each caller needs
			// only one call.
			nendAdBanner.Resume ();
			nendAdBanner.Show ();
		}
		
		public void Hide ()
		{
			nendAdBanner.Pause ();
			nendAdBanner.Hide ();
		}
		
	}
}
