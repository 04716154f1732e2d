public enum UCVIPRewardStatus
{
    /// <summary>
    /// CantReward is 0, so an unset status cannot be claimed.
    /// </summary>
    CantReward = 0,        //不能领奖
    CanReward = 1,         //能够领奖
    HaveReward = 2,        //已领奖
}
