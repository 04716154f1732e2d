/*
 * Sends a couple application to the role passed in when the window opens and shows the server's
 * reply. OnShowWnd stores the target. OnClickConfirmBtn checks the divorce state in DivorceData
 * before DoSendCoupleApply sends the request. The success and failure handlers registered in Start
 * show the result, and some failures lead on to the mall cart.
 */
using System.Collections.Generic;
using UnityEngine;

using PrideLor.Client.Network;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;

public class CoupleUI_ApplyControl : UIWnd
{
	[SerializeField]
	private UILabel m_RoleName;

	/// <summary>
	/// Set only by OnShowWnd. The view, confirm and send steps read it, and confirm and send assume
	/// it is not null.
	/// </summary>
	private CoupleApplyData m_TargetRole = null;

	public override void OnShowWnd(WndData wndData)
	{
		if (null != wndData && null != wndData.ExData)
		{
			// Without ExData, the previous target and label stay as they were.
			m_TargetRole = (CoupleApplyData)wndData.ExData;
			m_RoleName.text = m_TargetRole.m_RoleName;
		}
		base.OnShowWnd(wndData);
	}

	void Start()
	{
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_SendCoupleApplySuc, OnSendApplySuc);
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_SendCoupleApplyFail, OnSendApplyFail);
	}

	//点击查看伴侣的详情
	private void OnClickViewBtn()
	{
		// Skips an empty id and the player's own role.
		if (null != m_TargetRole && 0 != m_TargetRole.m_RoleId && m_TargetRole.m_RoleId != NewPlayer.MainPlayer.RoleAttr.RoleID)
		{
			MainLogic.RequestViewInfocard(m_TargetRole.m_RoleId);
		}
	}

	private void OnClickConfirmBtn()
	{
		if (1 == DivorceData.m_DivorceState) //当前处于离婚冷静期内
		{
			// For the same former partner, only an OK box that closes the window is shown, and no
			// application is sent.
			if (DivorceData.m_ExRoleId == m_TargetRole.m_RoleId) //冷静期内和同一个对象结为情侣，提示 是否取消离婚
			{
				string strContent = SystemTips.GetTipsContent("Divorce_ApplySameCouple", "", m_TargetRole.m_RoleName);
				TipsBoxControl.ShowOKTipsBox(strContent, OnClickCancelBtn);
			}
			else //和别的对象结为情侣，提示 是否取消离婚状态，开始新的情侣关系
			{
				string strContent = SystemTips.GetTipsContent("Divorce_ApplyNewCouple", "", m_TargetRole.m_RoleName, DivorceData.m_ExName);
				// Only the yes answer sends the application; the null callback means the no answer
				// does nothing.
				TipsBoxControl.ShowYesNoTipsBox(strContent, DoSendCoupleApply, null);
			}
		}
		else
		{
			DoSendCoupleApply();
		}
	}

	private void DoSendCoupleApply()
	{
		GameMsg_C2S_SendCoupleApply msg = new GameMsg_C2S_SendCoupleApply
		{
			m_TargetId = m_TargetRole.m_RoleId
		};
		MainLogic.SendMsg(msg);
		// Waits for either reply; the matching handlers were registered in Start.
		MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_SendCoupleApplySuc, GameMsgType.MSG_S2C_SendCoupleApplyFail);
	}

	private void OnClickCancelBtn()
	{
		UIMgr.HideUI(UIID);
	}

	//表白成功
	private void OnSendApplySuc(GameMsgBase msg)
	{
		//提示表白成功
		string strContent = SystemTips.GetTipsContent("Couple_ApplySuc");
		TipsBoxControl.ShowOKTipsBox(strContent, OnClickCancelBtn);
	}

	//表白失败
	private void OnSendApplyFail(GameMsgBase msg)
	{
		GameMsg_S2C_SendCoupleApplyFail smsg = (GameMsg_S2C_SendCoupleApplyFail)msg;
		string strContent = string.Empty;
		if (5 == smsg.m_ErrorType)
		{
			strContent = SystemTips.GetTipsContent(smsg.m_Error);
			// Error type 5 offers a buy button, and the uint given here comes back as idObj in
			// OnGotoMallCart.
			TipsBoxControl.ShowYesNoTipsBox(strContent, SystemTips.GetTipsContent("All_Buy"), new TipsBoxControl.CallBKWithData(OnGotoMallCart), (uint)31017);
		}
		else if (3 == smsg.m_ErrorType || 8 == smsg.m_ErrorType)
		{
			// Types 3 and 8 fill the tip with the system's minimum couple level.
			strContent = SystemTips.GetTipsContent(smsg.m_Error, "", PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.m_MinLevForCouple.ToString());
			TipsBoxControl.ShowOKTipsBox(strContent);
		}
		else
		{
			strContent = SystemTips.GetTipsContent(smsg.m_Error);
			TipsBoxControl.ShowOKTipsBox(strContent);
		}
	}

	//前往道具的商店页面
	private void OnGotoMallCart(object idObj)
	{
		// The unboxing needs the data to be a boxed uint, as passed in OnSendApplyFail.
		uint propId = (uint)idObj;
		CartControl.CartType cartType = CartControl.CartType.Couple;
		List<uint> propList = new List<uint>();
		propList.Add(propId);

		CartControl.CallMallCart(cartType, propList);
	}
}
