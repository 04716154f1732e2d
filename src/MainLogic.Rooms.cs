/*
 * Handles the studio, amusement-room, live-room and room-reward messages, storing their data in
 * StudioData, AmusementData, RoomData and TimeEggData. The two scene switches are coroutines
 * started on MainGame.maingame. Each one shows the switching screen, loads its scene, builds the
 * roles, adds a scene component to the current scene's object and opens the room's window, then
 * clears a creating flag and hides the switching screen. Studio and amusement invitations share
 * one path: a blacklisted inviter is refused with an automatic reply, and any other invitation is
 * queued in the message box, which later calls a Show method named by string. That method opens a
 * yes/no box whose answer is sent back with the room id.
 */
using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.Studio;

/// <summary>
/// The handlers of the studio, the amusement rooms, the live room and the room's rewards, and the
/// switches into the studio and amusement scenes.
/// </summary>
public partial class MainLogic : NetMonoBehaviour
{
    /// <summary>
    /// Scene names given to LoadScene; each must match a scene the loader can find.
    /// </summary>
    private const string c_StudioScene = "Stage_studio";
    private const string c_AmusementScene = "Stage_amusement";

    #region studio
    private void OnEnterStudioSuc(GameMsgBase msg)
    {
        GameMsg_S2C_EnterStudioSuc enter = (GameMsg_S2C_EnterStudioSuc)msg;
        StudioData.SerializeStudio(enter.m_StudioMsgInfo);
        MainGame.maingame.StartCoroutine(SwitchToStudio());
    }

