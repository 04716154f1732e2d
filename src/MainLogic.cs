/*
 * Connects the client's incoming network messages to the code that handles them. The only method,
 * _RegNetMsg, first has the mail, activeness and announcement logic objects register their own
 * messages on NetObserver. It then adds one NetMsgProcessor per message id, each wrapping a method
 * of MainLogic. Most ids come from the CMD enum; two connection events come from EVENT, one id
 * from the friend PrideLor_MsgId table and one is a bare int. NetObserver is the shared state:
 * every registration here and in the three logic objects goes onto it, and none of these handlers
 * can be reached until this method has run.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Logic.Quest;
using PrideLor.Client.Logic.Mail;
using PrideLor.Client.Logic.Activeness;

using PrideLor.Client.Logic.Puzzle;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Logic.Announcement;



using PrideLor.Client.Logic.MonthCard;

public partial class MainLogic : NetMonoBehaviour
{
    /// <summary>
    /// Registers every handler in one pass. It takes no arguments, returns nothing and works only
    /// through NetObserver. Each call builds new NetMsgProcessor delegates, so running it a second
    /// time gives NetObserver each id again; what happens then depends on how AddNetMsgProcessor
    /// treats a repeated id.
    /// </summary>
    void _RegNetMsg()
    {
        // The three logic objects are set up first and get the same NetObserver this method uses,
        // so their messages and the ones below share one observer. The object CreateLogic returns
        // is not kept here; RegistNetMessage is called on it at once.
        MailLogic.CreateLogic(NetObserver).RegistNetMessage();
        // ActivenessLogic registers its own messages here. A further group of activeness ids is
        // added lower down on MainLogic's own handlers; the two sets are separate registrations on
        // the same observer.
        ActivenessLogic.CreateLogic(NetObserver).RegistNetMessage();
        // Announcements are the last delegated registration. From here on, every id is paired with
        // a method of MainLogic itself.
        AnnouncementLogic.CreateLogic(NetObserver).RegistNetMessage();
        //system
        NetObserver.AddNetMsgProcessor(EVENT.EVENT_DISCONNECT, new NetMsgProcessor(OnDisconnect));
        // The two system entries use the EVENT enum rather than CMD, so a lost connection and a
        // successful connect reach MainLogic through the same AddNetMsgProcessor call that server
        // commands use.
        NetObserver.AddNetMsgProcessor(EVENT.EVENT_CONNECT_SUCCESS, new NetMsgProcessor(OnConnected));
        //login
        NetObserver.AddNetMsgProcessor(CMD.CMD_CREATE_ROLE_RESULT, new NetMsgProcessor(OnCreateRole));
        // The nickname confirmation result goes to OnRequireRole, whose name does not follow the
        // id's name, so trace it by the handler name rather than the id.
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENSURE_NICKNAME_RESULT, new NetMsgProcessor(OnRequireRole));
        // This is the only CMD value cast to int before registering; the int overload it takes gives
        // the same key as the Enum one. The raw id 2319 further down takes the int overload too.
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_BE_ASKED_FOR, new NetMsgProcessor(OnBeAskedFor));
        // The heartbeat request has its own handler. It is distinct from the
        // CMD_SET_HEARTBEAT_TEAM, CMD_SET_HEARTBEAT_MARK and CMD_HEARTBEAT_MAKE_FRIEND ids further
        // down, which are registered to different methods.
        NetObserver.AddNetMsgProcessor(CMD.CMD_HEARTBEAT_REQUEST, new NetMsgProcessor(OnHeartBeatRequest));
        //user
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_PT, new NetMsgProcessor(OnRefreshPt));
        // Each refresh id gets its own handler, so the pt, bound pt, money and change refreshes do
        // not share a method here.
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_PT_BIND, new NetMsgProcessor(OnRefreshPtBind));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_MONEY, new NetMsgProcessor(OnRefreshMoney));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_CHANGE, new NetMsgProcessor(OnRefreshChange));
        //room
        NetObserver.AddNetMsgProcessor(CMD.CMD_CREATE_ROOM_SUCC, new NetMsgProcessor(OnCreateRoom));
        // Room messages: the create, auto match and quit results are followed by a run of
        // CMD_NOTIFY_* ids, each registered to its own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_AUTO_MATCH_SUCC, new NetMsgProcessor(OnAutoMatch));
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_ROOM_SUCC, new NetMsgProcessor(OnQuitRoom));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_READY_SUCC, new NetMsgProcessor(OnPrepareRoom));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_START_SUCC, new NetMsgProcessor(OnStartRoom));
        // Ready, start and end notifications go to OnPrepareRoom, OnStartRoom and OnEndRoom. They
        // are registered independently, so nothing in this method ties one to another.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_END_SUCC, new NetMsgProcessor(OnEndRoom));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_ENTER_SUCC, new NetMsgProcessor(OnEnterPlayer));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_QUIT_SUCC, new NetMsgProcessor(OnQuitPlayer));
        // CMD_NOTIFY_QUIT_MACHINE is a separate id from CMD_NOTIFY_QUIT_SUCC and goes to
        // OnQuitMany, not OnQuitPlayer.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_QUIT_MACHINE, new NetMsgProcessor(OnQuitMany));
        // Several handler names differ from their ids. The name change goes to OnChangeRoomInfo,
        // the music infos to OnChangeMusicInfo and the skill id to OnChangeRoleType.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_CHANGE_NAME_SUCC, new NetMsgProcessor(OnChangeRoomInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_MUSIC_INFOS_SUCC, new NetMsgProcessor(OnChangeMusicInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_SKILL_SUCC, new NetMsgProcessor(OnChangeRoleType));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_CHANGE_STATE_SUCC, new NetMsgProcessor(OnChangeRoleState));
        // Slot open and close notifications reach OnChangeRoomPosState.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_OPEN_CLOSE_SLOT_SUCC, new NetMsgProcessor(OnChangeRoomPosState));
        NetObserver.AddNetMsgProcessor(CMD.CMD_SET_HOST_SUCC, new NetMsgProcessor(OnSetHostSuc));
        // The switch line result is registered among the room messages and goes to
        // OnGetSwitchLineRes.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_SWITCH_LINE_RESULT, new NetMsgProcessor(OnGetSwitchLineRes));
        // Room team messages: the mode switch and join results come first. Two update
        // notifications follow, one for a single role's team info and one for the whole team info,
        // each with its own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_SWITCH_ROOMTEAM_MODE_RES, new NetMsgProcessor(OnSwitchRoomTeamModeSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_JOIN_ROOM_TEAM_RESULT, new NetMsgProcessor(OnJoinRoomTeamSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_UPDATE_ROLE_ROOMTEAM_INFO, new NetMsgProcessor(OnUpdateRoleRoomTeamInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_UPDATE_WHOLE_ROOMTEAM_INFO, new NetMsgProcessor(OnUpdateWholeRoomTeamInfo));
        //Friend
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRIEND_ACCEPT_SUC, new NetMsgProcessor(OnAcceptFriendSuc));
        // Friend messages mostly come in SUC/FAIL pairs, with each side registered to a different
        // handler. A handler therefore learns the outcome from which of the two ids it was
        // registered for.
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRIEND_ACCEPT_FAIL, new NetMsgProcessor(OnAcceptFriendFail));
        // This notification has its own handler, separate from the accept SUC/FAIL pair above.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_HAS_BEEN_ACCEPTED, new NetMsgProcessor(OnNotityHasBeenAcceptedMsg));
        // Black list results: the add pair and the remove pair each have two handlers. One more
        // add-failure handler is registered further down under the bare id 2319.
        NetObserver.AddNetMsgProcessor(CMD.CMD_BLACK_ADD_SUCC, new NetMsgProcessor(OnBlackListAddSucc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BLACK_ADD_FAIL, new NetMsgProcessor(OnBlackListAddFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BLACK_REMOVE_SUC, new NetMsgProcessor(OnBlackFriendRemoveSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BLACK_REMOVE_FAIL, new NetMsgProcessor(OnBlackFriendRemoveFail));
        // Friend info change notifications reach OnUpdateFriendInfo.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_FRIEND_INFO_CHANGE, new NetMsgProcessor(OnUpdateFriendInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRIEND_REMOVE_SUC, new NetMsgProcessor(OnFriendRemoveSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRIEND_REMOVE_FAIL, new NetMsgProcessor(OnFriendRemoveFail));
        // The apply result notification and the refuse pair are separate ids from the apply
        // SUC/FAIL pair near the end of this group.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_FRIEND_APPLY_RESULT, new NetMsgProcessor(OnFriendApplicationResult));
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRIEND_REFUSE_SUC, new NetMsgProcessor(OnFriendRefuseSucc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRIEND_REFUSE_FAIL, new NetMsgProcessor(OnFriendRefuseFail));
        // The online friend info success id goes to GetFriendOnLineInfoResult, which lacks the On
        // prefix most handlers here carry. No failure id for this query is registered in this
        // method.
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRIEND_ONLINE_SUC, new NetMsgProcessor(GetFriendOnLineInfoResult));
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRIEND_APPLY_SUC, new NetMsgProcessor(OnSendFriendApplySuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRIEND_APPLY_FAIL, new NetMsgProcessor(OnSendFriendApplyFail));
        // 2319 is registered by number with no CMD name. It routes to OnBlackFriendAddFail, a
        // different handler from the OnBlackListAddFail used for CMD_BLACK_ADD_FAIL.
        NetObserver.AddNetMsgProcessor(2319, new NetMsgProcessor(OnBlackFriendAddFail));
        // The friend-remove and black-remove player notices go to OnOtherFriendRemove and
        // OnOtherBlackRemove. These are separate from the remove SUC/FAIL handlers above.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_FRIEND_REMOVE_PLAYER, new NetMsgProcessor(OnOtherFriendRemove));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_BLACK_REMOVE_PLAYER, new NetMsgProcessor(OnOtherBlackRemove));
        // The temporary player query and the black list skim each answer under a SUC/FAIL pair
        // with two handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_TEMP_PLAYER_SUC, new NetMsgProcessor(OnTempPlayerSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_TEMP_PLAYER_FAIL, new NetMsgProcessor(OnTempPlayerFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BLACK_SKIM_SUC, new NetMsgProcessor(OnGetBlackListOnLineSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BLACK_SKIM_FAIL, new NetMsgProcessor(OnGetBlackListOnLineFail));
        //Chat
        NetObserver.AddNetMsgProcessor(CMD.CMD_RECV_CHAT, new NetMsgProcessor(OnRecvChat));
        // Chat: whispers arrive under a different id from public chat, so they reach a different
        // handler. The auto speech response and the auto chat info sync follow.
        NetObserver.AddNetMsgProcessor(CMD.CMD_RECV_WHISPER, new NetMsgProcessor(OnRecvWhisper));
        NetObserver.AddNetMsgProcessor(CMD.CMD_AUTO_SPEECH_RESPONSE, new NetMsgProcessor(OnAutoSpeechResponse));
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_AUTO_CHAT_INFO, new NetMsgProcessor(OnSyncAutoChatInfo));
        //Signin
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_CHECKIN_INFO, new NetMsgProcessor(OnGetCheckinInfo));
        // Sign-in: the checkin info sync on the line above, a successful checkin and the VIP
        // reissue each have their own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHECKIN_SUCCESS, new NetMsgProcessor(OnGetSignInSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHECKIN_REISSUE, new NetMsgProcessor(OnGetSignInVipReissue));
        //Recharge
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_RECHARGE_INFO, new NetMsgProcessor(OnGetReChargeInfo));
        // Recharge info, the recharge user query and the award success have separate handlers.
        // Only the success side of the award is registered here.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_CAN_RECHARGE_USR, new NetMsgProcessor(OnGetReChargeUser));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_RECHARGE_AWARD_SUC, new NetMsgProcessor(OnGetReChargeAwardSuc));
        //liwu
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUERY_GOODS_RESULT, new NetMsgProcessor(OnGetGoodsResult));
        // The single goods query and the all goods query return under different ids, so
        // OnGetGoodsResult and OnGetAllGoodsResult are reached by different messages.
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUERY_ALL_GOODS_RESULT, new NetMsgProcessor(OnGetAllGoodsResult));
        //Quest
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_QUEST_PANEL_INFO, new NetMsgProcessor(OnMsgGetQuestList));
        // Quest ids go to MainLogic's own handlers. The two static binary data ids,
        // CMD_REV_QUEST_BIN_DATA and CMD_REV_QUEST_NEW_BIN_DATA, are registered to separate
        // handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_QUEST_STATE, new NetMsgProcessor(OnMsgGetQuestState));
        NetObserver.AddNetMsgProcessor(CMD.CMD_ACCEPT_QUEST, new NetMsgProcessor(OnAcceptQuestResult));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_QUEST_REWARD, new NetMsgProcessor(OnGetQuestRewardResult));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REV_QUEST_BIN_DATA, new NetMsgProcessor(OnRcvQuestStaticBinData));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REV_QUEST_NEW_BIN_DATA, new NetMsgProcessor(OnRcvQuestNewStaticBinData));
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUEST_STATE_CHANGED, new NetMsgProcessor(OnQuestStateChanged));
        // The first recharge finish, mall reminder, online time, extra exp and invitee ids sit in
        // the quest block and are handled by MainLogic like the rest.
        NetObserver.AddNetMsgProcessor(CMD.CMD_FINISH_FIRST_RECHARGE, new NetMsgProcessor(OnFinishFirstRecharge));
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_MALL_REMAIND, new NetMsgProcessor(OnEnterMallRemaind));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ONLINE_TIME_INFO, new NetMsgProcessor(OnGetOnlineTimeInfo));
        // Online time has a get id on the line above and an update id here, with one handler each.
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_ONLINE_TIME_INFO, new NetMsgProcessor(OnUpdateOnlineTimeInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_EXTRA_EXP_INFO, new NetMsgProcessor(OnUpdateExtraExpInfo));
        // The invitee notice and invitee failure close this block, each with its own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_INVITEE_NOTICE, new NetMsgProcessor(OnInviteeNotice));
        NetObserver.AddNetMsgProcessor(CMD.CMD_INVITEE_FAIL, new NetMsgProcessor(OnInviteeFail));
        //Guide
        NetObserver.AddNetMsgProcessor(CMD.CMD_COMPLETE_TEACH_GUIDE_SUC, new NetMsgProcessor(CompleteTeachGuideSuc));
        // Both guide completions register only a success id. Their handlers have no On prefix.
        NetObserver.AddNetMsgProcessor(CMD.CMD_COMPLETE_PROC_GUIDE_SUC, new NetMsgProcessor(CompleteProcGuideSuc));
        //Box
        NetObserver.AddNetMsgProcessor(CMD.CMD_SIMULATE_BOX_ITEM_RESULT, new NetMsgProcessor(OnSimulateBoxItem));
        //DanceGroup
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_DANCEGROUP_INFO_RES, new NetMsgProcessor(GetMyDanceGroup));
        // Dance group messages: after the info and enter results, most ids are *_NOTIFY ids, each
        // with its own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_DANCEGROUP_SUC, new NetMsgProcessor(EnterDanceGroup));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_KICKOUT_MEMBER_NOTIFY, new NetMsgProcessor(DanceGroupKickOut));
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_DANCEGROUP_RES, new NetMsgProcessor(QuitDanceGroupRes));
        // Kick-out, quit and removal of the group are three ids with three handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_REMOVED_NOTIFY, new NetMsgProcessor(DanceGroupRemoved));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_UPDATE_INFO_NOTIFY, new NetMsgProcessor(UpdateMyDanceGroupInfo));
        // Member add, update and remove, and applicant update and remove, are five ids with five
        // handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_ADD_MEMBER_NOTIFY, new NetMsgProcessor(AddMyDanceGroupMember));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_UPDATE_MEMBER_NOTIFY, new NetMsgProcessor(UpdateMyDanceGroupMember));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_REMOVE_MEMBER_NOTIFY, new NetMsgProcessor(RemoveMyDanceGroupMember));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_UPDATE_APPLY_NOTIFY, new NetMsgProcessor(UpdateApplyMember));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_REMOVE_APPLY_NOTIFY, new NetMsgProcessor(RemoveApplyMember));
        // Upgrade and name change results go to DanceGroupUpgrade and OnChangeNameRes. The latter
        // is separate from OnChangeName, which takes CMD_MODIFY_NICKNAME_REQ further down.
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_UPGRADE_RES, new NetMsgProcessor(DanceGroupUpgrade));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_APPLE_CHANGGE_NAME_RES, new NetMsgProcessor(OnChangeNameRes));
        // Announce and profile updates each have their own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_UPDATE_ANNOUNCE_NOTIFY, new NetMsgProcessor(UpdateDanceGroupAnnounce));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_UPDATE_PROFILE_NOTIFY, new NetMsgProcessor(UpdateDanceGroupProfile));
        // The invite flow uses three ids: the result of inviting, the notice of being invited and
        // the result of accepting, each with its own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_INVITE_MEMBER_FUI_RES, new NetMsgProcessor(OnInviteDanceGroupMemberResult));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_BE_INVITED_NOTIFY, new NetMsgProcessor(OnBeInvitedAsDanceGroupMember));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUP_ACCEPT_MEMBER_INVITATION_RES, new NetMsgProcessor(OnAcceptDanceGroupMemberInvitationResult));

        //Activeness
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ACTIVE_HOURLESS_BASIS_REWARD, new NetMsgProcessor(OnGetHourlyBasisReward));
        // The hourly reward on the line above, the level up reward, all active data, CDK data and
        // bind data each have their own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ACTIVE_LEVELUP_REWARD, new NetMsgProcessor(OnGetLevelUpReward));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ACTIVE_ALL_ACTIVE_DATA, new NetMsgProcessor(OnGetAllActiveData));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ACTIVE_CDK_DATA, new NetMsgProcessor(OnGetCDKData));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ACTIVE_BIND_DATA, new NetMsgProcessor(OnGetBindData));
        // Charge and spend each have a reward success id and a ground total update id, giving four
        // handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_CHARGE_REWARD_SUCC, new NetMsgProcessor(OnGetChargeRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_SPEND_REWARD_SUCC, new NetMsgProcessor(OnGetSpendRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_CHARGE_GROUND_TOTAL_NMSC, new NetMsgProcessor(OnChangeChargeGroundTotal));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_SPEND_GROUND_TOTAL_NMSC, new NetMsgProcessor(OnSpendGroundTotal));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ITEM_REWARD_SUCC, new NetMsgProcessor(OnGetItemRewardSuc));
        // Medal rewards: the buy-item medal update comes first, followed by SUC/FAIL pairs for the
        // spend reward and the buy-item reward, five handlers in all.
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_BUY_ITEM_GOT_MEDAL_NMSC, new NetMsgProcessor(OnMsg_UpdateBuyItemGotMedal));
        NetObserver.AddNetMsgProcessor(CMD.CMD_SPEND_FOR_MEDAL_REWARD_SUC, new NetMsgProcessor(OnMsg_SpendForMedalRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_SPEND_FOR_MEDAL_REWARD_FAIL, new NetMsgProcessor(OnMsg_SpendForMedalRewardFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BUY_ITEM_GOT_MEDAL_REWARD_SUC, new NetMsgProcessor(OnMsg_BuyItemGotMedalRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BUY_ITEM_GOT_MEDAL_REWARD_FAIL, new NetMsgProcessor(OnMsg_BuyItemGotMedalRewardFail));

        //Couple & Wedding
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_COUPLE_APPLY, new NetMsgProcessor(OnGetCoupleApply));
        // The couple apply on the line above and the couple reply have separate handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_COUPLE_REPLY, new NetMsgProcessor(OnGetCoupleReply));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_BE_SEPERATED, new NetMsgProcessor(NotifyBeSeparated));
        // CMD_NOTIFY_BE_DIVORCED reuses NotifyBeSeparated, the handler of the line above. Both ids
        // share one target method, so a change there affects both notices.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_BE_DIVORCED, new NetMsgProcessor(NotifyBeSeparated));
        // Couple refreshes follow: intimacy, title and name, one handler each.
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_COUPLE_INTIMACY, new NetMsgProcessor(RefreshCoupleIntimacy));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_COUPLE_TITLE, new NetMsgProcessor(RefreshCoupleTitle));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_COUPLE_NAME, new NetMsgProcessor(RefreshCoupleName));
        // Wedding messages: the prepare reminder and wedding start come first. Then follow room
        // enter and quit, other players entering and quitting, kicks, password change, player type
        // set and change, and room state changes, each id with one handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_PERPARE_WEDDING_REMIND, new NetMsgProcessor(PerpareWeddingRemind));
        NetObserver.AddNetMsgProcessor(CMD.CMD_START_WEDDING, new NetMsgProcessor(StartWedding));
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_WEDDING_ROOM, new NetMsgProcessor(EnterWeddingRoom));
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_WEDDING_ROOM, new NetMsgProcessor(QuitWeddingRoom));
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_WEDDING_PLAYER, new NetMsgProcessor(EnterWeddingPlayer));
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_WEDDING_PLAYER, new NetMsgProcessor(QuitWeddingPlayer));
        NetObserver.AddNetMsgProcessor(CMD.CMD_KICK_WEDDING_PLAYER_SUC, new NetMsgProcessor(KickWeddingPlayerSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHANGE_WEDDING_ROOM_PWD, new NetMsgProcessor(ChangeWeddingRoomPwd));
        // SetWeddingPlayerType and ChangeWeddingPlayerType are reached by different ids and are
        // kept apart.
        NetObserver.AddNetMsgProcessor(CMD.CMD_SET_WEDDING_PLAYER_TYPE, new NetMsgProcessor(SetWeddingPlayerType));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHANGE_WEDDING_PLAYER_TYPE, new NetMsgProcessor(ChangeWeddingPlayerType));
        NetObserver.AddNetMsgProcessor(CMD.CMD_WEDDING_ROOM_STATE_CHANGE, new NetMsgProcessor(WeddingRoomStateChange));
        //Box
        NetObserver.AddNetMsgProcessor(CMD.CMD_PLAYER_MOVE_RESULT, new NetMsgProcessor(OnPlayerMoveResult));
        // A second Box group holds the move and move type results on the line above and here, then
        // the open box result. The earlier Box entry for the simulated box result is a separate
        // id.
        NetObserver.AddNetMsgProcessor(CMD.CMD_PLAYER_MOVE_TYPE_RESULT, new NetMsgProcessor(OnPlayerMoveTypeResult));
        NetObserver.AddNetMsgProcessor(CMD.CMD_OPEN_BOX_RESULT, new NetMsgProcessor(OnOpenBoxResult));
        //Package1
        NetObserver.AddNetMsgProcessor(CMD.CMD_OPEN_PACKAGE_RESULT, new NetMsgProcessor(OnOpenPackageResult));
        //VIP
        NetObserver.AddNetMsgProcessor(CMD.CMD_GETLEVEUPRARD, new NetMsgProcessor(OnLevelUpReward));
        // VIP info and the open-VIP source use different prefixes, CMD_ and NMSC_, but both are
        // CMD members and register the same way.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GETVIPINFO, new NetMsgProcessor(OnUpdateVIPInfo));
        NetObserver.AddNetMsgProcessor(CMD.NMSC_GET_OPEN_VIP_FROM, new NetMsgProcessor(OnGetOpenVipFrom));
        // The extra VIP reward and the room end reward follow in the VIP block.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_VIP_EXTRA_REWARD, new NetMsgProcessor(OnGetVipExtraReward));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ROOM_END_REWARD, new NetMsgProcessor(OnGetRoomEndReward));
        // Festival messages: free gift, wish, bless, gift and next wish info, one handler each.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FESTIVAL_FREE_GIFT, new NetMsgProcessor(OnGetFestivalFreeGift));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FESTIVAL_WISH, new NetMsgProcessor(OnGetFestivalWish));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FESTIVAL_BLESS, new NetMsgProcessor(OnGetFestivalBless));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FESTIVAL_GIFT, new NetMsgProcessor(OnGetFestivalGift));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_NEXT_WISH_INFO, new NetMsgProcessor(OnGetNextWishInfo));
        // Activity extra data and bless rewards follow, including the bless from a friend and the
        // friend reward.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ACTIVITY_EXTRA_DATA_SUC, new NetMsgProcessor(OnGetActivityExtraDataSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_BLESS_REWARD_SUC, new NetMsgProcessor(OnGetBlessRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_BLESS_FROM_FRIEND, new NetMsgProcessor(OnGetBlessFromFriend));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_BLESS_FRIEND_REWARD, new NetMsgProcessor(OnGetBlessFriendReward));
        // An equip item failure is registered inside the VIP block and goes to
        // OnChangeEquipItemFail.
        NetObserver.AddNetMsgProcessor(CMD.CMD_EQUIP_ITEM_FAIL, new NetMsgProcessor(OnChangeEquipItemFail));
        // Role VIP info change notifications reach OnNotifyRoleVIPInfoChanged.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_ROLE_VIP_INFO_CHANGED, new NetMsgProcessor(OnNotifyRoleVIPInfoChanged));
        //Studio
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_STUDIO_SUC, new NetMsgProcessor(OnEnterStudioSuc));
        // Studio messages: the enter result above, quit, the close notice, invites, and state
        // changes for the studio and its players. Then the soon-close warning, player quit,
        // movement change, invite response failure, renewal and player entry follow.
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_STUDIO_SUC, new NetMsgProcessor(OnQuitStudioSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_STUDIO_CLOSE_NOTIFI, new NetMsgProcessor(OnStudioCloseNotification));
        NetObserver.AddNetMsgProcessor(CMD.CMD_INVITEE_STUDIO_NOTICE, new NetMsgProcessor(OnInviteeStudioNotice));
        NetObserver.AddNetMsgProcessor(CMD.CMD_STUDIO_CHANGE_STATE_SUC, new NetMsgProcessor(OnStudioChangeStateSuc));
        // The studio state change has a success result and a notify id, registered to separate
        // handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_CHANGE_STUDIO_STATE, new NetMsgProcessor(OnNotifyChangeStudioState));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_STUDIO_PLAYER_STATE, new NetMsgProcessor(OnNotifyStudioPlayerState));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_STUDIO_SOON_CLOSE, new NetMsgProcessor(OnNotifyStudioSoonClose));
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_STUDIO_PLAYER, new NetMsgProcessor(OnQuitStudioPlayer));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHANGE_MOVEMENT_SUC, new NetMsgProcessor(OnChangeMovementSuc));
        // OnInViteeResponseFail handles the studio's invite response failure. The amusement room
        // registers its own response failure further down.
        NetObserver.AddNetMsgProcessor(CMD.CMD_INVITEE_RESPONSE_FAIL, new NetMsgProcessor(OnInViteeResponseFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_STUDIO_RENEW_SUC, new NetMsgProcessor(OnRenewSuc));
        // Player entry into the studio is registered last in the group, after player quit.
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_STUDIO_PLAYER, new NetMsgProcessor(OnEnterStudioPlayer));

        //LuckDraw
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_LUCKDRAW_DATA_RESULT, new NetMsgProcessor(OnGetLuckDrawData));
        // LuckDraw: the draw data query above and the exchange data query, then a SUC/FAIL pair
        // for the reward.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_EXCHANGE_DATA_RESULT, new NetMsgProcessor(OnGetLuckExchangeData));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_LUCKDRAW_REWARD_SUCC, new NetMsgProcessor(OnGetLuckDrawRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_LUCKDRAW_REWARD_FAIL, new NetMsgProcessor(OnGetLuckDrawRewardFail));
        
        //Puzzle
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_PUZZLE_DATA, new NetMsgProcessor(OnGetPuzzleData));
        // Puzzle data above and the fill success here, followed by the item static data, which is
        // registered within the puzzle block.
        NetObserver.AddNetMsgProcessor(CMD.CMD_FILL_PUZZLE_SUC, new NetMsgProcessor(OnFillPuzzleSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REV_ITEM_SATTIC_DATA, new NetMsgProcessor(OnRevItemStaticData));

        //Amusement
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_AMUSEMENT_ROOM, new NetMsgProcessor(OnEnterAmusementRoom));
        // Amusement room, from the enter id above: quit, other players entering and quitting, info
        // and host changes, invitations, action success and events, one handler each.
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_AMUSEMENT_ROOM, new NetMsgProcessor(OnQuitAmusementRoom));
        NetObserver.AddNetMsgProcessor(CMD.CMD_PLAYER_ENTER_AMUSEMENT, new NetMsgProcessor(OnPlayerEnterAmusement));
        NetObserver.AddNetMsgProcessor(CMD.CMD_PLAYER_QUIT_AMUSEMENT, new NetMsgProcessor(OnPlayerQuitAmusement));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHANGE_AMUSEMENT_INFO, new NetMsgProcessor(OnChangeAmusementInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHANGE_AMUSEMENT_HOST, new NetMsgProcessor(OnChangeAmusementHost));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BE_INVITED_AMUSEMENT, new NetMsgProcessor(OnBeInvitedAmusement));
        // This response invite failure goes to OnResponseInvitFail, separate from
        // OnInViteeResponseFail in the studio block.
        NetObserver.AddNetMsgProcessor(CMD.CMD_RESPONSE_INVIT_FAIL, new NetMsgProcessor(OnResponseInvitFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DO_ACTION_SUC, new NetMsgProcessor(OnDoActionSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_AMUSEMENT_EVENT, new NetMsgProcessor(OnAmusementEvent));

        // Invitation info: bind, get and reward each answer under a SUC/FAIL pair with two
        // handlers, six in all.
        NetObserver.AddNetMsgProcessor(CMD.CMD_BIND_INVITATION_INFO_SUC, new NetMsgProcessor(OnBindInvitationInfoSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BIND_INVITATION_INFO_FAIL, new NetMsgProcessor(OnBindInvitationInfoFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_INVITATION_INFO_SUC, new NetMsgProcessor(OnGetInvitationInfoSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_INVITATION_INFO_FAIL, new NetMsgProcessor(OnGetInvitationInfoFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_INVITATION_REWARD_SUC, new NetMsgProcessor(OnGetInvitationRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_INVITATION_REWARD_FAIL, new NetMsgProcessor(OnGetInvitationRewardFail));
        // The installer upgrade id carries NMSC inside a CMD_ name and goes to
        // OnUpgradeInstanller.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NMSC_UPGRADE_INSTANLLER, new NetMsgProcessor(OnUpgradeInstanller));
        // The black list's id is named in the friend table, PrideLor_MsgId, not in CMD.
        NetObserver.AddNetMsgProcessor(PrideLor.Client.Network.Friend.PrideLor_MsgId.ID_LD_S2C_BLACK_LIST, new NetMsgProcessor(OnGetBlackList));

        //MyDanceGroup
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MY_DANCEGROUP_INFO, new NetMsgProcessor(OnGetMyDanceGroupInfo));
        // My dance group messages are registered apart from the dance group block above. Tuanhui
        // selection and unlock come first, then the star activity ids.
        NetObserver.AddNetMsgProcessor(CMD.CMD_SELECT_DANCEGROUP_TUANHUI, new NetMsgProcessor(OnSelectDanceGroupTuanhui));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UNLOCK_DANCEGROUP_TUANHUI, new NetMsgProcessor(OnUnlockDanceGroupTuanhui));
        // The star activity has a _RESULT and a _NOTIFY id for adding power and for records, so
        // each of the two has two handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUPACTIVITY_STAR_GET_INFO_RESULT, new NetMsgProcessor(OnDanceGroupActivityStarGetInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUPACTIVITY_STAR_ADD_POWER_RESULT, new NetMsgProcessor(OnDanceGroupAcitivityAddPower));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUPACTIVITY_STAR_ADD_POWER_NOTIFY, new NetMsgProcessor(DanceGroupActivityAddPowerNotify));
        // The packet opening result goes to DanceGroupActivityStarOpenPacketResult, which has no
        // On prefix like most of this set.
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUPACTIVITY_STAR_OPENPACKET_RESULT, new NetMsgProcessor(DanceGroupActivityStarOpenPacketResult));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUPACTIVITY_STAR_GETRECORDS_RESULT, new NetMsgProcessor(DanceGroupGetRecordsResult));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUPACTIVITY_STAR_ADD_RECORD_NOTIFY, new NetMsgProcessor(DanceGroupAddRecordsNotify));
        // The day change notification closes the star activity set.
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCEGROUPACTIVITY_STAR_CHANGE_DAY_NOTIFY, new NetMsgProcessor(DanceGroupChangeDayNotify));

        // The fresher single reward success and the all sign reward have separate handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FRESHER_SINGLE_REWARD_SUC, new NetMsgProcessor(OnFresherRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_FRESHER_ALL_SIGN_REWARD, new NetMsgProcessor(OnFresherAllSignReward));

        // Quest count updates are registered apart from the quest block and go to
        // OnUpdateQuestCount.
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_QUEST_COUNT, new NetMsgProcessor(OnUpdateQuestCount));
        // Live lobby and live room: lobby entry, room creation, players and audience entering,
        // quit, default cloth, close and dancer updates.
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_LIVE_LOBBY_SUC, new NetMsgProcessor(OnEnterLiveLobbyRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CREATE_LIVEROOM_SUCC, new NetMsgProcessor(OnCreateLiveRoomSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_LIVEROOM_ENTER_PLAYER, new NetMsgProcessor(OnLiveRoomEnterPlayer));
        // Players and audience entering the live room are separate ids with separate handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_LIVEROOM_ENTER_AUDIENCE, new NetMsgProcessor(OnLiveRoomEnterAudience));
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_LIVEROOM, new NetMsgProcessor(OnQuitLiveRoom));
        NetObserver.AddNetMsgProcessor(CMD.CMD_SET_DEFAULT_CLOTH, new NetMsgProcessor(OnSetDefaultCloth));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CLOSE_LIVE_ROOM_SUC, new NetMsgProcessor(OnCloseLiveRoomSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_LIVE_ROOM_UPDATE_DANCER, new NetMsgProcessor(OnUpdateLiveRoomDancer));

        //AntiAddiction
        NetObserver.AddNetMsgProcessor(CMD.CMD_ANTI_ADDICTION_TIP, new NetMsgProcessor(OnAntiAddictionTip));

        //Achievement
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ACHIEVEMENT_RATING_NOTIFICATION, new NetMsgProcessor(OnGetRatingNotification));

        // Audition score, vote state and the live lobby auto match each have their own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MY_AUDITIONSCORE, new NetMsgProcessor(OnGetMyAuditionScore));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_VOTESTATESUC, new NetMsgProcessor(OnUpdateVoteStateSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_LIVE_LOBBY_AUTO_MATCH, new NetMsgProcessor(OnLiveLobbyAutoMatch));

        // Syncing the audition score is a separate id from getting it and has its own handler.
        // Dancer vote info follows.
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_MY_AUDITIONSCORE, new NetMsgProcessor(OnSyncMyAuditionScore));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DANCER_VOTE_INFO, new NetMsgProcessor(OnDancerVoteInfo));

        //心动标签
        NetObserver.AddNetMsgProcessor(CMD.CMD_SET_HEARTBEAT_TEAM, new NetMsgProcessor(OnSetHeartBeatTeam));
        // The heartbeat team, mark and make friend ids form their own group, distinct from the
        // heartbeat request near the top of the method.
        NetObserver.AddNetMsgProcessor(CMD.CMD_SET_HEARTBEAT_MARK, new NetMsgProcessor(OnSetHeartBeatMark));
        NetObserver.AddNetMsgProcessor(CMD.CMD_HEARTBEAT_MAKE_FRIEND, new NetMsgProcessor(OnHeartBeatMakeFriend));

        //超能超星服
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_UCVIP_STATE_SUC, new NetMsgProcessor(OnGetUCVIPStateSuc));
        // UC VIP: the state, detail and exp reward successes come first. Then come failures for
        // state and detail only.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_UCVIP_DETAIL_SUC, new NetMsgProcessor(OnGetUCVIPDetailSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_UCVIP_EXP_REWARD_SUC, new NetMsgProcessor(OnGetUCVIPExpRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_UCVIP_STATE_FAIL, new NetMsgProcessor(OnGetUCVIPStateFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_UCVIP_DETAIL_FAIL, new NetMsgProcessor(OnGetUCVIPDetailFail));

        //新手任务
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FRESHER_QUEST, new NetMsgProcessor(OnGetFresherQuest));
        // Fresher quests: the quest list above, the reward success and the unrewarded quests.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FRESHER_QUEST_REWARD_SUC, new NetMsgProcessor(OnGetFresherQuestRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UNREWARD_FRESHER_QUEST, new NetMsgProcessor(OnUnRewardFresherQuest));

        // Recompense state: a get result, a data sync and a failure, one handler each.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_RECOMPENSTATE_RES, new NetMsgProcessor(OnGetRecompenstateRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_RECOMPENSTATE_DATA, new NetMsgProcessor(OnSyncRecompenstateData));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_RECOMPENSTATE_FAIL, new NetMsgProcessor(OnGetRecompenstateFail));
        
        // The room color change and the two time egg ids, query reward and sync role info, follow.
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHANGE_ROOM_COLOR_SUC, new NetMsgProcessor(OnChangeRoomColorSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUERY_TIME_EGG_REWARD, new NetMsgProcessor(OnQueryTimeEggReward));
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_ROLE_TIME_EGG_INFO, new NetMsgProcessor(OnSyncRoleTimeEggInfo));


        // Constellation match: match info result, lobby entry success and failure, and match
        // success.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_CONSTELLATION_MATCH_INFO_RES, new NetMsgProcessor(OnGetConstellationMathInfoRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_TRY_ENTER_CONSTELLATION_LOBBY_SUC, new NetMsgProcessor(OnTryEnterConstellationLobbySuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_TRY_ENTER_CONSTELLATION_FAIL, new NetMsgProcessor(OnTryEnterConstellationFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CONSTELLATION_MATCH_SUC, new NetMsgProcessor(OnConstellationMatchSuc));



        //邂逅系统
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_ENCOUNTER_SUC, new NetMsgProcessor(OnEnterEncounterSuc));
        // Encounter messages: entry above, reward, photo and find player, each with its own
        // handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ENCOUNTER_REWARD, new NetMsgProcessor(OnGetEncounterReward));
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENCOUNTER_TAKE_PHOTO_SUC, new NetMsgProcessor(OnEncounterTakePhotoSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FIND_PLAYER, new NetMsgProcessor(OnGetFindPlayer));
        
        // Cloth groups: get, select, update and rename, four ids with four handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_CLOTH_GROUPS, new NetMsgProcessor(OnGetClothGroups));
        NetObserver.AddNetMsgProcessor(CMD.CMD_SELECT_CLOTH_GROUP, new NetMsgProcessor(OnSelectClothGroup));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_CLOTH_GROUP, new NetMsgProcessor(OnUpdateClothGroup));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_CLOTH_GROUP_NAME, new NetMsgProcessor(OnUpdateClothGroupName));
        // CMD_MODIFY_NICKNAME_REQ is registered as an incoming message like every other id here,
        // whatever its suffix, and goes to OnChangeName.
        NetObserver.AddNetMsgProcessor(CMD.CMD_MODIFY_NICKNAME_REQ, new NetMsgProcessor(OnChangeName));
        // The recharge-and-reward enable and rules results go to two handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_RECHARGEANDREWARD_ENABLE_RESULT, new NetMsgProcessor(OnRechargeRewardEnableSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_RECHARGEANDREWARD_RULES_RESULT, new NetMsgProcessor(OnRechargeRewardsRulesSuc));
        // CompleteDanceAni, nearby players, first payment state and first recharge rewards follow.
        // The first recharge finish in the quest block is a different id.
        NetObserver.AddNetMsgProcessor(CMD.CMD_COMPLETE_DANCE_ANI_SUC, new NetMsgProcessor(CompleteDanceAni));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_NEARBY_PLAYERS, new NetMsgProcessor(OnGetNearbyPlayers));
        NetObserver.AddNetMsgProcessor(CMD.CMD_FIRST_PAYMENT_STATE_CHANGE, new NetMsgProcessor(OnFirstPaymentStateChange));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FIRST_RECHAREG_REWARDS, new NetMsgProcessor(OnGetFirstRechargeRewards));
        // The character transform refresh goes to OnRefreshTransformID.
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_CHARACTOR_TRANSFORM, new NetMsgProcessor(OnRefreshTransformID));

        // Buffs: get all and un-apply, one handler each.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ALL_BUFF, new NetMsgProcessor(OnGetAllBuff));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UN_APPLY_BUFF, new NetMsgProcessor(OnUnApplyBuff));
        
        // Star reward, lantern rub reward, crystal purchase and crystal recovery each have their
        // own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_STAR_REWARD_SUC, new NetMsgProcessor(OnGetStarRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_RUB_LANTERN_REWARD_SUC, new NetMsgProcessor(OnRubLanternRewardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_BUY_CRYSTAL_SUC, new NetMsgProcessor(OnBuyCrystalSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CRYSTAL_RECOVER, new NetMsgProcessor(OnCrystalRecover));

        // Instance zone and stage info lookups come first, then stage entry and lantern stage end.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_INSTANCE_ZONE_INFO, new NetMsgProcessor(OnGetInstanceZoneInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ZONE_STAGE_INFO, new NetMsgProcessor(OnGetZoneStageInfo));

        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_STAGE_SUC, new NetMsgProcessor(OnEnterStageSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_LANTERN_STAGE_END, new NetMsgProcessor(OnLanternStageEnd));

        // The lantern request, the answer failure, and the rank refresh and get ids each have one
        // handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_LANTERN_REQUEST, new NetMsgProcessor(OnGetLanternRequest));
        NetObserver.AddNetMsgProcessor(CMD.CMD_ANSWER_LANTERN_REQUEST_FAIL, new NetMsgProcessor(OnAnswerLanternRequestFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_MY_LANTERN_RANK, new NetMsgProcessor(OnRefreshMyLanternRank));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MY_LANTERN_RANK, new NetMsgProcessor(OnGetMyLanternRank));
        
        // Lantern story success and failure, then base info.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_LANTERN_STORY, new NetMsgProcessor(OnGetLanternStory));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_LANTERN_STORY_FAIL, new NetMsgProcessor(OnGetLanternStoryFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_LANTERN_BASE_INFO, new NetMsgProcessor(OnGetLanternBaseInfo));

        // Skip stage and the main and themed stage lists.
        NetObserver.AddNetMsgProcessor(CMD.CMD_SKIP_STAGE_SUC, new NetMsgProcessor(OnSkipStageSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MAIN_STAGE_LIST, new NetMsgProcessor(OnGetMainStageList));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_THEMED_STAGE_LIST, new NetMsgProcessor(OnGetThemedStageList));

        // The friend invite list success goes to OnRefreshFriendInviteInfo. The piece exchange
        // reward follows.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_INVITE_PLAYER_LIST_SUC, new NetMsgProcessor(OnRefreshFriendInviteInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_EXCHANGE_PIECE_REWARD_SUC, new NetMsgProcessor(OnExchangePieceRewardSuc));
        
        //CoolDown
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_COOLDOWN, new NetMsgProcessor(OnGetCoolDown));
        // Cooldowns have a get id on the line above and an update id here, handled apart.
        NetObserver.AddNetMsgProcessor(CMD.CMD_UPDATE_COOLDOWN, new NetMsgProcessor(OnUpdateCoolDown));

        //Setting
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_PLAYER_SETTING_SUC, new NetMsgProcessor(OnGetPlayerSettingSuc));
        // Settings: the get player setting and option setting successes.
        NetObserver.AddNetMsgProcessor(CMD.CMD_OPTION_SETTING_SUC, new NetMsgProcessor(OnOptionSettingSuc));

        // The role login result has its own handler, OnRoleLoginRes.
        NetObserver.AddNetMsgProcessor(CMD.CMD_ROLE_LOGIN_RES, new NetMsgProcessor(OnRoleLoginRes));

        //SocialShare 
        NetObserver.AddNetMsgProcessor(CMD.CMD_SOCIAL_SHARE, new NetMsgProcessor(OnSocialShare));
        // Social share: one CMD_ id above and two NMSC_ activity ids. The _NULL one goes to
        // OnActivitySocialShareFirst.
        NetObserver.AddNetMsgProcessor(CMD.NMSC_ACTIVITY_SOCIALSHARE, new NetMsgProcessor(OnActivitySocialShare));
        NetObserver.AddNetMsgProcessor(CMD.NMSC_ACTIVITY_SOCIALSHARE_NULL, new NetMsgProcessor(OnActivitySocialShareFirst));

        // Blessing notifications reach OnBlessingNotify.
        NetObserver.AddNetMsgProcessor(CMD.CMD_BLESSING_NOTIFY, new NetMsgProcessor(OnBlessingNotify));


        // Month card: the state notice goes to OnOpenMonthCardUI. Dredge, renew and reward each
        // come as a SUC/FAIL pair, six handlers in all.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_MONTH_CARD_STATE, new NetMsgProcessor(OnOpenMonthCardUI));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DREDGE_MONTH_CARD_SUC, new NetMsgProcessor(OnDredgeMonthCardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DREDGE_MONTH_CARD_FAIL, new NetMsgProcessor(OnDredgeMonthCardFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_RENEW_MONTH_CARD_SUC, new NetMsgProcessor(OnRenewMonthCardSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_RENEW_MONTH_CARD_FAIL, new NetMsgProcessor(OnRenewMonthCardFail));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_REWARD_NOTIFY_MONTH_CARD_SUC, new NetMsgProcessor(OnGetMonthCardRewardsSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_REWARD_NOTIFY_MONTH_CARD_FAIL, new NetMsgProcessor(OnGetMonthCardRewardsFail));

        // Special mall: the state result, then updates for group buying, limited edition and
        // auction, and the auction bid surpassed and success ids.
        NetObserver.AddNetMsgProcessor(CMD.NMSC_GET_SPECIAL_MALL_STATE_RESULT, new NetMsgProcessor(OnGetSpecialMallState));
        NetObserver.AddNetMsgProcessor(CMD.NMSC_UPDATE_GROUP_BUYING_STATE, new NetMsgProcessor(OnRefreshGroupBuyingState));
        NetObserver.AddNetMsgProcessor(CMD.NMSC_UPDATE_LIMITED_EDITION_STATE, new NetMsgProcessor(OnRefreshLimitedEditionState));
        NetObserver.AddNetMsgProcessor(CMD.NMSC_UPDATE_AUCTION_STATE, new NetMsgProcessor(OnRefreshAuctionState));
        NetObserver.AddNetMsgProcessor(CMD.NMSC_GET_AUCTION_BID_SURPASSED, new NetMsgProcessor(OnGetAuctionBidSurpassed));
        NetObserver.AddNetMsgProcessor(CMD.NMSC_GET_AUCTION_BID_SUCCESS, new NetMsgProcessor(OnGetAuctionBidSuccess));

        // Divorce: the divorce action, compulsory divorce success, animation entry and the new
        // couple notice. The divorce request success is registered a few lines further down.
        NetObserver.AddNetMsgProcessor(CMD.CMD_RECIVE_DEVORCE_ACTION, new NetMsgProcessor(OnReciveDivorceAction));
        NetObserver.AddNetMsgProcessor(CMD.CMD_COMPULSORY_DIVORCE_SUC, new NetMsgProcessor(OnCompulsoryDivorceSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DIVORCE_ENTER_ANIMATION_SUC, new NetMsgProcessor(OnEnterDivorceAnimationSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_DIVORCE_HAVE_NEWCOUPLE, new NetMsgProcessor(OnDivorceHaveNewCouple));

        // The allowed currency list and the charge device check sit between the divorce ids and
        // have their own handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ALLOW_CURRENCY_LIST, new NetMsgProcessor(OnGetAllowCurrencyList));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REQUEST_DIVORCE_SUC, new NetMsgProcessor(OnRequestDivorceSuc));
        NetObserver.AddNetMsgProcessor(CMD.CMD_VALID_CHARGE_DEVICE, new NetMsgProcessor(OnValidChargeDevice));

        //Friend
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FRIEND_RECOMMEND_RES, new NetMsgProcessor(OnGetFriendRecommendRes));
        //PetIncubationRoom
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_PET_ENTER_INCUBATION_ROOM_RES, new NetMsgProcessor(OnGetPetEnterIncubationRoomRes));
        // Pet incubation room: the enter result above, the common info sync, carry pet unload and
        // change, rename and grid unlock.
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_PET_COMMON_INFO, new NetMsgProcessor(OnSyncPetCommonInfo));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UNLOAD_CARRY_PET, new NetMsgProcessor(OnUnloadCarryPet));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHANGE_CARRY_PET, new NetMsgProcessor(OnChangeCarryPet));
        NetObserver.AddNetMsgProcessor(CMD.CMD_CHANGE_PET_NAME, new NetMsgProcessor(OnChangePetName));
        NetObserver.AddNetMsgProcessor(CMD.CMD_UNLOCK_PET_GRID, new NetMsgProcessor(OnUnlockPetGrid));
        //PetIncubator
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_IMPROVE_RES, new NetMsgProcessor(OnGetImproveRes));
        // Pet incubator results: improve above, upgrade, feeding, skill training and reset, one
        // handler each.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_UPGRADE_RES, new NetMsgProcessor(OnGetUpgradeRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_FEEDING_RES, new NetMsgProcessor(OnGetFeedingRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_TRAINING_RES, new NetMsgProcessor(OnGetTrainingSkillRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_RESET_RES, new NetMsgProcessor(OnGetResetSkillRes));
        // CMD_REQ_CAST_PET_DANCESKILL is handled as an incoming id like the _RES ids around it.
        NetObserver.AddNetMsgProcessor(CMD.CMD_REQ_CAST_PET_DANCESKILL, new NetMsgProcessor(OnCastPetDanceSkill));
        // Pet exchange: the current page and the result come first. The SYNC_ ids that follow
        // cover other players' pet changes, this role's own pet change and skill info.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_EXCHANGE_CURPAGE_RES, new NetMsgProcessor(OnMsg_GetExchangeCurPagePets));
        NetObserver.AddNetMsgProcessor(CMD.CMD_MERGE_EXCHANGERESULT_RES, new NetMsgProcessor(OnMsg_ExchangeResult));
        NetObserver.AddNetMsgProcessor(CMD.SYNC_OTHER_MERGE_EXCHANGE_RES, new NetMsgProcessor(OnOtherPetChange));
        NetObserver.AddNetMsgProcessor(CMD.SYNC_SELF_MERGE_EXCHANGE_RES, new NetMsgProcessor(OnSelfPetChange));
        NetObserver.AddNetMsgProcessor(CMD.SYNC_SKILL_INFO, new NetMsgProcessor(OnPetSkillChange));
        //PetLibrary
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_LIBRARY_BASE_INFO, new NetMsgProcessor(OnMsg_GetLibraryBaseInfo));
        // Pet library: base info above and the pet list.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_LIBRARY_PET_LIST, new NetMsgProcessor(OnMsg_GetLibraryPetList));
        //PetCardExperience
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_E_CARD_INFO_RES, new NetMsgProcessor(OnExperienceCardInfoRes));
        // The experience card info result and the NMSC_ update have separate handlers.
        NetObserver.AddNetMsgProcessor(CMD.NMSC_UPDATE_E_CARD_INFO, new NetMsgProcessor(OnUpdateExperienceCardInfo));

        // Information center: the ID result and the change notice.
        NetObserver.AddNetMsgProcessor(CMD.CMD_INFORMATION_CENTER_GET_ID_RES, new NetMsgProcessor(OnMsg_InfoCenterGetIDRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_INFORMATION_CENTER_CHANGE, new NetMsgProcessor(OnMsg_InfoCenterChange));

        //Ceremony
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_CEREMONY_CONFIG, new NetMsgProcessor(OnSyncCeremonyConfig));
        // Ceremony: config above, then apply count and state syncs, enter, quit and refresh
        // results, other players entering and quitting, the rookie sync, and the start result and
        // failure.
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_CEREMONY_APPLY_COUNT, new NetMsgProcessor(OnSyncCeremonyApplyCount));
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_CEREMONY_STATE, new NetMsgProcessor(OnSyncCeremonyState));
        NetObserver.AddNetMsgProcessor(CMD.CMD_ENTER_CEREMONY_RES, new NetMsgProcessor(OnEnterCeremonyRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_CEREMONY_RES, new NetMsgProcessor(OnQuitCeremonyRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_CEREMONY_RES, new NetMsgProcessor(OnRefreshCeremonyRes));
        // Other players entering and quitting the ceremony go to handlers without the On prefix.
        NetObserver.AddNetMsgProcessor(CMD.CMD_NMSC_OTHER_PLAYER_ENTER_CEREMONY, new NetMsgProcessor(OtherPlayerEnterCeremony));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NMSC_OTHER_PLAYER_QUIT_CEREMONY, new NetMsgProcessor(OtherPlayerQuitCeremony));
        NetObserver.AddNetMsgProcessor(CMD.CMD_NMSC_SYNC_X_ROOKIE, new NetMsgProcessor(OnSyncCeremonyRookie));
        // The ceremony start has separate result and failure ids, each with its own handler.
        NetObserver.AddNetMsgProcessor(CMD.CMD_START_CEREMONY_RES, new NetMsgProcessor(OnStartCeremonyRes));
        NetObserver.AddNetMsgProcessor(CMD.CMD_START_CEREMONY_FAIL, new NetMsgProcessor(OnStartCeremonyFail));

        //LoveTips
        NetObserver.AddNetMsgProcessor(CMD.CMD_CLOTH_EFFECT_LEVEL_UP_RESULT, new NetMsgProcessor(OnClothEffectLevelUpResult));

        //Medal
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MEDALINFO_PROTOCOL, new NetMsgProcessor(OnMsg_GetMedalInfo));
        // Medal ids start on the line above with info. Condition, the library, exchange, show and
        // equip lists, the exchange and get returns and the protocol init follow: nine ids, nine
        // handlers.
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MEDAL_CONDITION_PROTOCOL, new NetMsgProcessor(OnMsg_GetMedalCondition));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MEDALCOMMON_PROTOCOL_LIBRARY, new NetMsgProcessor(OnMsg_GetMedalLibrary));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MEDALCOMMON_PROTOCOL_EXCHANGE, new NetMsgProcessor(OnMsg_GetMedalExchangeList));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MEDALCOMMON_PROTOCOL_SHOW, new NetMsgProcessor(OnMsg_GetMedalShowList));
        // The exchange list and the exchange return are different ids, going to
        // OnMsg_GetMedalExchangeList and OnMsg_ReturnMedalExchange.
        NetObserver.AddNetMsgProcessor(CMD.CMD_RET_MEDALCOMMON_PROTOCOL_EXCHANGE, new NetMsgProcessor(OnMsg_ReturnMedalExchange));
        NetObserver.AddNetMsgProcessor(CMD.CMD_GET_MEDALCOMMON_PROTOCOL_EQUIP, new NetMsgProcessor(OnMsg_GetMedalEquipList));
        NetObserver.AddNetMsgProcessor(CMD.CMD_RET_MEDALCOMMON_PROTOCOL_GET, new NetMsgProcessor(OnMsg_ReturnMedalGet));
        // CMD_PROTOCOL_INIT is the last registration in the method and goes to OnMsg_MedalInit.
        NetObserver.AddNetMsgProcessor(CMD.CMD_PROTOCOL_INIT, new NetMsgProcessor(OnMsg_MedalInit));
    }
}
