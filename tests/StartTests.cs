using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void StartLoadsTheDataAndOpensTheTopMenu ()
		{
			var output = PlayerRun.Play ("wait 2;screen");
			Assert.Contains ("[DataServer] GET /production/stage_data.dat", output);
			Assert.Contains ("[Scene] load Game_TopMenu (additive)", output);
			Assert.Contains ("StageText \"STAGE 001\"", output);
		}
	}
}
