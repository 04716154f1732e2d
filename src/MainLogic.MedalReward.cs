/*
 * Handles server messages for medals and medal rewards as part of MainLogic. Each handler casts
 * the base message to its concrete type, then either stores the data in MedalData or
 * AllActivityData, or shows the server's error text in an OK box. Two smaller helpers show a cloth
 * group error tip and send a bug report to the server.
 */
using UnityEngine;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Loader;
using PrideLor.Client.Logic.NewGuide;

public partial class MainLogic
{
                          
    /// <summary>
    /// Replaces the shown medal list with the one from the init message.
    /// </summary>
    private void OnMsg_MedalInit(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Medal.GameMsg_S2C_Medal_Init tmpMsg = (PrideLor.Client.Network.Medal.GameMsg_S2C_Medal_Init)msg;
        MedalData.ListMedalOnShow = tmpMsg.m_listOnShow;
    }

    /// <summary>
    /// Hands the index and its new current count to AllActivityData.
    /// </summary>
    private void OnMsg_UpdateBuyItemGotMedal(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Activity.GameMsg_S2C_UpdateBuyItemGotMedalCurrentCount tmpMsg = (PrideLor.Client.Network.Activity.GameMsg_S2C_UpdateBuyItemGotMedalCurrentCount)msg;
        AllActivityData.UpdateBuyItemGotMedal(tmpMsg.m_nIndex, tmpMsg.m_nCurrentCount);
    }
    /// <summary>
    /// Success stores the rewarded level, n_nLevel. Failure shows m_strError as-is rather than as a
    /// tips key.
    /// </summary>
    private void OnMsg_SpendForMedalRewardSuc(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Activity.GameMsg_S2C_GetCumulativeSpendForMedalRewardSuc tmpMsg = (PrideLor.Client.Network.Activity.GameMsg_S2C_GetCumulativeSpendForMedalRewardSuc)msg;
        AllActivityData.SetSpendForMedalRewardSuc(tmpMsg.n_nLevel);
    }
    private void OnMsg_SpendForMedalRewardFail(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Activity.GameMsg_S2C_GetCumulativeSpendForMedalRewardFail tmpMsg = (PrideLor.Client.Network.Activity.GameMsg_S2C_GetCumulativeSpendForMedalRewardFail)msg;
        TipsBoxControl.ShowOKTipsBox(tmpMsg.m_strError, null);
    }
    private void OnMsg_BuyItemGotMedalRewardSuc(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Activity.GameMsg_S2C_RequestBuyItemGotMedalRewardSuc tmpMsg = (PrideLor.Client.Network.Activity.GameMsg_S2C_RequestBuyItemGotMedalRewardSuc)msg;
        AllActivityData.SetBuyItemGotMedalSuc(tmpMsg.m_nIndex);
    }
    private void OnMsg_BuyItemGotMedalRewardFail(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Activity.GameMsg_S2C_RequestBuyItemGotMedalRewardFail tmpMsg = (PrideLor.Client.Network.Activity.GameMsg_S2C_RequestBuyItemGotMedalRewardFail)msg;
        TipsBoxControl.ShowOKTipsBox(tmpMsg.m_strError, null);
    }
    private void OnClothGroupError(string strTips)
	{
		TipsBoxControl.ShowOKTipsBox(strTips);
	}

    /// <summary>
    /// Wraps the text in a bug report message and sends it with SendMsg.
    /// </summary>
    void OnItem_BugReport(string str)
    {
        PrideLor.Client.Network.SystemSetting.GameMsg_C2S_Msg_BugReport msgReport = new PrideLor.Client.Network.SystemSetting.GameMsg_C2S_Msg_BugReport();
        msgReport.m_BugList = str;
        SendMsg(msgReport);
    }

}
