/*
 * Wraps Unity's Social API for sign-in, leaderboards and achievements. Login authenticates the
 * local user one request at a time and records the result in Logined. ShowRanking and
 * ShowAchievement sign in first when needed, and open the platform UI only after a successful
 * login. CheckAndReportRanking and CheckAndReportAchievement read the cleared-stage, fail and coin
 * totals from StageDataManager and send them. Achievements the platform confirms are stored under
 * the SendedAchievement key, so later checks skip them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace LanveBex
{
	public class GameCenter
	{
		public enum AchievementType
		{
			ClearedStage,
			AcquiredCoin,
			Failed,
		}

		public enum Achievements
		{
			ClearedStage_1,
			ClearedStage_10,
			ClearedStage_30,
			ClearedStage_50,
			ClearedStage_100,
			ClearedStage_150,
			ClearedStage_200,
			ClearedStage_250,
			ClearedStage_300,
			ClearedStage_350,
			ClearedStage_400,
			ClearedStage_450,
			ClearedStage_500,
			ClearedStage_550,
			ClearedStage_600,
			ClearedStage_650,
			ClearedStage_700,
			ClearedStage_750,
			ClearedStage_800,
			ClearedStage_850,
			ClearedStage_900,
			ClearedStage_950,
			ClearedStage_1000,
			AcquiredCoin_10,
			AcquiredCoin_50,
			AcquiredCoin_100,
			AcquiredCoin_250,
			AcquiredCoin_500,
			AcquiredCoin_1000,
			AcquiredCoin_2500,
			AcquiredCoin_5000,
			AcquiredCoin_10000,
			Failed_10,
			Failed_50,
			Failed_100,
			Failed_250,
			Failed_500,
			Failed_1000,
			Failed_2500,
			Failed_5000,
			Failed_10000,
		}
		
		public enum LeaderBoards
		{
			ClearedStage,
			AcquiredCoin,
			Failed,
		}
		
		// GameCenterにログイン済みかどうか
		public static bool Logined = false;

		/// <summary>
		/// Set while an Authenticate call is pending, so a second Login, ShowRanking or
		/// ShowAchievement does not start another. It is cleared in the callback whether or not the
		/// login succeeded.
		/// </summary>
		private static bool loginExecuting = false;

		/// <summary> Login関数 </summary>
		/// <param name="callback">Callback.</param>
		public static void Login (Action callback = null)
		{
			// Runs on every call, including calls that return early below.
			GameCenterConfig.Initialize ();

			if (loginExecuting) {
				return;
			}
			loginExecuting = true;
			Social.localUser.Authenticate (success => {
				Logined = success;
				// The callback runs only on success, so a failed login never opens the UI
				// requested through it.
				if (success && callback != null) {
					callback ();
				}
				loginExecuting = false;
			});
		}

		/// <summary> ランキング確認処理 </summary>
		public static void CheckAndReportRanking (bool isClear)
		{
			// A clear reports the cleared-stage count and a failure reports the fail count. The
			// coin total is sent in both cases, and zero totals are never sent.
			if (isClear) {
				// クリアステージ報告
				int clearCount = StageDataManager.Instance.GetClearedStageCount ();
				if (clearCount > 0) {
					ReportScore (LeaderBoards.ClearedStage, clearCount);
				}
			} else {
				// 失敗数報告
				int failedCount = StageDataManager.Instance.GetTotalFailCount ();
				if (failedCount > 0) {
					ReportScore (LeaderBoards.Failed, failedCount);
				}
			}
			// コイン数報告
			int totalGainCoin = StageDataManager.Instance.GetTotalGainCoin ();
			if (totalGainCoin > 0) {
				ReportScore (LeaderBoards.AcquiredCoin, totalGainCoin);
			}
		}

		/// <summary> ランキング送信 </summary>
		public static void ReportScore (LeaderBoards leaderBoard, long score)
		{
			// The leaderboard id comes from GameCenterConfig, and the result of the report is not
			// used.
			Social.ReportScore (score, GameCenterConfig.LeaderboardIds [leaderBoard], success => {
				if (success) {
				} else {
				}
			});
		}

		public static void ShowRanking ()
		{
			if (!Logined) {
				// ログインしていない場合はログイン処理から
				if (loginExecuting) {
					// While a login is in progress this request is dropped, and the user must ask
					// again.
					return;
				}
				
				Login (() => {
					Social.ShowLeaderboardUI ();
				});
					
			} else {

				Social.ShowLeaderboardUI ();
			}
		}

		/// <summary> 実績状態確認 & 送信 </summary>
		public static void CheckAndReportAchievement (params AchievementType[] achievementTypes)
		{
			// With no arguments, all three achievement types are checked.
			if (achievementTypes.Length == 0) {
				achievementTypes = new GameCenter.AchievementType[] {
					AchievementType.ClearedStage,
					AchievementType.AcquiredCoin,
					AchievementType.Failed,
				};
			}
			
			// 送信済みアチーブメント一覧取得
			var sended = DataSerializer.GetData<Dictionary<Achievements,bool>> (DataKeys.SendedAchievement.ToString ());
			if (sended == null) {
				sended = new Dictionary<Achievements, bool> ();
			}
			
			Dictionary<AchievementType, int> achivementKeyValues = new Dictionary<AchievementType, int> () {
						{ AchievementType.ClearedStage, StageDataManager.Instance.GetClearedStageCount () },
						{ AchievementType.Failed, StageDataManager.Instance.GetTotalFailCount () },
						{ AchievementType.AcquiredCoin, StageDataManager.Instance.GetTotalGainCoin () },
					};
			
			// Each enum name encodes its type and its threshold. With 120 cleared stages,
			// ClearedStage_1, _10, _30, _50 and _100 pass and the rest do not.
			foreach (GameCenter.Achievements achivementKey in System.Enum.GetValues(typeof(GameCenter.Achievements))) {
				// 送信済みは除外
				if (!sended.ContainsKey (achivementKey)) {
					foreach (var pair in achivementKeyValues) {
						// The trailing underscore makes the prefix match a whole type name.
						// Removing that prefix leaves only the threshold, so ClearedStage_100
						// gives 100.
						string key = pair.Key.ToString () + "_";
						if (Array.IndexOf (achievementTypes, pair.Key) > -1 && achivementKey.ToString ().StartsWith (key)) {
							// 達成済み件数
							int value = int.Parse (achivementKey.ToString ().Replace (key, string.Empty));
						
							// 値が達成済み件数以上なら実績確認
							if (pair.Value >= value) {
								// An achievement that is reported but not confirmed stays out of
								// the sent list, so it is reported again on the next check.
								ReportAchivement (achivementKey);
							}
						}
					}
				}
			}
		}

		/// <summary> 実績送信 </summary>
		public static void ReportAchivement (Achievements achievement, double progress = 100)
		{
			// 送信済みアチーブメント一覧取得
			var sendedAchievementDict = DataSerializer.GetData<Dictionary<Achievements,bool>> (DataKeys.SendedAchievement.ToString ());
			if (sendedAchievementDict == null) {
				sendedAchievementDict = new Dictionary<Achievements, bool> ();
			}
			
			string achievementId = GameCenterConfig.AchievementIds [achievement];
			
			// 送信
			Social.ReportProgress (
				achievementId, progress, success => {
					if (success) {
					} else {	
						return;
					}
					// Only reports the platform confirms are marked as sent, and saved again once
					// marked, as the platform may answer later.
					sendedAchievementDict [achievement] = true;
					DataSerializer.SetData (DataKeys.SendedAchievement.ToString (), sendedAchievementDict, false);
				});
			
			// This saves the list as loaded, before the platform answers; the entry for this
			// achievement is added only in the callback above.
			DataSerializer.SetData (DataKeys.SendedAchievement.ToString (), sendedAchievementDict, false);

		}

		public static void ShowAchievement ()
		{
			if (!Logined) {
				// ログインしていない場合はログイン処理から
				if (loginExecuting) {
					return;
				}
				
				// Same flow as ShowRanking: sign in first, then open the achievements UI only if
				// the login succeeds.
				Login (() => {
					Social.ShowAchievementsUI ();
				});
					
			} else {
				
				Social.ShowAchievementsUI ();
			}
		}

	}

}
