/*
 * Drives the wedding hall window. It shows or disables the create and review buttons according to
 * the player's couple state, and pages through the blessing rank list. It also loads the wedding
 * record list and shows server results as tip boxes. Start registers every network handler. Each
 * request method sends a message, and the matching response handler fills a child list or opens a
 * box. A couple-info reply opens the bless card window with the received card info.
 */
using PrideLor.Client.Network;
using PrideLor.Client.Network.Wedding;

using System.Collections.Generic;
using UnityEngine;

public class WeddingHallUI_Control : UIWnd {

	[SerializeField] private UIImageButton m_CreateRoom = null;
	[SerializeField] private UIImageButton m_ReviewWedding = null;
	[SerializeField] private WeddingHallUI_RankingList m_RankingList = null;
	[SerializeField] private WeddingHallUI_WeddingStatusList m_WeddingStatusList = null;
	[SerializeField] private WeddingHallUI_Wedding m_WeddingUI = null;
	[SerializeField] private WeddingHallUI_Create m_RoomCreateUI = null;
    [SerializeField] private UILabel m_PageLabel = null;
	
	private WeddingHallUI_RankingUnit m_RankUnit = null;
	/// <summary>
	/// The page count is passed to the rank list only the first time it is initialized.
	/// </summary>
	private int m_PageCount = 2;

	/// <summary>
	/// Wedding records keyed by pair id. The table is rebuilt on each record-list reply and emptied
	/// when the window hides.
	/// </summary>
	private Dictionary<uint, WeddingStatusItemInfo> m_dicWeddingRecord = new Dictionary<uint, WeddingStatusItemInfo>();

	public override void OnShowWnd(WndData wndData) {
		m_RoomCreateUI.gameObject.SetActive(false);
		m_WeddingUI.gameObject.SetActive(false);
		SetBtn();
		RefreshRank();
		base.OnShowWnd(wndData);
	}
	
	public override void OnHideWnd() {
		m_dicWeddingRecord.Clear();
		base.OnHideWnd();
	}

