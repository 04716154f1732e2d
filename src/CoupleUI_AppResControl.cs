/*
 * Shows the reply to the local player's couple application. The agree panel shows the name, and
 * the refuse panel shows the name and reason; m_IsAgree in the window data picks which one. The
 * view button opens the other player's card.
 */
using UnityEngine;

public class CoupleUI_AppResControl : UIWnd {
    public override void OnShowWnd(WndData wndData) {
        if (wndData != null && wndData.ExData != null) {
            m_ApplyRes = (CoupleApplyResData)wndData.ExData;

            if (m_ApplyRes.m_IsAgree) {
                m_AgreeCon.SetActive(true);
                m_RefuseCon.SetActive(false);
                m_RoleName_1.text = m_ApplyRes.m_RoleName;
            } else {
                m_AgreeCon.SetActive(false);
                m_RefuseCon.SetActive(true);
                m_RoleName_2.text = m_ApplyRes.m_RoleName;
                m_Reason.text = m_ApplyRes.m_Reason;
            }
        }

        base.OnShowWnd(wndData);
    }

    private void OnClickViewBtn() {
        // No card is requested for a zero id or the player's own id.
        if (m_ApplyRes != null && m_ApplyRes.m_RoleId != 0 && m_ApplyRes.m_RoleId != NewPlayer.MainPlayer.RoleAttr.RoleID) {
            MainLogic.RequestViewInfocard(m_ApplyRes.m_RoleId);
        }
    }

    private void OnClickCloseBtn() {
        UIMgr.HideUI(UIID);
    }

    [SerializeField]
    private GameObject m_AgreeCon;

    [SerializeField]
    private UILabel m_RoleName_1;

    [SerializeField]
    private GameObject m_RefuseCon;

    [SerializeField]
    private UILabel m_RoleName_2;

    [SerializeField]
    private UILabel m_Reason;

    private CoupleApplyResData m_ApplyRes;
}
