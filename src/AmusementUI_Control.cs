/*
 * Drives the in-room amusement window. It keeps a static handle to the live instance and binds
 * server replies to handlers in Start. On each show it rebuilds the room header, host controls and
 * time-egg control from the shared AmusementData state. The window switches between a room mode
 * and a device mode, and that mode decides what the invite button does. Buttons and the public
 * Request methods send messages through MainLogic.SendMsg. The matching reply handlers either
 * refresh the labels, guest list and device buttons or show a tips box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.TimeEgg;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.Amusement;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;

/// <summary>
/// Window controller for a player inside an amusement room. Most displayed values are read from
/// static AmusementData, TimeEggData and CoupleData rather than from the messages that trigger a
/// refresh.
/// </summary>
public class AmusementUI_Control : UIWnd
{
    #region NGUI事件
    
    /// <summary>
    /// Set in OnAwake and cleared in OnDestroyWnd, so the public accessor returns null while no
    /// window exists; callers must check before use.
    /// </summary>
    private static AmusementUI_Control s_AmusementControl = null;
    public static AmusementUI_Control amusementcontrol
    {
        get { return s_AmusementControl; }
    }

    public override void OnAwake()
    {
        s_AmusementControl = this;
    }

    public override void OnDestroyWnd()
    {
        s_AmusementControl = null;
    }

    void Start()
    {
        // The numeric ids and the CMD values are bound to handlers that cast the incoming
        // GameMsgBase to a specific message type, so each id must stay paired with the handler
        // expecting that type or the cast throws.
        NetObserver.AddNetMsgProcessor(7436, OnQuitRoomFail);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_CHANGE_AMUSEMENT_INFO, OnRefreshRoomInfo);
        NetObserver.AddNetMsgProcessor(7439, OnChangeInfoFail);
        NetObserver.AddNetMsgProcessor(7441, OnKickPlayerFail);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_CHANGE_AMUSEMENT_HOST, OnRefreshRoomHost);
        NetObserver.AddNetMsgProcessor(7445, OnChangeHostFail);
        NetObserver.AddNetMsgProcessor(7448, OnInvitePlayerSuc);
        NetObserver.AddNetMsgProcessor(7449, OnInvitePlayerFail);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_PLAYER_ENTER_AMUSEMENT, OnPlayerEnter);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_PLAYER_QUIT_AMUSEMENT, OnPlayerQuit);
        NetObserver.AddNetMsgProcessor(7455, OnDoActionFail);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_DO_ACTION_SUC, OnDoActionSuc);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_AMUSEMENT_EVENT, OnAmusementEvent);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_SYNC_ROLE_TIME_EGG_INFO, OnSyncRoleTimeEggInfo);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RefreshChangeRoleName, OnChangeName);
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.Friend.PrideLor_MsgId.ID_LD_S2C_ASK_PLAYINFO, OnGetOtherPlayerInfo);

        // Only this listener is removed again, in OnDestroyEx; the network processors added above
        // have no matching removal here.
        Messenger<bool>.AddListener("ShowAllUI", OnShowAllUI);
    }

    public override void OnDestroyEx()
    {
        Messenger<bool>.RemoveListener("ShowAllUI", OnShowAllUI);
        base.OnDestroyEx();
    }

    /// <summary>
    /// Order matters: chat and photo capture are attached, the joystick callback is hooked, then
    /// InitRoom puts the window into room mode before the base class shows it.
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        ShowScreenChatWindow();
        // The two callbacks passed here hide and restore the UI cameras and the scrolling chat
        // around a photo.
        PhotoCaptureControl.AttachPhotoCapture(m_PhotoCaptureDock, false, OnStartPhotoCallback, OnEndPhotoCallback, ShareUIFlag.None);

        JoystickControl.Singletion.AddMoveCallBack(OnJoystickMoved);
        InitRoom();
        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        // Undoes the docking done when the window was shown or switched to room mode, so the
        // shared media player, message box and photo capture are not left parented to a hidden
        // window.
        MediaPlayerControl.DettachMedia();
        MsgBoxUI_BoxCtrl.DettachMsgBox();
        PhotoCaptureControl.DettachPhotoCapture();

        base.OnHideWnd();
    }

    #endregion
	
	#region 组件引用

    [SerializeField]
    ChatUI_HSCtrl chatUI_HSCtrl;
    [SerializeField]
    Transform m_MediaPlayerDock;
    [SerializeField]
    Transform m_MsgBoxDock;
    [SerializeField]
    Transform m_PhotoCaptureDock;

    /// <summary>
    /// Every camera in this array is switched off when all UI is hidden or a photo starts, and
    /// switched back on afterwards.
    /// </summary>
    [SerializeField]
    Camera[] m_UICameras;
    [SerializeField]
    GameObject m_OnDeviceUI;
    [SerializeField]
    GameObject m_OffDeviceUI;
    [SerializeField]
    AmusementUI_Invite m_Invite;
    [SerializeField]
    AmusementUI_ChangeInfo m_RoomInfo;
    [SerializeField]
    AmusementUI_GuestList m_GuestList;
    [SerializeField]
    AmusementUI_OptionList m_OptionList;

    [SerializeField]
    PlayMakerFSM m_FSM;
    [SerializeField]
    BoxCollider m_GuestBlock;
    
    [SerializeField]
    UILabel m_GuestCount;
    [SerializeField]
    UILabel m_RoomID;
    [SerializeField]
    UILabel m_RoomName;
    [SerializeField]
    UISprite m_RoomLock;
    [SerializeField]
    UIImageButton m_RoomBtn;
    [SerializeField]
    UIImageButton m_RoomInviteBtn;
    [SerializeField]
    UILabel m_RoomInviteBtnLab;
    [SerializeField]
    UIImageButton m_DeviceInviteBtn;
    [SerializeField]
    UILabel m_DeviceInviteBtnLab;
    /// <summary>
    /// Label colour used whenever an invite button is enabled; disabled buttons fall back to white.
    /// </summary>
    [SerializeField]
    Color32 m_InviteBtnCor;

    [SerializeField]
    Glob_FlyStateControl m_FlyStateCtrl;

    [SerializeField]
    UIImageButton m_RequestCoupleBtn;
    [SerializeField]
    UILabel m_RequestCoupleBtnLab;
    [SerializeField]
    Color32 m_RequestCoupleBtnCor;

    [SerializeField]
    UILabel m_CurrentLine;

    [SerializeField]
    UIImageButton m_RequestOpenSelfTimeEggBtn;

    [SerializeField]
    TimeEggBtn_Ctrl m_TimeEggCtrl;

    #endregion

    #region 按钮回调
    /// <summary>
    /// Re-evaluates both device buttons because the device the player sits on may have changed
    /// since they were last computed.
    /// </summary>
    void OnClickArrowBtn()
    {
        SetDeviceInviteBtn();   //刷新邀请按钮状态
        SetRequestCoupleBtn();  //刷新请求缔结情侣按钮状态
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
    /// The invite panel is opened first and then filled according to the current mode: room mode
    /// lists room invitees, device mode depends on the scene item the player occupies.
    /// </summary>
    void OnClickInviteBtn()
    {
        m_Invite.gameObject.SetActive(true);
        if (m_CurUIType == UIType.Room)
        {
            m_Invite.InitRoomInviteList();
        }
        else if (m_CurUIType == UIType.Device)
        {
            // AmusementData.m_MeItemIndex is the scene item the player is on; if it resolves to
            // nothing, the panel stays open but no device list is built.
            SceneItem item = CSceneBehaviour.Current.GetSceneObjByIndex(AmusementData.m_MeItemIndex);
            if (item != null)
            {
                // DeviceID 9 takes the time-egg path: an existing egg for this scene means
                // inviting its recorded partner directly instead of choosing from a list.
                if (item.DeviceID == 9)
                {
                    TimeEggInfo timeEgg = TimeEggData.GetTimeEggByID(AmusementData.m_SceneId);
                    if (timeEgg != null)
                    {
                        // The partner must be present among the amusement players; if not, the
                        // panel is closed again and a tip names the partner and the relation.
                        NewPlayer couple = AmusementData.GetAmusementPlayerById(timeEgg.m_CoupleRoleID);
                        if (couple == null)
                        {
                            m_Invite.gameObject.SetActive(false);
                            string relaString = SystemTips.GetTipsContent("TimeEggRelation_Friend");
                            // The relation text defaults to the friend wording and switches to the
                            // couple wording only when the egg's partner is the player's current
                            // couple.
                            if (CoupleData.m_MyCoupleInfo.m_CoupleRoleId == timeEgg.m_CoupleRoleID)
                            {
                                relaString = SystemTips.GetTipsContent("TimeEggRelation_Couple");
                            }
                            string tipInfo = SystemTips.GetTipsContent("TimeEgg_CoupleNoInRoom", new string[] { string.Empty, relaString, timeEgg.m_CoupleRoleName });
                            TipsBoxControl.ShowOKTipsBox(tipInfo);
                        }
                        else
                        {
                            // Partner present: the panel is closed and a device invite goes
                            // straight to the partner's role id, with a confirmation tip shown
                            // immediately rather than on a server reply.
                            m_Invite.gameObject.SetActive(false);
                            RequestInviteDevice(timeEgg.m_CoupleRoleID);
                            string tipInfo = SystemTips.GetTipsContent("TimeEgg_InviteOpenEggSuc");
                            TipsBoxControl.ShowOKTipsBox(tipInfo);
                        }
                    }
                    else
                    {
                        m_Invite.InitDeviceInviteTimeEggList();
                    }
                }
                else if (item.InviteType == (int)DeviceInviteType.All)
                    m_Invite.InitDeviceInviteAllList();
                else if (item.InviteType == (int)DeviceInviteType.DiffSex)
                    m_Invite.InitDeviceInviteDiffSexList();
            }
        }
    }

    /// <summary>
    /// Opens the couple application window for the first other player found on the same scene item;
    /// with nobody else on the item the click does nothing.
    /// </summary>
    void OnClickCoupleBtn()
    {
        List<uint> idList = AmusementData.GetOtherPlayerOnItem
            (AmusementData.m_MeItemIndex, AmusementData.m_MeInfo.m_RoleId);

        if (idList.Count > 0)
        {
            AmusementPlayer player = AmusementData.GetAmusementGuestById(idList[0]);
            CoupleApplyData wndData = new CoupleApplyData();
            wndData.m_RoleId = player.m_RoleId;
            wndData.m_RoleName = player.m_RoleName;
            UIMgr.ShowUISync(UIFlag.UI_Couple_Apply, wndData);
        }
    }

    void OnClickPasswordBtn()
    {
        m_RoomInfo.gameObject.SetActive(true);
        m_RoomInfo.InitChangeInfo();
    }

    /// <summary>
    /// Each click sends the pose at m_PoseIndex and advances the index, wrapping to zero. For
    /// example, with 3 poses and index 2, pose 2 is sent and the index becomes 3, then wraps to 0.
    /// Clicks while the player is moving are ignored and do not advance the index.
    /// </summary>
    void OnClickActionBtn()
    {
        if (!NewPlayer.MainPlayer.MovementMotor.IsMoving)
        {
            // The bounds check guards against an index left over from a larger pose table; an
            // out-of-range index sends nothing but is still advanced and wrapped.
            if (m_PoseIndex >= 0 && m_PoseIndex < AmusementMgr.GetAmusementPoseTotalCount())
            {
                AmusementPoseData data = AmusementMgr.GetAmusementPoseByIndex(m_PoseIndex);
                if (data != null)
                {
                    AmusementActionParam_Pose amusementParamPose = new AmusementActionParam_Pose();
                    amusementParamPose.m_PoseAniID = (byte)data.m_PoseID;
                    MainLogic.SendMsg(new GameMsg_C2S_DoAmusementAction
                    {
                        m_ActionType = amusementParamPose.ActionType,
                        m_Param = amusementParamPose
                    });
                }
            }
            m_PoseIndex++;
            if (m_PoseIndex >= AmusementMgr.GetAmusementPoseTotalCount())
            {
                m_PoseIndex = 0;
            }
        }
    }

    private enum UIType
    {
        None,       //无
        Room,       //房间
        Device,     //设备
    }
    /// <summary>
    /// Room or Device, set only by ChangeToRoomUI and ChangeToDeviceUI; None is the default until
    /// InitRoom runs.
    /// </summary>
    UIType m_CurUIType;
    /// <summary>
    /// Next pose to send from OnClickActionBtn; reset to zero on every mode change and by
    /// RequestStopPose, so the sequence restarts from the first pose.
    /// </summary>
    int m_PoseIndex;
    /// <summary>
    /// Set through ChangeDeviceInviteBtn when the player's item is in the given list, and cleared
    /// when the player leaves a device; while true, SetDeviceInviteBtn keeps the device invite
    /// button disabled.
    /// </summary>
    bool m_ForbiddenInvite;

    void OnClickGuestBtn()
    {
        m_GuestList.InitGuestList();
        // Shows current guests over capacity, for example 3 guests in an 8-seat room reads "3/8".
        m_GuestCount.text = AmusementData.m_GuestList.Count.ToString() + "/" + AmusementData.m_RoomCapacity.ToString();
    }

    void OnClickGuestItem(GameObject go)
    {
        if (go != null)
        {
            AmusementUI_GuestItem item = go.GetComponent<AmusementUI_GuestItem>();
            // The player's own entry in the guest list opens no option list.
            if (item != null && item.m_GuestId != NewPlayer.MainPlayer.RoleAttr.RoleID)
            {
                m_OptionList.ShowOptionList(item.transform, item.m_GuestInfo);
            }
        }
    }

    void OnClickBlocking()
    {
        // Forwards the click to the PlayMaker state machine, which owns the open and closed state
        // of the guest board.
        m_FSM.Fsm.Event("OnClick");
    }

    /// <summary>
    /// Acts only while the guest block collider is active, that is while the board is open: it
    /// fires the same FSM click event to close it and also hides any open option list.
    /// </summary>
    void OnBoardToShow()
    {
        if (m_GuestBlock.gameObject.activeSelf)
        {
            m_FSM.Fsm.Event("OnClick");
            m_OptionList.HideObject();
        }
    }

    void OnClickBackBtn()
    {
        string tips = SystemTips.GetTipsContent("Room_LeaveRoom");
        // Leaving is confirmed first; DoLeaveRoom sends the quit request only on yes, and a
        // failure reply is shown by OnQuitRoomFail.
        TipsBoxControl.ShowYesNoTipsBox(tips, DoLeaveRoom);
    }

    void DoLeaveRoom()
    {
        GameMsg_C2S_QuitAmusementRoom msg = new GameMsg_C2S_QuitAmusementRoom();
        MainLogic.SendMsg(msg);
    }

    void OnClickStopBtn()
    {
        // With RequireReceiver, Unity logs an error if no component on the scene object handles
        // this method name.
        if (CSceneBehaviour.Current != null)
            CSceneBehaviour.Current.gameObject.SendMessage("RequestStopUseAmusementItem", SendMessageOptions.RequireReceiver);
    }
    #endregion

    #region 委托
    /// <summary>
    /// Hiding switches off the UI cameras and every UIButtonMessage collider found among active
    /// objects, so hidden buttons cannot be clicked, and then starts AmusementData.DelayToShowUI
    /// with a 3 second delay. Showing restores the cameras, the cursor and those colliders.
    /// </summary>
    void OnShowAllUI(bool isShow)
    {
        foreach (var cam in m_UICameras)
        {
            cam.enabled = isShow;
        }

        if (!isShow)
        {
            UIButtonMessage[] uiBtnMsg = FindObjectsOfType(typeof(UIButtonMessage)) as UIButtonMessage[];
            foreach (var m in uiBtnMsg)
            {
                Collider col = m.GetComponent<Collider>();
                if (null != col)
                    col.enabled = false;
            }
            StartCoroutine(AmusementData.DelayToShowUI(3f));
        }
        else
        {
            Screen.showCursor = true;
            UIButtonMessage[] uiBtnMsg = FindObjectsOfType(typeof(UIButtonMessage)) as UIButtonMessage[];
            foreach (var m in uiBtnMsg)
            {
                Collider col = m.GetComponent<Collider>();
                if (null != col)
                    col.enabled = true;
            }
        }
        // Runs in both branches, after cameras and colliders have been updated.
        SwitchingControl.HideSwitching();
    }

    private void OnStartPhotoCallback()
    {
        //隐藏场景上的聊天内容（有可能被看到）
        ChatUI_ScrollAnCtrl.Instance.ShowScorllAn(false);

        foreach (var cam in m_UICameras)
        {
            cam.enabled = false;                //隐藏拍照时不需要看到的UI
        }
    }

    private void OnEndPhotoCallback()
    {
        //显示场景上的聊天内容
        ChatUI_ScrollAnCtrl.Instance.ShowScorllAn(true);

        foreach (var cam in m_UICameras)
        {
            cam.enabled = true;                //显示UI
        }
    }

    /// <summary>
    /// The failure handlers from here to OnDoActionFail all cast the message to their own fail type
    /// and use its m_strError as a tips key, showing the resolved text in an OK box.
    /// </summary>
    void OnQuitRoomFail(GameMsgBase msg)
    {
        GameMsg_S2C_QuitAmusementRoomFail failMsg = (GameMsg_S2C_QuitAmusementRoomFail)msg;
        string tips = SystemTips.GetTipsContent(failMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(tips);
    }

    void OnChangeInfoFail(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeAmusementRoomInfoFail failMsg = (GameMsg_S2C_ChangeAmusementRoomInfoFail)msg;
        string tips = SystemTips.GetTipsContent(failMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(tips);
    }

    void OnKickPlayerFail(GameMsgBase msg)
    {
        GameMsg_S2C_KickAmusementPlayerFail failMsg = (GameMsg_S2C_KickAmusementPlayerFail)msg;
        string tips = SystemTips.GetTipsContent(failMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(tips);
    }

    void OnChangeHostFail(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeAmusementRoomHostFail failMsg = (GameMsg_S2C_ChangeAmusementRoomHostFail)msg;
        string tips = SystemTips.GetTipsContent(failMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(tips);
    }

    void OnInvitePlayerSuc(GameMsgBase msg)
    {
        string tips = SystemTips.GetTipsContent("Amusement_InviteSuc");
        TipsBoxControl.ShowOKTipsBox(tips);
    }

    void OnInvitePlayerFail(GameMsgBase msg)
    {
        GameMsg_S2C_InviteAmusementPlayerFail failMsg = (GameMsg_S2C_InviteAmusementPlayerFail)msg;
        string tips = SystemTips.GetTipsContent(failMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(tips);
    }

    void OnDoActionFail(GameMsgBase msg)
    {
        GameMsg_S2C_DoAmusementActionFail failMsg = (GameMsg_S2C_DoAmusementActionFail)msg;
        string tips = SystemTips.GetTipsContent(failMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(tips);
    }

    void OnPlayerEnter(GameMsgBase msg)
    {
        m_GuestList.InitGuestList();
        m_GuestCount.text = AmusementData.m_GuestList.Count.ToString() + "/" + AmusementData.m_RoomCapacity.ToString();
    }

    void OnPlayerQuit(GameMsgBase msg)
    {
        GameMsg_S2C_QuitAmusementPlayer enterMsg = (GameMsg_S2C_QuitAmusementPlayer)msg;
        // Only the new host is handed the host controls and the host tip; every client then
        // rebuilds the guest list and count and re-evaluates the device buttons, since the leaving
        // player may have shared the local player's item.
        if (enterMsg.m_NewHostId == AmusementData.m_MeInfo.m_RoleId)
        {
            m_RoomBtn.gameObject.SetActive(true);
            m_RoomInviteBtn.isEnabled = true;
            m_RoomInviteBtnLab.color = m_InviteBtnCor;

            string tips = SystemTips.GetTipsContent("Room_BeHost");
            TipsBoxControl.ShowOKTipsBox(tips);
        }

        m_GuestList.InitGuestList();
        m_GuestCount.text = AmusementData.m_GuestList.Count.ToString() + "/" + AmusementData.m_RoomCapacity.ToString();
        SetDeviceInviteBtn();
        SetRequestCoupleBtn();
    }

    /// <summary>
    /// Reads lock state, id and name from AmusementData rather than from the message, so the shared
    /// data must already hold the new values when this runs.
    /// </summary>
    void OnRefreshRoomInfo(GameMsgBase msg)
    {
        if (AmusementData.m_HasPwd)
        {
            m_RoomLock.gameObject.SetActive(true);
        }
        else
        {
            m_RoomLock.gameObject.SetActive(false);
        }
        // D3 pads the room id to at least three digits, so room 7 shows as "007" while 1234 stays
        // "1234".
        m_RoomID.text = AmusementData.m_RoomId.ToString("D3");
        m_RoomName.text = AmusementData.m_RoomName.ToString();
    }

    /// <summary>
    /// Mirrors the host branch of InitRoom; only becoming host shows a tip, losing host status just
    /// disables the controls.
    /// </summary>
    void OnRefreshRoomHost(GameMsgBase msg)
    {
        if (AmusementData.m_IsHost)
        {
            m_RoomBtn.gameObject.SetActive(true);
            m_RoomInviteBtn.isEnabled = true;
            m_RoomInviteBtnLab.color = m_InviteBtnCor;

            string tips = SystemTips.GetTipsContent("Room_BeHost");
            TipsBoxControl.ShowOKTipsBox(tips);
        }
        else
        {
            m_RoomBtn.gameObject.SetActive(false);
            m_RoomInviteBtn.isEnabled = false;
            m_RoomInviteBtnLab.color = Color.white;
        }
    }

    void OnDoActionSuc(GameMsgBase msg)
    {
        GameMsg_S2C_DoAmusementActionSuc sucMsg = (GameMsg_S2C_DoAmusementActionSuc)msg;
        // Each action type casts m_Param to its own parameter class, so the action type and
        // parameter class must match or the cast throws.
        if (sucMsg.m_ActionType == (int)AmusementActionType.UseDevice)
        {
            AmusementActionParam_UseItem useItemParam = (AmusementActionParam_UseItem)sucMsg.m_Param;
            // Only a device use on the player's own item refreshes the buttons and the time-egg
            // state; other players' device use is ignored here.
            if (useItemParam.m_ItemIndex == AmusementData.m_MeItemIndex)
            {
                SetDeviceInviteBtn();   //刷新邀请按钮状态
                SetRequestCoupleBtn();  //刷新请求缔结情侣按钮状态

                // What making a time egg on the device takes.
                TimeEggData.SetCostList(useItemParam.mListCost);
                // The inviter flag in the message describes the role in m_RoleID. When that role
                // is someone else, the flag is inverted so it describes the local player. For
                // example, if another player was the inviter, the local player is not.
                bool bInviter = useItemParam.m_bIsInviter;
                if (NewPlayer.MainPlayer.RoleAttr.RoleID != useItemParam.m_RoleID)
                {
                    bInviter = !bInviter;
                }
                SetTimeEgg(bInviter);
            }
        }
        else if (sucMsg.m_ActionType == (int)AmusementActionType.LeaveDevice)
        {
            SetDeviceInviteBtn();//刷新邀请按钮状态
            SetRequestCoupleBtn();//刷新请求缔结情侣按钮状态
            // The buttons are refreshed for any player leaving a device, but the invite lock is
            // lifted only when the local player is the one who left.
            AmusementActionParam_StopUseItem stopUseParam = (AmusementActionParam_StopUseItem)sucMsg.m_Param;
            if (stopUseParam.m_RoleID == NewPlayer.MainPlayer.RoleAttr.RoleID)
            {
                m_ForbiddenInvite = false;
            }
        }
        else if (sucMsg.m_ActionType == (int)AmusementActionType.RequestDevice)
        {
            // Another guest asks the player onto its device.
            UIMgr.ShowUISync(UIFlag.UI_AmusementInvite, sucMsg.m_Param);
        }
        else if (sucMsg.m_ActionType == (int)AmusementActionType.OpenTimeEgg)
        {
            // What the egg gave: the partner's message and gift besides its own reward.
            AmusementActionParam_OpenTimeEgg openParam = (AmusementActionParam_OpenTimeEgg)sucMsg.m_Param;
            TimeEggRewardWndParam rewardParam = new TimeEggRewardWndParam();
            rewardParam.m_type = (OpenEggType)openParam.m_bOpenType;
            rewardParam.m_str = openParam.m_strPartnerName;
            rewardParam.m_rewards = openParam.m_listFixedReward;
            // The money shown is the fixed part plus the extra part, for example 100 fixed and 50
            // extra shows 150.
            rewardParam.m_money = openParam.m_nFixedMoneyReward + openParam.m_nExtraMoneyReward;
            rewardParam.m_extraRewards = openParam.m_listExtraReward;
            rewardParam.m_CoupleId = openParam.m_nPartnerID;
            UIMgr.ShowUISync(UIFlag.UI_TimeEggReward, rewardParam);
        }
        else if (sucMsg.m_ActionType == (int)AmusementActionType.ResponseDevice)
        {
            AmusementActionParam_Response responseParam = (AmusementActionParam_Response)sucMsg.m_Param;
            // Only a refusal is reported; an accepted response shows nothing.
            if (!responseParam.m_Accept)
            {
                string tips = SystemTips.GetTipsContent("TimeEgg_InviteeDeviceRefuse");
                TipsBoxControl.ShowOKTipsBox(tips);
            }
        }
    }

    /// <summary>
    /// Resets the invite panel and the open-alone button, then for a DeviceID 9 item decides what
    /// comes next. Alone with an egg, the open-alone button appears; alone without an egg, an
    /// inviter sees the cost tip. With a partner and no egg, the egg setting window opens.
    /// </summary>
    void SetTimeEgg(bool isInviter)
    {
        m_Invite.gameObject.SetActive(false);
        m_RequestOpenSelfTimeEggBtn.gameObject.SetActive(false);

        SceneItem item = CSceneBehaviour.Current.GetSceneObjByIndex(AmusementData.m_MeItemIndex);
        if (item != null)
        {
            if (item.DeviceID == 9)
            {
                TimeEggInfo timeEgg = TimeEggData.GetTimeEggByID(AmusementData.m_SceneId);
                // The other players on the same item decide whether the player is alone or has a
                // partner.
                List<uint> idList = AmusementData.GetOtherPlayerOnItem
                    (item.ItemIndex, AmusementData.m_MeInfo.m_RoleId);
                if (idList.Count == 0)
                {
                    if (timeEgg != null)
                    {
                        m_RequestOpenSelfTimeEggBtn.gameObject.SetActive(true);
                    }
                    else if (isInviter)
                    {
                        List<RewardItemElem> timeEggItemList = TimeEggData.GetCostList();

                        string strItems = string.Empty;
                        string symbol = SystemTips.GetTipsContent("TimeEgg_CostGap");
                        string strTemp = string.Empty;
                        int itemCount = 0;
                        // Builds the cost text by joining one entry per known item with the
                        // TimeEgg_CostGap separator. For example, two known items give "first" +
                        // gap + "second". Items missing from ItemDataMgr are skipped and do not
                        // count, so the separator never leads.
                        for (int i = 0; i < timeEggItemList.Count; i++)
                        {
                            CItemInfo itemInfo = PrideLor.Client.Data.StaticData.ItemDataMgr.GetByID(timeEggItemList[i].m_nItemID);
                            if (itemInfo != null)
                            {
                                // The first slot of the argument array is left empty and the count
                                // and item name follow it, matching how the other tips in this
                                // class pass arguments.
                                strTemp = SystemTips.GetTipsContent("TimeEgg_CostItemCount",
                                                new string[] { string.Empty, timeEggItemList[i].m_nCount.ToString(), itemInfo.m_strName });
                                if (itemCount != 0)
                                {
                                    strItems += symbol;
                                }
                                strItems += strTemp;
                                itemCount++;
                            }
                        }

                        // With no resolvable cost item the generic usage tip is shown instead of
                        // an empty cost list.
                        if (itemCount > 0)
                        {
                            string strInfo = SystemTips.GetTipsContent("TimeEgg_CostItemTips", new string[] { string.Empty, strItems });
                            TipsBoxControl.ShowOKTipsBox(strInfo);
                        }
                        else
                        {
                            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("TimeEgg_UseTimeEggTips"));
                        }
                    }
                }
                else
                {
                    if (timeEgg == null)
                    {
                        EggParam tempParam = new EggParam();
                        // The partner is the first other player on the item; name and sex are
                        // filled only when that id is found among the room guests, otherwise the
                        // window gets the id and inviter flag alone.
                        tempParam.m_nRoleID = idList[0];
                        tempParam.m_bIsInviter = isInviter;
                        AmusementPlayer temp = AmusementData.GetAmusementGuestById(tempParam.m_nRoleID);
                        if (temp != null)
                        {
                            tempParam.m_CoupleName = temp.m_RoleName;
                            tempParam.m_CoupleSex = (Sex_Type)temp.m_RoleSex;
                        }
                        UIMgr.ShowUISync(UIFlag.UI_TimeEggSetting, tempParam);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A name change only needs the guest list rebuilt, since the room header shows no player
    /// names.
    /// </summary>
    void OnChangeName(GameMsgBase msg)
    {
        m_GuestList.InitGuestList();
    }

    void OnGetOtherPlayerInfo(GameMsgBase msg)
    {
        GlobalFunc.GetOtherPlayerInfo(msg);
    }
    #endregion

    #region 私有方法

    void ShowScreenChatWindow()
    {
        if (null != chatUI_HSCtrl)
        {
            chatUI_HSCtrl.smallChatRecord.RefreshSmallWindowList();
            chatUI_HSCtrl.hornChatRecord.RefreshHornWindowList();
        }
    }

    /// <summary>
    /// Any joystick input cancels auto movement and sends a stop-pose request, which also resets
    /// the pose sequence.
    /// </summary>
    void OnJoystickMoved()
    {
        NewPlayer.MainPlayer.MovementMotor.StopAutoMove();
        RequestStopPose();          //通知服务器立即停下执行动作
    }

    /// <summary>
    /// Called on every show: puts the window in room mode, closes the sub-panels and rebuilds the
    /// header, host controls and time-egg control from AmusementData.
    /// </summary>
    void InitRoom()
    {
        ChangeToRoomUI();
        m_Invite.gameObject.SetActive(false);
        m_RoomInfo.gameObject.SetActive(false);
        m_OptionList.HideObject();
        if (AmusementData.m_HasPwd)
        {
            m_RoomLock.gameObject.SetActive(true);
        }
        else
        {
            m_RoomLock.gameObject.SetActive(false);
        }

        // Constellation rooms force the shared host flag off before the host controls are set
        // below, so no one gets room controls there; this also changes AmusementData for other
        // readers.
        if (AmusementData.m_RoomType == (int)AmusementRoomType.ConstellationRoom)
        {
            AmusementData.m_IsHost = false;
        }

        if (AmusementData.m_IsHost)
        {
            m_RoomBtn.gameObject.SetActive(true);
            m_RoomInviteBtn.isEnabled = true;
            m_RoomInviteBtnLab.color = m_InviteBtnCor;
        }
        else
        {
            m_RoomBtn.gameObject.SetActive(false);
            m_RoomInviteBtn.isEnabled = false;
            m_RoomInviteBtnLab.color = Color.white;
        }
        if (m_FlyStateCtrl != null)
        {
            m_FlyStateCtrl.AttachFlyState();
        }
        m_RoomID.text = AmusementData.m_RoomId.ToString("D3");
        m_RoomName.text = AmusementData.m_RoomName.ToString();
        m_GuestCount.text = AmusementData.m_GuestList.Count.ToString() + "/" + AmusementData.m_RoomCapacity.ToString();
        m_CurrentLine.text = NewPlayer.MainPlayer.RoleAttr.CurLineName;

        // The time-egg control is shown only when some active SceneItem in the scene has DeviceID
        // 9, and it is initialised only in that case.
        if (m_TimeEggCtrl != null)
        {
            bool isExist = false;
            SceneItem[] itemArr = FindSceneObjectsOfType(typeof(SceneItem)) as SceneItem[];
            for (int i = 0; i < itemArr.Length; i++)
            {
                if (itemArr[i].DeviceID == 9)
                {
                    isExist = true;
                    break;
                }
            }
            m_TimeEggCtrl.gameObject.SetActive(isExist);
            if (isExist)
            {
                m_TimeEggCtrl.Init();
            }
        }
    }

    /// <summary>
    /// Room mode docks the shared media player and message box into this window and swaps to the
    /// off-device UI; ChangeToDeviceUI undoes the docking.
    /// </summary>
    public void ChangeToRoomUI()
    {
        m_CurUIType = UIType.Room;
        m_PoseIndex = 0;

        MediaPlayerControl.AttachMedia(m_MediaPlayerDock);
        MsgBoxUI_BoxCtrl.AttachMsgBox(m_MsgBoxDock);

        m_OnDeviceUI.SetActive(false);
        m_OffDeviceUI.SetActive(true);

        m_TimeEggCtrl.ChangeTimeEggAni();
    }

    /// <summary>
    /// Device mode releases the media player and message box and hides the off-device UI; the
    /// on-device UI is shown only for OnDeviceUI, and OneShotAniUI leaves both hidden.
    /// </summary>
    public void ChangeToDeviceUI(BehaviourUIType behaviourUIType)
    {
        m_CurUIType = UIType.Device;
        m_PoseIndex = 0;

        MediaPlayerControl.DettachMedia();
        MsgBoxUI_BoxCtrl.DettachMsgBox();

        m_OffDeviceUI.SetActive(false);
        if (behaviourUIType == BehaviourUIType.OnDeviceUI)
        {
            m_OnDeviceUI.SetActive(true);
        }
        else if (behaviourUIType == BehaviourUIType.OneShotAniUI)
        {
             
        }
    }

    public void ChangeOnDeviceUI(bool show)
    {
        m_OnDeviceUI.SetActive(show);
    }

    /// <summary>
    /// Applies the lock only when the player's own item index is in the list, so lock changes for
    /// other items leave m_ForbiddenInvite untouched.
    /// </summary>
    public void ChangeDeviceInviteBtn(List<int> sceneItem, bool forbidden)
    {
        if (sceneItem.Contains(AmusementData.m_MeItemIndex))
        {
            m_ForbiddenInvite = forbidden;
            SetDeviceInviteBtn();
        }
    }

    //设置物件邀请按钮状态
    void SetDeviceInviteBtn()
    {
        // Starts from a disabled, white, invite-all state; the button is enabled below only if the
        // item exists, invites are not locked, the item allows invites and nobody else is on it.
        m_DeviceInviteBtn.isEnabled = false;
        m_DeviceInviteBtnLab.color = Color.white;
        m_DeviceInviteBtnLab.text = SystemTips.GetTipsContent("Amusement_InviteAll");//全部邀请

        SceneItem item = CSceneBehaviour.Current.GetSceneObjByIndex(AmusementData.m_MeItemIndex);
        if (item != null && !m_ForbiddenInvite && item.InviteType != (int)DeviceInviteType.None)
        {
            List<uint> idList = AmusementData.GetOtherPlayerOnItem
                (item.ItemIndex, AmusementData.m_MeInfo.m_RoleId);
            if (idList.Count == 0)
            {
                m_DeviceInviteBtn.isEnabled = true;
                m_DeviceInviteBtnLab.color = m_InviteBtnCor;
                string strContent = string.Empty;
                if (item.InviteType == (int)DeviceInviteType.All)
                {
                    strContent = "Amusement_InviteAll";
                }
                else if (item.InviteType == (int)DeviceInviteType.SameSex)
                {
                    strContent = NewPlayer.MainPlayer.RoleAttr.IsBoy ? "Amusement_InviteBoy" : "Amusement_InviteGirl";
                }
                else if (item.InviteType == (int)DeviceInviteType.DiffSex)
                {
                    strContent = NewPlayer.MainPlayer.RoleAttr.IsBoy ? "Amusement_InviteGirl" : "Amusement_InviteBoy";
                }
                // DeviceID 9 overrides the invite-type label: without an egg it offers creation.
                // With an egg whose end time is zero or less it offers opening. An egg still
                // running disables the button again while keeping the creation label.
                if (item.DeviceID == 9)
                {
                    strContent = "Amusement_CreateTimeEgg";
                    TimeEggInfo timeEgg = TimeEggData.GetTimeEggByID(AmusementData.m_SceneId);
                    if (timeEgg != null)
                    {
                        if (timeEgg.m_EndTime <= 0)
                        {
                            strContent = "Amusement_OpenTimeEgg";
                        }
                        else
                        {
                            m_DeviceInviteBtn.isEnabled = false;
                            m_DeviceInviteBtnLab.color = Color.white;
                        }
                    }
                }

                m_DeviceInviteBtnLab.text = SystemTips.GetTipsContent(strContent);
            }
        }
    }
    #endregion
    #region 缔结情侣

    //设置请求缔结情侣(配对)按钮状态
    void SetRequestCoupleBtn()
    {
        // Starts disabled and hidden; the button is made active and enabled only on an
        // express-love behaviour item when the player has no couple and someone else shares the
        // item.
        m_RequestCoupleBtn.isEnabled = false;
        m_RequestCoupleBtnLab.color = Color.white;

        m_RequestCoupleBtn.gameObject.SetActive(false);

        SceneItem item = CSceneBehaviour.Current.GetSceneObjByIndex(AmusementData.m_MeItemIndex);
        if (item != null &&
            item.SceneBehaviour.BehaviourID == BehaviourID.PlayerExpressLoveOnDevice)
        {
            m_RequestCoupleBtn.gameObject.SetActive(true);

            if (!CoupleData.m_HasCouple)
            {
                List<uint> idList = AmusementData.GetOtherPlayerOnItem
                    (AmusementData.m_MeItemIndex, AmusementData.m_MeInfo.m_RoleId);

                if (idList.Count > 0)
                {
                    m_RequestCoupleBtn.isEnabled = true;
                    m_RequestCoupleBtnLab.color = m_RequestCoupleBtnCor;
                }
            }
        }
        m_RequestCoupleBtn.gameObject.SetActive(false);
    }
    #endregion

    #region 服务器消息请求接口

    /// <summary>
    /// Resets the pose sequence locally before asking the server to stop the current pose, so the
    /// next action click starts from the first pose.
    /// </summary>
    public void RequestStopPose()
    {
        m_PoseIndex = 0;
        AmusementActionParam_StopPose stopPosePara = new AmusementActionParam_StopPose();
        MainLogic.SendMsg(new GameMsg_C2S_DoAmusementAction
        {
            m_ActionType = stopPosePara.ActionType,
            m_Param = stopPosePara
        });
    }

    /// <summary>
    /// Sends a device invite as an amusement action carrying only the target role id; the server's
    /// response arrives as an action success of the response type.
    /// </summary>
    public void RequestInviteDevice(uint roleID)///小组件邀请玩家
    {
        AmusementActionParam_Invite inviteParam = new AmusementActionParam_Invite();
        inviteParam.m_RoleID = roleID;
        MainLogic.SendMsg(new GameMsg_C2S_DoAmusementAction
        {
            m_ActionType = inviteParam.ActionType,
            m_Param = inviteParam
        });
    }

    /// <summary>
    /// The public Request methods below only wrap their arguments in a message and send it; results
    /// come back through the handlers registered in Start.
    /// </summary>
    public void RequestInvitePlayer(List<uint> inviteList)
    {
        GameMsg_C2S_InviteAmusementPlayer msg = new GameMsg_C2S_InviteAmusementPlayer();
        msg.mInviteList = inviteList;
        MainLogic.SendMsg(msg);
    }

    public void RequestChangeInfo(string newName, string newPwd)
    {
        GameMsg_C2S_ChangeAmusementRoomInfo msg = new GameMsg_C2S_ChangeAmusementRoomInfo();
        msg.m_NewName = newName;
        msg.m_NewPwd = newPwd;
        MainLogic.SendMsg(msg);
    }

    public void RequestSetHost(uint roleID)
    {
        GameMsg_C2S_ChangeAmusementRoomHost msg = new GameMsg_C2S_ChangeAmusementRoomHost();
        msg.m_NewHostID = roleID;
        MainLogic.SendMsg(msg);
    }

    public void RequestKickPlayer(uint roleID)
    {
        GameMsg_C2S_KickAmusementPlayer msg = new GameMsg_C2S_KickAmusementPlayer();
        msg.m_RoleId = roleID;
        MainLogic.SendMsg(msg);
    }

    public void RequestAddToDanceGroup(uint roleID)
    {
        MainLogic.RequestAddToDanceGroup(roleID);
    }
    #endregion
    #region 时间蛋
    /// <summary>
    /// On game start, an occupied DeviceID 1 item closes the invite panel so the player cannot keep
    /// inviting onto it.
    /// </summary>
    void OnAmusementEvent(GameMsgBase msg)
    {
        GameMsg_S2C_AmusementEventNotic eventNoticMsg = (GameMsg_S2C_AmusementEventNotic)msg;
        //游戏开始事件,物件可能被占用了，改变邀请情侣的按钮状态
        if (eventNoticMsg.m_EventID == (int)AMUSEMENT_EVENT_TYPE.AET_GAME_START)
        {
            SceneItem item = CSceneBehaviour.Current.GetSceneObjByIndex(AmusementData.m_MeItemIndex);
            if (item != null && item.DeviceID == 1)
            {
                m_Invite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// After an egg sync the time-egg control is rebuilt and both device buttons recomputed, since
    /// egg existence and end time drive SetDeviceInviteBtn.
    /// </summary>
    void OnSyncRoleTimeEggInfo(GameMsgBase msg)
    {
        if (m_TimeEggCtrl != null)
        {
            m_TimeEggCtrl.Init();
        }
        SetDeviceInviteBtn();   //刷新邀请按钮状态
        SetRequestCoupleBtn();  //刷新请求缔结情侣按钮状态
    }

    void OnClickOpenEggAloneBtn()
    {
        // Opening alone goes through a yes/no confirmation; OpegEggAloneBk runs only on yes.
        TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("TimeEgg_OpenEggAlone"), OpegEggAloneBk);
    }

    void OpegEggAloneBk()
    {
        GameMsg_C2S_DoAmusementAction paramMsg = new GameMsg_C2S_DoAmusementAction();
        AmusementActionParam_OpenTimeEgg param = new AmusementActionParam_OpenTimeEgg();
        // Open type 2 is sent as is; the reward window later shows the open type returned by the
        // server.
        param.m_bOpenType = 2;
        paramMsg.m_ActionType = param.ActionType;
        paramMsg.m_Param = param;
        MainLogic.SendMsg(paramMsg);
    }
    #endregion
}
