/*
 * Handles clicks in the plain member list. For another member's row, it copies the member into a
 * FriendInfo, hands it to the friend option list, and shows options chosen by friendship state.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.Friend;

public class MyDanceGroupUI_Member :MonoBehaviour
{
	//<我的成员>
	[SerializeField]
	MyDanceGroupUI_MemberList m_MemberList;
	[SerializeField]
	FriendUI_OptionList m_OptionList;

	//初始化
	public void InitMemberList()
	{
		m_MemberList.InitMemberList();
		m_OptionList.HideObject();
	}

	void OnClickMemberItem( GameObject go )
	{
		if (go != null)
		{
			MyDanceGroupUI_MemberItem memberScr = go.GetComponent<MyDanceGroupUI_MemberItem>();
			if (memberScr != null && memberScr.m_MemberInfo.m_nRoleId != NewPlayer.MainPlayer.RoleAttr.RoleID)
			{
				FriendInfo info = new FriendInfo();
				info.m_nRoleID = memberScr.m_MemberInfo.m_nRoleId;
				info.m_strRoleName = memberScr.m_MemberInfo.m_strRoleName;
				info.m_nSex = memberScr.m_MemberInfo.m_nSex;
				info.m_bIsVIP = memberScr.m_MemberInfo.m_bIsVIP;
				info.m_nVIPLevel = memberScr.m_MemberInfo.m_nVIPLevel;
				
				m_OptionList.m_CurSelFriend = info;

				// Friends get Scan, Private and Forbid, blacklisted members get Scan and Add, and
				// others get all four. The friend check runs first, so a role in both lists gets
				// the friend options.
				if (FriendData.IsInFriendList(memberScr.m_MemberInfo.m_nRoleId))
				{
					m_OptionList.Show(new OptionType[]{OptionType.Scan, OptionType.Private, OptionType.Forbid}, memberScr.transform);
				}
				else if (FriendData.IsInBlackList(memberScr.m_MemberInfo.m_nRoleId))
				{
					m_OptionList.Show(new OptionType[]{OptionType.Scan, OptionType.Add}, memberScr.transform);
				}
				else
				{
					m_OptionList.Show(new OptionType[]{OptionType.Scan, OptionType.Private, OptionType.Add, OptionType.Forbid}, memberScr.transform);
				}
			}
		}
	}
}
