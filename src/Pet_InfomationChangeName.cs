/*
 * Runs a pet-rename panel. InitChangeName records the pet and reads the rename price from PetData,
 * then writes the cost into m_LabelTips. Confirming a new name opens a Yes/No box that repeats
 * that cost text. On Yes, CheckMoney compares the player's balance in the configured currency with
 * the price, then either sends the rename message or shows a shortage or recharge prompt.
 * InitChangeName must run before confirm, because the pet ID, the old name and the price all come
 * from it.
 */
using UnityEngine;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data;
using PrideLor.Client.Common;
using PrideLor.Client.Network.SystemSetting;

public class Pet_InfomationChangeName : MonoBehaviour 
{
    [SerializeField]
    private UILabel     m_LabelTips;

    [SerializeField]
    private UIInput     m_InputName;

    private byte m_nMoneyType;
    private uint m_nMoneyCount;
    private uint m_nCurPetID;

    private string m_strCurPetName = string.Empty;

    public void InitChangeName(uint curID, string curName)
    {
        m_strCurPetName = curName;
        m_nCurPetID = curID;

        // Clears the field so an entry typed for one pet never carries over to the next.
        m_InputName.text = string.Empty;

        m_nMoneyType = PetData.m_nPetChangeNameMoneyType;
        m_nMoneyCount = PetData.m_nPetCHangeNameMoneyCount;

        ShowCostTips();
    }

    private void ShowCostTips()
    {
        string strMoneyType = string.Empty;
        // Picks the currency label for the cost text; a type that matches none of the three
        // branches leaves it empty, so the tip shows the amount with no currency name.
        if (m_nMoneyType == (byte)Money_Type.MB)
        {
            strMoneyType = SystemTips.GetTipsContent("SpecialMall_M");
        }
        else if (m_nMoneyType == (byte)Money_Type.MBbind)
        {
            strMoneyType = SystemTips.GetTipsContent("SpecialMall_BM");
        }
        else if (m_nMoneyType == (byte)Money_Type.GoldCoin)
        {
            strMoneyType = SystemTips.GetTipsContent("SpecialMall_Gold");
        }

        string strContent = SystemTips.GetTipsContent("Pet_Infomation_ChangeNameCost",
            string.Empty,
            m_nMoneyCount.ToString(),
            strMoneyType);

        m_LabelTips.text = strContent;
    }

    private void CheckMoney()
    {
        uint nCurCessencePt = 0;
        // With no main player or no role attributes the balance stays 0, so the shortage path is
        // taken unless the price is 0.
        if (null != NewPlayer.MainPlayer && null != NewPlayer.MainPlayer.RoleAttr)
        {
            if (m_nMoneyType == (byte)Money_Type.MB)
            {
                nCurCessencePt = NewPlayer.MainPlayer.RoleAttr.Pt;
            }
            else if (m_nMoneyType == (byte)Money_Type.MBbind)
            {
                nCurCessencePt = NewPlayer.MainPlayer.RoleAttr.PtBind;
            }
            else if (m_nMoneyType == (byte)Money_Type.GoldCoin)
            {
                nCurCessencePt = NewPlayer.MainPlayer.RoleAttr.Money;
            }
        }

        if (nCurCessencePt >= m_nMoneyCount)
        {
            DoChangeName();
        }
        else
        {
            string strTipsContent = string.Empty;
            // Only reached when the balance is below the price, so this cannot underflow; for
            // example, a price of 100 and a balance of 30 show a need of 70.
            uint nNeedCount = m_nMoneyCount - nCurCessencePt;

            // For MB the shortfall amount is not shown; RequestRecharge chooses between a recharge
            // prompt and a plain notice.
            if (m_nMoneyType == (byte)Money_Type.MB)
            {
                RequestRecharge();
            }
            else if (m_nMoneyType == (byte)Money_Type.MBbind)
            {
                strTipsContent = SystemTips.GetTipsContent("Pet_NotEnoughMBbind",
                    string.Empty,
                    nNeedCount.ToString());
                // Yes on this prompt calls DoChangeName, the same action as the enough-money path.
                TipsBoxControl.ShowYesNoTipsBox(strTipsContent, DoChangeName);
            }
            else if (m_nMoneyType == (byte)Money_Type.GoldCoin)
            {
                strTipsContent = SystemTips.GetTipsContent("Pet_NotEnoughGlodCoin",
                    string.Empty,
                    nNeedCount.ToString());
                TipsBoxControl.ShowYesNoTipsBox(strTipsContent, DoChangeName);
            }
        }
    }

    private void RequestRecharge()
    {
        string strTipsContent = string.Empty;
        // The recharge button is offered only when the Recharge function switch is on; otherwise
        // an OK box just reports the shortage.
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

    private void DoChangeName()
    {
        GameMsg_C2S_RequestChangePetName stRequestRename = new GameMsg_C2S_RequestChangePetName();
        stRequestRename.m_nChangeNamePetID = m_nCurPetID;
        // The name is read from the field at send time, so it is whatever the player left there
        // when Yes was pressed.
        stRequestRename.m_strNewPetName = m_InputName.text;
        MainLogic.SendMsg(stRequestRename);
    }

    private void OnClickCancelBtn()
    {
        m_InputName.text = string.Empty;
        gameObject.SetActive(false);
    }

    private void OnClickConfirmBtn()
    {
        // Ignores the click when the field is empty or exactly equals the current name
        // (case-sensitive), so no cost prompt appears for a rename that changes nothing.
        if (false == string.IsNullOrEmpty(m_InputName.text) &&
            false == m_InputName.text.Equals(m_strCurPetName))
        {
            // m_LabelTips.text is the formatted cost line from ShowCostTips, so the confirmation
            // shows the price again.
            string strTipsContent = SystemTips.GetTipsContent("Pet_Infomation_ChangeNameTips",
                string.Empty,
                m_LabelTips.text);
            TipsBoxControl.ShowYesNoTipsBox(strTipsContent, CheckMoney);
        }
    }
}
