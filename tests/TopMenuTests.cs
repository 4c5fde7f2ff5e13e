/*
 * Tests the top menu. A swipe must not start play while a tap does. Back opens a quit dialog.
 * Clearing all stages shows a congratulations message and a campaign button. The debug buttons add
 * coins, clear data and hide themselves.
 */
using Xunit;

namespace Tests
{
	public class TopMenuTests
	{
		[Fact]
		public void ASwipeDoesNotStartTheGameButATapDoes ()
		{
			// After the swipe only the Game and Game_TopMenu scenes are loaded. The tap then loads
			// the menu and tutorial scenes.
			var output = PlayerRun.Play ("swipe 540 960 540 700;screen;tap 540 960;wait 1;screen");
			Assert.Contains ("[Screen] scenes: Game, Game_TopMenu", output.After ("> swipe"));
			Assert.Contains ("[Scene] load Game_Menu (additive)", output.After ("> tap"));
			Assert.Contains ("[Scene] load Game_Tutorial (additive)", output.After ("> tap"));
			Assert.Contains ("Move \"Tap the left side to change lanes\"", output.After ("> tap"));
		}

		[Fact]
		public void BackOpensTheQuitDialogWhereCancelGoesOnAndOkQuits ()
		{
			var output = PlayerRun.Play ("back;dialog cancel;wait 1;back;dialog ok;screen");
			Assert.Contains ("[Android] quit dialog \"Quit the game?\" [Quit] [Cancel]", output);
			Assert.Contains ("[Analytics] event AndroidQuit", output);
			Assert.Contains ("[Application] Quit", output);
			// The final screen command prints nothing once the app has quit.
			Assert.DoesNotContain ("[Screen]", output);
			// Split gives one more part than there are matches, so subtracting 1 counts two quit
			// dialogs, one per back.
			Assert.Equal (2, output.Split ("[Android] quit dialog").Length - 1);
		}

		[Fact]
		public void AllClearShowsTheCongratulationsOnceAndTheCampaignButton ()
		{
			var output = PlayerRun.Play ("click StageSelectButton;wait 1;click Debug_AllClearStages;click BackButton;wait 2;screen;"
				+ "click CloseButton;click StageSelectButton;wait 1;click BackButton;wait 2;screen");
			// The all-clear analytics event carries the stage count as 0005.
			Assert.Contains ("[Analytics] event AllClear/0005", output);
			Assert.Contains ("Message \"All stages cleared! Congratulations!\"", output);
			Assert.Contains ("Canvas_TopMenu/CampaignButton", output);
			// The second return to the top menu must not load the clear dialog again.
			Assert.DoesNotContain ("[Scene] load Game_ClearDialog", output.After ("> click CloseButton"));
		}

		[Fact]
		public void DebugButtonsClearTheDataAndHideTheDebugMenus ()
		{
			var output = PlayerRun.Play ("click NekoSelectButton;wait 1;click Debug_AddCoin;click BackButton;wait 2;screen;"
				+ "click Debug_DataClear;click Debug_DebugOff;click NekoSelectButton;wait 1;screen");
			// The first screen comes after Debug_AddCoin, so it shows 100 coins.
			Assert.Contains ("CoinText \"100\"", output.After ("> screen"));
			Assert.Contains ("CoinText \"0\"", output.After ("> click Debug_DataClear"));
			// No Debug_ element may appear in the screen dump taken after debug mode is switched
			// off.
			Assert.DoesNotContain ("Debug_", output.After ("> click Debug_DebugOff").After ("[Screen]"));
		}
	}
}
