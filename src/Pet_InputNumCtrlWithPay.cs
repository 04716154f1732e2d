/*
 * Shows a purchase panel for a mall good where the player picks a quantity tier, sees the cost,
 * and on OK finds how the GlodCoin, MBbind and MB balances can cover the price. InitInputNumWnd
 * must run first. It builds the tiers from the good's non-zero price fields, shows one checkbox
 * per tier and preselects the first. The tier handlers route through SetCurCount, which stores the
 * quantity and rewrites the pay label. OK runs the pay walk, which either offers a recharge or
 * asks for confirmation. SureBuy then sends the buy message, waits for the server result and
 * closes the panel, clearing the shared good and count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.SystemSetting;

public class Pet_InputNumCtrlWithPay : MonoBehaviour {

    [SerializeField]
    private UILabel m_txtPay;

    [SerializeField]
    private UICheckboxExtern[] m_checkBoxCount;
    [SerializeField]
    private UILabel[] m_labelCount;

    /// <summary>
    /// Holds the chosen quantity (1, 5, 10 or 20), not a tier position; SureBuy maps it back to an
    /// index and Close resets it to 0.
    /// </summary>
    private Int32 m_nCurCount;
    private MallGood m_curMallGood; 
    /// <summary>
    /// Holds quantity tiers, one per non-zero price field, in ascending order; positions are
    /// compacted, so with only m_nPrice1 and m_nPrice3 set the list is [5, 20].
    /// </summary>
    private List<byte> m_listPrices;
    /// <summary>
    /// Order in which the pay walk falls through balances when the current one cannot cover the
    /// cost.
    /// </summary>
    private Pay_Type[] m_arrPayType = new Pay_Type[] 
    { 
        Pay_Type.GlodCoin, 
        Pay_Type.MBbind, 
        Pay_Type.MB 
    };
	// 初始化编辑框界面
	public void InitInputNumWnd(MallGood mallGood)
	{
        m_listPrices = new List<byte>();
        if (mallGood.m_nPrice > 0)
        {
            m_listPrices.Add(1);
        }
        if (mallGood.m_nPrice1 > 0)
        {
            m_listPrices.Add(5);
        }
        if (mallGood.m_nPrice2 > 0)
        {
            m_listPrices.Add(10);
        }
        if (mallGood.m_nPrice3 > 0)
        { 
            m_listPrices.Add(20);
        }
        // Assumes m_labelCount has at least as many entries as m_checkBoxCount; slots past the
        // tier count are hidden.
        for (int i = 0; i < m_checkBoxCount.Length; i ++)
        { 
            if (i < m_listPrices.Count)
            {
                m_labelCount[i].text = m_listPrices[i] + SystemTips.GetTipsContent("ItemBag_Unit");
                m_labelCount[i].gameObject.SetActive(true);
                m_checkBoxCount[i].gameObject.SetActive(true);
            }
            else
            { 
                m_labelCount[i].gameObject.SetActive(false);
                m_checkBoxCount[i].gameObject.SetActive(false);
            }
        }

        // Needs at least one checkbox; the good is stored before OnClick_One because SetCurCount
        // reads its price, pay type and discount.
        m_checkBoxCount[0].CheckedInstantly = true;
        m_curMallGood = mallGood;
        OnClick_One();
        gameObject.SetActive(true);
	}

    /// <summary>
    /// Each handler passes a position in m_listPrices, so it picks whatever tier sits at that
    /// position after compaction.
    /// </summary>
    void OnClick_One()
    {
        SetCurCount(0);
    }

    void OnClick_Five()
    {
        SetCurCount(1);
    }

    void OnClick_Ten()
    {
        SetCurCount(2);
    }
 
    void OnClick_Twenty()
    {
        SetCurCount(3);
    }

    void QueryWhetherNeedCharge()
    {
        string strBody = SystemTips.GetTipsContent("Goods_AskForCharge");
        string strTitle = SystemTips.GetTipsContent("All_Recharge");
        TipsBoxControl.ShowYesNoTipsBox(strBody, strTitle, AskForCharge, null);
    }

    /// <summary>
    /// Runs only when the player answers yes in the recharge box; the recharge switch decides
    /// between requesting a recharge and showing a notice.
    /// </summary>
    void AskForCharge()
    {
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Recharge))
        {
            MainLogic.RequestRecharge();
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Recharge_RechargeNotOpen"), null);
        }
    }

    /// <summary>
    /// Returns the balance left after paying the discounted cost, and a negative result is the
    /// shortfall. Example: need 200 at discount 90 gives 180, so with 150 GlodCoin it returns -30.
    /// Unlisted types return 0, which callers treat as covered.
    /// </summary>
    long CheckCanUseType(Pay_Type curType, long nNeedValue, uint nDiscount)
    { 
        long checkValue = 0;
        long needValue = (long)(nNeedValue * ((float)(nDiscount) / 100));
        switch (curType)
        {
            case Pay_Type.GlodCoin:
                checkValue = NewPlayer.MainPlayer.RoleAttr.Money - needValue;
                break;
            case Pay_Type.MBbind:
                checkValue = NewPlayer.MainPlayer.RoleAttr.PtBind - needValue;
                break;
            case Pay_Type.MB:
                checkValue = NewPlayer.MainPlayer.RoleAttr.Pt - needValue;
                break;
            default:
                break;
        }
        return checkValue;
    }

    string MakePayString(Pay_Type payType, long nUseValue)
    {
        String retString = String.Empty;
        switch (payType)
        { 
            case Pay_Type.GlodCoin:
                retString = "Goods_Pay_Show_Glod";
                break;
            case Pay_Type.MBbind:
                retString = "Goods_Pay_Show_MBbind";
                break;
            case Pay_Type.MB:
                retString = "Goods_Pay_Show_MB";
                break;
            default:
                break;
        }

        // A zero amount yields an empty string, so a balance that contributes nothing adds no text
        // to the combined pay line.
        if (0 == nUseValue)
        { 
            return String.Empty;
        }

        return SystemTips.GetTipsContent(retString, String.Empty, nUseValue.ToString());
    }

    /// <summary>
    /// Walks m_arrPayType from the good's pay type, spending each balance, carrying any shortfall
    /// to the next type and building text for each type's share. Example at discount 100: price 200
    /// GlodCoin with 150 gold and 80 MBbind gives -50 and shows 150 gold. The 50 then moves to
    /// MBbind, where 80-50=30, so Goods_Pay_Extra_Glod offers 150 gold plus 50 MBbind.
    /// </summary>
    void MathAndShowSureTipsWnd(Pay_Type payType, uint nValue, uint nDiscount, byte nUseChangePercent)
    {
        Pay_Type curType = payType;
        long needValue = nValue;
        String extraPayString = String.Empty;
        long extraPayValue = 0;
        // For the mixed type, nUseChangePercent percent is charged in GlodCoin and the rest in
        // MBbind; price 200 at 60 gives 120 and 80.
        if (Pay_Type.MBbindAndGlodCoinPencent == payType)
        { 
            needValue = (nValue * nUseChangePercent) / 100u;
            extraPayValue = ((long)nValue * (100 - nUseChangePercent)) / 100L;
            curType = Pay_Type.GlodCoin;
        }
        long oldValue = 0;
        for (int i = 0; i < m_arrPayType.Length; i ++)
        {
            if (m_arrPayType[i] == curType)
            {
                oldValue = needValue;
                needValue = CheckCanUseType(curType, needValue, nDiscount);
                // The mixed type always takes this branch, so its walk never stops at a funded
                // step and passes through every later type in the list.
                if (0 > needValue || Pay_Type.MBbindAndGlodCoinPencent == payType)
                {
                    // 用金币和绑钻混合支付，当金币不足时，显示扣减完所有金币，然后查询绑钻金额，如果绑钻够，则弹出提示。反之，弹出充值提示
                    if (Pay_Type.MBbindAndGlodCoinPencent == payType && Pay_Type.GlodCoin == curType)
                    {
                        // For the mixed type, the gold share is shown at full size and the gold
                        // balance result is dropped before the MBbind share is added.
                        needValue = 0;
                    }
                    // With a shortfall in needValue, oldValue plus it is what this balance covers
                    // when the discount is 100.
                    extraPayString += MakePayString(curType, oldValue + needValue);

                    // 按比例购买物品这里可以直接用绑钻购买剩余金额
                    if (Pay_Type.MBbindAndGlodCoinPencent == payType && Pay_Type.GlodCoin == curType)
                    {
                        needValue += extraPayValue;
                    }
                    if (i + 1 < m_arrPayType.Length)
                    {
                        curType = m_arrPayType[i + 1];
                    }
                    else
                    { 
                        // On the last type the loop stops with needValue still holding the final
                        // balance or shortfall.
                        break;
                    }
                }
                else
                {
                    extraPayString += MakePayString(curType, oldValue);
                    break;
                }
                // Turns a shortfall into the positive amount the next type must pay.
                needValue = Math.Abs(needValue);
            }
        }

        bool bDunKaMix = Pay_Type.MBbindAndGlodCoinPencent == payType && Pay_Type.MBbind == curType;
        // If the walk stayed on the good's own type, a non-negative result gives a plain
        // confirmation and a negative one a recharge offer.
        if (curType == payType || bDunKaMix)
        {
            if (0 <= needValue)
            {
                TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Pet_MallSureBuy"), SureBuy, null);
            }
            else
            {
                QueryWhetherNeedCharge();
            }
        } 
        else if (0 > needValue)
        {
            QueryWhetherNeedCharge();
        }
        else
        {
            // The prompt key depends on the starting type and the type the walk ended on, and
            // extraPayString lists each balance's share.
            switch (payType)
            {
                case Pay_Type.MBbind:
                    TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Goods_Pay_Extra_Mbind", String.Empty, extraPayString), SureBuy, null);
                    break;
                case Pay_Type.MBbindAndGlodCoinPencent:
                case Pay_Type.GlodCoin:
                    if (Pay_Type.MB == curType)
                    {
                        TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Goods_Pay_Extra_GlodMbind", String.Empty, extraPayString), SureBuy, null);
                    }
                    else if (Pay_Type.MBbind == curType)
                    {
                        TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Goods_Pay_Extra_Glod", String.Empty, extraPayString), SureBuy, null);
                    }
                    break;
            }
        }
    }

    void OnClick_OK()
    {
        // Reads m_curMallGood set by InitInputNumWnd; Close sets it to null.
        MathAndShowSureTipsWnd((Pay_Type)m_curMallGood.m_nPayType, m_curMallGood.m_nPrice, m_curMallGood.m_nDiscount, m_curMallGood.m_nUseChangePercent);
    }

    void SureBuy()
    {
        GameMsg_C2S_MallBuy msgBuyInTypeMall = new GameMsg_C2S_MallBuy();
        msgBuyInTypeMall.nBuyFromType = 0;

        // Converts the chosen quantity back to its tier index and writes it into the shared good
        // before conversion; any other count leaves the field unchanged.
        switch (m_nCurCount)
        {
            case 1:
                m_curMallGood.m_nIndexInMap = 0;
                break;
            case 5:
                m_curMallGood.m_nIndexInMap = 1;
                break;
            case 10:
                m_curMallGood.m_nIndexInMap = 2;
                break;
            case 20:
                m_curMallGood.m_nIndexInMap = 3;
                break;
        }

        PeddleGood buyGood = MallUtil.TransGoodToPeddle(m_curMallGood);

        msgBuyInTypeMall.AddGood(buyGood);
        MainLogic.SendMsg(msgBuyInTypeMall);

        // 进入服务器等待中
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_MALL_BUYRESULT);

        // The panel hides and clears its good right after sending, while the buy result is still
        // pending.
        OnClick_Close();
    }

    void OnClick_Close()
    {
        m_curMallGood = null;
        m_nCurCount = 0;
        gameObject.SetActive(false);
    }

    void SetCurCount(int nCount)
    {
        // Guards against calls before InitInputNumWnd; nCount indexes the list directly, so it
        // must be below the tier count.
        if (null == m_listPrices)
        {
            Debug.LogError("Pet_InputNumCtrlWithPay SetCurCount,m_listPrices can not be null");
            return;
        }
        if (0 == m_listPrices.Count)
        {
            Debug.LogError("Pet_InputNumCtrlWithPay SetCurCount,Item prices's count can not be 0.");
            return;
        }
        m_nCurCount = m_listPrices[nCount];
        // Shown cost is base price times quantity times discount percent over 100; price 30, 5
        // items and discount 80 give 12000/100 = 120.
        String payString = SwitchPayStringByType(m_curMallGood.m_nPayType, (uint)((int)m_curMallGood.m_nPrice * m_nCurCount * m_curMallGood.m_nDiscount) / 100u);
        m_txtPay.text = SystemTips.GetTipsContent("Pet_MallPay") + payString;
    }

    /// <summary>
    /// Pay types without a case, the mixed type among them, produce an empty string after the label
    /// prefix.
    /// </summary>
    string SwitchPayStringByType(byte nPayType, uint nPayValue)
    {
        string strRet = string.Empty;

        // The good's pay type is a Pay_Type, as the pay walk reads it.
        switch ((Pay_Type)nPayType)
        {
            case Pay_Type.GlodCoin:
                strRet = SystemTips.GetTipsContent("Goods_Pay_Show_Glod", String.Empty, nPayValue.ToString());
                break;
            case Pay_Type.MB:
                strRet = SystemTips.GetTipsContent("Goods_Pay_Show_MB", String.Empty, nPayValue.ToString());
                break;
            case Pay_Type.MBbind:
                strRet = SystemTips.GetTipsContent("Goods_Pay_Show_MBbind", String.Empty, nPayValue.ToString());
                break;
            default:
                break;
        }

        return strRet;
    }
}
