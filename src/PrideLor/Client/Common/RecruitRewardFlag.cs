namespace PrideLor.Client.Common
{
    public enum RecruitRewardFlag
    {
        /// <summary>
        /// UnReward is 0, the default, so an unset flag reads as not claimable.
        /// </summary>
        UnReward = 0,//不可领取 或领取过小周期
        HaveReward = 1,//已领取
        UnRecivied = 2,//可领取
    }
}
