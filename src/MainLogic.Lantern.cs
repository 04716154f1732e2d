/*
 * Handles server replies for several client features and moves the player between the
 * constellation lobby, the pet room, the lantern world and a lantern match. Most handlers cast the
 * incoming GameMsgBase to its concrete reply type, copy its payload into a static data holder such
 * as LanternData, ChargeData, FriendData or ClothGroupData, and sometimes open or queue a UI
 * window. The scene-switch coroutines all follow one order: show the switching overlay, destroy
 * every UI, clear the four scene-animation caches, load the stage scene, attach a scene component,
 * show that scene's UI, and hide the overlay. Nested IEnumerators are run by calling MoveNext in a
 * loop and yielding null each step, so the caller waits one frame per step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Encounter;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Charge;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Logic.ClothGroup;
using PrideLor.Client.Logic.Charge;
using PrideLor.Client.Data.Setting;

/// <summary>
/// 主逻辑类的脚本
/// </summary>
public partial class MainLogic : NetMonoBehaviour
{   
   
    /// <summary>
    /// Each nested routine runs to completion before the next step starts. The old UI and cached
    /// animations are released before the new stage scene loads.
    /// </summary>
    public static IEnumerator SwitchToConstellationLobby()
    {
        IEnumerator itorr = SwitchingControl.ShowSwitching();
        while (itorr.MoveNext())
            yield return null;

        // clear all UI
        UIMgr.DestoryAllUI();
        // release CSceneAnimation
        AnimationLoader.ClearRoomSceneAnimation();
        AnimationLoader.ClearStageSceneAnimation();
        AnimationLoader.ClearStudioSceneAnimation();
        AnimationLoader.ClearGuideSceneAnimation();

        // loading map
        IEnumerator itor = SceneLoader.LoadStageScene("Stage_destiny");
        // The scene is fully loaded before CSceneBehaviour.Current is read below, so that property
        // refers to the new scene when the component is attached.
        while (itor.MoveNext())
            yield return null;

        // If there is no current scene behaviour, no ConstellationScene is added and
        // PlayerEnterScene is skipped, but the lobby UI is still shown and the overlay is still
        // hidden.
        ConstellationScene curScene = null;
        if (CSceneBehaviour.Current != null)
        {            
            curScene = CSceneBehaviour.Current.gameObject.AddComponent<ConstellationScene>();           
        }
        if (curScene != null)
        {
            // player enter constellation
            curScene.PlayerEnterScene(true);
        }

        // The lobby UI is shown only after the player has entered the scene. The overlay is hidden
        // last, so it covers the whole transition.
        itor = UIMgr.ShowUIAsync(UIFlag.UI_ConstellationLobby, null);
        while (itor.MoveNext()) yield return null;

        SwitchingControl.HideSwitching();
    }

    #region 翻牌
    /// <summary>
    /// 翻牌成功
    /// </summary>
    /// <param name="msg">消息</param>
    private void OnEnterEncounterSuc(GameMsgBase msg) {
        // With an `as` cast, a message of another type yields null, and the field access on the
        // next line would then throw a NullReferenceException.
        GameMsg_S2C_RequestEncounterMatchSuc gameMsg = msg as GameMsg_S2C_RequestEncounterMatchSuc;
        EncounterData.SerializeEncounterRoom(gameMsg.m_RoomInfo);
    }


    /// <summary>
    /// 翻牌奖励返回
    /// </summary>
    /// <param name="msg">消息</param>
    private void OnGetEncounterReward(GameMsgBase msg) {
        GameMsg_S2C_GetEncounterReward gameMsg = msg as GameMsg_S2C_GetEncounterReward;
        // The reward data is stored before the reward window opens, so the window has data to read
        // when it is created.
        EncounterData.SerilizeReward(gameMsg);
        UIMgr.ShowUISync(UIFlag.UI_EncounterReward, null);
    }


    /// <summary>
    /// 回复拍照请求
    /// </summary>
    /// <param name="msg">消息</param>
    void OnEncounterTakePhotoSuc(GameMsgBase msg) {
        GameMsg_S2C_SendEncounterTakePhotoSuc gameMsg = msg as GameMsg_S2C_SendEncounterTakePhotoSuc;
        // Only the photo index from the reply is passed on.
        EncounterData.OnTakePhotoSuc(gameMsg.m_PhotoIndex);
    }
    #endregion

    #region 好友
    // 搜索好友
    void OnGetFindPlayer(GameMsgBase msg)
    {
        GameMsg_S2C_FindPlayer gameMsg = msg as GameMsg_S2C_FindPlayer;
        // Both search result fields are replaced outright with the message's values; nothing is
        // merged with earlier searches.
        FriendData.m_SearchFirst = gameMsg.m_SearchFirst;
        FriendData.m_DicSearchSecondLevel = gameMsg.m_DicSearchSecondLevel;
    }
    #endregion
    #region 换装方案
    /// <summary>
    /// 获取平台上衣服方案数据
    /// </summary>
    /// <param name="msg"></param>
    void OnGetClothGroups(GameMsgBase msg)
    {
        // A direct cast throws InvalidCastException on a message of another type, unlike the `as`
        // casts used by some other handlers.
        GameMsg_S2C_GetClothGroups gameMsg = (GameMsg_S2C_GetClothGroups)msg;
        ClothGroupData.SerializeClothGroup(gameMsg);
    }

    /// <summary>
    /// 选定的平台方案
    /// </summary>
    /// <param name="msg"></param>
    void OnSelectClothGroup(GameMsgBase msg)
    {
        GameMsg_S2C_SelectClothGroupRes gameMsg = (GameMsg_S2C_SelectClothGroupRes)msg;
     
        // Only error text that contains "SelectClothGroup" is shown as a tip. Any other value,
        // including other non-empty error text, goes to SelectClothGroup as a selection result.
        if (gameMsg.m_strError.Contains("SelectClothGroup"))
        {
            string tips = SystemTips.GetTipsContent(gameMsg.m_strError);
            TipsBoxControl.ShowOKTipsBox(tips, null);
        }
        else
        {
            ClothGroupData.SelectClothGroup(gameMsg);
        }
        
        // The broadcast fires on both paths, so listeners are notified after a failure as well as
        // after a success.
        Messenger.Broadcast("ClothGroup_SelectGroup");
    }

    /// <summary>
    /// 修改平台方案
    /// </summary>
    /// <param name="msg"></param>
    void OnUpdateClothGroup(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateClothGroupRes gameMsg = (GameMsg_S2C_UpdateClothGroupRes)msg;
        // An empty or null error string means success. Otherwise the error text and the list of
        // failing clothes are handed to ClothGroupData.
        if (string.IsNullOrEmpty(gameMsg.m_strError))
        {
            ClothGroupData.UpdateClothGroupInfo(gameMsg);
        }
        else
        {
            ClothGroupData.SetErrorCloth(gameMsg.m_strError, gameMsg.m_listClothError);
        }
    }

    /// <summary>
    /// Handles the reply to a cloth-group rename. On success it stores the new name; on failure it
    /// shows the tip looked up by the error key. In both cases it broadcasts
    /// "ClothGroup_ChangeGroupName".
    /// </summary>
    void OnUpdateClothGroupName(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateClothGroupNameRes gameMsg = (GameMsg_S2C_UpdateClothGroupNameRes)msg;
        if (string.IsNullOrEmpty(gameMsg.m_strError))
        {
            ClothGroupData.UpdateClothGroupName(gameMsg);
        }
        else
        {
            string tips = SystemTips.GetTipsContent(gameMsg.m_strError);
            TipsBoxControl.ShowOKTipsBox(tips, null);
        }

        Messenger.Broadcast("ClothGroup_ChangeGroupName");
    }
    #endregion

    /// <summary>
    /// 改名
    /// </summary>
    /// <param name="msg"></param>
    void OnChangeName(GameMsgBase msg)
    {
        // A direct cast never produces null for a non-null message, so the null check below only
        // matters when msg itself is null.
        GameMsg_S2C_ChangeRoleName rMsg = (GameMsg_S2C_ChangeRoleName)msg;
        if (rMsg != null)
        {
            // A result code of 0 is treated as success. Only then is the new name pushed to both
            // AmusementData and MyWeddingRoomData.
            if (rMsg.m_nRes == 0)
            {
                AmusementData.OnChangeName(rMsg);
                MyWeddingRoomData.OnChangeName(rMsg);
            }
        }
    }
    /// <summary>
    /// 充值奖励开启通知
    /// </summary>
    /// <param name="bMsg"></param>
    private void OnRechargeRewardEnableSuc(GameMsgBase bMsg)
    {
        GameMsg_S2C_RechargeRewardsEnableSuc msg = (GameMsg_S2C_RechargeRewardsEnableSuc)bMsg;

        // When the reward feature is open, the rules are requested from the server only once.
        // After ChargeData.InitRewardRuleFlag is set, the cached rule list is shown directly.
        if (msg.m_bRewardOpenFlag)
        {
            if (!ChargeData.InitRewardRuleFlag)
            {
                GameMsg_C2S_GetRechargeRewardsRules towMsg = new GameMsg_C2S_GetRechargeRewardsRules();
                SendMsg(towMsg);
                // The wait is tied to the rules reply type. That reply is handled by
                // OnRechargeRewardsRulesSuc, which stores the rules and opens the recharge UI.
                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetRechargeRewardsRulesSuc);
            }
            else
            {
                UIMgr.ShowUISync(UIFlag.UI_ReCharge, ChargeData.ChargeRewardRuleList);
            }
        }
        else
        {
            // When the reward feature is closed, no rules are requested; RequestRecharge is called
            // instead.
            RequestRecharge();
        }


    }
    /// <summary>
    /// 充值奖励规则
    /// </summary>
    /// <param name="bMsg"></param>
    private void OnRechargeRewardsRulesSuc(GameMsgBase bMsg)
    {
        GameMsg_S2C_GetRechargeRewardsRulesSuc msg = (GameMsg_S2C_GetRechargeRewardsRulesSuc)bMsg;
        // The rules are stored in ChargeData first, and the UI receives
        // ChargeData.ChargeRewardRuleList, the same list used on the cached path.
        ChargeData.SerializeChargeRewardRules(msg.m_RuleList);
        UIMgr.ShowUISync(UIFlag.UI_ReCharge, ChargeData.ChargeRewardRuleList);
    }
    /// <summary>
    /// 获取主玩家经纬度
    /// </summary>
    /// <param name="location"></param>
    public static void OnUpdateLocation(string location)
    {
        // The input must hold exactly two parts separated by '#'. For example, "12.5#30.25" splits
        // into two parts, while "1#2#3" or "12.5" only logs an error.
        string[] locations = location.Split('#');
        if (locations.Length == 2)
        {
            GameMsg_C2S_UpdateLBSPositon msg = new GameMsg_C2S_UpdateLBSPositon();
            // Each TryParse writes straight into the message fields. The message is sent only if
            // both parse, e.g. "12.5#30.25" gives m_fX 12.5 and m_fY 30.25. If either fails,
            // nothing is stored or sent.
            if (float.TryParse(locations[0], out msg.m_fX) && float.TryParse(locations[1], out msg.m_fY))
            {
                // The player's own position in FriendData is updated with the same values just
                // before the message is sent.
                FriendData.m_OwnPlayerPostion.x = msg.m_fX;
                FriendData.m_OwnPlayerPostion.y = msg.m_fY;
                SendMsg(msg);
            }
            else
            {
                UnityEngine.Debug.LogError("LBS get ownPlayer map position error");
            }
        }
        else
        {
            UnityEngine.Debug.LogError("LBS get ownPlayer map position error");
        }
    }

    /// <summary>
    /// 主玩家经纬度
    /// </summary>
    /// <returns></returns>
    public static string GetMainPlayerPosition()
    {
        // Uses Unity's Android Java bridge: it reads the static currentActivity from UnityPlayer
        // and calls its getJingwei method, which returns a string. The using blocks dispose the
        // Java references after the call.
        using (AndroidJavaClass Jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = Jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<string>("getJingwei");
            }
        }
    }
  /// <summary>
    /// 获取周围玩家信息
    /// </summary>
    /// <param name="msg"></param>
    private void OnGetNearbyPlayers(GameMsgBase msg)
    {
        GameMsg_S2C_NearbyPlayers gameMsg = msg as GameMsg_S2C_NearbyPlayers;
        // The stored nearby-player list is replaced with the message's list reference.
        FriendData.m_nearbyPlayerList = gameMsg.m_NearbyPlayers;
    }

    /// <summary>
    /// 处理服务器发来的首冲开启状态改变通知消息
    /// </summary>
    /// <param name="bMsg"></param>
    void OnFirstPaymentStateChange(GameMsgBase bMsg)
    {
        GameMsg_S2C_FirstPaymentStateChange msg = (GameMsg_S2C_FirstPaymentStateChange)bMsg;
        //是否已完成首冲功能
        if (NewPlayer.MainPlayer != null)
        {
            // The flag is the inverse of the server value: while the first-payment reward is open,
            // HasFirstReCharge is false. Nothing is updated if no main player exists yet.
            NewPlayer.MainPlayer.RoleAttr.HasFirstReCharge = !msg.m_bFirstPaymentRewardsIsOpen;
        }		
    }

	/// <summary>
    /// 处理服务器发来的获取首冲界面信息
    /// </summary>
    /// <param name="bMsg"></param>
    void OnGetFirstRechargeRewards(GameMsgBase bMsg)
    {
        GameMsg_S2C_GetFirstPaymentRewardsRes msg = (GameMsg_S2C_GetFirstPaymentRewardsRes)bMsg;
        // The rules are stored first. Clear empties the list instance held before this call, and
        // then the field is pointed at the message's reward list.
        ChargeData.SerializeFirstChargeRewardRules(msg.m_RuleList);
        ChargeData.FirstChargeRewardsList.Clear();
        ChargeData.FirstChargeRewardsList = msg.m_listRewards;
    }


    /// <summary>
    /// 更新转换ID
    /// </summary>
    /// <param name="msg"></param>
    void OnRefreshTransformID(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshTransformID gameMsg = msg as GameMsg_S2C_RefreshTransformID;
        if (NewPlayer.MainPlayer != null)
        {
			// The refresh runs as a coroutine on MainGame.maingame because it may have to wait
			// several frames.
			MainGame.maingame.StartCoroutine(RefreshTransform(gameMsg.m_TransformID));
        }   
    }
    System.Collections.IEnumerator RefreshTransform(int trasformID)
    {
        // Waits frame by frame until MainGame reports IsInitRemainRes. The transform ID is applied
        // only after that.
        while (!MainGame.maingame.IsInitRemainRes)
        {
            yield return null;
        }
        // The main player is checked again after the wait, because it may no longer exist by the
        // time initialisation finishes.
        if (NewPlayer.MainPlayer != null)
        {
            NewPlayer.MainPlayer.OnRefreshTransformID(trasformID);
        }
    }

    /// <summary>
    /// 获得玩家Buff数据
    /// </summary>
    /// <param name="msg"></param>
    void OnGetAllBuff(GameMsgBase msg)
    {
        GameMsg_S2C_GetAllBuff gameMsg = msg as GameMsg_S2C_GetAllBuff;
        // The whole buff list from the server is handed to PlayerBuffData to store.
        PlayerBuffData.SerializeBuffData(gameMsg.m_ListBuffData);
    }

    /// <summary>
    /// 卸下Buff成功
    /// </summary>
    /// <param name="msg"></param>
    void OnUnApplyBuff(GameMsgBase msg)
    {
        GameMsg_S2C_UnApplyBuff gameMsg = msg as GameMsg_S2C_UnApplyBuff;
        // The gene ID is removed locally only when the reply carries no error text; on error the
        // local buff data is left unchanged.
        if (string.IsNullOrEmpty(gameMsg.m_strError))
        {
            PlayerBuffData.RemoveGeneId(gameMsg.m_GeneId);
        }
    }

    /// <summary>
    /// Handles a star reward claim. It marks the reward at the given index as gained, then queues a
    /// reward window with an animation, the gold-coin amount and the item list.
    /// </summary>
    void OnGetStarRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetStarRewardSuc gameMsg = (GameMsg_S2C_GetStarRewardSuc)msg;

        LanternData.GetLanternStarRewardByIndex(gameMsg.m_RewardIndex);

        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.LanternStarRewardGained;
        param.m_PlayAni = true;
        // The money value is cast to uint for AddMoney; the cast does not check for negative
        // values.
        param.AddMoney(Money_Type.GoldCoin, (uint)gameMsg.m_Money);
        param.m_rewards = gameMsg.m_RewardList;
        // The window is queued through MsgBoxData rather than opened at once. The inviter-style
        // text argument here is param.m_str from the new parameter object.
        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Reward, param, param.m_str);
    }

    /// <summary>
    /// 打开星光宝箱
    /// </summary>
    /// <param name="msg"></param>
    void OnRubLanternRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_RubLanternSuc gameMsg = (GameMsg_S2C_RubLanternSuc)msg;
        // The remaining star dust from the server overwrites the local count before the reward
        // window is queued.
        LanternData.m_StarDustCount = gameMsg.m_StarDustRemain;
        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.LanternStarDustReward;
        param.m_PlayAni = true;
        param.AddMoney(Money_Type.GoldCoin, (uint)gameMsg.m_Money);
        param.m_rewards = gameMsg.m_RewardList;
        MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Reward, param, param.m_str);
    }

    /// <summary>
    /// 购买水晶成功
    /// </summary>
    /// <param name="msg"></param>
    void OnBuyCrystalSuc(GameMsgBase msg)
    {
        GameMsg_S2C_BuyCrystalSuc gameMsg = (GameMsg_S2C_BuyCrystalSuc)msg;
        // The server's crystal total replaces the local count; the client does not add to it.
        LanternData.m_CurCrystalCount = gameMsg.m_CurCrystal;
    }

    /// <summary>
    /// 水晶自动恢复消息
    /// </summary>
    /// <param name="msg"></param>
    void OnCrystalRecover(GameMsgBase msg)
    {
        GameMsg_S2C_CrystalRecover gameMsg = (GameMsg_S2C_CrystalRecover)msg;
        LanternData.m_CurCrystalCount = gameMsg.m_CurCrystal;
        // Both the crystal count and the recovery countdown come from the server on each recovery
        // message.
        LanternData.m_CrystalCountdown = gameMsg.m_Countdown;
    }

    /// <summary>
    /// 获得副本关卡信息
    /// </summary>
    /// <param name="msg"></param>
    void OnGetInstanceZoneInfo(GameMsgBase msg)
    {
        GameMsg_S2C_SendInstanceZoneInfo gameMsg = (GameMsg_S2C_SendInstanceZoneInfo)msg;
        // The zone info is stored even when it is null; the best-stage update below is then
        // skipped.
        LanternData.m_CurZoneInfo = gameMsg.m_ZoneInfo;
        // 是选择主线，更新本人最佳记录        
        if (gameMsg.m_ZoneInfo != null)
        {
            List<LanternZoneStageBriefInfo> list = gameMsg.m_ZoneInfo.m_StageList;
            // The best-stage update applies only when the main plot is chosen and the stored best
            // zone is this zone. The last active stage in list order wins: for active flags [true,
            // true, false] on stage indices 0, 1, 2, m_MyBestStage ends as 1.
            for (int i = 0; i < list.Count; i++)
            {
                LanternZoneStageBriefInfo data = list[i];
                if (LanternData.m_IsChooseMainPlot && LanternData.m_MyBestZone == gameMsg.m_ZoneInfo.m_ZoneIndex
                    && data.m_IsActived)
                {
                    LanternData.m_MyBestStage = data.m_StageIndex;
                }
            }
        }
    }

    /// <summary>
    /// 获得副本关卡信息
    /// </summary>
    /// <param name="msg"></param>
    void OnGetZoneStageInfo(GameMsgBase msg)
    {
        GameMsg_S2C_SendZoneStageInfo gameMsg = (GameMsg_S2C_SendZoneStageInfo)msg;
        // The current stage info is replaced as a whole with the server's copy.
        LanternData.m_CurStageInfo=gameMsg.m_StageInfo;        	
    }

    /// <summary>
    /// 进入副本关卡成功
    /// </summary>
    /// <param name="msg"></param>
    void OnEnterStageSuc(GameMsgBase msg)
    {
        GameMsg_S2C_EnterStageSuc gameMsg = (GameMsg_S2C_EnterStageSuc)msg;
        // Crystal and star-dust counts are updated before the room is prepared, so they match the
        // server when the match starts.
        LanternData.m_CurCrystalCount = gameMsg.m_CurCrystalCount;
        LanternData.m_StarDustCount = gameMsg.m_StarDustCount;

        // The lantern room is serialized before PrepareRoom reads its scene, song, mode and level.
        // Mode and level are cast from the room's raw values to SongMode and SongLevel.
        RoomData.SerializeLanternRoom(gameMsg.m_RoomInfo);
        RoomData.PrepareRoom(false, gameMsg.m_RoomInfo.m_SceneID,
            gameMsg.m_RoomInfo.m_SongID,
            (SongMode)gameMsg.m_RoomInfo.m_Mode,
            (SongLevel)gameMsg.m_RoomInfo.m_Level,
            gameMsg.m_strCheckKey);
        // The match load runs as a coroutine that receives the raw stage bytes from the message.
        MainGame.maingame.StartCoroutine(LanternToMatch(gameMsg.m_szStage));
    }

    /// <summary>
    /// 一个星光关卡结束（所有玩家都结束了）
    /// </summary>
    /// <param name="msg"></param>
    void OnLanternStageEnd(GameMsgBase msg)
    {
        GameMsg_S2C_LanternStageEnd gameMsg = (GameMsg_S2C_LanternStageEnd)msg;
        // All end-of-stage handling is passed to LanternData.SerializeStageEndData.
        LanternData.SerializeStageEndData(gameMsg);        
    }

    /// <summary>
    /// 获得星光邀请
    /// </summary>
    /// <param name="msg"></param>
    void OnGetLanternRequest(GameMsgBase msg)
    {
        GameMsg_S2C_GetLanternRequest gameMsg = (GameMsg_S2C_GetLanternRequest)msg;
        // Invites from blacklisted inviters are dropped without any notice to the player.
        bool blacklist = FriendData.IsInBlackList(gameMsg.m_InviterId);
        if (!blacklist)
        {
            LanternInviteData data = new LanternInviteData();
            data.m_ZoneName = gameMsg.m_ZoneName;
            data.m_IsMainStage = gameMsg.m_IsMainStage;
            data.m_ZoneIndex = gameMsg.m_ZoneIndex;
            data.m_StageIndex = gameMsg.m_StageIndex;
            data.m_FriendId = gameMsg.m_InviterId;
            data.m_FriendName = gameMsg.m_InviterName;
            data.m_IsVIP = gameMsg.m_IsVIP;
            data.m_VIPLevel = gameMsg.m_VIPLevel;
            // The invite is queued as a message box. The inviter's name is passed as its text, and
            // the filled LanternInviteData is passed as the window parameter.
            MsgBoxData.AddMsg(MsgBoxInfoType.Message, UIFlag.UI_LanternInvite, data, gameMsg.m_InviterName);
        }
    }

    /// <summary>
    /// 应答星光邀请失败
    /// </summary>
    /// <param name="msg"></param>
    void OnAnswerLanternRequestFail(GameMsgBase msg)
    {
        GameMsg_S2C_AnswerLanternRequestFail gameMsg = (GameMsg_S2C_AnswerLanternRequestFail)msg;
        // The server's error key is turned into display text through SystemTips before it is
        // shown.
        string tips = SystemTips.GetTipsContent(gameMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(tips, null);
    }

    /// <summary>
    /// 刷新自己的星光排行
    /// </summary>
    /// <param name="msg"></param>
    void OnRefreshMyLanternRank(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshMyLanternRank gameMsg = (GameMsg_S2C_RefreshMyLanternRank)msg;
        // The rank, best zone and best stage go to LanternData.RefreshMyLanternRank. The full rank
        // reply below writes the same fields directly and also sets the best zone and stage names.
        LanternData.RefreshMyLanternRank(gameMsg.m_MyRank, gameMsg.m_MyBestZone, gameMsg.m_MyBestStage);
    }

    /// <summary>
    /// 获得自己的星光排名
    /// </summary>
    /// <param name="msg"></param>
    void OnGetMyLanternRank(GameMsgBase msg)
    {
        GameMsg_S2C_RequestLanternRankListRes gameMsg = (GameMsg_S2C_RequestLanternRankListRes)msg;
        LanternData.m_MyRank = gameMsg.m_MyRank;
        LanternData.m_MyBestZone = gameMsg.m_MyBestZone;
        LanternData.m_MyBestStage = gameMsg.m_MyBestStage;
        LanternData.m_MyBestZoneName = gameMsg.m_MyBestZoneName;
        LanternData.m_MyBestStageName = gameMsg.m_MyBestStageName;
    }

    /// <summary>
    /// 获得星光对话
    /// </summary>
    /// <param name="msg"></param>
    void OnGetLanternStory(GameMsgBase msg)
    {
        GameMsg_S2C_RequestLanternStoryRes gameMsg = (GameMsg_S2C_RequestLanternStoryRes)msg;
        // The NPC and line lists are stored for every story type.
        LanternData.m_StroyNpcList = gameMsg.m_NpcList;
        LanternData.m_StroyLineList = gameMsg.m_LineList;

        // Only story type 4 opens the story window. It takes the parameter held in
        // LanternData.m_TempParam and then clears that parameter, so the parameter is used only
        // once.
        if (gameMsg.m_StoryType == 4)
        {
            LanternStroyWndParam param = new LanternStroyWndParam();
            param.m_StroyType = gameMsg.m_StoryType;
            param.m_ZoneID = gameMsg.m_ZoneID;
            param.m_StageID = gameMsg.m_StageID;
            param.m_Param = LanternData.m_TempParam;
            UIMgr.ShowUISync(UIFlag.UI_LanternStory, param);
            LanternData.m_TempParam = null;
        }

    }


    /// <summary>
    /// 获得星光对话失败
    /// </summary>
    /// <param name="msg"></param>
    void OnGetLanternStoryFail(GameMsgBase msg)
    {
        GameMsg_S2C_RequestLanternStoryFail gameMsg = (GameMsg_S2C_RequestLanternStoryFail)msg;
        // For the same story type, a failure opens the world UI and then the zone UI with the held
        // parameter, and clears it the same way the success path does.
        if (gameMsg.m_StoryType == 4)
        {
            UIMgr.ShowUISync(UIFlag.UI_LanternWorld, null);
            UIMgr.ShowUISync(UIFlag.UI_LanternZone, LanternData.m_TempParam);
            LanternData.m_TempParam = null;
        }
    }

    /// <summary>
    /// 获取星光界面主要数据
    /// </summary>
    /// <param name="msg"></param>
    void OnGetLanternBaseInfo(GameMsgBase msg)
    {
        GameMsg_S2C_GetLanternBaseInfoResult gameMsg = (GameMsg_S2C_GetLanternBaseInfoResult)msg;
        // The lantern data must be stored before the world switch starts, because the world UI is
        // shown at the end of that coroutine.
        LanternData.SerializeLanternData(gameMsg);

        MainGame.maingame.StartCoroutine(SwitchToLanternWorld());
    }


    /// <summary>
    /// 一键清关成功
    /// </summary>
    /// <param name="msg"></param>
    void OnSkipStageSuc(GameMsgBase msg)
    {
        GameMsg_S2C_SkipStageSuc gameMsg = (GameMsg_S2C_SkipStageSuc)msg;
        // The total star count and the newly activated stage index come straight from the reply.
        LanternData.m_StarCount = gameMsg.m_AllStar;
        LanternData.m_NewActivedStage = gameMsg.m_NewActivedStage;
        // 设置该关卡的星星数
        LanternZoneStageBriefInfo stageInfo = LanternData.GetStageBriefInfoByIndex(LanternData.m_ChoosedStage);
        if (stageInfo != null)
        {
            stageInfo.m_StarGained = gameMsg.m_CurStar;
        }
        // 设置激活的关卡
        LanternZoneStageBriefInfo nextStage = LanternData.GetStageBriefInfoByIndex(gameMsg.m_NewActivedStage);
        if (nextStage != null)
        {
            nextStage.m_IsActived = true;
        }

        // 设置激活的关卡组
        LanternInstanceZoneBriefInfo nextZone = LanternData.GetZoneBriefInfoByIndex(gameMsg.m_NewActivedZone);
        if (nextZone != null)
        {
            nextZone.m_HasActivated = true;
            // 是选择主线，更新本人最佳记录
            if (LanternData.m_IsChooseMainPlot && nextZone.m_HasActivated)
            {
                LanternData.m_MyBestZone = nextZone.m_ZoneIndex;
                LanternData.m_ChoosedZone = nextZone.m_ZoneIndex;
            }
        }

        // 更新本人最佳关卡索引
        if (LanternData.m_IsChooseMainPlot)
        {
            if (gameMsg.m_NewActivedZone > LanternData.m_MyBestZone)
            {
                LanternData.m_MyBestZone = gameMsg.m_NewActivedZone;
            }
            if (gameMsg.m_NewActivedStage > LanternData.m_MyBestStage)
            {
                LanternData.m_MyBestStage = gameMsg.m_NewActivedStage;
            }
        }
    }

    /// <summary>
    /// 获得主线列表
    /// </summary>
    /// <param name="msg"></param>
    void OnGetMainStageList(GameMsgBase msg)
    {
        GameMsg_S2C_RequestMainStageListRes gameMsg = (GameMsg_S2C_RequestMainStageListRes)msg;

        // The main-line and themed handlers both write m_InstanceZoneList, so whichever list
        // arrived last is the current one.
        LanternData.m_ListMainStagePicName = gameMsg.m_MainPicNameList;
        LanternData.m_InstanceZoneList = gameMsg.m_MainStageList;
    }

    /// <summary>
    /// 获得主题列表
    /// </summary>
    /// <param name="msg"></param>
    void OnGetThemedStageList(GameMsgBase msg)
    {
        GameMsg_S2C_RequestThemedStageListRes gameMsg = (GameMsg_S2C_RequestThemedStageListRes)msg;

        LanternData.m_ListThemedStagePicName = gameMsg.m_ThemedPicNameList;
        LanternData.m_InstanceZoneList = gameMsg.m_ThemedStageList;
    }

    /// <summary>
    /// 刷新好友邀请信息
    /// </summary>
    /// <param name="msg"></param>
    void OnRefreshFriendInviteInfo(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshFriendInviteInfo gameMsg = (GameMsg_S2C_RefreshFriendInviteInfo)msg;
        // Passes the invite count and the list of friend IDs whose invites are no longer valid to
        // LanternData.
        LanternData.RefreshFriendInviteInfo(gameMsg.m_nInviteCount, gameMsg.m_ListInvalidFriendID);

    }

    void OnExchangePieceRewardSuc(GameMsgBase msg)
    {
        GameMsg_S2C_ExchangePieceRewardSuc gameMsg = (GameMsg_S2C_ExchangePieceRewardSuc)msg;
        // Resets the piece data for the exchanged reward index, using the remaining piece count
        // sent by the server.
        LanternData.ResetLanternPieceInfoByIndex(gameMsg.m_RewardIndex, gameMsg.m_PieceCount);
    }

    /// <summary>
    /// 前往养成房
    /// </summary>
    /// <returns></returns>
    public static IEnumerator SwitchToPetWorld(GameMsgBase incubationRoomInfo)
    {
        // Uses the same switch order as the other scene changes. It also passes the incubation
        // room message into PetScene.PlayerEnterScene and runs that enumerator to completion
        // before any UI is shown.
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext()) yield return null;

        // clear all UI
        UIMgr.DestoryAllUI();

        // release CSceneAnimation
        AnimationLoader.ClearRoomSceneAnimation();
        AnimationLoader.ClearStageSceneAnimation();
        AnimationLoader.ClearStudioSceneAnimation();
        AnimationLoader.ClearGuideSceneAnimation();

        // loading map
        itor = SceneLoader.LoadStageScene("pet_room");
        while (itor.MoveNext()) yield return null;

        // A missing scene or component is only logged. The guide UI, the pet-room UI and hiding
        // the overlay still run afterwards.
        if (CSceneBehaviour.Current != null)
        {
            
            PetScene curScene = CSceneBehaviour.Current.gameObject.AddComponent<PetScene>();
            if (curScene != null)
            {
                itor = curScene.PlayerEnterScene(true, incubationRoomInfo);
                while (itor.MoveNext()) yield return null;
            }
            else
            {
                UnityEngine.Debug.LogError("MainLogic SwitchToPetWorld, PetScene can not be null");
            }
        }
        else
        {
            UnityEngine.Debug.LogError("MainLogic SwitchToPetWorld, Current Scene can not be null");
        }

        // 判断本地是否保存有养成房引导完成过
        if (!PetGuideData.CheckPetGuideFinish())
        {
            // The guide UI is created before the pet-room UI only while the guide has not been
            // marked finished in local data.
            itor = UIMgr.ShowUIAsync(UIFlag.UI_PetGuide, null);
            while (itor.MoveNext()) yield return null;
        }

        // 养成房UI
        itor = UIMgr.ShowUIAsync(UIFlag.UI_PetRoom, null);
        while (itor.MoveNext()) yield return null;
        
        // The overlay is hidden only after both UIs have finished loading.
        SwitchingControl.HideSwitching();
     
    }

    /// <summary>
    /// 前往星光世界
    /// </summary>
    /// <returns></returns>
    public static IEnumerator SwitchToLanternWorld()
    {
        // Started by OnGetLanternBaseInfo after the lantern data has been stored; it loads the
        // lantern map and shows the world UI.
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext()) yield return null;

        // clear all UI
        UIMgr.DestoryAllUI();

        // release CSceneAnimation
        AnimationLoader.ClearRoomSceneAnimation();
        AnimationLoader.ClearStageSceneAnimation();
        AnimationLoader.ClearStudioSceneAnimation();
        AnimationLoader.ClearGuideSceneAnimation();

        // loading map
        itor = SceneLoader.LoadStageScene("map_of_Lantern");
        while (itor.MoveNext()) yield return null;

        LanternScene curScene = null;
        if (CSceneBehaviour.Current != null)
        {
            // Unity's SendMessage calls PlayerEnterScene with true on every component of the scene
            // object that defines that method, not only on the LanternScene just added.
            curScene = CSceneBehaviour.Current.gameObject.AddComponent<LanternScene>();
            // player enter scene
            curScene.gameObject.SendMessage("PlayerEnterScene", true);
        }

        itor = UIMgr.ShowUIAsync(UIFlag.UI_LanternWorld, null);
        while (itor.MoveNext()) yield return null;

        SwitchingControl.HideSwitching();
    }


    /// <summary>
    /// Runs the lantern match load. It stops music, shows the stage loading screen, sets the room
    /// flags, waits for room creation, destroys the UI, creates the room players, reports progress,
    /// loads the match UI from the stage bytes and hides the loading screen.
    /// </summary>
    IEnumerator LanternToMatch(byte[] stageInfo)
    {
        IEnumerator itor = null;

        MediaPlayerControl.StopMusic();

        Loading_StageCtrl.ShowStageLoading(true);

        // The flags are set before waiting on IsCreatingRoom. The UI is destroyed only after room
        // creation has finished.
        RoomData.HasInMatch = true;
        RoomData.HasInEquip = false;
        // until CreateRoom finish
        while (RoomData.IsCreatingRoom)
            yield return null;

        // clear all UI
        UIMgr.DestoryAllUI();

        itor = RoomData.CreateAllRoomPlayer();
        while (itor.MoveNext())
            yield return null;

        // Progress is reported with the value 10 after the players are created and before the
        // match UI loads.
        RequestProgressMsg(10);

        // UI
        itor = UIMgr.LoadMatch(stageInfo);
        while (itor.MoveNext())
            yield return null;

        Loading_StageCtrl.ShowStageLoading(false);
    }

    /// <summary>
    /// 收到服务器发来的道具CD消息
    /// </summary>
    /// <param name="msg"></param>
    void OnGetCoolDown(GameMsgBase msg)
    {
        GameMsg_S2C_GetCoolDown gameMsg = msg as GameMsg_S2C_GetCoolDown;
        // The whole cooldown list is handed to CoolDownData; the single-item update below goes
        // through UpdateCoolDown instead.
        CoolDownData.SerializeCoolDownData(gameMsg.m_ListCoolDownData);
    }

    /// <summary>
    /// 道具Cd更新
    /// </summary>
    /// <param name="msg"></param>
    void OnUpdateCoolDown(GameMsgBase msg)
    {
        GameMsg_S2C_UpdateCoolDown gameMsg = msg as GameMsg_S2C_UpdateCoolDown;
        CoolDownData.UpdateCoolDown(gameMsg.m_ItemCoolDown);
    }


    void OnGetPlayerSettingSuc(GameMsgBase msg)
    {
        GameMSG_S2C_SendPlayerSetting gameMsg = msg as GameMSG_S2C_SendPlayerSetting;
        // The local settings are cleared first, so keys missing from the reply are removed. If the
        // reply repeats a key, the later value overwrites the earlier one instead of throwing from
        // Add.
        PlayerSetting.m_SomePlayerSetting.Clear();
        foreach (var item in gameMsg.m_data.m_SomePlayerSetting)
        {
            byte key = item.Key;
            int value = item.Value;
            if (PlayerSetting.m_SomePlayerSetting.ContainsKey(key))
            {
                PlayerSetting.m_SomePlayerSetting[key] = value;
            }
            else
            {
			    PlayerSetting.m_SomePlayerSetting.Add(key, value);
            }
        }
    }
}
