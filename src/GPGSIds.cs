/// <summary>
/// Holds the Play Games identifier strings as compile-time constants: three leaderboards (acquired
/// coins, stages cleared, times failed) and achievements in three tiered families for stages
/// cleared, coins acquired and failures. Callers pass these names instead of raw strings, so each
/// identifier is kept in one place. Being const, each value is copied into the code that uses it at
/// compile time.
/// </summary>
public static class GPGSIds {
	/// <summary>
	/// Failure achievements form nine tiers: 10, 50, 100, 250, 500, 1000, 2500, 5000 and 10000
	/// failures, declared in no particular order across the class.
	/// </summary>
	public const string achievement_failed_50_times = "ACHIEVEMENT_FAILED_50_TIMES_ID";
	/// <summary>
	/// Leaderboard for coins acquired; the nine coin achievements use the same tier values as the
	/// failure ones, from 10 up to 10000.
	/// </summary>
	public const string leaderboard_the_number_of_acquired_coins = "LEADERBOARD_ACQUIRED_COINS_ID";
	public const string achievement_acquired_250_coins = "ACHIEVEMENT_ACQUIRED_250_COINS_ID";
	public const string achievement_acquired_10_coins = "ACHIEVEMENT_ACQUIRED_10_COINS_ID";
	/// <summary>
	/// Stage achievements cover 23 tiers: 1, 10, 30 and 50, then every 50 from 100 through 1000.
	/// </summary>
	public const string achievement_cleared_400_stages = "ACHIEVEMENT_CLEARED_400_STAGES_ID";
	public const string achievement_acquired_100_coins = "ACHIEVEMENT_ACQUIRED_100_COINS_ID";
	public const string achievement_cleared_1000_stages = "ACHIEVEMENT_CLEARED_1000_STAGES_ID";
	public const string achievement_cleared_30_stages = "ACHIEVEMENT_CLEARED_30_STAGES_ID";
	public const string achievement_cleared_300_stages = "ACHIEVEMENT_CLEARED_300_STAGES_ID";
	public const string achievement_cleared_200_stages = "ACHIEVEMENT_CLEARED_200_STAGES_ID";
	public const string achievement_acquired_50_coins = "ACHIEVEMENT_ACQUIRED_50_COINS_ID";
	public const string achievement_failed_5000_times = "ACHIEVEMENT_FAILED_5000_TIMES_ID";
	public const string achievement_cleared_700_stages = "ACHIEVEMENT_CLEARED_700_STAGES_ID";
	/// <summary>
	/// Leaderboard for the number of stages cleared, alongside the stage achievements.
	/// </summary>
	public const string leaderboard_the_number_of_stages_cleared = "LEADERBOARD_STAGES_CLEARED_ID";
	public const string achievement_cleared_1_stage = "ACHIEVEMENT_CLEARED_1_STAGE_ID";
	public const string achievement_failed_100_times = "ACHIEVEMENT_FAILED_100_TIMES_ID";
	public const string achievement_failed_10000_times = "ACHIEVEMENT_FAILED_10000_TIMES_ID";
	public const string achievement_cleared_350_stages = "ACHIEVEMENT_CLEARED_350_STAGES_ID";
	public const string achievement_cleared_250_stages = "ACHIEVEMENT_CLEARED_250_STAGES_ID";
	public const string achievement_cleared_750_stages = "ACHIEVEMENT_CLEARED_750_STAGES_ID";
	public const string achievement_cleared_600_stages = "ACHIEVEMENT_CLEARED_600_STAGES_ID";
	public const string achievement_acquired_500_coins = "ACHIEVEMENT_ACQUIRED_500_COINS_ID";
	public const string achievement_cleared_450_stages = "ACHIEVEMENT_CLEARED_450_STAGES_ID";
	public const string achievement_acquired_5000_coins = "ACHIEVEMENT_ACQUIRED_5000_COINS_ID";
	public const string achievement_cleared_10_stages = "ACHIEVEMENT_CLEARED_10_STAGES_ID";
	public const string achievement_cleared_100_stages = "ACHIEVEMENT_CLEARED_100_STAGES_ID";
	public const string achievement_cleared_150_stages = "ACHIEVEMENT_CLEARED_150_STAGES_ID";
	public const string achievement_cleared_650_stages = "ACHIEVEMENT_CLEARED_650_STAGES_ID";
	public const string achievement_acquired_1000_coins = "ACHIEVEMENT_ACQUIRED_1000_COINS_ID";
	public const string achievement_cleared_850_stages = "ACHIEVEMENT_CLEARED_850_STAGES_ID";
	/// <summary>
	/// Leaderboard for the number of failures, alongside the failure achievements.
	/// </summary>
	public const string leaderboard_the_number_of_times_failed = "LEADERBOARD_TIMES_FAILED_ID";
	public const string achievement_cleared_500_stages = "ACHIEVEMENT_CLEARED_500_STAGES_ID";
	public const string achievement_cleared_50_stages = "ACHIEVEMENT_CLEARED_50_STAGES_ID";
	public const string achievement_acquired_10000_coins = "ACHIEVEMENT_ACQUIRED_10000_COINS_ID";
	public const string achievement_failed_2500_times = "ACHIEVEMENT_FAILED_2500_TIMES_ID";
	public const string achievement_cleared_550_stages = "ACHIEVEMENT_CLEARED_550_STAGES_ID";
	public const string achievement_cleared_900_stages = "ACHIEVEMENT_CLEARED_900_STAGES_ID";
	public const string achievement_cleared_800_stages = "ACHIEVEMENT_CLEARED_800_STAGES_ID";
	public const string achievement_failed_500_times = "ACHIEVEMENT_FAILED_500_TIMES_ID";
	public const string achievement_failed_250_times = "ACHIEVEMENT_FAILED_250_TIMES_ID";
	public const string achievement_acquired_2500_coins = "ACHIEVEMENT_ACQUIRED_2500_COINS_ID";
	public const string achievement_cleared_950_stages = "ACHIEVEMENT_CLEARED_950_STAGES_ID";
	public const string achievement_failed_10_times = "ACHIEVEMENT_FAILED_10_TIMES_ID";
	/// <summary>
	/// Adding an identifier means one more const here; declaration order carries no meaning.
	/// </summary>
	public const string achievement_failed_1000_times = "ACHIEVEMENT_FAILED_1000_TIMES_ID";
}
