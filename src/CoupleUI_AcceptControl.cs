/*
 * Shows an incoming couple application and lets the player view the applicant's card, accept,
 * refuse with a reason or ignore. The applicant comes from the window data in OnShowWnd and is
 * kept for the later requests. Accepting sends the request and waits for the success or fail
 * reply. On success, the couple is stored in CoupleData and a tip opens whose OK closes the
 * window. Refusal goes through the CoupleUI_AcceptRefuse panel, which calls back into
 * RequestRefuse.
 */
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Couple;
using UnityEngine;

public class CoupleUI_AcceptControl : UIWnd {
    public override void OnShowWnd(WndData wndData) {
        // Without window data, the previous applicant stays in m_ApplyRole.
        if (wndData != null && wndData.ExData != null) {
            m_ApplyRole = (CoupleApplyData)wndData.ExData;

            m_RoleName.text = m_ApplyRole.m_RoleName;

            m_AgreeCon.SetActive(false);
            m_RefuseCon.gameObject.SetActive(false);
        }

        base.OnShowWnd(wndData);
    }

    /// <summary>
    /// request agree
    /// </summary>
    public void RequestAgree() {
        GameMsg_C2S_AcceptCoupleApply msg = new GameMsg_C2S_AcceptCoupleApply() { m_RoleId = m_ApplyRole.m_RoleId };
        MainLogic.SendMsg(msg);

        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_AcceptCoupleRequestSuc, GameMsgType.MSG_S2C_AcceptCoupleRequestFail });
    }

    /// <summary>
    /// request refuse
    /// </summary>
    public void RequestRefuse(string reason) {
        GameMsg_C2S_RefuseCoupleApply msg = new GameMsg_C2S_RefuseCoupleApply() { m_RoleId = m_ApplyRole.m_RoleId, m_Reason = reason };
        MainLogic.SendMsg(msg);

        // The window closes right after sending, without waiting for a reply.
        OnClickCloseBtn();
    }

    void Start() {
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_AcceptCoupleRequestSuc, OnAcceptSuc);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_AcceptCoupleRequestFail, OnAcceptFail);
    }

    private void OnClickViewBtn() {
        // A card is requested only for a non-zero id that is not the local player's own.
        if (m_ApplyRole != null && m_ApplyRole.m_RoleId != 0 && m_ApplyRole.m_RoleId != NewPlayer.MainPlayer.RoleAttr.RoleID) {
            MainLogic.RequestViewInfocard(m_ApplyRole.m_RoleId);
        }
    }

    private void OnClickAgreeBtn() {
        RequestAgree();
    }

    private void OnClickRefuseBtn() {
        m_RefuseCon.gameObject.SetActive(true);

        m_RefuseCon.InitRefuseInfo(m_ApplyRole.m_RoleName);
    }

    private void OnClickCloseBtn() {
        UIMgr.HideUI(UIID);
    }

    private void OnClickIgnorBtn() {
        RequestRefuse(string.Empty);
        OnClickCloseBtn();
    }

    private void OnAcceptSuc(GameMsgBase msg) {
        GameMsg_S2C_AcceptCoupleRequestSuc response = (GameMsg_S2C_AcceptCoupleRequestSuc)msg;

        // The couple record is built straight from the reply's ids, name and date.
        CoupleData.BeCouple(new CoupleInfo() { m_CoupleRoleId = response.m_RoleId, m_CoupleName = response.m_RoleName, m_CoupleDate = response.m_CoupleDate, m_nSmallRoleId = response.m_nSmallRoleId }, response.m_PairId);

        string strTips = SystemTips.GetTipsContent("Couple_AcceptSuc", new string[] { string.Empty, response.m_RoleName });
        TipsBoxControl.ShowOKTipsBox(strTips, OnClickCloseBtn);
    }

    private void OnAcceptFail(GameMsgBase msg) {
        GameMsg_S2C_AcceptCoupleRequestFail response = (GameMsg_S2C_AcceptCoupleRequestFail)msg;

        string strTips = SystemTips.GetTipsContent(response.m_strError);
        TipsBoxControl.ShowOKTipsBox(strTips);
    }

    [SerializeField]
    private UILabel m_RoleName;

    [SerializeField]
    private GameObject m_AgreeCon;

    [SerializeField]
    private UILabel m_AgreeRoleName;

    [SerializeField]
    private CoupleUI_AcceptRefuse m_RefuseCon;

    private CoupleApplyData m_ApplyRole;
}
