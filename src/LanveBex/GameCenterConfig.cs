/*
 * Maps the game's leaderboard and achievement enums to platform ID strings and sets up Google Play
 * Games services. Initialize activates PlayGamesPlatform with a default client configuration.
 * After that, the static dictionaries supply the ID string for each GameCenter enum member
 * whenever a score or achievement is reported.
 */
using System.Collections.Generic;
using GooglePlayGames;

namespace LanveBex
{
	public class GameCenterConfig
	{
		public GameCenterConfig ()
		{
		}

		/// <summary>
		/// Three leaderboards: stages cleared, coins acquired and failures. Indexing with a member
		/// missing here throws KeyNotFoundException, so a new LeaderBoards value needs an entry
		/// added too.
		/// </summary>
		public static Dictionary<GameCenter.LeaderBoards, string> LeaderboardIds =
			new Dictionary<GameCenter.LeaderBoards, string> {
				{ GameCenter.LeaderBoards.ClearedStage, "LEADERBOARD_ID_CLEARED_STAGE" },
				{ GameCenter.LeaderBoards.AcquiredCoin, "LEADERBOARD_ID_ACQUIRED_COIN" },
				{ GameCenter.LeaderBoards.Failed, "LEADERBOARD_ID_FAILED" }
			};

		/// <summary>
		/// 41 entries. Stage clears are at 1, 10, 30 and 50, then every 50 up to 1000. Coins and
		/// failures share the thresholds 10, 50, 100, 250, 500, 1000, 2500, 5000 and 10000. A
		/// duplicated key in this initializer throws when the class is first used, and a member not
		/// listed throws KeyNotFoundException on lookup.
		/// </summary>
		public static Dictionary<GameCenter.Achievements, string> AchievementIds =
			new Dictionary<GameCenter.Achievements, string> {
				{ GameCenter.Achievements.ClearedStage_1, "ACHIEVEMENT_ID_CLEARED_STAGE_1" },
				{ GameCenter.Achievements.ClearedStage_10, "ACHIEVEMENT_ID_CLEARED_STAGE_10" },
				{ GameCenter.Achievements.ClearedStage_30, "ACHIEVEMENT_ID_CLEARED_STAGE_30" },
				{ GameCenter.Achievements.ClearedStage_50, "ACHIEVEMENT_ID_CLEARED_STAGE_50" },
				{ GameCenter.Achievements.ClearedStage_100, "ACHIEVEMENT_ID_CLEARED_STAGE_100" },
				{ GameCenter.Achievements.ClearedStage_150, "ACHIEVEMENT_ID_CLEARED_STAGE_150" },
				{ GameCenter.Achievements.ClearedStage_200, "ACHIEVEMENT_ID_CLEARED_STAGE_200" },
				{ GameCenter.Achievements.ClearedStage_250, "ACHIEVEMENT_ID_CLEARED_STAGE_250" },
				{ GameCenter.Achievements.ClearedStage_300, "ACHIEVEMENT_ID_CLEARED_STAGE_300" },
				{ GameCenter.Achievements.ClearedStage_350, "ACHIEVEMENT_ID_CLEARED_STAGE_350" },
				{ GameCenter.Achievements.ClearedStage_400, "ACHIEVEMENT_ID_CLEARED_STAGE_400" },
				{ GameCenter.Achievements.ClearedStage_450, "ACHIEVEMENT_ID_CLEARED_STAGE_450" },
				{ GameCenter.Achievements.ClearedStage_500, "ACHIEVEMENT_ID_CLEARED_STAGE_500" },
				{ GameCenter.Achievements.ClearedStage_550, "ACHIEVEMENT_ID_CLEARED_STAGE_550" },
				{ GameCenter.Achievements.ClearedStage_600, "ACHIEVEMENT_ID_CLEARED_STAGE_600" },
				{ GameCenter.Achievements.ClearedStage_650, "ACHIEVEMENT_ID_CLEARED_STAGE_650" },
				{ GameCenter.Achievements.ClearedStage_700, "ACHIEVEMENT_ID_CLEARED_STAGE_700" },
				{ GameCenter.Achievements.ClearedStage_750, "ACHIEVEMENT_ID_CLEARED_STAGE_750" },
				{ GameCenter.Achievements.ClearedStage_800, "ACHIEVEMENT_ID_CLEARED_STAGE_800" },
				{ GameCenter.Achievements.ClearedStage_850, "ACHIEVEMENT_ID_CLEARED_STAGE_850" },
				{ GameCenter.Achievements.ClearedStage_900, "ACHIEVEMENT_ID_CLEARED_STAGE_900" },
				{ GameCenter.Achievements.ClearedStage_950, "ACHIEVEMENT_ID_CLEARED_STAGE_950" },
				{ GameCenter.Achievements.ClearedStage_1000, "ACHIEVEMENT_ID_CLEARED_STAGE_1000" },
				{ GameCenter.Achievements.AcquiredCoin_10, "ACHIEVEMENT_ID_ACQUIRED_COIN_10" },
				{ GameCenter.Achievements.AcquiredCoin_50, "ACHIEVEMENT_ID_ACQUIRED_COIN_50" },
				{ GameCenter.Achievements.AcquiredCoin_100, "ACHIEVEMENT_ID_ACQUIRED_COIN_100" },
				{ GameCenter.Achievements.AcquiredCoin_250, "ACHIEVEMENT_ID_ACQUIRED_COIN_250" },
				{ GameCenter.Achievements.AcquiredCoin_500, "ACHIEVEMENT_ID_ACQUIRED_COIN_500" },
				{ GameCenter.Achievements.AcquiredCoin_1000, "ACHIEVEMENT_ID_ACQUIRED_COIN_1000" },
				{ GameCenter.Achievements.AcquiredCoin_2500, "ACHIEVEMENT_ID_ACQUIRED_COIN_2500" },
				{ GameCenter.Achievements.AcquiredCoin_5000, "ACHIEVEMENT_ID_ACQUIRED_COIN_5000" },
				{ GameCenter.Achievements.AcquiredCoin_10000, "ACHIEVEMENT_ID_ACQUIRED_COIN_10000" },
				{ GameCenter.Achievements.Failed_10, "ACHIEVEMENT_ID_FAILED_10" },
				{ GameCenter.Achievements.Failed_50, "ACHIEVEMENT_ID_FAILED_50" },
				{ GameCenter.Achievements.Failed_100, "ACHIEVEMENT_ID_FAILED_100" },
				{ GameCenter.Achievements.Failed_250, "ACHIEVEMENT_ID_FAILED_250" },
				{ GameCenter.Achievements.Failed_500, "ACHIEVEMENT_ID_FAILED_500" },
				{ GameCenter.Achievements.Failed_1000, "ACHIEVEMENT_ID_FAILED_1000" },
				{ GameCenter.Achievements.Failed_2500, "ACHIEVEMENT_ID_FAILED_2500" },
				{ GameCenter.Achievements.Failed_5000, "ACHIEVEMENT_ID_FAILED_5000" },
				{ GameCenter.Achievements.Failed_10000, "ACHIEVEMENT_ID_FAILED_10000" }
			};

		/// <summary>
		/// Must run before any Play Games call such as sign-in or score reporting.
		/// Builder().Build() with no options gives the default configuration.
		/// </summary>
		public static void Initialize ()
		{
			GooglePlayGames.BasicApi.PlayGamesClientConfiguration config =
				new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
			PlayGamesPlatform.InitializeInstance(config);
			// Activate makes PlayGamesPlatform the implementation behind Unity's Social API, so
			// Social calls go to Google Play Games.
			PlayGamesPlatform.Activate();
		}
	}
}
