using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanveBex;
using Nex8Tracking;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Tests
{
	/// <summary>Single parts in this process, driven a frame at a time through the engine stand-in.</summary>
	public class PartsTests
	{
		static readonly string served = PlayerRun.ServerData ();

		static PartsTests ()
		{
			Application.persistentDataPath = PlayerRun.NewDir ();
			WWW.RedirectHost = "127.0.0.1:" + new DataServer.Server (served).Start ();
		}

		static void frames (int count)
		{
			for (int i = 0; i < count; i++) {
				Engine.Step (1f / 60f);
			}
		}

		[Fact]
		public void VersionsCompareTheAppAndTheDataSetsTheMaskNames ()
		{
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
			DataSerializer.SetData (DataKeys.Properties.ToString (), MiniJSON.Json.Deserialize ("{\"n\": 8, \"d\": {\"a\": {\"ratio\": 1}}, \"l\": [2, 3]}"), false);
			Properties.LoadData (() => { }, true);
			Assert.Equal (8.0, Properties.GetData<double> ("n"));
			Assert.Equal (1L, Properties.GetData<long> ("d", "a", "ratio"));
			Properties.GetData<Dictionary<string, object>> ("d").Remove ("a");
			Properties.GetData<List<object>> ("l").Clear ();
			Assert.True (Properties.GetData<Dictionary<string, object>> ("d").ContainsKey ("a"));
			Assert.Equal (2, Properties.GetData<List<object>> ("l").Count);
			Assert.Null (Properties.GetData<string> ("missing", "key"));
			Assert.Empty (Properties.Dimensions);
		}

		[Fact]
		public void ClearingUnlocksUpToThreeStagesAndTheLast ()
		{
			var stages = new Dictionary<string, List<List<string>>> ();
			for (int i = 1; i <= 6; i++) {
				stages [i.ToString ()] = new List<List<string>> { new List<string> { "1" }, new List<string> { "1" } };
			}
			DataSerializer.SetData (DataKeys.StageData.ToString (), stages, false);
			DataSerializer.SetData (DataKeys.StageStatus.ToString (), new Dictionary<int, StageStatus> (), false);
			StageDataManager.Instance.LoadData (added => { }, true);
			StageDataManager.Instance.ClearStage (1, false);
			Assert.Equal (StageStatus.UnLock, StageDataManager.Instance.GetStageStatus (4));
			Assert.Equal (StageStatus.Lock, StageDataManager.Instance.GetStageStatus (5));
			StageDataManager.Instance.ClearStage (5, false);
			Assert.Equal (StageStatus.UnLock, StageDataManager.Instance.GetStageStatus (6));
			Assert.Equal (StageStatus.Lock, StageDataManager.Instance.GetStageStatus (7));
			Assert.Equal (2, StageDataManager.Instance.GetClearedStageCount ());
		}

		[Fact]
		public void DataDownloadDecodesTheServedFiles ()
		{
			string versions = null, stages = null;
			DataDownload.Create ("https://downloads.example/gogocat/production/versions.dat").SetDecryption (null, null).SetOnLoaded (t => (versions = t) != null);
			DataDownload.Create ("https://stage-data.example/production/stage_data.dat").SetOnLoaded (t => (stages = t) != null);
			frames (2);
			Assert.Equal (1, JsonUtility.FromJson<Versions> (versions).stage_data);
			Assert.IsType<List<object>> (((Dictionary<string, object>)MiniJSON.Json.Deserialize (stages)) ["1"]);
		}

		[Fact]
		public void AMissingOrUnreadableDownloadIsRetriedUntilItLoads ()
		{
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
			Assert.True (loaded);
			Assert.Equal (2L, Properties.GetData<long> ("interstitial_interval"));
		}

		[Fact]
		public void AchievementsAreReportedOnceForEachThresholdReachedOfTheTypesChecked ()
		{
			var platform = new UnityEngine.SocialPlatforms.Local ();
			platform.Authenticate (success => { });
			Social.Active = platform;
			DataSerializer.SetData (DataKeys.SendedAchievement.ToString (), new Dictionary<GameCenter.Achievements, bool> (), false);
			DataSerializer.SetData (DataKeys.StageStatus.ToString (), new Dictionary<int, StageStatus> { { 1, StageStatus.Clear } }, false);
			DataSerializer.SetData (DataKeys.TotalFailCount.ToString (), 10, false);
			DataSerializer.SetData (DataKeys.TotalGainCoin.ToString (), 49, false);
			GameCenter.CheckAndReportAchievement (GameCenter.AchievementType.AcquiredCoin);
			Assert.Equal (new [] { "ACHIEVEMENT_ID_ACQUIRED_COIN_10" }, platform.Achievements.Keys);
			platform.Achievements.Clear ();
			DataSerializer.SetData (DataKeys.TotalGainCoin.ToString (), 50, false);
			GameCenter.CheckAndReportAchievement ();
			Assert.Equal (new [] { "ACHIEVEMENT_ID_ACQUIRED_COIN_50", "ACHIEVEMENT_ID_CLEARED_STAGE_1", "ACHIEVEMENT_ID_FAILED_10" }, platform.Achievements.Keys.Order ());
		}

		[Fact]
		public void TrackingItemsAndMembersLeaveUnsetNumbersOut ()
		{
			var item = new Item.Builder ().SetName ("cap").SetQuantity (2).Build ().ToJsonString ();
			Assert.Contains ("\"en\": \"cap\"", item);
			Assert.Contains ("\"eq\": 2", item);
			Assert.DoesNotContain ("\"est\"", item);
			var member = new Member.Builder ().SetSex (Member.Sex.Female).SetGeneration (Member.Generation.Twenties).Build ().ToJsonString ();
			Assert.StartsWith ("{\"sx\": 2,\"gn\": 20,\"oc\": \"\"", member);
			Assert.DoesNotContain ("\"bt\"", member);
		}

		[Fact]
		public void TweetsAndTheVersionNameGoThroughTheAndroidSide ()
		{
			bool? sent = null;
			Twitter.Tweet ("hello", "https://www.example.com", ok => sent = ok);
			Twitter.Tweet ("no url");
			Assert.True (sent);
			Assert.Contains ("hello https://www.example.com", Android.Twitter.Tweets);
			Assert.Contains ("no url", Android.Twitter.Tweets);
			Assert.Equal ("1.0.0", BundleVersion.GetVersionName ());
		}

		[Fact]
		public void TheInvokerCallsBackOnTheNextFrameAndTheTrackerSpawnsOnce ()
		{
			int calls = 0;
			CallbackInvoker.RegisterInvoker ().DelayCall (() => calls++);
			Assert.Equal (0, calls);
			frames (3);
			Assert.Equal (1, calls);
			Assert.Null (GameObject.Find ("~CallbackInvoker"));

			Resources.Register ("test/Tapjoy", () => new GameObject ("Tapjoy"));
			Resources.Register ("test/Tracking", () => {
				var tracking = new GameObject ("Tracking").AddComponent<TrackingPlugin> ();
				typeof(TrackingPlugin).GetField ("tapjoyUnityGO", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.SetValue (tracking, Resources.Load<GameObject> ("test/Tapjoy"));
				return tracking.gameObject;
			});
			Object.Instantiate (Resources.Load<GameObject> ("test/Tracking"));
			frames (1);
			Assert.NotNull (GameObject.Find ("Tapjoy"));
			Assert.Null (GameObject.Find ("Tracking"));
		}
	}
}
