/*
 * Runs the activity center window, with a list of activities on the left and a detail area on the
 * right that shows one of twelve panels chosen by activity type. When the window is shown, it
 * either builds the list at once or first asks the server for all activities and builds the list
 * when the success reply arrives. The panels call the public Request methods to claim rewards.
 * Each of these sends a message and waits on its reply types. The handlers registered in Start
 * show a tip, re-initialise the visible panel and refresh the list, so that claim markers follow
 * the server's answer.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.SystemSetting;
using UnityEngine;

public class ActivityCenterUI_Control : UIWnd
{
    /// <summary>
    /// Left-hand list: it is built with an activity type by InitGiftList and refreshed after each
    /// successful claim.
    /// </summary>
    [SerializeField] private ActivityItemListInit m_ActList;
    [SerializeField] private ActivityUI_ChargeRewardControl m_ChargeReward;
    [SerializeField] private ActivityUI_ItemRewardControl m_ItemReward;
    [SerializeField] private ActivityUI_HourlyOnlineControl m_HourlyOnline;
    [SerializeField] private ActivityUI_PlainTextControl m_PlainText;
    [SerializeField] private ActivityUI_OnLineTimeRewardControl m_OnLineTime;
    [SerializeField] private ActivityUI_ProprietaryControl m_proprietary;
    [SerializeField] private ActivityUI_SpendRewardControl m_SpendReward;
    [SerializeField] private ActivityUI_MallShare m_MallShare;
    [SerializeField] private ActivityUI_MedalUseMoney m_MedalUseMoney;
    [SerializeField] private ActivityUI_MedalBuyPackage m_MedalBuyPackage;
    [SerializeField] private ShareUI_StudioRewordControl m_StudioShare;
    [SerializeField] private ActivityUI_BindActivationControl m_BindActivation;

    /// <summary>
    /// Detail panels that HideAllContent switches off. The list is empty until the first
    /// InitGiftList, so hiding before then does nothing, and a panel left out of SetContentGroup
    /// would stay visible when another activity is selected.
    /// </summary>
    private List<GameObject> m_ContentGroup = new List<GameObject>();

    /// <summary>
    /// Set only when the window is shown with ExData, and cast to ActCenWndParam.
    /// OnGetActiveDataSuc later reads its m_ActType to build the list after the server reply.
    /// </summary>
    private ActCenWndParam m_WndParam;
    /// <summary>
    /// True when the window was opened from anywhere other than UI_Activity. It is handed to the
    /// online-time panel once in ShowActDetail and then cleared, so only the first display after
    /// such an open receives it.
    /// </summary>
    private bool m_NeedJump = false;

    /// <summary>
    /// If m_UiId is anything but UI_Activity, the data is fetched first and the list is built in
    /// OnGetActiveDataSuc; otherwise the list is built straight away. Without ExData neither path
    /// runs, and base.OnShowWnd is called in every case after the branch.
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        if (wndData != null && wndData.ExData != null)
        {
            m_WndParam = (ActCenWndParam)wndData.ExData;
            if (m_WndParam.m_UiId != UIFlag.UI_Activity)
            {
                m_NeedJump = true;
                RequestActivity();
            }
            else
            {
                m_NeedJump = false;
                InitGiftList(m_WndParam.m_ActType);
            }
        }
        base.OnShowWnd(wndData);
    }

    /// <summary>
    /// Asks for every activity and waits on both its success and failure replies, so the wait ends
    /// whichever one comes back.
    /// </summary>
    public void RequestActivity()
    {
        GameMsg_C2S_GetAllActivitiesInfo msg = new GameMsg_C2S_GetAllActivitiesInfo();
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_GetAllActivitiesInfoSuc, GameMsgType.MSG_S2C_GetAllActivitiesInfoFail });
    }

    /// <summary>
    /// The byte index is sent as m_nLevel. OnGetChargeRewardSuc or OnGetChargeRewardFail,
    /// registered in Start, handles the reply.
    /// </summary>
    public void RequestGetChargeReward(byte index)
    {
        GameMsg_C2S_GetCumulativeRechargeReward msg = new GameMsg_C2S_GetCumulativeRechargeReward();
        msg.m_nLevel = index;
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new GameMsgType[]{GameMsgType.MSG_S2C_GetCumulativeRechargeRewardSuc, GameMsgType.MSG_S2C_GetCumulativeRechargeRewardFail});
    }

    /// <summary>
    /// Sends the tier index as m_nLevel. The reply reaches OnGetSpendRewardSuc or
    /// OnGetSpendRewardFail.
    /// </summary>
    public void RequestGetSpendReward(byte index)
    {
        GameMsg_C2S_GetCumulativeSpendReward msg = new GameMsg_C2S_GetCumulativeSpendReward();
        msg.m_nLevel = index;
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new GameMsgType[]{GameMsgType.MSG_S2C_GetCumulativeSpendRewardSuc, GameMsgType.MSG_S2C_GetCumulativeSpendRewardFail});
    }
    /// <summary>
    /// Sends the tier index as m_nLevel and waits on the medal-spend success and failure replies.
    /// </summary>
    public void RequestGetSpendForMedalReward(byte index)
    {
        GameMsg_C2S_GetCumulativeSpendForMedalReward msg = new GameMsg_C2S_GetCumulativeSpendForMedalReward();
        msg.m_nLevel = index;
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new GameMsgType[]{GameMsgType.MSG_S2C_GetCumulativeSpendForMedalRewardSuc, GameMsgType.MSG_S2C_GetCumulativeSpendForMedalRewardFail});
    }
    /// <summary>
    /// Unlike the other claim requests, this message carries the index in m_nIndex rather than
    /// m_nLevel.
    /// </summary>
    public void RequestBuyItemGotMedalReward(byte index)
    {
        GameMsg_C2S_RequestBuyItemGotMedalReward msg = new GameMsg_C2S_RequestBuyItemGotMedalReward();
        msg.m_nIndex = index;
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new GameMsgType[]{GameMsgType.MSG_S2C_RequestBuyItemGotMedalRewardSuc, GameMsgType.MSG_S2C_RequestBuyItemGotMedalRewardFail});
    }

    /// <summary>
    /// Item rewards are claimed through the exchange message. The replies are handled by
    /// OnGetItemRewardSuc and OnGetItemRewardFail.
    /// </summary>
    public void RequestGetItemReward(byte index)
    {
        GameMsg_C2S_ExchangeItem msg = new GameMsg_C2S_ExchangeItem();
        msg.m_nLevel = index;
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_ExchangeItemSuc, GameMsgType.MSG_S2C_ExchangeItemFail });
    }

    /// <summary>
    /// Sends no parameters. Success refreshes the online-time panel without showing a tip.
    /// </summary>
    public void RequestGetOnLineTimeReward()
    {
        GameMsg_C2S_GetOnlineReward msg = new GameMsg_C2S_GetOnlineReward();
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_GetOnlineRewardSuc, GameMsgType.MSG_S2C_GetOnlineRewardFail });
    }

    /// <summary>
    /// The server answers with a single result message for both outcomes, so the wait is on one
    /// type. OnProprietaryActivityRewardResult tells the outcomes apart by the error string.
    /// </summary>
    public void RequestGetProprietaryReward()
    {
        GameMsg_C2S_GetProprietaryReward msg = new GameMsg_C2S_GetProprietaryReward();
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_ProprietaryActivityRewardResult);
    }

    //初始化左侧列表
    private void InitGiftList(byte type)
    {
        // SetContentGroup must run before HideAllContent, because hiding walks the group it fills.
        // All panels are therefore hidden before the list is rebuilt for the given type.
        SetContentGroup();
        HideAllContent();
        m_ActList.InitActivityItemList(type);
    }

    private void RefreshActItemList()
    {
        // Rebuilds the list entries so each ActivityItem re-checks whether a reward can be
        // claimed.
        m_ActList.RefreshActivityItemList();
    }

    private void RefreshChargeReward()
    {
        // Re-initialises only when the panel is active, passing false where ShowActDetail passes
        // true on first display, so a claim reply never touches a hidden panel.
        if (m_ChargeReward.gameObject.activeSelf)
        {
            m_ChargeReward.InitChargeReward(false);
        }
    }

    private void RefreshSpendReward()
    {
        if (m_SpendReward.gameObject.activeSelf)
        {
            m_SpendReward.InitSpendReward(false);
        }
    }

    private void RefreshItemReward()
    {
        if (m_ItemReward.gameObject.activeSelf)
        {
            m_ItemReward.InitItemReward(false);
        }
    }

    /// <summary>
    /// Both arguments are false here. The second is the jump flag, so a refresh never repeats the
    /// jump made on first display.
    /// </summary>
    private void RefreshOnLineTimeReward()
    {
        if (m_OnLineTime.gameObject.activeSelf)
        {
            m_OnLineTime.InitOnLineReward(false, false);
        }
    }

    #region NetMsg

    /// <summary>
    /// Handlers are registered in Start rather than OnShowWnd, so they are added once for the
    /// component's lifetime and stay in place across hide and show.
    /// </summary>
    private void Start()
    {
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetAllActivitiesInfoSuc, OnGetActiveDataSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetAllActivitiesInfoFail, OnGetActiveDataFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetCumulativeRechargeRewardSuc, OnGetChargeRewardSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetCumulativeRechargeRewardFail, OnGetChargeRewardFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_ChangeChargeGroundTotal, OnChangeChargeGroundTotal);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_ExchangeItemSuc, OnGetItemRewardSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_ExchangeItemFail, OnGetItemRewardFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetOnlineRewardSuc, OnGetRewardSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetOnlineRewardFail, OnGetRewardFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_ProprietaryActivityRewardResult, OnProprietaryActivityRewardResult);

        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetCumulativeSpendRewardSuc, OnGetSpendRewardSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetCumulativeSpendRewardFail, OnGetSpendRewardFail);
    }
    #endregion

    /// <summary>
    /// 设置显示控件数组
    /// </summary>
    private void SetContentGroup()
    {
        // The list is cleared first so that repeated InitGiftList calls do not stack duplicate
        // entries.
        m_ContentGroup.Clear();
        m_ContentGroup.Add(m_ChargeReward.gameObject);
        m_ContentGroup.Add(m_ItemReward.gameObject);
        m_ContentGroup.Add(m_HourlyOnline.gameObject);
        m_ContentGroup.Add(m_PlainText.gameObject);
        m_ContentGroup.Add(m_OnLineTime.gameObject);
        m_ContentGroup.Add(m_proprietary.gameObject);
        m_ContentGroup.Add(m_SpendReward.gameObject);
        m_ContentGroup.Add(m_MallShare.gameObject);
        m_ContentGroup.Add(m_StudioShare.gameObject);
        m_ContentGroup.Add(m_MedalUseMoney.gameObject);
        m_ContentGroup.Add(m_MedalBuyPackage.gameObject);
        m_ContentGroup.Add(m_BindActivation.gameObject);
    }

    /// <summary>
    /// 隐藏所有显示控件
    /// </summary>
    private void HideAllContent()
    {
        // Deactivates every panel collected by SetContentGroup, leaving the right-hand side empty
        // until ShowActDetail turns one on.
        int cnt = m_ContentGroup.Count;
        for (int i = 0; i < cnt; i++)
        {
            m_ContentGroup[i].SetActive(false);
        }
    }

    #region button down
    /// <summary>
    /// 点击奖励按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickActItem(GameObject go)
    {
        // Clicks on an object that has no ActivityItem are ignored. Otherwise the item's stored
        // m_ActInfo decides which panel opens.
        if (go != null)
        {
            ActivityItem item = go.GetComponent<ActivityItem>();
            if (item != null)
            {
                ShowActDetail(item.m_ActInfo);
            }
        }
    }

    /// <summary>
    /// 关闭本界面
    /// </summary>
    private void OnClickReturn()
    {
        UIMgr.HideUI(UIID);
    }

    /// <summary>
    /// 充值
    /// </summary>
    private void OnClickRecharge()
    {
        // With the recharge switch off, a tip is shown. With first-recharge enabled and the player
        // lacking a first recharge, the first-recharge window opens. In every other case recharge
        // is requested, so a player who has already done a first recharge goes straight to
        // recharge.
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Recharge))
        {
            if (SystemManager.SysMgr.m_FirstRechargeOpen)
            {
                if (NewPlayer.MainPlayer.RoleAttr.HasFirstReCharge)
                {
                    MainLogic.RequestRecharge();
                }
                else
                {
                    UIMgr.ShowUISync(UIFlag.UI_FirstRecharge, null);
                }
            }
            else
            {
                MainLogic.RequestRecharge();
            }
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Recharge_RechargeNotOpen"), null);
        }
    }

    //进入商城
    private void OnClickShop()
    {
        // The center is hidden before the scene switches from the activity building to the mall.
        // If there is no current scene or WorldScene, only the hide takes effect.
        UIMgr.HideUI(UIFlag.UI_ActivityCenter);
        if (CSceneBehaviour.Current != null)
        {
            WorldScene wender = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (wender != null)
            {
                SwitchInfo tmp = new SwitchInfo(UIFlag.UI_Activity, UIFlag.UI_Mall);
                wender.SwitchBuilding(tmp);
            }
        }
    }
    #endregion

    /// <summary>
    /// 显示右侧内容详情
    /// </summary>
    /// <param name="info"></param>
    private void ShowActDetail(AllActivityInfo info)
    {
        // Every panel is hidden, then the one matching the type is shown and initialised with true
        // for a first display. A type with no case leaves the detail area empty.
        HideAllContent();
        switch ((ActiveType)info.m_ActivityType)
        {
            case ActiveType.ChargeReward:
                m_ChargeReward.gameObject.SetActive(true);
                m_ChargeReward.InitChargeReward(true);
                break;
            case ActiveType.ItemReward:
                m_ItemReward.gameObject.SetActive(true);
                m_ItemReward.InitItemReward(true);
                break;
            case ActiveType.HourlyOnline:
                m_HourlyOnline.gameObject.SetActive(true);
                m_HourlyOnline.InitHourlyOnline(true);
                break;
            case ActiveType.PlainText:
                // The plain-text panel is set up through its InitItemReward method.
                m_PlainText.gameObject.SetActive(true);
                m_PlainText.InitItemReward();
                break;
            case ActiveType.OnLineTimeReward:
                m_OnLineTime.gameObject.SetActive(true);
                // Passes the pending jump flag and then clears it, so selecting this activity
                // again later does not jump.
                m_OnLineTime.InitOnLineReward(true, m_NeedJump);
                m_NeedJump = false;
                break;
            case ActiveType.Proprietary:
                m_proprietary.gameObject.SetActive(true);
                m_proprietary.InitActivityInfo();
                break;
            case ActiveType.SpendReward:
                m_SpendReward.gameObject.SetActive(true);
                m_SpendReward.InitSpendReward(true);
                break;
            case ActiveType.MallShare:
                m_MallShare.gameObject.SetActive(true);
                m_MallShare.InitChargeReward(true);
                break;
            case ActiveType.StudioShare:
                m_StudioShare.gameObject.SetActive(true);
                m_StudioShare.InitChargeReward(true);
                break;
            case ActiveType.MedalUseMoney:
                m_MedalUseMoney.gameObject.SetActive(true);
                m_MedalUseMoney.InitMedalUseMoney();
                break;
            case ActiveType.MedalBuyPackage:
                m_MedalBuyPackage.gameObject.SetActive(true);
                m_MedalBuyPackage.InitMedalBuyPackage();
                break;
            case ActiveType.BindActivation:
                m_BindActivation.gameObject.SetActive(true);
                // The bind-activation setup is a coroutine started on this window's component
                // rather than on the panel.
                StartCoroutine(m_BindActivation.InitBindActivation(true));
                break;
        }
    }

    #region NetMsgProcessor

    //收到活动信息
    private void OnGetActiveDataSuc(GameMsgBase msg)
    {
        // Builds the list for the type stored in OnShowWnd, completing the path taken when
        // m_NeedJump was set.
        InitGiftList(m_WndParam.m_ActType);
    }

    //收活动信息失败
    private void OnGetActiveDataFail(GameMsgBase msg)
    {
        // Shows the server's error text directly in an OK box. The list stays unbuilt.
        GameMsg_S2C_GetAllActivitiesInfoFail item = (GameMsg_S2C_GetAllActivitiesInfoFail)msg;
        TipsBoxControl.ShowOKTipsBox(item.m_strError, null);
    }

    /// <summary>
    /// 领取充值奖励成功
    /// </summary>
    /// <param name="msg"></param>
    private void OnGetChargeRewardSuc(GameMsgBase msg)
    {
        // After the success tip, only the active charge panel is redrawn, and the list is
        // refreshed so its claim marker updates.
        string message = SystemTips.GetTipsContent("ChargeReward_GetSuc");
        TipsBoxControl.ShowOKTipsBox(message, null);
        RefreshChargeReward();
        RefreshActItemList();
    }

    /// <summary>
    /// 领取充值奖励失败
    /// </summary>
    /// <param name="msg"></param>
    private void OnGetChargeRewardFail(GameMsgBase msg)
    {
        // The error string is shown as-is, not looked up as a tip key.
        GameMsg_S2C_GetCumulativeRechargeRewardFail item = (GameMsg_S2C_GetCumulativeRechargeRewardFail)msg;
        TipsBoxControl.ShowOKTipsBox(item.m_strError, null);
    }
    /// <summary>
    /// 领取消费福利奖励成功
    /// </summary>
    /// <param name="msg"></param>
    private void OnGetSpendRewardSuc(GameMsgBase msg)
    {
        // Shows the spend success tip, then refreshes the active spend panel and the list.
        string message = SystemTips.GetTipsContent("SpendReward_GetSuc");
        TipsBoxControl.ShowOKTipsBox(message, null);
        RefreshSpendReward();
        RefreshActItemList();
    }

    /// <summary>
    /// 领取消费福利奖励失败
    /// </summary>
    /// <param name="msg"></param>
    private void OnGetSpendRewardFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetCumulativeSpendRewardFail item = (GameMsg_S2C_GetCumulativeSpendRewardFail)msg;
        TipsBoxControl.ShowOKTipsBox(item.m_strError, null);
    }

    /// <summary>
    /// 充值总额改变
    /// </summary>
    /// <param name="msg"></param>
    private void OnChangeChargeGroundTotal(GameMsgBase msg)
    {
        // A change in the charge total only redraws the charge panel if it is open. The list
        // markers are not refreshed here.
        RefreshChargeReward();
    }

    //领取装备奖励成功
    private void OnGetItemRewardSuc(GameMsgBase msg)
    {
        // Shows the exchange success tip, then refreshes the active item panel and the list.
        string message = SystemTips.GetTipsContent("ItemReward_GetSuc");
        TipsBoxControl.ShowOKTipsBox(message, null);
        RefreshItemReward();
        RefreshActItemList();
    }

    //领取装备奖励失败
    private void OnGetItemRewardFail(GameMsgBase msg)
    {
        GameMsg_S2C_ExchangeItemFail item = (GameMsg_S2C_ExchangeItemFail)msg;
        TipsBoxControl.ShowOKTipsBox(item.m_strError, null);
    }

    private void OnGetRewardSuc(GameMsgBase msg)
    {
        // No tip is shown for online-time success. Only the panel and list are refreshed.
        RefreshOnLineTimeReward();
        RefreshActItemList();
    }

    private void OnGetRewardFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetOnlineRewardFail item = (GameMsg_S2C_GetOnlineRewardFail)msg;
        // Unlike the other failure handlers, this error is treated as a tip key and passed through
        // SystemTips.GetTipsContent.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(item.m_strErr), null);
    }

    private void OnProprietaryActivityRewardResult(GameMsgBase msg)
    {
        // An empty error is the gift taken.
        GameMsg_S2C_GetProprietaryRewardResult result = (GameMsg_S2C_GetProprietaryRewardResult)msg;
        // On failure the server's string is itself used as a tip key. For example, an error "X"
        // shows the tip text stored under "X".
        string key = string.IsNullOrEmpty(result.strError) ? "Proprietary_GetSuc" : result.strError;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(key), null);
    }
    #endregion
}
