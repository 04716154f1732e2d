/*
 * Handles server messages for player settings, login, social sharing, month cards, the special
 * mall and auctions, divorce, currencies, charge devices, friend recommendations and pets. Most
 * handlers cast the incoming GameMsgBase to its concrete message type and write its fields into
 * static data holders such as PlayerSetting, MonthCardData, MallSpecialData, DivorceData and
 * PetData. Notices are queued through MsgBoxData with a callback given by method name on
 * this.gameObject, so those callback names must keep matching. Multi-frame work runs as
 * coroutines: scene switches on MainGame.maingame, and pet swaps on this component through the
 * string-started ChangePet, so a newer swap cancels one in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Setting;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Chat;
using PrideLor.Client.Network.Currency;
using PrideLor.Client.Network.Divorce;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.MonthCard;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.Share;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Network.Wedding;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Loader;
using PrideLor.Client.Logic.Charge;
using PrideLor.Client.Logic.MonthCard;

public partial class MainLogic : NetMonoBehaviour {
    private void OnOptionSettingSuc(PrideLor.Client.Network.GameMsgBase msg) {
        // A direct cast is used, so a message of the wrong type throws here and the null check
        // below only catches a null message.
        GameMSG_S2C_OptionSettingSuc g = (GameMSG_S2C_OptionSettingSuc)msg;
        if (g != null) {
            GameSettingType gb = (GameSettingType)g.m_nOption;
            switch (gb) {
                case GameSettingType.AcceptInviteRoom:
                    // * AcceptInviteRoom
                    if (PlayerSetting.m_SomePlayerSetting.ContainsKey((byte)GameSettingType.AcceptInviteRoom)) {
                        PlayerSetting.m_SomePlayerSetting[(byte)GameSettingType.AcceptInviteRoom] = g.m_bState;
                    }
                    break;
                case GameSettingType.LBS:
                    // * LBS
                    if (PlayerSetting.m_SomePlayerSetting.ContainsKey((byte)GameSettingType.LBS)) {
                        PlayerSetting.m_SomePlayerSetting[(byte)GameSettingType.LBS] = g.m_bState;
                    }
                    break;
                // Setting types other than AcceptInviteRoom and LBS are ignored here.
                default:
                    break;
            }
        }
    }

    private void OnRoleLoginRes(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_LoginResult g = (GameMsg_LoginResult)msg;
        // Only a result of 0 shows the loading screen; any other result does nothing in this
        // handler.
        if (g.nResult == 0) {
            LoadingControl.ShowLoading(true);
        }
    }

    /// <summary>
    /// 分享成功回调，主要用于分享成功的监听（适用于暂时性不需要反馈服务器的情况）
    /// </summary>
    private void OnShareSuc(string uiFlag) {
        // uiFlag is split on '&' into a numeric flag and a text part, e.g. "3&abc" gives str = 3
        // and s[1] = "abc"; parts after the second are ignored.
        int str = 0;
        string[] s = uiFlag.Split('&');
        // With fewer than two parts nothing happens, not even the share report to the server.
        if (s.Length >= 2) {
            // TryParse writes 0 into str when the first part is not a number.
            int.TryParse(s[0], out str);
            // The report to the server depends only on the stored state for ShareUIFlag.None, not
            // on the parsed flag.
            bool state = ShareData.GetShareState(ShareUIFlag.None);
            if (state) {
                GameMsg_C2S_SocialShare msg = new GameMsg_C2S_SocialShare();
                SendMsg(msg);
            }

            // The broadcast is skipped when the parsed flag equals ShareUIFlag.None.
            if (str != (int)ShareUIFlag.None) {
                //* 发送消息
                Messenger<ShareUIFlag, string>.Broadcast("ShareSuc", (ShareUIFlag)str, s[1], MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    /// <summary>
    /// 分享成功回调，主要用于分享成功的监听（适用于暂时性不需要反馈服务器的情况）
    /// </summary>
    public static void ShareSuc(string uiFlag) {
        // Static entry point that forwards to the live instance; the call is dropped while
        // s_MainLogic is null.
        if (s_MainLogic != null) {
            s_MainLogic.OnShareSuc(uiFlag);
        }
    }

    // 社会化分享，网络消息回调处理
    private void OnSocialShare(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_SocialShare m = msg as GameMsg_S2C_SocialShare;
        // Shows the server-supplied tip text in a yes box.
        GameExitControl.ShowYesBox(m.m_strTip);
    }

    /// <summary>
    /// 社会化分享后获取奖励，适用于周边活动
    /// </summary>
    private void OnActivitySocialShare(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_ActivitySocialShare m = msg as GameMsg_S2C_ActivitySocialShare;
        // The UI flag in the message decides which reward window opens.
        ShareUIFlag type = (ShareUIFlag)m.m_nUIFlag;
        switch (type) {
            case ShareUIFlag.Mall:
                // The Mall case takes its window title from the stored mall share activity rather
                // than from the message.
                CMallShareActivity share = AllActivityData.m_MallShareActivitiInfo.m_MallShareInfo;
                // 奖励主体
                RewardWndParam rwp = new RewardWndParam();
                rwp.m_type = RewardWndType.ShareReward;
                rwp.m_str = share.m_strTitle;

                // Only the first entry of the reward list is shown; with an empty list m_rewards
                // keeps whatever RewardWndParam sets by default.
                if (m.m_ListStudioReward.Count > 0) {
                    rwp.m_rewards = m.m_ListStudioReward[0].m_ListRewardItems;

                }

                UIMgr.ShowUISync(UIFlag.UI_Reward, rwp);
                break;
            // The Studio case passes the whole reward list to the VIP reward window with a type
            // value of 1.
            case ShareUIFlag.Studio:
                string title = SystemTips.GetTipsContent("RewardWithVip_Title");
                string tips = SystemTips.GetTipsContent("RewardWithVip_Content");
                byte type1 = 1;
                RewardWithVipWndParam rvp = new RewardWithVipWndParam(title, tips, type1);
                rvp.SetReward(m.m_ListStudioReward);
                UIMgr.ShowUISync(UIFlag.UI_RewardWithVip, rvp);
                break;
            default:
                UnityEngine.Debug.LogWarning("Can not get ShareUIFlag," + type);
                break;
        }
    }

    /// <summary>
    /// 点击了分享按钮，用于更新分享状态
    /// </summary>
    private void OnActivitySocialShareFirst(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_CanSocialShareFirst m = msg as GameMsg_S2C_CanSocialShareFirst;
        // The message is handed as-is to ShareData, which keeps the share state that OnShareSuc
        // reads.
        ShareData.UpdateShareState(m);
    }

    // 有关姐妹的婚礼邀请
    private void OnBlessingNotify(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_BlessingNotify s = msg as GameMsg_S2C_BlessingNotify;

        // 解析tips信息
        string title = SystemTips.GetTipsContent("FriendWeddingRemind_Title");
        // m_line is shown one-based, e.g. a value of 0 appears as "1" in the tip.
        string tips = SystemTips.GetTipsContent("FriendWeddingRemind_MSG", "", s.m_FirstPeople, s.m_SecondPeople, (s.m_line + 1).ToString());
        TipInfo tipInfo = new TipInfo();
        tipInfo.tips = tips;
        tipInfo.type = TipMsgType.FriendWeddingAlert;
        // The tip is queued rather than shown; the string "ShowFriendWeddingRemind" must match the
        // method below, which receives this TipInfo.
        MsgBoxData.AddTipMsg(MsgBoxInfoType.Message, title, tipInfo, this.gameObject, "ShowFriendWeddingRemind");
    }

    /// <summary>
    /// Callback for the tip queued in OnBlessingNotify; wndData is expected to be that TipInfo.
    /// </summary>
    private void ShowFriendWeddingRemind(System.Object wndData) {
        string s = ((TipInfo)wndData).tips;
        TipsBoxControl.ShowOKTipsBox(s);
    }

    /// <summary>
    /// The string argument is ignored.
    /// </summary>
    private void QuictGame(string str) {
        Application.Quit();
    }

    // 打开月卡界面
    private void OnOpenMonthCardUI(PrideLor.Client.Network.GameMsgBase msg) {
        // The month card handlers hand their message to MonthCardData; all three failure handlers
        // route their error types through the same UpdataError call.
        GameMsg_S2C_RequestMonthCardRes m = (GameMsg_S2C_RequestMonthCardRes)msg;
        MonthCardData.UpdateOpenMonthCardUI(m);
    }

    private void OnDredgeMonthCardSuc(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_DredgeMonthCardSuc m = (GameMsg_S2C_DredgeMonthCardSuc)msg;
        MonthCardData.UpdateDredgeMonthCard(m);
    }

    private void OnDredgeMonthCardFail(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_DredgeMonthCardFail m = (GameMsg_S2C_DredgeMonthCardFail)msg;
        MonthCardData.UpdataError(m.m_errorTypes);
    }

    private void OnRenewMonthCardSuc(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RenewMonthCardSuc m = (GameMsg_S2C_RenewMonthCardSuc)msg;
        MonthCardData.UpdateRenewMonthCard(m);
    }

    private void OnRenewMonthCardFail(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RenewMonthCardFail m = (GameMsg_S2C_RenewMonthCardFail)msg;
        MonthCardData.UpdataError(m.m_errorTypes);
    }

    private void OnGetMonthCardRewardsSuc(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_GetMonthCardRewardsSuc m = (GameMsg_S2C_GetMonthCardRewardsSuc)msg;
        // Success only copies the gift flag; no other month card state is touched here.
        MonthCardData.m_GetGift = m.m_GetGift;
    }

    private void OnGetMonthCardRewardsFail(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_GetMonthCardRewardsFail m = (GameMsg_S2C_GetMonthCardRewardsFail)msg;
        MonthCardData.UpdataError(m.m_errorTypes);
    }

    // 特殊商城状态
    private void OnGetSpecialMallState(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestSpecialMallStateRes m = (GameMsg_S2C_RequestSpecialMallStateRes)msg;
        // The whole response is passed on; MallSpecialData decides which fields to keep.
        MallSpecialData.SetMallSpecialState(m);
    }

    private void OnRefreshGroupBuyingState(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestGroupBuyingListRes m = (GameMsg_S2C_RequestGroupBuyingListRes)msg;
        MallSpecialData.m_GroupBuyingState = m.m_GroupBuyingState;
        // The stored cooldown is one more than the server value, e.g. 30 becomes 31; the limited
        // edition and auction handlers below do the same.
        MallSpecialData.m_GroupBuyingCD = m.m_GroupBuyingCD + 1f;
    }

    private void OnRefreshLimitedEditionState(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestLimitedEditionListRes m = (GameMsg_S2C_RequestLimitedEditionListRes)msg;
        MallSpecialData.m_LimitedEditionState = m.m_LimitedEditionState;
        MallSpecialData.m_LimitedEditionCD = m.m_LimitedEditionCD + 1f;
    }

    private void OnRefreshAuctionState(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestAuctionListRes m = (GameMsg_S2C_RequestAuctionListRes)msg;
        MallSpecialData.m_AuctionState = m.m_AuctionState;
        MallSpecialData.m_AuctionCD = m.m_AuctionCD + 1f;
    }

    // 竞拍出价被超过
    private void OnGetAuctionBidSurpassed(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_NoticeAuctionBidSurpassed m = (GameMsg_S2C_NoticeAuctionBidSurpassed)msg;
        string title = SystemTips.GetTipsContent("SpecialMall_AuctionBidTitle");
        // The displayed item name is built from the item ID, count and m_nMatune of the auctioned
        // item.
        string itemName = GlobalFunc.GetItemNameAndCount(m.m_Item.m_nItemID, m.m_Item.m_nCount, m.m_Item.m_nMatune);
        TipInfo tipInfo = new TipInfo();
        tipInfo.tips = SystemTips.GetTipsContent("SpecialMall_AuctionBidContent", "", itemName);
        tipInfo.type = TipMsgType.AuctionBidNotice;
        // Both auction notices share this title key, tip type and callback; they differ only in
        // the content key.
        MsgBoxData.AddTipMsg(MsgBoxInfoType.Message, title, tipInfo, this.gameObject, "ShowAuctionBidNotice");
    }

    // 竞拍成功
    private void OnGetAuctionBidSuccess(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_NoticeAuctionBidSuccess m = (GameMsg_S2C_NoticeAuctionBidSuccess)msg;
        string title = SystemTips.GetTipsContent("SpecialMall_AuctionBidTitle");
        string itemName = GlobalFunc.GetItemNameAndCount(m.m_Item.m_nItemID, m.m_Item.m_nCount, m.m_Item.m_nMatune);
        TipInfo tipInfo = new TipInfo();
        tipInfo.tips = SystemTips.GetTipsContent("SpecialMall_AuctionBidSucContent", "", itemName);
        tipInfo.type = TipMsgType.AuctionBidNotice;
        MsgBoxData.AddTipMsg(MsgBoxInfoType.Message, title, tipInfo, this.gameObject, "ShowAuctionBidNotice");
    }

    /// <summary>
    /// Shared callback for both auction notices; ob is expected to be the queued TipInfo.
    /// </summary>
    private void ShowAuctionBidNotice(System.Object ob) {
        string s = ((TipInfo)ob).tips;
        TipsBoxControl.ShowOKTipsBox(s);
    }

    // 收到离婚相关操作
    private void OnReciveDivorceAction(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_ReciveDivorceAction m = (GameMsg_S2C_ReciveDivorceAction)msg;
        // The action is recorded before the notice is refreshed, so the notice can read the new
        // entry.
        DivorceData.AddDivorceActionInfo(m);
        DivorceUI_Notice.DivorceNotice();
    }

    // 强制离婚成功
    private void OnCompulsoryDivorceSuc(PrideLor.Client.Network.GameMsgBase msg) {
        // A forced divorce hides the divorce UI and clears divorce, notice and couple cache state.
        UIMgr.HideUI(UIFlag.UI_Divorce);
        DivorceData.ClearDivorceData();
        DivorceUI_Notice.DettachDivorceNotice();
        CoupleData.ClearCoupleCache();
    }

    // 进入离婚动画
    private void OnEnterDivorceAnimationSuc(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_EnterDivorceAnimationSuc m = (GameMsg_S2C_EnterDivorceAnimationSuc)msg;
        // Room data is stored before the scene switch starts, so the divorce scene can read it
        // once loaded.
        DivorceData.SerializeDivorceAnimationData(m.m_DivorceRoom);
        // The coroutine runs on MainGame.maingame, so its lifetime follows that object rather than
        // this component.
        MainGame.maingame.StartCoroutine(SwitchToDivorce());
    }

    private void OnDivorceHaveNewCouple(PrideLor.Client.Network.GameMsgBase msg) {
        // Unlike a forced divorce, this clears only divorce data and the notice; the couple cache
        // and open UI are left as they are.
        DivorceData.ClearDivorceData();
        DivorceUI_Notice.DettachDivorceNotice();
    }

    /// <summary>
    /// Switches to the divorce stage in order: stop music, show the switching screen, destroy all
    /// UI, clear the other scenes' animations, load the "Divorce" stage, add DivorceScene, then
    /// open the divorce animation UI. Nested iterators are advanced by hand, so each of their steps
    /// takes one frame, whatever object they yield.
    /// </summary>
    public static IEnumerator SwitchToDivorce() {
        // The flag stays true for the whole switch and is cleared only at the end; if the
        // coroutine is stopped early it remains true.
        DivorceData.m_IsCreatingRoom = true;
        MediaPlayerControl.StopMusic();
        IEnumerator _Itor = SwitchingControl.ShowSwitching();
        while (_Itor.MoveNext()) {
            yield return null;
        }
        UIMgr.DestoryAllUI();
        AnimationLoader.ClearGuideSceneAnimation();
        AnimationLoader.ClearRoomSceneAnimation();
        AnimationLoader.ClearStageSceneAnimation();
        AnimationLoader.ClearStudioSceneAnimation();
        AnimationLoader.ClearWeddingOutSceneAnimation();
        _Itor = SceneLoader.LoadStageScene("Divorce");
        while (_Itor.MoveNext()) {
            yield return null;
        }
        // InitScene
        DivorceScene curScene = null;
        // Without a current scene behaviour the DivorceScene setup is skipped, but the animation
        // UI is still opened.
        if (CSceneBehaviour.Current != null) {
            curScene = CSceneBehaviour.Current.gameObject.AddComponent<DivorceScene>();
            _Itor = curScene.PlayerEnterScene(true);
            while (_Itor.MoveNext()) {
                yield return null;
            }
        }
        // Init UI
        _Itor = UIMgr.ShowUIAsync(UIFlag.UI_DivorceAnimation, null);
        while (_Itor.MoveNext()) {
            yield return null;
        }
        DivorceData.m_IsCreatingRoom = false;
        // The switching screen is hidden only after the UI has finished opening.
        SwitchingControl.HideSwitching();
    }
    // 可使用的充值方式（币种）列表
    private void OnGetAllowCurrencyList(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_AllowCurrencyList m = msg as GameMsg_S2C_AllowCurrencyList;
        if (m != null) {
            // Currencies are joined with a trailing dash, e.g. [1, 2] becomes "1-2-", and an empty
            // list gives "".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < m.m_ListCurrency.Count; i++) {
                sb.Append(m.m_ListCurrency[i]);
                sb.Append("-");
            }
            GlobalFunc.SetCurrencys(sb.ToString());
        } else {
            Debug.LogError("GameMsg_S2C_AllowCurrencyList is null");
        }
    }

    // 进入离婚申请流程申请离婚请求发送成功后,CPP给Unity发的信息（用于记录半身角色ID）
    private void OnRequestDivorceSuc(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestDivorceSuc m = msg as GameMsg_S2C_RequestDivorceSuc;
        // Stores the half-body role ID sent after a divorce request succeeds.
        DivorceData.m_SmallRoleId = m.m_bSmallRoleId;
    }


    // 用户反馈：设置为显示
    private void GetFeedbackData() {
        GameSettingData.SetShowData(true);
    }
    // 当服务器检测到充值设备非法，服务器会将相应的充值设备列表发送到客户端，客户端收到协议后，通知UI更改充值检验状态
    private void OnValidChargeDevice(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_ValidChargeDevice m = msg as GameMsg_S2C_ValidChargeDevice;
        if (m != null) {
            // The blacklist is replaced as a whole by the one from the message.
            ChargeData.RechargeBlacklist = m.m_RechargeBlacklist;
        }
    }

    // 进入好友界面时收到推荐好友结果(如果nErrorType为0表示created好友信息和playerName好友信息为正常返回结果;
    // 否则表示返回的是错误信息，m_nRefreshChanc、m_nRefreshCDTime仍能提供出来)
    private void OnGetFriendRecommendRes(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_GetRecommendFriendsResult m = (GameMsg_S2C_GetRecommendFriendsResult)msg;
        // Only error type 0 counts as success; the refresh chance and cooldown are passed on
        // either way.
        bool state = (m.m_nErrorType == 0) ? true : false;
        FriendRecommendData.SerializeFriendRecommendData(state, m.m_nRefreshChance, m.m_nRefreshCDTime, m.m_ListPlayerInfos);
    }

    private void OnGetPetEnterIncubationRoomRes(PrideLor.Client.Network.GameMsgBase msg) {
        // A direct cast is used, so the null check below only guards against a null message.
        GameMsg_S2C_PetEnterIncubationRoomRes m = (GameMsg_S2C_PetEnterIncubationRoomRes)msg;
        if (m != null) {
            ePetEnterIncubationRoomRes errorCode = (ePetEnterIncubationRoomRes)m.m_nErrorCode;
            if (errorCode == 0) {
                // The original message is handed to SwitchToPetWorld, which runs on
                // MainGame.maingame.
                MainGame.maingame.StartCoroutine(SwitchToPetWorld(msg));
            } else {
                // Logs both the numeric code and its enum name.
                Debug.LogError("OnGetPetEnterIncubationRoomRes Error " + m.m_nErrorCode + "  " + (ePetEnterIncubationRoomRes)m.m_nErrorCode);
            }
        } else {
            Debug.LogError("GameMsg_S2C_PetEnterIncubationRoomRes is null !!");
        }
    }

    // 有宠物信息改变（包括等级，经验，食物满足值，快乐值，健康值的任一值发生改变，接收该消息）
    private void OnSyncPetCommonInfo(PrideLor.Client.Network.GameMsgBase msg) {
    }

    // 卸载后，角色携带宠物的状态处理
    private void OnUnloadCarryPet(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestUnloadCarryPetRes m = (GameMsg_S2C_RequestUnloadCarryPetRes)msg;
        if (m.m_nErrorType == 0) {
            // The carried pet info is cleared before the model is removed, whether or not a model
            // exists.
            PetData.m_PetInfoCurrentCarry = null;
            if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null) {
                Pet curPet = PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID);
                if (curPet != null) {
                    // Only the main player's equipped pet is destroyed; the coroutine runs on
                    // MainGame.maingame.
                    MainGame.maingame.StartCoroutine(PetData.DestoryPlayerPet(NewPlayer.MainPlayer.RoleAttr.RoleID, curPet.PetAttr.PetID));
                }
            }
        }
    }

    // 改变角色携带的宠物后的状态处理
    private void OnChangeCarryPet(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestChangeCarryPetRes m = (GameMsg_S2C_RequestChangeCarryPetRes)msg;
        if (m.m_nErrorType == 0) {
            PetData.m_PetInfoCurrentCarry = m.m_NewPetInfo;
            if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null) {
                uint roleID = NewPlayer.MainPlayer.RoleAttr.RoleID;
                string roleName = NewPlayer.MainPlayer.RoleAttr.RoleName;
                // The carried pet info is converted to the PlayerPet that ChangePet expects.
                PlayerPet petInfo = PlayerPet.CopyFrom(PetData.m_PetInfoCurrentCarry);
                // ChangePet reads this list by index and casts each entry: uint role ID, string
                // name, bool hasPet, PlayerPet, byte scene ID; order and boxed types must match.
                List<object> _list = new List<object>();
                _list.Add(roleID);
                _list.Add(roleName);
                _list.Add(true);
                _list.Add(petInfo);
                _list.Add(m.m_nSceneID);
                // StopCoroutine by name only stops coroutines started by name, which is why
                // ChangePet is started with a string; any running ChangePet on this component is
                // cancelled, even one for another role.
                StopCoroutine("ChangePet");
                StartCoroutine("ChangePet", _list);
            }
        }
    }

    private void OnSelfPetChange(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_SyncSelfPetChangedInfo m = (GameMsg_S2C_SyncSelfPetChangedInfo)msg;
        // The main player's pet model must exist; if it does not, the change is logged and
        // dropped.
        Pet curPet = PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID);
        if (curPet == null) {
            Debug.LogError("MainLogic OnSelfPetChange, Pet can not be null.");
            return;
        }
        // A change for a pet other than the equipped one is ignored.
        if (curPet.PetAttr.PetID != m.m_PlayerPet.m_nPetID) {
            return;
        }
        PetData.UpdateCurPetInfo(m.m_PlayerPet);
        if (curPet != null) {
            // The old name and endurance are read before the refresh so the changes can be
            // detected afterward.
            string oldName = curPet.PetAttr.PetName;
            ushort nomalHealth = curPet.PetAttr.Endurance;
            curPet.PetAttr.RefreshPlayerPetData(m.m_PlayerPet);

            if (oldName.Equals(curPet.PetAttr.PetName) == false) {
                curPet.RefreshPetName(oldName);
            }

            // A change in endurance switches the pet's chat bubble type.
            if (nomalHealth != curPet.PetAttr.Endurance) {
                curPet.SwitchChatBubbleWorldType();
            }
        }
    }

    private void OnOtherPetChange(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_SyncPetChangedInfo m = (GameMsg_S2C_SyncPetChangedInfo)msg;
        Pet curPet = PetData.GetPlayerEquipedPet(m.m_nRoleID);
        // If the role's equipped pet has the same ID, it is refreshed in place; a missing or
        // different pet goes through the full ChangePet rebuild below.
        if (curPet != null && curPet.PetAttr.PetID == m.m_PlayerPet.m_nPetID) {
            string oldName = curPet.PetAttr.PetName;
            ushort nomalHealth = curPet.PetAttr.Endurance;
            curPet.PetAttr.RefreshPlayerPetData(m.m_PlayerPet);
            if (oldName.Equals(curPet.PetAttr.PetName) != true) {
                curPet.RefreshPetName(oldName);
            }

            if (nomalHealth != curPet.PetAttr.Endurance) {
                curPet.SwitchChatBubbleWorldType();
            }
        } else {  // 换装宠物
            // The role ID is used as the name, e.g. 1024 gives "1024".
            string roleName = m.m_nRoleID.ToString();
            List<object> _list = new List<object>();
            _list.Add(m.m_nRoleID);
            _list.Add(roleName);
            // hasPet comes from the message, so a false value makes ChangePet only remove the old
            // pet.
            _list.Add(m.m_hasPet);
            _list.Add(m.m_PlayerPet);
            _list.Add(m.m_nSceneID);
            StopCoroutine("ChangePet");
            StartCoroutine("ChangePet", _list);
        }
    }

    /// <summary>
    /// Rebuilds a role's pet: destroy the equipped model, create the new pet's logic and physics,
    /// then tell the data of the scene given by sceneID about the pet.
    /// </summary>
    private IEnumerator ChangePet(object objParam) {
        List<object> list = (List<object>)objParam;
        uint roleID = (uint)list[0];
        string roleName = (string)list[1];
        bool hasPet = (bool)list[2];
        PlayerPet petInfo = (PlayerPet)list[3];
        // Unboxing needs exact types, e.g. a scene ID boxed as int instead of byte throws
        // InvalidCastException here.
        byte sceneID = (byte)list[4];

        IEnumerator itor = null;
        Pet gtCurPet = PetData.GetPlayerEquipedPet(roleID);
        if (gtCurPet != null) {
            itor = PetData.DestoryPlayerPet(roleID, gtCurPet.PetAttr.PetID);
            while (itor.MoveNext()) {
                // Each step of the nested iterator takes one frame.
                yield return 0;
            }
        }
        // With hasPet false or no pet info, only the old pet is removed and no scene data is
        // updated.
        if (hasPet && petInfo != null) {
            PetData.CreatePlayerPetLogic(petInfo, roleID, roleName);
            itor = PetData.CreatePlayerPetPhysics(roleID, GameLayer.Pet);
            while (itor.MoveNext()) {
                yield return 0;
            }
            PlayerStyleType styleType = (PlayerStyleType)sceneID;
            switch (styleType) {
                case PlayerStyleType.Room:
                    RoomData.UpdatePlayerPet(roleID, styleType);
                    break;
                case PlayerStyleType.Amusement:
                    AmusementData.UpdatePlayerPet(roleID, styleType);
                    break;
                case PlayerStyleType.WeddingOut:
                    MyWeddingRoomData.UpdatePlayerPet(roleID, styleType);
                    break;
                case PlayerStyleType.World:
                    // In the world scene only the main player's pet is shown in the lobby, and
                    // only when the lobby control exists.
                    if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null && roleID == NewPlayer.MainPlayer.RoleAttr.RoleID && LobbyUI_Ctrl.lobbycontrol != null) {
                        LobbyUI_Ctrl.lobbycontrol.ShowPet();
                    }
                    break;
                default:
                    // An unknown scene type is logged, but the pet created above stays in place.
                    Debug.LogError("UnProcess ChangePet PlayerStyleType =" + styleType);
                    break;
            }
        }
    }

    private void OnChangePetName(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestChangePetNameRes m = (GameMsg_S2C_RequestChangePetNameRes)msg;
        if (m.m_nErrorType == 0) {
            // A rename is applied only when the renamed pet is the one being carried.
            if (m.m_nChangeNamePetID == PetData.CurrentCarryPetID) {
                if (PetData.m_PetInfoCurrentCarry != null) {
                    PetData.m_PetInfoCurrentCarry.m_strPetNickname = m.m_strNewPetName;
                }
                if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null) {
                    Pet curPet = PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID);
                    if (curPet != null && curPet.PetAttr != null) {
                        curPet.RefreshPetName(m.m_strNewPetName);
                    }
                }
            }
        }
    }

    private void OnUnlockPetGrid(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestUnlockPetGridRes m = (GameMsg_S2C_RequestUnlockPetGridRes)msg;
        if (m.m_nErrorType == 0) {
            // The grid count is replaced by the server's total, not incremented.
            PetData.m_nPetGridCount = m.m_nGridCount;
        }
    }

    private void OnGetImproveRes(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestImproveQualityRes m = (GameMsg_S2C_RequestImproveQualityRes)msg;
        if (m.m_nErrorType == 0) {
            // Changes apply only to the carried pet and only while the main player and its role
            // attributes exist; otherwise even the library list is not updated.
            if (m.m_nImprovePetID == PetData.CurrentCarryPetID) {
                if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null) {
                    // 刷新管理器中资料
                    if (PetData.m_PetInfoCurrentCarry != null) {
                        // The carried info is replaced only if it is already set; a null value
                        // stays null.
                        PetData.m_PetInfoCurrentCarry = m.m_NewPetInfo;
                    }
                    PetData.AddPetInfoToLibraryList(m.m_NewPetInfo);

                    // 刷新显示
                    Pet curPet = PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID);
                    if (curPet != null) {
                        if (curPet.PetAttr != null) {
                            curPet.PetAttr.RefreshPetQuality(m.m_NewPetInfo.m_nPetQuality);
                        }
                        // The pet's physics are rebuilt on this component so the new quality takes
                        // effect.
                        StartCoroutine(curPet.CreatePetPhysics(true, true));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 宠物培养
    /// </summary>
    private void OnGetUpgradeRes(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestUpgradeRes m = (GameMsg_S2C_RequestUpgradeRes)msg;
        if (m.m_nErrorType == 0) {
            // Same pattern as the quality handler, but it refreshes the upgrade progress instead
            // of the quality.
            if (m.m_nUpgradePetID == PetData.CurrentCarryPetID) {
                if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null) {
                    // 刷新管理器中资料
                    if (PetData.m_PetInfoCurrentCarry != null) {
                        PetData.m_PetInfoCurrentCarry = m.m_NewPetInfo;
                    }
                    PetData.AddPetInfoToLibraryList(m.m_NewPetInfo);

                    // 刷新显示
                    Pet curPet = PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID);
                    if (curPet != null) {
                        if (curPet.PetAttr != null) {
                            curPet.PetAttr.RefreshPetUpgrade(m.m_NewPetInfo.m_nPetUpgradeProgress);
                        }
                        StartCoroutine(curPet.CreatePetPhysics(true, true));
                    }
                }
            }
        }
    }
    // 获取宠物喂食消息，根据结果刷新管理器相关信息
    private void OnGetFeedingRes(PrideLor.Client.Network.GameMsgBase msg) {
        GameMsg_S2C_RequestFeedingRes m = (GameMsg_S2C_RequestFeedingRes)msg;
        if (m.m_nErrorType == 0) {
            // Only the carried pet's stored info is replaced; feeding results for other pets and
            // the live pet model are not touched here.
            if (m.m_nFeedPetID == PetData.CurrentCarryPetID) {
                // 刷新管理器中资料
                PetData.m_PetInfoCurrentCarry = m.m_NewPetInfo;
            }
        }
    }
}
