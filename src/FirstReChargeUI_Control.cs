/*
 * Runs the first recharge reward window, which lists the reward items and builds a dressed copy of
 * the main player showing the rewarded clothes and badges. If the reward rules are not loaded yet,
 * showing the window requests them, and InitData runs when the reply arrives; otherwise InitData
 * runs at once. The model is built in a coroutine on MainGame.maingame that checks
 * m_bNeedDestroyModel and the current model between loads. Hiding or reopening the window mid-load
 * therefore stops the stale build before it attaches a camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Charge;
using PrideLor.Client.Logic.Charge;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;


public class FirstReChargeUI_Control : UIWnd
{
    #region Fileds
    // 礼包物品列表
    [SerializeField]
    private FirstReChargeUI_ItemList m_ItemList = null;

    /// <summary>
    /// Corner anchors used with m_DockCamera to place the model's UI camera once the model is
    /// dressed.
    /// </summary>
    [SerializeField]
    private Transform m_DockTL;
    [SerializeField]
    private Transform m_DockBR;
    [SerializeField]
    private Camera m_DockCamera;
	[SerializeField]
	private PlayerScrutinizeControl m_PlayerScrutinizeCtrl;

    //充值到账方式
    [SerializeField]
    private GameObject m_coinObject;
    //充值现金类型显示
    [SerializeField]
    private GameObject m_GlodCoinObject;
    //充值绑定魔币类型显示
    [SerializeField]
    private GameObject m_BindMBObject;

    // 礼包显示的模型
    private NewPlayer mModelPlayer;
    
    /// <summary>
    /// Set when the window hides, so that a model still loading stops; it is cleared on each show.
    /// </summary>
    private bool m_bNeedDestroyModel;
    #endregion

    #region  Base Functions
    /// <summary>
    /// 显示该窗口
    /// </summary>
    /// <param name="wndData">传入参数</param>
    public override void OnShowWnd(WndData wndData)
    {
        // Cleared before InitData can start a new model build, so the last hide does not cancel
        // the new build.
        m_bNeedDestroyModel = false;

        if (!ChargeData.InitFirstRewardRuleFlag)
        {
            GameMsg_C2S_GetFirstPaymentRewards msg = new GameMsg_C2S_GetFirstPaymentRewards();
            MainLogic.SendMsg(msg);
            // Waits for the reply, which OnGetFirstRechargeRewards answers by calling InitData.
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetFirstPaymentRewardsRes);
        }
        else
        {
            InitData();
        }
        
        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
        // Marks any build in progress as cancelled before destroying the model and its camera; the
        // destroy coroutine runs on MainGame.maingame, not on this component.
        if (mModelPlayer != null)
        {
            m_bNeedDestroyModel = true;
            mModelPlayer.DestroyUIRoleCamera();
            MainGame.maingame.StartCoroutine(mModelPlayer.DestroyPlayer());
        }
    }
    #endregion


    #region net msg

    void Start()
    {
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFirstPaymentRewardsRes, OnGetFirstRechargeRewards);
    }

    void OnGetFirstRechargeRewards(GameMsgBase msg)
    {
        InitData();
    }

    #endregion

   
    #region Ctrl functions
    void InitData()
    {
        //充值方式处理
        m_coinObject.SetActive(ChargeData.McoinRewardFlag || ChargeData.MoneyRewardFlag);
        // The bind coin display wins when both flags are set; with neither set, the parent object
        // is hidden and the two children are left as they were.
        if (ChargeData.McoinRewardFlag)
        {
            m_BindMBObject.SetActive(true);
            m_GlodCoinObject.SetActive(false);
        }
        else if (ChargeData.MoneyRewardFlag)
        {
            m_GlodCoinObject.SetActive(true);
            m_BindMBObject.SetActive(false);
        }

        StartCoroutine(InitRewardItemList(ChargeData.FirstChargeRewardsList));
        // Started on MainGame.maingame, so disabling this component does not stop it; only its own
        // flag and model checks end it early.
        MainGame.maingame.StartCoroutine( CreateModelPlayer(ChargeData.FirstChargeRewardsList));
       
    }


    IEnumerator InitRewardItemList(List<RewardItemElem> rewardList)
    {
        IEnumerator itor = m_ItemList.InitRewardItemList(rewardList);
        while (itor.MoveNext()) { yield return null; }
    }

    IEnumerator CreateModelPlayer(List<RewardItemElem> rewardList)
    {
        
        // Copies the main player's dress into a new player and records it as the current model,
        // which lets older builds see that they are stale.
        NewPlayer model = NewPlayer.CopyLogicDress(NewPlayer.MainPlayer,false);
        mModelPlayer = model;

        model.gameObject.name = "UI_FirstReChargeModel";
        model.transform.position = new Vector3(0f, -10f, 0f);

        IEnumerator itor = model.CreatePhysics(false,PhysicsType.Player);
        while(itor.MoveNext()){ yield return null; }
        
        // Stops when the window was hidden, or shown again with a newer model, while loading.
        if (m_bNeedDestroyModel || mModelPlayer != model) yield break;
        model.CurrentStyle = PlayerStyleType.World;

        int length = rewardList.Count;
        for (int i = 0; i < length; ++i)
        {
            if (m_bNeedDestroyModel || mModelPlayer != model) yield break;
            // Unknown item ids are skipped; a cloth item loads its body part and then its effect,
            // and a badge loads one effect part per gene entry.
            CItemInfo itemInfo = ItemDataMgr.GetByID(rewardList[i].m_nItemID);
            if (itemInfo != null)
            {
                if (itemInfo.IsCloth())
                {
                    itor = model.LoadBodyPartAsync(itemInfo.m_nType, (PrideLor.Client.Common.ItemCloth_Type)itemInfo.GetClothPos(),
                        itemInfo.m_strIcon + ".clh", itemInfo.ExcludeItems,false);

                    while (itor.MoveNext()) { yield return null; }
                    itor = model.LoadClothEffect(itemInfo.m_nClothEffect, (PrideLor.Client.Common.ItemCloth_Type)itemInfo.GetClothPos(), 
                        itemInfo.m_ClothColor);
                    while (itor.MoveNext()) { yield return null; }
                }
                if (itemInfo.IsBadge() && itemInfo.m_aGeneMap.Count > 0)
                {
                    foreach (DictionaryEntry de in itemInfo.m_aGeneMap)
                    {
                        GeneInfo geneInfo = (GeneInfo)de.Value;

                        itor = model.LoadEffectPartAsync(geneInfo.m_nGeneID, geneInfo.m_nParam1, geneInfo.m_nParam2, false);
                        while (itor.MoveNext()) { yield return null; }
                    }
                }
            }
        }

        // Skipped when the window was hidden, or shown again with a newer model, while the parts were loading.
        if (!m_bNeedDestroyModel && mModelPlayer == model)
        {
            model.CreateUIRoleCamera(m_DockTL.position, m_DockBR.position, m_DockCamera,
                new CameraLevel(CameraLevel.UICross), GameLayer.Player_UI_Secnod);
            m_PlayerScrutinizeCtrl.TargetPlayer = model;
        }
    }
    #endregion


    #region click event

    /// <summary>
    /// Requests a recharge, then closes this window.
    /// </summary>
    void OnClickRechargeBtn()
    {
        MainLogic.RequestRecharge();
        UIMgr.HideUI(UIID);
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }

    void OnClickDetail()
    {
		// Opens the recharge window with the reward rule list as its data.
		UIMgr.ShowUISync(UIFlag.UI_ReCharge, ChargeData.FirstChargeRewardRuleList);
    }
    #endregion
}
