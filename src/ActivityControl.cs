/*
 * Runs the main activity window: showing it requests all activities, and each reply is chained to
 * an announcement request. On success the picture carousel and its spot indicators are filled
 * before announcements are asked for; on failure an error box is shown and announcements are still
 * requested. Either announcement reply fills the brief list. Clicks open the announcement tab, or
 * the activity center with an ActCenWndParam carrying this window's UIID and the chosen activity
 * type. Hiding releases the textures held by the picture items.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic;
using PrideLor.Client.Logic.Announcement;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.SystemSetting;
using UnityEngine;

public class ActivityControl : UIWnd
{
    [SerializeField] private AnnounTab annsTab;
    [SerializeField] private ActivityUI_BriefList m_BriefList;
    [SerializeField] private ActivityUI_PictureList m_PicList;
    [SerializeField] private ActivityUI_PictureSpotList m_SpotList;

    public override void OnShowWnd(WndData wndData)
    {
        base.OnShowWnd(wndData);
        RequestActivity();
    }

    public override void OnHideWnd()
    {
        // Before the base hide runs, each picture item found under the picture list releases its
        // texture.
        ActivityUI_PictureItem[] items = m_PicList.GetComponentsInChildren<ActivityUI_PictureItem>();
        int cnt = items.Length;
        for (int i = 0; i < cnt; i++)
        {
            items[i].ReleaseTex();
        }
        base.OnHideWnd();
    }

    private void Start()
    {
        // Registers the reply handlers once, when the component starts, rather than on every show.
        RegisterNetProcessor();
    }

    private void RegisterNetProcessor()
    {
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_UpdateAnnouncement, OnGetNewAnnounce);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_AnnoucementUpdated, OnGetOldAnnounce);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_PurchaseFirstGift, OnGetFirstReChargeGift);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetAllActivitiesInfoSuc, OnGetActiveDataSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetAllActivitiesInfoFail, OnGetActiveDataFail);
    }

    /// <summary>
    /// Sends the locally held announcement version. The server answers with one of two reply types,
    /// both of which end the wait and lead to SetAnnounce.
    /// </summary>
    public void RequestAnnounce()
    {
        GameMsg_C2S_GetAnnouncement msg = new GameMsg_C2S_GetAnnouncement();
        msg.m_AnnounceVersion = AnnouncementData.AnnounceVersion;
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_UpdateAnnouncement, GameMsgType.MSG_S2C_AnnoucementUpdated });
    }
    /// <summary>
    /// The same request the activity center sends. This window builds its pictures from the success
    /// reply.
    /// </summary>
    public void RequestActivity()
    {
        GameMsg_C2S_GetAllActivitiesInfo msg = new GameMsg_C2S_GetAllActivitiesInfo();
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_GetAllActivitiesInfoSuc, GameMsgType.MSG_S2C_GetAllActivitiesInfoFail });
    }

    /// <summary>
    /// 收到有新的公告
    /// </summary>
    /// <param name="pMsgBase"></param>
    private void OnGetNewAnnounce(GameMsgBase pMsgBase)
    {
        SetAnnounce();
    }
    /// <summary>
    /// 收到无新公告
    /// </summary>
    /// <param name="pMsgBase"></param>
    private void OnGetOldAnnounce(GameMsgBase pMsgBase)
    {
        SetAnnounce();
    }

    private void OnGetFirstReChargeGift(GameMsgBase msg)
    {
        annsTab.FinishFirstRecharge();
    }

    //收到活动信息
    private void OnGetActiveDataSuc(GameMsgBase msg)
    {
        // Pictures are set before the announcement request, so the brief list is filled only after
        // the carousel.
        SetActivePic();
        RequestAnnounce();
    }

    //收活动信息失败
    private void OnGetActiveDataFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetAllActivitiesInfoFail item = (GameMsg_S2C_GetAllActivitiesInfoFail)msg;
        TipsBoxControl.ShowOKTipsBox(item.m_strError, null);

        // Announcements are still requested after a failure, so the brief list fills even when
        // activity data is missing.
        RequestAnnounce();
    }
    /// <summary>
    /// 点击公告简讯
    /// </summary>
    private void OnActivateAnns()
    {
        // Opens the announcement tab at index 0, while a click on a brief opens it at that brief's
        // own index.
        annsTab.gameObject.SetActive(true);
        annsTab.InitAnnounceList(0);
    }

    /// <summary>
    /// 点击礼物
    /// </summary>
    private void OnActivateGift()
    {
        // Acts only when the activity list has a non-null first entry. The center then opens on
        // that first activity's type; with an empty list the click does nothing.
        if (AllActivityData.m_AllActList.Count > 0 && AllActivityData.m_AllActList[0] != null)
        {
            ActCenWndParam param = new ActCenWndParam();
            param.m_UiId = UIID;
            param.m_ActType = AllActivityData.m_AllActList[0].m_ActivityType;
            UIMgr.ShowUISync(UIFlag.UI_ActivityCenter, param);
        }
    }

    #region button down

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    private void OnClickReturn()
    {
        if (CSceneBehaviour.Current != null)
        {
            WorldScene wender = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (wender != null)
            {
                // Leaves the building tied to this window's UIID. Nothing happens if there is no
                // current scene or WorldScene.
                wender.LeaveBuilding(UIID);
            }
        }
    }

    /// <summary>
    /// 点击商城按钮
    /// </summary>
    private void OnClickMall()
    {
        if (CSceneBehaviour.Current != null)
        {
            WorldScene wender = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (wender != null)
            {
                // Switches from the activity building to the mall without hiding any window first,
                // unlike the activity center's shop button.
                SwitchInfo tmp = new SwitchInfo(UIFlag.UI_Activity, UIFlag.UI_Mall);
                wender.SwitchBuilding(tmp);
            }
        }
    }

    /// <summary>
    /// 点击充值按钮
    /// </summary>
    private void OnClickRecharge()
    {
        // Same recharge choice as the activity center: tip when recharge is off, the
        // first-recharge window when first recharge is on but not yet done, otherwise a recharge
        // request.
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
    #endregion

    /// <summary>
    /// 设置活动滚动图
    /// </summary>
    private void SetActivePic()
    {
        m_PicList.InitPictureList();
        m_SpotList.InitPicSpotList();
    }

    /// <summary>
    /// 设置新闻的简介
    /// </summary>
    private void SetAnnounce()
    {
        m_BriefList.InitBriefList();
    }

    /// <summary>
    /// Opens the announcement tab at the clicked brief's m_nIndex and stops the brief scrolling
    /// while the tab is shown.
    /// </summary>
    private void OnClickBrief(GameObject go)
    {
        if (go != null)
        {
            ActivityUI_BriefItem item = go.GetComponent<ActivityUI_BriefItem>();
            if (item != null)
            {
                annsTab.gameObject.SetActive(true);
                annsTab.InitAnnounceList(item.m_Info.m_nIndex);
                m_BriefList.StopMoveBrief();
            }
        }
    }

    /// <summary>
    /// 点击活动图片
    /// </summary>
    /// <param name="type"></param>
    private void OnClickPicture(byte type)
    {
        // m_UiId is this window's UIID. The activity center compares it with UI_Activity to decide
        // whether to fetch data before building its list.
        ActCenWndParam param = new ActCenWndParam();
        param.m_UiId = UIID;
        param.m_ActType = type;
        UIMgr.ShowUISync(UIFlag.UI_ActivityCenter, param);
    }

    /// <summary>
    /// 活动图片滑动
    /// </summary>
    /// <param name="go"></param>
    private void OnActPicMove(GameObject go)
    {
        if (go != null)
        {
            ActivityUI_PictureItem item = go.GetComponent<ActivityUI_PictureItem>();
            if (item != null)
            {
                // The picture list first sets its index from the shown item's activity type, and
                // the spot list then highlights that index, keeping the two in step.
                m_PicList.SetIndexByType(item.m_ActInfo.m_ActivityType);
                m_SpotList.CheckSpot(m_PicList.m_index);
            }
        }
    }

    /// <summary>
    /// 点击图片索引
    /// </summary>
    /// <param name="go"></param>
    private void OnClickPicSpot(GameObject go)
    {
        if (go != null)
        {
            ActivityUI_PictureSpotItem item = go.GetComponent<ActivityUI_PictureSpotItem>();
            if (item != null)
            {
                // Moves the carousel to the clicked spot's m_PicSpotIndex.
                m_PicList.MovePicture(item.m_PicSpotIndex);
            }
        }
    }
}
