using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

/// <summary>
/// An invitation into a dance room, opened from the message box with its InviteeData: who invites and the
/// room's mode. Accept comes into the room (the server answers with the room, or InviteeFail); Refuse tells
/// the inviter's room no.
/// </summary>
public class RoomUI_Invitee : UIWnd
{
	[SerializeField]
	private UILabel m_InviterName = null;
	[SerializeField]
	private UILabel m_SongMode = null;

	private InviteeData m_Invitee = null;

	public override void OnShowWnd(WndData wndData)
	{
		m_Invitee = wndData != null ? wndData.ExData as InviteeData : null;
		if (m_Invitee != null)
		{
			m_InviterName.text = m_Invitee.InviterName;
			m_SongMode.text = SystemTips.GetTipsContent("SongMode_" + m_Invitee.SongMode.ToString());
		}
		base.OnShowWnd(wndData);
	}

	void OnClickAcceptBtn()
	{
		Respond(true);
	}

	void OnClickRefuseBtn()
	{
		Respond(false);
	}

	private void Respond(bool bAccept)
	{
		if (m_Invitee != null)
		{
			GameMsg_C2S_InviteeResponse response = new GameMsg_C2S_InviteeResponse();
			response.m_bAccept = bAccept;
			response.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
			response.m_nRoomID = m_Invitee.RoomID;
			MainLogic.SendMsg(response);
			m_Invitee = null;
		}
		UIMgr.HideUI(UIID);
	}
}
