/*
 * Runs a panel where the player picks how many pet grid slots to unlock, from 0 up to PetData's
 * maximum. The count can be typed or changed with plus and minus buttons that repeat while held.
 * Every change is clamped, then ArrangeBtn enables or disables the buttons at the bounds and
 * ShowCostTips rewrites the total price. Confirming shows a Yes/No box; on Yes, CheckMoney
 * compares the player's balance with count times unit cost and sends an unlock request or shows a
 * shortage or recharge prompt. InitUnlockGrid must be called first, as it loads the limits and the
 * price.
 */
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Data.Tips;
using SystemManager = PrideLor.Client.Network.SystemSetting.SystemManager;

public class Pet_PetInfoListUnlockGrid : MonoBehaviour 
{
    [SerializeField]
    private UIInput             m_InputNum;
    [SerializeField]
    private UILabel             m_LabelMaxNum;

    [SerializeField]
    private UILabel             m_LabelTipsCost;

    [SerializeField]
    private UIImageButton       m_BtnAdd;
    [SerializeField]
    private UIImageButton       m_BtnMinus;

    /// <summary>
    /// The chosen count; every path that changes it keeps it between m_nDefaultInputNum and
    /// m_nMaxInputNum.
    /// </summary>
    private int m_nInputNum;
    private int m_nMaxInputNum;
    private int m_nDefaultInputNum;

    private byte m_nPayType;
    private uint m_nUnitCost;

    /// <summary>
    /// Set when typing begins; Update then calls FinishInput once the field loses focus.
    /// </summary>
    private bool m_bIsInput;
    private bool m_bIsPressAdd;
    private bool m_bIsPressMinus;
    /// <summary>
    /// Long-press state: m_nPressTime accumulates frame time, m_nIntervalTime is the current repeat
    /// delay in seconds, and m_nPressCount counts repeats fired during the present press. The add
    /// and minus buttons share these fields.
    /// </summary>
    private float m_nPressTime;
    private float m_nIntervalTime = 0.3f;
    private int m_nPressCount;

    public void InitUnlockGrid()
    {
        m_nMaxInputNum = PetData.m_nPetGridMaxUnlockCount;
        m_nDefaultInputNum = 0;
        m_nInputNum = m_nDefaultInputNum;

        m_nPayType = PetData.m_nPetGridUnlockMoneyType;
        m_nUnitCost = PetData.m_nPetGridUnlockMoneyCount;

        m_InputNum.text = m_nInputNum.ToString();
        // The maximum appears in a separate "/ N" label beside the editable count.
        m_LabelMaxNum.text = "/ " + m_nMaxInputNum.ToString();

        ArrangeBtn();

        ShowCostTips();
    }

    void Start()
    {
        // onPress fires on both press and release with a flag, which is what starts and stops
        // hold-to-repeat.
        UIEventListener.Get(m_BtnAdd.gameObject).onPress += OnClickAddBtn;
        UIEventListener.Get(m_BtnMinus.gameObject).onPress += OnClickMinusBtn;
    }

    void Update()
    {
        // Validation waits until the field is no longer selected, so the number is not clamped
        // while the player is still typing.
        if (m_bIsInput && false == m_InputNum.selected)
        {
            FinishInput();
        }

        if (m_bIsPressAdd)
        {
            m_nPressTime += Time.deltaTime;
            if (m_nPressTime > m_nIntervalTime)
            {
                // The interval is subtracted rather than the timer zeroed, so leftover time
                // carries into the next step. The delay shrinks by 0.02 per step down to a floor
                // of 0.03, so from 0.3 the steps come after 0.3, 0.28 and 0.26 seconds and so on,
                // speeding up while held.
                m_nPressTime -= m_nIntervalTime;
                m_nIntervalTime -= 0.02f;
                if (m_nIntervalTime < 0.03f)
                    m_nIntervalTime = 0.03f;

                // A nonzero count tells the release handler that the hold already changed the
                // value, so no extra single step is added.
                m_nPressCount++;

                ++m_nInputNum;
                if (m_nInputNum > m_nMaxInputNum)
                {
                    m_nInputNum = m_nMaxInputNum;
                }
                m_InputNum.text = m_nInputNum.ToString();

                ArrangeBtn();
                ShowCostTips();
            }
        }

        if (m_bIsPressMinus)
        {
            m_nPressTime += Time.deltaTime;
            if (m_nPressTime > m_nIntervalTime)
            {
                m_nPressTime -= m_nIntervalTime;
                m_nIntervalTime -= 0.02f;
                if (m_nIntervalTime < 0.03f)
                    m_nIntervalTime = 0.03f;

                m_nPressCount++;

                // Same scheme as the add branch, clamped at the lower bound instead.
                --m_nInputNum;
                if (m_nInputNum < m_nDefaultInputNum)
                {
                    m_nInputNum = m_nDefaultInputNum;
                }
                m_InputNum.text = m_nInputNum.ToString();

                ArrangeBtn();
                ShowCostTips();
            }
        }
    }

