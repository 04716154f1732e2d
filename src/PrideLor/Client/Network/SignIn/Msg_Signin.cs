
/*
 * Holds sign-in result codes, pinned explicitly to 0 through 3, and the kinds of sign-in reward.
 */
namespace PrideLor.Client.Network.SignIn
{
    public enum ECheckInErrorMsg
    {
        ECheckInErrorMsg_Success = 0,            //签到成功
        ECheckInErrorMsg_ConfigError = 1,        //配置出错
        ECheckInErrorMsg_HaveCheckIn = 2,        //今日已签到
        ECheckInErrorMsg_DayIndexError = 3,      //环节错误或者过时
        
    };

    public enum SigninRewardType
    {
        Money,
        BindCoin,
        Cloth,
        Prop,
        /// <summary>
        /// None is 4 and Error is 5, placed after Money, BindCoin, Cloth and Prop at 0 to 3.
        /// </summary>
        None,
        
        Error,  // Misc Error without case handled
    };
}
