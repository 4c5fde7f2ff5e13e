/*
 * Tests the result screen shown after a stage ends. Each test drives the game with a
 * semicolon-separated command script through PlayerRun.Play and checks the text log it returns.
 * onlyLine builds served settings in which exactly one line_info kind is enabled, so a test sees
 * only the info line it is about. bonusTakenAt seeds a data folder with saved data. The log is cut
 * with After and Split so that an assertion only sees what follows a given command.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
	public class ResultTests
	{
		/// <summary>
		/// Taps the screen centre and waits 5 seconds. The tests rely on this ending stage 2 in a
		/// fail, which the log shows as PlayStage/002/Fail.
		/// </summary>
		const string failStage2 = "tap 540 960;wait 5;";

		/// <summary>Served settings with only one info line kind switched on.</summary>
		static string onlyLine (string line, Action<JsonNode> more = null)
		{
			// Every kind under line_info gets enable set to whether its key equals line. A name
			// that matches no kind, such as "none" in the campaign test, switches them all off.
			return PlayerRun.ServerData (properties: p => {
				foreach (var kind in p ["line_info"].AsObject ()) {
					kind.Value ["enable"] = kind.Key == line;
				}
				// The more callback runs after the loop, so it can override fields of the line
				// kind that was just enabled.
				if (more != null) {
					more (p);
				}
			});
		}

		[Fact]
		public void NextGoesOnAfterAClearRetriesAfterAFailAndShowsAnInterstitialEverySecondTime ()
		{
			var output = PlayerRun.Play (PlayerRun.ClearStage1 + "click NextButton;wait 2;screen;" + failStage2 + "click NextButton;wait 2;screen");
			var first = output.After ("> click NextButton");
			Assert.Contains ("StageText \"STAGE 002\"", first);
			// Only the text before the first screen command is checked, so this proves the first
			// Next, after the clear, showed no interstitial ad.
			Assert.DoesNotContain ("[AdMob] InterstitialAd", first.Substring (0, first.IndexOf ("> screen")));
			// Cutting after the stage 2 fail and then after the next click leaves only what the
			// second Next produced.
			var second = first.After ("PlayStage/002/Fail").After ("> click NextButton");
			Assert.Contains ("[AdMob] InterstitialAd ca-app-pub-0000000000000000/2222222222 shown", second);
			Assert.Contains ("[Analytics] event AdEvent/Interstitial/Closed", second);
			Assert.Contains ("StageText \"STAGE 002\"", second);
		}

		/// <summary>A data folder whose saved data holds only when the daily bonus was last taken.</summary>
		static string bonusTakenAt (DateTime time)
		{
			var dir = PlayerRun.NewDir ();
			// The time is stored as its Ticks count, written as a JSON string under
			// DailyBonusGetTime in playerprefs.json.
			File.WriteAllText (Path.Combine (dir, "playerprefs.json"), "{\"DailyBonusGetTime\":\"" + time.Ticks + "\"}");
			return dir;
		}

		[Fact]
		public void TheDailyBonusLineComesOncePerResetWindowOnceTheServerTimeIsKnown ()
		{
			var now = DateTime.UtcNow;
			// The daily reset is set to two hours from now, so the latest reset was 22 hours ago.
			// A bonus taken 23 hours ago falls before that reset and is due again. One taken 21
			// hours ago falls after it and is not due.
			var served = onlyLine ("daily_bonus", p => p ["line_info"] ["daily_bonus"] ["reset_time_utc"] = now.AddHours (2).ToString ("HH:mm"));
			var output = PlayerRun.Play (PlayerRun.FailStage1 + "screen;click NextButton;wait 2;" + PlayerRun.FailStage1 + "screen;click InfoLinePresent/Button;wait 1;screen;"
				+ "click NextButton;wait 2;" + PlayerRun.FailStage1 + "screen", bonusTakenAt (now.AddHours (-23)), serverData: served);
			// The text between the first screen command and the next click is the first result.
			// The present line must not appear there.
			Assert.DoesNotContain ("Get today's present", output.After ("> screen").Split ("> click") [0]);
			Assert.Contains ("[Analytics] event ShowInfoLine/Present", output);
			Assert.Contains ("[Analytics] event Present/InfoLine", output);
			// After the present button is clicked, the result shows a Text of "10".
			Assert.Contains ("Text \"10\"", output.After ("> click InfoLinePresent/Button"));
			// A Split length of 2 means the present line was shown exactly once across the three
			// results.
			Assert.Equal (2, output.Split ("ShowInfoLine/Present").Length);
			var takenSinceTheReset = PlayerRun.Play (PlayerRun.FailStage1 + "click NextButton;wait 2;" + PlayerRun.FailStage1, bonusTakenAt (now.AddHours (-21)), serverData: served);
			Assert.DoesNotContain ("ShowInfoLine/Present", takenSinceTheReset);
		}

		[Fact]
		public void TheReviewLineOpensTheStorePaysItsIncentiveAndWaitsForTheNextVersion ()
		{
			var data = PlayerRun.NewDir ();
			// start_stage is set to 1 so the line can appear once stage 1 is cleared.
			var served = onlyLine ("review", p => p ["line_info"] ["review"] ["start_stage"] = 1);
			var output = PlayerRun.Play (PlayerRun.ClearStage1 + "click InfoLineReview/Button;wait 1;screen", data, serverData: served);
			Assert.Contains ("[Analytics] event ShowInfoLine/Review", output);
			Assert.Contains ("[OpenURL] https://play.example.com/store/apps/details", output);
			// The coin count reads 7 after the store line's button is clicked.
			Assert.Contains ("CoinText \"7\"", output.After ("> click InfoLineReview"));
			// The same data folder is reused. The line stays hidden for the same app version and
			// comes back when Play is given a different version string.
			Assert.DoesNotContain ("ShowInfoLine/Review", PlayerRun.Play (PlayerRun.ClearStage1, data, serverData: served));
			Assert.Contains ("ShowInfoLine/Review", PlayerRun.Play (PlayerRun.ClearStage1, data, serverData: served, version: "1.0.1"));
		}

		[Fact]
		public void TheRewardVideoLinePaysOnceTheVideoIsWatched ()
		{
			var output = PlayerRun.Play (PlayerRun.FailStage1 + "click NextButton;wait 2;" + PlayerRun.FailStage1 + "click InfoLineRewardVideo/Button;wait 1;screen",
				serverData: onlyLine ("reward_movie"));
			Assert.Contains ("[Analytics] event ShowInfoLine/RewardMovie", output);
			Assert.Contains ("[UnityAds] reward video finished", output);
			Assert.Contains ("[Analytics] event RewardMovie/InfoLine", output);
			Assert.Contains ("Text \"10\"", output.After ("> click InfoLineRewardVideo"));
		}

		[Fact]
		public void TheShareLineComesEverySecondResultAndPaysForTheTweet ()
		{
			var output = PlayerRun.Play (PlayerRun.FailStage1 + "click NextButton;wait 2;" + PlayerRun.FailStage1 + "click InfoLineShare/Button;wait 1;screen",
				serverData: onlyLine ("tweet"));
			// The share line is shown exactly once, and only after the Next click, so it came on
			// the second result and not the first.
			Assert.Equal (2, output.Split ("ShowInfoLine/RewardShare").Length);
			Assert.Contains ("ShowInfoLine/RewardShare", output.After ("> click NextButton"));
			// The tweet text names the stage that was missed.
			Assert.Contains ("[Twitter] tweet: Missed at STAGE 001... #game https://www.example.com/share", output);
			Assert.Contains ("[Analytics] event Share/InfoLine", output);
			Assert.Contains ("Text \"5\"", output.After ("> click InfoLineShare"));
		}

		[Fact]
		public void TheSkipLineAfterThreeFailsOpensTheNextStage ()
		{
			// Unlocks every stage through the debug button, starts stage 2, then fails it three
			// times with Next between the fails.
			var output = PlayerRun.Play ("click StageSelectButton;wait 1;click Debug_AllUnlockStages;click Button_Stage 2;wait 2;"
				+ failStage2 + "click NextButton;wait 2;" + failStage2 + "click NextButton;wait 2;" + failStage2 + "click InfoLineSkip/Button;wait 2;screen",
				serverData: onlyLine ("skip"));
			Assert.Equal (2, output.Split ("ShowInfoLine/Skip").Length);
			// Skipping past two Next clicks shows the single skip line came on the third result.
			Assert.Contains ("ShowInfoLine/Skip", output.After ("> click NextButton").After ("> click NextButton"));
			Assert.Contains ("[Analytics] event SkipStage/002", output);
			Assert.Contains ("StageText \"STAGE 003\"", output.After ("> click InfoLineSkip"));
		}

		[Fact]
		public void TheOwnAppsLineOpensTheDeveloperPage ()
		{
			var output = PlayerRun.Play (PlayerRun.FailStage1 + "click InfoLineBeldavoApps/Button",
				serverData: onlyLine ("own_apps", p => p ["line_info"] ["own_apps"] ["interval_count"] = 1));
			Assert.Contains ("[Analytics] event ShowInfoLine/OwnApps", output);
			Assert.Contains ("[OpenURL] https://play.example.com/store/apps/developer", output);
		}

		[Fact]
		public void TheCampaignLineSharesAClearedCampaignStage ()
		{
			var output = PlayerRun.Play (PlayerRun.ClearStage1 + "click InfoLineCampaign/Button",
				serverData: onlyLine ("none", p => p ["campaign_stages"] = new JsonArray (1)));
			Assert.Contains ("[Analytics] event ShowInfoLine/CampaignShare", output);
			// The tweet must name STAGE 001 and end in five hex digits followed by _android.
			Assert.Matches ("\\[Twitter\\] tweet: .*STAGE 001.*[0-9a-f]{5}_android", output);
			Assert.Contains ("[Analytics] event Share/Campaign", output);
		}
	}
}
