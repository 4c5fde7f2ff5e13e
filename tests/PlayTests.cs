/*
 * Gameplay is checked by driving the player process with timed taps and reading its log. The
 * timings fix where the cat is when it jumps or changes lanes, so changing stage data or speeds
 * can break them. Stages other than 1 are reached through a debug unlock on the stage select
 * screen. One test also reads the saved preferences file in the data folder.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
	public class PlayTests
	{
		/// <summary>
		/// A format string: {0} is the stage number, and the debug button unlocks every stage
		/// first.
		/// </summary>
		const string chooseStage = "click StageSelectButton;wait 1;click Debug_AllUnlockStages;click Button_Stage {0};wait 2;";

		[Fact]
		public void JumpingTheLogClearsStage1WithItsCoinsAndUnlocksTheNext ()
		{
			var output = PlayerRun.Play (PlayerRun.ClearStage1 + "screen;click NextButton;wait 2;screen");
			Assert.Contains ("[Audio] SE play Jump", output);
			Assert.Contains ("[Analytics] event PlayStage/001/Clear/0", output);
			Assert.Contains ("[Scene] unload Game_Tutorial", output);
			Assert.Contains ("Clear \"Clear!\" | StageText \"STAGE 001\" | CoinText \"2\"", output);
			Assert.Contains ("StageText \"STAGE 002\"", output.After ("> click NextButton"));
		}

		[Fact]
		public void AFallEndsTheRunOnceCountsAsAFailAndKeepsHowFarTheCatGot ()
		{
			var data = PlayerRun.NewDir ();
			var output = PlayerRun.Play (PlayerRun.FailStage1 + "wait 3;screen", data);
			Assert.Contains ("[Audio] SE play Fail", output);
			// Splitting on the load line gives two parts only when the result scene loads exactly
			// once.
			Assert.Equal (2, output.Split ("[Scene] load Game_Result").Length);
			Assert.Contains ("[Analytics] event PlayStage/001/Fail/0", output);
			Assert.Contains ("Fail \"Failed...\"", output);
			// The saved preferences hold JSON text as string values, so each value is parsed a
			// second time.
			var saved = JsonNode.Parse (File.ReadAllText (Path.Combine (data, "playerprefs.json")));
			Assert.InRange ((double)JsonNode.Parse ((string)saved ["PinProgress"]) ["1"], 0.1, 0.9);
			Assert.Equal (1, (int)JsonNode.Parse ((string)saved ["StageFailCount"]) ["1"]);
		}

		[Fact]
		public void FloorsFallBehindTheMarkerUnderACatHeldUpByALog ()
		{
			// Only the start tap and no jump, so the cat stays on the log and is hit.
			var output = PlayerRun.Play ("tap 540 960;wait 9");
			Assert.Contains ("[Audio] SE play Hit", output);
			Assert.Contains ("[Analytics] event PlayStage/001/Fail/0", output);
		}

		[Fact]
		public void LaneChangesCarryTheCatOverRisingAndSinkingFloorsInStage2 ()
		{
			var output = PlayerRun.Play (string.Format (chooseStage, 2) + "tap 540 960;wait 2;tap 100 960;wait 2.1;tap 100 960;wait 6;screen");
			Assert.Contains ("[Analytics] event PlayStage/002/Clear/0", output);
		}

		[Fact]
		public void TheBobbingFloorOfStage5LiftsTheCatOnItsWay ()
		{
			var output = PlayerRun.Play (string.Format (chooseStage, 5) + "tap 540 960;wait 2.5;screen;wait 0.75;tap 100 960;wait 6");
			// The cat's height, printed by the screen command, must be between 0.5 and 1 while the
			// floor carries it.
			Assert.Matches ("cat Default at \\(0\\.50, 0\\.[5-9]", output.After ("> screen"));
			Assert.Contains ("[Analytics] event PlayStage/005/Clear/0", output);
		}

		[Fact]
		public void TheWarpFloorLeadsToTheExtraStageAndBack ()
		{
			var output = PlayerRun.Play (string.Format (chooseStage, 3) + "tap 540 960;wait 8.2;tap 100 960;wait 8.4;tap 800 960;wait 6;screen");
			Assert.Contains ("[Audio] SE play Warp", output);
			Assert.Contains ("[Audio] BGM play Bonus", output);
			// The clear event ends in 1 here, where the other clears end in 0.
			Assert.Contains ("[Analytics] event PlayStage/003/Clear/1", output);
		}

		[Fact]
		public void PauseStopsThePlayUntilResumedByButtonBackOrTheApp ()
		{
			var output = PlayerRun.Play ("tap 540 960;wait 2;click PauseButton;screen;wait 2;screen;back;wait 0.5;pause;wait 1;click ResumeButton;wait 0.5;screen");
			var paused = output.After ("> click PauseButton");
			Assert.Contains ("[Rec] capture paused", paused);
			Assert.Contains ("[Audio] BGM pause", paused);
			Assert.Contains ("Game_Pause", paused);
			// The cat's position line printed while paused must print again two seconds later, so
			// the cat did not move.
			var catPosition = paused.After ("cat Default at").Split ('\n') [0];
			Assert.Contains (catPosition, paused.After ("> wait 2"));
			Assert.Contains ("[Scene] unload Game_Pause", output.After ("> back"));
			Assert.Contains ("[Scene] load Game_Pause", output.After ("> pause"));
			// Only the screen print after resuming is searched, and it must not list the pause
			// scene.
			Assert.DoesNotContain ("Game_Pause", output.After ("> click ResumeButton").After ("[Screen]"));
		}
	}
}
