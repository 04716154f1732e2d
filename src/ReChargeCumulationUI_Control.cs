/*
 * Drives the cumulative recharge reward window. It pages through the reward tiers in
 * ReChargeCumulationData, shows a progress bar of the main player's PtTotal against RequireMCoin,
 * and lets the player claim the current tier, go to recharging, or preview clothing rewards on a
 * copied player model. Showing the window starts InitWndItor and requests the claimant broadcast,
 * whose reply fills the scrolling name list; a successful claim reply advances the page. Paging,
 * claiming and the try-on preview share m_nShowIndex. The preview model lives in m_ModelPlayer,
 * which HidePlayerModel clears so that a running CreateModelPlayer stops at its next frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.Charge;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Charge;
using PrideLor.Client.Network.SystemSetting;
using UnityEngine;

/// <summary>
/// OnShowWnd and OnHideWnd override the base window hooks, while Start registers the network
/// handlers once for this component.
/// </summary>
public class ReChargeCumulationUI_Control : UIWnd
{
    #region ----成员变量书写----
    /// <summary>
    /// 数量为1的名字的颜色
    /// </summary>                 
    private const int NAME_COLOR_1 = 3; 
     /// <summary>
     /// 数量为2的名字的颜色
     /// </summary>
    private const int NAME_COLOR_2 = 6;  
     /// <summary>
     /// 数量为3的名字的颜色
     /// </summary>  
    private const int NAME_COLOR_3 = 10; 
     /// <summary>
     /// 创建玩家的名字
     /// </summary>
    private const string MODEL_PLAYER_NAME = "UI_ReChargeCumulationModel";
    /// <summary>
    /// 试衣界面 确保在关闭界面时 会关闭试衣界面
    /// </summary>              
    [SerializeField]
    private GameObject   m_TryUI;
    /// <summary>
    /// 模型摄像机 左上角位置
    /// </summary>        
    [SerializeField]
    private Transform m_DockTL;
    /// <summary>
    /// 模型摄像机 右下角位置
    /// </summary> 
    [SerializeField]
    private Transform m_DockBR;
    /// <summary>
    /// UI摄像机缺省挂载
    /// </summary>  
    [SerializeField]
    private Camera m_DockCamera;
    /// <summary>
    /// 玩家交互控制
    /// </summary>  
    [SerializeField]
    private PlayerScrutinizeControl m_PlayerScrutinizeCtrl;
    /// <summary>
    /// 领取按钮的特效 
    /// </summary>  
    [SerializeField]
    private GameObject m_AwardEffect;
    /// <summary>
    /// 加载等待转圈画面
    /// </summary> 
    [SerializeField]
    private GameObject m_Loading;
    /// <summary>
    /// 信息列表
    /// </summary> 
    [SerializeField]
    private ReChargeCumulationUI_InfoList m_InfoList;
    /// <summary>
    /// 名字列表
    /// </summary> 
    [SerializeField]
    private ReChargeCumulationUI_NameList m_RollTextList;
    /// <summary>
    /// 上一个按钮
    /// </summary> 
    [SerializeField]
    private UIImageButton m_BtnPrev;
     /// <summary>
     /// 下一个按钮
     /// </summary>    
    [SerializeField]
    private UIImageButton m_BtnNext;  
     /// <summary>
     /// 领取按钮
     /// </summary>                                     
    [SerializeField]
    private UIImageButton m_BtnAward;   
     /// <summary>
     /// 试衣按钮
     /// </summary>                
    [SerializeField]
    private UIImageButton m_BtnTry;      
    /// <summary>
    /// 领取按钮显示文本
    /// </summary> 
    [SerializeField]
    private UILabel m_LblAward;   
    /// <summary>
    /// 提示文本1
    /// </summary>                    
    [SerializeField]
    private UILabel m_LblTips1; 
    /// <summary>
    /// 提示文本2
    /// </summary>                        
    [SerializeField]
    private UILabel m_LblTips2; 
    /// <summary>
    /// 提示文本中间
    /// </summary>                 
    [SerializeField]
    private UILabel m_LblTipsCenter;
    /// <summary>
    /// 进度条文本
    /// </summary> 
    [SerializeField]
    private UILabel m_ProgressLbl;
    /// <summary>
    /// 进度条背景
    /// </summary> 
    [SerializeField]
    private UISprite m_ProgressBg;
    /// <summary>
    /// 进度条填充条 
    /// </summary> 
    [SerializeField]
    private UISprite m_ProgressFg;
    /// <summary>
    /// 显示的下标
    /// </summary> 
    private uint m_nShowIndex;
    /// <summary>
    /// 最后的下标
    /// </summary> 
    private uint  m_nLastIndex;
    /// <summary>
    /// 展示的玩家  
    /// </summary> 
    private NewPlayer m_ModelPlayer;
    #endregion
    #region ----重写方法和监听处理
    /// <summary>
    /// 处理界面显示时的逻辑
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        // The coroutine is started by name so that OnHideWnd can stop the same coroutine with
        // StopCoroutine("InitWndItor") if the window closes mid-load.
        StartCoroutine("InitWndItor");
        // Asks the server for the claimant broadcast; the reply reaches OnGetNameInfo, which
        // rebuilds the scrolling name list from ReChargeCumulationData.UserIDList.
        GameMsg_C2S_GetLongActingRechargeBroadcast msg = new GameMsg_C2S_GetLongActingRechargeBroadcast();
        MainLogic.SendMsg(msg);
        // Only the broadcast reply type is waited on here; the claim reply types are waited on in
        // OnClickAward.
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_GetLongActingRechargeBroadcast });
    }
    /// <summary>
    /// 处理界面隐藏时的逻辑
    /// </summary>
    public override void OnHideWnd()
    {
        // The loading coroutine is stopped first so it cannot set m_bReadyShow or refresh widgets
        // after the window is hidden.
        StopCoroutine("InitWndItor");
        // The teardown runs on MainGame.maingame rather than on this component, so it is not tied
        // to this window's own coroutines; HideTry hides the try-on UI and destroys any preview
        // model.
        MainGame.maingame.StartCoroutine(HideTry());
        // Clears the rolling names; they are rebuilt when the next broadcast reply arrives after
        // the window is shown again.
        m_RollTextList.DestroyAllItem();
        base.OnHideWnd();
    }
   /// <summary>
   /// 开启监听
   /// </summary>
    private void Start()
    {
        // The handlers are registered here and not in OnShowWnd, so they are added once per
        // component instance rather than on every show.
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_GetLongActingRechargeBroadcast,OnGetNameInfo);
        // On success the page moves forward and refreshes; on failure (next line) only the server
        // error ID is logged.
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_GetLongActingRechargeSucess,OnRewardSuc);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_GetLongActingRechargeFail,OnRewardFail);
    }
    #region ----监听回调
    /// <summary>
    /// 监听所有领取玩家的名字的广播
    /// </summary>
    /// <param name="msg"></param>
    private void OnGetNameInfo(GameMsgBase msg)
    {
        // The message body is not read; the names come from ReChargeCumulationData.UserIDList.
        InitNameList();
    }
    #endregion
    /// <summary>
    /// 延迟加载界面
    /// </summary>
    /// <returns></returns>
    private IEnumerator InitWndItor()
    {
        // Drives the nested iterator by hand, waiting one frame per step, so any preview model
        // left from a previous show is destroyed before the page is built.
        IEnumerator itor = HideTry();
        while (itor.MoveNext())
        {
            yield return null;
        }

        // Index of the last reward tier; with 5 entries in RewardParams this is 4.
        m_nLastIndex = (uint)ReChargeCumulationData.RewardParams.Count - 1;
        // Opens on the tier the player can claim, clamped to the last tier: with a last index of
        // 4, CurLevel 2 shows page 2 and CurLevel 7 shows page 4.
        if (ReChargeCumulationData.CurLevel < m_nLastIndex)
        {
            m_nShowIndex = ReChargeCumulationData.CurLevel;
        }else
        {
            m_nShowIndex = m_nLastIndex;
        }

        // The bar depends only on PtTotal and RequireMCoin, not on the page, so it is drawn once
        // here and again after a successful claim.
        RefreshProgressBar();
        itor = RefreshInfoArea();
        while (itor.MoveNext())
        {
            yield return null;
        }
        // This is set only after the reward grid has finished filling.
        m_bReadyShow = true;
    }
    /// <summary>
    /// 生成名字列表
    /// </summary>
    private void InitNameList()
    {
        List<string> nameList = new List<string>();
        string      name   = string.Empty;
        uint        index  = 0;
        List<ReChargeUserParam> idList = ReChargeCumulationData.UserIDList;
        if (idList != null)
        {
            ReChargeUserParam usrInfo = null;
            for (int i = 0; i < idList.Count; i++ )
            {
                usrInfo = ReChargeCumulationData.UserIDList[i];
                if (usrInfo != null)
                {
                    name   = usrInfo.m_RoleName;
                    index = usrInfo.m_RewardIndex;
                    // The tier index picks one of four tip templates: 0–3 uses list 1, 4–6 list 2,
                    // 7–10 list 3, and anything above 10 list 4. For example, m_RewardIndex 5 uses
                    // ReChargeCumulation_RewardNameList2.
                    if (index <= 3)
                    {
                        // The name goes in slot 1 of the argument array and slot 0 is passed as an
                        // empty string, the same argument pattern this class uses for its
                        // formatted tips.
                        nameList.Add(SystemTips.GetTipsContent("ReChargeCumulation_RewardNameList1",new string[]{string.Empty, name}));
                    }else if(index <=6)
                    {
                        nameList.Add(SystemTips.GetTipsContent("ReChargeCumulation_RewardNameList2", new string[] { string.Empty, name }));   
                    }else if(index <= 10)
                     {
                         nameList.Add(SystemTips.GetTipsContent("ReChargeCumulation_RewardNameList3", new string[] { string.Empty, name }));  
                     }else
                     {
                         nameList.Add(SystemTips.GetTipsContent("ReChargeCumulation_RewardNameList4", new string[] { string.Empty, name }));  
                     }
                }else
                {
                    // A null entry is logged and skipped, so the list holds one line per non-null
                    // entry.
                    Debug.LogError("ReChargeCumulation, InitNameList, ReChargeUserParam in UserIDList can not be null, please index:" + i);
                }
            }
        }else
        {
            Debug.LogError("ReChargeCumulation, InitNameList, UserIDList can not be null, please check ReChargeCumulationData");
        }
        // InitList and StartRoll are still called when UserIDList is null, with an empty list.
        m_RollTextList.InitList(nameList);
        m_RollTextList.StartRoll();
    }
    /// <summary>
    /// 刷新信息栏
    /// </summary>
    /// <returns></returns>
    private IEnumerator RefreshInfoArea()
    {
        // The loading spinner stays on while the reward items are built and is turned off at the
        // end.
        m_Loading.SetActive(true);
        // Prev is hidden on page 0, and Next is hidden on the last page.
        bool isShowPrevBtn = (m_nShowIndex != 0);
        m_BtnPrev.gameObject.SetActive(isShowPrevBtn);
        bool isShowNextBtn = (m_nShowIndex < m_nLastIndex);
        m_BtnNext.gameObject.SetActive(isShowNextBtn);
        // The claim button appears only on the current claimable tier, and the label replaces it
        // on later tiers. Neither shows on tiers already claimed.
        bool isShowAwardBtn = (m_nShowIndex == ReChargeCumulationData.CurLevel);
        m_BtnAward.gameObject.SetActive(isShowAwardBtn);
        bool isShowAwardLbl = (m_nShowIndex > ReChargeCumulationData.CurLevel);
        m_LblAward.gameObject.SetActive(isShowAwardLbl);
        // The effect on the claim button needs both the current tier and enough recharged coin.
        bool hasMCoin       = (GetMainPlayerCurMCoin() >= ReChargeCumulationData.RequireMCoin);
        m_AwardEffect.SetActive(hasMCoin && isShowAwardBtn);
        if (m_LblTips1 != null && m_LblTips2 != null && m_LblTipsCenter != null)
        {
            // Pages below CurLevel are already claimed, so they show only the centre tip.
            if (m_nShowIndex < ReChargeCumulationData.CurLevel)
            {
                m_LblTips1.gameObject.SetActive(false);
                m_LblTips2.gameObject.SetActive(false);
                m_LblTipsCenter.gameObject.SetActive(true);
            }else
            {
                string tips1Str = string.Empty;
                string tips2Str = string.Empty;
                if (m_nShowIndex > ReChargeCumulationData.CurLevel)
                {
                    tips1Str = SystemTips.GetTipsContent("ReChargeCumulation_NextLvlTips1");
                    tips2Str = SystemTips.GetTipsContent("ReChargeCumulation_NextLvlTips2");
                }else if (m_nShowIndex == ReChargeCumulationData.CurLevel)
                {
                    // The remaining amount is computed only when RequireMCoin exceeds the player's
                    // total, which keeps the uint subtraction from wrapping. With RequireMCoin 500
                    // and a total of 200 the tip shows 300; with a total of 600 it shows 0.
                    uint curRequire = 0;
                    uint require    = ReChargeCumulationData.RequireMCoin;
                    if (ReChargeCumulationData.RequireMCoin > GetMainPlayerCurMCoin())
                    {
                        curRequire = ReChargeCumulationData.RequireMCoin - GetMainPlayerCurMCoin();
                    }
                    tips1Str = SystemTips.GetTipsContent("ReChargeCumulation_CurLvlTips1",new string[]{string.Empty, curRequire.ToString()});
                    tips2Str = SystemTips.GetTipsContent("ReChargeCumulation_CurLvlTips2", new string[] { string.Empty, require.ToString() });
                }
                m_LblTips1.text = tips1Str;
                m_LblTips2.text = tips2Str;
                m_LblTips1.gameObject.SetActive(true);
                m_LblTips2.gameObject.SetActive(true);
                m_LblTipsCenter.gameObject.SetActive(false);
            }
        }else
        {
            Debug.LogError("ReChargeCumulation, RefreshInfoArea, TipsLabels miss, please check InInspector");
        }
        List<ReChargeRewardParam> rewardParams = ReChargeCumulationData.RewardParams;
        // m_nShowIndex is checked against the list length before it is cast to int and used as an
        // index.
        if (m_nShowIndex < rewardParams.Count)
        {
            ReChargeRewardParam param  = rewardParams[(int)m_nShowIndex];
            if (param != null)
            {
                if (m_InfoList != null)
                {
                    // Fills the reward grid with the tier's items plus its money and bound coin,
                    // waiting one frame per inner step.
                    IEnumerator itor = m_InfoList.InitItemList(param.m_RewardList,(int)param.m_nMoney,(int)param.m_nBindMoney);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }else
                {
                    Debug.LogError("ReChargeCumulation, RefreshInfoArea, m_InfoList miss, please check InInspector");
                }
            }else
            {
                Debug.LogError("ReChargeCumulation, RefreshInfoArea, ReChargeRewardParam in RewardParams can not be null, please check index:" + m_nShowIndex);
            }
        }else
        {
            Debug.LogError("ReChargeCumulation, RefreshInfoArea, Index of ReChargeRewardParam out of range, please check index:" + m_nShowIndex);
        }
        // Reached after the error branches too, so a bad index or a missing list still clears the
        // spinner.
        m_Loading.SetActive(false);
    }
    /// <summary>
    /// 刷新进度条
    /// </summary>
    private void RefreshProgressBar()
    {
        // If any of the three progress widgets is unassigned, nothing is drawn and the problem is
        // only logged.
        if (m_ProgressLbl != null && m_ProgressBg != null && m_ProgressFg != null)
        {
            uint    curMCoin = GetMainPlayerCurMCoin();
            uint    maxMCoin = ReChargeCumulationData.RequireMCoin;
            m_ProgressLbl.text = SystemTips.GetTipsContent("ReChargeCumulation_CountEnough", 
                                                           new string[] { string.Empty, curMCoin.ToString(), maxMCoin.ToString() });
            Vector3 fgScale = m_ProgressFg.transform.localScale;
            float   fgWidth = 0f;
            // The width scales with progress in float: a background x scale of 400 with 300 of
            // 1000 coins gives 400 * 300 / 1000 = 120.
            if (curMCoin < maxMCoin)
            {
                fgWidth = m_ProgressBg.transform.localScale.x * curMCoin / maxMCoin;
            }else
            {
                // At or above the requirement the bar is full. This branch also covers a
                // RequireMCoin of 0, so the division above never sees a zero divisor.
                fgWidth = m_ProgressBg.transform.localScale.x;
            }
            // A zero width (nothing recharged) hides the fill sprite instead of setting a zero x
            // scale.
            if (fgWidth > 0)
            {
                m_ProgressFg.transform.localScale = new Vector3(fgWidth, fgScale.y, fgScale.z);
                m_ProgressFg.gameObject.SetActive(true);
            }else
            {
                m_ProgressFg.gameObject.SetActive(false);
            }

        }else
        {
            Debug.LogError("ReChargeCumulation, RefreshProgressBar, ProgressBar miss, please check InInspector");
        }
    }
    /// <summary>
    /// 创建模特
    /// </summary>
    /// <param name="rewardList">物品列表</param>
    /// <returns></returns>
    private IEnumerator CreateModelPlayer(List<RewardItemElem> rewardList)
    {
        if (NewPlayer.MainPlayer != null)
        {
            // The preview is a separate NewPlayer returned by CopyLogicDress from MainPlayer. It
            // is stored in m_ModelPlayer at once so that HidePlayerModel can find and cancel it.
            NewPlayer player = NewPlayer.CopyLogicDress(NewPlayer.MainPlayer, true);
            m_ModelPlayer = player;
            m_ModelPlayer.gameObject.name    = MODEL_PLAYER_NAME;
            m_ModelPlayer.transform.position = new Vector3(0,-20,0);
            IEnumerator itor = m_ModelPlayer.CreatePhysics(false, PhysicsType.Player);
            while (itor.MoveNext())
            {
                yield return null;
                // After every frame the coroutine checks that m_ModelPlayer still refers to this
                // model. HidePlayerModel nulls the field and a newer ShowTry replaces it, so
                // either one ends this build.
                if (m_ModelPlayer != player) yield break;
            }
            m_ModelPlayer.CurrentStyle = PlayerStyleType.World;
            if (rewardList != null)
            {
                RewardItemElem elem = null;
                CItemInfo      itemInfo = null;
                for (int i = 0; i < rewardList.Count; i++)
                {
                    elem = rewardList[i];
                    if (elem != null)
                    {
                        itemInfo = ItemDataMgr.GetByID(elem.m_nItemID);
                        if (itemInfo != null)
                        {
                            // A clothing item loads its body part from m_strIcon plus ".clh" and
                            // then its cloth effect. The badge check below is separate, so both
                            // are tested for each item.
                            if (itemInfo.IsCloth())
                            {
                                itor = m_ModelPlayer.LoadBodyPartAsync(itemInfo.m_nType, (ItemCloth_Type)itemInfo.GetClothPos(), 
                                                                   itemInfo.m_strIcon + ".clh", itemInfo.ExcludeItems, true);
                                while (itor.MoveNext())
                                {
                                    yield return null;
                                    if (m_ModelPlayer != player) yield break;
                                }
                                itor = m_ModelPlayer.LoadClothEffect(itemInfo.m_nClothEffect, (ItemCloth_Type)itemInfo.GetClothPos(),itemInfo.m_ClothColor);
                                while (itor.MoveNext())
                                {
                                    yield return null;
                                    if (m_ModelPlayer != player) yield break;
                                }
                            }
                            if (itemInfo.IsBadge())
                            {
                                // A badge loads one effect part per entry of m_aGeneMap, using
                                // each GeneInfo's ID and its two parameters.
                                if (itemInfo.m_aGeneMap.Count > 0)
                                {
                                    foreach (DictionaryEntry de in itemInfo.m_aGeneMap)
                                    {
                                        GeneInfo geneInfo = (GeneInfo)( de.Value);
                                        itor = m_ModelPlayer.LoadEffectPartAsync(geneInfo.m_nGeneID, geneInfo.m_nParam1, geneInfo.m_nParam2, true);
                                        while (itor.MoveNext())
                                        {
                                            yield return null;
                                            if (m_ModelPlayer != player) yield break;
                                        }
                                    }
                                }
                            }
                            
                        }else
                        {
                            Debug.LogError("ReChargeCumulation, CreateModelPlayer, Can't find CItemInfo by ID:" + elem.m_nItemID);
                        }
                    }else
                    {
                        Debug.LogError("ReChargeCumulation, CreateModelPlayer, RewardItemElem in rewardList can not be null, please chech index:" + i);
                    }
                }
            }else
            {
                Debug.LogError("ReChargeCumulation, CreateModelPlayer, rewardList can not be null, please check parameters");
            }
            // The camera is created only after every part has loaded, framed between the TL and BR
            // dock transforms.
            m_ModelPlayer.CreateUIRoleCamera(m_DockTL.position,m_DockBR.position, m_DockCamera, new CameraLevel(CameraLevel.UICross));
            if (m_PlayerScrutinizeCtrl != null)
            {
                // Hands the model to the scrutinize control, which handles the player's
                // interaction with the preview.
                m_PlayerScrutinizeCtrl.TargetPlayer = m_ModelPlayer;
            }else
            {
                 Debug.LogError("ReChargeCumulation, CreateModelPlayer, m_PlayerScrutinizeCtrl miss, please check InInspector");
            }
        }else
        {
            Debug.LogError("ReChargeCumulation, CreateModelPlayer, MainPlayer can not be null, please check");
        }
    }
    /// <summary>
    /// 请求充值
    /// </summary>
    private void OnRequestRecharge()
    {
        //充值部分
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Recharge))
        {
            // After calling MainLogic.RequestRecharge this window is closed; when the recharge
            // function is switched off, an OK box explains this instead.
            MainLogic.RequestRecharge();
            UIMgr.HideUI(UIID);
        }else
        {
            string content = SystemTips.GetTipsContent("Recharge_RechargeNotOpen");
            TipsBoxControl.ShowOKTipsBox(content, null);
        }
    }
    /// <summary>
    /// 监听领取成功
    /// </summary>
    /// <param name="msg"></param>
    private void OnRewardSuc(GameMsgBase msg)
    {
         // A successful claim moves to the next tier page unless the last one is already showing.
         if (m_nShowIndex < m_nLastIndex)
         {
             m_nShowIndex ++;
         }
         RefreshProgressBar();
         // The page is rebuilt from whatever ReChargeCumulationData holds at this point.
         StartCoroutine(RefreshInfoArea());
         TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("ReChargeCumulation_AwardSuc"), null);
    }
    /// <summary>
    /// 监听领取失败
    /// </summary>
    /// <param name="msg"></param>
    private void OnRewardFail(GameMsgBase msg)
    {
        // The direct cast relies on this handler being registered only for
        // MSG_S2C_GetLongActingRechargeFail.
        GameMsg_S2C_GetLongActingRechargeFail errMsg = (GameMsg_S2C_GetLongActingRechargeFail)msg;
        Debug.LogWarning("ReChargeCumulation, Reward Fail, please check with server on ERROR ID:" + errMsg.m_ErrorID);
    }
    #endregion
    #region ----按钮监听方法书写
    /// <summary>
    /// 领取按钮监听
    /// </summary>
    private void OnClickAward()
    {
        // Below the requirement, a yes/no box offers to recharge with OnRequestRecharge as its yes
        // callback, and nothing is sent to the server.
        if (GetMainPlayerCurMCoin() < ReChargeCumulationData.RequireMCoin)
        {
            string hintContent = SystemTips.GetTipsContent("ReChargeCumulation_AwardTips");
            string btnContent  = SystemTips.GetTipsContent("Goods_Recharge");
          
            TipsBoxControl.ShowYesNoTipsBox(hintContent, btnContent, OnRequestRecharge, null);
        }else
        {
            List<ReChargeRewardParam> rewardParams = ReChargeCumulationData.RewardParams;
            if (m_nShowIndex < rewardParams.Count)
            {
                GameMsg_C2S_GetLongActingRechargeReward msg = new GameMsg_C2S_GetLongActingRechargeReward();
                ReChargeRewardParam param  = rewardParams[(int)m_nShowIndex];
                if (param != null)
                {
                    // The server gets the tier's own m_nRewardIndex, not the page position.
                    msg.m_nRewardIndex = param.m_nRewardIndex;
                }
                MainLogic.SendMsg(msg);
                // Waits for either reply type; OnRewardSuc or OnRewardFail then handles the
                // result.
                MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_GetLongActingRechargeFail, 
                                                                GameMsgType.MSG_S2C_GetLongActingRechargeSucess});
            }else
            {
                Debug.LogError("ReChargeCumulation, Click Award, Index of RewardParams out of range, please check index:" + m_nShowIndex + ",count"+rewardParams.Count);
            }
        }
    }
    /// <summary>
    /// 前按钮监听回调
    /// </summary>
    private void OnClickPrev()
    {
        // These bounds checks mirror the button visibility set in RefreshInfoArea.
        if (m_nShowIndex > 0)
        {
            m_nShowIndex--;
            StartCoroutine(RefreshInfoArea());
        }
    }
    /// <summary>
    /// 下按钮监听回调
    /// </summary>
    private void OnClickNext()
    {
        if (m_nShowIndex < m_nLastIndex)
        {
            m_nShowIndex++;
            StartCoroutine(RefreshInfoArea());
        }
    }
    /// <summary>
    /// 试衣按钮监听回调
    /// </summary>
    private void OnClickTry()
    {
        // Past tiers are already claimed, so only a tip is shown and no model is built.
        if (m_nShowIndex < ReChargeCumulationData.CurLevel)
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("ReChargeCumulation_HaveReward"), null);
        }else
        {
            if (m_BtnTry != null)
            {
                // The try button is hidden while the preview is open and is restored in
                // OnCloseTry.
                m_BtnTry.gameObject.SetActive(false);
            }else
            {
                Debug.LogError("ReChargeCumulation, Click Try, m_BtnTry miss, please check Inspector");
            }
            ShowTry();
        }
    }
    /// <summary>
    /// 关闭界面回调
    /// </summary>
    private void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }
    /// <summary>
    /// 关闭试衣界面
    /// </summary>
    private void OnCloseTry()
    {
        if (m_BtnTry != null)
        {
            m_BtnTry.gameObject.SetActive(true);
        }else
        {
            Debug.LogError("ReChargeCumulation, Close Try, Miss m_BtnTry, please check Inspector");
        }
        // The teardown runs on MainGame.maingame as in OnHideWnd, the same runner that ShowTry
        // uses to build the model.
        MainGame.maingame.StartCoroutine(HideTry());
    }
    /// <summary>
    /// 隐藏玩家模特
    /// </summary>
    /// <returns></returns>
    private IEnumerator HidePlayerModel()
    {
        if (m_ModelPlayer != null)
        {
            // The field is cleared before destruction, so a CreateModelPlayer still running for
            // this model sees the mismatch and stops.
            NewPlayer player = m_ModelPlayer;
            m_ModelPlayer = null;
            // The UI role camera is destroyed before the player itself.
            player.DestroyUIRoleCamera();
            IEnumerator itor = player.DestroyPlayer();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }
    /// <summary>
    /// 显示试衣界面
    /// </summary>
    private void ShowTry()
    {
        // m_InfoList is only checked here; the reward data comes from ReChargeCumulationData.
        if (m_InfoList != null)
        {
            List<ReChargeRewardParam> rewardData = ReChargeCumulationData.RewardParams;
            if (m_nShowIndex < rewardData.Count)
            {
                ReChargeRewardParam param = rewardData[(int)m_nShowIndex];
                if (param != null)
                {
                    List<RewardItemElem> rewards = param.m_RewardList;
                    if (rewards != null)
                    {
                        // Runs on MainGame.maingame, so StopCoroutine in OnHideWnd does not stop
                        // the build; HideTry cancels it through m_ModelPlayer instead.
                        MainGame.maingame.StartCoroutine(CreateModelPlayer(rewards));
                        if (m_TryUI != null)
                        {
                            // The try-on UI is shown at once while the model loads over the
                            // following frames.
                            m_TryUI.SetActive(true);
                        }else
                        {
                            Debug.LogError("ReChargeCumulation, Show Try, m_TryUI miss, please check Inspector");
                        }
                    }else
                    {
                        Debug.LogError("ReChargeCumulation, Show Try, rewards in param can not be null, please check");
                    }
                }else
                {
                    Debug.LogError("ReChargeCumulation, Show Try, paramList in rewards can not be null, please check index:" + m_nShowIndex);
                }
            }else
            {
                Debug.LogError("ReChargeCumulation, Show Try, Index of Rewards of ReChargeData out of range, please check index:" + m_nShowIndex + ", count" + rewardData.Count);
            }
        }else
        {
            Debug.LogError("ReChargeCumulation, Show Try, m_InfoList miss, please check Inspector");
        }
        
    }
    #endregion
    #region ----为了方便逻辑增加的方法
    /// <summary>
    /// 获取玩家当前充值的米币数
    /// </summary>
    /// <returns></returns>
    private uint GetMainPlayerCurMCoin()
    {
        // Returns PtTotal from the main player's RoleAttr, or 0 when either is missing. Callers
        // then treat the requirement as unmet unless RequireMCoin is 0.
        uint mCoin = 0;
        if (NewPlayer.MainPlayer != null)
        {
            if (NewPlayer.MainPlayer.RoleAttr != null)
            {
                mCoin = NewPlayer.MainPlayer.RoleAttr.PtTotal;
            }else
            {
                Debug.LogError("ReChargeCumulationUI_Control,GetMainPlayerCurMCoin,RoleAttr of MainPlayer miss, please check");
            }
        }else
        {
            Debug.LogError("ReChargeCumulationUI_Control,GetMainPlayerCurMCoin,MainPlayer miss, please check");
        }
        return mCoin;
    }
    /// <summary>
    /// 隐藏试衣界面画面
    /// </summary>
    /// <returns></returns>
    private IEnumerator HideTry()
    {
        // Hides the try-on UI first and then waits for the model teardown. It is used before
        // building a page, when the window is hidden and when the try-on closes.
        m_TryUI.SetActive(false);
        IEnumerator itor = HidePlayerModel();
        while (itor.MoveNext())
        {
            yield return null;
        }
    }
    #endregion
}
