/*
 * Two reward tiers with explicit values 0 and 1, non-VIP the default.
 */
namespace PrideLor.Client.Common
{
    //奖励类型
    public enum RewardType
    {
        NoneVip = 0,//非VIP
        Vip = 1,
    }
}
