/*
 * Runs the mall window. The player can see currency balances, try goods on a preview avatar (their
 * own model or a hidden model of the other gender), filter and sort the goods grid, add goods to a
 * cart, and leave to the screen they came from. OnShowWnd prepares the main player, sends entry
 * messages and attaches photo-share and guide listeners, and OnHideWnd undoes this and starts a
 * coroutine that reverts the try-on. The server handlers registered in RegisterMsg refresh the
 * labels, reload goods and react to purchase and hot-update results. Try-on work runs as
 * coroutines stepped by hand with MoveNext, and the filter fields are shared so the grid can be
 * rebuilt with the same criteria.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.Share;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Network.Guide;

public class UIMallControl : UIWnd
{
    /// <summary>
    /// Separator between item ids in share data. OnStartPhotoCapture joins ids with it and
    /// OnShareHandler splits on it, so both sides depend on this one value.
    /// </summary>
    private char m_SplitFlag = '|';
    #region [Define]
    [SerializeField]
    private UILabel m_lblMValue;

    [SerializeField]
    private UILabel m_lblGValue;

    [SerializeField]
    private UILabel m_lblMbindValue;

    [SerializeField]
    private MallBadgeGrid[] m_arrMallBadgeGrid;

    [SerializeField]
    private UILabel m_RechargeBtnWord;

    [SerializeField]
    private GameObject m_RechageBtnCoin;

    [SerializeField]
    private GameObject m_ChargeEffect;

    [SerializeField]
    private GameObject m_SaveEffect;

    [SerializeField]
    private UILabel m_lblGoodsCount;

    [SerializeField]
    private GameObject m_BubbleEffect;

    [SerializeField]
    private GameObject m_CartEffect;

    [SerializeField]
    private PlayMakerFSM m_FSMSubMenu;

    [SerializeField]
    private UIImageButton m_btnGoodsType;

    [SerializeField]
    private UISprite m_spriteGoodsTypeBK;

    [SerializeField]
    private UILabel m_lblGoodsType;

    [SerializeField]
    private UISprite m_spriteGoodsType;

    [SerializeField]
    private UISprite m_spriteSortType;

    [SerializeField]
    private UISprite m_arrowSortPrice;

    [SerializeField]
    private UISprite m_iconGender;

    [SerializeField]
    private GameObject m_goMenuUI;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeAll;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeBadge;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeClothes;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeCoat;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeCoupon;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeHair;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeHot;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeJewel;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeNew;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeOther;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeProp;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeRebate;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeShoes;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeTrouser;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeWing;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypePrecious;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeCoinAll;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeCoinMB;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeCoinGlod;

    [SerializeField]
    private UICheckboxExtern m_chkGoodsTypeBadgeRing;

    [SerializeField]
    private Camera m_MainCamera;

    [SerializeField]
    private PlayerScrutinizeControl m_PlayerControl;

    [SerializeField]
    private Transform m_PlayerTL;

    [SerializeField]
    private Transform m_PlayerBR;

    [SerializeField]
    private PetScrutinizeControl m_PetControl;

    [SerializeField]
    private Transform m_PetTL;

    [SerializeField]
    private Transform m_PetBR;
    
    [SerializeField]
    private UIMall_SearchGoods m_UISearchGoods;

    [SerializeField]
    private MallGoodsGrid m_MallGoodsGrid;

    [SerializeField]
    private Transform m_NewGuideBuyDock;

    [SerializeField]
    private Transform m_NewGuideBuyTL;

    [SerializeField]
    private Transform m_NewGuideBuyBR;

    [SerializeField]
    private Transform m_NewGuideCartDock;

    [SerializeField]
    private Transform m_NewGuideCartTL;

    [SerializeField]
    private Transform m_NewGuideCartBR;

    [SerializeField]
    private Transform m_NewGuideCloseDock;

    [SerializeField]
    private Transform m_NewGuideCloseTL;

    [SerializeField]
    private Transform m_NewGuideCloseBR;

    [SerializeField]
    private UIMall_Help m_HelpUI;

    [SerializeField]
    private MallUI_SharePhotoCtrl m_SharePhotoCtrl;

    [SerializeField]
    private Transform m_ShareDock;

    /// <summary>
    /// Item last passed to ProcDress. ClearData, BuyMallGoods, DesireMallGoods, ProcUndress and
    /// ProcRefreshMallGoods reset it to null.
    /// </summary>
    private CItemInfo m_clickedGoods;
    /// <summary>
    /// Seconds accumulated from Time.deltaTime so that Update checks the save blink only every 0.5
    /// s, not every frame.
    /// </summary>
    private float m_fIntervalSaveEffect = 0.0f;

    /// <summary>
    /// Screen the mall was opened from, read from wndData.ExData. ProcExitMall uses it to decide
    /// where to return. If ExData is null, the value from the previous show is kept.
    /// </summary>
    private UIFlag m_FromWhere;

    /// <summary>
    /// True while ProcDress runs. DressGoodsUnit and ProcDress both check it, so a second try-on
    /// started during a running one is dropped.
    /// </summary>
    private bool m_bProcDressing = false;


    // 2014-4-14 bug修正
    // 当玩家点击“返回”按钮后，处于穿戴状态的饰品会保存至上一次离开商场后所购买的物品
    private bool m_bHasRevert = false;

    /// <summary>
    /// Set to NewPlayer.MainPlayer in OnShowWnd, before _InitMallControl reads its RoleAttr.
    /// </summary>
    private NewPlayer m_playerMain;
    /// <summary>
    /// Opposite-gender preview model. ChangeRoleModel creates it only on demand, and
    /// ProcBefroeHideWind sets it back to null and destroys it.
    /// </summary>
    private NewPlayer m_playerOtherSex;
    /// <summary>
    /// Gender of the main player. CurrentPlayer and ChangeRoleModel compare the chosen gender
    /// filter against it to decide which model to show.
    /// </summary>
    private Sex_Type m_sexyTypeSelf = Sex_Type.Male;


    /// <summary>
    /// Move type the main player had before the mall forced the default one. OnHideWnd writes it
    /// back.
    /// </summary>
    private PlayerMoveType m_LastPlayerMoveType;
    #endregion

    #region Attribute
    /// <summary>
    /// Fitting state shared by every try-on, undress, save and revert path. Also exposed for other
    /// classes that hold this control.
    /// </summary>
    public MallFitting Fitting
    {
        get { return m_MallFitting; }
    }

    private MallFitting m_MallFitting = new MallFitting();

    public bool InGuide
    {
        get { return m_bInGuide; }
    }

    public CItemInfo ClickedGoods
    {
        get { return m_clickedGoods; }
    }

    /// <summary>
    /// Chooses between the main model and the other-gender model by comparing
    /// MallGenderFilter.GenderFilter with the player's own gender.
    /// </summary>
    private NewPlayer CurrentPlayer
    {
        get
        {
            if (MallGenderFilter.GenderFilter == m_sexyTypeSelf)
            {
                return m_playerMain;
            }
            else
            {
                return m_playerOtherSex;
            }
        }
    }
    #endregion

    #region Unity3d
    /// <summary>
    /// Handlers are registered here rather than in OnShowWnd, so registration happens once per
    /// component lifetime. After registering, the goods data is requested.
    /// </summary>
    void Start()
    {
        RegisterMsg();
        MallGoodsData.Request();
    }
    /// <summary>
    /// Runs every frame. While the cart is not empty it shows the cart bubble, the count and the
    /// cart guide arrow. ShowNewGuideArrow_Cart limits itself through m_bShowCartGuide, so calling
    /// it each frame attaches the arrow only once.
    /// </summary>
    void Update()
    {
        if (MallCartData.Count > 0)
        {
            m_BubbleEffect.SetActive(true);
            m_CartEffect.SetActive(true);
            m_lblGoodsCount.text = MallCartData.Count.ToString();

            ShowNewGuideArrow_Cart();
        }
        else
        {
            m_BubbleEffect.SetActive(false);
            m_CartEffect.SetActive(false);
            m_lblGoodsCount.text = string.Empty;
        }

        // The save blink is only driven while the fitting is valid. Otherwise it is switched off
        // at once.
        if (Fitting.IsValid())
        {
            m_fIntervalSaveEffect += Time.deltaTime;
            // Throttle. At 60 frames per second about 30 frames pass between checks, so
            // GetNeedBuyList is not rebuilt every frame.
            if (0.5f <= m_fIntervalSaveEffect)
            {
                m_fIntervalSaveEffect = 0f;

                bool bStartSaveBlink = false;
                // The blink is on only when the current try-on contains goods that still need to
                // be bought.
                List<uint> needBuyList = Fitting.GetNeedBuyList();
                if (needBuyList.Count > 0)
                {
                    bStartSaveBlink = true;
                }

                m_SaveEffect.SetActive(bStartSaveBlink);
            }
        }
        else
        {
            m_SaveEffect.SetActive(false);
        }
    }
    #endregion

    #region Register Net Message
    /// <summary>
    /// 消息注册
    /// </summary>
    private void RegisterMsg()
    {
        // Each currency sync message updates only its own label, through the matching SetCoin
        // method.
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_SYNC_CURRENCY1, OnRefreshPt);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_SYNC_CURRENCY2, OnRefreshMoney);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_SYNC_CURRENCY4, OnRefreshPtBind); // 翻译为绑定点数，实际为绑定M币。
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_MALL_GETGOODSRESULT, OnGetGoodsResult);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_MALL_BUYRESULT, OnBuyResult);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_FIRST_RECHARGE_GIFT, OnGetFirstReChargeGift);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_MALL_EnterMallRes, OnEnterMallRemaind);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_CAN_SOCIALSHARE_FIRST, OnCanSocialShareFirst);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_MALL_DESIRERESULT, OnDesireResult);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_MALL_ALLMALLGOODS, OnMallGoodsChanged);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_ReceiveGuideExperienceCard, OnReceiveGuideExperienceCard);
    }

    /// <summary>
    /// Called each time the window opens. It marks guide mode, tells the room or amusement scene
    /// that the player is leaving, swaps the main player's move type, and starts share-photo setup
    /// and the entry requests.
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        // Guide mode is on only during the mall guide step while the quest state is at or below
        // JuduePending. m_bInGuide is never set back to false here.
        if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall
            && NewGuideData.m_GuideQuestState <= (int)GuideQuestInfo.JuduePending)
        {
            m_bInGuide = true;
        }
        if (wndData.ExData != null)
        {
            // ExData is expected to hold a UIFlag. A value of another type makes this cast throw.
            m_FromWhere = (UIFlag)wndData.ExData;

            if (m_FromWhere == UIFlag.UI_Room || m_FromWhere == UIFlag.UI_LiveRoom)
            {
                if (CSceneBehaviour.Current != null)
                {
                    RoomScene current = CSceneBehaviour.Current.gameObject.GetComponent<RoomScene>();
                    if (current != null)
                    {
                        // Marks the room as in-equip and tells the server the room type. OnHideWnd
                        // clears the flag, and ProcExitMall sends the matching OutEquip when
                        // returning to a room.
                        RoomData.HasInEquip = true;
                        MainLogic.SendMsg(new GameMsg_C2S_InEquip() { m_nRoomType = (byte)RoomData.RoomType });
                    }
                }
            }
            else if (m_FromWhere == UIFlag.UI_AmusementRoom)
            {
                if (AmusementUI_Control.amusementcontrol != null)
                {
                    AmusementUI_Control.amusementcontrol.RequestStopPose();
                }
            }
        }

        // The player's move type is saved before being replaced with the system default. OnHideWnd
        // restores the saved value.
        m_playerMain = NewPlayer.MainPlayer;
        m_LastPlayerMoveType = m_playerMain.PlayerMoveType;
        m_playerMain.PlayerMoveType = SystemManager.SysMgr.m_DefPlayerMoveType;
        m_playerMain.ChangeClothToTransform(false);

        // Must come after m_playerMain is assigned, because it reads the player's currency and
        // gender from RoleAttr.
        _InitMallControl();

        // The EnterMall request and its wait are sent only on the first entry of the session. The
        // flag is cleared right after, so later shows skip it. OnEnterMallRemaind handles the
        // reply.
        if (MainLogic.FirstEnterMall)
        {
            GameMsg_C2S_EnterMall msg = new GameMsg_C2S_EnterMall();
            MainLogic.SendMsg(msg);
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_MALL_EnterMallRes);
        }
        MainLogic.FirstEnterMall = false;
        // Re-arms the revert, so that closing this showing runs ProcBefroeHideWind again.
        m_bHasRevert = false;

        // Started by name so that OnHideWnd can stop it with StopCoroutine("InitSharePhoto").
        StartCoroutine("InitSharePhoto");
        InitPhotoCaptureControl();

        AddEventListerer();

        // Unlike GameMsg_C2S_EnterMall, this action message is sent on every show.
        GameMsg_C2S_MALLAction_EnterMall msg1 = new GameMsg_C2S_MALLAction_EnterMall();
        MainLogic.SendMsg(msg1);

        //为活跃活动任务
        Messenger<uint>.Broadcast("QuestFunction", (uint)QuestNotifyType.MallClickCount, MessengerMode.DONT_REQUIRE_LISTENER);

        base.OnShowWnd(wndData);
    }

    /// <summary>
    /// Listeners added on every show. RemoveEventListener removes the same three in OnHideWnd, so
    /// the two methods must stay in step.
    /// </summary>
    private void AddEventListerer()
    {
        Messenger<ShareUIFlag, string>.AddListener("ShareSuc", OnShareHandler);
        Messenger.AddListener("NewGuide_ShowGuideArrow_MallClose", ShowNewGuideArrow_Close);
        Messenger.AddListener("NewGuide_ShowGuideArrow", ShowNewGuideArrow);
    }

    private void RemoveEventListener()
    {
        Messenger<ShareUIFlag, string>.RemoveListener("ShareSuc", OnShareHandler);
        Messenger.RemoveListener("NewGuide_ShowGuideArrow_MallClose", ShowNewGuideArrow_Close);
        Messenger.RemoveListener("NewGuide_ShowGuideArrow", ShowNewGuideArrow);
    }

    /// <summary>
    /// Claims the mall share activity after a share succeeds. It acts only for mall shares whose
    /// reward is not yet received. It parses the item ids from exData and sends them with the
    /// social share message.
    /// </summary>
    private void OnShareHandler(ShareUIFlag uiFlag, string exData)
    {
        CMallShareActivityInfo actiInfo = AllActivityData.m_MallShareActivitiInfo;
        if (uiFlag == ShareUIFlag.Mall)
        {
            bool bIsHasShared = actiInfo.m_IsAlreadyGet;
            if (!bIsHasShared)
            {
                ActivityMallShareData data = new ActivityMallShareData();                
                // Example: "101|abc|0|202" gives 101 and 202. "abc" fails TryParse and leaves 0,
                // and any 0 is skipped by the check below.
                string[] strTempArr = exData.Split(m_SplitFlag);
                if (strTempArr.Length > 0)
                {
                    uint tempNumID = 0;
                    for (int i = 0; i < strTempArr.Length; i++)
                    {
                        tempNumID = 0;
                        uint.TryParse(strTempArr[i], out tempNumID);
                        if (tempNumID != 0)
                        {
                            data.m_ListFittingCloth.Add(tempNumID);
                        }
                    }
                }
                MainLogic.SendMsg(new GameMsg_C2S_ActivitySocialShare() { m_nUIFlag = 1, m_SocialData = data });
            }
        }
    }

    /// <summary>
    /// Detaches any existing capture first, so repeated calls from OnShowWnd and
    /// OnCanSocialShareFirst do not stack attachments. The capture camera with share callbacks is
    /// attached only when the share activity is open, sharing is allowed and share info exists.
    /// Otherwise the plain capture is attached. If sharing is allowed but the share info is null,
    /// nothing is attached.
    /// </summary>
    private void InitPhotoCaptureControl()
    {        
        CMallShareActivityInfo actiInfo = AllActivityData.m_MallShareActivitiInfo;
        PhotoCaptureControl.DettachPhotoCapture();

        if (actiInfo != null && actiInfo.m_IsOpenShare)
        {
            bool canShare = ShareData.GetShareState(ShareUIFlag.Mall);
            if (canShare)
            {
                CMallShareActivity mallShareActiInfo = actiInfo.m_MallShareInfo;

                if (mallShareActiInfo != null)
                {
                    PhotoCaptureControl.AttachPhotoCaptureCamera(
                        m_ShareDock, m_SharePhotoCtrl.GetSharePhotoCamera(),
                        m_SharePhotoCtrl.GetRoleCamTopLeftDock(),
                        m_SharePhotoCtrl.GetRoleCamBottomRightDock(),
                        OnStartPhotoCapture, OnEndPhotoCapture,
                        ShareUIFlag.Mall, mallShareActiInfo.m_strActionName);
                }
            }
            else
            {
                PhotoCaptureControl.AttachPhotoCapture(m_ShareDock, true);
            }
        }
        else
        {
            PhotoCaptureControl.AttachPhotoCapture(m_ShareDock, true);
        }
    }

    /// <summary>
    /// Steps the share-photo setup one MoveNext per frame. Only after it finishes is m_bReadyShow
    /// set and the guide experience card requested.
    /// </summary>
    private IEnumerator InitSharePhoto()
    {
        IEnumerator itor = m_SharePhotoCtrl.InitSharePhoto();
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_bReadyShow = true;

        RequestExperienceCard();
    }

    /// <summary>
    /// Clears room equip and filter state, reverts the try-on unless a revert already ran, restores
    /// the main player's move type, removes UI cameras and the capture, and drops the listeners.
    /// </summary>
    public override void OnHideWnd()
    {
        RoomData.HasInEquip = false;
        ClearFilterState();
        if (!m_bHasRevert && m_playerMain != null)
        {
            // Started on MainGame.maingame rather than on this component, so the revert does not
            // depend on this window's object staying active.
            MainGame.maingame.StartCoroutine(ProcBefroeHideWind());
        }

        if (m_playerMain != null)
        {
            m_playerMain.PlayerMoveType = m_LastPlayerMoveType;
            m_playerMain.DestroyUIRoleCamera();
        }
        if (m_playerOtherSex != null)
        {
            m_playerOtherSex.DestroyUIRoleCamera();
        }

        // Stops the setup coroutine by the same name used to start it in OnShowWnd.
        StopCoroutine("InitSharePhoto");
        m_SharePhotoCtrl.ReleaseBGTexture();
        PhotoCaptureControl.DettachPhotoCapture();

        RemoveEventListener();

        HideNewGuideArrow();

        base.OnHideWnd();
    }
    #endregion

    /// <summary>
    /// Places the model's UI camera between the m_PlayerTL and m_PlayerBR screen corners, makes the
    /// model the rotate target, and starts fitting on it. A null player is only logged.
    /// </summary>
    private void _SetShowPlayer(NewPlayer playerShow)
    {
        if (null != playerShow)
        {
            playerShow.CreateUIRoleCamera(m_PlayerTL.position, m_PlayerBR.position, m_MainCamera);
            m_PlayerControl.TargetPlayer = playerShow;

            Fitting.BeginFitting(playerShow);
        }
        else
        {
            UnityEngine.Debug.LogError("_SetShowPlayer() error: player is null.");
        }
    }

    /// <summary>
    /// Resets the clicked item, the cart and the badge slots, then sets the recharge button and the
    /// three currency labels from RoleAttr. It then shows the player's own gender, which starts
    /// ChangeRoleModel and loads the goods.
    /// </summary>
    private void _InitMallControl()
    {
        ClearData();
        MallCartData.Clear();
        _InitData_Badge();
        SetRechargeBtn();

        SetCoinMValue(m_playerMain.RoleAttr.Pt.ToString());
        SetCoinGValue(m_playerMain.RoleAttr.Money.ToString());
        SetCoinMbindValue(m_playerMain.RoleAttr.PtBind.ToString());

        m_sexyTypeSelf = m_playerMain.RoleAttr.IsBoy ? Sex_Type.Male : Sex_Type.Female;
        ChangeRoleByGender(m_sexyTypeSelf);
    }

    public void ClearData()
    {
        m_clickedGoods = null;
    }

    /// <summary>
    /// 清空过滤状态(激活“全部”，停用其它选项)
    /// </summary>
    private void ClearFilterState()
    {
        // 清空物品过滤
        m_chkGoodsTypeAll.CheckedGradually = true;

        // 清空虚拟币过滤
        m_chkGoodsTypeCoinAll.CheckedGradually = true;

        // 清空上一次过滤
        mLastGoodsType = null;
        // Setting the last filters to null and None makes the next _RefreshMallGoods see a change
        // and rebuild the grid, even when the same criteria are passed again.
        mLastGoodsCoinType = GoodsCoinCategory.None;

        // 清空当前过滤
        mCurGoodsType = null;
        mLastGoodsCoinType = GoodsCoinCategory.None;
    }

    /// <summary>
    /// Resets every badge slot in the badge grid array.
    /// </summary>
    private void _InitData_Badge()
    {
        for (ushort i = 0; i < m_arrMallBadgeGrid.Length; ++i)
        {
            m_arrMallBadgeGrid[i].InitBadgeGrid();
        }
    }

    #region Process for Coin
    private void OnRefreshPt(GameMsgBase msg)
    {
        // If the message is not a GameMsg_S2C_RefreshPt, this cast throws rather than producing
        // null.
        GameMsg_S2C_RefreshPt recvMsg = (GameMsg_S2C_RefreshPt)msg;
        if (recvMsg != null)
        {
            SetCoinMValue(recvMsg.nPt.ToString());
        }
    }

    private void OnRefreshMoney(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshMoney recvMsg = (GameMsg_S2C_RefreshMoney)msg;
        if (recvMsg != null)
        {
            SetCoinGValue(recvMsg.nMoney.ToString());
        }
    }

    private void OnRefreshPtBind(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshPtBind recvMsg = (GameMsg_S2C_RefreshPtBind)msg;
        if (recvMsg != null)
        {
            SetCoinMbindValue(recvMsg.nPtBind.ToString());
        }
    }

    /// <summary>
    /// Shows the notice tip only when the server sets m_bNotify and the HideForIos switch is off.
    /// </summary>
    private void OnEnterMallRemaind(GameMsgBase msg)
    {
        GameMsg_S2C_EnterMallRes recvMsg = (GameMsg_S2C_EnterMallRes)msg;
        if (recvMsg.m_bNotify
            && !SystemManager.SysMgr.GetFunctionState(FunctionSwitch.HideForIos))
        {
            string strText = SystemTips.GetTipsContent("Goods_MoneyWillBeClear");
            if (!SystemManager.SysMgr.GetFunctionState(FunctionSwitch.HideForIos))
            {
                TipsBoxControl.ShowOKTipsBox(strText, null);
            }
        }
    }

    private void SetCoinMValue(string coin)
    {
        m_lblMValue.text = coin;
    }

    private void SetCoinGValue(string coin)
    {
        m_lblGValue.text = coin;
    }

    private void SetCoinMbindValue(string coin)
    {
        m_lblMbindValue.text = coin;
    }
    #endregion

    /// <summary>
    /// Does nothing until the goods data is loaded. It resets the filters, so the All and ALL
    /// refresh below always rebuilds the grid, and it resets the category label to "all".
    /// </summary>
    private void _LoadMallGoods()
    {
        if (MallGoodsData.IsGoodsLoaded)
        {
            LoadingControl.ShowLoading(true);

            ClearFilterState();

            _UpdateGoodsType(SystemTips.GetTipsContent("Goods_All"), "quanbu");

            _RefreshMallGoods(GoodsCategory.All.GoodsTypes, GoodsCoinCategory.ALL);

            LoadingControl.ShowLoading(false);
        }
    }

    #region Process for Goods
    /// <summary>
    /// The goods list has arrived, so the grid is filled with the default filter.
    /// </summary>
    private void OnGetGoodsResult(GameMsgBase msg)
    {
        _LoadMallGoods();
    }

    /// <summary>
    /// Acts only on a successful purchase. A cart purchase changes nothing here. A direct purchase
    /// clears the clicked item and refreshes the grid. In both cases the cart guide is re-armed, so
    /// Update can show the cart arrow again.
    /// </summary>
    private void OnBuyResult(GameMsgBase msg)
    {
        GameMsg_S2C_MallMallBuyResult recvMsg = (GameMsg_S2C_MallMallBuyResult)msg;
        if (recvMsg.nResult == (int)Mall_BuyResult.RESULT_SUCCEED)
        {
            if (recvMsg.nBuyFromType == (byte)BuyFromType.EM_BuyFromType_MallCart)
            {
                // 是从购物车购买的
            }
            else if (recvMsg.nBuyFromType == (byte)BuyFromType.EM_BuyFromType_Goods)
            {
                // 是直接购买的
                ClearData();
                m_MallGoodsGrid.RefreshList();
            }
            m_bShowCartGuide = false;
        }
    }

    /// <summary>
    /// An empty dictionary opens nothing. Otherwise it hides the guide arrow and opens the cart
    /// window with the goods, the cart type and this control, so the cart can call back.
    /// </summary>
    private void _ShowUI_MallCart(Dictionary<uint, MallGood> dicMallGoods, CartControl.CartType nCartType)
    {
        if (dicMallGoods.Count <= 0)
        {
            return;
        }
        HideNewGuideArrow();
        MallCartParam wndData = new MallCartParam();
        wndData.CartGoods = dicMallGoods;
        wndData.CartType = nCartType;
        wndData.UIMallCtl = this;
        UIMgr.ShowUISync(UIFlag.UI_MallCart, wndData);
    }
    #endregion

    #region Process for Button
    // 保存搭配至购物车
    private void OnClick_SaveImage()
    {
        // Builds the cart from the items the current try-on still needs. Ids with no mall entry
        // are skipped. A wedding ring is skipped unless the player has a couple and is married;
        // for example, having a couple but not married skips it. If nothing is left, no cart
        // opens.
        Dictionary<uint, MallGood> needBuyMap = new Dictionary<uint, MallGood>();
        List<uint> needBuyList = Fitting.GetNeedBuyList();
        for (int i = 0, length = needBuyList.Count; i < length; i++)
        {
            uint itemID = needBuyList[i];
            MallGood mallGoodData = MallGoodsData.GetMallGoods(itemID);
            if (mallGoodData != null)
            {
                if (mallGoodData.m_ItemInfo.IsWeddingRing()
                    && (!CoupleData.m_HasCouple
                    || (CoupleData.m_HasCouple && !CoupleData.m_MyCoupleInfo.m_HasMarried)))
                {
                    continue;
                }
                else
                {
                    needBuyMap[itemID] = mallGoodData;
                }
            }
        }
        if (needBuyMap.Count == 0)
        {
            return;
        }
        _ShowUI_MallCart(needBuyMap, CartControl.CartType.SaveCurrent);
    }

    // 打开商城帮助
    private void OnClickMallHelpBtn()
    {
        // Activates the help panel and fills it with the title and content held in MallGoodsData.
        m_HelpUI.gameObject.SetActive(true);
        m_HelpUI.SetHelp(MallGoodsData.m_strMallHelpTitle, MallGoodsData.m_strMallHelpContent);
    }

    /// <summary>
    /// The flag is set first, so OnHideWnd will not start a second revert. It reverts the main
    /// player, then ends fitting on both models. The other-gender model is removed from its field
    /// before it is destroyed, so a later ChangeRoleModel creates a new one.
    /// </summary>
    private IEnumerator ProcBefroeHideWind()
    {
        m_bHasRevert = true;
        LoadingControl.ShowLoading(true);

        IEnumerator itor = Fitting.Revert(m_playerMain);
        while (itor.MoveNext())
        {
            yield return null;
        }

        Fitting.EndFitting(m_playerMain);

        if (m_playerOtherSex != null)
        {
            Fitting.EndFitting(m_playerOtherSex);

            NewPlayer tempMale = m_playerOtherSex;
            m_playerOtherSex = null;

            itor = tempMale.DestroyPlayer();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        LoadingControl.ShowLoading(false);
    }

    // 返回
    private void OnClick_Return()
    {
        // Outside the guide, a non-empty cart asks first. With an empty cart, unbought try-on
        // items ask. Answering yes runs ProcExitMall. In guide mode the mall exits without asking.
        if (!InGuide)
        {
            if (MallCartData.Data.Count > 0)
            {
                TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Goods_ExitMall_RemindCart"),
                ProcExitMall, null);
                return;
            }
            else
            {
                List<uint> needBuyList = Fitting.GetNeedBuyList();
                if (needBuyList.Count > 0)
                {
                    TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Goods_ExitMall_RemindFitting"),
                    ProcExitMall, null);
                    return;
                }
            }
        }
        ProcExitMall();
    }

    /// <summary>
    /// Starts the revert and then returns by scene type. In a world scene it leaves the building
    /// for World or Activity and switches building for Lobby; other origins do nothing there. In a
    /// room scene that was quit, it destroys the room and goes back to the world lobby. In other
    /// rooms or scenes it shows the origin window. With no current scene, only the revert runs.
    /// </summary>
    private void ProcExitMall()
    {
        MainGame.maingame.StartCoroutine(ProcBefroeHideWind());

        CSceneBehaviour current = CSceneBehaviour.Current;
        if (current != null)
        {
            WorldScene wScene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (wScene != null)
            {
                if (m_FromWhere == UIFlag.UI_World || m_FromWhere == UIFlag.UI_Activity)
                {
                    wScene.LeaveBuilding(UIID);
                }
                else if (m_FromWhere == UIFlag.UI_Lobby)
                {
                    SwitchInfo info = new SwitchInfo(UIID, m_FromWhere);
                    wScene.SwitchBuilding(info);
                }
            }
            else
            {
                RoomScene rScene = CSceneBehaviour.Current.gameObject.GetComponent<RoomScene>();
                if (rScene != null)
                {
                    // When the room has already been quit, the quit tips are read before
                    // DestroyRoom and passed on to BackToWorld.
                    if (RoomData.HasQuit)
                    {
                        BackToWorldData backToWorldData = new BackToWorldData();
                        backToWorldData.m_strTips = RoomData.QuitTips();
                        RoomData.DestroyRoom();

                        MainGame.maingame.StartCoroutine(
                            MainLogic.BackToWorld(UIFlag.UI_Lobby, backToWorldData));
                    }
                    else
                    {
                        if (m_FromWhere == UIFlag.UI_Room || m_FromWhere == UIFlag.UI_LiveRoom)
                        {
                            // Ends the InEquip state that OnShowWnd opened for rooms and live
                            // rooms.
                            MainLogic.SendMsg(new GameMsg_C2S_OutEquip() { m_nRoomType = (byte)RoomData.RoomType });
                        }

                        UIMgr.ShowUISync(m_FromWhere, null, UIID);
                    }
                }
                else
                {
                    UIMgr.ShowUISync(m_FromWhere, null, UIID);
                }
            }
        }
    }

    //筛选使用物品
    private void OnClick_UseFilter()
    {
        // The PlayMaker state machine toggles the filter submenu on this event. _HideSubMenu
        // closes it with the "in" event.
        m_FSMSubMenu.SendEvent("OnClick");
    }

    // 商城购物车入口
    private void OnClick_UICart()
    {
        _ShowUI_MallCart(MallCartData.Data, CartControl.CartType.Default);
    }

    //进入道具栏
    private void OnClick_ItemBag()
    {
        // A non-empty cart asks before leaving for the item bag, because leaving reverts the
        // try-on.
        if (MallCartData.Data.Count > 0)
        {
            TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Goods_ExitMall_RemindCart"),
                                                       SwitchUIToItemBag, null);
        }
        else
        {
            SwitchUIToItemBag();
        }
    }

    private void SwitchUIToItemBag()
    {
        MainGame.maingame.StartCoroutine(EnterItemBag());
    }

    /// <summary>
    /// Waits for the full revert before opening the item bag, and passes UI_Mall as the window to
    /// come back to.
    /// </summary>
    IEnumerator EnterItemBag()
    {
        LoadingControl.ShowLoading(true);

        IEnumerator itor = ProcBefroeHideWind();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = UIMgr.ShowUIAsync(UIFlag.UI_ItemBag, UIFlag.UI_Mall, UIID);
        while (itor.MoveNext())
        {
            yield return null;
        }

        LoadingControl.ShowLoading(false);
    }
    //搜索商品
    private void OnClick_SearchGoods()
    {
        m_UISearchGoods.gameObject.SetActive(true);
    }

    /// <summary>
    /// Text that is empty after trimming is ignored. Otherwise the untrimmed text is passed to the
    /// grid search.
    /// </summary>
    public void ProcSearchGoodsName(string strText)
    {
        if (string.IsNullOrEmpty(strText.Trim()))
        {
            return;
        }
        m_MallGoodsGrid.RefreshGoods_ByGoodsName(strText);
    }

    //商城交易
    private void OnClick_Charge()
    {
        // The grid is reset on every press. When recharge is closed, a tip is shown. When first
        // recharge is open and not yet used, the first-recharge window opens. Otherwise the
        // recharge request is sent.
        m_MallGoodsGrid.ResetGrid();
        if (SystemManager.SysMgr.m_RechargeOpen)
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

    /// <summary>
    /// The label's parent is treated as the whole button. It is hidden when the recharge switch is
    /// off. While first recharge is open and unused, it shows the first-recharge text with no coin
    /// icon; otherwise it shows the normal text with the coin icon.
    /// </summary>
    private void SetRechargeBtn()
    {
        //没有充值配置 则隐藏
        if (!SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Recharge))
        {
            this.m_RechargeBtnWord.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.m_RechargeBtnWord.transform.parent.gameObject.SetActive(true);

            if (SystemManager.SysMgr.m_FirstRechargeOpen && !NewPlayer.MainPlayer.RoleAttr.HasFirstReCharge)
            {
                m_RechargeBtnWord.text = SystemTips.GetTipsContent("Goods_FirstRecharge");
                m_RechageBtnCoin.SetActive(false);
            }
            else
            {
                m_RechargeBtnWord.text = SystemTips.GetTipsContent("Goods_Recharge");
                m_RechageBtnCoin.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Only the text is switched back to the normal recharge wording. The coin icon keeps its
    /// current state.
    /// </summary>
    private void OnGetFirstReChargeGift(GameMsgBase msg)
    {
        m_RechargeBtnWord.text = SystemTips.GetTipsContent("Goods_Recharge");
    }

    //还原
    private void OnClick_RevertImage()
    {
        MainGame.maingame.StartCoroutine(ProcWhileRestore());
    }

    /// <summary>
    /// Reverts the current model's try-on under the loading screen, then clears the clicked item
    /// and resets the grid and badge slots. TryOnHotCommend also runs this before dressing a
    /// preset.
    /// </summary>
    private IEnumerator ProcWhileRestore()
    {
        LoadingControl.ShowLoading(true);

        IEnumerator itor = Fitting.RevertCurrentPlayer();
        while (itor.MoveNext())
        {
            yield return null;
        }

        ClearData();

        m_MallGoodsGrid.RefreshList();
        _InitData_Badge();

        LoadingControl.ShowLoading(false);
    }

    /// <summary>
    /// Only a slot that holds a badge item starts an undress.
    /// </summary>
    private void OnClick_Badge(GameObject badgeObj)
    {
        MallBadgeGrid mallBadgeGrid = badgeObj.GetComponent<MallBadgeGrid>();
        if (null != mallBadgeGrid && mallBadgeGrid.BadgeItem != null)
        {
            MainGame.maingame.StartCoroutine(ProcUndress(mallBadgeGrid.BadgeItem));
        }
    }

    /// <summary>
    /// Toggles between the two genders and always starts from the current filter, not from the
    /// player's own gender.
    /// </summary>
    private void OnClick_ChangeRoles()
    {
        if (MallGenderFilter.GenderFilter == Sex_Type.Male)
        {
            ChangeRoleByGender(Sex_Type.Female);
        }
        else
        {
            ChangeRoleByGender(Sex_Type.Male);
        }
    }

    private void ChangeRoleByGender(Sex_Type sexType)
    {
        StartCoroutine(ChangeRoleModel(sexType));
    }

    /// <summary>
    /// Sets the gender filter first, so that the goods loaded at the end match it. The other-gender
    /// model is created only once and reused afterwards. The UI camera moves to the model being
    /// shown, and goods are reloaded with the filters reset.
    /// </summary>
    private IEnumerator ChangeRoleModel(Sex_Type sexType)
    {
        MallGenderFilter.GenderFilter = sexType;

        if (sexType != m_sexyTypeSelf && m_playerOtherSex == null)
        {
            LoadingControl.ShowLoading(true);

            // The preview model is the opposite of the player's gender and copies the player's
            // skin color.
            BriefAttr brief = new BriefAttr();
            if (m_sexyTypeSelf != Sex_Type.Male)
            {
                brief.m_strRoleName = "Boy";
                brief.m_bIsBoy = true;
            }
            else
            {
                brief.m_strRoleName = "Girl";
                brief.m_bIsBoy = false;
            }
            brief.m_nSkinColor = NewPlayer.MainPlayer.RoleAttr.SkinColor;
            m_playerOtherSex = NewPlayer.CreateOtherPlayer(brief);
            Vector3 pos = m_playerOtherSex.transform.position;
            // Moves the model to x = -10000 while keeping y and z. It is then seen only through
            // its UI camera, not in the main view.
            m_playerOtherSex.transform.position = new Vector3(-10000f, pos.y, pos.z);
            // Waits frame by frame until the body exists, because _SetShowPlayer below needs a
            // built model.
            while (!m_playerOtherSex.BodyCreated)
            {
                yield return null;
            }

            LoadingControl.ShowLoading(false);
        }

        // The icon sprite is chosen from the gender now shown.
        m_iconGender.spriteName = (sexType == Sex_Type.Male) ? "nv_2" : "nan_2";

        if (sexType == m_sexyTypeSelf)
        {
            if (null != m_playerOtherSex)
            {
                m_playerOtherSex.DestroyUIRoleCamera();
            }

            _SetShowPlayer(m_playerMain);
        }
        else
        {
            m_playerMain.DestroyUIRoleCamera();
            _SetShowPlayer(m_playerOtherSex);

            // For the other-gender model, each tried-on cloth's move animation is applied again
            // from the fitting map, so the motion matches the clothes.
            if(m_playerOtherSex.RoleStyle != null)
            {
                foreach (ItemCloth_Type tempClothType in m_MallFitting.CurrentFittingCloths.Keys)
                {
                    m_playerOtherSex.RoleStyle.ChangeMoveAnimation(m_MallFitting.CurrentFittingCloths[tempClothType],
                                                                   tempClothType);
                }
            }
            
        }

        ClearData();
        _LoadMallGoods();
    }

    // 试穿(试戴)商品
    public void DressGoodsUnit(MallGoodsItem goodsUnit)
    {
        // A null unit is logged. A click while another dress is running is ignored.
        if (null == goodsUnit)
        {
            UnityEngine.Debug.LogError("Unbelievable! The clicked goods unit is null.");
            return;
        }

        if (m_bProcDressing)
        {
            return;
        }
        MainGame.maingame.StartCoroutine(ProcDress(goodsUnit.ItemInfo));
    }

    private void OnDownPackageCallBk()
    {
        GlobalFunc.ShowDownloadPackage();
    }

    /// <summary>
    /// Routes one item to its try-on path by kind: cloth, badge or wedding ring. Other kinds only
    /// refresh the grid. The flag blocks re-entry until the path finishes.
    /// </summary>
    private IEnumerator ProcDress(CItemInfo itemInfo)
    {
        if (itemInfo == null)
        {
            yield break;
        }

        if (!m_bProcDressing)
        {
            m_bProcDressing = true;
            m_clickedGoods = itemInfo;

            if (itemInfo.IsCloth())
            {
                // 大包可以穿戴 || (大包不可穿戴 && 热更新部分可以穿戴)
                if (GlobalValue.s_PackageType == Package_Type.New && !m_clickedGoods.m_bIsNew)
                {
                    TipsBoxControl.ShowYesNoTipsBox(
                        SystemTips.GetTipsContent(
                            "UpdateResource_DownTips", 
                            new string[] { string.Empty, GlobalValue.PackageSize }),
                            OnDownPackageCallBk, null);
                }

                IEnumerator itor = ProcDress_Cloth(itemInfo);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
            else if (itemInfo.IsBadge())
            {
                IEnumerator itor = ProcDress_Badge(itemInfo);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
            else if(itemInfo.IsWeddingRing())
            {
                IEnumerator itor = ProcDress_WeddingRing(itemInfo);

                while (itor.MoveNext())
                {
                    yield return null;
                }
            }

            m_MallGoodsGrid.RefreshList();

            m_bProcDressing = false;
        }
    }

    private IEnumerator ProcDress_Cloth(CItemInfo itemInfo)
    {
        if (itemInfo != null)
        {
            IEnumerator itor = Fitting.TryOnCloth(itemInfo);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Places the badge in the slot index given by GetIdleBadgePos, then tries it on by its item
    /// type. The index is used as is, so it must lie inside m_arrMallBadgeGrid.
    /// </summary>
    private IEnumerator ProcDress_Badge(CItemInfo itemInfo)
    {
        if (itemInfo != null)
        {
            int badgePos = Fitting.GetIdleBadgePos();

            m_arrMallBadgeGrid[badgePos].BadgePos = badgePos;
            IEnumerator itorSetBadge = m_arrMallBadgeGrid[badgePos].SetBadgeItem(itemInfo);
            while (itorSetBadge.MoveNext())
            {
                yield return null;
            }

            // 戴上勋章
            IEnumerator itor = Fitting.TryOnBadge(itemInfo.m_nType);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }


    // 脱下试穿(试戴)的商品
    public void UndressGoodsUnit(MallGoodsItem goodsUnit)
    {
        if (null != goodsUnit)
        {
            MainGame.maingame.StartCoroutine(ProcUndress(goodsUnit.ItemInfo));
        }
    }

    /// <summary>
    /// Clears the clicked item even when itemInfo is null, and refreshes the grid only after the
    /// item has been undressed.
    /// </summary>
    private IEnumerator ProcUndress(CItemInfo itemInfo)
    {
        m_clickedGoods = null;

        if (itemInfo != null)
        {
            IEnumerator itor = ProcUndressWithoutRefresh(itemInfo);
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_MallGoodsGrid.RefreshList();
        }
    }

    /// <summary>
    /// Takes an item off without refreshing the grid, which lets ProcRefreshMallGoods undress
    /// several items before a single refresh.
    /// </summary>
    private IEnumerator ProcUndressWithoutRefresh(CItemInfo itemInfo)
    {
        if (itemInfo != null)
        {
            uint usItemType = itemInfo.m_nType;
            if (itemInfo.IsCloth())
            {
                IEnumerator itor = Fitting.TryOffCloth(itemInfo);
                while (itor.MoveNext())
                {
                    yield return null;
                }

                // After a cloth comes off the other-gender model, the wing's move animation is
                // applied again if a wing is still tried on.
                if (MallGenderFilter.GenderFilter != m_sexyTypeSelf
                    && m_playerOtherSex != null && m_playerOtherSex.RoleStyle != null
                    && m_MallFitting.CurrentFittingCloths.ContainsKey(ItemCloth_Type.ItemCloth_Type_Wing))
                {
                    uint tempItemID = m_MallFitting.CurrentFittingCloths[ItemCloth_Type.ItemCloth_Type_Wing];
                    m_playerOtherSex.RoleStyle.ChangeMoveAnimation(tempItemID,ItemCloth_Type.ItemCloth_Type_Wing);

                }

            }
            else if (itemInfo.IsBadge())
            {
                IEnumerator itor = ProcUndress_Badge(usItemType);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
            else if (itemInfo.IsWeddingRing())
            {
                // A wedding ring is cleared from slot 0 of the badge grid only. No fitting call is
                // made.
                int nBadgePos = 0;
                m_arrMallBadgeGrid[nBadgePos].InitBadgeGrid();
            }
        }
    }

    /// <summary>
    /// Clears slot 0 of the badge grid, then asks the fitting to take off the badge at position 0.
    /// </summary>
    private IEnumerator ProcUndress_Badge(uint usItemType)
    {
        int nBadgePos = 0;
        m_arrMallBadgeGrid[nBadgePos].InitBadgeGrid();

        IEnumerator itor = Fitting.TryOffBadge(nBadgePos);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }


    /// <summary>
    /// Adds the goods' type id to the cart only once. A repeat click leaves the cart unchanged. No
    /// message is sent here.
    /// </summary>
    public void BuyMallGoods(MallGoodsItem goodsUnit)
    {
        m_clickedGoods = null;

        if (null != goodsUnit)
        {
            uint typeID = goodsUnit.ItemInfo.m_nType;
            if (!MallCartData.ContainsKey(typeID))
            {
                MallCartData.Add(typeID);
            }
        }
    }

    /// <summary>
    /// Sends the wish request with the goods type and waits for MALL_DESIRERESULT, which
    /// OnDesireResult shows as a tip.
    /// </summary>
    public void DesireMallGoods(MallGoodsItem goodsUnit)
    {
        m_clickedGoods = null;

        if (null != goodsUnit)
        {
            GameMsg_C2S_MallDesire msg = new GameMsg_C2S_MallDesire();
            msg.nTypeID = goodsUnit.GoodsData.m_nType;
            MainLogic.SendMsg(msg);
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_MALL_DESIRERESULT);
        }
    }
    #endregion

    #region Process for Goods Type Filter
    /// <summary>
    /// Both pairs are written together in _RefreshMallGoods and reset by ClearFilterState. The
    /// "last" pair is what a new request is compared with.
    /// </summary>
    GoodsType[] mLastGoodsType;                     // 上一次过滤的物品类型
    GoodsType[] mCurGoodsType;                      // 当前过滤的物品类型

    GoodsCoinCategory mLastGoodsCoinType;           // 上一次过滤的虚拟币类型
    GoodsCoinCategory mCurGoodsCoinType;            // 当前过滤的虚拟币类型

    // 点击“全部”物品类型过滤按钮
    private void OnActivateAll()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_All"), "quanbu");

        // Keeps the coin type already chosen, so switching goods category does not reset the coin
        // filter.
        _RefreshMallGoods(GoodsCategory.All.GoodsTypes, mCurGoodsCoinType);
    }

    // 点击“礼包”物品类型过滤按钮
    private void OnActivateBadge()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Badge"), "huizhang");

        _RefreshMallGoods(new GoodsType[] { GoodsType.BADGE }, mCurGoodsCoinType);
    }

    // 点击“婚戒”物品类型过滤按钮
    private void OnActivateBadgeRing()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_BadgeRing"), "jiezhi");

        _RefreshMallGoods(new GoodsType[] { GoodsType.WEDDINGRING }, mCurGoodsCoinType);
    }

    // 点击“服装”物品类型过滤按钮
    private void OnActivateClothes()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Cloths"), "fuzhuang");

        _RefreshMallGoods(GoodsCategory.Cloths.GoodsTypes, mCurGoodsCoinType);
    }

    // 点击“上衣”物品类型过滤按钮
    private void OnActivateCoat()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Coat"), "shangyi");

        _RefreshMallGoods(new GoodsType[] { GoodsType.JACKET }, mCurGoodsCoinType);
    }

    // 点击“优惠券”物品类型过滤按钮
    private void OnActivateCoupon()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Coupon"), "shouquan_1");

        _RefreshMallGoods(new GoodsType[] { GoodsType.RECOMMEND }, mCurGoodsCoinType);
    }

    // 点击“发型”物品类型过滤按钮
    private void OnActivateHair()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Hair"), "faxing");

        _RefreshMallGoods(new GoodsType[] { GoodsType.HAIRSTYLE }, mCurGoodsCoinType);
    }

    // 点击“热卖”物品类型过滤按钮
    private void OnActivateHot()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Hot"), "remai");

        _RefreshMallGoods(new GoodsType[] { GoodsType.HOT }, mCurGoodsCoinType);
    }

    // 点击“珠宝”物品类型过滤按钮
    private void OnActivateJewel()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Decs"), "shipin");

        _RefreshMallGoods(GoodsCategory.Decs.GoodsTypes, mCurGoodsCoinType);
    }

    // 点击“新品”物品类型过滤按钮
    private void OnActivateNew()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_New"), "xinpin");

        _RefreshMallGoods(new GoodsType[] { GoodsType.NEW }, mCurGoodsCoinType);
    }

    // 点击“其它”物品类型过滤按钮
    private void OnActivateOther()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Other"), "qita");

        _RefreshMallGoods(new GoodsType[] { GoodsType.OTHER }, mCurGoodsCoinType);
    }

    // 点击“道具”物品类型过滤按钮
    private void OnActivateProp()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Props"), "daojv");

        _RefreshMallGoods(GoodsCategory.Props.GoodsTypes, mCurGoodsCoinType);
    }

    // 点击“折扣”物品类型过滤按钮
    private void OnActivateRebate()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Rebate"), "zhekou");

        _RefreshMallGoods(new GoodsType[] { GoodsType.REBATE }, mCurGoodsCoinType);
    }

    // 点击“鞋子”物品类型过滤按钮
    private void OnActivateShoes()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Shoes"), "xiezi");

        _RefreshMallGoods(new GoodsType[] { GoodsType.SHOES }, mCurGoodsCoinType);
    }

    // 点击“下衣”物品类型过滤按钮
    private void OnActivateTrouser()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Trouser"), "xiayi");

        _RefreshMallGoods(new GoodsType[] { GoodsType.TROUSERS }, mCurGoodsCoinType);
    }

    // 点击“翅膀”物品类型过滤按钮
    private void OnActivateWing()
    {
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Wing"), "chibang");

        _RefreshMallGoods(new GoodsType[] { GoodsType.HANDWING }, mCurGoodsCoinType);
    }

    // 点击“珍品”物品类型过滤按钮
    private void OnActivatePrecious()
    {
        // An empty sprite name hides the category icon and gives the button its alternate sprite
        // in _UpdateGoodsType.
        _UpdateGoodsType(SystemTips.GetTipsContent("Goods_Precious"), string.Empty);

        _RefreshMallGoods(GoodsCategory.Precious.GoodsTypes, mCurGoodsCoinType);
    }

    // 点击“全部”虚拟币类型过滤按钮
    private void OnActivateCoinAll()
    {
        // The coin buttons only record the choice. The grid is rebuilt when a goods-type button or
        // the menu background next calls _RefreshMallGoods.
        mCurGoodsCoinType = GoodsCoinCategory.ALL;
    }

    // 点击“M币”虚拟币类型过滤按钮
    private void OnActivateCoinMB()
    {
        mCurGoodsCoinType = GoodsCoinCategory.MB;
    }

    // 点击“金币”虚拟币类型过滤按钮
    private void OnActivateCoinGold()
    {
        mCurGoodsCoinType = GoodsCoinCategory.GlodCoin;
    }

    // 刷新物品(在不同过滤类型下)
    private void _RefreshMallGoods(GoodsType[] arrGoodsType, GoodsCoinCategory coinType)
    {
        // The submenu is closed even when no rebuild follows.
        _HideSubMenu();

        // Rebuilds only when the goods types or the coin type differ from the last request.
        // Clicking "hot" twice rebuilds once. A rebuild also sets sorting back to default.
        if (!EqualGoodsType(mLastGoodsType, arrGoodsType) || !mLastGoodsCoinType.Equals(coinType))
        {
            mLastGoodsType = arrGoodsType;
            mLastGoodsCoinType = coinType;

            mCurGoodsType = arrGoodsType;
            mCurGoodsCoinType = coinType;

            SortStateFitler.ResetDefault();
            _RefreshBtn_SortPrice();
            m_MallGoodsGrid.RefreshGoods_ByTypeArray(arrGoodsType, coinType);
        }
    }

    /// <summary>
    /// Order-insensitive comparison. Two nulls are equal, and one null is unequal to an array.
    /// Arrays of different length are unequal. Otherwise every element of oneType must appear in
    /// otherType; for example, [JACKET, SHOES] and [SHOES, JACKET] are equal. Only membership is
    /// checked, so [A, A] and [A, B] also compare equal.
    /// </summary>
    private bool EqualGoodsType(GoodsType[] oneType, GoodsType[] otherType)
    {
        if (null == oneType)
        {
            return (null == otherType);
        }
        if (null == otherType)
        {
            return false;
        }
        if (oneType.Length != otherType.Length)
        {
            return false;
        }

        List<GoodsType> listOtherType = new List<GoodsType>(otherType);
        for (int i = 0, length = oneType.Length; i < length; i++)
        {
            if (!listOtherType.Contains(oneType[i]))
            {
                return false;
            }
        }
        return true;
    }

    // 更新物品类型显示信息
    private void _UpdateGoodsType(string strText, string strSprite)
    {
        // Sets the category label. An empty sprite name hides the icon and switches the button and
        // its background to a second sprite.
        m_lblGoodsType.text = strText;

        bool bInvisible = false;
        if (strSprite.CompareTo(string.Empty) == 0)
        {
            bInvisible = true;
        }

        if (bInvisible)
        {
            m_spriteGoodsType.gameObject.SetActive(false);
        }
        else
        {
            m_spriteGoodsType.gameObject.SetActive(true);

            // The wedding-ring icon comes from a second atlas. All other icons use the first.
            if (strSprite == "jiezhi")
            {
                m_spriteGoodsType.atlas = CommonUI.AtlasTexture2;
            }
            else
            {
                m_spriteGoodsType.atlas = CommonUI.AtlasTexture1;
            }

            m_spriteGoodsType.spriteName = strSprite;
        }

        // The same sprite is used for all three button states and for the background, so the
        // button looks the same when hovered or pressed.
        string strSprite1 = "shangcheng_zicaidan";
        if (strSprite.CompareTo(string.Empty) == 0)
        {
            strSprite1 = "feimai";
        }
        m_btnGoodsType.hoverSprite = strSprite1;
        m_btnGoodsType.normalSprite = strSprite1;
        m_btnGoodsType.pressedSprite = strSprite1;

        m_spriteGoodsTypeBK.spriteName = strSprite1;
    }

    // 点击“收起菜单”事件
    private void OnClick_MenuBK()
    {
        // Reapplies the current filters, which also applies a pending coin choice. If nothing
        // changed, it only closes the submenu.
        _RefreshMallGoods(mCurGoodsType, mCurGoodsCoinType);
    }

    // 关闭商城子菜单
    private void _HideSubMenu()
    {
        // The "in" event is sent only while the menu is active, so a closed menu is not sent the
        // event again.
        if (m_goMenuUI.activeSelf)
        {
            m_FSMSubMenu.SendEvent("in");
        }
    }
    #endregion

    #region Process for Sort by Price
    /// <summary>
    /// Moves the sort state forward by one and resets it through ResetDefault at or past
    /// SortType_End. At SortType_Begin the grid is rebuilt from the current filters. Any other
    /// state only re-sorts the items already shown.
    /// </summary>
    private void OnClick_SortPrice()
    {
        ++SortStateFitler.SortState;
        if (SortStateFitler.SortState >= SortType.SortType_End)
        {
            SortStateFitler.ResetDefault();
        }
        _RefreshBtn_SortPrice();

        if (SortStateFitler.SortState == SortType.SortType_Begin)
        {
            m_MallGoodsGrid.RefreshGoods_ByTypeArray(mCurGoodsType, mCurGoodsCoinType);
        }
        else
        {
            m_MallGoodsGrid.RefreshGoods_BySortState();
        }
    }

    /// <summary>
    /// Maps the sort state to the sort icon and an optional arrow. Only the two price states set an
    /// arrow; every other state hides it and shows the default sort sprite.
    /// </summary>
    private void _RefreshBtn_SortPrice()
    {
        string strSprite0 = "paixu_moren";
        string strSprite1 = string.Empty;
        switch (SortStateFitler.SortState)
        {
            case SortType.SortType_Price_UP:
                {
                    strSprite0 = "paixu_jiage";
                    strSprite1 = "paixu_up";
                    break;
                }
            case SortType.SortType_Price_Down:
                {
                    strSprite0 = "paixu_jiage";
                    strSprite1 = "paixu_down";
                    break;
                }
            case SortType.SortType_Begin:
            default:
                {
                    strSprite0 = "paixu_moren";
                    break;
                }
        }

        if (strSprite0 == string.Empty)
        {
            m_spriteSortType.gameObject.SetActive(false);
        }
        else
        {
            m_spriteSortType.gameObject.SetActive(true);
            m_spriteSortType.spriteName = strSprite0;
        }

        if (strSprite1 == string.Empty)
        {
            m_arrowSortPrice.gameObject.SetActive(false);
        }
        else
        {
            m_arrowSortPrice.gameObject.SetActive(true);
            m_arrowSortPrice.spriteName = strSprite1;
        }
    }
    #endregion


    #region Proess for Hot Commend
    /// <summary>
    /// Gets the preset outfit from the fitting and dresses it on MainGame.maingame.
    /// </summary>
    private void OnClick_HotCommend()
    {
        CHotCommend hotCommend = Fitting.GetHotCommendData();
        MainGame.maingame.StartCoroutine(TryOnHotCommend(hotCommend));
    }

    /// <summary>
    /// Acts only with a preset and a valid fitting. It first restores the model, then dresses each
    /// preset item in list order. Ids with no mall entry are skipped, and ProcDress drops an item
    /// if another dress is still running.
    /// </summary>
    private IEnumerator TryOnHotCommend(CHotCommend hotCommend)
    {
        if (hotCommend != null && Fitting.IsValid())
        {
            LoadingControl.ShowLoading(true);
            IEnumerator itorRevert = ProcWhileRestore();
            while (itorRevert.MoveNext())
            {
                yield return null;
            }

            List<uint> listGoods = hotCommend.ListGoods;
            int goodsCount = listGoods.Count;
            for (int i = 0; i < goodsCount; ++i)
            {
                MallGood mallGood = MallGoodsData.GetMallGoods(listGoods[i]);
                if (mallGood != null)
                {
                    IEnumerator itor = ProcDress(mallGood.m_ItemInfo);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
            LoadingControl.ShowLoading(false);
        }
    }
    #endregion

    #region Photo Ctrl
    /// <summary>
    /// Collects the non-zero cloth ids of the current try-on, only when the main player's RoleItem
    /// is present. It joins them with m_SplitFlag; for example, 101, 202 and 303 become
    /// "101|202|303". The string is stored in ShareData.ExData and the share photo panel is shown.
    /// </summary>
    private void OnStartPhotoCapture()
    {
        if (m_SharePhotoCtrl != null)
        {
            PlayerItem mItem = NewPlayer.MainPlayer.RoleItem;
            List<uint> partIdxList = new List<uint>();
            if (mItem != null)
            {
                foreach (ItemCloth_Type tempClothType in m_MallFitting.CurrentFittingCloths.Keys)
                {
                    if (m_MallFitting.CurrentFittingCloths[tempClothType] != 0)
                    {
                        partIdxList.Add(m_MallFitting.CurrentFittingCloths[tempClothType]);
                    }
                }
            }
            System.Text.StringBuilder resourcePath = new System.Text.StringBuilder();
            for (int i = 0; i < partIdxList.Count; i++)
            {
                resourcePath.Append(partIdxList[i]);
                if ((i + 1) != partIdxList.Count)
                {
                    resourcePath.Append(m_SplitFlag);
                }
            }
            ShareData.ExData = resourcePath.ToString();

            m_SharePhotoCtrl.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the share photo panel that OnStartPhotoCapture showed.
    /// </summary>
    private void OnEndPhotoCapture()
    {
        if (m_SharePhotoCtrl != null)
        {
            m_SharePhotoCtrl.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The server reports that first sharing is now possible, so the capture is attached again to
    /// pick up the new share state.
    /// </summary>
    private void OnCanSocialShareFirst(GameMsgBase msg)
    {
        InitPhotoCaptureControl();
    }
    #endregion

    /// <summary>
    /// Shows the server's reply as a tip looked up by the key in strReturn.
    /// </summary>
    private void OnDesireResult(GameMsgBase msg)
    {
        if (msg == null)
        {
            return;
        }

        GameMsg_S2C_MallDesireResult desireResult = (GameMsg_S2C_MallDesireResult)msg;
        if (desireResult != null)
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(desireResult.strReturn), null);
        }
    }

    #region Process commend by gender
    /// <summary>
    /// Uses the same idle-slot lookup as badges. It only fills the badge grid slot, with no fitting
    /// try-on call.
    /// </summary>
    IEnumerator ProcDress_WeddingRing(CItemInfo itemInfo)
    {
        if (itemInfo != null)
        {
            int badgePos = Fitting.GetIdleBadgePos();
            m_arrMallBadgeGrid[badgePos].BadgePos = badgePos;

            IEnumerator itorSetBadge = m_arrMallBadgeGrid[badgePos].SetWeddingRingItem(itemInfo);
            while (itorSetBadge.MoveNext())
            {
                yield return null;
            }
        }
    }
    #endregion

    #region Process Goods Change

    /// <summary>
    /// Goods arrive in several packets. Only the packet whose index equals the total triggers a
    /// refresh. With the cart window open the refresh runs at once; otherwise it runs after the
    /// player confirms the tip.
    /// </summary>
    public void OnMallGoodsChanged(GameMsgBase msg)
    {
        GameMsg_S2C_AllMallGoodsInfo mgaMallGoods = (GameMsg_S2C_AllMallGoodsInfo)msg;
        if (mgaMallGoods.m_CurrentIndex == mgaMallGoods.m_Total)//最后一个包
        {
            if (UIMgr.IsUIShowing(UIFlag.UI_MallCart))
            {
                ProcRefreshMallGoods();
            }
            else
            {
                TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Goods_HotUpdate_Mall"),
                                             ProcRefreshMallGoods);
            }

        }
    }

    /// <summary>
    /// Brings the cart, the try-on and the grid in line with new goods data. Ids are collected
    /// first and changed afterwards, because changing the cart dictionary while enumerating it
    /// would throw.
    /// </summary>
    public void ProcRefreshMallGoods()
    {
        // 刷新购物车
        MallGood mallGood = null;
        List<uint> listRemove = new List<uint>();
        List<uint> listReAdd = new List<uint>();
        foreach (KeyValuePair<uint, MallGood> kvp in MallCartData.Data)
        {
            // A cart id no longer sold is removed. An id for which IsGoodsChanged returns false is
            // removed and added again. Other entries stay as they are.
            mallGood = MallGoodsData.GetMallGoods(kvp.Key);
            if (mallGood == null)
            {
                listRemove.Add(kvp.Key);
                continue;
            }
            else if (!mallGood.IsGoodsChanged(kvp.Value))
            {
                listReAdd.Add(kvp.Key);
                continue;
            }
        }

        for (int i = 0, length = listRemove.Count; i < length; ++i)
        {
            MallCartData.Remove(listRemove[i]);
        }

        for (int i = 0, length = listReAdd.Count; i < length; i++)
        {
            uint uiIndex = listReAdd[i];

            MallCartData.Remove(uiIndex);
            MallCartData.Add(uiIndex);
        }

        // 刷新已试戴部分
        List<uint> listCurFittingState = Fitting.GetCurFittingList();
        if (null != listCurFittingState)
        {
            // Walks the try-on list backwards. Any item no longer sold is taken off by a started
            // coroutine, which this method does not wait for.
            for (int i = listCurFittingState.Count - 1; i > -1; --i)
            {
                mallGood = MallGoodsData.GetMallGoods(listCurFittingState[i]);
                if (mallGood == null)
                {
                    MainGame.maingame.StartCoroutine(ProcUndressWithoutRefresh(ItemDataMgr.GetByID(listCurFittingState[i])));
                    continue;
                }
            }
        }

        // 刷新商城
        m_clickedGoods = null;
        _RefreshBtn_SortPrice();
        m_MallGoodsGrid.RefreshGoods_ByTypeArray(mCurGoodsType, mCurGoodsCoinType);
    }
    #endregion

    #region Private
    private void ShowNewGuideTips()
    {
        if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall)
        {
            TipsBoxControl.ShowOKTipsBox(NewGuideData.m_GuideTips, null);
        }
    }
    #endregion

    /// <summary>
    /// In blocking guide mode, a 120 by 140 screen rectangle around the item is passed with the
    /// arrow. For example, a screen point at (400, 300) gives corners (340, 370) and (460, 230).
    /// </summary>
    public void ShowNewGuideArrow(Transform transItem, Transform trans, GuideArrowDir dir)
    {
        if (NewGuideData.m_GuideBlocking)
        {
            Vector3 tltmp = m_MainCamera.WorldToScreenPoint(transItem.position);
            Vector3 vec1 = new Vector3(tltmp.x - 60, tltmp.y + 70, tltmp.z);
            Vector3 vec2 = new Vector3(tltmp.x + 60, tltmp.y - 70, tltmp.z);

            GuideArrowControl.AttachGuideArrow(trans, dir, vec1, vec2);
        }
        else
        {
            GuideArrowControl.AttachGuideArrow(trans, dir);
        }
    }

    /// <summary>
    /// The close arrow is shown only in the mall guide step, while the quest is pending, and after
    /// ShowNewGuideArrow_Close has set m_bGuideCloseMall. Blocking mode also passes the screen
    /// rectangle of the close button.
    /// </summary>
    private void ShowNewGuideArrow()
    {
        if (NewGuideData.m_GuideQuestState == (int)GuideQuestInfo.JuduePending
            && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall
            && m_bGuideCloseMall)
        {
            if (NewGuideData.m_GuideBlocking)
            {
                Vector3 TLtmp = m_MainCamera.WorldToScreenPoint(m_NewGuideCloseTL.position);
                Vector3 BRtmp = m_MainCamera.WorldToScreenPoint(m_NewGuideCloseBR.position);

                GuideArrowControl.AttachGuideArrow(m_NewGuideCloseDock, GuideArrowDir.L2R,
                                                   TLtmp, BRtmp);

            }
            else
            {
                GuideArrowControl.AttachGuideArrow(m_NewGuideCloseDock, GuideArrowDir.L2R);
            }
        }
    }

    /// <summary>
    /// Arms the close arrow only in guide mode, during the mall step while the quest is pending.
    /// ShowNewGuideArrow reads the flag.
    /// </summary>
    private void ShowNewGuideArrow_Close()
    {
        if (NewGuideData.m_GuideQuestState == (int)GuideQuestInfo.JuduePending
            && m_bInGuide
            && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall)
        {
            m_bGuideCloseMall = true;
        }
    }

    /// <summary>
    /// Limits the cart arrow to one attachment. OnBuyResult sets it back to false after a
    /// successful purchase.
    /// </summary>
    private bool m_bShowCartGuide = false;
    /// <summary>
    /// Set in OnShowWnd for the mall guide step. It enables the cart and close arrows and the
    /// confirm-free exit.
    /// </summary>
    private bool m_bInGuide = false;
    private bool m_bGuideCloseMall = false;

    /// <summary>
    /// Attaches the cart arrow once per arming, in guide mode during the mall step. Blocking mode
    /// also passes the cart button's screen rectangle.
    /// </summary>
    private void ShowNewGuideArrow_Cart()
    {
        if (m_bInGuide && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall)
        {
            if (!m_bShowCartGuide)
            {
                if (NewGuideData.m_GuideBlocking)
                {
                    Vector3 TLtmp = m_MainCamera.WorldToScreenPoint(m_NewGuideCartTL.position);
                    Vector3 BRtmp = m_MainCamera.WorldToScreenPoint(m_NewGuideCartBR.position);

                    GuideArrowControl.AttachGuideArrow(m_NewGuideCartDock, GuideArrowDir.L2R,
                                                       TLtmp, BRtmp);

                }
                else
                {
                    GuideArrowControl.AttachGuideArrow(m_NewGuideCartDock, GuideArrowDir.L2R);
                }
                m_bShowCartGuide = true;
            }
        }
    }

    /// <summary>
    /// Detaches the guide arrow only in guide mode during the mall step. Outside it, arrows owned
    /// by other windows are left alone.
    /// </summary>
    private void HideNewGuideArrow()
    {
        if (m_bInGuide && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall)
        {
            GuideArrowControl.DettachGuideArrow();
        }
    }

    /// <summary>
    /// Defaults to "already asked", so a request is sent only when the main player exists, the
    /// guide is at the mall step, and RoleAttr reports no earlier request.
    /// </summary>
    private void RequestExperienceCard()
    {
        bool bHasAsked = true;

        if (NewPlayer.MainPlayer != null
            && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall)
        {
            bHasAsked = NewPlayer.MainPlayer.RoleAttr.HasAskedExperienceCard();
        }

        if (!bHasAsked)
        {
            GameMsg_C2S_ReceiveGuideExperienceCard msg = new GameMsg_C2S_ReceiveGuideExperienceCard();
            MainLogic.SendMsg(msg);
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_ReceiveGuideExperienceCard);
        }
    }

    /// <summary>
    /// A result of 0 shows the guide tips. Any other result arms the close arrow and then shows it.
    /// </summary>
    private void OnReceiveGuideExperienceCard(GameMsgBase msg)
    {
        GameMsg_S2C_ReceiveGuideExperienceCard recvMsg = msg as GameMsg_S2C_ReceiveGuideExperienceCard;

        if (recvMsg.m_Res == 0)
        {
            ShowNewGuideTips();
        }
        else
        {
            ShowNewGuideArrow_Close();
            ShowNewGuideArrow();
        }
    }
}
