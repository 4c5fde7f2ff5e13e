using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
  /// <summary>
  /// Internal, so only this assembly implements it. CreateBannerView fixes the unit id, size,
  /// position and margin; LoadAd then takes only the request.
  /// </summary>
  internal interface IBannerClient
  {
    // Called when an ad request has successfully loaded.
    event EventHandler<EventArgs> OnAdLoaded;

    // Called when an ad request failed to load.
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    // Called when an ad is clicked.
    event EventHandler<EventArgs> OnAdOpening;

    // Called when the user returned from the app after an ad click.
    event EventHandler<EventArgs> OnAdClosed;

    // Called when the ad click caused the user to leave the application.
    event EventHandler<EventArgs> OnAdLeavingApplication;

    // Creates a banner view.
    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position, AdMargin margin);

    // Loads an ad.
    void LoadAd(AdRequest request);

    // Shows the banner view on the screen.
    void ShowBannerView();

    // Hides the banner view from the screen.
    void HideBannerView();

    // Destroys a banner view.
    void DestroyBannerView();
  }
}
