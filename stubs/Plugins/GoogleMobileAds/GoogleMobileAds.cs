// Stand-in for the Google Mobile Ads SDK (AdMob): interstitials and banner views that load at once.
// A shown interstitial opens and is closed by the user at once. An ad needs a unit id; without one
// its load fails. Every step is reported with Debug.Log under "[AdMob]".
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		AdRequest ()
		{
		}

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

		public override string ToString ()
		{
			return Width + "x" + Height;
		}
	}

	public class AdMargin
	{
		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }

		public AdMargin (int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public override string ToString ()
		{
			return Left + "/" + Top + "/" + Right + "/" + Bottom;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	/// <summary>Loading makes it ready; showing uses it up, so a new one has to be loaded.</summary>
	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		bool destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			if (destroyed) {
				Debug.Log ("[AdMob] interstitial " + adUnitId + " is destroyed and cannot load");
				return;
			}
			if (string.IsNullOrEmpty (adUnitId)) {
				loaded = false;
				Debug.Log ("[AdMob] interstitial failed to load: no ad unit id");
				raise (OnAdFailedToLoad, new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
				return;
			}
			loaded = true;
			Debug.Log ("[AdMob] interstitial " + adUnitId + " loaded");
			raise (OnAdLoaded, EventArgs.Empty);
		}

		public bool IsLoaded ()
		{
			return loaded && !destroyed;
		}

		public void Show ()
		{
			if (!IsLoaded ()) {
				Debug.Log ("[AdMob] interstitial " + adUnitId + " is not loaded and cannot show");
				return;
			}
			loaded = false;
			Debug.Log ("[AdMob] interstitial " + adUnitId + " shown");
			raise (OnAdOpening, EventArgs.Empty);
			Debug.Log ("[AdMob] interstitial " + adUnitId + " closed");
			raise (OnAdClosed, EventArgs.Empty);
		}

		public void Destroy ()
		{
			if (destroyed) {
				return;
			}
			destroyed = true;
			loaded = false;
			Debug.Log ("[AdMob] interstitial " + adUnitId + " destroyed");
		}

		void raise<T> (EventHandler<T> handler, T args)
		{
			if (handler != null) {
				handler (this, args);
			}
		}
	}

	/// <summary>A view of the given size at a screen position. It is visible until hidden; a loaded
	/// view is on screen while visible. A medium rectangle reports as "rectangle", others as
	/// "banner".</summary>
	public class BannerView
	{
		readonly string adUnitId;
		readonly AdSize size;
		readonly AdPosition position;
		readonly AdMargin margin;
		bool loaded;
		bool visible = true;
		bool destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public BannerView (string adUnitId, AdSize size, AdPosition position, AdMargin margin)
		{
			this.adUnitId = adUnitId;
			this.size = size;
			this.position = position;
			this.margin = margin;
		}

		string kind {
			get {
				return size != null && size.Width == AdSize.MediumRectangle.Width && size.Height == AdSize.MediumRectangle.Height
					? "rectangle" : "banner";
			}
		}

		public void LoadAd (AdRequest request)
		{
			if (destroyed) {
				Debug.Log ("[AdMob] " + kind + " " + adUnitId + " is destroyed and cannot load");
				return;
			}
			if (string.IsNullOrEmpty (adUnitId)) {
				loaded = false;
				Debug.Log ("[AdMob] " + kind + " failed to load: no ad unit id");
				raise (OnAdFailedToLoad, new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
				return;
			}
			loaded = true;
			Debug.Log ("[AdMob] " + kind + " " + adUnitId + " loaded (" + size + " at " + position
				+ (margin == null ? "" : ", margin " + margin) + ")" + (visible ? "" : ", hidden"));
			raise (OnAdLoaded, EventArgs.Empty);
			if (visible) {
				Debug.Log ("[AdMob] " + kind + " " + adUnitId + " shown");
			}
		}

		public void Show ()
		{
			if (destroyed) {
				return;
			}
			visible = true;
			Debug.Log ("[AdMob] " + kind + " " + adUnitId + (loaded ? " shown" : " will show once loaded"));
		}

		public void Hide ()
		{
			if (destroyed) {
				return;
			}
			visible = false;
			Debug.Log ("[AdMob] " + kind + " " + adUnitId + " hidden");
		}

		public void Destroy ()
		{
			if (destroyed) {
				return;
			}
			destroyed = true;
			loaded = false;
			visible = false;
			Debug.Log ("[AdMob] " + kind + " " + adUnitId + " destroyed");
		}

		void raise<T> (EventHandler<T> handler, T args)
		{
			if (handler != null) {
				handler (this, args);
			}
		}
	}
}
