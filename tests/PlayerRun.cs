using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
	/// <summary>Runs the player, the program's start, on typed commands and returns what it printed.</summary>
	static class PlayerRun
	{
		public static string NewDataDir ()
		{
			var dir = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (dir);
			return dir;
		}

		public static string Play (string commands, string dataDir = null, string language = "English")
		{
			var start = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Player.dll")) {
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false
			};
			start.Environment ["GAME_DATA_DIR"] = dataDir ?? NewDataDir ();
			start.Environment ["GAME_LANGUAGE"] = language;
			start.Environment ["RANDOM_SEED"] = "1";
			using (var process = Process.Start (start)) {
				process.StandardInput.Write (commands.Replace (";", "\n") + "\n");
				process.StandardInput.Close ();
				var output = process.StandardOutput.ReadToEnd ();
				process.WaitForExit ();
				return output;
			}
		}
	}
}
