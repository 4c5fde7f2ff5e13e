/*
 * Manages one AdMob medium rectangle at the bottom of the screen, lifted by a margin scaled to the
 * screen. Load creates and requests it only when none exists and hides it straight away, so it
 * stays invisible until Show. Hide keeps the ad, while Close destroys it and immediately loads a
 * hidden replacement.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace LanveBex.AdMob
{
    public class RectangleManager
    {
        string adUnitId;
        BannerView bannerView;

        private AdSize adSize;

        public RectangleManager()
        {
        }

        public void Load()
        {
            if (bannerView != null)
                return;

			string adUnit = Config.RectangleUnitId;
            bannerView = new BannerView(adUnit, GetAdSize(), AdPosition.Bottom, GetAdMargin());
            addEventListener();
            var adRequest = new AdRequest.Builder()
                .Build();
			bannerView.Hide ();
            bannerView.LoadAd(adRequest);
        }

        public void Show()
        {
            if (bannerView == null)
                return;

            bannerView.Show();
        }

        public void Hide()
        {
			if (bannerView == null)
				return;

			bannerView.Hide();
        }

        public void Close()
        {
            if (bannerView != null)
            {
                bannerView.Destroy();
                bannerView = null;
            }
            Load();
        }

		public AdSize GetAdSize()
		{
			return AdSize.MediumRectangle;
		}

		public AdMargin GetAdMargin ()
		{
			// The bottom offset is 277 units of a reference height scaled to the device. Screens
			// whose width/height is 2:3 or more keep 1440, and narrower ones use the height a
			// 960-wide layout would have. Example at 1080 by 1920: the ratio 0.5625 is below
			// 0.6667, so the reference becomes 960 / 1080 × 1920 ≈ 1706.7, and with
			// DisplaySizePlugin.Height at 1920 the margin is round(277 / 1706.7 × 1920) = 312.
			var referenceHeight = 1440f;
			if (0.6666667f > UnityEngine.Screen.width * 1.0f / UnityEngine.Screen.height)
			{
				referenceHeight = 960.0f / UnityEngine.Screen.width * UnityEngine.Screen.height;
			}

			return new AdMargin(0, 0, 0, Mathf.RoundToInt(277f / referenceHeight * DisplaySizePlugin.Height));
		}
        #region private

        private void addEventListener()
        {
            // Called when an ad request has successfully loaded.
            bannerView.OnAdLoaded += (object sender, EventArgs e) =>
            {
            };
            // Called when an ad request failed to load.
            bannerView.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs e) =>
            {
            };
            // Called when an ad is shown.
            bannerView.OnAdOpening += (object sender, EventArgs e) =>
            {
            };
            // Called when the ad is closed.
            bannerView.OnAdClosed += (object sender, EventArgs e) =>
            {
            };
            // Called when the ad click caused the user to leave the application.
            bannerView.OnAdLeavingApplication += (object sender, EventArgs e) =>
            {
            };
        }

        #endregion
    }
}
