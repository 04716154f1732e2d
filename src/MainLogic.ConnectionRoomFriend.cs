/*
 * Handles server messages that reach the main logic object, covering connect and disconnect,
 * logout and Esc exit, role creation and world entry, currency refresh, the room and match
 * lifecycle, line switching, room teams, heart beats, and the friend and black lists. Each
 * incoming message passes through OnProcessMsg to NetMsgMap, which hands it to a handler. The
 * handlers cast it to its concrete type and write the result into shared static stores such as
 * RoomData, FriendData, ThirdData and the main player's PlayerAttr. The ThirdPlatformFlag switch
 * flags and the pending m_LoginMsg are shared between the handlers, so logout, disconnect and
 * reconnect depend on the order in which these methods run.
 */
using System;

using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Setting;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.HeartBeat;
using PrideLor.Client.Network.SwitchLine;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.SystemSetting;

public partial class MainLogic : NetMonoBehaviour
{
    /// <summary>
    /// Every message given to this method goes to NetMsgMap.DispatchNetMsg. Handlers that use a
    /// direct cast throw InvalidCastException on a message of the wrong type, while those that use
    /// "as" get null.
    /// </summary>
    private void OnProcessMsg(GameMsgBase Msg)
    {
        NetMsgMap.DispatchNetMsg(Msg);
    }

    /// <summary>
    /// The logout message is sent first, and the confirmation box appears only when
    /// LoginoutCallback runs.
    /// </summary>
    public static void OnPressEsc()
    {
        PCommonLogic.SendLoginOutMessage(LoginoutCallback);
    }
    
    private static void LoginoutCallback()
    {
        // The "All_EscPressed" tip text is the question in a Yes/No box. Only Yes has an action,
        // and No closes the box with no callback.
        string content = SystemTips.GetTipsContent("All_EscPressed");
        GameExitControl.ShowYesNoBox(content, OnEscYes, null);
    }

