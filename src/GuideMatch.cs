/*
 * Runs the classic-mode guide as a step counter. OnClickNext moves the dialog through the
 * teacher's talk and dance, starts a round at steps 2 to 4, and leaves at step 5. While a round
 * plays, the dialog is hidden and Next does nothing. The round's end calls PlayerDone or
 * PlayerMiss, which bring the dialog back after a second and advance the step only on success.
 * Leaving, at the last step or by Skip, marks the guide complete if it is not yet, removes the
 * teacher and returns to the world.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Guide;

/// <summary>
/// The classic mode's guide window: the teacher talks the player through it, dances it once, then
/// the player plays its three rounds (the balls, the drum, both). A missed round is played again;
/// after the last the player goes back to the world.
/// </summary>
public class GuideMatch : UIWnd
{
    private const int StepNpcDance = 1;
    private const int StepFirstRound = 2;
    private const int StepSecondRound = 3;
    private const int StepThirdRound = 4;
    private const int StepEnd = 5;

    [SerializeField]
    private GuideAnimation m_Ani = null;
    [SerializeField]
    private GameObject m_DialogBox = null;
    [SerializeField]
    private UILabel m_NpcName = null;
    [SerializeField]
    private UILabel m_Description = null;

    private List<string> m_DescripList = new List<string>();
    private int m_nStep = 0;
    private bool m_bPlaying = false;
    private GuideSwitchInfo m_SecondFlagData = null;

    public int Step
    {
        get { return m_nStep; }
    }

    public override void OnShowWnd(WndData wndData)
    {
        if (wndData != null)
        {
            m_SecondFlagData = wndData.ExData as GuideSwitchInfo;
        }
        m_NpcName.text = SystemTips.GetTipsContent("Guide_NpcName");
        m_DescripList.Clear();
        // Tips 0 to 5 hold the texts of steps 0 to StepEnd, so the step doubles as the list index;
        // the miss text goes after them at index 6, which is StepEnd + 1.
        for (int i = 0; i <= StepEnd; ++i)
        {
            m_DescripList.Add(SystemTips.GetTipsContent("Guide_Descrip_Tra_" + i));
        }
        m_DescripList.Add(SystemTips.GetTipsContent("Guide_Descrip_Tra_Miss"));

        m_Ani.OnMatchPrepare();
        m_nStep = 0;
        m_bPlaying = false;
        ShowDescription(m_nStep);
        // Reports the watched guide to the quest system; the broadcast does not require a
        // listener.
        Messenger<uint>.Broadcast("QuestFunction", (uint)CompleteUseFunction.UF_WatchGuideTradition, MessengerMode.DONT_REQUIRE_LISTENER);

        base.OnShowWnd(wndData);
    }

    private void ShowDescription(int index)
    {
        m_DialogBox.SetActive(true);
        m_Description.text = m_DescripList[index];
    }

    /// <summary>
    /// The dialog's Next: the teacher dances, or the next round starts, or the guide ends.
    /// </summary>
    void OnClickNext()
    {
        if (m_bPlaying)
        {
            return;
        }
        switch (m_nStep)
        {
            case StepNpcDance:
                if (MainGame.NpcPlayer != null)
                {
                    MainGame.NpcPlayer.SendMessage("OnShowDance", gameObject, SendMessageOptions.DontRequireReceiver);
                }
                // After the teacher dances, the step moves straight to the first round's text; the
                // round itself starts on the next Next.
                m_nStep++;
                ShowDescription(m_nStep);
                break;
            case StepFirstRound:
            case StepSecondRound:
            case StepThirdRound:
                PlayRound();
                break;
            case StepEnd:
                GuideToWorld();
                break;
            // Step 0, the opening talk, just moves on to step 1.
            default:
                m_nStep++;
                ShowDescription(m_nStep);
                break;
        }
    }

    private void PlayRound()
    {
        m_bPlaying = true;
        m_DialogBox.SetActive(false);
        if (m_nStep == StepFirstRound)
        {
            m_Ani.FirstRound();
        }
        else if (m_nStep == StepSecondRound)
        {
            m_Ani.SecondRound();
        }
        else
        {
            m_Ani.ThirdRound();
        }
    }

    /// <summary>
    /// The round was missed: it is told so and played again.
    /// </summary>
    public IEnumerator PlayerMiss()
    {
        yield return new WaitForSeconds(1f);
        m_bPlaying = false;
        // The step is not advanced, so the next Next plays the same round again.
        ShowDescription(StepEnd + 1);
    }

    public IEnumerator PlayerDone()
    {
        yield return new WaitForSeconds(1f);
        m_bPlaying = false;
        m_nStep++;
        ShowDescription(m_nStep);
    }

    void OnClickSkip()
    {
        GuideToWorld();
    }

    private void GuideToWorld()
    {
        if (!NewPlayer.MainPlayer.RoleAttr.CompleteTeachGuide)
        {
            MainLogic.SendMsg(new GameMsg_C2S_CompleteTeachGuide());
        }
        if (MainGame.NpcPlayer != null)
        {
            NewPlayer npc = MainGame.NpcPlayer;
            // MainGame.NpcPlayer is cleared before the teacher is destroyed, so nothing reaches
            // the teacher through it while DestroyPlayer runs.
            MainGame.NpcPlayer = null;
            MainGame.maingame.StartCoroutine(npc.DestroyPlayer());
        }
        BackToWorldData btw = new BackToWorldData();
        // The switch info from the show data goes back to the world with the player.
        btw.m_SecondFlagToWorld = m_SecondFlagData;
        MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_World, btw));
    }
}
