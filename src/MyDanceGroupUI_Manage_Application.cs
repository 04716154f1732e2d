/*
 * Keeps the items the grid has shown and the role ids the player has marked. Marks survive the
 * grid reusing items because each item's state is set from m_MarkedRoles when it is added. Allow
 * or refuse sends every marked id in one message and clears the marks; OnReplyApplyResult rebuilds
 * the page afterwards.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.DanceGroup;
using UnityEngine;

/// <summary>
/// Applications to join the group: the rows of MyDanceGroupData.m_ApplyMemberList, which can be
/// marked and then allowed or refused together.
/// </summary>
public class MyDanceGroupUI_Manage_Application : MonoBehaviour
{
	[SerializeField]
	private DanceApplyGrid m_ApplyGrid;

	private List<MyDanceGroupUI_Manage_ApplyItem> m_Items = new List<MyDanceGroupUI_Manage_ApplyItem>();
	private List<uint> m_MarkedRoles = new List<uint>();

	public void InitApplication()
	{
		m_Items.Clear();
		m_MarkedRoles.Clear();
		// Marks are cleared on each init, so a reopened page starts with nothing marked.
		m_ApplyGrid.ShowGrid(1);
	}

	public void AddApplyItem(MyDanceGroupUI_Manage_ApplyItem item)
	{
		if (!m_Items.Contains(item))
		{
			m_Items.Add(item);
		}
		// An item added again by the grid is restyled from the marks instead of keeping its old
		// state.
		item.SetItemState(m_MarkedRoles.Contains(item.RoleID));
	}

	public void SetItemMark(uint roleId, bool isMarking)
	{
		// A role is listed once however often it is marked. Unmarking a role that is not listed
		// does nothing.
		if (isMarking && !m_MarkedRoles.Contains(roleId))
		{
			m_MarkedRoles.Add(roleId);
		}
		else if (!isMarking)
		{
			m_MarkedRoles.Remove(roleId);
		}
	}

	void OnClickAllowBtn()
	{
		ReplyMarked(true);
	}

	void OnClickRefuseBtn()
	{
		ReplyMarked(false);
	}

	private void ReplyMarked(bool allow)
	{
		if (m_MarkedRoles.Count == 0)
		{
			// With nothing marked, no message is sent.
			return;
		}
		GameMsg_C2S_ReplyRequestListEnterDanceGroup msg = new GameMsg_C2S_ReplyRequestListEnterDanceGroup();
		// Copied, so clearing the marks below leaves the sent list intact.
		msg.m_nRoleIDList = new List<uint>(m_MarkedRoles);
		msg.m_bAllow = allow;
		MainLogic.SendMsg(msg);
		m_MarkedRoles.Clear();
	}
}
