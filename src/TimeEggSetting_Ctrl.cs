/*
 * Runs the window where a player writes a message and can attach a purchasable gift before
 * committing a time egg, talking to the server through amusement action messages. OnShowWnd takes
 * an EggParam and resets the window. Gift-list, leave, commit and quit replies all arrive in
 * OnDoActionSuc, which opens the gift picker, tracks who has committed or closes the window. The
 * confirm path runs through OnClickConfirmBtn, CheckEnoughEgg, PayOff and CommitMsg, and tip boxes
 * step in when items, text or points are short. m_OtherReady and m_OwnReady hold each side's
 * commit state, and the price totals from Calculate feed the point check and the payment prompt.
 */
using UnityEngine;
using System.Collections.Generic;

using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.TimeEgg;
using PrideLor.Client.Network.SystemSetting;

public class TimeEggSetting_Ctrl : UIWnd
{
    [SerializeField]
    private TimeEggSettingGift_Ctrl m_GiftCtrl;

    [SerializeField]
    private TimeEggSetting_CartUnit m_CartUnit;

    [SerializeField]
    private UIInput m_InputMsg;

    [SerializeField]
    private UILabel m_LabelSure;

    [SerializeField]
    private UILabel m_LableOtherStatus;

    [SerializeField]
    private UILabel m_LabelWordCount;

    [SerializeField]
    private UIImageButton m_BtnSure;

    [SerializeField]
    private BoxCollider[] m_GiftBtns;
    
    /// <summary>
    /// Replaced by the window data in OnShowWnd. m_nRoleID is the partner, compared against
    /// committers and leavers. m_bIsInviter selects the inviter-only checks and the extra CreateEgg
    /// message.
    /// </summary>
    private EggParam m_EggParam = new EggParam();

    /// <summary>
    /// Goods ID of the chosen gift. _InitWnd resets it to 0, OnChooseGiftEnd sets it, and it is
    /// handed to m_GiftCtrl.Show when the picker opens.
    /// </summary>
    private uint m_CurGift = 0;

    //设置状态
    private bool m_OtherReady = false;
    private bool m_OwnReady = false;
    private CartUnit.GoodsPrice totalOriginPrice;//原始价格
    /// <summary>
    /// Its PriceM is what EnoughPayGift compares with the player's Pt, and what the payment prompt
    /// shows.
    /// </summary>
    private CartUnit.GoodsPrice totalActualPrice;//实际价格

