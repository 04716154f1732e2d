/*
 * Handles clicks in the member-management list. Picking another member's row stores that member
 * and opens the option list beside it; the view, position-change and kick handlers then act on the
 * stored member.
 */
using UnityEngine;
using PrideLor.Client.Network.DanceGroup;

public class MyDanceGroupUI_Manage_MemberControl : MonoBehaviour
{
	//<我的成员 管理>
	[SerializeField]
	MyDanceGroupUI_Control m_Control;
	[SerializeField]
	MyDanceGroupUI_KickOut m_KickOut;
	[SerializeField]
	MyDanceGroupUI_ChangePos m_ChangePos;
	[SerializeField]
	MyDanceGroupUI_Manage_MemberList m_MemberList;
	[SerializeField]
	DanceGroupHallUI_OptionList m_OptionList;

	//当前选中的成员信息
	DanceGroupMember m_SelectMemberInfo;

	//初始化成员控制
	public void InitMemberControl()
	{
		m_SelectMemberInfo = null;
		m_MemberList.InitMemberList();
		m_OptionList.HideObject();
	}

	//单击列表单元
	void OnClickMemberItem( GameObject go )
	{
		if (go != null)
		{
			MyDanceGroupUI_Manage_MemberItem memberScr = go.GetComponent<MyDanceGroupUI_Manage_MemberItem>();
			// Clicks on the local player's own row are ignored, and the current selection stays
			// unchanged.
			if (memberScr != null && memberScr.m_MemberInfo.m_nRoleId != NewPlayer.MainPlayer.RoleAttr.RoleID)
			{
				m_SelectMemberInfo = memberScr.m_MemberInfo;
				m_OptionList.ShowOptionList(memberScr.transform, OptionListType.ManageDanceGroupMember, memberScr.m_MemberInfo);
			}
		}
	}

	//查看
	void OnClickViewBtn()
	{
		// Uses the member from the last OnClickMemberItem; after InitMemberControl this is null
		// until a row is clicked.
		m_Control.RequestViewInfocard(m_SelectMemberInfo.m_nRoleId);
	}

	//职位变更
	void OnClickChangeBtn()
	{
		m_ChangePos.gameObject.SetActive(true);
		m_ChangePos.InitChangePos(m_SelectMemberInfo);
	}

	//踢出组织
	void OnClickKickBtn()
	{
		m_KickOut.gameObject.SetActive(true);
		m_KickOut.InitKickOut(m_SelectMemberInfo);
	}
}