    private void StartInput()
    {
        m_bIsInput = true;
    }

    private void FinishInput()
    {
        m_bIsInput = false;

        if (false == string.IsNullOrEmpty(m_InputNum.text))
        {
            m_nInputNum = m_nDefaultInputNum;

            // TryParse overwrites the reset above and writes 0 on failure; the branch below
            // restores the default explicitly.
            bool bRslt = int.TryParse(m_InputNum.text, out m_nInputNum);
            if (!bRslt)
            {
                m_nInputNum = m_nDefaultInputNum;
            }

            // Clamps to the range: with a maximum of 20, "35" becomes 20 and "-4" becomes 0, and
            // non-numeric text also ends as 0.
            if (m_nInputNum < m_nDefaultInputNum)
            {
                m_nInputNum = m_nDefaultInputNum;
            }
            else if (m_nInputNum > m_nMaxInputNum)
            {
                m_nInputNum = m_nMaxInputNum;
            }
        }
        else
        {
            m_nInputNum = m_nDefaultInputNum;
        }

        // Writes the normalised number back, so the field never keeps out-of-range or non-numeric
        // text.
        m_InputNum.text = m_nInputNum.ToString();

        ArrangeBtn();
        ShowCostTips();
    }

    private void ArrangeBtn()
    {
        // At each bound the matching button is disabled: at 0 minus is greyed out, and at the
        // maximum plus is.
        if (m_nInputNum <= m_nDefaultInputNum)
        {
            m_BtnMinus.isEnabled = false;
        }
        else
        {
            m_BtnMinus.isEnabled = true;
        }

        if (m_nInputNum >= m_nMaxInputNum)
        {
            m_BtnAdd.isEnabled = false;
        }
        else
        {
            m_BtnAdd.isEnabled = true;
        }
    }

    private void ShowCostTips()
    {
        // Multiplies in ulong, then casts back to uint; a unit cost of 50 and a count of 3 give
        // 150, and a count of 0 shows a cost of 0.
        uint nTotalCost = (uint)(m_nUnitCost * (ulong)m_nInputNum);
        string strCostPayTypeName = string.Empty;
        if (m_nPayType == (byte)Money_Type.MB)
        {
            strCostPayTypeName = SystemTips.GetTipsContent("SpecialMall_M");
        }
        else if (m_nPayType == (byte)Money_Type.MBbind)
        {
            strCostPayTypeName = SystemTips.GetTipsContent("SpecialMall_BM");
        }
        else if (m_nPayType == (byte)Money_Type.GoldCoin)
        {
            strCostPayTypeName = SystemTips.GetTipsContent("SpecialMall_Gold");
        }

        string strContent = SystemTips.GetTipsContent("Pet_InfoList_UnlockGridCost",
            string.Empty,
            nTotalCost.ToString(),
            strCostPayTypeName);

        m_LabelTipsCost.text = strContent;
    }

    private void CheckMoney()
    {
        uint nCurCessencePt = 0;
        // With no main player or no role attributes the balance stays 0, so any nonzero total
        // takes the shortage path.
        if (null != NewPlayer.MainPlayer && null != NewPlayer.MainPlayer.RoleAttr)
        {
            if (m_nPayType == (byte)Money_Type.MB)
            {
                nCurCessencePt = NewPlayer.MainPlayer.RoleAttr.Pt;
            }
            else if (m_nPayType == (byte)Money_Type.MBbind)
            {
                nCurCessencePt = NewPlayer.MainPlayer.RoleAttr.PtBind;
            }
            else if (m_nPayType == (byte)Money_Type.GoldCoin)
            {
                nCurCessencePt = NewPlayer.MainPlayer.RoleAttr.Money;
            }
        }

        // Recomputed from the current count rather than read from the label, so it matches the
        // count DoConfirm sends.
        uint nTotalCost = (uint)(m_nUnitCost * (ulong)m_nInputNum);
        if (nCurCessencePt >= nTotalCost)
        {
            DoConfirm();
        }
        else
        {
            string strTipsContent = string.Empty;
            // Only reached when the balance is below the total, so the subtraction stays
            // non-negative.
            uint nNeedCount = nTotalCost - nCurCessencePt;

            if (m_nPayType == (byte)Money_Type.MB)
            {
                RequestRecharge();
            }
            else if (m_nPayType == (byte)Money_Type.MBbind)
            {
                strTipsContent = SystemTips.GetTipsContent("Pet_NotEnoughMBbind",
                    string.Empty,
                    nNeedCount.ToString());
                // Yes on this prompt calls DoConfirm, the same action as the enough-money path.
                TipsBoxControl.ShowYesNoTipsBox(strTipsContent, DoConfirm);
            }
            else if (m_nPayType == (byte)Money_Type.GoldCoin)
            {
                strTipsContent = SystemTips.GetTipsContent("Pet_NotEnoughGlodCoin",
                    string.Empty,
                    nNeedCount.ToString());
                TipsBoxControl.ShowYesNoTipsBox(strTipsContent, DoConfirm);
            }
        }
    }

