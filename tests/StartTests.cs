/*
 * Tests startup. A fresh run downloads properties, localization and stage data, shows a loading
 * indicator, then fades to the top menu with menu music. A run with an existing data folder
 * fetches versions.dat and skips the other downloads unless the served stage_data version has
 * grown.
 */
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void StartLoadsTheDataAndFadesToTheTopMenuWithMenuMusic ()
		{
			var output = PlayerRun.Play ("screen");
			Assert.Contains ("[DataServer] GET /gogocat/production/properties.dat", output);
			Assert.Contains ("[DataServer] GET /localization.dat", output);
			Assert.Contains ("[DataServer] GET /production/stage_data.dat", output);
			Assert.Contains ("[Audio] BGM play Menu", output);
			// The indicator must be switched off after it is switched on and before the first
			// scene load whose name begins with Game.
			Assert.Contains ("[Handheld] activity indicator off", output.After ("[Handheld] activity indicator on").Split ("[Scene] load Game") [0]);
			Assert.Contains ("[Scene] load Game_TopMenu (additive)", output);
			Assert.Contains ("StageText \"STAGE 001\"", output);
		}

		[Fact]
		public void SecondStartUsesTheSavedDataAndTheLastStageWhenTheVersionsMatch ()
		{
			var data = PlayerRun.NewDir ();
			// The first run unlocks all stages and starts stage 3, leaving saved data for the
			// second run.
			PlayerRun.Play ("click StageSelectButton;wait 1;click Debug_AllUnlockStages;click Button_Stage 3;wait 2", data);
			var second = PlayerRun.Play ("screen", data);
			Assert.Contains ("[DataServer] GET /gogocat/production/versions.dat", second);
			Assert.DoesNotContain ("GET /production/stage_data.dat", second);
			Assert.DoesNotContain ("GET /localization.dat", second);
			Assert.Contains ("StageText \"STAGE 003\"", second);
			Assert.Contains ("TapToStart \"Tap to start\"", second);
		}

		[Fact]
		public void NewStagesAreDownloadedUnlockedAfterTheLastClearAndAnnounced ()
		{
			var data = PlayerRun.NewDir ();
			// Clears every stage, returns to the top menu and closes the dialog shown there.
			PlayerRun.Play ("click StageSelectButton;wait 1;click Debug_AllClearStages;click BackButton;wait 2;click CloseButton;wait 1", data);
			// Adds a stage "6" copied from stage "1" and raises the stage_data version to 2, which
			// forces a fresh stage download.
			var more = PlayerRun.ServerData (stages: s => s ["6"] = s ["1"].DeepClone (), versions: v => v ["stage_data"] = 2);
			var second = PlayerRun.Play ("screen;click CloseButton;click StageSelectButton;wait 1;screen", data, serverData: more);
			Assert.Contains ("[DataServer] GET /production/stage_data.dat", second);
			Assert.Contains ("[Scene] load Game_StageDialog (additive)", second);
			Assert.Contains ("Message \"New stages have been added\"", second);
			Assert.Contains ("Button_Stage \"6\"", second.After ("load StageSelect"));
			// Stage 6 must be listed and not marked disabled.
			Assert.DoesNotContain ("Button_Stage \"6\" (disabled)", second);
		}
	}
}
