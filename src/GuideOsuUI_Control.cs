/*
 * Runs the tutorial dialog as a script of fifteen localised lines, with m_DescripIndex as the
 * current step. OnClickNext either moves to the next step or hands control to the stage: step 1
 * starts the NPC dance, steps 7 and 10 start bubble rounds 1 and 2, and step 14 ends the tutorial.
 * GuideOsuMatch resumes the dialog through SetDescripIndex. Certain steps send FSM events that
 * show or hide bubbles and hands. Finishing and skipping both leave through GuideToWorld.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Guide;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common.Messenger;

public class GuideOsuUI_Control : UIWnd {

    [SerializeField]
    private GuideOsuMatch m_MatchControl = null;

    [SerializeField]
    private BoxCollider m_DialogBlock = null;
    [SerializeField]
    private GameObject m_DialogBox = null;
    [SerializeField]
    private GameObject m_DialogHand = null;
    [SerializeField]
    private UILabel m_NpcName = null;
    [SerializeField]
    private UILabel m_Description = null;
    [SerializeField]
    private PlayMakerFSM m_Fsm = null;

    [SerializeField]
    private GameObject m_ClickHand = null;
    [SerializeField]
    private GameObject m_SlideHand = null;

    [SerializeField]
    private GameObject m_GuideBtnSetting = null;
    [SerializeField]
    private GameObject m_GuideSetting = null;

    private List<string> m_DescripList = new List<string>();
    private byte m_DescripIndex = 0;
    /// <summary>
    /// 0 until a round starts, then 1 or 2 for the click or slide round started last.
    /// </summary>
    private byte m_Round = 0;

    GuideSwitchInfo m_SecondFlagData = null;
    public override void OnShowWnd(WndData wndData)
    {
        if (wndData != null)
        {
            // Kept so it can be passed on to the world scene when the tutorial ends.
            m_SecondFlagData = wndData.ExData as GuideSwitchInfo;
        }
        m_NpcName.text = SystemTips.GetTipsContent("Guide_NpcName");

        m_GuideBtnSetting.SetActive(false);
        m_GuideSetting.SetActive(false);

        GetAllGuideDescription();

        m_DescripIndex = 0;
        SetDescription();

        StartCoroutine(m_MatchControl.PlayGuideMusic());
        Messenger<uint>.Broadcast("QuestFunction", 25u, MessengerMode.DONT_REQUIRE_LISTENER);

        base.OnShowWnd(wndData);
    }

    public void SetDescripIndex(byte descripIndex)
    {
        // 0 means a round has just finished: round 1 jumps to step 8, round 2 to step 11, and with
        // no round the index stays as it is. Any other value is used directly.
        if (descripIndex == 0)
        {
            if (m_Round == 1)
            {
                m_DescripIndex = 8;
            }
            else if (m_Round == 2)
            {
                m_DescripIndex = 11;
            }
        }
        else
        {
            m_DescripIndex = descripIndex;
        }

        SetDescription();
    }

    private void GetAllGuideDescription()
    {
        m_DescripList.Clear();

        string sRoleName = string.Empty;
        if (NewPlayer.MainPlayer != null)
        {
            sRoleName = NewPlayer.MainPlayer.RoleAttr.RoleName;
        }

        // Only entry 0 takes the role name as an argument; if there is no main player, an empty
        // name is passed.
        m_DescripList.Add(SystemTips.GetTipsContent("Guide_Descrip_Osu_0", string.Empty, sRoleName));

        // Entries 1 to 14 follow. SetDescription indexes this list directly, so m_DescripIndex has
        // to stay within 0..14.
        for (int index = 1; index < 15; ++index)
        {
            m_DescripList.Add(SystemTips.GetTipsContent("Guide_Descrip_Osu_" + index.ToString()));
        }
    }

    private void SetDescription()
    {
        // Steps 5 and 9 show the click and slide bubbles, and steps 7 and 10 hide them again. The
        // dialog box is reactivated on every call.
        if (m_DescripIndex == 5)
        {
            m_Fsm.SendEvent("OnShowClickBubble");
        }
        else if (m_DescripIndex == 7)
        {
            m_Fsm.SendEvent("OnHideClickBubble");
        }
        else if (m_DescripIndex == 9)
        {
            m_Fsm.SendEvent("OnShowSlideBubble");
        }
        else if (m_DescripIndex == 10)
        {
            m_Fsm.SendEvent("OnHideSlideBubble");
        }

        m_DialogBox.SetActive(true);
        m_Description.text = m_DescripList[m_DescripIndex];
    }

    void OnClickNext()
    {
        // In steps 1, 6, 7, 9, 10 and 14 the index does not change here; the dialog moves on only
        // when another method sets it.
        if (m_DescripIndex == 1)
        {
            m_DialogBox.SetActive(false);

            // The dialog comes back when NpcFinishShowDance sets step 2.
            m_MatchControl.NpcShowDance();
        }
        else if (m_DescripIndex == 6)
        {
            m_DialogHand.SetActive(false);

            m_Fsm.SendEvent("OnShowClickOperator");
        }
        else if (m_DescripIndex == 7)
        {
            m_Round = 1;
            m_DialogBox.SetActive(false);

            // The dialog comes back when PlayerFinishShowDance passes 0, which maps to step 8.
            m_MatchControl.StartMatch(m_Round);
        }
        else if (m_DescripIndex == 9)
        {
            m_DialogHand.SetActive(false);

            m_Fsm.SendEvent("OnShowSlideOperator");
        }
        else if (m_DescripIndex == 10)
        {
            m_Round = 2;
            m_DialogBox.SetActive(false);

            m_MatchControl.StartMatch(m_Round);
        }
        else if (m_DescripIndex == 14)
        {
            GameMsg_C2S_CompleteTeachGuide cCompleteTeachGuide = new GameMsg_C2S_CompleteTeachGuide();
            MainLogic.SendMsg(cCompleteTeachGuide);

            GuideToWorld();
        }
        else
        {
            m_DescripIndex += 1;
            SetDescription();

            // Reaching step 13 through Next also shows the settings button.
            if (m_DescripIndex == 13)
            {
                m_GuideBtnSetting.SetActive(true);
            }
        }
    }

    void OnClickContinue()
    {
        // Because of the pre-increment, SetDescripIndex receives the next step; since it is not 0,
        // it is applied as it stands.
        SetDescripIndex(++m_DescripIndex);
        m_DialogBlock.gameObject.SetActive(false);
    }

    void OnShowClickHand()
    {
        m_ClickHand.SetActive(true);
        m_DialogHand.SetActive(true);
        m_DialogBlock.gameObject.SetActive(true);
    }

    void OnShowSlideHand()
    {
        m_SlideHand.SetActive(true);
        m_DialogHand.SetActive(true);
        m_DialogBlock.gameObject.SetActive(true);
    }

    void GuideToWorld()
    {
        // The completion message is sent here only if the role is not yet marked complete, which
        // matters when the player skips.
        bool goGuideNew = NewPlayer.MainPlayer.RoleAttr.CompleteTeachGuide;
        if (!goGuideNew)
        {
            GameMsg_C2S_CompleteTeachGuide cCompleteTeachGuide = new GameMsg_C2S_CompleteTeachGuide();
            MainLogic.SendMsg(cCompleteTeachGuide);
        }

        if (MainGame.NpcPlayer != null)
        {
            NewPlayer npcPlayerTmp = MainGame.NpcPlayer;
            // NpcPlayer is cleared before the destroy coroutine runs, so other code stops finding
            // it. The coroutine and the scene change run on MainGame.maingame rather than on this
            // window.
            MainGame.NpcPlayer = null;
            MainGame.maingame.StartCoroutine(npcPlayerTmp.DestroyPlayer());
        }

        m_MatchControl.ReleaseMusic();
        BackToWorldData btw = new BackToWorldData();
        btw.m_SecondFlagToWorld = m_SecondFlagData;
        MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_World, btw));
    }

    void OnClickSkip()
    {
        GuideToWorld();
    }

    void OnClickSetting()
    {
        m_GuideBtnSetting.SetActive(false);
        m_GuideSetting.SetActive(true);
        UIMgr.ShowUISync(UIFlag.UI_AllGameSetting, SettingType.Guide);
    }

    void OnClickHideSetting()
    {
        m_GuideSetting.SetActive(false);
        UIMgr.HideUI(UIFlag.UI_AllGameSetting);

        // Closing the settings moves the script on one step, just as the continue button does.
        OnClickContinue();
    }
}
