/*
 * Shows the local player's position title and sets one checkbox per authority type from
 * MyDanceGroupData.HasPower, refreshed each time InitMyAuthority is called.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;

public class MyDanceGroupUI_Manage_MyAuthority :MonoBehaviour
{
	//我的权限
	[SerializeField]
	UILabel m_MyPos;	//我的职位
	[SerializeField]
	UICheckboxExtern m_CbChangeInfo;	//更改组织资料开关
	[SerializeField]
	UICheckboxExtern m_CbMemberCrol;	//成员管理开关
	[SerializeField]
	UICheckboxExtern m_CbApplication;	//入组申请开关
	[SerializeField]
	UICheckboxExtern m_CbBriefing;		//要点通报开关
	[SerializeField]
	UICheckboxExtern m_CbUpgradeGroup;	//升级组织开关

	public void InitMyAuthority()
	{
		m_MyPos.text = MyDanceGroupData.GetPositionTitle(MyDanceGroupData.m_MyPosition);
		// Each box mirrors the result of HasPower for its authority type, applied without a
		// transition.
		m_CbChangeInfo.CheckedInstantly = MyDanceGroupData.HasPower(AuthorityType.Auth_ChangeInfo);
		m_CbMemberCrol.CheckedInstantly = MyDanceGroupData.HasPower(AuthorityType.Auth_MemberControl);
		m_CbApplication.CheckedInstantly = MyDanceGroupData.HasPower(AuthorityType.Auth_Application);
		m_CbBriefing.CheckedInstantly = MyDanceGroupData.HasPower(AuthorityType.Auth_Briefing);
		m_CbUpgradeGroup.CheckedInstantly = MyDanceGroupData.HasPower(AuthorityType.Auth_Upgrade);
	}
}
