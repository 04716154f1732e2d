/*
 * Turns each server message handled here into an update of the client's shared data holders, such
 * as FriendData, MyDanceGroupData, QuestData, VIPData, AllActivityData and LuckDrawData, and,
 * where the player is to see something, into a tip box, a chat hint, the reward window or a queued
 * message-box entry. Every handler casts its GameMsgBase to the one concrete message type it
 * expects and reads only that message's fields. A few handlers also write flags that other parts
 * of MainLogic read: hasRecBlackData and hasRecMyDanceGroupData. Error results are mostly shown by
 * building a tips-table key from a fixed prefix and the server's code. A handler may send a
 * request back, as the compensation sync does, or start a coroutine on MainGame.maingame.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Logic.Puzzle;
using PrideLor.Client.Logic.Quest;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.AntiAddictionTip;
using PrideLor.Client.Network.Constellation;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.LuckDraw;
using PrideLor.Client.Network.Puzzle;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network.TimeEgg;
using PrideLor.Client.Network.VIP;

/// <summary>
/// The handlers _RegNetMsg binds that no other part of MainLogic holds: each reads its message,
/// updates the data the screens read and shows what the player is to see.
/// </summary>
public partial class MainLogic : NetMonoBehaviour
{
    #region friends and groups
    /// <summary>
    /// The blacklist, sent once after login; world entry waits for it.
    /// </summary>
    private void OnGetBlackList(GameMsgBase msg)
    {
        // The cast goes straight to the expected type, as in every handler here, so a message of
        // another type throws InvalidCastException instead of being skipped.
        GameMsg_S2C_BlackList blackList = (GameMsg_S2C_BlackList)msg;
        // Entries are added one by one in the order the server sent them; an empty list adds
        // nothing but still reaches the flag below.
        for (int i = 0; i < blackList.m_BlackList.Count; i++)
        {
            FriendData.AddBlackList(blackList.m_BlackList[i]);
        }
        // The flag is set only after the loop, so whatever reads it sees the whole list already in
        // FriendData, and it is set even when the list was empty.
        hasRecBlackData = true;
    }

    /// <summary>
    /// The player's own dance group, sent after login and on each request of it; world entry
    /// waits for the first.
    /// </summary>
    private void OnGetMyDanceGroupInfo(GameMsgBase msg)
    {
        GameMsg_S2C_DanceGroupInfo info = (GameMsg_S2C_DanceGroupInfo)msg;
        // The group id is stored before the m_HasDanceGroup check, so it is written even when the
        // role has no group; in that case none of the other group data is touched.
        MyDanceGroupData.m_MyGroupId = info.m_nGroupID;
        if (info.m_HasDanceGroup)
        {
            // The group's own info goes in first, then its members, then the pending applicants,
            // each list walked in server order.
            MyDanceGroupData.UpdateGroupAllInfo(info.m_MyGroupInfo);
            for (int i = 0; i < info.m_DanceGroupMemberList.Count; i++)
            {
                MyDanceGroupData.UpdateMemberInfo(info.m_DanceGroupMemberList[i]);
            }
            for (int i = 0; i < info.m_ApplyMemberList.Count; i++)
            {
                MyDanceGroupData.UpdateApplyInfo(info.m_ApplyMemberList[i]);
            }
        }
        // Set on both branches, so a role without a group still counts as having received its
        // group data.
        hasRecMyDanceGroupData = true;
    }

    /// <summary>
    /// The group's badges and effects: the window asked which are unlocked, and shows the answer.
    /// </summary>
    private void OnSelectDanceGroupTuanhui(GameMsgBase msg)
    {
        GameMsg_S2C_SelectDanceGroupTuanhuiResult result = (GameMsg_S2C_SelectDanceGroupTuanhuiResult)msg;
        // Zero means success, and then nothing is shown here; any other code picks its own tip, so
        // code 4 reads the key "DanceGroup_Tuanhui_Error_4".
        if (result.m_nErrorCode != 0)
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroup_Tuanhui_Error_" + result.m_nErrorCode), null);
        }
    }

    private void OnUnlockDanceGroupTuanhui(GameMsgBase msg)
    {
        GameMsg_S2C_UnlockDanceGroupTuanhuiResult result = (GameMsg_S2C_UnlockDanceGroupTuanhuiResult)msg;
        // The key is chosen once, so one box shows both outcomes: code 0 gives
        // "DanceGroup_Tuanhui_UnlockSuc", and code 2 gives "DanceGroup_Tuanhui_Error_2".
        string key = result.m_nErrorCode == 0 ? "DanceGroup_Tuanhui_UnlockSuc" : "DanceGroup_Tuanhui_Error_" + result.m_nErrorCode;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(key), null);
    }

    /// <summary>
    /// The group's star activity and the power its members add: no window of the game shows them,
    /// so only a failure is told.
    /// </summary>
    private void OnDanceGroupActivityStarGetInfo(GameMsgBase msg)
    {
    }

    private void OnDanceGroupAcitivityAddPower(GameMsgBase msg)
    {
        // The message type is spelled GameMg_ and the handler's name spells Acitivity; both are
        // used exactly as they stand.
        GameMg_S2C_DanceGroupActivityAddPowerResult result = (GameMg_S2C_DanceGroupActivityAddPowerResult)msg;
        if (result.m_nError != 0)
        {
            // The key is built from the error code the same way as the other dance-group errors,
            // for example error 5 gives "DanceGroupActivity_AddPower_Error_5".
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroupActivity_AddPower_Error_" + result.m_nError), null);
        }
    }

    private void DanceGroupActivityAddPowerNotify(GameMsgBase msg)
    {
    }

    /// <summary>
    /// A star's packet opened: its reward is shown.
    /// </summary>
    private void DanceGroupActivityStarOpenPacketResult(GameMsgBase msg)
    {
        GameMsg_S2C_DanceGroupActivityStarOpenPacketResult result = (GameMsg_S2C_DanceGroupActivityStarOpenPacketResult)msg;
        if (result.m_nError != 0)
        {
            // On an error the tip is shown and the method returns, so no reward window opens for a
            // failed opening.
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroupActivity_OpenPacket_Error_" + result.m_nError), null);
            return;
        }
        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.DanceGroupActivityRewardGain;
        // The star level is passed to the reward window as text, so level 3 arrives as "3".
        param.m_str = result.m_nStarLevel.ToString();
        param.m_rewards = result.m_rewardList;
        UIMgr.ShowUISync(UIFlag.UI_Reward, param);
    }

    private void DanceGroupGetRecordsResult(GameMsgBase msg)
    {
        GameMsg_S2C_DanceGroupGetRecrodsResult result = (GameMsg_S2C_DanceGroupGetRecrodsResult)msg;
        // SetRecords takes the full list the server sent, while DanceGroupAddRecordsNotify below
        // adds a single record.
        MyDanceGroupData.SetRecords(result.m_RecordList);
    }

    private void DanceGroupAddRecordsNotify(GameMsgBase msg)
    {
        GameMsg_S2C_DanceGroupAddRecrodsNotify notify = (GameMsg_S2C_DanceGroupAddRecrodsNotify)msg;
        MyDanceGroupData.AddRecord(notify.m_Record);
    }

    /// <summary>
    /// A new day: today's records become yesterday's, and the oldest day's go.
    /// </summary>
    private void DanceGroupChangeDayNotify(GameMsgBase msg)
    {
        // The order of these three assignments matters: the third day must take the second day's
        // dictionary before the second day takes the first's, or one day's records would be lost.
        // The old third-day dictionary is simply dropped.
        MyDanceGroupData.m_thirdDayRecords = MyDanceGroupData.m_secondDayRecords;
        MyDanceGroupData.m_secondDayRecords = MyDanceGroupData.m_firstDayRecords;
        // A fresh empty dictionary is used for today, so later records are not added to the same
        // object that now holds yesterday's.
        MyDanceGroupData.m_firstDayRecords = new Dictionary<uint, DanceGroupRecordInfo>();
        // Only the moved records get new day numbers. For example, a record with m_nDay 1 in
        // today's dictionary is moved to the second-day dictionary here and gets m_nDay 2.
        foreach (DanceGroupRecordInfo record in MyDanceGroupData.m_secondDayRecords.Values)
        {
            record.m_nDay = 2;
        }
        foreach (DanceGroupRecordInfo record in MyDanceGroupData.m_thirdDayRecords.Values)
        {
            record.m_nDay = 3;
        }
    }

    /// <summary>
    /// Partners of a heart-beat match may become friends: the apply window opens for the partner.
    /// </summary>
    private void OnHeartBeatMakeFriend(GameMsgBase msg)
    {
        GameMsg_S2C_HeartBeatMakeFriend makeFriend = (GameMsg_S2C_HeartBeatMakeFriend)msg;
        // A partner who is already a friend or is on the blacklist is ignored, and no request is
        // built.
        if (FriendData.IsInFriendList(makeFriend.m_PartnerID) || FriendData.IsInBlackList(makeFriend.m_PartnerID))
        {
            return;
        }
        // The FriendInfo is filled only from the partner fields the match message carries, and is
        // then passed to RequestAddFriend.
        FriendInfo info = new FriendInfo();
        info.m_nRoleID = makeFriend.m_PartnerID;
        info.m_strRoleName = makeFriend.m_PartnerName;
        info.m_nSex = makeFriend.m_PartnerSex;
        info.m_bIsVIP = makeFriend.m_PartnerIsVIP;
        info.m_nVIPLevel = makeFriend.m_PartnerVIPLev;
        RequestAddFriend(info);
    }
    #endregion

    #region notices
    private void OnAntiAddictionTip(GameMsgBase msg)
    {
        GameMsg_S2C_AntiAddictionTip tip = (GameMsg_S2C_AntiAddictionTip)msg;
        // The server's text is shown as it is; it is not looked up in SystemTips like the keyed
        // tips are.
        TipsBoxControl.ShowOKTipsBox(tip.m_strTipText, null);
    }

    private void OnGetRatingNotification(GameMsgBase msg)
    {
        GameMsg_S2C_PushRatingNotification rating = (GameMsg_S2C_PushRatingNotification)msg;
        // The rating notice is also shown as sent, with no callback when the box is closed.
        TipsBoxControl.ShowOKTipsBox(rating.m_Tips, null);
    }

    /// <summary>
    /// The server wants a newer installer: the player is told, and the game ends when it is read.
    /// </summary>
    private void OnUpgradeInstanller(GameMsgBase msg)
    {
        // QuitForUpgrade is passed as the OK callback, so the application quits only when the
        // player closes the box, not when the message arrives.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("UpgradeInstaller_Tips"), QuitForUpgrade);
    }

    private void QuitForUpgrade()
    {
        // Application.Quit has no effect inside the Unity editor, so this path ends only a built
        // player.
        Application.Quit();
    }
    #endregion

    #region quests
    /// <summary>
    /// The quests' table comes from the server after login.
    /// </summary>
    private void OnRcvQuestNewStaticBinData(GameMsgBase msg)
    {
        GameMsg_S2C_SendQuestNewStaticBinData binData = (GameMsg_S2C_SendQuestNewStaticBinData)msg;
        // The quest binary goes to QuestNewMgr here, while OnRcvQuestStaticBinData below sends its
        // own binary to FresherQuestMgr; the two tables are loaded separately.
        QuestNewMgr.LoadQuest(binData.m_szQuestBinData);
    }

    private void OnRcvQuestStaticBinData(GameMsgBase msg)
    {
        GameMsg_S2C_SendQuestStaticBinData binData = (GameMsg_S2C_SendQuestStaticBinData)msg;
        FresherQuestMgr.LoadQuest(binData.m_szQuestBinData);
    }

    private void OnQuestStateChanged(GameMsgBase msg)
    {
        GameMsg_S2C_QuestStateChange change = (GameMsg_S2C_QuestStateChange)msg;
        // Only the one quest named by the message changes state; other quests keep theirs.
        QuestData.SetQuestState(change.m_nQuestID, change.m_nState);
    }

    /// <summary>
    /// The count of quests whose reward waits.
    /// </summary>
    private void OnUpdateQuestCount(GameMsgBase msg)
    {
        GameMsg_S2C_UnRewardQuest unReward = (GameMsg_S2C_UnRewardQuest)msg;
        // The server sends the count itself, so the value is replaced rather than added to.
        QuestData.UpdateNewQuestCount(unReward.m_nCount);
    }

    private void OnGetFresherQuest(GameMsgBase msg)
    {
        // The whole fresher-quest message is handed to FresherQuestData, which reads the fields
        // itself.
        FresherQuestData.SerializeFresherQuest((GameMsg_S2C_SendFresherQuest)msg);
    }

    private void OnGetFresherQuestRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetFresherQuestRewardSuc suc = (GameMsg_S2C_GetFresherQuestRewardSuc)msg;
        FresherQuestData.SetQuestRewarded(suc.m_nQuestID);
    }

    private void OnUnRewardFresherQuest(GameMsgBase msg)
    {
        GameMsg_S2C_UnRewardFresherQuest unReward = (GameMsg_S2C_UnRewardFresherQuest)msg;
        // The count is overwritten with the server's number and is not derived from the quests
        // held on the client.
        FresherQuestData.m_nUnRewardCount = unReward.m_nCount;
    }
    #endregion

    #region items
    /// <summary>
    /// A box opened: what came out, in the message box (one box, or several at once).
    /// </summary>
    private void OnOpenBoxResult(GameMsgBase msg)
    {
        GameMSG_S2C_OpenBoxResult result = (GameMSG_S2C_OpenBoxResult)msg;
        RewardWndParam param = new RewardWndParam();
        // A count above 1 selects the several-box layout; a count of 0 or 1 uses the single-box
        // one.
        param.m_type = result.m_Count > 1 ? RewardWndType.OpenMutipleBox : RewardWndType.OpenBox;
        // The title is the opened item's name, looked up by its type id; an unknown id gives an
        // empty title.
        param.m_str = GetItemName(result.m_typeID);
        param.m_PlayAni = true;
        param.m_rewards = result.m_ItemList;
        UIMgr.ShowUISync(UIFlag.UI_Reward, param);
    }

    private void OnOpenPackageResult(GameMsgBase msg)
    {
        GameMSG_S2C_OpenPackageResult result = (GameMSG_S2C_OpenPackageResult)msg;
        RewardWndParam param = new RewardWndParam();
        param.m_type = result.m_Count > 1 ? RewardWndType.OpenMutiplePackage : RewardWndType.OpenPackage;
        param.m_str = GetItemName(result.m_typeID);
        param.m_PlayAni = true;
        // The package's money is added to the window as gold coins next to its items, which the
        // box result above does not carry.
        param.AddMoney(Money_Type.GoldCoin, (uint)result.m_Money);
        param.m_rewards = result.m_ItemList;
        UIMgr.ShowUISync(UIFlag.UI_Reward, param);
    }

    private static string GetItemName(uint itemType)
    {
        CItemInfo itemInfo = ItemDataMgr.GetByID(itemType);
        // A null lookup returns string.Empty, so a missing item entry leaves the window title
        // blank instead of throwing.
        return itemInfo != null ? itemInfo.m_strName : string.Empty;
    }

    private void OnChangeEquipItemFail(GameMsgBase msg)
    {
        GameMSG_S2C_ChangeEquipItemFail fail = (GameMSG_S2C_ChangeEquipItemFail)msg;
        // The key is built from the error value, so error 1 reads "Item_EquipFail_1".
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Item_EquipFail_" + fail.m_nError), null);
    }

    /// <summary>
    /// Items the server adds to the item table after login.
    /// </summary>
    private void OnRevItemStaticData(GameMsgBase msg)
    {
        GameMsg_S2C_SynExtendItemBinData binData = (GameMsg_S2C_SynExtendItemBinData)msg;
        // The extension items are loaded into the same ItemDataMgr that GetItemName reads, so
        // names of such items resolve only after this message.
        ItemDataMgr.LoadExtendItem(binData.m_szExtendItemBinData);
    }
    #endregion

    #region VIP
    private void OnUpdateVIPInfo(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateVIPInfo vip = (GameMsg_S2C_UpdateVIPInfo)msg;
        // The whole VIPInfo object is replaced, not merged field by field.
        VIPData.Instance.VIPInfo = vip.m_vipInfo;
    }

    /// <summary>
    /// The role reached a new VIP level: the message box tells it.
    /// </summary>
    private void OnLevelUpReward(GameMsgBase msg)
    {
        GameMSG_S2C_LevelUpReward levelUp = (GameMSG_S2C_LevelUpReward)msg;
        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.VIPLevelUp;
        // The VIP level is used twice: as the window's text, and as the label of the message-box
        // entry.
        param.m_str = levelUp.m_nVIPLevel.ToString();
        // AddMsg queues the reward window in the message box instead of showing it at once.
        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Reward, param, param.m_str);
    }

    /// <summary>
    /// The server asks to show the VIP window (after a VIP was bought).
    /// </summary>
    private void OnGetOpenVipFrom(GameMsgBase msg)
    {
        // The window opens with no parameter.
        UIMgr.ShowUISync(UIFlag.UI_VIP, null);
    }

    private void OnGetVipExtraReward(GameMsgBase msg)
    {
        GameMsg_S2C_RequestVipExtraRewardRes res = (GameMsg_S2C_RequestVipExtraRewardRes)msg;
        // A non-zero error shows its keyed tip and returns before any window is built.
        if (res.m_nErrorType != 0)
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("VipExtraReward_Error_" + res.m_nErrorType), null);
            return;
        }
        // The title and body come from fixed tip keys; only the reward type and the studio reward
        // list come from the message.
        RewardWithVipWndParam param = new RewardWithVipWndParam(SystemTips.GetTipsContent("RewardWithVip_Title"),
            SystemTips.GetTipsContent("RewardWithVip_Content"), res.m_nVipRewardType);
        param.SetReward(res.m_ListStudioReward);
        UIMgr.ShowUISync(UIFlag.UI_RewardWithVip, param);
    }

    /// <summary>
    /// A role's VIP changed; the main player's own state follows it.
    /// </summary>
    private void OnNotifyRoleVIPInfoChanged(GameMsgBase msg)
    {
        GameMSG_S2C_NotifyRoleVIPInfoChanged changed = (GameMSG_S2C_NotifyRoleVIPInfoChanged)msg;
        // Only the main player's change is kept; a change for any other role is ignored here.
        if (NewPlayer.IsMainPlayer(changed.m_nRoleID))
        {
            // Only the two fields are written into the existing VIPInfo object; its other fields
            // keep what OnUpdateVIPInfo last set.
            VIPData.Instance.VIPInfo.m_bIsVIP = changed.m_bIsVIP;
            VIPData.Instance.VIPInfo.m_nLevel = changed.m_nVIPLevel;
        }
    }

    private void OnGetUCVIPStateSuc(GameMsgBase msg)
    {
        GameMsg_S2C_UCVIPStateSuc state = (GameMsg_S2C_UCVIPStateSuc)msg;
        // The UC VIP data lives in a singleton reached through getInstance, unlike VIPData, which
        // is reached through Instance.
        UCVIPData.getInstance().SetUCVIPState(state.ucvipMsgs);
    }

    /// <summary>
    /// A level's rewards, asked for by its row: kept, and shown.
    /// </summary>
    private void OnGetUCVIPDetailSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetUCVIPRewardDetailSuc detail = (GameMsg_S2C_GetUCVIPRewardDetailSuc)msg;
        // The rewards are stored under their level and low level before the window is shown, so
        // the stored data and the window hold the same lists.
        UCVIPData.getInstance().SetUCVIPReward(detail.mLevel, detail.lowLevel, detail.rewardItems);
        RewardWndParam param = new RewardWndParam();
        // The window receives the two levels as strings in a fixed order: main level first, then
        // low level.
        param.m_ReservedData = new string[2] { detail.mLevel.ToString(), detail.lowLevel.ToString() };
        param.m_type = RewardWndType.UCVIPReward;
        param.m_rewards = detail.rewardItems;
        UIMgr.ShowUISync(UIFlag.UI_Reward, param);
    }

    private void OnGetUCVIPExpRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetUCVIPRewardSuc suc = (GameMsg_S2C_GetUCVIPRewardSuc)msg;
        // Only the level is marked as taken; no window is shown for the reward.
        UCVIPData.getInstance().SetRewardTaken(suc.mLevel);
    }

    private void OnGetUCVIPStateFail(GameMsgBase msg)
    {
        GameMsg_S2C_UCVIPStateFail fail = (GameMsg_S2C_UCVIPStateFail)msg;
        // The server sends the tip key itself as errorStr, and it is looked up in SystemTips as it
        // is.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(fail.errorStr), null);
    }

    private void OnGetUCVIPDetailFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetUCVIPRewardDetailFail fail = (GameMsg_S2C_GetUCVIPRewardDetailFail)msg;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(fail.errorStr), null);
    }
    #endregion

    #region festival and activities
    private void OnGetFestivalFreeGift(GameMsgBase msg)
    {
        // Each festival sync replaces its whole object in AllActivityData, so fields the new
        // message lacks are not kept from the old one.
        AllActivityData.m_FreeGiftInfo = ((GameMsg_S2C_GetFestivalFreeGiftInfoSuc)msg).m_FreeGift;
    }

    private void OnGetFestivalWish(GameMsgBase msg)
    {
        AllActivityData.m_WishInfo = ((GameMsg_S2C_GetFestivalWishInfoSuc)msg).m_Wish;
    }

    private void OnGetFestivalBless(GameMsgBase msg)
    {
        AllActivityData.m_BlessInfo = ((GameMsg_S2C_GetFestivalBlessInfoSuc)msg).m_Bless;
    }

    private void OnGetFestivalGift(GameMsgBase msg)
    {
        // Only the free gift at the given index is marked taken.
        AllActivityData.SetFreeGiftTaken(((GameMsg_S2C_GetFestivalGiftSuc)msg).m_Index);
    }

    private void OnGetNextWishInfo(GameMsgBase msg)
    {
        // The whole wish message is passed on, and SetNextWish reads it.
        AllActivityData.SetNextWish((GameMsg_S2C_FestivalWishSuc)msg);
    }

    private void OnGetActivityExtraDataSuc(GameMsgBase msg)
    {
        ActivityExtraData.SerializeExtraData((GameMsg_S2C_GetExtraActivityInfoSuc)msg);
    }

    private void OnGetBlessRewardSuc(GameMsgBase msg)
    {
        // Marks one bless reward, by index, as taken.
        AllActivityData.SetBlessRewardTaken(((GameMsg_S2C_GetFestivalBlessRewardSuc)msg).m_Index);
    }

    /// <summary>
    /// A friend blessed the role: the count goes up and the chat tells it.
    /// </summary>
    private void OnGetBlessFromFriend(GameMsgBase msg)
    {
        GameMsg_S2C_GetBlessFromFriend bless = (GameMsg_S2C_GetBlessFromFriend)msg;
        // The count is raised on the object OnGetFestivalBless last stored, so a later bless sync
        // replaces this local count with the server's.
        AllActivityData.m_BlessInfo.m_BeBlessed++;
        // The friend's name goes to GetTipsContent together with the key, after an empty string.
        AddChatHint(ChatChannel.System, SystemTips.GetTipsContent("Festival_BeBlessedBy", string.Empty, bless.m_FriendName));
    }

    /// <summary>
    /// The role blessed a friend, and earned this.
    /// </summary>
    private void OnGetBlessFriendReward(GameMsgBase msg)
    {
        GameMsg_S2C_BlessFriendSuc suc = (GameMsg_S2C_BlessFriendSuc)msg;
        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.BlessReward;
        // The reward money is shown as gold coins in the same window as the reward items.
        param.AddMoney(Money_Type.GoldCoin, (uint)suc.m_RewardMoney);
        param.m_rewards = suc.m_RewardList;
        UIMgr.ShowUISync(UIFlag.UI_Reward, param);
    }

    private void OnFresherRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetFresherRewardSuc suc = (GameMsg_S2C_GetFresherRewardSuc)msg;
        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.FresherReward;
        // The fresher reward's id becomes the window text and also the message-box label.
        param.m_str = suc.m_nID.ToString();
        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Reward, param, param.m_str);
    }

    /// <summary>
    /// All seven days signed: the message box says the last gift is there.
    /// </summary>
    private void OnFresherAllSignReward(GameMsgBase msg)
    {
        // No reward list or money is set; the window is queued with only its type.
        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.FresherReward;
        // The entry's label comes from the tips table here, not from a value in the message.
        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Reward, param, SystemTips.GetTipsContent("FresherReward_AllSign"));
    }

    /// <summary>
    /// The server holds a compensation for the role: it is asked for at once.
    /// </summary>
    private void OnSyncRecompenstateData(GameMsgBase msg)
    {
        // The sync message's fields are not read; its arrival alone makes the client send the
        // request, which carries no fields.
        SendMsg(new GameMsg_C2S_GetRecompenstate());
    }

    private void OnGetRecompenstateRes(GameMsgBase msg)
    {
        GameMsg_S2C_GetRecompenstateSuc suc = (GameMsg_S2C_GetRecompenstateSuc)msg;
        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.Recompenstate;
        // Title then content, in that order, are passed to the window as reserved data; the title
        // also labels the message-box entry.
        param.m_ReservedData = new string[2] { suc.m_strTitle, suc.m_strContent };
        // Compensation money is added as gold coins next to the reward list.
        param.AddMoney(Money_Type.GoldCoin, (uint)suc.m_nMoney);
        param.m_rewards = suc.mListReward;
        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Reward, param, suc.m_strTitle);
    }

    private void OnGetRecompenstateFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetRecompenstateFail fail = (GameMsg_S2C_GetRecompenstateFail)msg;
        // The error string from the server is used as the tips key.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(fail.m_strError), null);
    }
    #endregion

    #region invitation (recruiting)
    private void OnBindInvitationInfoSuc(GameMsgBase msg)
    {
        // The success message's fields are not read; a fixed tip confirms the binding.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("BindInvitation_Suc"), null);
    }

    private void OnBindInvitationInfoFail(GameMsgBase msg)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(((GameMsg_S2C_BindInvitationCodeFail)msg).m_strError), null);
    }

    /// <summary>
    /// The recruiting window's data; the window opens on it.
    /// </summary>
    private void OnGetInvitationInfoSuc(GameMsgBase msg)
    {
        // The data is stored before the window is shown, so the window finds it when it opens.
        RecruitData.SerializeInviterInfo((GameMsg_S2C_GetInvitationInviterInfoSuc)msg);
        UIMgr.ShowUISync(UIFlag.UI_Recruit, null);
    }

    private void OnGetInvitationInfoFail(GameMsgBase msg)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(((GameMsg_S2C_GetInvitationInviterInfoFail)msg).m_strError), null);
    }

    private void OnGetInvitationRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetInvitationInviterRewardSuc suc = (GameMsg_S2C_GetInvitationInviterRewardSuc)msg;
        // The reward type, level and accumulation value together name the reward that is marked
        // received.
        RecruitData.SetRewardReceived(suc.m_nType, suc.m_nLevel, suc.m_Cmulation);
    }

    private void OnGetInvitationRewardFail(GameMsgBase msg)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(((GameMsg_S2C_GetInvitationInviterRewardFail)msg).m_strError), null);
    }
    #endregion

    #region lucky draw and puzzle
    private void OnGetLuckDrawData(GameMsgBase msg)
    {
        // Draw data and exchange data are kept apart in LuckDrawData, each filled from its own
        // sync message.
        LuckDrawData.SerializeLuckDraw((GameMsg_S2C_SyncLuckDrawRes)msg);
    }

    private void OnGetLuckExchangeData(GameMsgBase msg)
    {
        LuckDrawData.SerializeLuckExchange((GameMsg_S2C_SyncLuckExchangeRes)msg);
    }

    private void OnGetLuckDrawRewardSuc(GameMsgBase msg)
    {
        // Both success and failure carry the free-chance count, so the client's count follows the
        // server's whatever the draw's outcome.
        LuckDrawData.m_FreeChance = ((GameMsg_S2C_DoLuckDrawSuc)msg).m_FreeChance;
    }

    private void OnGetLuckDrawRewardFail(GameMsgBase msg)
    {
        LuckDrawData.m_FreeChance = ((GameMsg_S2C_DoLuckDrawFail)msg).m_FreeChance;
    }

    private void OnGetPuzzleData(GameMsgBase msg)
    {
        // A full puzzle sync goes through SerializePuzzleData, while a filled piece below changes
        // only that piece.
        PuzzleData.SerializePuzzleData((GameMsg_S2C_SyncPuzzleData)msg);
    }

    private void OnFillPuzzleSuc(GameMsgBase msg)
    {
        PuzzleData.FillPiece((GameMsg_S2C_FillPuzzleSuc)msg);
    }
    #endregion

    #region time egg
    /// <summary>
    /// What the role's egg gave, and what a friend's gift added to it.
    /// </summary>
    private void OnQueryTimeEggReward(GameMsgBase msg)
    {
        GameMsg_S2C_QueryTimeEggReward reward = (GameMsg_S2C_QueryTimeEggReward)msg;
        TimeEggRewardWndParam param = new TimeEggRewardWndParam();
        // The role's own egg uses the OpenAlone layout.
        param.m_type = OpenEggType.OpenAlone;
        param.m_rewards = reward.mListReward;
        // The two money amounts are summed into one value, so 100 plus an extra 20 shows as 120,
        // while the extra items stay in their own list.
        param.m_money = reward.m_nMoney + reward.m_nExtraMoney;
        param.m_extraRewards = reward.mExtraListReward;
        UIMgr.ShowUISync(UIFlag.UI_TimeEggReward, param);
    }

    private void OnSyncRoleTimeEggInfo(GameMsgBase msg)
    {
        // The whole message is passed to TimeEggData, which reads it.
        TimeEggData.SyncTimeEggInfo((GameMsg_S2C_SyncRoleTimeEggInfo)msg);
    }
    #endregion

    #region constellation match
    private void OnGetConstellationMathInfoRes(GameMsgBase msg)
    {
        ConstellationLobbyData.SerializeMatchInfo((GameMsg_S2C_GetConstellationMatchInfoRes)msg);
    }

    private void OnTryEnterConstellationLobbySuc(GameMsgBase msg)
    {
        // The lobby data is stored before the scene switch starts, so SwitchToConstellationLobby
        // runs with it already in place.
        ConstellationLobbyData.SerializeLobby((GameMsg_S2C_EnterConstellationLobbySuc)msg);
        // The coroutine runs on MainGame.maingame, so it keeps running when other objects are
        // destroyed during the switch.
        MainGame.maingame.StartCoroutine(SwitchToConstellationLobby());
    }

    private void OnTryEnterConstellationFail(GameMsgBase msg)
    {
        GameMsg_S2C_EnterConstellationLobbyFail fail = (GameMsg_S2C_EnterConstellationLobbyFail)msg;
        // The minimum role level goes to GetTipsContent as text along with the server's error key.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(fail.m_strError, string.Empty, ConstellationLobbyData.MinRoleLevel.ToString()), null);
    }

    private void OnConstellationMatchSuc(GameMsgBase msg)
    {
        // Only the match data is stored; nothing is shown here.
        ConstellationLobbyData.SerializeMatch((GameMsg_S2C_ConstellationMatchSuc)msg);
    }
    #endregion
}
