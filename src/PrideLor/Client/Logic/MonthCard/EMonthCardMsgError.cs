/*
 * Result codes numbered 0 to 5, with 0 meaning success.
 */
namespace PrideLor.Client.Logic.MonthCard
{
    public enum EMonthCardMsgError
    {
        /// <summary>
        /// Explicit values stay fixed if members are reordered.
        /// </summary>
        EMonthCardMsgError_Success = 0,
        EMonthCardMsgError_ConfigNot = 1,
        EMonthCardMsgError_HaveOpen = 2,
        EMonthCardMsgError_NotOpen = 3,
        EMonthCardMsgError_MCoinNotEnough = 4,
        EMonthCardMsgError_HaveGetReward = 5,
    }
}