	void Start() {
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestDissolveCoupleResult, OnRefreshCoupleState);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestReleaseCoupleResult, OnRefreshCoupleState);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_UpdateCoupleStateResult, OnRefreshCoupleState);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_MarriageResult, OnRefreshCoupleState);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_DivorceResult, OnRefreshCoupleState);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestReBondCoupleResult, OnRefreshCoupleState);

		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_RequestCreateWeddingRoomFail, OnCreateFail); 
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_GetBlessingRankListResult, OnBlessingRankListResponse);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_GetWeddingRecordListResult, OnWeddingRecordListResponse);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_GetCoupleInfoResult, OnGetCoupleInfoResponse);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_GetBlessingValueResult, OnGetBlessingValueResponse);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_BlessingError, OnBlessingError);
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_Blessing, OnBlessingPairSuc);
	}

	void OnRefreshCoupleState(GameMsgBase msg) {
		SetBtn();
	}

	/// <summary>
	/// There are three states. A married couple sees only the review button. An unmarried couple
	/// sees an enabled create button. A player with no couple sees the create button, but it is
	/// disabled.
	/// </summary>
	void SetBtn() {
		if(CoupleData.m_HasCouple) {
			if(CoupleData.m_MyCoupleInfo.m_HasMarried) {
				m_CreateRoom.gameObject.SetActive(false);
				m_ReviewWedding.gameObject.SetActive(true);
			} else {
				m_CreateRoom.gameObject.SetActive(true);
				m_CreateRoom.isEnabled = true;
				m_ReviewWedding.gameObject.SetActive(false);
			}
		} else {
			m_CreateRoom.gameObject.SetActive(true);
			m_CreateRoom.isEnabled = false;
			m_ReviewWedding.gameObject.SetActive(false);
		}
	}

	void OnCreateFail(GameMsgBase msg) {
		GameMsg_S2C_RequestCreateWeddingRoomFail failMsg = (GameMsg_S2C_RequestCreateWeddingRoomFail)msg;
		string tip = string.Empty;
		// Error type 3 fills the tip with the minimum intimacy needed to marry. Type 5 fills it
		// with the item count from the message, and other types use the plain tip text.
		if(failMsg.m_ErrorType == 3) {
			tip = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(failMsg.m_strError,string.Empty,PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.m_MinIntiForMarry.ToString());
		} else if(failMsg.m_ErrorType == 5) {
			tip = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(failMsg.m_strError,string.Empty,failMsg.m_ItemNum.ToString());
		} else {
			tip = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(failMsg.m_strError);
		}

		if(failMsg.m_ErrorType == 5) {
			// Only type 5 offers a buy choice. The fixed item id passed here comes back to
			// OnGotoMallCart as idObj and must be a uint there for the unboxing cast to succeed.
			TipsBoxControl.ShowYesNoTipsBox(tip, PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("All_Buy"), 
			                                OnGotoMallCart, 31018u, null, null);
		}else {
			TipsBoxControl.ShowOKTipsBox(tip, null);
		}
	}

	void OnGotoMallCart(object idObj) {
		uint id = (uint)idObj;
		CartControl.CartType type = CartControl.CartType.WEDDING;
		List<uint> idList = new List<uint>();
		idList.Add(id);
		CartControl.CallMallCart(type, idList);
	}

	void OnClickBackBtn() {
		// Leaving works only when the current scene carries a WorldScene component. Otherwise the
		// click does nothing.
		if(CSceneBehaviour.Current != null) {
			WorldScene wScene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
			if(wScene != null) {
				wScene.LeaveBuilding(UIID);
			}
		}
	}

	void OnClickCreateBtn() {
		m_RoomCreateUI.gameObject.SetActive(true);
		m_RoomCreateUI.InitCreate();
	}

	void OnClickReviewBtn() {
		m_RoomCreateUI.gameObject.SetActive(true);
		m_RoomCreateUI.InitCreate();
	}

	void OnClickEnterHallBtn() {
		m_WeddingUI.gameObject.SetActive(true);
		m_WeddingUI.Init();
	}

	void RefreshRank() {
		// The list is initialized on the first open and only refreshed on later opens. The wedding
		// records are requested every time.
		if(m_RankingList.HasInit) {
			m_RankingList.RefreshCurrent();
		}else {
			m_RankingList.ReinitList(m_PageCount);
		}
		RequestAllWeddingRecordInfo();
	}

	void OnClickShowMyBlessCard() {
		if(CoupleData.m_HasCouple && CoupleData.m_MyCoupleInfo.m_HasMarried) {
			RequestCoupleInfo(CoupleData.m_pairId);
		}else {
			string tip = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Find_YourRightOne");
			string sure = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("All_OkYes");
			TipsBoxControl.ShowOKTipsBox(tip, sure, null);
		}
	}

	void RequestAllWeddingRecordInfo() {
		GameMsg_C2S_GetWeddingRecordList msg = new GameMsg_C2S_GetWeddingRecordList();
		MainLogic.SendMsg(msg);
		// A wait is started on the matching result type. The reply arrives in
		// OnWeddingRecordListResponse.
		MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetWeddingRecordListResult);
	}

	/// <summary>
	/// The argument is ignored. After this call, rank replies still update the page label but fill
	/// no unit.
	/// </summary>
	public void DestorySearch(WeddingHallUI_RankingUnit rankUnit) {
		m_RankUnit = null;
	}

	public void RequestSearch(WeddingHallUI_RankingUnit rankUnit) {
		// The unit is stored so that OnBlessingRankListResponse can fill the page this unit asked
		// for.
		m_RankUnit = rankUnit;
		GameMsg_C2S_GetBlessingRankList msg = new GameMsg_C2S_GetBlessingRankList();
		msg.m_pageIndex = (ushort)rankUnit.RankPage;
		MainLogic.SendMsg(msg);
	}

	void OnWeddingRecordListResponse(GameMsgBase msg) {
		GameMsg_S2C_GetWeddingRecordListResult info = (GameMsg_S2C_GetWeddingRecordListResult)msg;
		m_dicWeddingRecord.Clear();

		List<WeddingStatusItemInfo> lst = info.m_WeddingInfoList;
		for(int i=0,cnt=lst.Count;i<cnt;i++) {
			WeddingStatusItemInfo item = lst[i];
			if(item != null) {
				// Dictionary.Add throws if two records share a pair id. Null items are skipped
				// here but remain in the full list given to InitLineList.
				m_dicWeddingRecord.Add(item.m_nPairId,item);
			} else {
				Debug.LogError("WeddingHallUI_Control OnWeddingRecordListResponse failed.WeddingStatusItemInfo can not be null.");
			}
		}
		m_WeddingStatusList.InitLineList(info.m_WeddingInfoList);		
	}

	void OnBlessingRankListResponse(GameMsgBase msg) {
		GameMsg_S2C_GetBlessingRankListResult info = (GameMsg_S2C_GetBlessingRankListResult)msg;
		if(m_RankUnit != null) {
			m_RankUnit.InitList(info.m_pageIndex, info.m_nTotalCount, info.m_RankInfoList);
		}

        int total = info.m_nTotalCount;
        // This is the ceiling of total divided by six, the page size, with a minimum of one page.
        // For example, a total of 13 gives 2 with remainder 1, so 3 pages, and a total of 0 shows
        // 1 page.
        int pageTotal = total % 6 == 0 ? total / 6 : total / 6 + 1;
        if (pageTotal == 0)
            ++pageTotal;
		// The server's page index starts at 0, so 1 is added for display.
		m_PageLabel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Wedding_Page", "", (info.m_pageIndex + 1) + "", pageTotal + "");
	}

	void OnGetBlessingValueResponse(GameMsgBase msg) {
		GameMsg_S2C_GetBlessingValueResult info = (GameMsg_S2C_GetBlessingValueResult)msg;
		string tip = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Show_BlessingValue",string.Empty,
		                                                                  (info.m_nCurrentLine+1).ToString(),
		                                                                  info.m_nBlessingValue.ToString());
		string sure = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("All_OkYes");
		TipsBoxControl.ShowOKTipsBox(tip, sure, null);
	}

	public void RequestCoupleInfo(uint coupleId) {
		GameMsg_C2S_GetCoupleInfo msg = new GameMsg_C2S_GetCoupleInfo();
		msg.coupleID = coupleId;
		MainLogic.SendMsg(msg);
		MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetCoupleInfoResult);
	}

	void OnGetCoupleInfoResponse(GameMsgBase msg) {
		GameMsg_S2C_GetCoupleInfoResult info = (GameMsg_S2C_GetCoupleInfoResult)msg;
		// The card info from the reply becomes the ExData that WeddingBlessCard_Control.OnShowWnd
		// reads.
		UIMgr.ShowUISync(UIFlag.UI_WeddingBlessCard,info.m_BlessCardInfo);
	}

	void OnBlessingError(GameMsgBase msg) {
		GameMsg_S2C_BlessingError info = msg as GameMsg_S2C_BlessingError;
		TipsBoxControl.ShowOKTipsBox(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(info.m_errorCode), null);
	}

	void OnBlessingPairSuc(GameMsgBase msg) {
		string tip = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Blessing_Success");
		string sure = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("All_OkYes");
		TipsBoxControl.ShowOKTipsBox(tip, sure, null);

		// After a successful blessing, the record list is requested again so that it shows the new
		// value.
		RequestAllWeddingRecordInfo();
	}

}
