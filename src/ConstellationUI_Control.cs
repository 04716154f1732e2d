/*
 * Runs the constellation lobby window. On show, it hides the match-result and question panels,
 * sets the waiting text, the first-entry block and the remaining-use count. Every frame it redraws
 * the open-time countdown. Server replies registered in Start drive the flow: a match success
 * opens the question panel, failures become tip texts, and a failed room entry can send the player
 * back to the world. The static accessor is set in OnAwake and cleared in OnDestroyEx, so it is
 * null outside that span.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Loader;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Constellation;

public class ConstellationUI_Control : UIWnd {
    public static ConstellationUI_Control ConstellationControl {
        get { return mInstance; }
    }

    private static ConstellationUI_Control mInstance = null;

    public override void OnShowWnd(WndData wndData) {
        m_MatchUI.gameObject.SetActive(false);
        question.gameObject.SetActive(false);
        m_communicationLabel.text = SystemTips.GetTipsContent("ConstellationMatch_Waiting");
        // The block overlay shows only while ConstellationLobbyData.FirstEnter is true, and clicks
        // on it reach OnBlockClickEvent.
        if (ConstellationLobbyData.FirstEnter) {
            block.SetActive(true);
        } else {
           block.SetActive(false);
        }

        // Shown as remaining over maximum: 3 left of 5 reads "3/5".
        m_CountLabel.text = ConstellationLobbyData.NLeftUseCount + "/" + ConstellationLobbyData.NMaxUseCount;

        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd() {
        // must release
        m_MatchUI.ReleaseTexture();

        base.OnHideWnd();
    }

    public override void OnAwake() {
        mInstance = this;
        base.OnAwake();
    }

    public override void OnDestroyEx() {
        mInstance = null;
        base.OnDestroyEx();
    }

    // Use this for initialization
    void Start () {
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_ConstellationMatchFail, OnMatchFail);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_CreateAmusementRoomFail, OnCreateRoomFail);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_EnterAmusementRoomFail, OnEnterRoomFail);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_ConstellationMatchSuc, OnConstellationMatchSuc);
    }

    public void ShowMatchSucUI() {
        m_MatchUI.gameObject.SetActive(true);
        // InitMatchData yields while photos load, so it runs as a coroutine hosted by this window.
        StartCoroutine(m_MatchUI.InitMatchData(ConstellationLobbyData.CMatchSucInfo));
    }

    public void HideBlockUI() {
        block.SetActive(false);
    }

    private void OnMatchFail(GameMsgBase msg) {
        GameMsg_S2C_ConstellationMatchFail failMsg = (GameMsg_S2C_ConstellationMatchFail)msg;
        string errorString = string.Empty;
        // Closed and exceed-limit errors use a lobby tip key made by appending "_InLobby".
        // Level-too-low passes ConstellationLobbyData.MinRoleLevel as the second tip argument. Any
        // other key is looked up as it is.
        if (failMsg.m_strError == "ConstellationMatch_Closed") {
            errorString = SystemTips.GetTipsContent(failMsg.m_strError + "_InLobby");
        } else if (failMsg.m_strError == "ConstellationMatch_Level_Too_Low") {
            errorString = SystemTips.GetTipsContent(failMsg.m_strError, new string[] { string.Empty, ConstellationLobbyData.MinRoleLevel.ToString() });
        } else if (failMsg.m_strError == "ConstellationMatch_Exceed_Limit") {
            errorString = SystemTips.GetTipsContent(failMsg.m_strError + "_InLobby");
        } else {
            errorString = SystemTips.GetTipsContent(failMsg.m_strError);
        }

        // With no current scene, the error text is dropped.
        if (CSceneBehaviour.Current != null) {
            CSceneBehaviour.Current.GetComponent<ConstellationScene>().ShowErrorTips(errorString);
        }
    }

    private void OnCreateRoomFail(GameMsgBase msg) {
        GameMsg_S2C_CreateRoomFail failMsg = (GameMsg_S2C_CreateRoomFail)msg;
        string content = SystemTips.GetTipsContent(failMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(content);
    }

    private void OnConstellationMatchSuc(GameMsgBase msg) {
        question.gameObject.SetActive(true);
        // The panel starts at the first stored question, and QuestionController steps to the later
        // ones itself.
        question.UpdatePanel(ConstellationLobbyData.questionInfos[0]);
    }

    private void OnEnterChattingRoom() {
        GameMsg_C2S_EnterConstellationRoom enterMsg = new GameMsg_C2S_EnterConstellationRoom();
        MainLogic.SendMsg(enterMsg);
    }

    private void OnClickBackBtn() {
        // request back to world
        GameMsg_C2S_QuitConstellationLobby backMsg = new GameMsg_C2S_QuitConstellationLobby();
        MainLogic.SendMsg(backMsg);
        // The lobby data is torn down right after the quit request is sent and before the world
        // transition starts.
        ConstellationLobbyData.DestroyConstellationLobby();
        BackToWorldData wndData = new BackToWorldData();

        MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_World, wndData));
    }

    private void OnEnterRoomFail(GameMsgBase msg) {
        GameMsg_S2C_EnterAmusementRoomFail failMsg = (GameMsg_S2C_EnterAmusementRoomFail)msg;
        string content = SystemTips.GetTipsContent(failMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(content, BackToWorld);
    }

    private void BackToWorld() {
        // Leaves only when the match flag set by RequestTryEnterRoom is on. The flag is cleared
        // first, so a repeated call does nothing.
        if (ConstellationLobbyData.m_isMatchSuc) {
            ConstellationLobbyData.m_isMatchSuc = false;
            OnClickBackBtn();
        }
    }

    // The time left is shown afresh every frame, as it counts down.
    void Update() {
        ShowTime();
    }

    public void ShowTime() {
        // Seconds are truncated and split into two-digit minutes and seconds: 125.7 gives "02" and
        // "05".
        int sec = (int)ConstellationLobbyData.LeftOpenTime;
        int min = sec / 60;
        int second = sec % 60;
        m_MinuteLabel.text = min.ToString("D2");
        m_SecondLabel.text = second.ToString("D2");
    }

    // block ui will send left any time;so should judge
    private void OnBlockClickEvent() {
        if (CSceneBehaviour.Current != null) {
            ConstellationScene cScene = CSceneBehaviour.Current.GetComponent<ConstellationScene>();
            if (cScene != null) {
                cScene.OnClickFirstEnterTip();
            }
        }
    }

    [SerializeField]
    private UILabel m_CountLabel;

    [SerializeField]
    private ConstellationUI_MatchSucUI m_MatchUI;

    [SerializeField]
    private UILabel m_MinuteLabel;

    [SerializeField]
    private UILabel m_SecondLabel;

    [SerializeField]
    private GameObject block;

    [SerializeField]
    private UILabel m_communicationLabel;

    [SerializeField]
    private QuestionController question;
}
