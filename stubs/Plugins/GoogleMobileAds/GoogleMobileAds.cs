// Stand-in for the Google Mobile Ads SDK (AdMob): interstitials and banner views that load at once.
// A shown interstitial opens and is closed by the user at once. An ad needs a unit id; without one
// its load fails. Every step is reported with Debug.Log under "[AdMob]".
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize MediumRectangle = new AdSize (300, 250);

		public int Width { get; private set; }
		public int Height { get; private set; }

		public AdSize (int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public class AdMargin
	{
		public int Bottom { get; private set; }

		public AdMargin (int left, int top, int right, int bottom)
		{
			Bottom = bottom;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	/// <summary>The events and the load the two kinds of ad share.</summary>
	public abstract class Ad
	{
		protected readonly string adUnitId;
		protected bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected Ad (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		protected void report (string what)
		{
			Debug.Log ("[AdMob] " + GetType ().Name + " " + adUnitId + " " + what);
		}

		public void LoadAd (AdRequest request)
		{
			loaded = !string.IsNullOrEmpty (adUnitId);
			report (loaded ? "loaded" : "failed to load: no ad unit id");
			if (loaded && OnAdLoaded != null) {
				OnAdLoaded (this, EventArgs.Empty);
			} else if (!loaded && OnAdFailedToLoad != null) {
				OnAdFailedToLoad (this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
			}
		}

		/// <summary>The ad opens and the user closes it at once.</summary>
		protected void openAndClose ()
		{
			report ("shown");
			if (OnAdOpening != null) {
				OnAdOpening (this, EventArgs.Empty);
			}
			report ("closed");
			if (OnAdClosed != null) {
				OnAdClosed (this, EventArgs.Empty);
			}
		}

		public void Destroy ()
		{
			loaded = false;
			report ("destroyed");
		}
	}

	/// <summary>Showing uses it up, so a new one has to be loaded.</summary>
	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId) : base (adUnitId)
		{
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			if (loaded) {
				loaded = false;
				openAndClose ();
			}
		}
	}

	/// <summary>A view of the given size at a screen position, on screen while shown.</summary>
	public class BannerView : Ad
	{
		public BannerView (string adUnitId, AdSize size, AdPosition position, AdMargin margin) : base (adUnitId)
		{
			report (size.Width + "x" + size.Height + " at " + position + ", bottom margin " + margin.Bottom);
		}

		public void Show ()
		{
			report ("shown");
		}

		public void Hide ()
		{
			report ("hidden");
		}
	}
}
