using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.AntiAddictionTip;
using PrideLor.Client.Network.Constellation;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network.VIP;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;

/// <summary>
/// The handlers _RegNetMsg binds that no other part of MainLogic holds.
/// </summary>
public partial class MainLogic : NetMonoBehaviour
{
    /// <summary>
    /// The blacklist, sent once after login; world entry waits for it.
    /// </summary>
    private void OnGetBlackList(GameMsgBase msg)
    {
        GameMsg_S2C_BlackList blackList = (GameMsg_S2C_BlackList)msg;
        for (int i = 0; i < blackList.m_BlackList.Count; i++)
        {
            FriendData.AddBlackList(blackList.m_BlackList[i]);
        }
        hasRecBlackData = true;
    }

    /// <summary>
    /// The player's own dance group, sent after login and on each request of it; world entry
    /// waits for the first.
    /// </summary>
    private void OnGetMyDanceGroupInfo(GameMsgBase msg)
    {
        GameMsg_S2C_DanceGroupInfo info = (GameMsg_S2C_DanceGroupInfo)msg;
        MyDanceGroupData.m_MyGroupId = info.m_nGroupID;
        if (info.m_HasDanceGroup)
        {
            MyDanceGroupData.UpdateGroupAllInfo(info.m_MyGroupInfo);
            for (int i = 0; i < info.m_DanceGroupMemberList.Count; i++)
            {
                MyDanceGroupData.UpdateMemberInfo(info.m_DanceGroupMemberList[i]);
            }
            for (int i = 0; i < info.m_ApplyMemberList.Count; i++)
            {
                MyDanceGroupData.UpdateApplyInfo(info.m_ApplyMemberList[i]);
            }
        }
        MyDanceGroupData.LoadOverMyDanceInfo++;
        hasRecMyDanceGroupData = true;
    }

    private void OnAntiAddictionTip(GameMsgBase msg)
    {
        GameMsg_S2C_AntiAddictionTip tip = (GameMsg_S2C_AntiAddictionTip)msg;
        TipsBoxControl.ShowOKTipsBox(tip.m_strTipText);
    }

    private void OnGetRatingNotification(GameMsgBase msg)
    {
        GameMsg_S2C_PushRatingNotification rating = (GameMsg_S2C_PushRatingNotification)msg;
        TipsBoxControl.ShowOKTipsBox(rating.m_Tips);
    }

    private void OnUpdateVIPInfo(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateVIPInfo vip = (GameMsg_S2C_UpdateVIPInfo)msg;
        VIPData.Instance.VIPInfo = vip.m_vipInfo;
    }

    private void OnGetUCVIPStateFail(GameMsgBase msg)
    {
        GameMsg_S2C_UCVIPStateFail fail = (GameMsg_S2C_UCVIPStateFail)msg;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(fail.errorStr));
    }

    private void OnGetUCVIPDetailFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetUCVIPRewardDetailFail fail = (GameMsg_S2C_GetUCVIPRewardDetailFail)msg;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(fail.errorStr));
    }

    private void OnTryEnterConstellationFail(GameMsgBase msg)
    {
        GameMsg_S2C_EnterConstellationLobbyFail fail = (GameMsg_S2C_EnterConstellationLobbyFail)msg;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(fail.m_strError));
    }

    /// <summary>
    /// The quests' table comes from the server after login.
    /// </summary>
    private void OnRcvQuestNewStaticBinData(GameMsgBase msg)
    {
        GameMsg_S2C_SendQuestNewStaticBinData binData = (GameMsg_S2C_SendQuestNewStaticBinData)msg;
        QuestNewMgr.LoadQuest(binData.m_szQuestBinData);
    }
}
