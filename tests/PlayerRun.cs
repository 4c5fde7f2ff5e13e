/*
 * Test helper that starts the built player with dotnet as a separate process, writes the commands
 * to its input and returns everything it printed. Each run gets its own data folder unless one is
 * passed in, and all folders sit under one temporary root that is deleted when the test process
 * exits. ServerData makes edited copies of the served JSON to hand to Play.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;

namespace Tests
{
	/// <summary>Runs the player, the program's start, on typed commands (';' separates them) and
	/// returns what it printed.</summary>
	static class PlayerRun
	{
		public const string ClearStage1 = "tap 540 960;wait 4.25;tap 800 960;wait 8;";
		/// <summary>Changes to the left lane, which has a gap.</summary>
		public const string FailStage1 = "tap 540 960;wait 1;tap 100 960;wait 5;";

		/// <summary>
		/// The process id keeps parallel test processes apart.
		/// </summary>
		static readonly string root = Path.Combine (Path.GetTempPath (), "game-tests-" + Environment.ProcessId);

		static PlayerRun ()
		{
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete (root, true);
		}

		public static string NewDir ()
		{
			// A new random folder name each call, so runs never share saved data unless a test
			// passes the same folder.
			return Directory.CreateDirectory (Path.Combine (root, Guid.NewGuid ().ToString ("N"))).FullName;
		}

		/// <summary>A copy of the served data with the properties, stages and versions changed.</summary>
		public static string ServerData (Action<JsonNode> properties = null, Action<JsonNode> stages = null, Action<JsonNode> versions = null)
		{
			var dir = NewDir ();
			// Copies the data folder next to the test assembly, so edits never touch the shared
			// files.
			foreach (var file in Directory.GetFiles (Path.Combine (AppContext.BaseDirectory, "data"))) {
				File.Copy (file, Path.Combine (dir, Path.GetFileName (file)));
			}
			edit (dir, "properties.json", properties);
			edit (dir, "stage_data.json", stages);
			edit (dir, "versions.json", versions);
			return dir;
		}

		static void edit (string dir, string file, Action<JsonNode> change)
		{
			// With no change the file is left exactly as copied.
			if (change != null) {
				var node = JsonNode.Parse (File.ReadAllText (Path.Combine (dir, file)));
				change (node);
				File.WriteAllText (Path.Combine (dir, file), node.ToJsonString ());
			}
		}

		public static string Play (string commands, string dataDir = null, string language = "English", string serverData = null, string version = null)
		{
			var start = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Player.dll")) {
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false
			};
			start.Environment ["GAME_DATA_DIR"] = dataDir ?? NewDir ();
			start.Environment ["GAME_LANGUAGE"] = language;
			// A fixed seed makes random picks, such as idle animations, repeat from run to run.
			start.Environment ["RANDOM_SEED"] = "1";
			start.Environment ["DATA_SERVER_DIR"] = serverData;
			start.Environment ["GAME_VERSION_NAME"] = version;
			using (var process = Process.Start (start)) {
				// Every script starts with a two-second wait, and closing the input lets the
				// player see the end of the commands.
				process.StandardInput.Write ("wait 2\n" + commands.Replace (";", "\n") + "\n");
				process.StandardInput.Close ();
				// Output is read to the end before waiting for exit, so a full output pipe cannot
				// block the player.
				var output = process.StandardOutput.ReadToEnd ();
				process.WaitForExit ();
				return output;
			}
		}

		/// <summary>The output after the first line that contains marker.</summary>
		public static string After (this string output, string marker)
		{
			// The result starts at the marker itself, not at the next line, so it holds the marker
			// and the rest of its line; a marker that is missing gives -1 and Substring throws.
			return output.Substring (output.IndexOf (marker, StringComparison.Ordinal));
		}
	}
}
