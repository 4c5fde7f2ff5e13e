/*
 * Each test runs the player in its own process through PlayerRun.Play on one scripted round and
 * checks the printed log for ad, analytics, sound and label lines. In Japanese the popup, banner
 * and rectangle ads show and report. The remote properties can switch the banner and rectangle
 * off. In English only an interstitial with another unit loads. An unknown language falls back to
 * the English texts.
 */
using Xunit;

namespace Tests
{
	/// <summary>Ads, analytics, sound and localized labels, which follow the device language.</summary>
	public class AdsAndTextTests
	{
		/// <summary>
		/// The round fails stage 1, goes on to the next screen, opens the campaign page, closes it
		/// again and prints the screen.
		/// </summary>
		const string round = PlayerRun.FailStage1 + "click NextButton;wait 2;click CampaignButton;wait 1;click CloseButton;wait 1;screen";

		[Fact]
		public void InJapaneseThePopupBannerAndRectangleAdsShowAndReport ()
		{
			var output = PlayerRun.Play (round, language: "Japanese");
			Assert.Contains ("[Analytics] event AdEvent/Popup/Opening", output);
			Assert.Contains ("[Analytics] event AdEvent/Popup/Closed", output);
			Assert.Contains ("[Analytics] event AdEvent/Banner/Loaded/0 {1=android, 2=production}", output);
			Assert.Contains ("[AdMob] InterstitialAd ca-app-pub-0000000000000000/1111111111 loaded", output);
			// After cuts the log at the first lane-change tap, so the banner must be shown at or
			// after that point.
			Assert.Contains ("BannerView ca-app-pub-0000000000000000/3333333333 shown", output.After ("> tap 100"));
			// The banner hides while the campaign page is open and comes back once it closes.
			Assert.Contains ("[Nend] banner hidden", output.After ("> click CampaignButton"));
			Assert.Contains ("[Nend] banner shown", output.After ("> click CloseButton"));
			Assert.Contains ("TapToStart \"タップしてスタート\"", output);
		}

		[Fact]
		public void TheRemoteFlagsTurnTheBannerAndRectangleOff ()
		{
			// Only properties.json is edited; the other served files stay as copied.
			var off = PlayerRun.ServerData (properties: p => {
				p ["enable_banner_ads"] = false;
				p ["enable_rectangle_ads"] = false;
			});
			var output = PlayerRun.Play (round, language: "Japanese", serverData: off);
			Assert.DoesNotContain ("[Nend]", output);
			Assert.DoesNotContain ("3333333333 shown", output);
			Assert.Contains ("[Analytics] event AdEvent/Popup/Opening", output);
		}

		[Fact]
		public void InEnglishOnlyTheInterstitialLoadsAndLabelsAreEnglish ()
		{
			var output = PlayerRun.Play (round);
			Assert.DoesNotContain ("[Nend]", output);
			Assert.DoesNotContain ("[Aid]", output);
			Assert.DoesNotContain ("3333333333 shown", output);
			Assert.Contains ("[AdMob] InterstitialAd ca-app-pub-0000000000000000/2222222222 loaded", output);
			Assert.Contains ("[Analytics] screen Result {1=android, 2=production}", output);
			Assert.Contains ("[Audio] SE play Fail", output);
			Assert.Contains ("TapToStart \"Tap to start\"", output);
		}

		[Fact]
		public void ALanguageWithoutTextsFallsBackToEnglish ()
		{
			Assert.Contains ("TapToStart \"Tap to start\"", PlayerRun.Play ("screen", language: "French"));
		}
	}
}
