using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.Friend;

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
}
