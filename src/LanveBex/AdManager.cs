/*
 * Puts every ad type the game uses behind static methods: an AdMob rectangle and interstitial, a
 * Nend.BannerManager banner, an Aid.PopupManager popup and Unity Ads rewarded video. Each manager
 * is created lazily on first use and then kept for the life of the process. Rectangle, banner and
 * popup calls first pass an IsEnable check, which is false unless the system language is Japanese
 * and a Properties flag is set. Interstitials are instead throttled by a Properties interval.
 * PreLoad starts the rectangle and interstitial loading before their first show.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace LanveBex
{
    public class AdManager
    {
		/// <summary>
		/// Set only by PreLoad, right after both Load calls return, which is not necessarily when
		/// the ads have finished loading.
		/// </summary>
		public static bool FirstLoadFinished = false;
		/// <summary>
		/// Counts ShowInterstitial calls since the last show, shared by all callers.
		/// </summary>
		private static int interstitialCount = 0;

		#region Ad

		private static AdMob.RectangleManager _rectangle;
		private static AdMob.RectangleManager rectangle {
			get {
				if (_rectangle == null) {
					_rectangle = new AdMob.RectangleManager ();
				}
				return _rectangle;
			}
		}
		private static AdMob.InterstitialManager _interstitial;
		private static AdMob.InterstitialManager interstitial {
			get {
				if (_interstitial == null) {
					_interstitial = new AdMob.InterstitialManager ();
				}
				return _interstitial;
			}
		}
		private static Nend.BannerManager _banner;
		private static Nend.BannerManager banner {
			get {
				if (_banner == null) {
					_banner = new Nend.BannerManager ();
				}
				return _banner;
			}
		}
		private static Aid.PopupManager _popup;
		private static Aid.PopupManager popup {
			get {
				if (_popup == null) {
					_popup = new Aid.PopupManager ();
				}
				return _popup;
			}
		}

		public static void PreLoad ()
		{
			rectangle.Load ();
			interstitial.Load ();
			FirstLoadFinished = true;
		}

		/// <summary>
		/// Show interstitial.
		/// </summary>
		/// <param name="callback">success flag</param>
		public static void ShowInterstitial (Action<bool> callback = null)
        {
			// Example with interval 3: calls one and two raise the counter to 1 and 2 and report
			// false, and call three reaches 3, resets the counter and shows. An interval of 1
			// shows on every call. Zero or less disables interstitials and leaves the counter
			// untouched.
			int interval = (int)Properties.GetData<long> ("interstitial_interval");
			if (interval <= 0) {
				if (callback != null) {
					callback.Invoke (false);
				}
				return;
			}

			interstitialCount++;
			if (interstitialCount < interval) {
				if (callback != null) {
					callback.Invoke (false);
				}
				return;
			}

			// The callback is passed on, so it gets false when no ad is loaded and true once the
			// shown ad closes.
			interstitialCount = 0;
			interstitial.Show (callback);
        }
			
		/// <summary>
		/// Is the loaded interstitial.
		/// </summary>
		public static bool IsLoadedInterstitial ()
        {
			return interstitial.IsLoaded ();
        }

		/// <summary>
		/// Play rewarded video ad.
		/// </summary>
		/// <param name="callback">Reward flag.</param>
		public static void ShowMovie (Action<bool> callback = null)
		{
			// The callback gets true only for Finished, so a skipped or failed video counts as no
			// reward.
			UnityEngine.Advertisements.ShowOptions opt = new UnityEngine.Advertisements.ShowOptions ();
			opt.resultCallback = result => {
				if (callback != null) {
					callback(result == UnityEngine.Advertisements.ShowResult.Finished);
				}
			};
			UnityEngine.Advertisements.Advertisement.Show (null, opt);
		}

		/// <summary>
		/// Is ready rewarded video.
		/// </summary>
		public static bool IsReadyMovie ()
		{
			return UnityEngine.Advertisements.Advertisement.IsReady ();
		}
			
		/// <summary>
		/// Show rectangle.
		/// </summary>
		public static void ShowRectangle ()
		{
			if (!IsEnableRectangle ()) {
				return;
			}
			rectangle.Show ();
		}

		/// <summary>
		/// Close rectangle.
		/// </summary>
		public static void CloseRectangle ()
		{
			if (!IsEnableRectangle ()) {
				return;
			}
			// Close, unlike Hide, destroys the rectangle and starts loading a new hidden one.
			rectangle.Close ();
		}

		/// <summary>
		/// Hide rectangle.
		/// </summary>
		public static void HideRectangle ()
		{
			if (!IsEnableRectangle ()) {
				return;
			}
			rectangle.Hide ();
		}

		/// <summary>
		/// When rectangles are off this returns 0 by 0 instead of the MediumRectangle size.
		/// </summary>
		public static GoogleMobileAds.Api.AdSize GetRectangleSize ()
		{
			if (!IsEnableRectangle ()) {
				return new GoogleMobileAds.Api.AdSize (0, 0);
			}
			return rectangle.GetAdSize ();
		}
			
		/// <summary>
		/// Unlike the other rectangle methods this skips IsEnableRectangle, so it computes a
		/// margin, and creates the manager, even when rectangles are off.
		/// </summary>
		public static GoogleMobileAds.Api.AdMargin GetRectangleMargin ()
		{
			return rectangle.GetAdMargin ();
		}

		/// <summary>
		/// Any system language other than Japanese disables rectangles, whatever
		/// enable_rectangle_ads holds.
		/// </summary>
		public static bool IsEnableRectangle ()
		{
			// バナー非表示
			if (Application.systemLanguage != SystemLanguage.Japanese) {
				return false;
			}

			return Properties.GetData<bool> ("enable_rectangle_ads");
		}

		/// <summary>
		/// Show banner.
		/// </summary>
		public static void ShowBanner ()
        {
			if (!IsEnableBanner ()) {
				return;
			}
			banner.Show ();
        }

		/// <summary>
		/// Hide banner.
		/// </summary>
		public static void HideBanner ()
        {
			if (!IsEnableBanner ()) {
				return;
			}
			banner.Hide ();    
        }

		public static bool IsEnableBanner ()
		{
			// バナー非表示
			if (Application.systemLanguage != SystemLanguage.Japanese) {
				return false;
			}

			return Properties.GetData<bool> ("enable_banner_ads");
		}

		/// <summary>
		/// Loads the popup.
		/// </summary>
		public static void LoadPopup ()
		{
			if (!IsEnablePopup ()) {
				return;
			}
			popup.Load ();
		}

		/// <summary>
		/// Show popup.
		/// </summary>
		public static void ShowPopup (Action onClosed = null)
		{
			// When popups are off, onClosed still runs at once so a caller waiting on it carries
			// on.
			if (!IsEnablePopup ()) {
				if (onClosed != null) {
					onClosed.Invoke ();
				}
				return;
			}
			popup.Show (onClosed);
		}

		public static bool IsEnablePopup ()
		{
			// バナー非表示
			if (Application.systemLanguage != SystemLanguage.Japanese) {
				return false;
			}

			return Properties.GetData<bool> ("enable_popup_ads");
		}

		#endregion
    }
}
