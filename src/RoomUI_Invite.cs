using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.Studio;
using UnityEngine;

/// <summary>
/// Inviting players into a dance room or a studio: one row per player that can be invited (for
/// a room the server lists them, for a studio the friends given), each with a check box. Invite
/// sends the ones checked.
/// </summary>
public class RoomUI_Invite : NetMonoBehaviour
{
	[SerializeField]
	private UISimpleGrid m_Grid;
	[SerializeField]
	private GameObject m_RowPrefab;
	[SerializeField]
	private UIDraggablePanel m_DragPanel;

	private InviteeType m_InviteeType = InviteeType.Room;
	private List<uint> m_RoleIDs = new List<uint>();
	private List<string> m_RoleNames = new List<string>();
	private List<GameObject> m_Rows = new List<GameObject>();

	void Start()
	{
		NetObserver.AddNetMsgProcessor(5151, OnGetInviteeListSuc);
	}

	/// <summary>
	/// The players to offer (a studio's friends); type says where they are invited to.
	/// </summary>
	public void ResetInviteFriendList(List<FriendInfo> friendList, InviteeType type)
	{
		m_InviteeType = type;
		m_RoleIDs.Clear();
		m_RoleNames.Clear();
		for (int i = 0; i < friendList.Count; i++)
		{
			m_RoleIDs.Add(friendList[i].m_nRoleID);
			m_RoleNames.Add(FriendData.GetFriendDisplayName(friendList[i]));
		}
	}

	/// <summary>
	/// Shows the players set; for a room, the server is asked for them each time (who is free changes).
	/// </summary>
	public void InitInvite()
	{
		if (m_InviteeType == InviteeType.Room)
		{
			MainLogic.SendMsg(new GameMsg_C2S_GetInviteeList());
		}
		ShowRows();
	}

	void OnGetInviteeListSuc(GameMsgBase msg)
	{
		GameMsg_S2C_GetInviteeListSuc res = (GameMsg_S2C_GetInviteeListSuc)msg;
		m_InviteeType = InviteeType.Room;
		m_RoleIDs.Clear();
		m_RoleNames.Clear();
		for (int i = 0; i < res.m_InviteeInfoList.Count; i++)
		{
			m_RoleIDs.Add(res.m_InviteeInfoList[i].m_nRoleID);
			m_RoleNames.Add(res.m_InviteeInfoList[i].m_strRoleName);
		}
		ShowRows();
	}

	private void ShowRows()
	{
		for (int i = 0; i < m_RoleIDs.Count; i++)
		{
			GameObject row;
			if (i < m_Rows.Count)
			{
				row = m_Rows[i];
			}
			else
			{
				row = (GameObject)Instantiate(m_RowPrefab, m_RowPrefab.transform.position, m_RowPrefab.transform.rotation);
				m_Grid.AddItemToGrid(row);
				GlobalFunc.SetFont(row);
				m_Rows.Add(row);
			}
			row.SetActive(true);
			row.GetComponentInChildren<UILabel>().text = m_RoleNames[i];
			row.GetComponentInChildren<UICheckbox>().isChecked = false;
		}
		for (int i = m_RoleIDs.Count; i < m_Rows.Count; i++)
		{
			m_Rows[i].SetActive(false);
		}
		m_DragPanel.ResetPosition();
	}

	void OnClickInviteBtn()
	{
		List<uint> chosen = new List<uint>();
		for (int i = 0; i < m_RoleIDs.Count && i < m_Rows.Count; i++)
		{
			if (m_Rows[i].GetComponentInChildren<UICheckbox>().isChecked)
			{
				chosen.Add(m_RoleIDs[i]);
			}
		}
		if (chosen.Count == 0)
		{
			return;
		}
		if (m_InviteeType == InviteeType.Studio)
		{
			GameMsg_C2S_InviteStudioPlayer msg = new GameMsg_C2S_InviteStudioPlayer();
			msg.mInviteList = chosen;
			msg.mInviteType = (byte)m_InviteeType;
			MainLogic.SendMsg(msg);
		}
		else
		{
			GameMsg_C2S_InvitePlayer msg = new GameMsg_C2S_InvitePlayer();
			msg.mInviteList = chosen;
			msg.mInviteType = (byte)m_InviteeType;
			MainLogic.SendMsg(msg);
		}
		gameObject.SetActive(false);
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}
