/*
 * Controls the live lobby window. Showing it hides the create-room and match-wait panels, reuses
 * or rebuilds the room list, and sends an enter-lobby message; hiding it sends the exit message.
 * Start registers handlers for the lobby info reply, room-list pages, and create, enter and
 * audition failures, which update labels or raise OK tip boxes. Room paging goes through one
 * pending LiveLobbyUI_DRoomUnit: RequestSearch stores it and asks for its page, and a reply fills
 * whichever unit is stored when it arrives. The chosen create-room mode is held here, pushed to
 * the apply panel and read by the create panel. A static reference lives from OnAwake to
 * OnDestroyWnd.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.SystemSetting;

public class LiveLobbyUI_Ctrl : UIWnd
{
    #region Field
    [SerializeField]
    LiveLobbyUI_DRoomList m_RoomList = null;
    [SerializeField]
    LiveLobbyUI_DCreateRoom mCreateUI = null;
    [SerializeField]
    LiveLobbyUI_DMatchApply m_MatchApply = null;
    [SerializeField]
    LiveLobbyUI_MatchWait m_MatchWaitUI = null;
    [SerializeField]
    UILabel m_LabelTitle = null;
    [SerializeField]
    UILabel m_LabelRule = null;
    [SerializeField]
    UILabel m_PageLabel = null;
    [SerializeField]
    GameObject m_BtnCreateRoom = null;
    [SerializeField]
    GameObject m_BtnJoinAudition = null;
    [SerializeField]
    UIDraggablePanel mRuleDragPanel = null;
    /// <summary>
    /// Passed to the room list only when it has to be rebuilt.
    /// </summary>
    int m_PageCount = 2; 
    CreateRoomType m_CurMode = CreateRoomType.Personal;
    /// <summary>
    /// The unit waiting for a room-list reply. While it is null, replies are ignored.
    /// </summary>
    LiveLobbyUI_DRoomUnit m_RequestRoomUnit = null;
    static LiveLobbyUI_Ctrl s_liveLobbyControl = null;
    #endregion

    public CreateRoomType Mode { get { return m_CurMode; } }

    public LiveLobbyUI_DRoomUnit RequestRoomUnit { get { return m_RequestRoomUnit; } }

    public static LiveLobbyUI_Ctrl liveLobbycontrol
    {
        get { return s_liveLobbyControl; }
    }
    public override void OnAwake()
    {
        s_liveLobbyControl = this;
    }
    public override void OnDestroyWnd()
    {
        s_liveLobbyControl = null;
    }

    void Start()
    {
        NetObserver.AddNetMsgProcessor(EMessage.PT_MP_FC_RESP_SEARCH_OTHERS_ROOM, new NetMsgProcessor(OnSearchResponse));
        NetObserver.AddNetMsgProcessor(EMessage.PT_MP_COMMON_SET_ROOM_INFO, new NetMsgProcessor(OnSetRoomInfo));
        NetObserver.AddNetMsgProcessor(EMessage.PT_IC_RETURN_CREATE_LIVE_ROOM_FAIL, new NetMsgProcessor(OnCreateLiveRoomFail));
        NetObserver.AddNetMsgProcessor(EMessage.PT_MP_FC_RESP_HJOIN_ROOM_FAIL, new NetMsgProcessor(OnEnterLiveRoomFail));
        NetObserver.AddNetMsgProcessor(EMessage.PT_MP_ACK_JOIN_AUDITION_FAIL, new NetMsgProcessor(OnJoinAuditionFail));
        // The create panel's mode items, one a live mode from Personal on, each choosing its mode here.
        LiveLobbyUI_DMatchModeItem[] modeItems = GetComponentsInChildren<LiveLobbyUI_DMatchModeItem>(true);
        for (int i = 0; i < modeItems.Length; i++)
        {
            // Each child's mode comes from its position: the item at index 2 gets Personal + 2.
            // Reordering the children therefore changes which mode each one selects.
            CreateRoomType mode = CreateRoomType.Personal + i;
            modeItems[i].SetMode((byte)mode, SystemTips.GetTipsContent("LiveMode_Name_" + mode.ToString()));
            modeItems[i].SetMatchApply(this);
        }
    }

    public override void OnShowWnd(WndData wndData)
    {
        mCreateUI.gameObject.SetActive(false);
        m_MatchWaitUI.gameObject.SetActive(false);

        if (m_RoomList != null)
        {
            // HasInit is cleared by ResetRoomList when returning to the world, so the next showing
            // rebuilds the list instead of reshowing it.
            if (m_RoomList.HasInit)
            {
                m_RoomList.ShowList();
            }
            else
            {
                m_RoomList.ReinitList(m_PageCount);
            }
        }

        EnterLiveLobby();
        base.OnShowWnd(wndData);
    }
    public override void OnHideWnd()
    {
        ExitLiveLobby();
        base.OnHideWnd();
    }

    void EnterLiveLobby()
    {
		GameMsg_C2S_EnterLiveLobby enterLiveLobby = new GameMsg_C2S_EnterLiveLobby();
		MainLogic.SendMsg(enterLiveLobby);
    }

    void ExitLiveLobby()
    {
		GameMsg_C2S_ExitLiveLobby exitLiveLobby = new GameMsg_C2S_ExitLiveLobby();
		MainLogic.SendMsg(exitLiveLobby);
    }

    void OnSetRoomInfo(GameMsgBase msg)
    {
		GameMsg_S2C_EnterLiveLobbyRes setRoomInfo = msg as GameMsg_S2C_EnterLiveLobbyRes;
        // An empty error string means success. GMs see the create button, and everyone else sees
        // the join-audition button.
        if (setRoomInfo.m_strError == string.Empty)
        {
            m_LabelTitle.text = setRoomInfo.mLiveRoomTitle;
            m_LabelRule.text = setRoomInfo.mLiveRoomRule;

            m_BtnCreateRoom.SetActive(setRoomInfo.m_bIsGM);
            m_BtnJoinAudition.SetActive(!setRoomInfo.m_bIsGM);
            mRuleDragPanel.ResetPosition();
        }
        else
        {
            // The required live level fills the second tip argument, and closing the box leaves
            // for the world scene.
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(setRoomInfo.m_strError, new string[] { string.Empty, string.Format("{0}", SystemManager.SysMgr.m_RequiredLevelToLive) }), BackToWorld);
        }
    }

    void OnSearchResponse(GameMsgBase msg)
    {
        if (m_RequestRoomUnit != null)
        {
			GameMsg_S2C_GetLiveRoomListRes roomInfoResult = (GameMsg_S2C_GetLiveRoomListRes)msg;
			m_RequestRoomUnit.InitRooms(roomInfoResult.m_nCurPage, roomInfoResult.m_nTotalCount, roomInfoResult.m_RoomInfoList);
			// Rounds up with six rooms per page. 13 rooms give 2 remainder 1, so 3 pages; 12 rooms
			// give 2. Zero rooms give 0, which is raised to 1 so the label reads page 1 of 1. The
			// reply's page number starts at 0 and is shown plus one.
			int pageTotal = roomInfoResult.m_nTotalCount % 6 == 0 ? roomInfoResult.m_nTotalCount / 6 : roomInfoResult.m_nTotalCount / 6 + 1;
            if (pageTotal == 0)
            {
                pageTotal++;
            }
			m_PageLabel.text = SystemTips.GetTipsContent("Lobby_Page", new string[] { string.Empty, string.Format("{0}", roomInfoResult.m_nCurPage + 1), string.Format("{0}", pageTotal) });
        }
    }

    void OnCreateLiveRoomFail(GameMsgBase msg)
    {
		GameMsg_S2C_CreateLiveRoomFail createRoom = msg as GameMsg_S2C_CreateLiveRoomFail;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(createRoom.mErrorString), null);
    }

    void OnEnterLiveRoomFail(GameMsgBase msg)
    {
		GameMsg_S2C_EnterLiveRoomFail enterRoomFail = msg as GameMsg_S2C_EnterLiveRoomFail;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(enterRoomFail.mErrorString), null);
    }

    void OnJoinAuditionFail(GameMsgBase msg)
    {
		GameMsg_S2C_LiveRoomJoinAutitionFail joinAutitionFail = msg as GameMsg_S2C_LiveRoomJoinAutitionFail;
		string strTip = SystemTips.GetTipsContent(joinAutitionFail.m_strError);
        // Only the punished case adds the remaining wait time to the message.
        if (joinAutitionFail.m_strError.Equals("JoinAudition_AuditionPunished"))
        {
            string strTime = GetTime(joinAutitionFail.m_WaitTime, string.Empty, SystemTips.GetTipsContent("LiveRoom_Minute"), SystemTips.GetTipsContent("LiveRoom_Second"));
            strTip = SystemTips.GetTipsContent(joinAutitionFail.m_strError, new string[] { string.Empty, strTime });
        }
        TipsBoxControl.ShowOKTipsBox(strTip, OnJoinAuditionFailCallBK);
    }


    /// <summary>
    /// Splits a count of seconds into hours, minutes and seconds, each two digits followed by its
    /// unit text. Leading zero units are left out, and 0 gives an empty string. For example, 3725
    /// gives 01+hour 02+min 05+sec, and 90 gives 01+min 30+sec. The caller passes an empty hour
    /// unit.
    /// </summary>
    string GetTime(uint time, string hour, string min, string sec)
    {
        string strText = string.Empty;
        if (time > 0)
        {
            int curSecond = (int)time;
            int hours = curSecond / 3600;
            int mins = (curSecond % 3600) / 60;
            int secs = curSecond % 60;
            if (hours > 0)
            {
                strText = hours.ToString("D2") + hour + mins.ToString("D2") + min + secs.ToString("D2") + sec;
            }
            else if (mins > 0)
            {
                strText = mins.ToString("D2") + min + secs.ToString("D2") + sec;
            }
            else
            {
                strText = secs.ToString("D2") + sec;
            }
        }
        return strText;
    }

    /// <summary>
    /// Runs when the failure tip is closed and shuts the match-wait panel that OnClickJoinAudition
    /// opened.
    /// </summary>
    void OnJoinAuditionFailCallBK()
    {
        if (m_MatchWaitUI != null)
        {
            m_MatchWaitUI.CloseUI();
        }
    }

    public void RequestSearch(LiveLobbyUI_DRoomUnit roomUnit)
    {
        m_RequestRoomUnit = roomUnit;
        //请求当前页数.
        RequestServerRoom(roomUnit.RoomPage);
    }
    /// <summary>
    /// After this, search replies no longer touch any unit.
    /// </summary>
    public void DestorySearch()
    {
        m_RequestRoomUnit = null;
    }
    public void RequestTryEnterRoom(uint roomId)
    {
        MainLogic.SendMsg(new GameMsg_C2S_EnterLiveRoom() { m_nRoomID = roomId, m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS()});
    }
    void RequestServerRoom(int nPage)
    {
        MainLogic.SendMsg(new GameMsg_C2S_GetLiveRoomList() { m_nPage = (byte)nPage });
    }

    void OnClickCreate()
    {
        if (mCreateUI != null)
        {
            mCreateUI.gameObject.SetActive(true);
        }
    }

    void OnClickBack()
    {
        BackToWorld();
    }

    void BackToWorld()
    {
        if (CSceneBehaviour.Current != null)
        {
            // Nothing happens unless the current scene has a WorldScene. ResetRoomList runs first
            // so the next entry rebuilds the list.
            WorldScene world = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (world != null)
            {
                ResetRoomList();
                world.LeaveBuilding(this.UIID);
            }
        }
    }

    public void ResetRoomList()
    {
        if (m_RoomList != null)
        {
            m_RoomList.HasInit = false;
        }
    }

    /// <summary>
    /// Clearing the create inputs keeps IDs or text typed for one mode from carrying into another.
    /// </summary>
    public void ChooseMode(CreateRoomType mode)
    {
        m_CurMode = mode;
        if (m_MatchApply != null)
        {
            m_MatchApply.ChooseMode(mode);
        }
        if (mCreateUI != null)
        {
            mCreateUI.ClearAll();
        }
    }

    void OnClickRefresh()
    {
        if (m_RoomList != null)
        {
            m_RoomList.RefreshCurrent();
        }
    }

    void OnClickJoinAudition()
    {
		bool enableAudition = SwitchLineData.m_IsEnableAudition;
        if (!enableAudition)
        {
            // Off the audition line, the tip's OK opens the line-switch window instead of sending
            // a request.
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("LiveRoomNotInAuditionLine"), OnSwitchLineCallBK);
        }
        else
        {
			GameMsg_C2S_LiveRoomJoinAudition joinAudition = new GameMsg_C2S_LiveRoomJoinAudition() { m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS() };
            MainLogic.SendMsg(joinAudition);
            // The wait panel opens without waiting for a reply. A failure reply closes it through
            // OnJoinAuditionFailCallBK.
            m_MatchWaitUI.gameObject.SetActive(true);
        }
    }

    void OnSwitchLineCallBK()
    {
        UIMgr.ShowUISync(UIFlag.UI_SwitchLine, null);
    }

    void OnClickShowHot()
    {
        UIMgr.ShowUISync(UIFlag.UI_LiveRoomDancerHot, HotType.AllServer);
    }

	#region New logic
	void OnClickShowAuditionScore()
	{
		UIMgr.ShowUISync(UIFlag.UI_LiveRoomAuditionScore, null);
	}
	#endregion

    public void RequestCancelMatch()
    {
		GameMsg_C2S_LiveRoomCancelAudition cancel = new GameMsg_C2S_LiveRoomCancelAudition();
        MainLogic.SendMsg(cancel);
    }

    /// <summary>
    /// Marks the player as in a match, shows stage loading, stops music and destroys all UI. It
    /// then runs room-player creation to the end before loading the match, and finally hides the
    /// loading screen.
    /// </summary>
    public IEnumerator LiveLobbyToMatch(byte[] stageInfo)
    {
        RoomData.HasInMatch = true;
        Loading_StageCtrl.ShowStageLoading(true);
        MediaPlayerControl.StopMusic();
        UIMgr.DestoryAllUI();
        System.Collections.IEnumerator itor3 = RoomData.CreateAllRoomPlayer();
        // Each MoveNext step waits one frame, and whatever the inner iterator yields is ignored.
        while (itor3.MoveNext())
        {
            yield return null;
        }
        System.Collections.IEnumerator itor = UIMgr.LoadMatch(stageInfo);
        while (itor.MoveNext())
        {
            yield return null;
        }
        Loading_StageCtrl.ShowStageLoading(false);
    }
}
