/*
 * A chain link whose look is driven by a PlayMaker FSM and an optional particle system. Enable
 * starts the FSM, and Accomplish plays the particles and raises OnAccomplish. End reports success
 * or failure to the FSM, stops it, clears the particles and then runs the base End.
 */
using UnityEngine;

/// <summary>
/// The link between two balls of a chain; it is done when the drag reaches its end point.
/// </summary>
public class TranditionalLine : TranditionalElement
{
    [SerializeField]
    private PlayMakerFSM m_FSM = null;
    [SerializeField]
    private GameObject EndPoint = null;
    [SerializeField]
    private ParticleSystem m_ps = null;

    public override ElemType Type
    {
        get { return ElemType.Line; }
    }

    /// <summary>
    /// EndPoint has no null check here, unlike the other members, so it must be assigned for this
    /// property to be read.
    /// </summary>
    public Transform EndPosition { get { return EndPoint.transform; } }

    public override void Enable()
    {
        m_FSM.Fsm.Start();
    }

    public override void End(BeatResultRank rank)
    {
        // Every rank other than Miss is reported as success.
        m_FSM.SendEvent(rank == BeatResultRank.Miss ? "EndRoundFailed" : "EndRoundSucceed");
        m_FSM.Fsm.Stop();
        if (m_ps)
        {
            m_ps.Stop();
            m_ps.Clear();
        }
        base.End(rank);
    }

    public void Accomplish()
    {
        if (m_ps != null)
        {
            m_ps.Play();
        }
        m_FSM.SendEvent("OnAccomplish");
    }

    public override void Reset()
    {
        // Stopping before starting returns the FSM to its start state even when it is still
        // running.
        m_FSM.Fsm.Stop();
        m_FSM.Fsm.Start();
    }
}
