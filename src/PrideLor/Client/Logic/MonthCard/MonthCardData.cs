using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.MonthCard;

namespace PrideLor.Client.Logic.MonthCard
{
    /// <summary>
    /// The role's month card: whether it is open, the days left, whether today's gift is taken,
    /// and the last error (an EMonthCardMsgError), which is shown as a tip.
    /// </summary>
    public class MonthCardData
    {
        public static bool m_bOpen = false;
        public static uint m_nRemainDays = 0;
        public static bool m_GetGift = false;
        public static byte m_ErrorType = (byte)EMonthCardMsgError.EMonthCardMsgError_Success;

        public static void UpdateOpenMonthCardUI(GameMsg_S2C_RequestMonthCardRes msg)
        {
            m_bOpen = msg.m_bOpen;
            m_nRemainDays = msg.m_nRemainDays;
            m_GetGift = msg.m_GetGift;
        }

        public static void UpdateDredgeMonthCard(GameMsg_S2C_DredgeMonthCardSuc msg)
        {
            m_bOpen = true;
            m_nRemainDays = msg.m_nRemainDays;
        }

        public static void UpdateRenewMonthCard(GameMsg_S2C_RenewMonthCardSuc msg)
        {
            m_bOpen = true;
            m_nRemainDays = msg.m_nRemainDays;
        }

        public static void UpdataError(byte errorType)
        {
            m_ErrorType = errorType;
            if (errorType != (byte)EMonthCardMsgError.EMonthCardMsgError_Success)
            {
                TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("MonthCard_Error_" + errorType), null);
            }
        }
    }
}
