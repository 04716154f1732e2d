/*
 * Holds one member and a chosen position, starting at the member's current one. The position
 * buttons change only the choice. Confirm sends a title change only when the choice differs, and
 * then hides the panel.
 */
using PrideLor.Client.Network.DanceGroup;
using UnityEngine;

/// <summary>
/// Changes a member's position: shows the member and sends the chosen position.
/// </summary>
public class MyDanceGroupUI_ChangePos : MonoBehaviour
{
	[SerializeField]
	private UILabel m_MemberName;
	[SerializeField]
	private UILabel m_CurPos;

	private DanceGroupMember m_Member;
	private PositionLev m_SelectPos = PositionLev.JuniorMem;

	public void InitChangePos(DanceGroupMember member)
	{
		m_Member = member;
		// Because the choice starts at the current position, confirming without picking sends
		// nothing.
		m_SelectPos = (PositionLev)member.m_nPosition;
		m_MemberName.text = member.m_strRoleName;
		m_CurPos.text = MyDanceGroupData.GetPositionTitle(member.m_nPosition);
	}

	void OnClickJuniorMem() { m_SelectPos = PositionLev.JuniorMem; }
	void OnClickSeniorMem() { m_SelectPos = PositionLev.SeniorMem; }
	void OnClickOperater() { m_SelectPos = PositionLev.Operater; }
	void OnClickViceLeader() { m_SelectPos = PositionLev.ViceLeader; }

	void OnClickConfirmBtn()
	{
		// The chosen enum is cast to byte to compare it with the member's stored position. Without
		// a member, nothing is sent.
		if (m_Member != null && (byte)m_SelectPos != m_Member.m_nPosition)
		{
			GameMsg_C2S_ChangeDanceGroupTitle msg = new GameMsg_C2S_ChangeDanceGroupTitle();
			msg.m_nTargetRoleID = m_Member.m_nRoleId;
			// The new title goes out as the enum's value widened to uint.
			msg.m_nNewTitle = (uint)m_SelectPos;
			MainLogic.SendMsg(msg);
		}
		gameObject.SetActive(false);
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}
