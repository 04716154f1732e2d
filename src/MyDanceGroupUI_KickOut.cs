/*
 * Confirms removing one member. It holds the member, shows the confirmation text with the member's
 * name, and on confirm sends the kick message for that role and hides. Close only hides.
 */
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.DanceGroup;
using UnityEngine;

/// <summary>
/// Asks to confirm putting a member out of the group, and sends it.
/// </summary>
public class MyDanceGroupUI_KickOut : MonoBehaviour
{
	[SerializeField]
	private UILabel m_Content;

	private DanceGroupMember m_Member;

	public void InitKickOut(DanceGroupMember member)
	{
		m_Member = member;
		m_Content.text = SystemTips.GetTipsContent("DanceGroup_KickOutConfirm", new string[] { string.Empty, member.m_strRoleName });
	}

	void OnClickConfirmBtn()
	{
		// Without a member, confirm only hides the panel.
		if (m_Member != null)
		{
			GameMsg_C2S_KickOutDanceGroupMember msg = new GameMsg_C2S_KickOutDanceGroupMember();
			msg.m_nTargetRoleID = m_Member.m_nRoleId;
			MainLogic.SendMsg(msg);
		}
		gameObject.SetActive(false);
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}
