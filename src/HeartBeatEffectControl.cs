/*
 * Forwards match phase changes to the stage's effect state machine. The state machine is looked up
 * from the current scene's StageScene on Start, and again on any call that finds it unset. Where a
 * team or level goes with an event, the FSM variable is written before the event is sent, so the
 * state machine can read the new value when it handles that event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class HeartBeatEffectControl : MonoBehaviour
{
    
    private PlayMakerFSM m_EffectControl = null;

    void Start()
    {
        GetEffectControl();
    }
    /// <summary>
    /// Leaves m_EffectControl null if there is no current scene or no StageScene on it. Every
    /// public method retries this lookup before it sends its event.
    /// </summary>
    void GetEffectControl()
    {
        if (CSceneBehaviour.Current != null)
        {
            StageScene m_stage = CSceneBehaviour.Current.gameObject.GetComponent<StageScene>();
            if (m_stage != null)
            {
                m_EffectControl = m_stage.HeartBeatEffect;
            }
        }
    }

    public void OnSelectTimeBegin()
    {
        if (m_EffectControl == null)
        {
            GetEffectControl();
        }

        m_EffectControl.SendEvent("OnSelectTimeBegin");
    }

    public void OnSelectTimeEnd()
    {
        if (m_EffectControl == null)
        {
            GetEffectControl();
        }
        m_EffectControl.SendEvent("OnSelectTimeEnd");
    }

    public void OnShowTimeBegin(int hbTeam)
    {
        if (m_EffectControl == null)
        {
            GetEffectControl();
        }

        FsmInt fsm_hbTeam = m_EffectControl.FsmVariables.GetFsmInt("HB_Team");
        fsm_hbTeam.Value = hbTeam;

        m_EffectControl.SendEvent("OnShowTimeBegin");
    }

    public void OnShowTimeEnd()
    {
        if (m_EffectControl == null)
        {
            GetEffectControl();
        }
        m_EffectControl.SendEvent("OnShowTimeEnd");
    }

    // set heart effect
    public void SetHeartEffectLev(byte team, int lev)
    {
        if (m_EffectControl == null)
        {
            GetEffectControl();
        }

        // Team 1 drives the left heart effect and team 2 the right one. Any other team value sends
        // nothing.
        if (team == 1) // left
        {
            FsmInt fsm_lev = m_EffectControl.FsmVariables.GetFsmInt("HB_EffectLev_Left");
            fsm_lev.Value = lev;
            m_EffectControl.SendEvent("OnEffectLev_Left");
        }
        else if (team == 2) // right
        {
            FsmInt fsm_lev = m_EffectControl.FsmVariables.GetFsmInt("HB_EffectLev_Right");
            fsm_lev.Value = lev;
            m_EffectControl.SendEvent("OnEffectLev_Right");
        }
    }

    public void ShowWinnerEffect(int hbTeam)
    {
        if (m_EffectControl == null)
        {
            GetEffectControl();
        }
        FsmInt fsm_hbTeam = m_EffectControl.FsmVariables.GetFsmInt("HB_Team");
        fsm_hbTeam.Value = hbTeam;
        m_EffectControl.SendEvent("OnMatchEnd");
    }
}
