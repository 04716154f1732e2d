/*
 * Runs the divorce window and handles its server replies. OnShowWnd starts the divorce music. It
 * then uses the boxed bool in ExData and DivorceData.m_DivorceState to choose between the
 * fingerprint pad and the action info panel, and it sets m_CoupleId. That id is later the target
 * of the divorce request, the wish list request and the gift panel. Button handlers send client
 * messages and start MsgWaitControl waits on the matching replies. The handlers registered in
 * Start answer those replies by switching panels or showing tips keyed by error type. The
 * fingerprint pad calls RequestDivorce or AgreeDivorce back once the user confirms.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Network.Divorce;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;

public class DivorceUI_Control : UIWnd
{
	[SerializeField] private DivorceUI_Fingerprint m_Fingerprint;
	[SerializeField] private DivorceUI_ActionInfo m_ActionInfo;
	[SerializeField] private DivorceUI_DetailInfo m_DetailInfo;
	[SerializeField] private DivorceUI_GiftInfo m_GiftInfo;
	[SerializeField] private DivorceUI_GiftSend m_GiftSend;
	[SerializeField] private DivorceUI_Music m_Music;
	[SerializeField] private GameObject m_Envelope;
	[SerializeField] private GameObject m_DivorceHelp;
	[SerializeField] private UILabel m_DivorceRule;
	[SerializeField] private UIInput m_DivorceChatInput;
	
	/// <summary>
	/// Target role id for requests and gifts, set only in OnShowWnd. If the couple info is null it
	/// keeps whatever value it already had, which is 0 on the first show.
	/// </summary>
	private uint m_CoupleId = 0;
    	
	/// <summary>
	/// ExData must be a boxed bool, because the cast throws otherwise. With a null wndData or
	/// ExData, all panel setup is skipped and only the base show runs, so panels keep their
	/// previous state.
	/// </summary>
	public override void OnShowWnd(WndData wndData)
	{
		if(wndData != null && wndData.ExData != null)
		{
			//开始播放背景音乐，停止已有的背景音乐
			DivorceUI_Notice.DivorceDisNotice();
			// The existing background music is stopped before the divorce track starts, so the two
			// don't overlap. OnHideWnd reverses both steps in the other order.
			MediaPlayerControl.StopMusic();
			m_Music.PlayDivorceMusic();
			
			//隐藏详情、赠礼、发礼等特殊区域
			m_DetailInfo.gameObject.SetActive(false);
			m_GiftInfo.gameObject.SetActive(false);
			m_GiftSend.gameObject.SetActive(false);
			
			//判断是自己主动请求离婚还是别人请求离婚
			bool isSelfRequest = (bool)wndData.ExData;
			// A self request, and a received request with state 0, both open the fingerprint pad.
			// Only a received request in any other state shows the action info, targeting
			// DivorceData.m_ExRoleId instead of the couple info.
			if(isSelfRequest)
			{
				if(CoupleData.m_MyCoupleInfo != null)
					m_CoupleId = CoupleData.m_MyCoupleInfo.m_CoupleRoleId;
				
				m_ActionInfo.gameObject.SetActive(false);
			    m_Fingerprint.gameObject.SetActive(true);

				m_Fingerprint.InitFingerprint();
			}
			else
			{
				if(DivorceData.m_DivorceState == 0)//离婚状态未签名
				{
					if(CoupleData.m_MyCoupleInfo != null)
						m_CoupleId = CoupleData.m_MyCoupleInfo.m_CoupleRoleId;
					
					m_ActionInfo.gameObject.SetActive(false);
				    m_Fingerprint.gameObject.SetActive(true);

					m_Fingerprint.InitFingerprint();
				}
				else
				{
					m_CoupleId = DivorceData.m_ExRoleId;
					
				    m_Fingerprint.gameObject.SetActive(false);
					m_ActionInfo.gameObject.SetActive(true);
					
					m_ActionInfo.InitActionInfo();
				}
			}
			
			//显示离婚流程说明
			m_DivorceRule.text = DivorceData.m_DivorceRule;
			
			//信封界面初始化
			m_DivorceHelp.SetActive(false);
			// The help is hidden and the envelope shown on every show, so a reopened window always
			// starts from the closed envelope.
			m_Envelope.SetActive(true);
		}
		
		base.OnShowWnd(wndData);
	}
	
	public override void OnHideWnd()
	{
		DivorceUI_Notice.DivorceDisNotice();
		
		//播放被停止的背景音乐
		MediaPlayerControl.StartMusic();
		//停止离婚音乐
		m_Music.StopDivorceMusic();
		
		base.OnHideWnd();
	}
	
	/// <summary>
	/// Handlers are registered once here in Start, not on each show. Each one reacts to a server
	/// reply by toggling panels or showing a tip.
	/// </summary>
	void Start()
	{
		//添加消息监听
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestDivorceSuc, OnRequestDivorceSuc);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestDivorceFail, OnRequestDivorceFail);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestCancelDivorceSuc, OnRequestCancelDivorceSuc);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestCancelDivorceFail, OnRequestCancelDivorceFail);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestCompulsoryDivorceFail, OnRequestCompulsoryDivorceFail);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_AgreeDivorceSuc, OnAgreeDivorceSuc);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_AgreeDivorceFail, OnAgreeDivorceFail);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_DivorceChatSuc, OnDivorceChatSuc);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_DivorceChatFail, OnDivorceChatFail);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestCoupleWishRes, OnGetCoupleWishList);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_MallSomeGoodsResult, OnGetSomeGoodsResult);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_DivorceSendGiftSuc, OnDivorceSendGiftSuc);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_DivorceSendGiftFail, OnDivorceSendGiftFail);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_ReciveDivorceAction, OnReciveDivorceAction);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_EnterDivorceAnimationFail, OnEnterDivorceAnimationFail);
	}
	
	//发送离婚请求
	public void RequestDivorce()
	{
		// Sends the request targeting m_CoupleId and waits on either the success reply or the fail
		// reply. The fingerprint pad calls this after the Yes of its confirmation.
		GameMsg_C2S_RequestDivorce msg = new GameMsg_C2S_RequestDivorce();
		msg.m_TargetId = m_CoupleId;
		MainLogic.SendMsg(msg);
		
		MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestDivorceSuc, GameMsgType.MSG_S2C_RequestDivorceFail);
	}
	
	//同意离婚
	public void AgreeDivorce()
	{
		// Unlike RequestDivorce, the agree message sets no target id.
		GameMsg_C2S_AgreeDivorce msg = new GameMsg_C2S_AgreeDivorce();
		MainLogic.SendMsg(msg);
		
		MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_AgreeDivorceSuc, GameMsgType.MSG_S2C_AgreeDivorceFail);
	}

	#region 收消息
	//请求离婚成功
	private void OnRequestDivorceSuc(GameMsgBase msg)
	{
		// On success the signed pad gives way to the action info panel.
		m_Fingerprint.gameObject.SetActive(false);
		m_ActionInfo.gameObject.SetActive(true);
		
		m_ActionInfo.InitActionInfo();
	}
		
	//请求离婚失败
	private void OnRequestDivorceFail(GameMsgBase msg)
	{
		GameMsg_S2C_RequestDivorceFail rec = msg as GameMsg_S2C_RequestDivorceFail;
		
		string strTips = string.Empty;
		// Error type 4 gets a Yes/No box whose Buy button opens the mall cart for m_DivorceItemID.
		// If ItemDataMgr doesn't know that item, the text falls back to
		// Divorce_RequestDivorceError_4. Any other type, for example 2, builds
		// Divorce_RequestDivorceError_2 and gets an OK box instead.
		if(rec.m_ErrorType == 4)
		{
			CItemInfo oItemInfo = ItemDataMgr.GetByID(DivorceData.m_DivorceItemID);
			if(oItemInfo != null)
				strTips = SystemTips.GetTipsContent("Divorce_RequestDivorceNoItem", string.Empty, oItemInfo.m_strName);//"道具不足，消耗{0}张，道具名称：{1}";
			else
				strTips = SystemTips.GetTipsContent("Divorce_RequestDivorceError_" + rec.m_ErrorType);
			
			TipsBoxControl.ShowYesNoTipsBox(strTips, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, DivorceData.m_DivorceItemID, null, null);
		}
		else
		{
			strTips = SystemTips.GetTipsContent("Divorce_RequestDivorceError_" + rec.m_ErrorType);
		    TipsBoxControl.ShowOKTipsBox(strTips);
		}
		
		// The pad is reset in every failure case, so the user can press it again.
		m_Fingerprint.InitFingerprint();
	}
		
	//取消离婚成功
	private void OnRequestCancelDivorceSuc(GameMsgBase msg)
	{
		// Refreshes only an open detail panel. A hidden one is rebuilt when OnClickOpenBtn shows
		// it.
		if(m_DetailInfo.gameObject.activeSelf)
		    m_DetailInfo.InitDetailInfo();
	}
		
	//取消离婚失败
	private void OnRequestCancelDivorceFail(GameMsgBase msg)
	{
		GameMsg_S2C_RequestCancelDivorceFail rec = msg as GameMsg_S2C_RequestCancelDivorceFail;
		
		string strTips = SystemTips.GetTipsContent("Divorce_CancelDivorceError_" + rec.m_ErrorType);
		TipsBoxControl.ShowOKTipsBox(strTips);
	}
	
	//强制离婚失败
	private void OnRequestCompulsoryDivorceFail(GameMsgBase msg)
	{
		GameMsg_S2C_RequestCompulsoryDivorceFail rec = msg as GameMsg_S2C_RequestCompulsoryDivorceFail;
		
		string strTips = string.Empty;
		// Follows the same pattern as the request failure, but keys on error type 5 and
		// m_CompulsoryItemID. There is no pad reset, because this flow starts from the detail
		// panel's button.
		if(rec.m_ErrorType == 5)
		{
			CItemInfo oItemInfo = ItemDataMgr.GetByID(DivorceData.m_CompulsoryItemID);
			if(oItemInfo != null)
				strTips = SystemTips.GetTipsContent("Divorce_CompulsoryDivorceNoItem", string.Empty, oItemInfo.m_strName);//"道具不足，消耗{0}张，道具名称：{1}";
			else
				strTips = SystemTips.GetTipsContent("Divorce_CompulsoryDivorceError_" + rec.m_ErrorType);
			
			TipsBoxControl.ShowYesNoTipsBox(strTips, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, DivorceData.m_CompulsoryItemID, null, null);
		}
		else
		{
			strTips = SystemTips.GetTipsContent("Divorce_CompulsoryDivorceError_" + rec.m_ErrorType);
		    TipsBoxControl.ShowOKTipsBox(strTips);
		}
	}
	
	//同意离婚成功
	private void OnAgreeDivorceSuc(GameMsgBase msg)
	{
		if(m_DetailInfo.gameObject.activeSelf)
		    m_DetailInfo.InitDetailInfo();
	}
		
	//同意离婚失败
	private void OnAgreeDivorceFail(GameMsgBase msg)
	{
		GameMsg_S2C_AgreeDivorceFail rec = msg as GameMsg_S2C_AgreeDivorceFail;
		
		string strTips = SystemTips.GetTipsContent("Divorce_AgreeDivorceError_" + rec.m_ErrorType);
		TipsBoxControl.ShowOKTipsBox(strTips);
		
		// The refresh runs after the tip, so the signature display is rebuilt from the current
		// DivorceData.
		if(m_DetailInfo.gameObject.activeSelf)
		    m_DetailInfo.InitDetailInfo();
	}
	
	//发送聊天成功
	private void OnDivorceChatSuc(GameMsgBase msg)
	{
		m_DivorceChatInput.text = string.Empty;
	}
		
	//发送聊天失败
	private void OnDivorceChatFail(GameMsgBase msg)
	{
		GameMsg_S2C_DivorceChatFail rec = msg as GameMsg_S2C_DivorceChatFail;
		
		string strTips = SystemTips.GetTipsContent("Divorce_ChatError_" + rec.m_ErrorType);
		TipsBoxControl.ShowOKTipsBox(strTips);
	}
	
	//获得结婚心愿列表
	private void OnGetCoupleWishList(GameMsgBase msg)
	{
		GameMsg_S2C_RequestCoupleWishRes receive = msg as GameMsg_S2C_RequestCoupleWishRes;
		
		// The gift panel appears only when this reply arrives for the request sent by
		// OnClickGiftBtn.
		m_GiftInfo.gameObject.SetActive(true);
		m_GiftInfo.InitGiftInfo(receive.m_WishList);
	}
	
	//接收批量请求商品信息返回消息 MSG_S2C_MallSomeGoodsResult
	private void OnGetSomeGoodsResult(GameMsgBase msg)
	{
		MallGood mallGood = null;
		XQHashtable mallGoodList = null;
		
		GameMsg_S2C_MallSomeGoodsResult m_msgData = msg as GameMsg_S2C_MallSomeGoodsResult;
		if (m_msgData != null)
		{
			// The loop only takes the first entry that the enumeration yields. The first good and
			// the first per-type list are both required before the send panel opens, so an empty
			// map or a null type map shows nothing.
			foreach (uint xKey in m_msgData.aGoodMap.Keys)
			{
				mallGood = (MallGood)m_msgData.aGoodMap[xKey];
				break;
			}
			
			uint oreID = 0;
			XQHashtable goodsTypeMap = MallUtil.CreateTypeGoodMap(m_msgData.aGoodMap, ref oreID);
			if(goodsTypeMap != null)
			{
				foreach (uint xKey in goodsTypeMap.Keys)
				{
					mallGoodList = (XQHashtable)goodsTypeMap[xKey];
					break;
				}
			}
			
			if(mallGood != null && mallGoodList != null)
			{
				m_GiftSend.gameObject.SetActive(true);
			    m_GiftSend.InitInfo(m_CoupleId, mallGood, mallGoodList);
			}
		}
	}
	
	//礼物发送成功
	private void OnDivorceSendGiftSuc(GameMsgBase msg)
	{
		// Both gift panels close together on success. On failure they stay open, so the user can
		// try again.
		m_GiftInfo.gameObject.SetActive(false);
		m_GiftSend.gameObject.SetActive(false);
	}
	
	//礼物发送失败
	private void OnDivorceSendGiftFail(GameMsgBase msg)
	{
		GameMsg_S2C_DivorceSendGiftFail rec = msg as GameMsg_S2C_DivorceSendGiftFail;
		
		string strTips = SystemTips.GetTipsContent("Divorce_GiftError_" + rec.m_ErrorType);
		TipsBoxControl.ShowOKTipsBox(strTips);
	}
	
	//接收到离婚行为
	private void OnReciveDivorceAction(GameMsgBase msg)
	{
		GameMsg_S2C_ReciveDivorceAction rec = msg as GameMsg_S2C_ReciveDivorceAction;
		
		// Action types 6 and 7 only reload the chat list of an open detail panel. Every other type
		// re-inits whichever of the action and detail panels is active.
		if(rec.m_ActInfo.m_ActionType == 6 ||
			rec.m_ActInfo.m_ActionType == 7)
		{
			if(m_DetailInfo.gameObject.activeSelf)
			    m_DetailInfo.RefreshChatInfo();
		}
		else
		{
			if(m_ActionInfo.gameObject.activeSelf)
				m_ActionInfo.InitActionInfo();
		    
			if(m_DetailInfo.gameObject.activeSelf)
			    m_DetailInfo.InitDetailInfo();
		}
	}
	
	//请求播放离婚动画失败
	private void OnEnterDivorceAnimationFail(GameMsgBase msg)
	{
		GameMsg_S2C_EnterDivorceAnimationFail rec = msg as GameMsg_S2C_EnterDivorceAnimationFail;
		
		string strTips = SystemTips.GetTipsContent("Divorce_AnimationError_" + rec.m_ErrorType);
		TipsBoxControl.ShowOKTipsBox(strTips);
	}
	#endregion
	
	//跳转到商城的指定页面
	private void OnGotoMallCart(object idObj)
	{
		// idObj is unboxed as uint, so the value handed over with this callback in the fail
		// handlers must be a boxed uint. The id goes into a one-item list for the cart opened with
		// cart type 4.
		uint idKey = (uint)idObj; 
		int cartType = 4;
		List<uint> oList = new List<uint>();
        oList.Add(idKey);
        CartControl.CallMallCart((CartControl.CartType)cartType, oList);
	}
	
	//返回按钮
	void OnClickReturnBtn()
	{
		UIMgr.HideUI(UIID);
	}
	
	//离婚协议说明按钮
	void OnClickHelpBtn()
	{
		m_DivorceHelp.SetActive(true);
	}
	
	//关闭离婚协议说明按钮
	void OnClickCloseHelpBtn()
	{
		m_DivorceHelp.SetActive(false);
	}
	
	//打开信封按钮
	void OnClickOpenBtn()
	{
		// Opening the envelope swaps the action panel for the detail panel. OnClickCloseDetailBtn
		// undoes this and re-inits the action panel.
		m_Envelope.SetActive(false);
		m_ActionInfo.gameObject.SetActive(false);
		m_DetailInfo.gameObject.SetActive(true);
		
		m_DetailInfo.InitDetailInfo();
	}
	
	//关闭离婚详情按钮
	void OnClickCloseDetailBtn()
	{
		m_Envelope.SetActive(true);
		m_DetailInfo.gameObject.SetActive(false);
		m_ActionInfo.gameObject.SetActive(true);
		
		m_ActionInfo.InitActionInfo();
	}
	
	//获取情侣的婚礼心愿
	void OnClickGiftBtn()
	{
		// Requests the partner's wish list for m_CoupleId. The reply is handled by
		// OnGetCoupleWishList.
		GameMsg_C2S_RequestCoupleWish oMsg = new GameMsg_C2S_RequestCoupleWish();
		oMsg.m_TargetId = m_CoupleId;
		MainLogic.SendMsg(oMsg);
		
		MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestCoupleWishRes);
	}
	
	//发送聊天信息
	void OnClickSendChatBtn()
	{
		// Empty text sends nothing. The field is cleared right after sending and again by
		// OnDivorceChatSuc.
		if(!string.IsNullOrEmpty(m_DivorceChatInput.text))
		{
			GameMsg_C2S_DivorceChat msg = new GameMsg_C2S_DivorceChat();
			msg.m_ChatContent = m_DivorceChatInput.text;
			MainLogic.SendMsg(msg);
			
			m_DivorceChatInput.text = string.Empty;
		}
	}
	
	//播放离婚按钮
	void OnClickPlayBtn()
	{
		// The checks run in order: room, then amusement, then wedding room. The first non-zero id
		// shows its tip, and the animation is requested only when all three are 0.
		if(RoomData.RoomID != 0)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Divorce_InRoom"));
		}
		else if(AmusementData.m_RoomId != 0)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Divorce_InAmuse"));
		}
		else if(MyWeddingRoomData.m_WeddingRoomId != 0)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Divorce_InWedding"));
		}
		else
		{
		    GameMsg_C2S_RequestEnterDivorceAnimation msg = new GameMsg_C2S_RequestEnterDivorceAnimation();
		    MainLogic.SendMsg(msg);
			
			MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_EnterDivorceAnimationSuc, GameMsgType.MSG_S2C_EnterDivorceAnimationFail);
		}
	}
	
	//再续前缘按钮
	void OnClickRemarryBtn()
	{
		// m_RemarryRate is formatted into the confirmation text. Yes calls DoRemarry, which sends
		// a cancel-divorce request.
		string strTips = SystemTips.GetTipsContent("Divorce_Remarry", string.Empty, DivorceData.m_RemarryRate.ToString());
	    TipsBoxControl.ShowYesNoTipsBox(strTips, DoRemarry);
	}
	
	//取消离婚
	void DoRemarry()
	{
		GameMsg_C2S_RequestCancelDivorce msg = new GameMsg_C2S_RequestCancelDivorce();
		MainLogic.SendMsg(msg);
		
		MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestCancelDivorceSuc, GameMsgType.MSG_S2C_RequestCancelDivorceFail);
	}
	
	//破镜重圆按钮
	void OnClickDestroyBtn()
	{
		string strTips = string.Empty;
		// The tip names the compulsory item when ItemDataMgr knows it. Yes calls DoDestroy, which
		// sends the compulsory divorce request.
		CItemInfo oItemInfo = ItemDataMgr.GetByID(DivorceData.m_CompulsoryItemID);
		if(oItemInfo != null)
			strTips = SystemTips.GetTipsContent("Divorce_CompulsoryDivorce_1", string.Empty, oItemInfo.m_strName);//"你们任何一方的道具：破镜重圆神器不得少于{0}张时，破镜才可重圆,道具名称：{1}";
		else
			strTips = SystemTips.GetTipsContent("Divorce_CompulsoryDivorce_2");//"你们任何一方的道具：破镜重圆神器不得少于1张时，破镜才可重圆";
	    TipsBoxControl.ShowYesNoTipsBox(strTips, DoDestroy);
	}
	
	//强制离婚
	void DoDestroy()
	{
		GameMsg_C2S_RequestCompulsoryDivorce msg = new GameMsg_C2S_RequestCompulsoryDivorce();
		MainLogic.SendMsg(msg);
		
		MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestCompulsoryDivorceSuc, GameMsgType.MSG_S2C_RequestCompulsoryDivorceFail);
	}
}
