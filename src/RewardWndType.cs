/*
 * Reward window kinds, explicitly numbered 0 to 25, after which members take implicit values
 * continuing upward, so LanternStarReward is 26 and ActivenessReceiveReward is 35.
 */
using UnityEngine;

// 奖励窗口类型
public enum RewardWndType
{
    None = 0,
    OnlineTime_NotYetGet = 1,
    OnlineTime_AlreadyGet = 2,
    HourlyBasis = 3,
    LevelUp = 4,
    FirstRecharge = 5,
    SignInPackage = 6,
    OpenBox = 7,
    OpenPackage = 8,
    VIPLevelUp = 9,
    RoomEndReward = 10,
    FestivalFreeGift = 11,
    FestivalWish = 12,
    BlessReward = 13,
    LuckDraw = 14,
    PuzzleInfo = 15,
    PuzzleReward = 16,
    SecurityQuiz = 17,
    FresherReward = 18,
    DredgeMonthCardReward = 19, // 开通月卡
    RenewMonthCardReward = 20,//续费月卡	
    UCVIPReward = 21,
    Recompenstate = 22,
    DanceGroupActivityReward = 23,
    DanceGroupActivityRewardGain = 24,
    DanceGroupActivityRewardFirstLogin = 25,
    /// <summary>
    /// Inserting a member at or after this point shifts every later implicit value by one.
    /// </summary>
    LanternStarReward,
    LanternStarRewardGained,
    LanternStarDustReward,
    LanternEndStageReward,
    WeddingGiftReward,
    ShareReward,
    OpenMutipleBox,
    OpenMutiplePackage,
    ActivenessRewardDetail,
    ActivenessReceiveReward,
};
