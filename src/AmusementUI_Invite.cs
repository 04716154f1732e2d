using UnityEngine;
using System;

using InvitePlayer = PrideLor.Client.Network.Friend.FriendInfo;
using System.Collections.Generic;
using PrideLor.Client.Data.Tips;

/// <summary>
/// Invite picker. Room invites send every chosen friend, while device invites send only the first
/// chosen role.
/// </summary>
public class AmusementUI_Invite : MonoBehaviour
{
    [SerializeField]
    private AmusementUI_Control m_Control = null;

    [SerializeField]
    private AmusementUI_InviteList m_InviteList = null;

    [SerializeField]
    private UILabel m_Level = null;

    [SerializeField]
    private UILabel m_State = null;

    /// <summary>
    /// Chosen role IDs in the order they were chosen, without duplicates. The list is cleared
    /// whenever a list is rebuilt.
    /// </summary>
    private List<uint> m_RoleIDList = new List<uint>();

    private enum InviteType
    {
        None,
        Room,
        Device,
    }

    private InviteType m_InviteType = InviteType.None;

    public void InitRoomInviteList()
    {
        m_InviteType = InviteType.Room;

        m_State.gameObject.SetActive(true);
        m_Level.gameObject.SetActive(true);

        m_RoleIDList.Clear();

        List<InvitePlayer> InviteList = new List<InvitePlayer>();

        List<InvitePlayer> tempList = FriendData.m_FriendList;
        int inviteCount = tempList.Count;
        for (int i = 0; i < inviteCount; i++)
        {
            InvitePlayer info = tempList[i];
            if (info == null)
            {
                Debug.LogError("AmusementUI_Invite InitRoomInviteList failed.FriendInfo can not be null.");
            }
            else
            {
                // Only friends who are online, on the player's current line, and not already
                // guests of the room are listed.
                if (AmusementData.GetAmusementGuestById(info.m_nRoleID) == null && info.IsOnLine && info.Line == NewPlayer.MainPlayer.RoleAttr.CurLineID)
                {
                    InviteList.Add(info);
                }
            }
        }

        // Room rows show level and state and pass 3 as multiCount. Device lists pass 1 and hide
        // both.
        m_InviteList.SetInviteList(InviteList, 3, true);
    }

    public void InitDeviceInviteAllList()
    {
        m_InviteType = InviteType.Device;

        m_State.gameObject.SetActive(false);
        m_Level.gameObject.SetActive(false);

        m_RoleIDList.Clear();

        List<InvitePlayer> InviteList = new List<InvitePlayer>();

        List<NewPlayer> tempList = AmusementData.m_PlayerList;
        int inviteCount = tempList.Count;
        for (int i = 0; i < inviteCount; i++)
        {
            NewPlayer player = tempList[i];
            if (player == null)
            {
                Debug.LogError("AmusementUI_Invite InitDeviceInviteAllList failed.NewPlayer can not be null.");
            }
            else
            {
                // The main player is never listed.
                if (player.IsMainRole == false)
                {
                    InvitePlayer tempInfo = new InvitePlayer();
                    tempInfo.m_nRoleID = player.RoleAttr.RoleID;
                    tempInfo.m_strRoleName = player.RoleAttr.RoleName;
                    tempInfo.m_nLev = player.RoleAttr.Level;
                    // Sex is coded 1 for boy and 2 for girl. The item treats 1 as boy and anything
                    // else as girl.
                    tempInfo.m_nSex = player.RoleAttr.IsBoy ? (byte)1 : (byte)2;
                    tempInfo.m_bIsVIP = player.RoleAttr.IsVIP;
                    tempInfo.m_nVIPLevel = player.RoleAttr.VIPLevel;
                    InviteList.Add(tempInfo);
                }
            }
        }

        m_InviteList.SetInviteList(InviteList, 1, false);
    }

