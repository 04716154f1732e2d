/*
 * Shows the result window at the end of a Lantern stage and sends the player on from it. On show,
 * InitStageEndInfo reads the static LanternData results into the result FSM, the score labels and
 * a colour-tagged list of targets, and picks the buttons by win or loss and by host role. The
 * button handlers fill m_Param with a LanternZoneWndParam and then either send a request to the
 * server or run ReturnToCurZone. ReturnToCurZone tears down the room, loads the Lantern map, and
 * then either reopens the world and zone windows or requests an after-stage story. Server replies
 * registered in Start lead back into the same path.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Lantern;

public class LanternStageScoreUI_Control : UIWnd	// UIWnd
{

    #region 序列化参数

    [SerializeField]
    PlayMakerFSM m_ResFsm;					// 结果fsm

    [SerializeField]
    UIImageButton m_BtnReplay;				// 重玩按钮

    [SerializeField]
    UIImageButton m_BtnNext;				// 继续按钮

    [SerializeField]
    UIImageButton m_BtnSkip;				// 跳关按钮

    [SerializeField]
    GameObject m_FriendInfo;				// 好友信息

    [SerializeField]
    UILabel m_MyName;						// 我的名字

    [SerializeField]
    UILabel m_MyScore;						// 我的分数

    [SerializeField]
    UILabel m_MyExp;						// 我的经验

    [SerializeField]
    UILabel m_FriendName;					// 好友名字

    [SerializeField]
    UILabel m_FriendScore;					// 好友分数

    [SerializeField]
    UILabel m_StageTarget;					// 过关要求

    #endregion

    #region 界面参数

    /// <summary>
    /// Set by the close, next and skip-success paths before ReturnToCurZone starts. ReturnToCurZone
    /// either hands it to the zone window or stores it in LanternData.m_TempParam while a story is
    /// requested.
    /// </summary>
    LanternZoneWndParam m_Param;

    #endregion

    #region 公共方法

    // 当界面显示时
    public override void OnShowWnd(WndData wndData)
    {
        // The results are filled in before the base show call, so labels and buttons are already
        // set when the base logic runs.
        InitStageEndInfo();

        base.OnShowWnd(wndData);
    }

    // 当界面隐藏时
    public override void OnHideWnd()
    {
        base.OnHideWnd();
    }

    #endregion

    #region 服务器消息

    private void Start()
    {
        // The up-stage success and failure replies go to the skip-stage handlers; enter-stage
        // failure comes from the replay request.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_UpLanternStageSuc, OnSkipStageSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_UpLanternStageFail, OnSkipStageFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_EnterStageFail, OnEnterStageFail);
    }

    #endregion

    #region 初始化信息

    // 初始化界面信息
    void InitStageEndInfo()
    {
        if (m_ResFsm != null)
        {
            // The StarCount variable is written before the Win or Lose event is sent, so the FSM
            // state that the event enters can read the count.
            var starCount = m_ResFsm.FsmVariables.GetFsmInt("StarCount");
            starCount.Value = LanternData.m_Star;

            // A win offers replay and next; a loss offers replay and skip.
            if (LanternData.m_IsSuc)
            {
                m_ResFsm.SendEvent("Win");
                m_BtnReplay.gameObject.SetActive(true);
                m_BtnNext.gameObject.SetActive(true);
                m_BtnSkip.gameObject.SetActive(false);
            }
            else
            {
                m_ResFsm.SendEvent("Lose");
                m_BtnReplay.gameObject.SetActive(true);
                m_BtnNext.gameObject.SetActive(false);
                m_BtnSkip.gameObject.SetActive(true);
            }
        }

        // Guests see no buttons at all. This overrides the win/loss choice above, and it runs even
        // when m_ResFsm is null.
        if (!RoomData.IsHost)
        {
            m_BtnReplay.gameObject.SetActive(false);
            m_BtnNext.gameObject.SetActive(false);
            m_BtnSkip.gameObject.SetActive(false);
        }

        // 初始化界面
        m_FriendInfo.SetActive(false);

        var scoreInfoList = LanternData.m_PlayerScore;
        int playerCount = scoreInfoList.Count;
        for (int i = 0; i < playerCount; i++)
        {
            LanternStageEndInfo scoreInfo = scoreInfoList[i];

            if (scoreInfo != null)
            {
                // An entry at the first position fills the player's own labels, and one at the
                // second position fills the friend block. Entries at any other position are
                // ignored. Experience comes from LanternData.m_Exp, not from the entry.
                if (scoreInfo.m_Pos ==(byte)TeamPosType.TT_POS_FIRST) // 自己
                {
                    m_MyName.text = scoreInfo.m_Name;
                    m_MyScore.text = scoreInfo.m_Score.ToString();
                    m_MyExp.text = LanternData.m_Exp.ToString();
                }
                else if (scoreInfo.m_Pos == (byte)TeamPosType.TT_POS_SECOND) // 伙伴
                {
                    // The friend block was hidden just above, so it appears only when a
                    // second-position entry exists.
                    m_FriendInfo.SetActive(true);

                    m_FriendName.text = scoreInfo.m_Name;
                    m_FriendScore.text = scoreInfo.m_Score.ToString();
                }
            }
            else
            {
                // A null entry is logged and skipped, and the loop goes on with the rest.
                UnityEngine.Debug.LogError("LanternStageScoreUI_Control InitStageEndInfo failed.LanternStageEndInfom can not be null.");
            }
        }
        
        // Each target becomes one line of the form "description - achieved/required", using
        // UILabel colour tags, where [-] ends the current colour. For example, "Score" with 80 of
        // 100 not achieved gives "Score   -   [FF5F15]80[-][FFD61D]/100[-]". When it is achieved,
        // 80 is tagged [35FF78] instead.
        StringBuilder sb = new StringBuilder();

        var targetInfoList = LanternData.m_TargetInfo;
        int targetCount = targetInfoList.Count;

        for (int i = 0; i < targetCount; i++)
        {
            LanternTargetInfo targetInfo = targetInfoList[i];

            if (targetInfo != null)
            {
                sb.Append(targetInfo.m_TargetDes);
                sb.Append("   -   ");
                if (targetInfo.m_IsAchieve)
                {
                    sb.Append("[35FF78]");
                }
                else
                {
                    sb.Append("[FF5F15]");
                }
                sb.Append(targetInfo.m_ScoreAchieve);
                sb.Append("[-][FFD61D]/");
                sb.Append(targetInfo.m_ScoreRequest);
                sb.Append("[-]\n");
            }
            else
            {
                UnityEngine.Debug.LogError("LanternStageScoreUI_Control InitStageEndInfo failed.LanternTargetInfo can not be null.");
            }
        }

        // An empty target list leaves the label blank.
        m_StageTarget.text = sb.ToString();
    }

    // 展示奖励
    void FinishShowStar()
    {
        // 获得的道具
        if (LanternData.m_RewardList.Count > 0 || LanternData.m_PieceRewardList.Count > 0 || LanternData.m_Money > 0)
        {
            // Reached only when there is at least one item, one piece reward or a positive money
            // amount. Money is cast to uint and added as gold coin.
            RewardWndParam param = new RewardWndParam();
            param.m_type = RewardWndType.LanternEndStageReward;
            param.AddMoney(Money_Type.GoldCoin, (uint)LanternData.m_Money);
            param.m_rewards = LanternData.m_RewardList;

            // Piece rewards are copied one by one into a new List<object>, so m_ExtraDataList does
            // not share LanternData's list.
            var dataList = new List<object>();
            for(int i = 0;i < LanternData.m_PieceRewardList.Count;i++)
            {
                dataList.Add(LanternData.m_PieceRewardList[i]);
            }
            param.m_ExtraDataList = dataList;

            UIMgr.ShowUISync(UIFlag.UI_Reward, param);
        }
    }

    #endregion

    #region UI点击

    // 点击关闭按钮
    void OnClickCloseBtn()
    {
        // The host sends the room back to the zone map. A guest instead leaves for the lantern
        // base info or the world, depending on the MagicLamp switch.
        if (RoomData.IsHost)
        {
            m_Param = new LanternZoneWndParam();
            if (LanternData.m_IsSuc) // 成功
            {
                // Entry type 1 marks a win and 2 marks a loss; the next and skip paths always use
                // 1.
                m_Param.m_EnterZoneType = 1;
            }
            else // 失败
            {
                m_Param.m_EnterZoneType = 2;
            }

            m_Param.m_StarCount = LanternData.m_Star;
            m_Param.m_CurStage = LanternData.m_ChoosedStage;
            // The focus moves on only after a win and only when the newly activated stage passes
            // CheckLanternStageByIndex. For example, with chosen stage 3 and new stage 4, a win
            // gives m_NextStage 4 and a loss gives 3.
            if (LanternData.m_IsSuc && LanternData.CheckLanternStageByIndex(LanternData.m_NewActivedStage)) // 失败没有激活關卡
            {
                m_Param.m_NextStage = LanternData.m_NewActivedStage;
            }
            else
            {
                m_Param.m_NextStage = LanternData.m_ChoosedStage;
            }
            m_Param.m_AutoStart = false;

            // Runs on MainGame.maingame rather than on this window, because the coroutine itself
            // destroys all UI partway through. The win flag decides whether an after-stage story
            // may play.
            MainGame.maingame.StartCoroutine(ReturnToCurZone(LanternData.m_IsSuc));
        }
        else
        {
            // 当前有魔法
            var bHasMagic = SystemManager.SysMgr.GetFunctionState(FunctionSwitch.MagicLamp);
            // With the switch on, stage data and the room are cleared first, and then the base
            // info is requested with the phone OS.
            if (bHasMagic)
            {
                LanternData.ClearLanternData();
                RoomData.DestroyRoom();

                GameMsg_C2S_RequestLanternBaseInfo msg = new GameMsg_C2S_RequestLanternBaseInfo();
                msg.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
                MainLogic.SendMsg(msg);

                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetLanternBaseInfoResult);
            }
            else
            {
                // With the switch off, the room is destroyed and the game returns to the world UI.
                BackToWorldData data = new BackToWorldData();

                RoomData.DestroyRoom();
                MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_World, data));
            }
        }
    }

    // 点击下一关按钮
    void OnClickNextBtn()
    {
        // Unlike close, this path always uses entry type 1 and allows the story.
        m_Param = new LanternZoneWndParam();
        m_Param.m_EnterZoneType = 1;
        m_Param.m_StarCount = LanternData.m_Star;
        m_Param.m_CurStage = LanternData.m_ChoosedStage;
        if (LanternData.CheckLanternStageByIndex(LanternData.m_NewActivedStage))
        {
            // 判断当前关卡扔是主角色上场，则焦点会移动，否则焦点在本关
            m_Param.m_NextStage = LanternData.m_NewActivedStage;
            // Auto start is set only when the focus has moved to a valid new stage; otherwise the
            // zone opens on the same stage and idles.
            m_Param.m_AutoStart = true;
        }
        else
        {
            m_Param.m_NextStage = LanternData.m_ChoosedStage;
            m_Param.m_AutoStart = false;
        }

        MainGame.maingame.StartCoroutine(ReturnToCurZone(true));
    }

    // 点击重玩按钮
    void OnClickReplayBtn()
    {
        // Replay requires the current crystal count to reach the stage's crystal need.
        if (LanternData.m_CurCrystalCount >= LanternData.m_CurStageInfo.m_CrystalNeed)
        {
            if (LanternData.m_CurStageInfo.m_IsBossStage || LanternData.m_StageHelpPropList.Count > 0)
            {
                // Boss stages, and stages with help props, open the help-prop window instead of
                // re-entering directly.
                UIMgr.ShowUISync(UIFlag.UI_LanternHelpProp, null);
            }
            else
            {
                RoomData.DestroyRoom();

                GameMsg_C2S_RequestEnterStage msg = new GameMsg_C2S_RequestEnterStage();
                msg.m_IsMainStage = LanternData.m_IsChooseMainPlot;
                // With no current zone, the message keeps its default zone index.
                if (LanternData.m_CurZoneInfo != null)
                {
                    msg.m_ZoneIndex = LanternData.m_CurZoneInfo.m_ZoneIndex;
                }
                msg.m_StageIndex = LanternData.m_ChoosedStage;

                MainLogic.SendMsg(msg);

                // The wait ends on either the enter success or the enter failure reply; failures
                // are shown by OnEnterStageFail.
                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_EnterStageSuc, GameMsgType.MSG_S2C_EnterStageFail);
            }
        }
        else
        {
            // The required count goes into the second tip argument, after an empty first one.
            // Confirming opens the crystal trade window through BuyCrystal.
            var crystalCount = LanternData.m_CurStageInfo.m_CrystalNeed.ToString();
            var content = SystemTips.GetTipsContent("LanternCrystal_NotEnough", new string[2] { string.Empty, crystalCount});
            TipsBoxControl.ShowYesNoTipsBox(content, SystemTips.GetTipsContent("All_Buy"), BuyCrystal, null, null, null);
        }
    }

    // 跳关
    void OnClickSkipBtn()
    {
        // If the skip item ID is not found, the tip shows an empty item name.
        var itemName = string.Empty;
        var item = ItemDataMgr.GetByID(LanternData.m_CurStageInfo.m_SkipItemID);
        if (item != null)
        {
            itemName = item.m_strName;
        }

        var content = SystemTips.GetTipsContent("LanternStage_SkipStage", new string[3] { string.Empty, LanternData.m_CurStageInfo.m_SkipItemNeed.ToString(), itemName });
        TipsBoxControl.ShowYesNoTipsBox(content, BuyStage, null);
    }

    // 买关卡
    void BuyStage()
    {
        // 是否有道具
        var bExist = ItemExistChecking(LanternData.m_CurStageInfo.m_SkipItemID);
        // Holding the skip item sends the skip request at once, and no wait is started here.
        // Otherwise the player is offered the mall cart for that item.
        if (bExist)
        {
            var msg = new GameMsg_C2S_RequestSkipStage();
            msg.m_IsMainStage = LanternData.m_IsChooseMainPlot;
            if (LanternData.m_CurZoneInfo != null)
            {
                msg.m_ZoneIndex = LanternData.m_CurZoneInfo.m_ZoneIndex;
                
            }
            // With no current stage info, the message keeps its default stage index.
            if (LanternData.m_CurStageInfo != null)
            {
                msg.m_StageIndex = LanternData.m_CurStageInfo.m_StageIndex;
            }
            MainLogic.SendMsg(msg);
        }
        else
        {
            var itemName = string.Empty;
            var item = ItemDataMgr.GetByID(LanternData.m_CurStageInfo.m_SkipItemID);
            if (item != null)
            {
                itemName = item.m_strName;
            }
            var content = SystemTips.GetTipsContent("LanternStage_BuySkipStage", new string[2] { string.Empty, itemName });
            // The item ID is boxed as uint here because OnGotoMallCart unboxes it as uint; boxing
            // any other type would make that cast throw.
            TipsBoxControl.ShowYesNoTipsBox(content, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart,(uint)LanternData.m_CurStageInfo.m_SkipItemID, null, null);
        }
    }

    // 是否存在
    bool ItemExistChecking(uint id)
    {
        // Returns true only when the main player's item store returns an item for this ID. The
        // count is not read here.
        bool bExist = false;

        // 检查玩家是否拥有此物品
        PlayerItem item = NewPlayer.MainPlayer.RoleItem;
        if (item != null)
        {
            CItemBase itemBase = item.GetItemByType(id);
            if (itemBase != null)
            {
                bExist = true;
            }
        }

        return bExist;
    }

    // 跳转商城
    void OnGotoMallCart(object idObj)
    {
        // Opens the mall cart on the Lantern tab with a list holding just this one ID.
        uint id = (uint)idObj;
        int menuType = (int)CartControl.CartType.MT_Lantern;
        List<uint> idList = new List<uint>();
        idList.Add(id);
        CartControl.CallMallCart((CartControl.CartType)menuType, idList);
    }

    /// <summary>
    /// The argument is ignored; the crystal trade window opens with no parameter.
    /// </summary>
    void BuyCrystal(object ob)
    {
        UIMgr.ShowUISync(UIFlag.UI_LanternCrystalTrade, null);
    }

    #endregion

    #region 服务器消息

    // 跳关成功
    void OnSkipStageSuc(GameMsgBase msg)
    {
        // Same as the next-stage path, except auto start is always false, so the zone opens
        // without starting the new stage.
        m_Param = new LanternZoneWndParam();
        m_Param.m_EnterZoneType = 1;
        m_Param.m_StarCount = LanternData.m_Star;
        m_Param.m_CurStage = LanternData.m_ChoosedStage;
        if (LanternData.CheckLanternStageByIndex(LanternData.m_NewActivedStage))
        {
            m_Param.m_NextStage = LanternData.m_NewActivedStage;
        }
        else
        {
            m_Param.m_NextStage = LanternData.m_ChoosedStage;
        }
        m_Param.m_AutoStart = false;

        MainGame.maingame.StartCoroutine(ReturnToCurZone(true));
    }

    // 跳关失败
    void OnSkipStageFail(GameMsgBase msg)
    {
        var recvmsg = (GameMsg_S2C_SkipStageFail)msg;
        // The server's error string is used as the key for the tip text.
        var content = SystemTips.GetTipsContent(recvmsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(content);
    }

    void OnEnterStageFail(GameMsgBase msg)
    {
        var recvmsg = (GameMsg_S2C_EnterStageFail)msg;
        // Failures of type FT_NOTFINISHPREVIOUSSTAGE show no box here; every other type shows the
        // server's error tip.
        if (recvmsg.m_ErrorType != (uint)EnterStageFailType.FT_NOTFINISHPREVIOUSSTAGE)
        {
            var content = SystemTips.GetTipsContent(recvmsg.m_strError);
            TipsBoxControl.ShowOKTipsBox(content);
        }        
    }

    #endregion

    #region 底层相关

    IEnumerator ReturnToCurZone(bool showstory)
    {
        // 退出房间
        RoomData.DestroyRoom();

        // 切换UI
        IEnumerator itor = SwitchingControl.ShowSwitching();
        // Each nested enumerator is drained by hand, one frame per MoveNext, and values it yields
        // are discarded.
        while (itor.MoveNext())
        {
            yield return null;
        }

        // 清除UI
        UIMgr.DestoryAllUI();
        // 清除问候动作
        AnimationLoader.ClearStageSceneAnimation();
        // 加载世界地图
        itor = SceneLoader.LoadStageScene("map_of_Lantern");
        while (itor.MoveNext())
        {
            yield return null;
        }

        LanternScene curScene = null;
        // If no scene behaviour is current after loading, the scene component and the magic book
        // are skipped, and the flow goes on.
        if (CSceneBehaviour.Current != null)
        {
            curScene = CSceneBehaviour.Current.gameObject.AddComponent<LanternScene>();
            // RequireReceiver makes Unity log an error if nothing on the object handles
            // PlayerEnterScene.
            curScene.gameObject.SendMessage("PlayerEnterScene", true, SendMessageOptions.RequireReceiver);
            itor = curScene.OpenMagicBook();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        // When a story follows, the zone windows are not opened here. m_Param is parked in
        // LanternData.m_TempParam for later use, and only the after-stage story request is sent.
        if (LanternData.m_HasEndStroy && showstory)
        {
            LanternData.m_TempParam = m_Param;

            var msg = new GameMsg_C2S_RequestLanternStory();
            msg.m_StoryType = (byte)LanternStoryType.LST_AFTERSTAGE;
            msg.m_IsMainStage = LanternData.m_IsChooseMainPlot;
            if (LanternData.m_CurZoneInfo != null)
            {
                msg.m_ZoneID = LanternData.m_CurZoneInfo.m_ZoneIndex;
            }
            msg.m_StageID = LanternData.m_ChoosedStage;

            MainLogic.SendMsg(msg);

            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestLanternStoryRes, GameMsgType.MSG_S2C_RequestLanternStoryFail);
        }
        else
        {
            // 进入世界
            itor = UIMgr.ShowUIAsync(UIFlag.UI_LanternWorld, null);
            while (itor.MoveNext())
            {
                yield return null;
            }
            itor = UIMgr.ShowUIAsync(UIFlag.UI_LanternZone, m_Param);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        // This runs on both branches, so on the story branch the stage-end data is cleared and the
        // switching screen is hidden right after the request is sent, without waiting for the
        // reply.
        LanternData.ClearLanternStageEndData();
        SwitchingControl.HideSwitching();
    }

    #endregion
}
