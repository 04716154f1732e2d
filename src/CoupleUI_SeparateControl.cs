/*
 * Asks the server to end the current relationship, as a breakup for a couple or a divorce for a
 * married pair. OnShowWnd copies the partner id, name and married flag from
 * CoupleData.m_MyCoupleInfo and shows the matching panel. OnClickConfirmBtn sends the matching
 * request and waits for the reply. The handlers registered in Start update the couple data on
 * success or show the error, and one divorce error offers the mall cart.
 */
using System.Collections.Generic;
using UnityEngine;

using PrideLor.Client.Network;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;

public class CoupleUI_SeparateControl : UIWnd
{
	[SerializeField]
	private GameObject m_Separate;
	[SerializeField]
	private GameObject m_Divorce;
	[SerializeField]
	private UILabel m_RoleName_s;
	[SerializeField]
	private UILabel m_RoleName_d;

	/// <summary>
	/// A snapshot taken in OnShowWnd; the success tips use m_RoleName after CoupleData.BeSeparate
	/// is called.
	/// </summary>
	uint m_RoleId = 0;
	bool m_HasMarried = false;
	string m_RoleName = string.Empty;

	public override void OnShowWnd(WndData wndData)
	{
		m_RoleId = CoupleData.m_MyCoupleInfo.m_CoupleRoleId;
		m_RoleName = CoupleData.m_MyCoupleInfo.m_CoupleName;
		m_HasMarried = CoupleData.m_MyCoupleInfo.m_HasMarried;
		if (m_HasMarried)
		{
			m_Separate.SetActive(false);
			m_Divorce.SetActive(true);
			m_RoleName_d.text = m_RoleName;
		}
		else
		{
			m_Separate.SetActive(true);
			m_Divorce.SetActive(false);
			m_RoleName_s.text = m_RoleName;
		}
		base.OnShowWnd(wndData);
	}

	void Start()
	{
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_RequestSeparateSuc, OnRequestSeparateSuc);
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_RequestSeparateFail, OnRequestSeparateFail);
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_RequestDivorceSuc, OnRequestDivorceSuc);
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_RequestDivorceFail, OnRequestDivorceFail);
	}

	private void OnClickViewBtn()
	{
		// Skips an empty id and the player's own role.
		if (0 != m_RoleId && m_RoleId != NewPlayer.MainPlayer.RoleAttr.RoleID)
		{
			MainLogic.RequestViewInfocard(m_RoleId);
		}
	}


	private void OnClickConfirmBtn()
	{
		if (m_HasMarried) //夫妻关系离婚
		{
			// With the NewDivorce switch on, this button sends no divorce request.
			if (!PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.GetFunctionState(FunctionSwitch.NewDivorce)) //新的离婚流程开启之前
			{
				GameMsg_C2S_RequestDivorce msg = new GameMsg_C2S_RequestDivorce
				{
					m_TargetId = m_RoleId
				};
				MainLogic.SendMsg(msg);
				MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestDivorceSuc, GameMsgType.MSG_S2C_RequestDivorceFail);
			}
		}
		else //情侣关系分手
		{
			GameMsg_C2S_RequestSeparate msg = new GameMsg_C2S_RequestSeparate
			{
				m_TargetId = m_RoleId
			};
			MainLogic.SendMsg(msg);
			// Each request waits on its own success and failure pair, matching the handlers in
			// Start.
			MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestSeparateSuc, GameMsgType.MSG_S2C_RequestSeparateFail);
		}
	}

	private void OnClickCancelBtn()
	{
		UIMgr.HideUI(UIID);
	}

	private void OnRequestSeparateSuc(GameMsgBase msg)
	{
		// The couple data is updated before the tip is shown; pressing OK closes the window.
		CoupleData.BeSeparate();
		string strContent = SystemTips.GetTipsContent("Couple_SeparateSuc", "", m_RoleName);
		TipsBoxControl.ShowOKTipsBox(strContent, OnClickCancelBtn);
	}

	private void OnRequestSeparateFail(GameMsgBase msg)
	{
		GameMsg_S2C_RequestSeparateFail smsg = (GameMsg_S2C_RequestSeparateFail)msg;
		string strContent = SystemTips.GetTipsContent(smsg.m_Error);
		TipsBoxControl.ShowOKTipsBox(strContent);
	}

	private void OnRequestDivorceSuc(GameMsgBase msg)
	{
		CoupleData.BeSeparate();
		string strContent = SystemTips.GetTipsContent("Couple_DivorceSuc", "", m_RoleName);
		TipsBoxControl.ShowOKTipsBox(strContent, OnClickCancelBtn);
	}

	private void OnRequestDivorceFail(GameMsgBase msg)
	{
		GameMsg_S2C_RequestDivorceFail smsg = (GameMsg_S2C_RequestDivorceFail)msg;
		// The tip key is built from the error type; for example, type 2 gives
		// RequestDivorceError_2.
		string strContent = SystemTips.GetTipsContent("RequestDivorceError_" + smsg.m_ErrorType.ToString());
		if (2 == smsg.m_ErrorType)
		{
			// Only type 2 offers a buy button, and the uint is handed back to OnGotoMallCart.
			TipsBoxControl.ShowYesNoTipsBox(strContent, SystemTips.GetTipsContent("All_Buy"), new TipsBoxControl.CallBKWithData(OnGotoMallCart), (uint)31019);
		}
		else
		{
			TipsBoxControl.ShowOKTipsBox(strContent);
		}
	}

	//前往道具的商店页面
	private void OnGotoMallCart(object idObj)
	{
		uint propId = (uint)idObj;
		CartControl.CartType cartType = CartControl.CartType.Couple;
		List<uint> propList = new List<uint>();
		propList.Add(propId);

		// Opens the couple cart with a list holding just that one item id.
		CartControl.CallMallCart(cartType, propList);
	}
}
