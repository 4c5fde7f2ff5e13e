using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanveBex;
using Nex8Tracking;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Xunit;

namespace Tests
{
	/// <summary>Single parts in this process, driven a frame at a time through the engine stand-in.</summary>
	public class PartsTests
	{
		/// <summary>
		/// One copy of the served data for the whole class; the retry test edits its properties
		/// file in place.
		/// </summary>
		static readonly string served = PlayerRun.ServerData ();

		static PartsTests ()
		{
			Application.persistentDataPath = PlayerRun.NewDir ();
			// Start gives the port the data server listens on, and WWW requests are sent to that
			// local host.
			WWW.RedirectHost = "127.0.0.1:" + new DataServer.Server (served).Start ();
		}

		/// <summary>
		/// Each step is one frame at 60 frames a second, so 60 frames are about one second of game
		/// time.
		/// </summary>
		static void frames (int count)
		{
			for (int i = 0; i < count; i++) {
				Engine.Step (1f / 60f);
			}
		}

		[Fact]
		public void VersionsCompareTheAppAndTheDataSetsTheMaskNames ()
		{
			// The asserts show the mask choosing what is compared: mask 3 counts the differing
			// stage_data, masks 5 and 9 do not, and the app version is compared under every mask.
			var saved = new Versions { app = "1.0", stage_data = 1, properties = 1, localize = 1, save_time = 5 };
			var now = new Versions { app = "1.0", stage_data = 2, properties = 1, localize = 1 };
			Assert.False (now.Equals (saved, 3));
			Assert.True (now.Equals (saved, 5));
			Assert.True (now.Equals (saved, 9));
			now.app = "1.1";
			Assert.False (now.Equals (saved, 5));
			Assert.False (now.Equals (null, 9));
		}

		[Fact]
		public void PropertiesConvertNumbersAndHandOutCopies ()
		{
			// The properties are put into the saved data, and LoadData reads them from there; its
			// callback is not needed.
			DataSerializer.SetData (DataKeys.Properties.ToString (), MiniJSON.Json.Deserialize ("{\"n\": 8, \"d\": {\"a\": {\"ratio\": 1}}, \"l\": [2, 3]}"), false);
			Properties.LoadData (() => { }, true);
			// The JSON number 8 is read as a double, and a nested path reads the number 1 as a
			// long.
			Assert.Equal (8.0, Properties.GetData<double> ("n"));
			Assert.Equal (1L, Properties.GetData<long> ("d", "a", "ratio"));
			// The returned dictionary and list are changed here; the asserts below show that the
			// stored data is not, since each read hands out a copy.
			Properties.GetData<Dictionary<string, object>> ("d").Remove ("a");
			Properties.GetData<List<object>> ("l").Clear ();
			Assert.True (Properties.GetData<Dictionary<string, object>> ("d").ContainsKey ("a"));
			Assert.Equal (2, Properties.GetData<List<object>> ("l").Count);
			// A path that is not present gives null.
			Assert.Null (Properties.GetData<string> ("missing", "key"));
			Assert.Empty (Properties.Dimensions);
		}

		[Fact]
		public void AMissingOrUnreadableDownloadIsRetriedUntilItLoads ()
		{
			// With the file deleted the download fails; 60 frames later it is replaced with
			// cut-off JSON, which also fails, so after another 130 frames, over two seconds,
			// nothing has loaded.
			var file = Path.Combine (served, "properties.json");
			var text = File.ReadAllText (file);
			File.Delete (file);
			bool loaded = false;
			Properties.LoadData (() => loaded = true);
			frames (60);
			File.WriteAllText (file, "{\"interstitial_interval\": ");
			frames (130);
			Assert.False (loaded);
			File.WriteAllText (file, text);
			frames (130);
			// Once the full file is back, a later retry loads it and calls the callback.
			Assert.True (loaded);
			Assert.Equal (2L, Properties.GetData<long> ("interstitial_interval"));
		}

