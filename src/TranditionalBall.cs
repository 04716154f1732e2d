/*
 * A tappable ball element driven by a PlayMaker FSM. Touch input plays the FSM press event and
 * particles, then is passed to ElementOp. Its properties read or write the FSM booleans
 * IsOneClick, IsComplete and InGroup. Begin starts the FSM. End sends a success or failure event,
 * stops the FSM and clears the particles. Every ball calls ElementOp.OnUpdate in its own Update.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TranditionalBall : TranditionalElement
{
    [SerializeField]
    private ParticleSystem m_ps;

    [SerializeField]
    private UISprite m_Handle;

    [SerializeField]
    private PlayMakerFSM m_FSM;

    /// <summary>
    /// Both press and release go to ElementOp, but only a press triggers the FSM event and the
    /// particles.
    /// </summary>
    void OnPress(bool bPress)
    {
        if( m_FSM && bPress)
            m_FSM.SendEvent("OnPress");

        if( m_ps && bPress )
            m_ps.Play();
        
        ElementOp.OnElementPress( this, bPress );
    }

    void OnDrag()
    {
        ElementOp.OnElementDrag();
    }

    public UISprite Handle
    {
        get
        {
            return m_Handle;
        }
    }		

	public override TranditionalElement.ElemType Type
    {
        get
        {
            return TranditionalElement.ElemType.Ball;
        }
    }

    /// <summary>
    /// Write-only: a value of 1 sets IsOneClick true, and any other value sets it false. Nothing
    /// happens if the FSM or the variable is missing.
    /// </summary>
    public int ClickCount
    {
        set
        {
            if( m_FSM != null )
            {
                FsmBool OneClick = m_FSM.Fsm.GetFsmBool("IsOneClick");
                if( OneClick != null )
                {
                    if (value == 1)
                    {
                        OneClick.Value = true;
                    }
                    else
                    {
                        OneClick.Value = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads false when the FSM or its IsComplete variable is missing.
    /// </summary>
    public override bool IsComplete
    {
        get
        {
            if( m_FSM != null )
            {
                FsmBool isComplete = m_FSM.Fsm.GetFsmBool("IsComplete");
                if( isComplete != null )
                {
                    return isComplete.Value;
                }
            }
            return false;
        }
    }

    public bool BInGroup
    {
        set
        {
            if ( m_FSM != null )
            {
                FsmBool _Group = m_FSM.Fsm.GetFsmBool("InGroup");
                if (_Group != null)
                {
                    _Group.Value = value;
                }
            }
        }
    }

	/// <summary>
	/// Unlike the properties, Enable, Reset, Begin and End require m_FSM to be assigned.
	/// </summary>
	public override void Enable()
    {
        m_FSM.SendEvent("OnEnable");
    }

    public override void Reset()
    {
        m_FSM.SendEvent("OnReset");
    }
   
    public override void Begin()
    {
        base.Begin();

        m_FSM.Fsm.Start();
    }

    /// <summary>
    /// Any rank other than Miss counts as success. The event is sent before the FSM stops, and
    /// base.End runs last.
    /// </summary>
    public override void End(BeatResultRank rank)
    {       
        if (rank == BeatResultRank.Miss)
        {
            m_FSM.SendEvent("EndRoundFailed");
        }
        else
        {
            m_FSM.SendEvent("EndRoundSucceed");
        }

        m_FSM.Fsm.Stop();

        if( m_ps )
        {
            m_ps.Stop();
            m_ps.Clear();
        }
        
        base.End(rank);
    }

    private void Update()
    {
        ElementOp.OnUpdate();
    }
}
