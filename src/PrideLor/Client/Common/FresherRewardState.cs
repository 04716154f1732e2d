namespace PrideLor.Client.Common
{
    public enum FresherRewardState
    {
        /// <summary>
        /// InValid is 0, so an unset state reads as not openable.
        /// </summary>
        InValid = 0,//不可打开
        Received = 1,//已领取
        UnReceived = 2,//未领取
        CannotReceive = 3,//不可领取
        ReceiveAgain = 4,//可再领取
    }
}