    public void InitDeviceInviteDiffSexList()
    {
        m_InviteType = InviteType.Device;

        m_State.gameObject.SetActive(false);
        m_Level.gameObject.SetActive(false);

        m_RoleIDList.Clear();

        List<InvitePlayer> InviteList = new List<InvitePlayer>();

        List<NewPlayer> tempList = AmusementData.m_PlayerList;
        int inviteCount = tempList.Count;
        for (int i = 0; i < inviteCount; i++)
        {
            NewPlayer player = tempList[i];
            if (player == null)
            {
                Debug.LogError("AmusementUI_Invite InitDeviceInviteDiffSexList failed.NewPlayer can not be null.");
            }
            else
            {
				// Only players of the opposite sex to the main player are listed.
				if (player.IsMainRole == false&& player.RoleAttr.IsBoy!=NewPlayer.MainPlayer.RoleAttr.IsBoy)
				{
	                InvitePlayer tempInfo = new InvitePlayer();
	                tempInfo.m_nRoleID = player.RoleAttr.RoleID;
	                tempInfo.m_strRoleName = player.RoleAttr.RoleName;
	                tempInfo.m_nLev = player.RoleAttr.Level;
	                tempInfo.m_nSex = player.RoleAttr.IsBoy ? (byte)1 : (byte)2;
	                tempInfo.m_bIsVIP = player.RoleAttr.IsVIP;
	                tempInfo.m_nVIPLevel = player.RoleAttr.VIPLevel;
	                InviteList.Add(tempInfo);
				}
            }
        }

        m_InviteList.SetInviteList(InviteList, 1, false);
    }
	public void InitDeviceInviteTimeEggList()
	{
		m_InviteType = InviteType.Device;

		m_State.gameObject.SetActive(false);
		m_Level.gameObject.SetActive(false);

		m_RoleIDList.Clear();
		
		List<InvitePlayer> InviteList = new List<InvitePlayer>();
		
		List<NewPlayer> tempList = AmusementData.m_PlayerList;
		int inviteCount = tempList.Count;
		for (int i = 0; i < inviteCount; i++)
		{
			NewPlayer player = tempList[i];
			if (player == null)
			{
				Debug.LogError("AmusementUI_Invite InitDeviceInviteDiffSexList failed.NewPlayer can not be null.");
			}
			else
			{
				if (player.IsMainRole == false)
				{
					// Only nearby players who are also friends are listed. The row is built from
					// the player's attributes, not from the friend record.
					PrideLor.Client.Network.Friend.FriendInfo tempInfo0 =FriendData.GetFriend(player.RoleAttr.RoleID);
					if(tempInfo0!=null)
					{
						InvitePlayer tempInfo = new InvitePlayer();
						tempInfo.m_nRoleID = player.RoleAttr.RoleID;
						tempInfo.m_strRoleName = player.RoleAttr.RoleName;
						tempInfo.m_nLev = player.RoleAttr.Level;
						tempInfo.m_nSex = player.RoleAttr.IsBoy ? (byte)1 : (byte)2;
						tempInfo.m_bIsVIP = player.RoleAttr.IsVIP;
						tempInfo.m_nVIPLevel = player.RoleAttr.VIPLevel;
						InviteList.Add(tempInfo);
					}
				}
			}
		}

		m_InviteList.SetInviteList(InviteList, 1, false);
	}

    public void ChooseInvite(uint roleID)
    {
        if (!m_RoleIDList.Contains(roleID))
        {
            m_RoleIDList.Add(roleID);
        }
    }

    public void UnChooseInvite(uint roleID)
    {
        // One removal is enough, since ChooseInvite never adds a duplicate.
        if (m_RoleIDList.Contains(roleID))
        {
            m_RoleIDList.Remove(roleID);
        }
    }
	
    private void OnClickConfimInvite()
    {
        if (m_RoleIDList.Count > 0)
        {
            if (m_InviteType == InviteType.Room)
            {
                m_Control.RequestInvitePlayer(m_RoleIDList);
            }
            else if (m_InviteType == InviteType.Device)
            {
                // Only the earliest still-chosen role gets the device invite.
                m_Control.RequestInviteDevice(m_RoleIDList[0]);
            }
            // The window closes only after sending. With nothing chosen it stays open and shows a
            // tip.
            gameObject.SetActive(false);
        }
        else
        { 
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Room_InviteNone"), null);
        }
    }

    private void OnClickCloseInvite()
    {
        gameObject.SetActive(false);
    }
}
