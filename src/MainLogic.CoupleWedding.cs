/*
 * Handles server messages for dance group invites and renames, activity rewards, couple and
 * wedding events and player movement in shared scenes, and runs the enter-world sequence after
 * role creation. Most handlers cast the incoming GameMsgBase to its concrete message type and pass
 * its fields to static data holders such as MyDanceGroupData, AllActivityData, CoupleData and
 * MyWeddingRoomData. Notices that need the player's attention are queued with
 * MsgBoxData.AddTipMsg, which receives this gameObject and the name of a method that later gets
 * the stored TipInfo back. _EnterTheWorld is a coroutine that steps through nested iterators one
 * frame at a time and waits for three received-data flags before building the player model and
 * switching scenes.
 */
using System.Collections;
using PrideLor;
using PrideLor.Client;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Music;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Network.VIP;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Wedding;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.Chat;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.DanceGroupCeremony;

public partial class MainLogic : NetMonoBehaviour
{
    //修改舞团名称返回
    private void OnChangeNameRes(GameMsgBase msg)
    {
        GameMsg_S2C_RequestChangeDanceGroupNameResult result = (GameMsg_S2C_RequestChangeDanceGroupNameResult)msg;
        // Only a result code of 0 applies the new name locally; any other code is dropped without
        // a message to the player.
        if (result.m_nResult == 0)
        {   
            MyDanceGroupData.ChangeGroupName(result.m_strNewName);
        }
    }

    private void OnInviteDanceGroupMemberResult(GameMsgBase msg)
    {
        GameMsg_S2C_InviteDanceGroupMemberResult result = (GameMsg_S2C_InviteDanceGroupMemberResult)msg;
        if (result != null)
        {
            EInviteDanceGroupMemberResult eResult = (EInviteDanceGroupMemberResult)result.m_nError;
            // Only the two listed error codes show a tip box; success and any other code produce
            // no UI here.
            switch (eResult)
            {
                case EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_InviteeHasGroup:
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroup_InviteMemberResult_InviteeHasGroup"), null);
                    break;
                case EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_MaxCount:
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroup_InviteMemberResult_MaxCount"), null);
                    break;
                default:
                    break;
            }
        }
        else
        {
            Debug.LogError("GameMsg_S2C_InviteDanceGroupMemberResult can't be null !");
        }
    }

    private void OnBeInvitedAsDanceGroupMember(GameMsgBase msg)
    {
        GameMsg_S2C_BeInvitedAsDanceGroupMember result = (GameMsg_S2C_BeInvitedAsDanceGroupMember)msg;
        if (result != null)
        {
            TipInfo tipsInfo = new TipInfo();
            tipsInfo.tips = string.Empty;
            tipsInfo.type = TipMsgType.DanceGroupInvitationAlert;
            // The three entries are inviter name, group name and group id as text;
            // ShowBeInvitedNotice later relies on exactly this order and count.
            string[] paramYes = { result.m_InviterName, result.m_DanceGroupName, result.m_DanceGroupId.ToString() };
            tipsInfo.paramYes = paramYes;
            // The content array starts with an empty entry followed by inviter and group name, the
            // same shape ShowBeInvitedNotice passes when it rebuilds the text.
            // "ShowBeInvitedNotice" is passed by name, so renaming that method means changing this
            // string too.
            MsgBoxData.AddTipMsg(MsgBoxInfoType.Message, SystemTips.GetTipsContent("DanceGroup_BeInvitedContent", new string[] { string.Empty, paramYes[0], paramYes[1] }), tipsInfo, gameObject, "ShowBeInvitedNotice");
        }
        else
        {
            Debug.LogError("GameMsg_S2C_BeInvitedAsDanceGroupMember can't be null !");
        }
    }

