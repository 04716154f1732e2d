/*
 * Message id values for server-to-world-client activity messages. Each member's number is the
 * value used on the wire, so it is the numbers, not the names, that must match the peer.
 */
namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum EMsgTypeSvr2CWorld
    {
        /// <summary>
        /// The values are sparse and must stay exactly as written. Renumbering a member changes
        /// which message it names, and a name that mirrors one in another table must keep that
        /// table's value.
        /// </summary>
        EMTSvr2CWorld_AwardSuc = 1357,
        EMTSvr2CWorld_AwardFail = 1358,
        EMTSvr2CWorld_UpdateAnnouncement = 1364,
        EMTSvr2CWorld_AnnounceUpdated = 1365,
        EMTSvr2CWorld_InTimeOnlineReward = 6657,
        EMTSvr2CWorld_GetOnlineRewardSuc = 6659,
        EMTSvr2CWorld_GetOnlineRewardFail = 6660,
        EMTSvr2CWorld_LevelUpRewardInfo = 6661,
        EMTSvr2CWorld_UpgradeInstanller = 6662,
        EMTSvr2CWorld_UpdateExtraExpActivityState = 6663,
        EMTSvr2CWorld_SendGift = 6664,
        EMTSvr2CWorld_UpdateGiftInfo = 6665,
        EMTSvr2CWorld_GetGiftResult = 6667,
        EMTSvr2CWorld_UpdateOnlineReward = 6668,
        EMTSvr2CWorld_GetAllActivitiesInfoSuc = 6670,
        EMTSvr2CWorld_GetAllActivitiesInfoFail = 6671,
        EMTSvr2CWorld_GetCDKeyActivitieInfoSuc = 6673,
        EMTSvr2CWorld_BindInfoSuc = 6675,
        EMTSvr2CWorld_UpdateCumulativeActivityState = 6676,
        EMTSvr2CWorld_UpdateCumulativeRechargeNum = 6677,
        EMTSvr2CWorld_GetCumulativeRechargeRewardSuc = 6679,
        EMTSvr2CWorld_GetCumulativeRechargeRewardFail = 6680,
        EMTSvr2CWorld_UpdateCumulativeSpendNum = 6681,
        EMTSvr2CWorld_GetProprietaryRewardrResult = 6683,
        EMTSvr2CWorld_GetCumulativeSpendRewardSuc = 6685,
        EMTSvr2CWorld_GetCumulativeSpendRewardFail = 6686,
        EMTSvr2CWorld_GetCumulativeSpendMedalRewardSuc = 6688,
        /// <summary>
        /// The activeness pair lies outside the 66xx range of the others; a new member needs its
        /// exact peer value, not the next free number.
        /// </summary>
        EMTSvr2CWorld_GetActivenessDataRes = 8962,
        EMTSvr2CWorld_GetActivenessRewardRes = 8964,
    }
}
