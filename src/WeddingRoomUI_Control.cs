using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Wedding;

/// <summary>
/// Window of the wedding room (outdoors before the ceremony, and during it): the room's number and
/// name, leaving the room and the couple's password change (WeddingRoomUI_ChangePwd). MyWeddingRoomData holds the room; the fail answers of
/// the room's requests are told here.
/// </summary>
public class WeddingRoomUI_Control : UIWnd
{
	[SerializeField]
	UILabel m_RoomID = null;
	[SerializeField]
	UILabel m_RoomName = null;
	[SerializeField]
	UISprite m_RoomLock = null;
	[SerializeField]
	GameObject m_PasswordBtn = null;
	[SerializeField]
	WeddingRoomUI_ChangePwd m_ChangePwd = null;
	[SerializeField]
	Transform m_PhotoCaptureDock = null;

	bool m_bAskRedEnvelope = false;

	void Start()
	{
		NetObserver.AddNetMsgProcessor(5417, OnQuitRoomFail);
		NetObserver.AddNetMsgProcessor(5422, OnChangePwdFail);
		NetObserver.AddNetMsgProcessor(5425, OnSetPlayerTypeFail);
		NetObserver.AddNetMsgProcessor(5431, OnKickPlayerFail);
		NetObserver.AddNetMsgProcessor(CMD.CMD_CHANGE_WEDDING_ROOM_PWD, OnChangePwdSuc);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_GetWeddingRecordListResult, OnWeddingRecordList);
	}

	public override void OnShowWnd(WndData wndData)
	{
		PhotoCaptureControl.AttachPhotoCapture(m_PhotoCaptureDock);
		RefreshRoomInfo();
		if (m_ChangePwd != null)
		{
			m_ChangePwd.gameObject.SetActive(false);
		}
		base.OnShowWnd(wndData);
	}

	public override void OnHideWnd()
	{
		PhotoCaptureControl.DettachPhotoCapture();
		base.OnHideWnd();
	}

	/// <summary>
	/// Shows the room's number, name and lock; only the couple can change the password.
	/// </summary>
	public void RefreshRoomInfo()
	{
		if (m_RoomID != null)
		{
			m_RoomID.text = MyWeddingRoomData.m_WeddingRoomId.ToString("D3");
		}
		if (m_RoomName != null)
		{
			m_RoomName.text = MyWeddingRoomData.m_WeddingRoomName;
		}
		if (m_RoomLock != null)
		{
			m_RoomLock.gameObject.SetActive(MyWeddingRoomData.m_bHasPwd);
		}
		if (m_PasswordBtn != null)
		{
			m_PasswordBtn.SetActive(MyWeddingRoomData.IsHost);
		}
	}

	public void RequestChangePwd(string newPwd)
	{
		GameMsg_C2S_ChangeWeddingRoomPwd msg = new GameMsg_C2S_ChangeWeddingRoomPwd();
		msg.m_NewPwd = newPwd;
		MainLogic.SendMsg(msg);
	}



	#region Buttons

	void OnClickBackBtn()
	{
		TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Room_LeaveRoom"), DoLeaveRoom);
	}

	void DoLeaveRoom()
	{
		MyWeddingRoomData.RequestQuitRoom();
	}

	void OnClickPasswordBtn()
	{
		if (m_ChangePwd != null && MyWeddingRoomData.IsHost)
		{
			m_ChangePwd.gameObject.SetActive(true);
			m_ChangePwd.PrepareReset();
		}
	}

	void OnClickBagBtn()
	{
		UIMgr.ShowUISync(UIFlag.UI_ItemBag, UIID, UIID);
	}

	void OnClickMallBtn()
	{
		UIMgr.ShowUISync(UIFlag.UI_Mall, UIID, UIID);
	}

	/// <summary>
	/// Red envelopes for this room's couple: the room carries no pair id, so the couple is found
	/// among the wedding records by its room (OnWeddingRecordList).
	/// </summary>
	void OnClickRedEnvelopeBtn()
	{
		m_bAskRedEnvelope = true;
		MainLogic.SendMsg(new GameMsg_C2S_GetWeddingRecordList());
		MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetWeddingRecordListResult);
	}

	#endregion

	#region Answers

	void OnWeddingRecordList(GameMsgBase msg)
	{
		if (!m_bAskRedEnvelope)
		{
			return;
		}
		m_bAskRedEnvelope = false;
		foreach (WeddingStatusItemInfo item in ((GameMsg_S2C_GetWeddingRecordListResult)msg).m_WeddingInfoList)
		{
			if (item.m_nRoomId == MyWeddingRoomData.m_WeddingRoomId)
			{
				UIMgr.ShowUISync(UIFlag.UI_SendRedEnvelope, item.m_nPairId);
				return;
			}
		}
	}

	void OnChangePwdSuc(GameMsgBase msg)
	{
		RefreshRoomInfo();
	}

	void OnQuitRoomFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(((GameMsg_S2C_QuitWeddingRoomFail)msg).m_Error);
	}

	void OnChangePwdFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(((GameMsg_S2C_ChangeWeddingRoomPwdFail)msg).m_Error);
	}

	void OnSetPlayerTypeFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(((GameMsg_S2C_SetWeddingPlayerTypeFail)msg).m_Error);
	}

	void OnKickPlayerFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(((GameMsg_S2C_KickWeddingPlayerFail)msg).m_Error);
	}

	#endregion
}
