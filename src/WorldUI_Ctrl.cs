using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;

/// <summary>
/// Window of the world (UI_World): the personal board and the shortcut bar sit on it, and its
/// buttons open the windows of the jobs that start from the world (sign-in, luck draw, puzzles,
/// seven-day quests, security quiz, recruiting, long recharge, UC VIP rewards, the settings, the time egg). The
/// buildings are entered through the scene's WorldScene.
/// </summary>
public class WorldUI_Ctrl : UIWnd
{
    [SerializeField]
    private TimeEggBtn_Ctrl m_BtnTimeEgg;

    /// <summary>
    /// The time egg button shows the role's first egg (its time, or that it can be opened).
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        base.OnShowWnd(wndData);
        m_BtnTimeEgg.Init();
    }

    void Start()
    {
        // A role's card asked for from the world (the personal board's couple, the friend window) opens on its answer.
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.Friend.PrideLor_MsgId.ID_LD_S2C_ASK_PLAYINFO, GlobalFunc.GetOtherPlayerInfo);
    }

    private static WorldScene GetWorldScene()
    {
        if (CSceneBehaviour.Current != null)
        {
            return CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
        }
        return null;
    }

    #region Shortcut bar (ShortCutBoard_Control targets this window)

    void ClickLobbyBtn()
    {
        WorldScene scene = GetWorldScene();
        if (scene != null)
        {
            scene.EnterBuilding(UIFlag.UI_Lobby);
        }
    }

    void ClickMallBtn()
    {
        WorldScene scene = GetWorldScene();
        if (scene != null)
        {
            scene.EnterBuilding(UIFlag.UI_Mall);
        }
    }

    #endregion

    #region Buttons

    void OnClickSignin()
    {
        UIMgr.ShowUISync(UIFlag.UI_Signin);
    }

    void OnClickLuckDraw()
    {
        UIMgr.ShowUISync(UIFlag.UI_LuckDraw);
    }

    void OnClickPuzzle()
    {
        UIMgr.ShowUISync(UIFlag.UI_Puzzle);
    }

    void OnClickFresherQuest()
    {
        UIMgr.ShowUISync(UIFlag.UI_FresherQuest);
    }

    void OnClickSecurityQuiz()
    {
        UIMgr.ShowUISync(UIFlag.UI_SecurityQuiz);
    }

    /// <summary>
    /// The recruiting window opens on the server's answer (MainLogic.OnGetInvitationInfoSuc).
    /// </summary>
    void OnClickRecruit()
    {
        MainLogic.SendMsg(new GameMsg_C2S_GetInvitationInviterInfo());
        MsgWaitControl.StartWaiting((GameMsgType)CMD.CMD_GET_INVITATION_INFO_SUC, (GameMsgType)CMD.CMD_GET_INVITATION_INFO_FAIL);
    }

    void OnClickReChargeCumulation()
    {
        UIMgr.ShowUISync(UIFlag.UI_ReChargeCumulation);
    }

    void OnClickUCVIPReward()
    {
        MainLogic.SendMsg(new PrideLor.Client.Network.VIP.GameMsg_C2S_GetUCVIPStatue());
        UIMgr.ShowUISync(UIFlag.UI_UCVIPReward);
    }

    /// <summary>
    /// The game settings, whose guide page lists the dance modes' guides (UIViewGuide_Ctrl).
    /// </summary>
    void OnClickSetting()
    {
        UIMgr.ShowUISync(UIFlag.UI_AllGameSetting);
    }

    #endregion
}