    private void RequestRecharge()
    {
        string strTipsContent = string.Empty;
        // The recharge button appears only when the Recharge function switch is on; otherwise an
        // OK box reports the shortage.
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Recharge))
        {
            strTipsContent = SystemTips.GetTipsContent("Pet_NotEnoughMB");
            string strBtnName = SystemTips.GetTipsContent("Goods_Recharge");
            TipsBoxControl.ShowYesNoTipsBox(strTipsContent, strBtnName, DoRecharge);
        }
        else
        {
            strTipsContent = SystemTips.GetTipsContent("Pet_Infomation_NotEnoughMoney");
            TipsBoxControl.ShowOKTipsBox(strTipsContent);
        }
    }

    private void DoRecharge()
    {
        MainLogic.RequestRecharge();
    }

    private void DoConfirm()
    {
        GameMsg_C2S_RequestUnlockPetGrid stRequestUnlockGrid = new GameMsg_C2S_RequestUnlockPetGrid();
        // Sends the count as it stands at send time; the count is not reset afterwards.
        stRequestUnlockGrid.m_nRequestCount = m_nInputNum;
        MainLogic.SendMsg(stRequestUnlockGrid);
    }

    private void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    private void OnClickConfirmBtn()
    {
        // Forces validation first, so text still being typed when the button is pressed is parsed
        // and clamped before the range check.
        FinishInput();

        // Zero passes clamping but is rejected here, so at least one grid must be chosen.
        if (m_nInputNum > 0 && m_nInputNum <= m_nMaxInputNum)
        {
            // The prompt embeds the count and the cost line that FinishInput has just refreshed.
            string strTipsContent = SystemTips.GetTipsContent
                ("Pet_InfoList_UnlockGridTips",
                string.Empty,
                m_nInputNum.ToString(),
                m_LabelTipsCost.text);
            TipsBoxControl.ShowYesNoTipsBox(strTipsContent, CheckMoney);
        }
        else
        {
            string strTipsContent = SystemTips.GetTipsContent("Pet_InputNum_NumTips");
            TipsBoxControl.ShowOKTipsBox(strTipsContent);
        }
    }

    private void OnClickAddBtn(GameObject go, bool isPress)
    {
        m_bIsPressAdd = isPress;
        // On release, a press that fired no repeats counts as a single tap and adds one. The
        // repeat state is then reset, so the next hold starts again from the 0.3 s delay.
        if (false == isPress)
        {
            if (0 == m_nPressCount)
            {
                ++m_nInputNum;
                if (m_nInputNum > m_nMaxInputNum)
                {
                    m_nInputNum = m_nMaxInputNum;
                }
                m_InputNum.text = m_nInputNum.ToString();

                ArrangeBtn();
                ShowCostTips();
            }

            m_nPressCount = 0;
            m_nPressTime = 0;
            m_nIntervalTime = 0.3f;
        }
    }

    private void OnClickMinusBtn(GameObject go, bool isPress)
    {
        m_bIsPressMinus = isPress;
        if (false == isPress)
        {
            // Same tap handling as the add button, clamped at the lower bound.
            if (0 == m_nPressCount)
            {
                --m_nInputNum;
                if (m_nInputNum < m_nDefaultInputNum)
                {
                    m_nInputNum = m_nDefaultInputNum;
                }
                m_InputNum.text = m_nInputNum.ToString();

                ArrangeBtn();
                ShowCostTips();
            }

            m_nPressCount = 0;
            m_nPressTime = 0;
            m_nIntervalTime = 0.3f;
        }
    }
}
