/*
 * Menu flows are checked through the printed log of player runs. Tests that share a data folder
 * run the player twice, so the second run starts from what the first saved. ServerData copies and
 * edits the served JSON to make thirty-five stages or to fix the idle animation weights. After
 * cuts the log at a marker, so an assert looks only at what came after a given command or scene
 * load.
 */
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
	/// <summary>Replays, stage select, rankings, cat select, the campaign page and the idle animations.</summary>
	public class MenuTests
	{
		[Fact]
		public void AReplayAsksForANameOnceRefusesABlankOneAndCanBeWatched ()
		{
			// Both runs below use this folder, so the name typed in the first run is still known
			// in the second.
			var data = PlayerRun.NewDir ();
			// The first name is only spaces, and OK refuses it; the log then reports the button as
			// disabled.
			var output = PlayerRun.Play (PlayerRun.FailStage1 + "click ReplayButton;wait 0.5;type   ;click OKButton;type Tama;click OKButton;click ShowReplayButton", data);
			Assert.Contains ("[Player] button OKButton is disabled", output);
			Assert.Contains ("[Rec] posted STAGE001 by Tama: \"STAGE 001 play video\"", output);
			Assert.Contains ("[Analytics] event PostRec/STAGE001", output);
			Assert.Contains ("[Rec] replay STAGE001 by Tama", output);
			// With the name already saved, no post dialog scene loads and the replay is posted at
			// once under that name.
			var again = PlayerRun.Play (PlayerRun.FailStage1 + "click ReplayButton", data);
			Assert.DoesNotContain ("Game_RecPostDialog", again);
			Assert.Contains ("[Rec] posted STAGE001 by Tama", again);
		}

		[Fact]
		public void StageSelectShowsLocksAndClearsAndPlaysTheChosenStage ()
		{
			// The tap on locked stage 2 is refused and logged, and only then is stage 1 chosen.
			var output = PlayerRun.Play ("click StageSelectButton;wait 1;screen;click Button_Stage 2;click Button_Stage 1;wait 2;" + PlayerRun.ClearStage1
				+ "click NextButton;wait 2;click StageSelectButton;wait 1;screen");
			// With the default served data, 0 of 5 stages are cleared at first; after clearing
			// stage 1 this reads 001/005.
			Assert.Contains ("StageText \"000/005\"", output);
			Assert.Contains ("Button_Stage \"2\" [Lock] (disabled)", output);
			Assert.Contains ("[Player] button Button_Stage is disabled", output);
			// The log is cut first at the clear and then at the next stage select load, so these
			// asserts only see the select screen shown after the clear.
			var after = output.After ("PlayStage/001/Clear").After ("load StageSelect");
			Assert.Contains ("StageText \"001/005\"", after);
			Assert.Contains ("Button_Stage \"1\" [Clear]", after);
			Assert.Contains ("Button_Stage \"4\"", after);
			Assert.Contains ("Button_Stage \"5\" [Lock] (disabled)", after);
		}

		[Fact]
		public void StagesArePagedByThirty ()
		{
			// Stage 1 is copied as stages 6 to 35, which makes 35 stages; at thirty a page that is
			// page 1 with stages 1 to 30 and page 2 with 31 to 35.
			var many = PlayerRun.ServerData (stages: s => {
				for (int i = 6; i <= 35; i++) {
					s [i.ToString ()] = s ["1"].DeepClone ();
				}
			});
			var output = PlayerRun.Play ("click StageSelectButton;wait 1;screen;click NextButton;screen;click PrevButton;screen", serverData: many);
			Assert.Contains ("PageText \"1/2\"", output);
			Assert.Contains ("Canvas_StageSelect/PrevButton (disabled)", output);
			var second = output.After ("> click NextButton");
			Assert.Contains ("PageText \"2/2\"", second);
			Assert.Contains ("Button_Stage \"35\" [Lock] (disabled)", second);
			// Only the part before the Prev click is searched, so stage 30 must not be on the
			// second page.
			Assert.DoesNotContain ("Button_Stage \"30\"", second.Split ("> click PrevButton") [0]);
			Assert.Contains ("Canvas_StageSelect/NextButton (disabled)", second);
			Assert.Contains ("PageText \"1/2\"", output.After ("> click PrevButton"));
		}

		[Fact]
		public void CoinsAndClearsSurviveARestartAndClearingTheStageBeforeTheLastUnlocksTheLast ()
		{
			var data = PlayerRun.NewDir ();
			// The first run clears stage 1 and saves its coins and clear in this folder.
			PlayerRun.Play (PlayerRun.ClearStage1, data);
			var output = PlayerRun.Play ("screen;click StageSelectButton;wait 1;click Button_Stage 4;wait 2;tap 540 960;wait 3.2;tap 800 960;wait 1.6;tap 800 960;wait 1.45;tap 800 960;wait 6;"
				+ "click NextButton;wait 2;click StageSelectButton;wait 1;screen", data);
			// The two coins from the first run are shown on the first screen of the second run.
			Assert.Contains ("CoinText \"2\"", output.After ("> screen"));
			Assert.Contains ("[Analytics] event PlayStage/004/Clear", output);
			Assert.Contains ("Button_Stage \"5\"", output.After ("load StageSelect").After ("load StageSelect"));
			Assert.DoesNotContain ("Button_Stage \"5\" [Lock]", output.After ("load StageSelect").After ("load StageSelect"));
		}

		[Fact]
		public void RankingsSignInAndShowWhatClearsReported ()
		{
			// Back closes the Game Center dialog scene; stage 1 is then cleared so the second
			// ranking visit has scores to show.
			var output = PlayerRun.Play ("click StageSelectButton;wait 1;click RankingButton;click LeaderboardsButton;back;wait 0.5;click Button_Stage 1;wait 2;"
				+ PlayerRun.ClearStage1 + "click NextButton;wait 2;click StageSelectButton;wait 1;click RankingButton;click LeaderboardsButton;click AchievementsButton");
			Assert.Contains ("[PlayGames] signed in", output);
			Assert.Contains ("[Scene] unload StageSelect_GameCenterDialog", output.After ("> back"));
			// One cleared stage, and two coins from clearing stage 1.
			Assert.Contains ("[PlayGames] leaderboards: LEADERBOARD_ID_CLEARED_STAGE=1, LEADERBOARD_ID_ACQUIRED_COIN=2", output);
			Assert.Contains ("[PlayGames] achievements: ACHIEVEMENT_ID_CLEARED_STAGE_1=100%", output);
		}

		[Fact]
		public void ACatIsBoughtWithCoinsOnlyAndTheChosenOneRuns ()
		{
			// Three visits: select the default cat, try to buy the next cat with too few coins and
			// then add coins, and finally buy that cat and select it.
			var output = PlayerRun.Play ("click NekoSelectButton;wait 1;click SelectButton;drag -300;wait 3;screen;"
				+ "click NekoSelectButton;wait 1;drag -300;wait 3;screen;click BuyButton;click Debug_AddCoin;click BackButton;wait 2;"
				+ "click NekoSelectButton;wait 1;drag -300;wait 3;click BuyButton;wait 1;click SelectButton;wait 2;screen");
			// Only the part between the first drag and the next click is searched, so the default
			// cat is the one running after the first selection.
			Assert.Contains ("cat Default at", output.After ("> drag").Split ("> click") [0]);
			Assert.Contains ("Cost \"40\"", output);
			Assert.Contains ("BuyButton \"40\" (disabled)", output);
			Assert.Contains ("[Analytics] event BuyNeko/Buta", output);
			Assert.Contains ("[Analytics] event SelectNeko/Buta", output);
			// Sixty coins are left after the 40 paid for the cat.
			Assert.Contains ("CoinText \"60\"", output.After ("SelectNeko/Buta"));
			Assert.Contains ("cat Buta at", output.After ("SelectNeko/Buta"));
		}

		[Fact]
		public void TheCampaignPageFollowsAndPlaysOnlyUnlockedCampaignStages ()
		{
			// The page commands act as links followed from the web page; play_stage:2 is sent
			// while stage 2 is still locked.
			var output = PlayerRun.Play ("click CampaignButton;wait 1;page play_stage:2;page twitter_follow:catrun;wait 1;click CloseButton;wait 2;" + PlayerRun.ClearStage1
				+ "click NextButton;wait 2;click CampaignButton;wait 1;page play_stage:x;page play_stage:3;wait 2;screen");
			Assert.Contains ("[WebView] load https://campaign.example.com/index.html?s=", output);
			Assert.Contains ("[Analytics] event Follow", output);
			Assert.Contains ("[OpenURL] https://twitter.com/intent/follow?screen_name=catrun", output);
			// After stage 1 is cleared the page address lists the campaign stages now open, 2 and
			// 3.
			Assert.Contains ("index.html?s=2,3", output.After ("PlayStage/001/Clear"));
			// A stage that is not a number makes the player print a FormatException.
			Assert.Contains ("System.FormatException", output.After ("page play_stage:x"));
			Assert.Contains ("StageText \"STAGE 003\"", output.After ("page play_stage:3"));
		}

		[Fact]
		public void TheIdlePresentButtonGivesCoinsAndWhileItWaitsThePickFallsBackToAnother ()
		{
			// Weights of present 1000, dance 1 and lie 0 make present the likely first pick and
			// lie never picked; the interval is two seconds.
			var only = PlayerRun.ServerData (properties: p => {
				var present = p ["idle_animation"] ["present"].DeepClone ();
				present ["ratio"] = 1000;
				p ["idle_animation_interval"] = 2.0;
				p ["idle_animation"] = new JsonObject { ["present"] = present, ["dance"] = new JsonObject { ["ratio"] = 1 }, ["lie"] = new JsonObject { ["ratio"] = 0 } };
			});
			var output = PlayerRun.Play ("wait 7;click SwingButton;wait 1;screen;wait 6", serverData: only);
			Assert.Contains ("[Analytics] event ShowIdleAnimation/Present", output);
			Assert.Contains ("[Analytics] event Present/IdleAnimation", output);
			// Clicking the present button gives three coins.
			Assert.Contains ("CoinText \"3\"", output);
			// While the present waits it is not picked again, and the pick falls back to dance,
			// the only other weight above zero.
			Assert.Contains ("ShowIdleAnimation/Dance", output.After ("> click SwingButton"));
			Assert.DoesNotContain ("ShowIdleAnimation/Present", output.After ("> click SwingButton"));
			Assert.DoesNotContain ("ShowIdleAnimation/Lie", output);
		}
	}
}
