/*
 * Shows a waiting area while a reply is expected. It hides the area when a named reply arrives, or
 * after 30 seconds, when a match-failed tip is shown instead. Static StartWaiting and StopWaiting
 * go through the single instance set in Awake, and they do nothing before Awake or after
 * OnDestroyEx.
 */
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using UnityEngine;

public class MatchWaitControl : NetMonoBehaviour {
    private static MatchWaitControl s_MatchWaitControl = null;

    [SerializeField]
    private GameObject m_ShowArea;
    private bool m_bAreaShow;

    private float m_fCountdown;

    private void Awake() {
        s_MatchWaitControl = this;
        m_ShowArea.SetActive(false);
    }

    public override void OnDestroyEx() {
        s_MatchWaitControl = null;
        base.OnDestroyEx();
    }

    // Update is called once per frame
    void Update() {
        if (m_bAreaShow) {
            m_fCountdown += Time.deltaTime;
            // Time accumulates only while the area shows; at 60 frames per second the timeout
            // fires after about 1800 frames.
            if (m_fCountdown > 30f) {
                string strError = SystemTips.GetTipsContent("ConstellationMatch_Fail");
                TipsBoxControl.ShowOKTipsBox(strError);
                m_bAreaShow = false;
                m_fCountdown = 0;
                m_ShowArea.SetActive(false);
            }
        }
    }

    public static void StartWaiting(GameMsgType msgWaiting) {
        StartWaiting(new GameMsgType[] { msgWaiting });
    }

    public static void StartWaiting(GameMsgType[] arMsgWaiting) {
        if (s_MatchWaitControl != null) {
            s_MatchWaitControl.ToWait(arMsgWaiting);
        }
    }

    public static void StopWaiting() {
        if (s_MatchWaitControl != null) {
            s_MatchWaitControl.NoWait();
        }
    }

    private void ToWait(GameMsgType[] arMsgWaiting) {
        if (arMsgWaiting != null) {
            // Existing handlers on this observer are cleared, so only the listed types and a
            // constellation match failure end the wait. A null array leaves the current wait as it
            // is.
            NetObserver.ClearNetMsgProcessor();
            for (int i = 0, iLen = arMsgWaiting.Length; i < iLen; ++i) {
                NetObserver.AddNetMsgProcessor((ushort)arMsgWaiting[i], OnMsgResponse);
            }
            NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_ConstellationMatchFail, OnMsgResponse);

            m_bAreaShow = true;
            m_fCountdown = 0;
            m_ShowArea.SetActive(true);
        }
    }

    private void NoWait() {
        NetObserver.ClearNetMsgProcessor();
        m_bAreaShow = false;
        m_fCountdown = 0;
        m_ShowArea.SetActive(false);
    }

    private void OnMsgResponse(GameMsgBase msg) {
        NoWait();
    }
}