	// Use this for initialization
	void Start () 
    {
        // Replies to every amusement action arrive on CMD_DO_ACTION_SUC, and OnDoActionSuc tells
        // them apart by action type. Other players quitting arrive on a separate command.
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_DO_ACTION_SUC, OnDoActionSuc);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_PLAYER_QUIT_AMUSEMENT, OnPlayerQuitAmusement);
	}

    public override void OnShowWnd(WndData wndData)
    {
        // ExData must hold an EggParam, because _InitWnd reads it before the base class shows the
        // window.
        m_EggParam = (EggParam)wndData.ExData;

        _InitWnd();

        base.OnShowWnd(wndData);
    }

    void Update()
    {
        // The counter is refreshed every frame while the input has focus, so typing updates it
        // without an input event.
        if (m_InputMsg.selected && m_InputMsg.text != null)
        {
            CalculateInputCount();
        }
    }

    private void _InitWnd()
    {
        m_CurGift = 0;
        string sureStr = "TimeEgg_Sure";
        if (m_EggParam.m_bIsInviter)
        {
            sureStr = "TimeEgg_CreateEgg";
        }

        m_LabelSure.text = SystemTips.GetTipsContent(sureStr);

        m_OtherReady = false;
        m_OwnReady = false;

        SetOtherPlayerStatus(m_OtherReady);
        SetOwnStatus(m_OwnReady);
        m_GiftCtrl.gameObject.SetActive(false);
        m_InputMsg.text = string.Empty;
        CalculateInputCount();
        m_BtnSure.isEnabled = true;

        // Applies the reset gift ID 0 to the cart unit. The cart then shows what MallGoodsData
        // returns for 0, not the previous window's gift.
        OnChooseGiftEnd(m_CurGift);
    }

    private void CalculateInputCount()
    {
        // Shows half of the input's curCharCount, rounded down by integer division, against 150.
        // For example, a count of 7 displays "3/150".
        m_LabelWordCount.text = ((int)(m_InputMsg.curCharCount / 2)) + "/150";
    }

    //点击选择按介绍
    private void OnClickChooseGift()
    {
        AmusementActionParam_GetTimeEggGiftList giftList = new AmusementActionParam_GetTimeEggGiftList();
        // The gift list is not handled here. The success reply for GetTimeEggGiftList makes
        // OnDoActionSuc call InitGift, which opens the picker.
        MainLogic.SendMsg(new GameMsg_C2S_DoAmusementAction() { m_ActionType = giftList.ActionType, m_Param = giftList});
    }

    //点击关闭按钮
    private void OnClickCloseBtn()
    {
        AmusementActionParam_StopUseItem stopUseItem = new AmusementActionParam_StopUseItem();
        // The server is told to stop using the item before the window hides.
        MainLogic.SendMsg(new GameMsg_C2S_DoAmusementAction() { m_ActionType = stopUseItem.ActionType, m_Param = stopUseItem });
        UIMgr.HideUI(UIID);
    }

    /// <summary>
    /// Called back from the gift picker with the chosen goods ID, and from _InitWnd with 0. The
    /// cart unit is rebuilt from the matching MallGood.
    /// </summary>
    public void OnChooseGiftEnd(uint goodsId)
    {
        m_CurGift = goodsId;
        MallGood mallGood = MallGoodsData.GetMallGoods(m_CurGift);
        m_CartUnit.OnInit(mallGood);
    }

    private void OnDoActionSuc(GameMsgBase msg)
    {
        GameMsg_S2C_DoAmusementActionSuc da = (GameMsg_S2C_DoAmusementActionSuc)msg;

        if (da.m_ActionType == (byte)AmusementActionType.GetTimeEggGiftList)
        {
            InitGift();
        }
        else if (da.m_ActionType == (byte)AmusementActionType.LeaveDevice)
        {
            AmusementActionParam_StopUseItem GetAmusementGiftList = (AmusementActionParam_StopUseItem)da.m_Param;
            LeavePlayer(GetAmusementGiftList.m_RoleID);
        }
        else if (da.m_ActionType == (byte)AmusementActionType.CommitTimeEggInfo)
        {
            AmusementActionParam_CommitTimeEggInfo actionParam = (AmusementActionParam_CommitTimeEggInfo)da.m_Param;
            // A commit from the partner only marks them ready. A commit from this player also
            // disables the confirm button, so it can't be sent twice. Commits from any other role
            // ID change nothing.
            if (actionParam.m_nRoleID == m_EggParam.m_nRoleID)
            {
                SetOtherPlayerStatus(true);
            }
            else if (actionParam.m_nRoleID == NewPlayer.MainPlayer.RoleAttr.RoleID)
            {
                m_BtnSure.isEnabled = false;
                SetOwnStatus(true); 
            }
        }
        else if (da.m_ActionType == (byte)AmusementActionType.QuitTimeEggDevice)
        {
            OnQuitBk();
        }
    }

    //其他玩家退出
    private void OnPlayerQuitAmusement(GameMsgBase msg)
    {
        GameMsg_S2C_QuitAmusementPlayer da = (GameMsg_S2C_QuitAmusementPlayer)msg;
        LeavePlayer(da.m_QuitPlayerId);
    }

    private void LeavePlayer(uint roleId)
    {
        // This player's own departure is ignored here, and so is any role other than the partner.
        // When the partner leaves, a tip appears whose OK closes the window; its wording depends
        // on whether this player is the inviter.
        if (roleId != AmusementData.m_MeInfo.m_RoleId)
        {
            if (m_EggParam.m_nRoleID == roleId)
            {
                if (m_EggParam.m_bIsInviter)
                {
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("TimeEgg_QuitEggDevice"), OnQuitBk);
                }
                else
                {
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("TimeEgg_HostHasQuitEggDevice"), OnQuitBk);
                }
            }
        }
    }

    private void OnQuitBk()
    {
        UIMgr.HideUI(UIID);
    }

    //设置对方玩家状态
    private void SetOtherPlayerStatus(bool isReady)
    {
        // Stored so OnClickConfirmBtn can refuse an inviter's confirm until the partner has
        // committed.
        m_OtherReady = isReady;

        string labelText = "TimeEgg_CommitEgging";
        if (isReady)
        {
            labelText = "TimeEgg_CommitEggOk";
        }

        m_LableOtherStatus.text = SystemTips.GetTipsContent(labelText);

        m_LableOtherStatus.gameObject.SetActive(true);
        // With a partner role ID of 0, the status label is hidden even though its text was set.
        if (m_EggParam.m_nRoleID == 0)
        {
            m_LableOtherStatus.gameObject.SetActive(false);
        }
    }

    private void InitGift()
    {
        // Opens the picker with the current choice and the partner's sex from EggParam.
        if(m_GiftCtrl!=null)
        {
            m_GiftCtrl.Show(m_CurGift, m_EggParam.m_CoupleSex);
        }
    }


    /// <summary>
    /// Rebuilds both totals from zero on each call, adding only the single cart unit. The first
    /// total takes OriginGoodsPrice when the good is on rebate and the actual price otherwise, so
    /// without a rebate both totals are equal. Nothing is added when m_CartUnit is null.
    /// </summary>
    public void Calculate()
    {
        totalOriginPrice = new CartUnit.GoodsPrice();
        totalActualPrice = new CartUnit.GoodsPrice();
        if (m_CartUnit != null)
        {
            if (m_CartUnit.OriginGoodsPrice.IsRebate)
            {
                totalOriginPrice = totalOriginPrice + m_CartUnit.OriginGoodsPrice;
            }
            else
            {
                totalOriginPrice = totalOriginPrice + m_CartUnit.ActualGoodsPrice;
            }
            totalActualPrice = totalActualPrice + m_CartUnit.ActualGoodsPrice;
        }
    }

    //确认按钮
    private void OnClickConfirmBtn()
    {
        // The checks run in order: an inviter must wait for the partner's commit, an inviter must
        // hold the egg items, and then anyone must have typed a message. The first check that
        // fails shows a tip and stops.
        if (m_EggParam.m_bIsInviter && (!m_OtherReady))
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("TimeEgg_CoupleNoReady"), null);
            return;
        }

        bool EnoughEgg = true;
        if (m_EggParam.m_bIsInviter)
        {
            EnoughEgg = CheckEnoughEgg();
        }
        if (EnoughEgg)
        {
            if (m_InputMsg.text.Length <= 0)
            {
                TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("TimeEgg_NoInputMsg"), null);
                return;
            }
            PayOff();
        }
    }

    private void PayOff()
    {
        // With no gift in the cart, the message is committed at once. With a gift and enough
        // points, a yes/no box shows the price and the partner's name, and yes commits. With too
        // few points, the recharge prompt appears instead.
        if(m_CartUnit.MallGoods == null)
        {
            CommitMsg();
        }
        else
        {
            if(EnoughPayGift())
            {
                string[] content = { string.Empty, totalActualPrice.PriceM.ToString(), m_EggParam.m_CoupleName };
                TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("TimeEgg_PayGift", content),
                    CommitMsg, null);
            }
            else
            {
                QueryWhetherNeedCharge();
            }
        }
    }

    private bool CheckEnoughEgg()
    {
        List<RewardItemElem> costList = TimeEggData.GetCostList();
        // Stops at the first cost item the player holds too few of. Its ID is passed along with
        // the buy button, so OnGotoMallCart can open the cart for it. If ItemDataMgr has no info
        // for the item, the name in the tip stays empty.
        for (int i = 0; i < costList.Count; i++)
        {
            RewardItemElem elem = costList[i];
            uint itemCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(elem.m_nItemID);
            if (itemCount < elem.m_nCount)
            {
                string itemName = string.Empty;
                CItemInfo info = ItemDataMgr.GetByID(elem.m_nItemID);
                if (info != null)
                {
                    itemName = info.m_strName;
                }
                string content = SystemTips.GetTipsContent("TimeEgg_NoEnoughEgg", 
                                                            new string[] {string.Empty,
                                                                          itemName});
                TipsBoxControl.ShowYesNoTipsBox(content, SystemTips.GetTipsContent("All_Buy"),
                                                OnGotoMallCart, elem.m_nItemID);
                return false;
            }
        }
        return true;
    }

    private void OnGotoMallCart(object idObj)
    {
        // The unboxing cast only succeeds if the object holds a uint.
        uint itemId = (uint)idObj;
        CartControl.CartType cartType = CartControl.CartType.EGG;
        List<uint> goodList = new List<uint>();
        goodList.Add(itemId);
        CartControl.CallMallCart(cartType,goodList);
    }

    private bool EnoughPayGift()
    {
        uint havePt = NewPlayer.MainPlayer.RoleAttr.Pt;
        uint needPt = totalActualPrice.PriceM;
        bool enough = false;
        // Equal amounts count as enough. For example, 250 Pt against a price of 250 passes, but
        // 249 does not.
        if (havePt >= needPt)
        {
            enough = true;
        }
        return enough;
    }

    private void QueryWhetherNeedCharge()
    {
        string content = SystemTips.GetTipsContent("Goods_AskForCharge");
        string btnName = SystemTips.GetTipsContent("All_Recharge");
        TipsBoxControl.ShowYesNoTipsBox(content,
                                        btnName,
                                        AskForCharge, null);
    }

    private void AskForCharge()
    {
        // Recharge is requested only when the recharge function switch is on; otherwise a tip is
        // shown instead.
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Recharge))
        {
            MainLogic.RequestRecharge();
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Recharge_RechargeNotOpen"), null);
        }
    }

    private void CommitMsg()
    {
        PeddleGood curGood = null;
        // With no gift, the commit goes out with an empty goods list.
        if (m_CartUnit.MallGoods != null)
        {
            curGood = MallUtil.TransGoodToPeddle(m_CartUnit.MallGoods);
        }

        AmusementActionParam_CommitTimeEggInfo commitMsg = new AmusementActionParam_CommitTimeEggInfo();
        commitMsg.m_strWords = m_InputMsg.text;
        if(curGood!=null)
        {
            commitMsg.m_PeddleGoodList.Add(curGood);
        }
        GameMsg_C2S_DoAmusementAction amusementMsg = new GameMsg_C2S_DoAmusementAction();
        amusementMsg.m_Param = commitMsg;
        amusementMsg.m_ActionType = commitMsg.ActionType;
        MainLogic.SendMsg(amusementMsg);

        // On the same click, the inviter sends CreateEgg right after its own commit, in that
        // order.
        if (m_EggParam.m_bIsInviter)
        {
            AmusementActionParam_CreateEgg createEggMsg = new AmusementActionParam_CreateEgg();
            GameMsg_C2S_DoAmusementAction createEggAction = new GameMsg_C2S_DoAmusementAction();
            createEggAction.m_Param = createEggMsg;
            createEggAction.m_ActionType = createEggMsg.ActionType;
            MainLogic.SendMsg(createEggAction);
        }
    }

    private void SetOwnStatus(bool ready)
    {
        m_OwnReady = ready;
        // Each gift button collider is off while ready and back on when not, which is how _InitWnd
        // re-enables them.
        for (int iIdx = 0; iIdx < m_GiftBtns.Length; iIdx++)
        {
            m_GiftBtns[iIdx].enabled = !ready;
        }
    }
}