    /// <summary>
    /// The studio scene with its roles, its own models and the studio window.
    /// </summary>
    private static IEnumerator SwitchToStudio()
    {
        // The flag stays true for the whole switch and is cleared only after the last step, so
        // code reading it can tell that the studio is still being built.
        StudioData.m_IsCreatingStudio = true;
        // Each nested iterator is stepped by hand, one frame per MoveNext. The values it yields
        // are not passed up, so an inner wait object only costs one frame here.
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
        {
            yield return null;
        }
        // The steps run strictly in order, each finished before the next begins: switching screen,
        // scene, room animations, players, NPCs, scene component, window.
        itor = LoadScene(c_StudioScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        // The roles' stand and greeting clips, as in a room (PlayerStudioStyle adds them).
        itor = AnimationLoader.LoadRoomSceneAnimation();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = StudioData.CreateStudioPlayer();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = StudioData.CreateStudioNPC();
        while (itor.MoveNext())
        {
            yield return null;
        }
        // If no scene behaviour is current after loading, no StudioScene is added, and the window
        // still opens.
        if (CSceneBehaviour.Current != null)
        {
            // PlayerEnterScene(true) is called here but not stepped like the amusement scene's, so
            // it only runs as far as a plain call goes.
            StudioScene curScene = CSceneBehaviour.Current.gameObject.AddComponent<StudioScene>();
            curScene.PlayerEnterScene(true);
        }
        itor = UIMgr.ShowUIAsync(UIFlag.UI_Studio_Interior, null);
        while (itor.MoveNext())
        {
            yield return null;
        }
        StudioData.m_IsCreatingStudio = false;
        SwitchingControl.HideSwitching();
    }

    /// <summary>
    /// The role left the studio (its own leave, or the host's kick).
    /// </summary>
    private void OnQuitStudioSuc(GameMsgBase msg)
    {
        GameMsg_S2C_QuitStudioSuc quit = (GameMsg_S2C_QuitStudioSuc)msg;
        // A role id of 0 is treated like the main player's own id, so it also starts the role's
        // own quit.
        if (quit.m_nRoleID == 0 || NewPlayer.IsMainPlayer(quit.m_nRoleID))
        {
            MainGame.maingame.StartCoroutine(StudioData.QuitStudio());
        }
    }

    /// <summary>
    /// The studio closed (its time ran out, or its host closed it): everyone leaves it.
    /// </summary>
    private void OnStudioCloseNotification(GameMsgBase msg)
    {
        GameMsg_S2C_StudioClosedNotification close = (GameMsg_S2C_StudioClosedNotification)msg;
        AddChatHint(ChatChannel.System, SystemTips.GetTipsContent("Studio_Closed_" + close.m_CloseType));
        // The closing hint is keyed by close type, so type 1 reads "Studio_Closed_1", and every
        // client that gets it runs the quit coroutine.
        MainGame.maingame.StartCoroutine(StudioData.QuitStudio());
    }

    /// <summary>
    /// An invitation to a studio: a blacklisted inviter is refused at once; anyone else's waits in
    /// the message box.
    /// </summary>
    private void OnInviteeStudioNotice(GameMsgBase msg)
    {
        GameMsg_S2C_InviteeStudioNotice notice = (GameMsg_S2C_InviteeStudioNotice)msg;
        // A blacklisted inviter is answered with a refusal at once, and the player never sees the
        // invitation.
        if (FriendData.IsInBlackList(notice.m_nInviterId))
        {
            RespondStudioInvite(notice.m_nRoomID, false);
            return;
        }
        TipInfo tipInfo = new TipInfo();
        tipInfo.tips = SystemTips.GetTipsContent("Studio_BeInvited", string.Empty, notice.m_strInviterName);
        // The room id is kept in the tip so both yes and no can reply for the right room.
        tipInfo.paramYes = notice.m_nRoomID;
        // ShowStudioInvite is named only as a string together with this gameObject, so renaming
        // that method breaks this link without a compile error.
        MsgBoxData.AddTipMsg(MsgBoxInfoType.Message, notice.m_strInviterName, tipInfo, gameObject, "ShowStudioInvite");
    }

    private void ShowStudioInvite(object wndData)
    {
        TipInfo tipInfo = (TipInfo)wndData;
        // The same room id is passed to both callbacks; the player's answer picks which one runs.
        TipsBoxControl.ShowYesNoTipsBox(tipInfo.tips, AcceptStudioInvite, tipInfo.paramYes, RefuseStudioInvite, tipInfo.paramYes);
    }

    private void AcceptStudioInvite(object roomId)
    {
        // The cast unboxes, so paramYes must hold a boxed uint, or the cast throws
        // InvalidCastException.
        RespondStudioInvite((uint)roomId, true);
    }

    private void RefuseStudioInvite(object roomId)
    {
        RespondStudioInvite((uint)roomId, false);
    }

    private static void RespondStudioInvite(uint roomId, bool bAccept)
    {
        GameMsg_C2S_InviteeStudioResponse response = new GameMsg_C2S_InviteeStudioResponse();
        response.m_bAccept = bAccept;
        response.m_nRoomID = roomId;
        SendMsg(response);
    }

    private void OnInViteeResponseFail(GameMsgBase msg)
    {
        GameMsg_S2C_InviteeStudioResponseFail fail = (GameMsg_S2C_InviteeStudioResponseFail)msg;
        // Concatenating the enum uses its member name, so a defined error gives a key ending in
        // that name, and an undefined value gives its number.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_InviteeResponse_" + (StudioInviteeResponseError)fail.m_ErrorType), null);
    }

    private void OnStudioChangeStateSuc(GameMsgBase msg)
    {
        // The host's own change and the notice sent to everyone write the same StudioState, so
        // both paths end in one value.
        StudioData.StudioState = (StudioState)((GameMsg_S2C_StudioChangeStateSuc)msg).m_StudioState;
    }

    private void OnNotifyChangeStudioState(GameMsgBase msg)
    {
        StudioData.StudioState = (StudioState)((GameMsg_S2C_NotifyChangeStudioState)msg).m_StudioState;
    }

    private void OnNotifyStudioPlayerState(GameMsgBase msg)
    {
        GameMsg_S2C_NotifyStudioPlayerState state = (GameMsg_S2C_NotifyStudioPlayerState)msg;
        StudioData.UpdatePlayerState(state.m_nRoleID, state.m_nRoleState);
    }

    private void OnNotifyStudioSoonClose(GameMsgBase msg)
    {
        // The soon-close notice and a renewal both overwrite the remaining time with the server's
        // value.
        StudioData.m_StudioTimeRemain = ((GameMsg_S2C_NotifyStudioSoonClose)msg).m_Time;
    }

    private void OnQuitStudioPlayer(GameMsgBase msg)
    {
        GameMsg_S2C_QuitStudioPlayer quit = (GameMsg_S2C_QuitStudioPlayer)msg;
        // Removing another player runs as a coroutine, while the role's own quit goes through
        // OnQuitStudioSuc.
        MainGame.maingame.StartCoroutine(StudioData.OutStudioPlayer(quit.m_QuitPlayerId));
    }

    /// <summary>
    /// The host chose a group movement: every role takes it.
    /// </summary>
    private void OnChangeMovementSuc(GameMsgBase msg)
    {
        // The movement id comes from the message's m_bMovementID and is applied to the whole
        // group.
        StudioData.ChangeGroupAction(((GameMsg_S2C_ChangeMovementSuc)msg).m_bMovementID);
    }

    private void OnRenewSuc(GameMsgBase msg)
    {
        StudioData.m_StudioTimeRemain = ((GameMsg_S2C_StudioRenewSuc)msg).m_Time;
    }

    private void OnEnterStudioPlayer(GameMsgBase msg)
    {
        StudioData.EnterStudioPlayer(((GameMsg_S2C_EnterStudioPlayer)msg).m_PlayerInfo);
    }
    #endregion

    #region amusement
    private void OnEnterAmusementRoom(GameMsgBase msg)
    {
        GameMsg_S2C_RequestCreateAmusementRoomSuc enter = (GameMsg_S2C_RequestCreateAmusementRoomSuc)msg;
        // The room data is stored before the switch coroutine starts, so the scene and window find
        // it.
        AmusementData.SerializeAmusementRoom(enter.m_RoomInfo);
        MainGame.maingame.StartCoroutine(SwitchToAmusement());
    }

    /// <summary>
    /// The amusement scene with its guests and the amusement window.
    /// </summary>
    private static IEnumerator SwitchToAmusement()
    {
        // As in the studio switch, the flag covers the whole build and is cleared only at the end.
        AmusementData.m_IsCreatingRoom = true;
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = LoadScene(c_AmusementScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (CSceneBehaviour.Current != null)
        {
            AmusementScene curScene = CSceneBehaviour.Current.gameObject.AddComponent<AmusementScene>();
            // Here PlayerEnterScene returns an iterator and is stepped to the end before the
            // window opens.
            itor = curScene.PlayerEnterScene(true);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        itor = UIMgr.ShowUIAsync(UIFlag.UI_AmusementRoom, null);
        while (itor.MoveNext())
        {
            yield return null;
        }
        AmusementData.m_IsCreatingRoom = false;
        SwitchingControl.HideSwitching();
    }

    private void OnQuitAmusementRoom(GameMsgBase msg)
    {
        GameMsg_S2C_QuitAmusementRoomSuc quit = (GameMsg_S2C_QuitAmusementRoomSuc)msg;
        // The quit type, the kicker's id and the hall id all go to AmusementData, which decides
        // where the role returns.
        MainGame.maingame.StartCoroutine(AmusementData.QuitAmusementRoom(quit.m_QuitType, quit.m_KickerID, quit.m_HallId));
    }

    private void OnPlayerEnterAmusement(GameMsgBase msg)
    {
        GameMsg_S2C_EnterAmusementPlayer enter = (GameMsg_S2C_EnterAmusementPlayer)msg;
        MainGame.maingame.StartCoroutine(AmusementData.EnterAmusementPlayer(enter.m_PlayerInfo));
    }

    private void OnPlayerQuitAmusement(GameMsgBase msg)
    {
        GameMsg_S2C_QuitAmusementPlayer quit = (GameMsg_S2C_QuitAmusementPlayer)msg;
        // The leaving player's id, the new host's id and the room's password are passed on
        // together.
        AmusementData.QuitAmusementPlayer(quit.m_QuitPlayerId, quit.m_NewHostId, quit.m_Passward);
    }

    private void OnChangeAmusementInfo(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeAmusementRoomInfoSuc change = (GameMsg_S2C_ChangeAmusementRoomInfoSuc)msg;
        // Name and password flag are replaced together from the same message.
        AmusementData.m_RoomName = change.m_NewName;
        AmusementData.m_HasPwd = change.m_HasPwd;
    }

    private void OnChangeAmusementHost(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeAmusementRoomHostSuc change = (GameMsg_S2C_ChangeAmusementRoomHostSuc)msg;
        // The flag is recomputed on every host change, so a move of host to someone else sets it
        // back to false.
        AmusementData.m_IsHost = NewPlayer.IsMainPlayer(change.m_NewHostID);
    }

    /// <summary>
    /// An invitation to an amusement room; a blacklisted inviter is refused at once.
    /// </summary>
    private void OnBeInvitedAmusement(GameMsgBase msg)
    {
        GameMsg_S2C_AmusementInviteNotice notice = (GameMsg_S2C_AmusementInviteNotice)msg;
        // A blacklisted inviter is refused at once, as with studio invitations.
        if (FriendData.IsInBlackList(notice.m_InviterID))
        {
            RespondAmusementInvite(notice.m_RoomID, false);
            return;
        }
        TipInfo tipInfo = new TipInfo();
        // Both the inviter's name and the room's name go to the tip after an empty string.
        tipInfo.tips = SystemTips.GetTipsContent("Amusement_BeInvited", string.Empty, notice.m_InviterName, notice.m_RoomName);
        tipInfo.paramYes = notice.m_RoomID;
        // ShowAmusementInvite is named only as a string, so a rename of that method is not caught
        // by the compiler.
        MsgBoxData.AddTipMsg(MsgBoxInfoType.Message, notice.m_InviterName, tipInfo, gameObject, "ShowAmusementInvite");
    }

    private void ShowAmusementInvite(object wndData)
    {
        TipInfo tipInfo = (TipInfo)wndData;
        TipsBoxControl.ShowYesNoTipsBox(tipInfo.tips, AcceptAmusementInvite, tipInfo.paramYes, RefuseAmusementInvite, tipInfo.paramYes);
    }

    private void AcceptAmusementInvite(object roomId)
    {
        // The room id has to be a boxed uint for this unboxing cast to succeed.
        RespondAmusementInvite((uint)roomId, true);
    }

    private void RefuseAmusementInvite(object roomId)
    {
        RespondAmusementInvite((uint)roomId, false);
    }

    private static void RespondAmusementInvite(uint roomId, bool bAccept)
    {
        GameMsg_C2S_AmusementInviteResponse response = new GameMsg_C2S_AmusementInviteResponse();
        response.m_bAccept = bAccept;
        response.m_nRoomID = roomId;
        SendMsg(response);
    }

    private void OnResponseInvitFail(GameMsgBase msg)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(((GameMsg_S2C_AmusementInviteResponseFail)msg).m_strError), null);
    }

    /// <summary>
    /// An action done in the amusement room; the time egg's gift list is kept for the egg window.
    /// </summary>
    private void OnDoActionSuc(GameMsgBase msg)
    {
        GameMsg_S2C_DoAmusementActionSuc action = (GameMsg_S2C_DoAmusementActionSuc)msg;
        // The as-cast yields null for any other action parameter, so only a gift-list action
        // updates TimeEggData.
        AmusementActionParam_GetTimeEggGiftList giftList = action.m_Param as AmusementActionParam_GetTimeEggGiftList;
        if (giftList != null)
        {
            TimeEggData.SetGiftList(giftList);
        }
        // Every successful action, gift list or not, is then passed on to AmusementData.
        AmusementData.OnDoActionSuc(action);
    }

    private void OnAmusementEvent(GameMsgBase msg)
    {
        AmusementData.OnAmusementEvent((GameMsg_S2C_AmusementEventNotic)msg);
    }
    #endregion

    #region live room
    private void OnLiveRoomEnterPlayer(GameMsgBase msg)
    {
        // Players and audience both enter through RoomData.EnterPlayer.
        RoomData.EnterPlayer(((GameMsg_S2C_LiveRoomEnterPlayer)msg).m_PlayerInfo);
    }

    private void OnLiveRoomEnterAudience(GameMsgBase msg)
    {
        RoomData.EnterPlayer(((GameMsg_S2C_LiveRoomEnterAudience)msg).m_PlayerInfo);
    }

    /// <summary>
    /// Someone left the live room; when it is the role, it goes back where the server says.
    /// </summary>
    private void OnQuitLiveRoom(GameMsgBase msg)
    {
        GameMsg_S2C_QuitLiveRoomSuc quit = (GameMsg_S2C_QuitLiveRoomSuc)msg;
        // Only the main player leaves the room scene; any other leaver is removed from RoomData by
        // room type and position.
        if (NewPlayer.IsMainPlayer(quit.m_nRoleID))
        {
            // The raw quit type, destination and kicker fields are cast to their enums here before
            // QuitFromRoom gets them.
            MainGame.maingame.StartCoroutine(QuitFromRoom((RoomQuitType)quit.m_nQuitType, (RoomQuitTo)quit.m_bQuitTo, quit.m_nKickRoleID));
        }
        else
        {
            RoomData.QuitPlayer((RoleRoomType)quit.m_RoleRoomType, quit.m_nRolePos);
        }
    }

    private void OnSetDefaultCloth(GameMsgBase msg)
    {
        GameMsg_S2C_SetDefaultClothStateRes res = (GameMsg_S2C_SetDefaultClothStateRes)msg;
        // A null or empty error string means success, and nothing is shown.
        if (!string.IsNullOrEmpty(res.m_strError))
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(res.m_strError), null);
        }
    }

    /// <summary>
    /// The live room closes after the count-down; the room is told.
    /// </summary>
    private void OnCloseLiveRoomSuc(GameMsgBase msg)
    {
        GameMsg_S2C_CloseLiveRoomSuc close = (GameMsg_S2C_CloseLiveRoomSuc)msg;
        // The count-down time goes into the close hint as text.
        AddChatHint(ChatChannel.System, SystemTips.GetTipsContent("LiveRoom_Close", string.Empty, close.m_nCountDownTime.ToString()));
    }

    private void OnUpdateLiveRoomDancer(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateLiveRoomDancerSuc update = (GameMsg_S2C_UpdateLiveRoomDancerSuc)msg;
        // The role's own room type, the dancer list, the operator flag and the audience list are
        // applied together in one call.
        RoomData.UpdateLiveRoomDancer((RoleRoomType)update.mSelfRoomType, update.mDancerList, update.mIsOperator, update.mAudienceList);
    }

    private void OnUpdateVoteStateSuc(GameMsgBase msg)
    {
        RoomData.OpenVote = ((GameMsg_S2C_OpenVoteSuc)msg).m_OpenVote;
    }

    private void OnSyncMyAuditionScore(GameMsgBase msg)
    {
        // The sync message's total score and the query's score both set MyAuditionScore; the
        // query's value is cast to int first.
        RoomData.MyAuditionScore = ((GameMsg_S2C_SyncMyAuditionScore)msg).m_TotalScore;
    }

    private void OnGetMyAuditionScore(GameMsgBase msg)
    {
        RoomData.MyAuditionScore = (int)((GameMsg_S2C_GetMyAuditionScore)msg).m_Score;
    }

    /// <summary>
    /// The dancers' votes; the live room's own windows show them.
    /// </summary>
    private void OnDancerVoteInfo(GameMsgBase msg)
    {
        // If the live-room controller is absent, the votes are dropped.
        if (LiveRoomUI_Ctrl.liveroomcontrol != null)
        {
            LiveRoomUI_Ctrl.liveroomcontrol.ShowVotes(((GameMsg_S2C_DancerVoteInfo)msg).m_ListPlayerHotInfo);
        }
    }

    /// <summary>
    /// The live lobby found an audition for the role: the room of the match follows.
    /// </summary>
    private void OnLiveLobbyAutoMatch(GameMsgBase msg)
    {
        // The hint comes from a fixed key, and no field of the message is read.
        AddChatHint(ChatChannel.System, SystemTips.GetTipsContent("LiveLobby_AutoMatch"));
    }
    #endregion

    #region room
    /// <summary>
    /// The reward of the room's last match, kept in the message box.
    /// </summary>
    private void OnGetRoomEndReward(GameMsgBase msg)
    {
        GameMsg_S2C_RoomReward reward = (GameMsg_S2C_RoomReward)msg;
        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.RoomEndReward;
        param.m_rewards = reward.m_RewardList;
        // The entry's label is a fixed tip, while the rewards come from the message.
        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Reward, param, SystemTips.GetTipsContent("RoomEndReward_Title"));
    }

    /// <summary>
    /// The room's colour and a heart-beat match's picks of partners: the room window and the match
    /// show them themselves.
    /// </summary>
    private void OnChangeRoomColorSuc(GameMsgBase msg)
    {
    }

    private void OnSetHeartBeatTeam(GameMsgBase msg)
    {
    }

    private void OnSetHeartBeatMark(GameMsgBase msg)
    {
        // Only the heart-beat marks are kept in RoomData.
        RoomData.SyncHeartBeatMark(((GameMsg_S2C_UpdateHeartBeatMark)msg).m_HeartBeatMarkInfo);
    }
    #endregion
}