		[Fact]
		public void AchievementsAreReportedOnceForEachThresholdReachedOfTheTypesChecked ()
		{
			var platform = new UnityEngine.SocialPlatforms.Local ();
			platform.Authenticate (success => { });
			Social.Active = platform;
			// With nothing marked as sent, 49 coins reach the 10-coin threshold but not the
			// 50-coin one, and only the coin type is checked.
			DataSerializer.SetData (DataKeys.SendedAchievement.ToString (), new Dictionary<GameCenter.Achievements, bool> (), false);
			DataSerializer.SetData (DataKeys.StageStatus.ToString (), new Dictionary<int, StageStatus> { { 1, StageStatus.Clear } }, false);
			DataSerializer.SetData (DataKeys.TotalFailCount.ToString (), 10, false);
			DataSerializer.SetData (DataKeys.TotalGainCoin.ToString (), 49, false);
			GameCenter.CheckAndReportAchievement (GameCenter.AchievementType.AcquiredCoin);
			Assert.Equal (new [] { "ACHIEVEMENT_ID_ACQUIRED_COIN_10" }, platform.Achievements.Keys);
			platform.Achievements.Clear ();
			DataSerializer.SetData (DataKeys.TotalGainCoin.ToString (), 50, false);
			// At 50 coins every type is checked; the 10-coin report is not repeated, since it was
			// already marked as sent.
			GameCenter.CheckAndReportAchievement ();
			Assert.Equal (new [] { "ACHIEVEMENT_ID_ACQUIRED_COIN_50", "ACHIEVEMENT_ID_CLEARED_STAGE_1", "ACHIEVEMENT_ID_FAILED_10" }, platform.Achievements.Keys.Order ());
			// A platform that answers later: the report is saved as sent once it answers.
			var later = new AnswersLater ();
			Social.Active = later;
			DataSerializer.SetData (DataKeys.TotalGainCoin.ToString (), 100, false);
			GameCenter.CheckAndReportAchievement (GameCenter.AchievementType.AcquiredCoin);
			later.Answers.ForEach (answer => answer ());
			Assert.Contains ("AcquiredCoin_100", PlayerPrefs.GetString (DataKeys.SendedAchievement.ToString ()));
		}

		/// <summary>
		/// A platform that is always signed in and answers scores at once, but keeps each progress
		/// answer in Answers until the test runs it.
		/// </summary>
		class AnswersLater : UnityEngine.SocialPlatforms.ISocialPlatform, UnityEngine.SocialPlatforms.ILocalUser
		{
			public readonly List<Action> Answers = new List<Action> ();
			public UnityEngine.SocialPlatforms.ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return true; } }
			public void Authenticate (Action<bool> callback) { callback (true); }
			public void ReportScore (long score, string board, Action<bool> callback) { callback (true); }
			public void ReportProgress (string achievementID, double progress, Action<bool> callback) { Answers.Add (() => callback (true)); }
			public void ShowLeaderboardUI () { }
			public void ShowAchievementsUI () { }
		}

		[Fact]
		public void TrackingItemsAndMembersLeaveUnsetNumbersOutAndWriteValidJson ()
		{
			var item = new Item.Builder ().SetName ("cap").SetQuantity (2).Build ().ToJsonString ();
			Assert.Contains ("\"en\": \"cap\"", item);
			Assert.Contains ("\"eq\": 2", item);
			// The estimate was never set, so its key is left out.
			Assert.DoesNotContain ("\"est\"", item);
			var member = new Member.Builder ().SetSex (Member.Sex.Female).SetGeneration (Member.Generation.Twenties).Build ().ToJsonString ();
			// Female is written as 2 and twenties as 20; an unset occupation is an empty string,
			// and the unset field is left out.
			Assert.StartsWith ("{\"sx\": 2,\"gn\": 20,\"oc\": \"\"", member);
			Assert.DoesNotContain ("\"bt\"", member);
			// Where the decimal separator is a comma, with quotes, a backslash, a newline and a null.
			var culture = System.Globalization.CultureInfo.CurrentCulture;
			var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone ();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			// With a comma as the decimal separator, the price must still come out as valid JSON
			// with 1.5.
			System.Globalization.CultureInfo.CurrentCulture = comma;
			var priced = new Item.Builder ().SetName ("a \"big\" \\ cap\n").SetExplanation (null).SetUnitPrice (1.5).Build ().ToJsonString ();
			// The culture is put back before any assert, so a failing assert does not leave the
			// process culture changed.
			System.Globalization.CultureInfo.CurrentCulture = culture;
			var parsed = System.Text.Json.JsonDocument.Parse (priced).RootElement;
			Assert.Equal ("a \"big\" \\ cap\n", parsed.GetProperty ("en").GetString ());
			Assert.Equal (1.5, parsed.GetProperty ("eup").GetDouble ());
			// A null explanation is written as JSON null.
			Assert.Equal (System.Text.Json.JsonValueKind.Null, parsed.GetProperty ("ee").ValueKind);
		}

		[Fact]
		public void TheStartSceneSpawnsTheTrackingObjectOnceAndDropsThePlugin ()
		{
			GamePlayer.Assets.Register ();
			GamePlayer.Scenes.Register ();
			// Additive, so nothing already loaded is destroyed; the load runs at the end of the
			// next frame, which is why one frame is stepped.
			SceneManager.LoadScene ("Start", LoadSceneMode.Additive);
			frames (1);
			Assert.Single (Engine.Objects, go => go.name == "TapjoyUnity");
			Assert.Null (Object.FindObjectOfType<TrackingPlugin> ());
			// Unloaded at once, so the scene's objects don't stay in the shared engine for later
			// tests.
			SceneManager.UnloadScene ("Start");
		}
	}
}
