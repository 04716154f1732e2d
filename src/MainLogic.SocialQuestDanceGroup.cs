/*
 * Handles server messages for friends, chat, sign-in, recharge, the mall, quests, assorted rewards
 * and dance groups on the client. Each handler takes a GameMsgBase and casts it with `as` to the
 * concrete message type. It then copies fields into shared static stores such as FriendData,
 * ChatData, QuestData and MyDanceGroupData, or queues an entry with MsgBoxData.AddMsg, shows an OK
 * tips box, or posts a chat hint. Only the mall handlers and the first-recharge handler test the
 * cast result for null; the others read fields straight away. The level-up handler decides whether
 * to show a reward window from the current scene and match state.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Logic;
using PrideLor.Client.Logic.Charge;
using PrideLor.Client.Logic.Quest;
using PrideLor.Client;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Medal;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Charge;
using PrideLor.Client.Network.Chat;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Network.SignIn;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Lantern;

using UnityEngine;


public partial class MainLogic : NetMonoBehaviour
{
    #region 迁移自 MainNetworkMsgHandler.cs

    #region Friend Messages
    /// <summary>
    /// Copies the applicant's role ID, name, call flags and VIP data into a FriendUIAcceptData and
    /// queues it for the friend-accept UI. The entry is labelled with
    /// FriendData.GetFriendDisplayName, which is given both the ID and the server-sent name.
    /// </summary>
    private void OnFriendApplicationResult(GameMsgBase pMsg)
    {
        GameMsg_S2C_FriendApplication recvMsg = pMsg as GameMsg_S2C_FriendApplication;

        FriendUIAcceptData acceptData = new FriendUIAcceptData();
        acceptData.m_nRoleId = recvMsg.m_FriendInfo.m_nRoleID;
        acceptData.m_strRoleName = recvMsg.m_FriendInfo.m_strName;
        acceptData.m_CallBy = recvMsg.m_FriendInfo.m_bCallBy;
        acceptData.m_CallTo = recvMsg.m_FriendInfo.m_bCallTo;
        acceptData.m_bIsVIP = recvMsg.m_FriendInfo.m_bIsVIP;
        acceptData.m_nVIPLevel = recvMsg.m_FriendInfo.m_nVIPLevel;
        // This flag comes from the message itself, while every other field here comes from the
        // nested m_FriendInfo.
        acceptData.m_bInsertMsgBox = recvMsg.m_bInsertMsgBox;

        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Friend_Accept, acceptData,
                          FriendData.GetFriendDisplayName(recvMsg.m_FriendInfo.m_nRoleID, recvMsg.m_FriendInfo.m_strName));
    }

    private void OnFriendRefuseSucc(GameMsgBase pMsgBase)
    {
    }

    /// <summary>
    /// The server sends an error key, which SystemTips.GetTipsContent turns into display text. The
    /// text is shown in an OK box with a null callback, so closing it triggers nothing; the same
    /// pattern is used for the other fail handlers below.
    /// </summary>
    private void OnFriendRefuseFail(GameMsgBase pMsg)
    {
        GameMsg_S2C_RefuseApplicaionFail recvMsg = pMsg as GameMsg_S2C_RefuseApplicaionFail;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(recvMsg.m_strError), null);
    }

    /// <summary>
    /// Wraps each online entry in a new FriendInfo and adds it through FriendData.AddFriendList.
    /// The count is read once into imax, and an empty list adds nothing.
    /// </summary>
    private void GetFriendOnLineInfoResult(GameMsgBase msg)
    {
        GameMsg_S2C_GetFrindInfoListResult recvMsg = msg as GameMsg_S2C_GetFrindInfoListResult;

        List<FriendMsgOnlineInfo> friendList = recvMsg.m_FriendList;
        for (int i = 0, imax = friendList.Count; i < imax; ++i)
        {
            FriendInfo friendInfo = new FriendInfo();
            friendInfo.SetFriendMsgInfo(friendList[i]);
            FriendData.AddFriendList(friendInfo);
        }
    }

    private void OnSendFriendApplySuc(GameMsgBase msg)
    {
        GameMsg_S2C_SendFriendApplySuc recvMsg = msg as GameMsg_S2C_SendFriendApplySuc;
        // The name goes in the second slot and index 0 is left empty, the same layout as the
        // param0 arrays in the dance-group handlers, where only index 1 is set.
        string text = SystemTips.GetTipsContent("Fri_ApplySuc", new string[] { string.Empty, recvMsg.m_strName });
        AddChatHint(ChatChannel.System, text);
    }

    private void OnSendFriendApplyFail(GameMsgBase msg)
    {
        GameMsg_S2C_SendFriendApplyFail recvMsg = msg as GameMsg_S2C_SendFriendApplyFail;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(recvMsg.m_strError), null);
    }

    private void OnBlackFriendAddFail(GameMsgBase pMsg)
    {
        GameMsg_S2C_AddBlackFriendFail recvMsg = pMsg as GameMsg_S2C_AddBlackFriendFail;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(recvMsg.m_strError), null);
    }

    /// <summary>
    /// A role found in the friend list is removed from it. A role found only in the blacklist keeps
    /// its entry but has m_bRelationType reset to 0. The friend list is checked first, so a role in
    /// both lists only loses its friend entry; a role in neither list causes no change.
    /// </summary>
    private void OnOtherFriendRemove(GameMsgBase pMsg)
    {
        GameMsg_S2C_HasBeenRemovedFriend recvMsg = pMsg as GameMsg_S2C_HasBeenRemovedFriend;

        if (FriendData.IsInFriendList(recvMsg.m_nRoleId))
        {
            FriendData.RemoveFromFriendList(recvMsg.m_nRoleId);
        }
        else if (FriendData.IsInBlackList(recvMsg.m_nRoleId))
        {
            FriendInfo blackFriend = FriendData.GetBlackFriend(recvMsg.m_nRoleId);
            blackFriend.m_bRelationType = 0;
        }
    }

    /// <summary>
    /// Has the same body as OnOtherFriendRemove, so a removal from the other side's blacklist
    /// updates the local lists in the same way.
    /// </summary>
    private void OnOtherBlackRemove(GameMsgBase pMsg)
    {
        GameMsg_S2C_HasBeenRemovedBlackList recvMsg = pMsg as GameMsg_S2C_HasBeenRemovedBlackList;

        if (FriendData.IsInFriendList(recvMsg.m_nRoleId))
        {
            FriendData.RemoveFromFriendList(recvMsg.m_nRoleId);
        }
        else if (FriendData.IsInBlackList(recvMsg.m_nRoleId))
        {
            FriendInfo blackFriend = FriendData.GetBlackFriend(recvMsg.m_nRoleId);
            blackFriend.m_bRelationType = 0;
        }
    }

    /// <summary>
    /// Reads m_Count entries from list and builds a FriendInfo for each. m_nListType is the same
    /// for every entry and picks the chat-mate or play-mate update. Any other type value matches no
    /// case, so the built entries are dropped.
    /// </summary>
    private void OnTempPlayerSuc(GameMsgBase pMsg)
    {
        GameMsg_S2C_GetTempListPlayerOnlineInfoSuc recvMsg = pMsg as GameMsg_S2C_GetTempListPlayerOnlineInfoSuc;

        for (int i = 0; i < recvMsg.m_Count; ++i)
        {
            FriendMsgOnlineInfo onlineInfo = recvMsg.list[i];
            FriendInfo friendInfo = new FriendInfo();
            friendInfo.SetFriendMsgInfo(onlineInfo);

            switch ((FriendTempType)recvMsg.m_nListType)
            {
                case FriendTempType.ChatMate:
                    FriendData.UpdatChatMate(friendInfo);
                    break;
                case FriendTempType.PlayMate:
                    FriendData.UpdatePlayMate(friendInfo);
                    break;
            }
        }
    }

    private void OnTempPlayerFail(GameMsgBase pMsg)
    {
    }

    private void OnGetBlackListOnLineSuc(GameMsgBase pMsg)
    {
        GameMsg_S2C_GetBlackListOnlineInfoSuc recvMsg = pMsg as GameMsg_S2C_GetBlackListOnlineInfoSuc;

        // Each of the m_Count entries is wrapped in a FriendInfo and passed to UpdateBlackList; a
        // count of 0 changes nothing.
        for (int i = 0; i < recvMsg.m_Count; ++i)
        {
            FriendMsgOnlineInfo onlineInfo = recvMsg.list[i];
            FriendInfo friendInfo = new FriendInfo();
            friendInfo.SetFriendMsgInfo(onlineInfo);
            FriendData.UpdateBlackList(friendInfo);
        }
    }

    private void OnGetBlackListOnLineFail(GameMsgBase pMsg)
    {
    }
    #endregion

    #region Chat Messages
    private void OnRecvChat(GameMsgBase pMsgBase)
    {
        GameMsg_S2C_Chat recvMsg = pMsgBase as GameMsg_S2C_Chat;
        // Incoming channel-1 chats get m_nExtraType forced to 0 before storage. OnRecvWhisper
        // stores its channel-1 copies with 1, so this field keeps the two apart within ChatData.
        if (recvMsg.m_nChannel == 1)
        {
            recvMsg.m_nExtraType = 0;
        }
        ChatData.AddChat(recvMsg);
    }

    private void OnSyncAutoChatInfo(GameMsgBase msg)
    {
        GameMsg_S2C_SyncAutoChatInfo recvMsg = msg as GameMsg_S2C_SyncAutoChatInfo;
        // Both send and done spacing values from the server go to ChatData together; neither is
        // checked here.
        ChatData.SetAutoSpeechInfo(recvMsg.m_nAutoSpeechSendSpace, recvMsg.m_nAutoSpeechDoneSpace);
    }

    private void OnAutoSpeechResponse(GameMsgBase msg)
    {
        GameMsg_S2C_AutoSpeechResponse recvMsg = msg as GameMsg_S2C_AutoSpeechResponse;
        // On success one automatic speech is marked complete; on failure ChatData.SendAutoInfo is
        // called instead.
        if (recvMsg.m_bSendSuc)
        {
            ChatData.CompleteOneSpeech();
        }
        else
        {
            ChatData.SendAutoInfo();
        }
    }

    private void OnRecvWhisper(GameMsgBase pMsgBase)
    {
        GameMsg_S2C_Chat_Private2Self recvMsg = pMsgBase as GameMsg_S2C_Chat_Private2Self;

        // Rebuilds the whisper as an ordinary GameMsg_S2C_Chat so it enters ChatData the same way
        // as other chat. The main player is the sender and the message's role is the receiver, so
        // NewPlayer.MainPlayer must be set when this runs.
        GameMsg_S2C_Chat chatMsg = new GameMsg_S2C_Chat();
        chatMsg.m_nSenderRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID;
        chatMsg.m_strSenderName = NewPlayer.MainPlayer.RoleAttr.RoleName;
        chatMsg.m_nChannel = 1;
        chatMsg.m_nRecivRoleID = recvMsg.m_nRoleID;
        chatMsg.m_strRecivRoleName = recvMsg.m_strName;
        chatMsg.m_strText = recvMsg.m_strTxt;
        chatMsg.m_nClickSex = recvMsg.m_nClickSex;
        chatMsg.m_nExtraType = 1;
        chatMsg.m_bIsVoice = recvMsg.m_bIsVoice;
        chatMsg.m_bIsVIP = recvMsg.m_bIsVip;
        chatMsg.m_nVIPLevel = recvMsg.m_nVipLev;
        ChatData.AddChat(chatMsg);
    }
    #endregion

    #region Sign In Messages
    private void OnGetCheckinInfo(GameMsgBase msg)
    {
        GameMsg_S2C_GetCheckInInfoResult recvMsg = msg as GameMsg_S2C_GetCheckInInfoResult;
        SigninData.SetSigninInfo(recvMsg);
    }

    private void OnGetSignInSuc(GameMsgBase msg)
    {
        GameMsg_S2C_CheckInSuc recvMsg = msg as GameMsg_S2C_CheckInSuc;
        SigninData.UpdateSignIn(recvMsg);
        // After the sign-in data is updated, broadcasts "QuestFunction" with the value 20.
        // DONT_REQUIRE_LISTENER lets the broadcast go out even when no listener is registered.
        PrideLor.Client.Common.Messenger.Messenger<UInt32>.Broadcast("QuestFunction", 20u, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnGetSignInVipReissue(GameMsgBase msg)
    {
        // The message payload is not read; a mail function entry is queued with the VIP-reissue
        // constant as its label.
        MsgBoxData.AddMsg(MsgBoxInfoType.Function, UIFlag.UI_Mail, null, MsgBoxConst.Function_MailVipReissue);
    }
    #endregion

    #region Recharge Messages
    private void OnGetReChargeInfo(GameMsgBase msg)
    {
        GameMsg_S2C_GetLongActingRechargeInfo recvMsg = msg as GameMsg_S2C_GetLongActingRechargeInfo;
        ReChargeCumulationData.SetReChargeInfo(recvMsg);
    }

    private void OnGetReChargeUser(GameMsgBase msg)
    {
        GameMsg_S2C_GetLongActingRechargeBroadcast recvMsg = msg as GameMsg_S2C_GetLongActingRechargeBroadcast;
        ReChargeCumulationData.SetReChargeUsers(recvMsg);
    }

    private void OnGetReChargeAwardSuc(GameMsgBase msg)
    {
        // Success carries no data that is read here; the stored level is advanced by AddLevel
        // alone.
        ReChargeCumulationData.AddLevel();
    }
    #endregion

    #region Mall Messages
    private void OnGetGoodsResult(GameMsgBase msg)
    {
        GameMsg_S2C_MallGoodsInfo recvMsg = msg as GameMsg_S2C_MallGoodsInfo;
        // Only goods type 0 is loaded from this message; other types and a failed cast are
        // ignored.
        if (recvMsg != null && recvMsg.nGoodType == 0)
        {
            MallGoodsData.Load(recvMsg.aGoodMap);
        }
    }

    private void OnGetAllGoodsResult(GameMsgBase msg)
    {
        GameMsg_S2C_AllMallGoodsInfo recvMsg = msg as GameMsg_S2C_AllMallGoodsInfo;
        if (recvMsg != null)
        {
            // Each part is merged by LoadPart. hasRecMallData is reassigned from IsGoodsLoaded
            // after every part, so it follows the store's own loaded state.
            MallGoodsData.LoadPart(recvMsg);
            hasRecMallData = MallGoodsData.IsGoodsLoaded;
        }
    }
    #endregion

    #region Quest Messages
    private void OnMsgGetQuestList(GameMsgBase msg)
    {
        GameMsg_S2C_GetQuestList recvMsg = msg as GameMsg_S2C_GetQuestList;
        QuestData.AddQuest(recvMsg);
    }

    private void OnMsgGetQuestState(GameMsgBase msg)
    {
        GameMsg_S2C_GetQuestStateRes recvMsg = msg as GameMsg_S2C_GetQuestStateRes;
        foreach (KeyValuePair<UInt16, UInt16> questState in recvMsg.m_QuestState)
        {
            // States arrive as UInt16 and are narrowed to byte. In the default unchecked context a
            // value above 255 keeps only its low 8 bits, so 258 becomes 2.
            QuestData.SetQuestState(questState.Key, (byte)questState.Value);
        }
    }

    private void OnAcceptQuestResult(GameMsgBase msg)
    {
        GameMsg_S2C_AcceptQuestResult recvMsg = msg as GameMsg_S2C_AcceptQuestResult;
        QuestData.AddQuest(recvMsg);
    }

    private void OnGetQuestRewardResult(GameMsgBase pmsgbase)
    {
        GameMsg_S2C_GetQuestRewardResult recvMsg = pmsgbase as GameMsg_S2C_GetQuestRewardResult;
        // Only result 0 changes anything, and it sets the quest's state directly to 5; other
        // results leave QuestData untouched.
        if (recvMsg.m_nResult == 0)
        {
            QuestData.SetQuestState(recvMsg.m_nQuestID, 5);
        }
    }
    #endregion

    #region Misc Messages
    private void OnFinishFirstRecharge(GameMsgBase msg)
    {
        GameMsg_S2C_FinishedFirstPayment recvMsg = msg as GameMsg_S2C_FinishedFirstPayment;
        if (recvMsg != null)
        {
            // Gold coin comes from m_Money and MBbind from m_Mcoin, both cast to uint. The reward
            // list is assigned by reference, and m_str, which is not set here, becomes the
            // message-box label.
            RewardWndParam rewardParam = new RewardWndParam();
            rewardParam.m_type = RewardWndType.FirstRecharge;
            rewardParam.AddMoney(Money_Type.GoldCoin, (uint)recvMsg.m_Money);
            rewardParam.m_rewards = recvMsg.m_listRewards;
            rewardParam.AddMoney(Money_Type.MBbind, (uint)recvMsg.m_Mcoin);
            MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Reward, rewardParam, rewardParam.m_str);

            // The first-recharge flag is set only after the reward entry is queued, and only when
            // the cast succeeded.
            NewPlayer.MainPlayer.RoleAttr.HasFirstReCharge = true;
        }
    }

    private void OnEnterMallRemaind(GameMsgBase msg)
    {
        GameMsg_S2C_EnterMallRes recvMsg = msg as GameMsg_S2C_EnterMallRes;
        // Stores the mall help text and title for later display; nothing is shown at this point.
        MallGoodsData.m_strMallHelpContent = recvMsg.m_strMallTip;
        MallGoodsData.m_strMallHelpTitle = recvMsg.m_strMallTipTitle;
    }

    private void OnGetOnlineTimeInfo(GameMsgBase msg)
    {
        GameMsg_S2C_GetOnlineRewardSuc recvMsg = msg as GameMsg_S2C_GetOnlineRewardSuc;
        // Passes the next reward info and the current index to the activity store together.
        AllActivityData.GetOlTimeSuc(recvMsg.m_NextInfo, recvMsg.m_CurIndex);
    }

    private void OnUpdateOnlineTimeInfo(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateOnlineRewardInfo recvMsg = msg as GameMsg_S2C_UpdateOnlineRewardInfo;
        AllActivityData.SetOlTimeInfo(recvMsg.m_NewInfo);
    }

    private void OnUpdateExtraExpInfo(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateExtraExpActivityState recvMsg = msg as GameMsg_S2C_UpdateExtraExpActivityState;
        ExtraExpData.m_ExtraExpOpen = recvMsg.m_bOpening;
    }

    private void CompleteTeachGuideSuc(GameMsgBase msg)
    {
        NewPlayer.MainPlayer.RoleAttr.CompleteTeachGuide = true;
    }

    private void OnInviteeNotice(GameMsgBase msg)
    {
        GameMsg_S2C_InviteeNotice recvMsg = msg as GameMsg_S2C_InviteeNotice;

        // An invitation from a blacklisted inviter is never shown. The else branch declines it at
        // once by sending an InviteeResponse with m_bAccept false, the room ID and the phone OS
        // code.
        bool isInBlackList = FriendData.IsInBlackList(recvMsg.m_nInviterId);
        if (!isInBlackList)
        {
            InviteeData inviteeData = new InviteeData();
            inviteeData.RoomID = recvMsg.m_nRoomID;
            inviteeData.SongMode = (SongMode)recvMsg.m_nSongMode;
            inviteeData.InviterName = recvMsg.m_strInviterName;
            inviteeData.RoleId = recvMsg.m_nInviterId;
            inviteeData.m_bIsVIP = recvMsg.m_bIsVIP;
            inviteeData.m_nVIPLevel = recvMsg.m_nVIPLevel;
            MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Invitee, inviteeData, recvMsg.m_strInviterName);
        }
        else
        {
            GameMsg_C2S_InviteeResponse responseMsg = new GameMsg_C2S_InviteeResponse();
            responseMsg.m_bAccept = false;
            responseMsg.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
            responseMsg.m_nRoomID = recvMsg.m_nRoomID;
            SendMsg(responseMsg);
        }
    }

    private void OnInviteeFail(GameMsgBase msg)
    {
        GameMsg_S2C_InviteeFail recvMsg = msg as GameMsg_S2C_InviteeFail;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(recvMsg.m_strError), null);
    }

    private void OnGetHourlyBasisReward(GameMsgBase msg)
    {
        GameMsg_S2C_InTimeOnlineReward recvMsg = msg as GameMsg_S2C_InTimeOnlineReward;

        RewardWndParam rewardParam = new RewardWndParam();
        rewardParam.m_type = RewardWndType.HourlyBasis;
        // Builds an "HH:MM" label with two-digit padding, so hour 9 and minute 5 give "09:05". The
        // same string serves as the reward text and as the message-box label.
        rewardParam.m_str = recvMsg.m_nRewardHour.ToString("D2") + ":" + recvMsg.m_nRewardMinute.ToString("D2");
        rewardParam.AddMoney(Money_Type.GoldCoin, (uint)recvMsg.m_nRewardMoney);
        rewardParam.m_rewards = recvMsg.m_RewardItemList;
        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Reward, rewardParam, rewardParam.m_str);
    }

    private void OnGetLevelUpReward(GameMsgBase msg)
    {
        // The reward window is skipped in three cases: when the current scene has a StageScene,
        // when there is no current scene, or when RoomData.HasInMatch is true. These early returns
        // also skip GlobalFunc.OnLevelUp below.
        if (CSceneBehaviour.Current != null)
        {
            StageScene stageScene = CSceneBehaviour.Current.gameObject.GetComponent<StageScene>();
            if (stageScene != null)
            {
                Debug.Log("In Dance Scene ,Dont Show UI_RewardLevelUp - 1");
                return;
            }
        }
        else
        {
            Debug.Log("In Dance Scene ,Dont Show UI_RewardLevelUp - 2");
            return;
        }

        if (RoomData.HasInMatch)
        {
            Debug.Log("In Dance Scene ,Dont Show UI_RewardLevelUp - 3");
            return;
        }

        GameMsg_S2C_LevelUpRewardInfo recvMsg = msg as GameMsg_S2C_LevelUpRewardInfo;

        // hasNoReward is true only when every money amount is zero, both reward lists are empty
        // and FunUnLockID is 0. A nonzero FunUnLockID therefore still shows the window even when
        // there are no rewards.
        bool hasNoReward = recvMsg.m_nCurMoney == 0
            && recvMsg.m_nCurBindMCoin == 0
            && recvMsg.m_CurRewardList.Count == 0
            && recvMsg.m_nCurVIPMoney == 0
            && recvMsg.m_nCurVIPBindMCoin == 0
            && recvMsg.m_CurVIPRewardList.Count == 0
            && NewPlayer.MainPlayer.RoleAttr.FunUnLockID == 0;

        if (!hasNoReward)
        {
            LevUpRewardParam rewardParam = new LevUpRewardParam();
            rewardParam.m_ThisLev = recvMsg.m_nCurLevel;
            rewardParam.m_ThisLevMoney = recvMsg.m_nCurMoney;
            rewardParam.m_ThisLevBindMCoin = recvMsg.m_nCurBindMCoin;
            rewardParam.m_ThisLevReward = recvMsg.m_CurRewardList;
            rewardParam.m_ThisLevVIPMoney = recvMsg.m_nCurVIPMoney;
            rewardParam.m_ThisLevVIPBindMCoin = recvMsg.m_nCurVIPBindMCoin;
            rewardParam.m_ThisLevVIPReward = recvMsg.m_CurVIPRewardList;
            // The parameters are stored in LevelUpRewardData either way. The window is opened here
            // only when no level-up effect is playing; otherwise the stored data waits in
            // LevelUpRewardData.
            LevelUpRewardData.m_RewardData = rewardParam;

            if (!LevelUpRewardData.m_IsLevUpEffectPlaying)
            {
                UIMgr.ShowUISync(UIFlag.UI_RewardLevUp, null);
            }
        }

        // Runs whether or not a reward window was shown, as long as none of the scene or match
        // checks returned early.
        GlobalFunc.OnLevelUp(recvMsg.m_nCurLevel);
    }

    private void CompleteProcGuideSuc(GameMsgBase msg)
    {
    }

    private void CompleteDanceAni(GameMsgBase msg)
    {
        // Guarded because the main player may not exist yet when this message arrives.
        if (NewPlayer.MainPlayer != null)
        {
            NewPlayer.MainPlayer.RoleAttr.CompleteDanceAni = true;
        }
    }

    /// <summary>
    /// Joins one "(id,count,matune)*n  " block per item and shows the result in an OK box. For
    /// example, item 100 with count 2, matune 0 and m_ItemCount 3 gives "(100,2,0)*3  ".
    /// m_ItemCount is read at the same index, so it must have at least as many entries as
    /// m_ItemList.
    /// </summary>
    private void OnSimulateBoxItem(GameMsgBase msg)
    {
        GameMsg_S2C_SimulateBoxItem recvMsg = msg as GameMsg_S2C_SimulateBoxItem;

        string content = string.Empty;
        for (int i = 0, imax = recvMsg.m_ItemList.Count; i < imax; ++i)
        {
            RewardItemElem item = recvMsg.m_ItemList[i];
            string itemText = "(" + item.m_nItemID.ToString() + "," + item.m_nCount.ToString() + "," + item.m_nMatune.ToString() + ")*" + recvMsg.m_ItemCount[i].ToString() + "  ";
            content += itemText;
        }

        TipsBoxControl.ShowOKTipsBox(content, null);
    }
    #endregion

    #region Dance Group Messages
    /// <summary>
    /// Full sync of the player's own group. Group info is applied first, then each member and each
    /// applicant is passed through the same update calls that the single-entry handlers use.
    /// </summary>
    private void GetMyDanceGroup(GameMsgBase msg)
    {
        GameMsg_S2C_SendDanceGroupInfo recvMsg = msg as GameMsg_S2C_SendDanceGroupInfo;
        MyDanceGroupData.UpdateGroupAllInfo(recvMsg.m_GroupInfo);

        List<DanceGroupMember> memberInfo = recvMsg.m_DanceGroupMemberList;
        for (int i = 0, imax = memberInfo.Count; i < imax; ++i)
        {
            MyDanceGroupData.UpdateMemberInfo(memberInfo[i]);
        }

        List<ApplyMemberInfo> applyInfo = recvMsg.m_ApplyMemberList;
        for (int i = 0, imax = applyInfo.Count; i < imax; ++i)
        {
            MyDanceGroupData.UpdateApplyInfo(applyInfo[i]);
        }

        // The enter hint is posted only when m_MyPosition is not the none position, and it is read
        // after the member loop has run.
        if (MyDanceGroupData.m_MyPosition != (UInt16)(DanceGroupPosition.DANCEGROUP_NONE_POSITION))
        {
            string[] param0 = new string[2];
            param0[1] = MyDanceGroupData.m_MyGroupInfo.m_strGroupName;
            string tex = SystemTips.GetTipsContent("DanceGroup_EnterGroup", param0);
            AddChatHint(ChatChannel.System, tex);
        }
        //更新缓存
        NewPlayer.MainPlayer.RoleTitle.SetDanceGroup(MyDanceGroupData.m_MyGroupInfo.m_strGroupName,
                                                    (byte)(MyDanceGroupData.m_MyPosition),
                                                    (byte)(MyDanceGroupData.m_MyGroupInfo.m_nBadge),
                                                    (byte)(MyDanceGroupData.m_MyGroupInfo.m_nEffect));
    }

    private void EnterDanceGroup(GameMsgBase msg)
    {
        GameMsg_S2C_EnterDanceGroupSuccess recvMsg = msg as GameMsg_S2C_EnterDanceGroupSuccess;

        // Only the group ID is stored here. The broadcast sends "QuestAddDanceGroup" with 0
        // whether or not anyone listens.
        MyDanceGroupData.m_MyGroupId = recvMsg.m_nGroupID;
        
        PrideLor.Client.Common.Messenger.Messenger<UInt32>.Broadcast("QuestAddDanceGroup", 0u, MessengerMode.DONT_REQUIRE_LISTENER);	
    }

    private void QuitDanceGroupRes(GameMsgBase msg)
    {
        GameMsg_S2C_ExitDanceGroupResult recvMsg = msg as GameMsg_S2C_ExitDanceGroupResult;
        // Only the success result clears group data and posts the "quit" hint; any other result
        // leaves the group data unchanged.
        if (recvMsg.m_nResult == (UInt16)(ExitDanceGroupResult.EXIT_DANCEGROUP_SUCCESS))
        {
            MyDanceGroupData.RemoveGroupInfo();
            string text = SystemTips.GetTipsContent("DanceGroup_QuitAlready");
            AddChatHint(ChatChannel.System, text);
        }
    
    }

    private void DanceGroupKickOut(GameMsgBase msg)
    {
        // The group name is read into the tip before RemoveGroupInfo runs, so the hint uses the
        // name held before removal.
        string[] param0 = new string[2];
        param0[1] = MyDanceGroupData.m_MyGroupInfo.m_strGroupName;
        string text = SystemTips.GetTipsContent("DanceGroup_BeKickOut", param0);
        AddChatHint(ChatChannel.System, text);
        MyDanceGroupData.RemoveGroupInfo();
    }

    private void DanceGroupRemoved(GameMsgBase msg)
    {
        // Here the data is removed first, which is possible because the "dismissed" tip takes no
        // group name.
        MyDanceGroupData.RemoveGroupInfo();
        string text = SystemTips.GetTipsContent("DanceGroup_BeDismissed");
        AddChatHint(ChatChannel.System, text);
    }

    private void UpdateMyDanceGroupInfo(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateDanceGroupBaseInfo recvMsg = msg as GameMsg_S2C_UpdateDanceGroupBaseInfo;
        MyDanceGroupData.UpdateGroupDataInfo(recvMsg.m_MyGroupInfo);
    }

    private void UpdateDanceGroupAnnounce(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateDanceGroupAnnounce recvMsg = msg as GameMsg_S2C_UpdateDanceGroupAnnounce;
        MyDanceGroupData.UpdateGroupAnnouncement(recvMsg.m_NewAnnounce);
    }

    private void UpdateDanceGroupProfile(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateDanceGroupProfile recvMsg = msg as GameMsg_S2C_UpdateDanceGroupProfile;
        MyDanceGroupData.UpdateGroupProfile(recvMsg.m_NewProfile);
    }

    private void AddMyDanceGroupMember(GameMsgBase msg)
    {
        GameMsg_S2C_AddDanceGroupMember recvMsg = msg as GameMsg_S2C_AddDanceGroupMember;

        //需要判断是否在地图上主玩家存在
        if (NewPlayer.MainPlayer != null)
        {
            // The whole handler is skipped when there is no main player. The member is stored
            // before the hint is built, so GetMemberNameById can find the new member by ID.
            MyDanceGroupData.UpdateMemberInfo(recvMsg.m_MemberInfo);

            // No join hint is posted when the new member is the main player.
            if (recvMsg.m_MemberInfo.m_nRoleId != NewPlayer.MainPlayer.RoleAttr.RoleID)
            {
                string[] param0 = new string[2];
                param0[1] = MyDanceGroupData.GetMemberNameById(recvMsg.m_MemberInfo.m_nRoleId);
                string text = SystemTips.GetTipsContent("DanceGroup_MemberEnter", param0);
                AddChatHint(ChatChannel.DanceGroup, text);
            }
        }
    }

    private void UpdateMyDanceGroupMember(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateDanceGroupMember recvMsg = msg as GameMsg_S2C_UpdateDanceGroupMember;

        //需要判断是否在地图上主玩家存在
        if (NewPlayer.MainPlayer != null)
        {
            // Upserts the member only while the main player exists; otherwise the update is
            // dropped.
            MyDanceGroupData.UpdateMemberInfo(recvMsg.m_MemberInfo);
        }
    }

    private void RemoveMyDanceGroupMember(GameMsgBase msg)
    {
        GameMsg_S2C_RemoveDanceGroupMember recvMsg = msg as GameMsg_S2C_RemoveDanceGroupMember;

        // The departing member's name is looked up before RemoveMemberInfo deletes it. The hint is
        // skipped for the main player or when no main player exists.
        if (NewPlayer.MainPlayer != null && recvMsg.m_nRoleID != NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            string[] param0 = new string[2];
            param0[1] = MyDanceGroupData.GetMemberNameById(recvMsg.m_nRoleID);
            string text = SystemTips.GetTipsContent("DanceGroup_MemberQuit", param0);
            AddChatHint(ChatChannel.DanceGroup, text);
        }

        // Runs even when no main player exists, so the member list still drops the role.
        MyDanceGroupData.RemoveMemberInfo(recvMsg.m_nRoleID);
    }

    private void UpdateApplyMember(GameMsgBase msg)
    {
        GameMsg_S2C_NotifyRequestEnterDanceGroup recvMsg = msg as GameMsg_S2C_NotifyRequestEnterDanceGroup;

        // Applicants are added or refreshed through the same call that the full sync uses.
        MyDanceGroupData.UpdateApplyInfo(recvMsg.m_ApplyInfo);
    }

    private void RemoveApplyMember(GameMsgBase msg)
    {
        GameMsg_S2C_NotifyRemoveRequestEnter recvMsg = msg as GameMsg_S2C_NotifyRemoveRequestEnter;

        MyDanceGroupData.RemoveApplyInfo(recvMsg.m_nRoleID);
    }

    /// <summary>
    /// Only result 0 applies the upgrade. It passes the new level and the new caps for the three
    /// resources together in a single call.
    /// </summary>
    private void DanceGroupUpgrade(GameMsgBase msg)
    {
        GameMsg_S2C_RequestUpgradeGroupResult recvMsg = msg as GameMsg_S2C_RequestUpgradeGroupResult;
        if (recvMsg.m_nResult == 0)//升级成功
        {
            MyDanceGroupData.UpgradeGroupLevel(
                recvMsg.m_nCurLevel,
                recvMsg.m_nNewMaxResA,
                recvMsg.m_nNewMaxResB,
                recvMsg.m_nNewMaxResC);
        }
    }
    #endregion

    #endregion
}
