/*
 * Makes a tappable tutorial ball whose visible state is driven by a PlayMaker FSM. Presses and
 * drags are forwarded to the owning GuideOperator, and the properties read or write the FSM's
 * IsOneClick, IsComplete and InGroup bools. Begin starts the FSM, and End sends a failed or
 * succeeded event before stopping the FSM and the particles.
 */
using UnityEngine;

public class GuideBall : GuideElement
{
	[SerializeField]
	private ParticleSystem m_ps;

	[SerializeField]
	private UISprite m_Handle;
	public UISprite Handle {get{return m_Handle;}}
	
	[SerializeField]
	private PlayMakerFSM m_FSM;

	public override GuideElement.ElemType Type {
		get {
			return GuideElement.ElemType.Ball;
		}
	}

	#region Attribute
	public int ClickCount 
	{
		set
		{
			if(m_FSM != null)
			{
				HutongGames.PlayMaker.FsmBool tick = m_FSM.Fsm.GetFsmBool("IsOneClick");
				if(tick != null)
				{
					// Only a count of exactly 1 sets one-click mode; any other value clears it.
					if(value == 1)
					{
						tick.Value = true;
					}
					else
					{
						tick.Value = false;
					}
				}
			}
		}
	}

	public override bool IsComplete {
		get {
			if(m_FSM != null)
			{
				HutongGames.PlayMaker.FsmBool tick = m_FSM.Fsm.GetFsmBool("IsComplete");
				if(tick != null)
				{
					return tick.Value;
				}
			}
			// A missing FSM or missing bool counts as not complete.
			return false;
		}
	}

	public bool BInGroup
	{
		set
		{
			if(m_FSM != null)
			{
				HutongGames.PlayMaker.FsmBool tick = m_FSM.Fsm.GetFsmBool("InGroup");
				if(tick != null)
				{
					tick.Value = value;
				}
			}
		}
	}
	#endregion

	private void OnPress(bool bPress)
	{
		if(m_FSM && bPress)
		{
			m_FSM.SendEvent("OnPress");
		}

		if(m_ps && bPress)
		{
			m_ps.Play();
		}

		// The operator is told about both press and release, while the FSM event and particles
		// react only to the press.
		ElementOp.OnElementPress(this, bPress);
	}

	private void OnDrag()
	{
		ElementOp.OnElementDrag();
	}

	#region Element virtual implementation
	public override void Enable()
	{
		m_FSM.SendEvent("OnEnable");
	}
	
	public override void Reset()
	{
		m_FSM.SendEvent("OnReset");
	}

	public override void Begin ()
	{
		base.Begin ();
		m_FSM.Fsm.Start();
	}

	public override void End (BeatResultRank rank)
	{
		if(rank == BeatResultRank.Miss)
		{
			m_FSM.SendEvent("EndRoundFailed");
		}
		else
		{
			m_FSM.SendEvent("EndRoundSucceed");
		}
		m_FSM.Fsm.Stop();

		if(m_ps)
		{
			m_ps.Stop();
			m_ps.Clear();
		}
		base.End (rank);
	}
	#endregion

	void Update()
	{
		// ElementOp must be set while the ball is active; End clears it and also deactivates the
		// object.
		ElementOp.OnUpdate();
	}
}