    /// <summary>
    /// Invoked with the TipInfo queued by OnBeInvitedAsDanceGroupMember and shows a yes/no box.
    /// Only the yes branch sends anything to the server; the no branch does nothing.
    /// </summary>
    private void ShowBeInvitedNotice(object wndData)
    {
        TipInfo tipsInfo = (TipInfo)wndData;
        if (tipsInfo != null)
        {
            string[] paramYes = (string[])tipsInfo.paramYes;
            // The group id is needed as the third entry for the accept request, so any other
            // length shows no box at all.
            if(paramYes.Length == 3)
            {
                string name = paramYes[0];
                string groupName = paramYes[1];
                TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("DanceGroup_BeInvitedContent", new string[] { string.Empty, name, groupName }),
                    SystemTips.GetTipsContent("DanceGroup_AcceptInvitationText"),
                    () =>
                    {
                        // uint.Parse throws if the stored id text is not a valid unsigned number;
                        // the exception is logged here and no accept request is sent.
                        try
                        {
                            GameMsg_C2S_AcceptDanceGroupMemberInvitation req = new GameMsg_C2S_AcceptDanceGroupMemberInvitation();
                            req.m_DanceGroupId = uint.Parse(paramYes[2]);
                            req.m_InviterName = name;
                            SendMsg(req);
                        }
                        catch (System.Exception ex)
                        {
                            Debug.LogException(ex);
                        }
                    },
                    () =>
                    {
                        // refuse
                    });
            }
        }
    }

    private void OnAcceptDanceGroupMemberInvitationResult(GameMsgBase msg)
    {
        GameMsg_S2C_AcceptDanceGroupMemberInvitationResult result = (GameMsg_S2C_AcceptDanceGroupMemberInvitationResult)msg;
        if (result != null)
        {
            EAcceptDanceGroupMemberResult eResult = (EAcceptDanceGroupMemberResult)result.m_nError;
            // Three failure codes get a tip box; success and any unlisted code show nothing.
            switch (eResult)
            {
                case EAcceptDanceGroupMemberResult.EAcceptDanceGroupMemberResult_GroupNotExist:
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGruop_AcceptInvitationResult_GroupNotExist"), null);
                    break;
                case EAcceptDanceGroupMemberResult.EAcceptDanceGroupMemberResult_MaxCount:
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroup_AcceptInvitationResult_MaxCount"), null);
                    break;
                case EAcceptDanceGroupMemberResult.EAcceptDanceGroupMemberResult_HasGroup:
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroup_AcceptInvitationResult_HasGroup"), null);
                    break;
                default:
                    break;
            }
        }
        else
        {
            Debug.LogError("GameMsg_S2C_AcceptDanceGroupMemberInvitationResult can't be null !");
        }
    }

    private void OnGetAllActiveData(GameMsgBase msg)
    {
        GameMsg_S2C_GetAllActivitiesInfoSuc info = (GameMsg_S2C_GetAllActivitiesInfoSuc)msg;
        // This and the following activity handlers do no processing of their own; each hands one
        // field or the whole message to AllActivityData.
        AllActivityData.SerializeAllActivity(info);
    }

    private void OnGetCDKData(GameMsgBase msg)
    {
        GameMsg_S2C_GetCDKeyInfoSuc info = (GameMsg_S2C_GetCDKeyInfoSuc)msg;
        AllActivityData.SerializeCDKData(info);
    }

    private void OnGetBindData(GameMsgBase msg)
    {
        GameMsg_S2C_GetBindInfoSuc info = (GameMsg_S2C_GetBindInfoSuc)msg;
        AllActivityData.SerializeBindData(info);
    }

    private void OnGetChargeRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetCumulativeRechargeRewardSuc suc = (GameMsg_S2C_GetCumulativeRechargeRewardSuc)msg;
        AllActivityData.GetChargeRewardSuc(suc.n_nLevel);
    }

    private void OnGetSpendRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetCumulativeSpendRewardSuc suc = (GameMsg_S2C_GetCumulativeSpendRewardSuc)msg;
        AllActivityData.GetSpendRewardSuc(suc.n_nLevel);
    }

    private void OnChangeChargeGroundTotal(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateCumulativeRechargeNum update = (GameMsg_S2C_UpdateCumulativeRechargeNum)msg;
        AllActivityData.ChangeChargeGroundTotal(update.n_nRechargeCount);
    }

    private void OnSpendGroundTotal(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateCumulativeSpendNum update = (GameMsg_S2C_UpdateCumulativeSpendNum)msg;
        AllActivityData.SpendGroundTotal(update.n_nSpendCount);
    }

    private void OnGetItemRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_ExchangeItemSuc suc = (GameMsg_S2C_ExchangeItemSuc)msg;
        AllActivityData.ChangeCoinCountByIndex(suc.n_nLevel);
    }

    private void OnGetCoupleApply(GameMsgBase msg)
    {
        GameMsg_S2C_GetCoupleApply req = (GameMsg_S2C_GetCoupleApply)msg;
        // An applicant on the black list never reaches the player's message box and is refused
        // automatically instead.
        bool isBlack = FriendData.IsInBlackList(req.m_RoleId);
        if (!isBlack)
        {
            CoupleApplyData data = new CoupleApplyData();
            data.m_RoleId = req.m_RoleId;
            data.m_RoleName = req.m_RoleName;
            // The request is queued under UI_Couple_Accept, with the applicant's role name as the
            // entry's label.
            MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Couple_Accept, data, data.m_RoleName);
        }
        else
        {
            //拒绝
            StartCoroutine(RefuseCoupleApply(req));
        }
    }

    /// <summary>
    /// Coroutine that refuses a blacklisted applicant after a delay instead of replying at once. It
    /// is started from OnGetCoupleApply with the original request so the refusal can name the same
    /// role id.
    /// </summary>
    IEnumerator RefuseCoupleApply(GameMsg_S2C_GetCoupleApply applyInfo)
    {
        //延迟几秒
        yield return new WaitForSeconds(3 * 1f);
        GameMsg_C2S_RefuseCoupleApply cmd = new GameMsg_C2S_RefuseCoupleApply();
        cmd.m_RoleId = applyInfo.m_RoleId;
        // Refusal reason index 1 is fetched from CoupleData; the player makes no choice here.
        cmd.m_Reason = CoupleData.GetRefuseReason(1);
        SendMsg(cmd);
    }

    private void OnGetCoupleReply(GameMsgBase msg)
    {
        GameMsg_S2C_GetCoupleReply req = (GameMsg_S2C_GetCoupleReply)msg;
        // The couple relationship is recorded only when the reply agrees, but the result box below
        // is queued for both outcomes.
        if (req.m_Agree)
        {            
            CoupleData.BeCouple(new CoupleInfo()
            {
                m_CoupleRoleId = req.m_RoleId,
                m_CoupleName = req.m_RoleName,
                m_CoupleDate = req.m_CoupleDate,
                m_nSmallRoleId = req.m_nSmallRoleId,
            }, req.m_PairId);
        }
        CoupleApplyResData data = new CoupleApplyResData();
        data.m_RoleId = req.m_RoleId;
        data.m_RoleName = req.m_RoleName;
        data.m_IsAgree = req.m_Agree;
        data.m_Reason = req.m_Reason;
        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Couple_AppRes, data, data.m_RoleName);
    }

    private void NotifyBeSeparated(GameMsgBase msg)
    {
        string title = string.Empty;
        string result = string.Empty;
        // Divorce or separation wording is chosen from the married flag, and the partner name is
        // read from CoupleData before BeSeparate runs at the end, so both reflect the state prior
        // to that call.
        if (CoupleData.m_MyCoupleInfo.m_HasMarried)
        {
            title = SystemTips.GetTipsContent("Couple_DivorceNoticTitle");
            result = SystemTips.GetTipsContent("Couple_DivorceNotic", new string[] { string.Empty, CoupleData.m_MyCoupleInfo.m_CoupleName });
        }
        else
        {
            title = SystemTips.GetTipsContent("Couple_SeparateNoticTitle");
            result = SystemTips.GetTipsContent("Couple_SeparateNotic", new string[] { string.Empty, CoupleData.m_MyCoupleInfo.m_CoupleName });
        }
        TipInfo tipsInfo = new TipInfo();
        tipsInfo.tips = result;
        tipsInfo.type = TipMsgType.SelfWeddingAlert;
        // The queued entry later calls ShowSeparateNotic by name with this TipInfo, which only
        // shows the stored text.
        MsgBoxData.AddTipMsg(MsgBoxInfoType.Message, title, tipsInfo, gameObject, "ShowSeparateNotic");
        CoupleData.BeSeparate();
    }

    private void ShowSeparateNotic(object wndData)
    {
        // Gets back the TipInfo queued by NotifyBeSeparated; its name is referenced as a string
        // there.
        string result = ((TipInfo)wndData).tips;
        TipsBoxControl.ShowOKTipsBox(result, null);
    }

    private void RefreshCoupleIntimacy(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateCoupleIntimacy refresh = (GameMsg_S2C_UpdateCoupleIntimacy)msg;
        CoupleData.UpdateIntimacy(refresh.m_NewIntimacy);
    }

    private void RefreshCoupleTitle(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateCoupleTitle refresh = (GameMsg_S2C_UpdateCoupleTitle)msg;
        CoupleData.UpdateCoupleTitle(refresh.m_NewTitle, refresh.m_NewIntimacy);
    }

    private void RefreshCoupleName(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateCoupleName refresh = (GameMsg_S2C_UpdateCoupleName)msg;
        CoupleData.UpdateCoupleName(refresh.m_NewName);
    }

    private void UpdateCoupleLoveDeclaration(GameMsgBase msg)
    { 
    
    }

    private void PerpareWeddingRemind(GameMsgBase msg)
    {
        GameMsg_S2C_NotifyWeddingPerpare remind = (GameMsg_S2C_NotifyWeddingPerpare)msg;
        string result = string.Empty;
        string title = string.Empty;
        // A time of 0 selects the end-reminder text; any other value is treated as a date and
        // shown with line name and room number.
        if (remind.m_Time == 0)
        {
            result = SystemTips.GetTipsContent("Couple_WeddingEndRemind");
            title = SystemTips.GetTipsContent("Couple_WeddingPerpareRemind");
        }
        else
        {
            string time = CommonFunc.GetDateTimeByInt32From1970((int)remind.m_Time).ToString("yyyy-MM-dd");
            // ToString("D3") zero-pads the room id to three digits, so room 7 shows as "007" and
            // room 125 as "125".
            result = SystemTips.GetTipsContent("Couple_Perare", new string[] { string.Empty, time, remind.m_strLineName, remind.m_RoomId.ToString("D3") });
            title = SystemTips.GetTipsContent("Couple_WeddingPerpareRemind");
        }
        TipInfo tipsInfo = new TipInfo();
        tipsInfo.tips = result;
        tipsInfo.type = TipMsgType.SelfWeddingAlert;
        MsgBoxData.AddTipMsg(MsgBoxInfoType.Message, title, tipsInfo, gameObject, "ShowWeddingRemind");
    }

    private void ShowWeddingRemind(object wndData)
    {
        // Gets back the TipInfo queued by PerpareWeddingRemind and shows its text in an OK box.
        string result = ((TipInfo)wndData).tips;
        TipsBoxControl.ShowOKTipsBox(result, null);
    }

    private void StartWedding(GameMsgBase msg)
    {
        GameMsg_S2C_NotifyWeddingStart wedding = (GameMsg_S2C_NotifyWeddingStart)msg;
        // Only the groom or the bride marks themselves married; every receiver still resets the
        // timer, takes the bless value and switches scenes below.
        if (NewPlayer.MainPlayer.RoleAttr.RoleID == wedding.m_GroomId || NewPlayer.MainPlayer.RoleAttr.RoleID == wedding.m_Brideid)
        {
            CoupleData.BeMarried(wedding.m_WeddingDate);
        }
        MyWeddingRoomData.m_WeddingTimeRemain = 0;
        MyWeddingRoomData.m_nBlessValue = wedding.m_BlessValue;
        // The coroutine runs on MainGame.maingame and uses the wedding type already stored in
        // MyWeddingRoomData.
        MainGame.maingame.StartCoroutine(SwitchToWeddingInRoom(MyWeddingRoomData.m_WeddingType));
    }

    private void EnterWeddingRoom(GameMsgBase msg)
    {
        GameMsg_S2C_EnterWeddingRoomSuc suc = (GameMsg_S2C_EnterWeddingRoomSuc)msg;
        // Room data is stored before the scene switch starts, so the switch can rely on the
        // serialized room.
        MyWeddingRoomData.SerializeWeddingRoom(suc.m_RoomInfo);
        MainGame.maingame.StartCoroutine(SwitchToWeddingOutRoom(suc.m_RoomInfo.m_nWeddingType));
    }

    private void QuitWeddingRoom(GameMsgBase msg)
    {
        // The message body is not read; leaving is driven entirely by MyWeddingRoomData.QuitRoom.
        MainGame.maingame.StartCoroutine(MyWeddingRoomData.QuitRoom());
    }

    private void EnterWeddingPlayer(GameMsgBase msg)
    {
        GameMsg_S2C_EnterWeddingPlayer enter = (GameMsg_S2C_EnterWeddingPlayer)msg;
        MainGame.maingame.StartCoroutine(MyWeddingRoomData.EnterPlayer(enter.m_PlayerInfo));
    }

    private void QuitWeddingPlayer(GameMsgBase msg)
    {
        GameMsg_S2C_QuitWeddingPlayer enter = (GameMsg_S2C_QuitWeddingPlayer)msg;
        MyWeddingRoomData.QuitPlayer(enter.m_QuitPlayerId);
    }

    private void KickWeddingPlayerSuc(GameMsgBase msg)
    {
        GameMsg_S2C_KickWeddingPlayerSuc suc = (GameMsg_S2C_KickWeddingPlayerSuc)msg;
        // A successful kick removes the player through the same QuitPlayer path used when someone
        // leaves the room.
        MyWeddingRoomData.QuitPlayer(suc.m_RoleId);
    }

    private void ChangeWeddingRoomPwd(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeWeddingRoomPwdSuc change = (GameMsg_S2C_ChangeWeddingRoomPwdSuc)msg;
        MyWeddingRoomData.ChangeWeddingRoomPwd(change.m_NewPwd);
    }

    private void SetWeddingPlayerType(GameMsgBase msg)
    {
        GameMsg_S2C_SetWeddingPlayerTypeSuc change = (GameMsg_S2C_SetWeddingPlayerTypeSuc)msg;
        // This success reply and the ChangeWeddingPlayerType notification below both end in the
        // same SetWeddingPlayerType call.
        MyWeddingRoomData.SetWeddingPlayerType(change.m_RoleId, change.m_PlayerType);
    }

    private void ChangeWeddingPlayerType(GameMsgBase msg)
    {
        GameMsg_S2C_NotifyChangeWeddingPlayerType change = (GameMsg_S2C_NotifyChangeWeddingPlayerType)msg;
        MyWeddingRoomData.SetWeddingPlayerType(change.m_RoleId, change.m_PlayerType);
    }

    private void WeddingRoomStateChange(GameMsgBase msg)
    {
        GameMsg_S2C_WeddingRoomStateChanged change = (GameMsg_S2C_WeddingRoomStateChanged)msg;
        // Only a change to invalid is acted on; a message marking the room valid is ignored.
        if (!change.m_IsValid)
        {
            MyWeddingRoomData.WeddingRoomNotValid();
        }
    }

    private void OnPlayerMoveResult(GameMsgBase baseMsg)
    {
        GameMsg_S2C_PlayerMoveTo arrayMsg = (GameMsg_S2C_PlayerMoveTo)baseMsg;
        // The scene id decides which data holder is searched for the role; scenes not listed leave
        // player null and the message is ignored.
        SceneMove sceneType = (SceneMove)arrayMsg.m_nSceneID;
        NewPlayer player = null;
        if (sceneType == SceneMove.WeddingOut)
        {
            player = MyWeddingRoomData.GetWeddingPlayerById(arrayMsg.m_nRoleID);
            if (player != null)
            {
                player.RoleAttr.RolePosition = new Vector3(arrayMsg.m_fPosX, arrayMsg.m_fPosY, arrayMsg.m_fPosZ);
            }
        }
        else if (sceneType == SceneMove.Amusement)
        {
            AmusementPlayer amusement = AmusementData.GetAmusementGuestById(arrayMsg.m_nRoleID);
            // In the amusement scene a guest is moved only when both m_ItemIndex and m_PoseAniID
            // are 0.
            if(amusement != null && amusement.m_ItemIndex == 0 && amusement.m_PoseAniID == 0)
            {
                player = AmusementData.GetAmusementPlayerById(arrayMsg.m_nRoleID);
                if (player != null)
                {
                    player.RoleAttr.RolePosition = new Vector3(arrayMsg.m_fPosX, arrayMsg.m_fPosY, arrayMsg.m_fPosZ);
                }
            }            
        }
        else if(sceneType == SceneMove.CeremonyOut)
        {
            // In the ceremony scene the role must have guest info before its player object is
            // looked up and moved.
            CeremonyPlayerShowInfo ceremonyInfo = DanceGroupCeremonyData.GetCeremonyGuestById(arrayMsg.m_nRoleID);
            if (ceremonyInfo != null)
            {
                player = DanceGroupCeremonyData.GetCeremonyPlayerById(arrayMsg.m_nRoleID);
                if(player != null)
                {
                    player.RoleAttr.RolePosition = new Vector3(arrayMsg.m_fPosX, arrayMsg.m_fPosY, arrayMsg.m_fPosZ);
                }
            }
        }
        
        // The stored position is updated for every found player, but the visible transform and
        // motor need a MovementMotor.
        if (player != null && player.MovementMotor != null)
        {            
            // A zero direction snaps the transform to the sent position; for example direction (0,
            // 0) at position (4, 0, 9) places the model at (4, 0, 9) and sets a zero movement
            // direction. A nonzero direction leaves the transform in place and lets the motor move
            // it.
            if (arrayMsg.m_fDirectionX == 0 && arrayMsg.m_fDirectionZ == 0)
            {
                player.transform.position = new Vector3(arrayMsg.m_fPosX, arrayMsg.m_fPosY, arrayMsg.m_fPosZ);
            }
            // Y is forced to 0, so movement stays horizontal whatever height the message carries.
            player.MovementMotor.movementDirection = new Vector3(arrayMsg.m_fDirectionX, 0f, arrayMsg.m_fDirectionZ);
        }
    }

    private void OnPlayerMoveTypeResult(GameMsgBase baseMsg)
    {
        GameMsg_S2C_PlayerMoveType arrayMsg = (GameMsg_S2C_PlayerMoveType)baseMsg;
        SceneMove sceneType = (SceneMove)arrayMsg.m_nSceneID;
        NewPlayer player = null;
        // Same scene lookup as OnPlayerMoveResult, with a waiting-room case added and no guest
        // check for the ceremony scene.
        if (sceneType == SceneMove.WeddingOut)
        {
            player = MyWeddingRoomData.GetWeddingPlayerById(arrayMsg.m_nRoleID);            
        }
        else if (sceneType == SceneMove.Amusement)
        {
            AmusementPlayer amusement = AmusementData.GetAmusementGuestById(arrayMsg.m_nRoleID);
            if (amusement != null && amusement.m_ItemIndex == 0 && amusement.m_PoseAniID == 0)
            {
                player = AmusementData.GetAmusementPlayerById(arrayMsg.m_nRoleID);                
            }
        }
        else if (sceneType == SceneMove.WaitingRoom)
        {
            player = RoomData.GetRoomPlayerByID(arrayMsg.m_nRoleID);
        }
        else if (sceneType == SceneMove.CeremonyOut)
        {
            player = DanceGroupCeremonyData.GetCeremonyPlayerById(arrayMsg.m_nRoleID);
        }

        // The move type is set before ChangeMoveAnimation so the animation change sees the new
        // type. A missing player or RoleStyle only logs a warning.
        if (player != null && player.RoleStyle != null)
        {
            player.PlayerMoveType = (PlayerMoveType)arrayMsg.m_nMoveType;
            player.RoleStyle.ChangeMoveAnimation();
        }
        else
        {
            Debug.LogWarning("Update move type failed.Player can not be null.");
        }
    }

    private void _SyncExtraData(GameMsg_S2C_CreateRoleSuc msgCreateRole)
    {
        // Each subsystem reads its own named buffer from the create-role message; pet data is the
        // one call that takes the whole message.
        CMusicInfoManager.MusicDataMgr.LoadBoard(msgCreateRole.GetPacketBuffer("MusicBoard"));
        
        MediaPlayerData.SerializeMedia(msgCreateRole.GetPacketBuffer("BGM"));
        
        SystemManager.SysMgr.LoadSystemSetInfo(msgCreateRole.GetPacketBuffer("SystemSetting"));

        CMallCommendData.SerializeData(msgCreateRole.GetPacketBuffer("MallDataMgr"));
        
        CoupleData.SerializeCoupleData(msgCreateRole.GetPacketBuffer("Couple"));
        
        VIPData.Instance.LoadVIPData(msgCreateRole.GetPacketBuffer("VIP"));

        FestivalData.SerializeFesticalData(msgCreateRole.GetPacketBuffer("AllActivitiesConfig"));

        PetData.SerializePetCommonInfo(msgCreateRole);
        
        MsgBoxData.SerializeMsgBoxData(msgCreateRole.GetPacketBuffer("Notification"));

        // Object positions are initialized last, after all buffers above have been loaded.
        ObjectPositionData.InitObjectPosition();
    }

    /// <summary>
    /// Drives login from the create-role success message through model creation and scene change,
    /// with the switching overlay covering every step until it is hidden at the end.
    /// </summary>
    private IEnumerator _EnterTheWorld(GameMsg_S2C_CreateRoleSuc msg)
    {
        LoadingControl.ShowLoading(false);
        // The logic-side main player is created first because the pet call below needs its role id
        // and name.
        NewPlayer.CreateMainPlayerLogic(msg);

        // 创建宠物（设置拥有者ID）
        PetData.CreatePlayerPetLogic(NewPlayer.MainPlayer.RoleAttr.RoleID, NewPlayer.MainPlayer.RoleAttr.RoleName);

        #region Android Analysis
        // The analytics call runs at most once while the flag is set; the flag is cleared even
        // when the Java call throws.
        if (UnCreateRoleFlag)
        {
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        // The event name is built by concatenation; a platform value of 3 gives
                        // "ddl_3_createrolesuc".
                        jo.Call("analysisCreateRoleSuccess", "ddl_" + (int)GlobalValue.s_Platform + "_createrolesuc");
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogWarning("analysis data error," + ex);
            }
            UnCreateRoleFlag = false;
        }
        #endregion

        // 切换效果
        IEnumerator itor = SwitchingControl.ShowSwitching();
        // Nested iterators are advanced by hand, one step per frame; whatever they yield, such as
        // a wait instruction, is discarded, so each step costs exactly one frame.
        while (itor.MoveNext())
        {
            yield return null;
        }
        // 资源预加载
        itor = MainGame.LoadClientResource();
        while (itor.MoveNext())
        {
            yield return null;
        }
        // Room and stage animations are cleared only after client resources have finished loading.
        AnimationLoader.ClearRoomSceneAnimation();
        AnimationLoader.ClearStageSceneAnimation();
        //等待接收完必要数据
        while (!(hasRecBlackData && hasRecMallData && hasRecMyDanceGroupData))
        {
            // Polls every frame until all three flags are true; if one is never set the coroutine
            // stays here with the switching overlay still shown.
            yield return null;
        }

        // 创建模型
        itor = NewPlayer.CreateMainPlayerPhysics(PlayerStyleType.World);
        // Model creation waits for the data above, so the player's physics are built with that
        // data already received.
        while (itor.MoveNext())
        {
            yield return null;
        }

        // 创建宠物模型
        itor = PetData.CreatePlayerPetPhysics(NewPlayer.MainPlayer.RoleAttr.RoleID, GameLayer.Pet);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // 3PP登陆相关

        //Efunfun特有的语音聊天机制，需要告诉3p角色名
        string money = string.Empty;
        // Money, group and VIP level stay empty in every branch but one, yet all three are still
        // passed to SetPlatformUserInfo below.
        string _group = string.Empty;
        string vipLevel = string.Empty;
        // Each platform branch passes a different argument set to SetPlatformPaymentString: role
        // name only, payment string with id, name and level, the same plus money, VIP level and
        // group name, or the payment string alone.
        if (GlobalValue.s_Platform == Platform_Type.Efunfun)
        {
            if (NewPlayer.MainPlayer != null)
                GlobalFunc.SetPlatformPaymentString(NewPlayer.MainPlayer.RoleAttr.RoleName);
        }
        //UC等平台的充值
        else if (GlobalValue.s_Platform == Platform_Type.UCWeb || GlobalValue.s_Platform == Platform_Type.MUMAYI)
        {
            string roleId = string.Empty;
            string roleName = string.Empty;
            string roleLevel = string.Empty;
            if (NewPlayer.MainPlayer != null)
            {
                roleId = NewPlayer.MainPlayer.RoleAttr.RoleID.ToString();
                roleName = NewPlayer.MainPlayer.RoleAttr.RoleName;
                roleLevel = NewPlayer.MainPlayer.RoleAttr.Level.ToString();
            }
            GlobalFunc.SetPlatformPaymentString(msg.m_strPayment, roleId, roleName, roleLevel);
        }
        else if (GlobalValue.s_Platform == Platform_Type.MIUI)
        {
            string roleId = string.Empty;            
            string roleName = string.Empty;            
            string roleLevel = string.Empty;
            if (NewPlayer.MainPlayer != null)
            {
                roleId = NewPlayer.MainPlayer.RoleAttr.RoleID.ToString();
                roleName = NewPlayer.MainPlayer.RoleAttr.RoleName;
                roleLevel = NewPlayer.MainPlayer.RoleAttr.Level.ToString();
                money = NewPlayer.MainPlayer.RoleAttr.Money.ToString();
                vipLevel = NewPlayer.MainPlayer.RoleAttr.VIPLevel.ToString();
                // The group name can be read here because the wait above already required
                // hasRecMyDanceGroupData.
                _group = MyDanceGroupData.m_MyGroupInfo.m_strGroupName;
            }
            GlobalFunc.SetPlatformPaymentString(msg.m_strPayment, roleId, roleName, roleLevel, money, vipLevel, _group);
        }
        else
        {
            GlobalFunc.SetPlatformPaymentString(msg.m_strPayment);
        }

        //这边开始厂商提供的统计用户信息
        //因为厂商很多无法再退到登录界面时登出注销，此时用户还可能是登录状态，登录界面就算是退到后台也没有关系
        //这个时候如果用户换帐号登录，会直接登录提交数据，那么之前帐号绑定的信息就没有更改过来
        //注意，这部数据的提交，需要玩家角色信息服务器数据已经准备好的时候提交数据
        string tempServerName = string.Empty;
        string tempRoleID = string.Empty;
        string tempRoleName = string.Empty;
        string tempRoleLevel = string.Empty;
        // When the main player or its attributes are missing, empty strings are submitted in place
        // of the role fields.
        if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
        {
            tempServerName = ThirdData.m_ServerName;
            tempRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID.ToString();
            tempRoleName = NewPlayer.MainPlayer.RoleAttr.RoleName;
            tempRoleLevel = NewPlayer.MainPlayer.RoleAttr.Level.ToString();
        }
        GlobalFunc.SetPlatformUserInfo(msg.m_strPayment, tempServerName, tempRoleID, tempRoleName, tempRoleLevel, money, _group, vipLevel);

        // 切换场景
        itor = ChangeScene();
        while (itor.MoveNext())
        {
            yield return null;
        }

        //完全登录后使用（环信等要求）
        if (NewPlayer.MainPlayer != null)
        {
            // Voice login and DidLogin run only after the scene change has finished.
            GlobalFunc.VoiceLogin(NewPlayer.MainPlayer.RoleAttr.RoleName);
            GlobalFunc.DidLogin(NewPlayer.MainPlayer.RoleAttr.RoleID);
        }

        // The overlay is hidden last, so it stays up through every step above.
        SwitchingControl.HideSwitching();
    }
}