    /// <summary>
    /// The action depends on GlobalValue.s_Platform. Some platform values resend the logout message
    /// before quitting, and one of them ends through the Android activity without reaching
    /// Application.Quit. The empty branch, like any value not listed, falls through to
    /// Application.Quit.
    /// </summary>
    private static void OnEscYes()
    {
        if (GlobalValue.s_Platform == Platform_Type.UCWeb)
        {
            PCommonLogic.SendLoginOutMessage(LoginoutCallback);
        }
        else if (GlobalValue.s_Platform == Platform_Type.I4399)
        {
            PCommonLogic.SendLoginOutMessage( LoginoutCallback);
        }
        else if (GlobalValue.s_Platform == Platform_Type.ALIBABA)
        {
            PCommonLogic.SendLoginOutMessage( LoginoutCallback);
            // Unity's AndroidJavaClass bridge gets the current activity and calls its "existGame"
            // method. The using blocks release both Java references before the early return.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("existGame");
                }
            }
            return;
        }
        else if (GlobalValue.s_Platform == Platform_Type.YYGAME)
        {
        }
        else if(GlobalValue.s_Platform == Platform_Type.SY37)
        {
            PCommonLogic.SendLoginOutMessage(LoginoutCallback);
        }

        Application.Quit();
    }

    /// <summary>
    /// Music, guide and font cleanup run on every disconnect, before the handler chooses between a
    /// silent teardown and a confirmation box.
    /// </summary>
    private void OnDisconnect(GameMsgBase msg)
    {
        //退出声音控制
        MediaPlayerControl.StopMusic();

        ProcGuideControl.HideGuide();

        GuideArrowControl.DettachGuideArrow();

        UIFont.ClearDynamicFontImmediate();

        // A disconnect that happens while the application was paused skips the box. The flag is
        // reset first, so a later disconnect shows the box again.
        if (MainGame.maingame.ApplicationPause)
        {
            MainGame.maingame.ApplicationPause = false;
            OnDisconnOK();
            return;
        }

        // When a player switch is under way, set for example by MessageLogoutListener, the
        // disconnect is expected and the handler goes straight to teardown and reconnect.
        if (ThirdPlatformFlag.s_bSwitchPlayer || ThirdPlatformFlag.s_bSwitchPlayer_VN)
        {
            OnDisconnOK();
            return;
        }
        // notice 2 logout!
        string content = SystemTips.GetTipsContent("All_Disconnect");
        // OnDisconnOK runs only after the player presses Yes, so teardown and reconnect wait for
        // that press.
        GameExitControl.ShowYesBox(content, OnDisconnOK);
    }

    /// <summary>
    /// When the connection fails, an OK box appears with no callback and m_LoginMsg is kept. When
    /// it succeeds, the pending login message is sent once and cleared so that a later connect does
    /// not resend it.
    /// </summary>
    private void OnConnected(GameMsgBase msg)
    {
        GAMEMSG_SYSTEM_connect sc = (GAMEMSG_SYSTEM_connect)msg;
        if (!sc.m_bSucceed)
        {
            string content = SystemTips.GetTipsContent("All_ConnectFail");
            GameExitControl.ShowYesBox(content, null);
        }
        else
        {
            // send msg
            if (m_LoginMsg != null)
            {
                m_NetConn.SendMessage(m_LoginMsg);
                m_LoginMsg = null;
                // The VN switch flag is cleared only here, once its login has been sent.
                ThirdPlatformFlag.s_bSwitchPlayer_VN = false;
            }
        }
    }

    /// <summary>
    /// Tears down in a fixed order: data stores, player and guide objects, all UI, then any active
    /// novice teaching. ReconnectLogin runs last, after every earlier step has finished.
    /// </summary>
    private void OnDisconnOK()
    {
        DestroyExtraData();
        DestroyMainPlayerData();
        ChatData.ClearAdminCache();

        DestroyMainPlayer();
        DestroyGuideNpc();

        UIMgr.DestoryAllUI();

        // A scene may have no NoviceTeachScene component, in which case nothing is stopped.
        if (CSceneBehaviour.Current != null)
        {
            NoviceTeachScene teach = CSceneBehaviour.Current.GetComponent<NoviceTeachScene>();
            if (teach !=null)
            {
                teach.StopNoviceTeach();//断开连接强制关闭新手教学
            }
        }
        
        ReconnectLogin();
    }

    private void OnMessageLogout()
    {
        // MessageLogoutListener runs once SwitchingControl has finished waiting, not at once.
        SwitchingControl.AttachWaitEnd(MessageLogoutListener);
    }
    private void MessageLogoutListener()
    {
        // The flag must be set before the logout is sent, because the disconnect that follows
        // reads it in OnDisconnect to skip the confirmation box.
        ThirdPlatformFlag.s_bSwitchPlayer = true;
        GameMsg_C2S_PlayerLogout outMsg = new GameMsg_C2S_PlayerLogout();
        SendMsg(outMsg);
    }

    /// <summary>
    /// Clears the previous session's UI, data, player, guide NPC and dynamic fonts before syncing
    /// from the new role message, so that no stale state is mixed with the new role.
    /// </summary>
    private void OnCreateRole(GameMsgBase msg)
    {
        UIMgr.DestoryAllUI();

        DestroyExtraData();
        DestroyMainPlayerData();

        DestroyMainPlayer();
        DestroyGuideNpc();

        UIFont.ClearDynamicFontImmediate();

        GameMsg_S2C_CreateRoleSuc pMsg = (GameMsg_S2C_CreateRoleSuc)msg;
        _SyncExtraData(pMsg);

        // For these platform values the whole payment string is the account ID, and the server ID
        // is left unchanged.
        if(GlobalValue.s_Platform == Platform_Type.SGMY 
            || GlobalValue.s_Platform == Platform_Type.Efunfun 
            || GlobalValue.s_Platform == Platform_Type.THAILAND)
        {
           string AccountId = pMsg.m_strPayment;
           ThirdData.m_AccountId = AccountId;
        }
        else
        {
            // The payment string is split on underscores. "1001_25" gives AccountId "1001" and
            // ServerId "25". "a_b_c" uses only "a" and "b". A string with no underscore leaves
            // ThirdData unchanged.
            string[] arry = pMsg.m_strPayment.Split('_');
            if (arry.Length >= 2)
            {
                ThirdData.m_AccountId = arry[0];
                ThirdData.m_ServerId = arry[1];
            }
        }

        // The value saved is ThirdData.m_LastServerId, not the m_ServerId parsed just above.
        SaveLastServer(ThirdData.m_LastServerId);

        // The coroutine runs on MainGame.maingame rather than on this object.
        MainGame.maingame.StartCoroutine(_EnterTheWorld(pMsg));
    }

    private void SaveLastServer(int serverId)
    {
      PlayerSetting.LastServerID = serverId;
    }

    private void OnRequireRole(GameMsgBase bMsg)
    {
        // Hides the loading screen and stores the loading advertisement from the message for
        // SystemManager.
        LoadingControl.ShowLoading(false);

        GameMsg_S2C_RequireCreateRole msg = (GameMsg_S2C_RequireCreateRole)bMsg;
        SystemManager.SysMgr.m_LoadingAD = msg.m_LoadingAD;
    }

    private void OnBeAskedFor(GameMsgBase msg)
    {
        GameMsg_S2C_MallMallBeAskedFor pMsg = (GameMsg_S2C_MallMallBeAskedFor)msg;

		// Requests from a role on the black list are dropped without any notice. All other
		// requests are queued as message boxes that carry the sender's name.
		bool inBlackList = FriendData.IsInBlackList(pMsg.nAskForRoleID);
		if (!inBlackList)
		{
			MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_AskForBy, pMsg, pMsg.strAskForRoleName);
		}
    }
    
    /// <summary>
    /// Pt and PtTotal come from the same message. If RoleAttr is null the update is dropped without
    /// a log, unlike OnRefreshPtBind.
    /// </summary>
    private void OnRefreshPt(GameMsgBase msg)
    {
        if (msg == null)
        {
            return;
        }
        GameMsg_S2C_RefreshPt gMsg = (GameMsg_S2C_RefreshPt)msg;

        if (gMsg != null)
        {
            // NewPlayer.MainPlayer is read without a null check, and only RoleAttr is tested.
            PlayerAttr roleAttr = NewPlayer.MainPlayer.RoleAttr;
            if (roleAttr != null)
            {
                roleAttr.Pt = gMsg.nPt;
                roleAttr.PtTotal = gMsg.m_nMCoinCount;
            }
        }
    }

    /// <summary>
    /// Uses a direct cast with no null guard, and logs an error when the attribute object is
    /// missing.
    /// </summary>
    private void OnRefreshPtBind(GameMsgBase bMsg)
    {
        GameMsg_S2C_RefreshPtBind msg = (GameMsg_S2C_RefreshPtBind)bMsg;

        PlayerAttr roleAttr = NewPlayer.MainPlayer.RoleAttr;
        if (roleAttr != null)
        {
            roleAttr.PtBind = msg.nPtBind;
        }
        else
        {
            Debug.LogError("Refresh bind MB failed. PlayerAttr can not be null.");
        }
    }

    /// <summary>
    /// Follows the same pattern as OnRefreshPt, with Money as the only field.
    /// </summary>
    private void OnRefreshMoney(GameMsgBase msg)
    {
        if (msg == null)
        {
            return;
        }
        GameMsg_S2C_RefreshMoney gMsg = (GameMsg_S2C_RefreshMoney)msg;

        if (gMsg != null)
        {
            PlayerAttr roleAttr = NewPlayer.MainPlayer.RoleAttr;
            if (roleAttr != null)
            {
                roleAttr.Money = gMsg.nMoney;
            }
        }
    }

    /// <summary>
    /// Follows the same pattern again, with Change as the only field.
    /// </summary>
    private void OnRefreshChange(GameMsgBase msg)
    {
        if (msg == null)
        {
            return;
        }
        GameMsg_S2C_RefreshChange gMsg = (GameMsg_S2C_RefreshChange)msg;

        if (gMsg != null)
        {
            PlayerAttr roleAttr = NewPlayer.MainPlayer.RoleAttr;
            if (roleAttr != null)
            {
                roleAttr.Change = gMsg.nChange;
            }
        }
    }

    /// <summary>
    /// Room info is stored before the switch coroutine starts, so SwitchToRoom can read the new
    /// room.
    /// </summary>
    private void OnCreateRoom(GameMsgBase msg)
    {
        GameMsg_S2C_CreateRoomSuc create = (GameMsg_S2C_CreateRoomSuc)msg;
        RoomData.Serialize(create.m_RoomInfo);
        MainGame.maingame.StartCoroutine(SwitchToRoom());
    }
    /// <summary>
    /// Stores the male and female default clothes that the live lobby reply sends.
    /// </summary>
    private void OnEnterLiveLobbyRes(GameMsgBase msg)
    {
        GameMsg_S2C_EnterLiveLobbyRes enter = msg as GameMsg_S2C_EnterLiveLobbyRes;
        RoomData.UpdateDefaultCloth(enter.m_MaleDefaultCloth, enter.m_FemaleDefaultCloth);
    }
    /// <summary>
    /// Follows the same order as OnCreateRoom: live room data first, then the switch coroutine.
    /// </summary>
    private void OnCreateLiveRoomSuc(GameMsgBase msg)
    {
        GameMsg_S2C_CreateLiveRoomSuc create = (GameMsg_S2C_CreateLiveRoomSuc)msg;
        RoomData.SerializeLiveRoom(create.m_RoomInfo);
        MainGame.maingame.StartCoroutine(SwitchToLiveRoom());
    }

    /// <summary>
    /// An automatic match stores the room, then prepares it with true as the first argument, where
    /// the manual path in OnPrepareRoom passes false. After that it moves from the lobby to the
    /// match stage.
    /// </summary>
    private void OnAutoMatch(GameMsgBase msg)
    {
        GameMsg_S2C_PrepareMatch match = (GameMsg_S2C_PrepareMatch)msg;
        RoomData.Serialize(match.m_RoomInfo);
        RoomData.PrepareRoom(true, match.m_nPlayScene, match.m_nPlayMusic, (SongMode)match.m_nPlayMode, (SongLevel)match.m_nPlayLevel, match.m_strCheckKey);
        MainGame.maingame.StartCoroutine(LobbyUI_Ctrl.lobbycontrol.LobbyToMatch(match.m_szStage));
    }

    private void OnQuitRoom(GameMsgBase msg)
    {
        // The integer fields are cast to the quit type, the destination and the kicked role before
        // the coroutine starts.
        GameMsg_S2C_QuitRoomSuc quit = (GameMsg_S2C_QuitRoomSuc)msg;
        MainGame.maingame.StartCoroutine(QuitFromRoom((RoomQuitType)quit.m_nQuitType, (RoomQuitTo)quit.m_nQuitTo, quit.m_nRoleIDKicked));

        //退出房间时删除入场背景动画
        NewPlayer.MainPlayer.UnloadVIPEnterRoomEffect();
    }

    private void OnPrepareRoom(GameMsgBase msg)
    {
        // Progress is reported as 0 before preparation and as 5 after it, ahead of the coroutine
        // that loads the stage with the countdown time.
        RequestProgressMsg(0);

        GameMsg_S2C_PrepareRoom prepare = (GameMsg_S2C_PrepareRoom)msg;
        RoomData.PrepareRoom(false, prepare.m_nScene, prepare.m_nMusic, (SongMode)prepare.m_nMode, (SongLevel)prepare.m_nLevel, prepare.m_strCheckKey);
        RequestProgressMsg(5);
        MainGame.maingame.StartCoroutine(RoomToMatch(prepare.m_szStage, prepare.m_CountDownTime));
    }

    private void OnStartRoom(GameMsgBase msg)
    {
        // The dancer state is set to Start before RoomStart runs.
        RoomData.SyncState(RoleRoomType.Dancer, RoleRoomState.Start);
        RoomData.RoomStart();
    }

    private void OnEndRoom(GameMsgBase msg)
    {
        GameMsg_S2C_EndRoomSuc end = (GameMsg_S2C_EndRoomSuc)msg;
        RoomData.SyncState(RoleRoomType.Dancer, RoleRoomState.End);
        // Each dancer field is a parallel array from the message, passed in the order that
        // SyncMark takes.
        RoomData.SyncMark(RoleRoomType.Dancer, end.m_szDancerPlace, end.m_szDancerGrade, end.m_szDancerMark, end.m_szDancerExp, end.m_szDancerPerfect, end.m_szDancerCool, end.m_szDancerGood, end.m_szDancerBad, end.m_szDancerMiss, end.m_szDancerSpecial);
        RoomData.SyncTeamMark(end.m_szDanceTeamMark);
        RoomData.SyncHeartBeatMark(end.m_HeartBeatMarkInfo);
        // RoomEnd runs last, once the state and the dancer, team and heart beat marks have all
        // been stored.
        RoomData.RoomEnd();
    }

    private void OnEnterPlayer(GameMsgBase msg)
    {
        GameMsg_S2C_EnterPlayer entry = (GameMsg_S2C_EnterPlayer)msg;
        RoomData.EnterPlayer(entry.m_PlayerInfo);
    }

    private void OnQuitPlayer(GameMsgBase msg)
    {
        GameMsg_S2C_QuitPlayer quit = (GameMsg_S2C_QuitPlayer)msg;
        // Removes the player at the given role type and position.
        RoomData.QuitPlayer((RoleRoomType)quit.m_nRoleRoomType, quit.m_nRoleRoomPos);

        // A host type of 0 means the host did not change, and then no reassignment takes place.
        if (quit.m_nHostRoomType != 0)
        {
            RoomData.ReassignHost((RoleRoomType)quit.m_nHostRoomType, quit.m_nHostRoomPos, (RoleRoomState)quit.m_nHostRoomState, quit.m_strRoomPwd);
        }
    }

    private void OnQuitMany(GameMsgBase msg)
    {
        GameMsg_S2C_QuitMany quit = (GameMsg_S2C_QuitMany)msg;
        // Every listed position is removed with the same role type. The host is reassigned at most
        // once, after all removals are done.
        for (int i = 0; i < quit.m_lstRoleRoomPos.Count; ++i)
        {
            RoomData.QuitPlayer((RoleRoomType)quit.m_nRoleRoomType, quit.m_lstRoleRoomPos[i]);
        }

        if (quit.m_nHostRoomType != 0)
        {
            RoomData.ReassignHost((RoleRoomType)quit.m_nHostRoomType, quit.m_nHostRoomPos, (RoleRoomState)quit.m_nHostRoomState, quit.m_strRoomPwd);
        }
    }

    private void OnChangeRoomInfo(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeRoomInfoSuc info = (GameMsg_S2C_ChangeRoomInfoSuc)msg;
        RoomData.ChangeInfo(info.m_strRoomName, info.m_strRoomPwd, info.m_bHasPwd);
    }
    
    private void OnChangeMusicInfo(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeMusicInfoSuc music = (GameMsg_S2C_ChangeMusicInfoSuc)msg;
        RoomData.ChangeChoosedMusic(music.m_nScene, music.m_nMusic, (SongMode)music.m_nMode, (SongLevel)music.m_nLevel);
    }
    
    private void OnChangeRoleType(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeRoleRoomTypeSuc type = (GameMsg_S2C_ChangeRoleRoomTypeSuc)msg;
        RoomData.ChangeType((RoleRoomType)type.m_nSrcRoleRoomType, type.m_nSrcRoleRoomPos, (RoleRoomType)type.m_nDesRoleRoomType, type.m_nDesRoleRoomPos, (RoleRoomState)type.m_nRoleRoomState,(RoomTeamColor)type.m_nRoleTeamColor);
    }

    private void OnChangeRoleState(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeRoleRoomStateSuc state = (GameMsg_S2C_ChangeRoleRoomStateSuc)msg;
        RoomData.ChangeState((RoleRoomType)state.m_nRoleRoomType, state.m_nRoleRoomPos, (RoleRoomState)state.m_nRoleRoomState);
    }
    private void OnChangeRoomPosState(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeRoomPosStateSuc stateMsg = (GameMsg_S2C_ChangeRoomPosStateSuc)msg;
        RoomData.ChangeRoomPosState((RoleRoomType)stateMsg.m_nRoleRoomType, stateMsg.m_nRoleRoomPos, (RoomPosState)stateMsg.m_nRoomPosState);
    }

    private void OnSetHostSuc(GameMsgBase msg)
    {
        GameMsg_S2C_PromoteRoomOwnerSuc host = (GameMsg_S2C_PromoteRoomOwnerSuc)msg;
		// Both host types must be nonzero. The new host is assigned before the old one is
		// dismissed, and the room password travels with the new host.
		if (host.m_nNewHostType != 0 && host.m_nOldHostType != 0)
		{
        	RoomData.ReassignHost((RoleRoomType)host.m_nNewHostType, host.m_nNewHostPos, (RoleRoomState)host.m_nNewHostState, host.m_strRoomPwd);
        	RoomData.DismissOldHost((RoleRoomType)host.m_nOldHostType, host.m_nOldHostPos, (RoleRoomState)host.m_nOldHostState);
		}
    }

    private void OnGetSwitchLineRes(GameMsgBase pMsgBase)
    {
        GameMsg_S2C_SwitchLineRes msg = (GameMsg_S2C_SwitchLineRes)pMsgBase;
        // A result of 0 shows nothing. A null message also returns at this point, but the direct
        // cast above throws before it on a message of the wrong type.
        if (msg == null || msg.m_Res == 0)
        {
            return;
        }

        if (msg.m_Res == (int)GameMsg_S2C_SwitchLineRes.EResType.ENoLineExist)
        {//不存在的线
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("SwitchLine_NoExist"), null);
        }
        else if (msg.m_Res == (int)GameMsg_S2C_SwitchLineRes.EResType.EFull)
        {//满员
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("SwitchLine_Full"), null);
        }
        else if (msg.m_Res == (int)GameMsg_S2C_SwitchLineRes.EResType.EPackageLimit)
        {//切线资源限制
            // The resource limit offers a download prompt only when the package type is New, and
            // GlobalValue.PackageSize is passed as a tip argument. Other package types see an OK
            // box only.
            if (GlobalValue.s_PackageType == Package_Type.New)
            {
                TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("UpdateResource_NewToNormal", string.Empty, GlobalValue.PackageSize), OnSwitchLineCallback, null);
            }
            else
            {
                TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("UpdateResource_NormalToNew"), null);
            }
        }
        else
        { 
            // Any result code not handled above shows the generic switch-line error.
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("SwitchLine_Error"), null);
        }
    }

    void OnSwitchLineCallback()
    {
        // Runs only when Yes is pressed on the package-limit prompt.
        GlobalFunc.ShowDownloadPackage();   
    }

    private void OnSwitchRoomTeamModeSuc(GameMsgBase msg)
    {
        GameMsg_S2C_SwitchRoomTeamModeSuc switchMsg = msg as GameMsg_S2C_SwitchRoomTeamModeSuc;
        // Uses an "as" cast, so a message of the wrong type fails with a null reference when it is
        // read.
        RoomData.SetDanceMode((RoomDanceMode)switchMsg.m_TeamType);
    }

    private void OnJoinRoomTeamSuc(GameMsgBase msg)
    {
        GameMsg_S2C_JoinRoomTeamSuc joinMsg = msg as GameMsg_S2C_JoinRoomTeamSuc;
        // The team joined is written against the local player's role ID from RoomData.Me.
        RoomData.SetRoomPlayerTeamInfo(RoomData.Me.RoleID, (RoomTeamColor)joinMsg.m_TeamType);
    }

    private void OnUpdateRoleRoomTeamInfo(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateRoleRoomTeamInfo updateMsg = msg as GameMsg_S2C_UpdateRoleRoomTeamInfo;
        // Updates the team colour of one role, found by role ID.
        RoomData.SetRoomPlayerTeamInfo(updateMsg.m_RoleTeamInfo.m_nRoleID, (RoomTeamColor)updateMsg.m_RoleTeamInfo.m_eRoomTeamColor);
    }

    private void OnUpdateWholeRoomTeamInfo(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateWholeRoomTeamInfo updateMsg = msg as GameMsg_S2C_UpdateWholeRoomTeamInfo;
        // The dance mode is set before the full team list is applied.
        RoomData.SetDanceMode((RoomDanceMode)updateMsg.m_RoomDanceMode);
        RoomData.UpdateWholeRoomTeamInfo(updateMsg.m_ListRoleRoomTeamInfo);
    }

    private void OnHeartBeatRequest(GameMsgBase msg)
    {
        // Each request gets an empty response at once.
        GameMsg_HeartBeatResponse rspMsg = new GameMsg_HeartBeatResponse();
        SendMsg(rspMsg);
    }
    
    private void OnAcceptFriendSuc(GameMsgBase pMsg)
    {
        GameMsg_S2C_AcceptApplicationSuc acceptSuc = (GameMsg_S2C_AcceptApplicationSuc)pMsg;
        FriendMsgInfo friendMsgInfo = acceptSuc.m_FriendInfo;
        // Only a role ID greater than 0 is accepted. Other IDs are logged and change nothing.
        if (friendMsgInfo.m_nRoleID > 0)
        {
            FriendInfo friendInfo = new FriendInfo();
            friendInfo.SetFriendMsgInfo(friendMsgInfo);
            FriendData.AddFriendList(friendInfo);
            // Adding a friend also takes that role off the black list, so the two lists do not
            // share the entry.
            FriendData.RemoveFromBlackList(friendMsgInfo.m_nRoleID);

            string tmpStr = SystemTips.GetTipsContent("Fri_AddFriendSuc", string.Empty, FriendData.GetFriendDisplayName(friendMsgInfo.m_nRoleID, friendMsgInfo.m_strName));
            AddChatHint(ChatChannel.System, tmpStr);
            // Broadcasts the friend count after the add. DONT_REQUIRE_LISTENER lets the broadcast
            // go ahead when no listener is registered.
            Messenger<uint>.Broadcast("QuestFriend", (uint)(FriendData.m_FriendList.Count), MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            Debug.LogError("Friend Role id can not be negative number.");
        }
    }

    private void OnAcceptFriendFail(GameMsgBase pMsg)
    {
        GameMsg_S2C_AcceptApplicationFail acceptFail = (GameMsg_S2C_AcceptApplicationFail)pMsg;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(acceptFail.m_strError), null);
    }

    /// <summary>
    /// Follows the same flow as OnAcceptFriendSuc for the other side of the request, except that an
    /// ID of 0 or less is ignored without a log.
    /// </summary>
    private void OnNotityHasBeenAcceptedMsg(GameMsgBase pMsg)
    {
        GameMsg_S2C_NotifyHasBeenAccepted notifyMsg = (GameMsg_S2C_NotifyHasBeenAccepted)pMsg;
        FriendMsgInfo friendMsgInfo = notifyMsg.m_FriendInfo;
        if (friendMsgInfo.m_nRoleID > 0)
        {
            FriendInfo friendInfo = new FriendInfo();
            friendInfo.SetFriendMsgInfo(friendMsgInfo);
            FriendData.AddFriendList(friendInfo);
            FriendData.RemoveFromBlackList(friendMsgInfo.m_nRoleID);

            string tmpStr = SystemTips.GetTipsContent("Fri_AddFriendSuc", string.Empty, FriendData.GetFriendDisplayName(friendMsgInfo.m_nRoleID, friendMsgInfo.m_strName));
            AddChatHint(ChatChannel.System, tmpStr);
            Messenger<uint>.Broadcast("QuestFriend", (uint)(FriendData.m_FriendList.Count), MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnBlackListAddSucc(GameMsgBase pMsg)
    {
        GameMsg_S2C_AddBlackListSuc addBlackSuc = (GameMsg_S2C_AddBlackListSuc)pMsg;
        FriendMsgInfo friendMsgInfo = addBlackSuc.m_FriendInfo;
        FriendInfo friendInfo = new FriendInfo();
        friendInfo.SetFriendMsgInfo(friendMsgInfo);

        // Both branches add the role to the black list. A current friend is also removed from the
        // friend list afterwards.
        if (FriendData.IsInFriendList(friendMsgInfo.m_nRoleID))
        {
            FriendData.AddBlackList(friendInfo);
            FriendData.RemoveFromFriendList(friendMsgInfo.m_nRoleID);
        }
        else
        {
            FriendData.AddBlackList(friendInfo);
        }

        // The display name is built from the FriendInfo made from the message.
        string tmpStr = SystemTips.GetTipsContent("Fri_AddBlakListSuc", string.Empty, FriendData.GetFriendDisplayName(friendInfo));
        AddChatHint(ChatChannel.System, tmpStr);
    }

    private void OnBlackListAddFail(GameMsgBase pMsg)
    {
        GameMsg_S2C_AddBlackListFail addFail = (GameMsg_S2C_AddBlackListFail)pMsg;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(addFail.m_strError), null);
    }

    private void OnBlackFriendRemoveSuc(GameMsgBase pMsg)
    {
        GameMsg_S2C_RemoveBlackListSuc removeFriendSuc = (GameMsg_S2C_RemoveBlackListSuc)pMsg;
        // RemoveFromBlackList returns the removed entry, and a null result means no entry was
        // removed and no hint is shown.
        FriendInfo friend = FriendData.RemoveFromBlackList(removeFriendSuc.m_nRoleId);
        if (friend != null)
        {
            string tmpStr = SystemTips.GetTipsContent("Fri_RemoveBlackSuc", string.Empty, friend.m_strRoleName);
            AddChatHint(ChatChannel.System, tmpStr);
        }
    }

    private void OnBlackFriendRemoveFail(GameMsgBase pMsg)
    {
        GameMsg_S2C_RemoveBlackListFail removeFail = (GameMsg_S2C_RemoveBlackListFail)pMsg;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(removeFail.m_strError), null);
    }

    private void OnUpdateFriendInfo(GameMsgBase pMsg)
    {
        GameMsg_S2C_UpdateFriendInfo updateFriendInfo = (GameMsg_S2C_UpdateFriendInfo)pMsg;
        FriendMsgOnlineInfo friendMsgInfo = updateFriendInfo.m_FriendInfo;
        // The online info from the message is wrapped in a new FriendInfo before UpdateFriendList.
        FriendInfo friendInfo = new FriendInfo();
        friendInfo.SetFriendMsgInfo(friendMsgInfo);
        FriendData.UpdateFriendList(friendInfo);
    }

    private void OnFriendRemoveSuc(GameMsgBase pMsg)
    {
        GameMsg_S2C_RemoveFriendSuc removeFriendSuc = (GameMsg_S2C_RemoveFriendSuc)pMsg;
        // A hint appears only when an entry was removed, using the name of the returned
        // FriendInfo.
        FriendInfo friend = FriendData.RemoveFromFriendList(removeFriendSuc.m_nRoleId);
        if(friend != null)
        {
            string tmpStr = SystemTips.GetTipsContent("Fri_RemoveBlackSuc", string.Empty, friend.m_strRoleName);
            AddChatHint(ChatChannel.System, tmpStr);
        }
    }

    private void OnFriendRemoveFail(GameMsgBase pMsg)
    {
        GameMsg_S2C_RemoveFriendFail removeFail = (GameMsg_S2C_RemoveFriendFail)pMsg;
        // The error field of the message is used as the tip key, as in the other failure handlers.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(removeFail.m_strError), null);
    }
}
