namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// The activity type byte of CActivityCommonInfo for the cumulative, key and invitation
    /// activities; numbered as PrideLor.Client.Common.ActivityType, since both read the same byte.
    /// </summary>
    public enum ECumulativeActivityType
    {
        ECumulativeActivityType_RechargeReward = 1,
        ECumulativeActivityType_CDKeyReward = 5,
        ECumulativeActivityType_InvitationCodeReward = 10,
    }
}
