namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum EMsgTypeClient2SvrWorld
    {
        EMTC2SWorld_Award = 10001,
        EMTC2SWorld_GetActivenessData = 10002,
        EMTC2SWorld_GetActivenessReward = 10003,
        EMTC2SWorld_GetAllActivitiesInfo = 10004,
        EMTC2SWorld_GetAnnouncement = 10005,
        EMTC2SWorld_GetBindActivationInfo = 10006,
        EMTC2SWorld_GetCDKeyCativitieInfo = 10007,
        EMTC2SWorld_GetCumulativeRechargeReward = 10008,
        EMTC2SWorld_GetCumulativeSpendMedalReward = 10009,
        EMTC2SWorld_GetCumulativeSpendReward = 10010,
        EMTC2SWorld_GetGift = 10011,
        EMTC2SWorld_GetOnlineReward = 10012,
        EMTC2SWorld_GetProprietaryReward = 10013,
    }
}
