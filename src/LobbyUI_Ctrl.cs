/*
 * Drives the lobby window. It owns the room list and the panels for creating a room, entering a
 * password, applying for a match, waiting for a match and finding a room. It shows the main player
 * and the equipped pet through UI cameras, and exchanges messages with the server. On show it
 * hides the sub-panels, fills the room list, attaches the media player and message box, and sends
 * an enter-lobby message; on hide it undoes these and sends an exit-lobby message. Room-list pages
 * request data through RequestSearch, which remembers the requesting unit so the server's list
 * reply can be routed back to it.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network;
using PrideLor.Client.Logic;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common.Messenger;

public class LobbyUI_Ctrl : UIWnd
{
    [SerializeField]
    private LobbyUI_DRoomList m_RoomList;
    [SerializeField]
    private LobbyUI_DCreateRoom m_CreateRoomUI;
    [SerializeField]
    private LobbyUI_DRoomPwd m_RoomPwdUI;
    [SerializeField]
    private LobbyUI_DMatchApply m_MatchApplyUI;
    [SerializeField]
    private LobbyUI_DMatchWait m_MatchWaitUI;
    [SerializeField]
    private LobbyUI_DFindRoom m_FindRoomUI;
    [SerializeField]
    private Transform m_RoleTL;
    [SerializeField]
    private Transform m_RoleBR;
    [SerializeField]
    private Transform m_PetTL;
    [SerializeField]
    private Transform m_PetBR;
    [SerializeField]
    private Camera m_MainCamera;
    [SerializeField]
    private UILabel m_PageLabel;
    [SerializeField]
    private UILabel m_ModeLabel;

    [SerializeField]
    private ChatUI_HSCtrl chatUI_HSCtrl;

    [SerializeField]
    private Transform m_MediaPlayerDock;
    [SerializeField]
    private Transform m_NewGuideCreateDock;
    [SerializeField]
    private Transform m_NewGuideCreateTL;
    [SerializeField]
    private Transform m_NewGuideCreateBR;
    [SerializeField]
    private Transform m_NewGuideFriendDock;
    [SerializeField]
    private Transform m_NewGuideClose;
    [SerializeField]
    private PlayerScrutinizeControl m_ScrutinizeControl;
    [SerializeField]
    private PetScrutinizeControl m_PetScrutinizeControl;

    [SerializeField]
    private Transform m_MsgBoxDock;

    [SerializeField]
    private UILabel m_lblCurrentLine;

    /// <summary>
    /// Set in OnAwake and cleared in OnDestroyWnd, so lobbycontrol is null whenever no lobby window
    /// is alive.
    /// </summary>
    private static LobbyUI_Ctrl s_LobbyControl = null;
    public static LobbyUI_Ctrl lobbycontrol { get { return s_LobbyControl; } }

    public bool IsSpectator { get { return m_BSpectator; } }
    /// <summary>
    /// Passed to ReinitList each time the room list is rebuilt.
    /// </summary>
    int m_PageCount = 2;

    NewPlayer m_MainPlayer = null;

    /// <summary>
    /// Room-list unit whose page request is pending; OnSearchResponse fills a reply only into this
    /// unit, and ReloadPage or DestorySearch clear it so a reply that arrives afterwards is
    /// dropped.
    /// </summary>
    LobbyUI_DRoomUnit m_RequestRoomUnit = null;


    bool m_BSpectator = false;
    /// <summary>
    /// When true the room request asks for waiting rooms only, because m_bAll is sent as the
    /// inverse of this flag.
    /// </summary>
    bool m_BInWaiting = false;

    /// <summary>
    /// RequestServerRoom waits until both ready flags are true before sending; the filter handlers
    /// set them to true, and no code in this class sets them to false.
    /// </summary>
    bool m_BModeReady = true;
    bool m_BStateReady = true;
    /// <summary>
    /// Starts false and becomes true on the first room request, so filter changes made before any
    /// search has run do not rebuild the list.
    /// </summary>
    bool m_BSearchReady = false;

    SongMode m_CurSongMode = SongMode.None;

    Pet m_curPet = null;

    /// <summary>
    /// Key returned by CreateUIPetCamera; it is needed to destroy that camera and is reset to 0
    /// once the camera is destroyed.
    /// </summary>
    int m_nPetCameraKey = 0;

    public override void OnAwake()
    {
        s_LobbyControl = this;
    }

    public override void OnDestroyWnd()
    {
        s_LobbyControl = null;
    }

    void Start()
    {
        // Server reply handlers are registered here by numeric message id, once per component,
        // while the guide listeners are added and removed on each show and hide.
        NetObserver.AddNetMsgProcessor(5124, OnSearchResponse);
        NetObserver.AddNetMsgProcessor(5127, OnCreateRoomFail);
        NetObserver.AddNetMsgProcessor(5131, OnEnterRoomFail);
        NetObserver.AddNetMsgProcessor(5129, OnRoomRequirePwd);
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.Friend.PrideLor_MsgId.ID_LD_S2C_ASK_PLAYINFO, OnGetOtherPlayerInfo);
    }

    public override void OnShowWnd(WndData wndData)
    {
        Messenger.AddListener("NewGuide_ShowGuideArrow", ShowNewGuideArrow);
        Messenger.AddListener("NewGuide_ShowGuideArrow_LobbyCreate", ShowNewGuideArrow);

        // Sub-panels are hidden first so each showing starts from the bare room list.
        m_CreateRoomUI.gameObject.SetActive(false);
        m_RoomPwdUI.gameObject.SetActive(false);
        m_MatchApplyUI.gameObject.SetActive(false);
        m_MatchWaitUI.gameObject.SetActive(false);
        m_FindRoomUI.gameObject.SetActive(false);

        // A list that was already initialised is only redisplayed; otherwise it is rebuilt with
        // m_PageCount pages, which ResetRoomList can force.
        if (m_RoomList.HasInit)
            m_RoomList.ShowList();
        else
            m_RoomList.ReinitList(m_PageCount);

        ShowPlayer();

        ShowScreenChatWindow();
        _InitWnd();

        MediaPlayerControl.AttachMedia(m_MediaPlayerDock);
        MsgBoxUI_BoxCtrl.AttachMsgBox(m_MsgBoxDock);
        // Tells the server the player entered the lobby; OnHideWnd sends the matching exit
        // message.
        EnterLobby();

        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        // Reverses OnShowWnd: frees the role and pet cameras, detaches the shared media player and
        // message box, leaves the lobby, then removes the guide arrow and listeners.
        HidePlayer();
        MediaPlayerControl.DettachMedia();
        MsgBoxUI_BoxCtrl.DettachMsgBox();
        ExitLobby();

        HideNewGuideArrow();

        Messenger.RemoveListener("NewGuide_ShowGuideArrow", ShowNewGuideArrow);
        Messenger.RemoveListener("NewGuide_ShowGuideArrow_LobbyCreate", ShowNewGuideArrow);

        base.OnHideWnd();
    }

    void EnterLobby()
    {
        GameMsg_C2S_EnterLobby EnterLobby = new GameMsg_C2S_EnterLobby();
        MainLogic.SendMsg(EnterLobby);
    }

    void ExitLobby()
    {
        GameMsg_C2S_ExitLobby ExitLobby = new GameMsg_C2S_ExitLobby();
        MainLogic.SendMsg(ExitLobby);
    }

    void OnBackBtnClick(GameObject obj)
    {
        // Leaves the lobby building by passing this window's UIID to the current WorldScene;
        // nothing happens if there is no current scene or it has no WorldScene component.
        if (null != CSceneBehaviour.Current)
        {
            WorldScene scene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (null != scene)
            {
                scene.LeaveBuilding(UIID);
            }
        }
    }

    void OnRefreshClick(GameObject obj)
    {
        if (null != m_RoomList)
        {
            m_RoomList.RefreshCurrent();
        }
    }

    void OnSpectatorChecked(bool Checked)
    {
        m_BSpectator = (Checked == true) ? true : false;
    }

    void OnInWaitingChecked(bool Checked)
    {
        // A change to the waiting-only filter marks the state side ready and rebuilds the list
        // through ReloadPage.
        m_BStateReady = true;
        m_BInWaiting = (Checked == true) ? true : false;
        ReloadPage();
    }

    public void OnAllRoomChecked(bool Checked)
    {
        // Each mode handler acts only when its toggle becomes checked, so the unchecking of the
        // previously selected toggle is ignored. The handler stores the mode, rebuilds the list
        // and sets the mode label from the tips table.
        if (Checked)
        {
            m_BModeReady = true;
            // None is sent as the mode value and pairs with the all-modes label.
            m_CurSongMode = SongMode.None;
            ReloadPage();

            m_ModeLabel.text = SystemTips.GetTipsContent("All_AllMode");
        }
    }

    public void OnTaikoModeChecked(bool Checked)
    {
        if (Checked)
        {
            m_BModeReady = true;
            m_CurSongMode = SongMode.Taiko;
            ReloadPage();

            m_ModeLabel.text = SystemTips.GetTipsContent("All_TaikoMode");
        }
    }

    public void OnTraditionModeChecked(bool Checked)
    {
        if (Checked)
        {
            m_BModeReady = true;
            m_CurSongMode = SongMode.Tradition;
            ReloadPage();

            m_ModeLabel.text = SystemTips.GetTipsContent("All_TraditionMode");
        }
    }

    public void OnOsuMideChecked(bool Checked)
    {
        if (Checked)
        {
            m_BModeReady = true;
            m_CurSongMode = SongMode.Osu;
            ReloadPage();

            m_ModeLabel.text = SystemTips.GetTipsContent("All_OsuMode");
        }
    }

    public void OnRhythmModeChecked(bool Checked)
    {
        if (Checked)
        {
            m_BModeReady = true;
            m_CurSongMode = SongMode.Rhythm;
            ReloadPage();

            m_ModeLabel.text = SystemTips.GetTipsContent("All_RhythmMode");
        }
    }

    public void OnHeartBeatModeChecked(bool Checked)
    {
        if (Checked)
        {
            m_BModeReady = true;
            m_CurSongMode = SongMode.HeartBeat;
            ReloadPage();

            m_ModeLabel.text = SystemTips.GetTipsContent("All_HeartBeatMode");
        }
    }

    public void OnAuditionModeChecked(bool Checked)
    {
        if (Checked)
        {
            m_BModeReady = true;
            m_CurSongMode = SongMode.Audition;
            ReloadPage();

            m_ModeLabel.text = SystemTips.GetTipsContent("All_AuditionMode");
        }
    }

    public void OnRainbowModeChecked(bool Checked)
    {
        if (Checked)
        {
            m_BModeReady = true;
            m_CurSongMode = SongMode.Rainbow;
            ReloadPage();

            m_ModeLabel.text = SystemTips.GetTipsContent("All_RainbowMode");
        }
    }

    public void OnSuperOusModeChecked(bool Checked)
    {
        if (Checked)
        {
            m_BModeReady = true;
            m_CurSongMode = SongMode.SuperOsu;
            ReloadPage();

            m_ModeLabel.text = SystemTips.GetTipsContent("All_SuperOsuMode");
        }
    }

    public void OnFindRoomById(uint roomId)
    {
        // Finding by id sends the same enter request that is used for any room.
        RequestTryEnterRoom(roomId);
    }

    public void RequestTryEnterRoom(uint roomId)
    {
        // The request carries the room id, the current spectator choice and the phone OS code.
        GameMsg_C2S_TryEnterRoom tryEnterRoom = new GameMsg_C2S_TryEnterRoom();
        tryEnterRoom.m_nRoomID = roomId;
        tryEnterRoom.m_bAudience = m_BSpectator;
        tryEnterRoom.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
        MainLogic.SendMsg(tryEnterRoom);
    }

    void ReloadPage()
    {
        // Rebuilds the list only after the first search has run. The pending unit is dropped
        // first, so a reply for the old page is ignored.
        if (null != m_RoomList && m_BSearchReady)
        {
            m_RequestRoomUnit = null;
            m_RoomList.ReinitList(m_PageCount);
        }
    }

    void ShowPlayer()
    {
        // Creates a UI camera for the main player between the two role anchors, then one for the
        // equipped pet between the pet anchors, and keeps the pet camera key for HidePlayer.
        // Nothing is shown when there is no main player.
        m_MainPlayer = NewPlayer.MainPlayer;
        if (null != m_MainPlayer)
        {
            m_MainPlayer.CreateUIRoleCamera(m_RoleTL.position, m_RoleBR.position, m_MainCamera);
            m_ScrutinizeControl.TargetPlayer = m_MainPlayer;

            m_curPet = PetData.GetPlayerEquipedPet(m_MainPlayer.RoleAttr.RoleID);
            if (null != m_curPet)
            {
                m_nPetCameraKey = m_curPet.CreateUIPetCamera(m_PetTL.position, m_PetBR.position, m_MainCamera, new CameraLevel(CameraLevel.UICross), GameLayer.Pet);
                m_PetScrutinizeControl.InitControl(m_curPet, m_nPetCameraKey);
            }
        }
    }

    void HidePlayer()
    {
        // The pet camera is destroyed before the role camera and all references are cleared, so a
        // second call does nothing.
        if (null != m_MainPlayer)
        {
            if (null != m_curPet)
            {
                m_curPet.DestroyUIPetCamera(m_nPetCameraKey);
                m_nPetCameraKey = 0;
                m_curPet = null;
            }
            m_MainPlayer.DestroyUIRoleCamera();
            m_MainPlayer = null;
        }
    }

    void OnSearchResponse(GameMsgBase msg)
    {
        // Replies that arrive while no unit is pending are dropped.
        if (null != m_RequestRoomUnit)
        {
            GameMsg_S2C_GetRoomListRes res = (GameMsg_S2C_GetRoomListRes)msg;

            // The rooms are filled into the unit by a coroutine running on this component.
            StartCoroutine(m_RequestRoomUnit.InitRooms(res.m_nCurPage, res.m_nTotalCount, res.m_RoomInfoList));

            int nTotalCount = res.m_nTotalCount;
            // Pages hold six rooms: 13 rooms give 13/6 = 2 with remainder 1, so 3 pages; 12 rooms
            // give exactly 2 pages; 0 rooms give 0, which is raised to 1 below so the label reads
            // page 1 of 1.
            int nTotalPage = (nTotalCount % 6 == 0) ? nTotalCount / 6 : (nTotalCount / 6) + 1;
            if (0 == nTotalPage) ++nTotalPage;
            // m_nCurPage is zero-based, so one is added for display.
            m_PageLabel.text = SystemTips.GetTipsContent("Lobby_Page", string.Empty, (res.m_nCurPage + 1) + string.Empty, nTotalPage + string.Empty);
        }
    }

    void OnCreateRoomFail(GameMsgBase msg)
    {
        GameMsg_S2C_CreateRoomFail fail = (GameMsg_S2C_CreateRoomFail)msg;
        // The server's error string is used as a tips key to look up the text shown.
        string strTips = SystemTips.GetTipsContent(fail.m_strError);
        TipsBoxControl.ShowOKTipsBox(strTips, null);
    }

    void OnEnterRoomFail(GameMsgBase msg)
    {
        GameMsg_S2C_EnterRoomFail fail = (GameMsg_S2C_EnterRoomFail)msg;
        string strTips = SystemTips.GetTipsContent(fail.m_strError);
        TipsBoxControl.ShowOKTipsBox(strTips, null);
    }

    void OnMatchBtnClick(GameObject obj)
    {
        m_MatchApplyUI.gameObject.SetActive(true);
        m_MatchApplyUI.PrepareMatchApply();
    }

    void OnRoomRequirePwd(GameMsgBase msg)
    {
        // Opens the password panel for the room id named in the server message.
        m_RoomPwdUI.gameObject.SetActive(true);
        GameMsg_S2C_RoomRequriePwd s2c = (GameMsg_S2C_RoomRequriePwd)msg;
        m_RoomPwdUI.Prepare(s2c.m_nRoomID);
    }

    public void DestorySearch(LobbyUI_DRoomUnit roomUnit)
    {
        // Clears the pending unit whichever unit is passed in.
        m_RequestRoomUnit = null;
    }

    public void RequestSearch(LobbyUI_DRoomUnit roomUnit)
    {
        // The unit is recorded before the request coroutine starts so the reply can be matched to
        // it; a later request replaces an earlier one.
        m_RequestRoomUnit = roomUnit;

        StartCoroutine(RequestServerRoom(roomUnit.RoomPage));
    }

    /// <summary>
    /// Polls once per frame until both ready flags are true, then marks searching as started and
    /// sends the request, with the mode and page narrowed to bytes.
    /// </summary>
    IEnumerator RequestServerRoom(int nPage)
    {
        while (false == m_BModeReady || false == m_BStateReady) yield return null;
        m_BSearchReady = true;

        GameMsg_C2S_GetRoomList GetRoomList = new GameMsg_C2S_GetRoomList();
        GetRoomList.m_bAll = !m_BInWaiting;
        GetRoomList.m_nMode = (byte)m_CurSongMode;
        GetRoomList.m_nPage = (byte)nPage;

        MainLogic.SendMsg(GetRoomList);
    }

    public void RequestApplyMatch(SongMode mode)
    {
        // Sends the match application and at once shows the wait panel, labelled with the mode
        // name taken from the apply panel.
        GameMsg_C2S_ApplyMatch applyMatch = new GameMsg_C2S_ApplyMatch();
        applyMatch.m_nMode = (byte)mode;
        applyMatch.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
        MainLogic.SendMsg(applyMatch);

        m_MatchWaitUI.gameObject.SetActive(true);
        m_MatchWaitUI.SetChoosedMode(m_MatchApplyUI.ModeName);
    }

    void OnCreateBtnClick(GameObject Obj)
    {
        m_CreateRoomUI.gameObject.SetActive(true);
        m_CreateRoomUI.PrepareCreate();
    }

    void OnFindRoomBtnClick(GameObject Obj)
    {
        m_FindRoomUI.gameObject.SetActive(true);
        m_FindRoomUI.PrepareCreate();
    }

    void OnClickFriendRecommendBtn()
    {
        UIMgr.ShowUISync(UIFlag.UI_FriendRecommend, null);
    }

    public void RequestCancelMatch()
    {
        GameMsg_C2S_CancelMatch CancelMatch = new GameMsg_C2S_CancelMatch();
        MainLogic.SendMsg(CancelMatch);
    }

    /// <summary>
    /// Moves from the lobby to a match. It marks the room as in a match, shows the loading screen,
    /// stops music, frees the player cameras and destroys all UI. It then steps the room-player
    /// creation and match-loading enumerators to their end, yielding one frame after each step, and
    /// finally hides the loading screen.
    /// </summary>
    public IEnumerator LobbyToMatch(byte[] stageInfo)
    {
        RoomData.HasInMatch = true;
        Loading_StageCtrl.ShowStageLoading(true);
        MediaPlayerControl.StopMusic();
        HidePlayer();
        UIMgr.DestoryAllUI();

        IEnumerator itor = RoomData.CreateAllRoomPlayer();
        while (itor.MoveNext()) yield return null;

        itor = UIMgr.LoadMatch(stageInfo);
        while (itor.MoveNext()) yield return null;

        Loading_StageCtrl.ShowStageLoading(false);
    }

    void ClickWorldBtn()
    {
        if (null != CSceneBehaviour.Current)
        {
            WorldScene scene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (null != scene)
            {
                scene.LeaveBuilding(UIID);
            }
        }
    }

    void ClickMallBtn()
    {
        // Asks the scene to switch from the lobby building to the mall, if a WorldScene is
        // present.
        if (null != CSceneBehaviour.Current)
        {
            WorldScene scene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (null != scene)
            {
                SwitchInfo switchInfo = new SwitchInfo(UIFlag.UI_Lobby, UIFlag.UI_Mall);
                scene.SwitchBuilding(switchInfo);
                
            }
        }
    }

    public void ResetRoomList()
    {
        // Marking the list uninitialised makes the next OnShowWnd rebuild it instead of only
        // redisplaying it.
        m_RoomList.HasInit = false;
    }
    void ShowScreenChatWindow()
    {
        // Refreshes the small chat list and the horn chat list when the chat control is assigned.
        if (this.chatUI_HSCtrl != null)
        {
            this.chatUI_HSCtrl.smallChatRecord.RefreshSmallWindowList();
            this.chatUI_HSCtrl.hornChatRecord.RefreshHornWindowList();
        }
    }

    void _InitWnd()
    {
        // Reads NewPlayer.MainPlayer directly, so the main player must already exist when the
        // window is shown.
        m_lblCurrentLine.text = NewPlayer.MainPlayer.RoleAttr.CurLineName;
        ShowNewGuideArrow();
    }

    void ShowNewGuideArrow()
    {
        // Acts only while the guide quest state is below 4 and the current step is one that
        // NeedShowGuide accepts.
        if (NewGuideData.m_GuideQuestState < 4 && NeedShowGuide())
        {
            // At the add-friend step, while m_HasShowDialog is false, the method may show the
            // quest start dialog and then returns without placing any arrow. The dialog appears
            // only for level 12 or below and not on first world entry.
            if (NeedShowDialog() && !NewGuideData.m_HasShowDialog)
            {
                bool ShowDlg = NewPlayer.MainPlayer.RoleAttr.Level <= 12 && !MainLogic.FirstEnterWorld;
                if (ShowDlg)
                {
                    NewGuideData.ShowQuestStartDialog();
                }
                return;
            }

            if (ShowGuideCreateRoom())
            {
                if (NewGuideData.m_GuideBlocking)
                {
                    // In blocking mode the arrow also receives the create button's screen
                    // rectangle, projected from its two anchor points.
                    Vector3 TopLeftScreenPos = m_MainCamera.WorldToScreenPoint(m_NewGuideCreateTL.position);
                    Vector3 BottomRightScreenPos = m_MainCamera.WorldToScreenPoint(m_NewGuideCreateBR.position);
                    GuideArrowControl.AttachGuideArrow(m_NewGuideCreateDock, GuideArrowDir.T2B, TopLeftScreenPos, BottomRightScreenPos);
                }
                else
                {
                    GuideArrowControl.AttachGuideArrow(m_NewGuideCreateDock, GuideArrowDir.T2B);
                }
            }
            else if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAddFriend)
            {
                GuideArrowControl.AttachGuideArrow(m_NewGuideFriendDock, GuideArrowDir.T2B);
            }
            else if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideGetWelfare ||
                NewGuideData.m_CurrentGuideStep == NewGuideStep.GuidePhoto)
            {
                GuideArrowControl.AttachGuideArrow(m_NewGuideClose, GuideArrowDir.L2R);
            }
        }
    }

    void HideNewGuideArrow()
    {
        // Uses the same condition as ShowNewGuideArrow, so the arrow is detached only where one
        // could have been attached.
        if (NewGuideData.m_GuideQuestState < 4 && NeedShowGuide())
        {
            GuideArrowControl.DettachGuideArrow();
        }
    }

    bool NeedShowGuide()
    {
        // True for the dance, audition, add-friend, welfare and photo guide steps.
        return ShowGuideCreateRoom() ||
            NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAddFriend ||
            NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideGetWelfare ||
            NewGuideData.m_CurrentGuideStep == NewGuideStep.GuidePhoto;
    }

    bool ShowGuideCreateRoom()
    {
        return NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideDance ||
            NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAudition;
    }

    void OnGetOtherPlayerInfo(GameMsgBase msg)
    {
        GlobalFunc.GetOtherPlayerInfo(msg);
    }

    public void ShowPet()
    {
        // Repeats the pet camera setup from ShowPlayer and does nothing unless ShowPlayer has set
        // the main player.
        if (null != m_MainPlayer && null != m_MainPlayer.RoleAttr)
        {
            m_curPet = PetData.GetPlayerEquipedPet(m_MainPlayer.RoleAttr.RoleID);
            if (null != m_curPet)
            {
                m_nPetCameraKey = m_curPet.CreateUIPetCamera(m_PetTL.position, m_PetBR.position, m_MainCamera, new CameraLevel(CameraLevel.UICross), GameLayer.Pet);
                m_PetScrutinizeControl.InitControl(m_curPet, m_nPetCameraKey);
            }
        }
    }

    bool NeedShowDialog()
    {
        if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAddFriend)
        {
            return true;
        }

        return false;
    }
}
