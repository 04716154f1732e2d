/*
 * Shows the state of the three mall sections and hands navigation to the control window: each
 * section button opens that panel through the control and then hides the entrance.
 */
using UnityEngine;
using PrideLor.Client;
using PrideLor.Client.Data.Tips;

public class MallSpecialUI_Entrance : MonoBehaviour
{
    [SerializeField]
    private MallSpecialUI_Control m_Control;

    [SerializeField]
    private UILabel m_GroupBuyingState;

    [SerializeField]
    private UILabel m_LimitedEditionState;

    [SerializeField]
    private UILabel m_AuctionState;

    public void SetSpecialMallState()
    {
        // Each label text comes from the tip key "SpecialMall_State_" followed by the section's
        // state value from MallSpecialData.
        m_GroupBuyingState.text = SystemTips.GetTipsContent("SpecialMall_State_" + MallSpecialData.m_GroupBuyingState.ToString());
        m_LimitedEditionState.text = SystemTips.GetTipsContent("SpecialMall_State_" + MallSpecialData.m_LimitedEditionState.ToString());
        m_AuctionState.text = SystemTips.GetTipsContent("SpecialMall_State_" + MallSpecialData.m_AuctionState.ToString());
    }

    private void OnClickGroupBuying()
    {
        // The control shows the panel first, and then the entrance hides itself. ShowEntrance on
        // the control makes it visible again.
        m_Control.ShowGroupBuying();
        gameObject.SetActive(false);
    }

    private void OnClickLimitedEdition()
    {
        m_Control.ShowLimitedEdition();
        gameObject.SetActive(false);
    }

    private void OnClcikAuction()
    {
        m_Control.ShowAuction();
        gameObject.SetActive(false);
    }

    private void OnClickBackBtn()
    {
        // Leaves the mall through the control, which also clears the cached mall data.
        m_Control.QuitSpecialMall();
    }
}
