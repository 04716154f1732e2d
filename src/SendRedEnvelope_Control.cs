/*
 * Lets the player send a chosen number of red envelopes to the couple whose pair id arrives as the
 * window's ExData. OnShowWnd stores the id and resets the labels. OnClickSend checks the typed
 * count and asks for confirmation. The confirmed Send then checks the player's Pt balance, sends
 * the request and blocks until a success or error reply. The success reply shows a tip whose OK
 * button closes the window, and OnHideWnd clears the stored id and count.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Wedding;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SystemSetting;

public class SendRedEnvelope_Control : UIWnd {
    [SerializeField] private UILabel m_envelopeValue;
    [SerializeField] private UILabel m_totalMoney;
    [SerializeField] private UIInput m_input;
    private uint m_nPairId = 0;
    private uint m_nEnvelopeCount = 0;

    public override void OnShowWnd(WndData wndData)
    {
        if(wndData != null && wndData.ExData != null)
        {
            // ExData must hold a boxed uint, because unboxing any other type throws. A pair id of
            // 0 still calls base.OnShowWnd but skips the label setup.
            m_nPairId = (uint)wndData.ExData;
            if (m_nPairId > 0)
            {
                OnInit(m_nPairId);
            }
            else
            {
                Debug.LogError("Init UI_SendRedEnvelope fail");
            }
			
			base.OnShowWnd(wndData);
        }
        else
        {
            Debug.LogError("Init UI_SendRedEnvelope fail");
        }
        	
    }

    public override void OnHideWnd()
    {
        m_nPairId = 0;
        m_nEnvelopeCount = 0;
        base.OnHideWnd();
    }

    void Start() {
        // Unity calls Start once, on the component's first activation, so this handler is
        // registered then rather than on every show.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_MoneyBlessingPairSuc, OnMoneyBlessingPairSuc);
    }

    private void OnInit(uint pairId)
    {
        m_nPairId = pairId;
        m_envelopeValue.text = SystemManager.SysMgr.m_nRedEnvelopeValue.ToString() + SystemTips.GetTipsContent("All_MCoin");
        m_totalMoney.text = "0" + SystemTips.GetTipsContent("All_MCoin");
        m_input.text = string.Empty;
    }

    void OnClickSend()
    {
        // TryParse writes straight into m_nEnvelopeCount and leaves it 0 on failure, so empty,
        // negative or non-numeric text and a count of 0 all take the else branch. Example: a count
        // of 3 with an envelope value of 10 shows 30 as the total, with no currency suffix, and
        // that text goes into the confirmation message.
        if(uint.TryParse(m_input.text, out m_nEnvelopeCount) && m_nEnvelopeCount > 0)
        {
            m_totalMoney.text = (m_nEnvelopeCount * SystemManager.SysMgr.m_nRedEnvelopeValue).ToString();
            string content = SystemTips.GetTipsContent("Give_packetToCouple", string.Empty , m_totalMoney.text);
            TipsBoxControl.ShowYesNoTipsBox(content, new TipsBoxControl.CallBKNoData(Send), null);
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("RedEnvelopeCount_Null"), null);
            m_input.text = string.Empty;
        }
    }

    void Send()
    {
        if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
        {
            // The balance check uses the total cost, but the request's m_nRedEnvelopeValue field
            // carries only the envelope count.
            if (NewPlayer.MainPlayer.RoleAttr.Pt >= m_nEnvelopeCount * SystemManager.SysMgr.m_nRedEnvelopeValue)
            {
                GameMsg_C2S_MoneyBlessingPair msg = new GameMsg_C2S_MoneyBlessingPair();
                msg.m_nCoupleID = m_nPairId;
                msg.m_nRedEnvelopeValue = m_nEnvelopeCount;
                MainLogic.SendMsg(msg);
                MsgWaitControl.StartWaiting(new[] { GameMsgType.MSG_S2C_MoneyBlessingPairSuc, GameMsgType.MSG_S2C_BlessingError });
            }
            else
            {
                string content = SystemTips.GetTipsContent("Mall_Bill_Cash_Not_Enough");
                TipsBoxControl.ShowOKTipsBox(content, null);
            }
        }
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }

    void OnMoneyBlessingPairSuc(GameMsgBase msg)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("MoneyBlessing_Success"), OnClickCloseBtn);
    }

    private void OnSubmit(string text)
    {
        // Submitting the text only previews the total, with the currency suffix, and updates the
        // stored count. A failed parse sets the count to 0 but leaves the label unchanged.
        if (uint.TryParse(text, out m_nEnvelopeCount))
        {
            m_totalMoney.text = (m_nEnvelopeCount * SystemManager.SysMgr.m_nRedEnvelopeValue).ToString() + SystemTips.GetTipsContent("All_MCoin"); ;
        }
    }
}
