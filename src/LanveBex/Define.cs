/*
 * Declares shared enumerations: a three-step stage state, a set of data key names, and, in a
 * separate namespace, an image-or-text ad kind.
 */
namespace LanveBex
{
    public enum StageStatus
    {
        Lock = 0,
        UnLock = 1,
        Clear = 2
    }

    /// <summary>
    /// No member has an explicit value, so each one's integer is its position; inserting or
    /// reordering members shifts the values of the later ones.
    /// </summary>
    public enum DataKeys
    {
        LocalizeText,

        Properties,
        CoinValue,
        PinProgress,
        PurchasedNeko,
        SelectedNekoName,
        StageData,
        DataVersions,
        StageStatus,

        TotalFailCount,
        StageFailCount,
        TotalGainCoin,

        DailyBonusGetTime,
        SendedAchievement,
        RewardVideoTime,

        ThrowShareButtonClickTime,
        ThrowRewardVideoButtonClickTime,
        ThrowPresentButtonClickTime,

        ReviewVersion,

        LastPlayStage,

        RecPostName,

        CompleteDialogStage,

        InstallVersion,
        CurrentVersion
    }
}

namespace LanveBex.Aid
{
    /// <summary>
    /// Numbering starts at 1, so default(AidAdType), which is 0, matches no member.
    /// </summary>
    public enum AidAdType
    {
        Image = 1,
        Text = 2
    }
}
