/*
 * Makes a tutorial line element driven by a PlayMaker FSM. Enable starts the FSM and Reset
 * restarts it. Accomplish plays the particles and fires OnAccomplish. End sends a failed or
 * succeeded event, stops the FSM and particles, and then hides the line through the base class.
 */
using UnityEngine;

public class GuideLine : GuideElement
{
	[SerializeField]
	private PlayMakerFSM m_FSM;

	[SerializeField]
	private GameObject EndPoint;
	[SerializeField]
	private ParticleSystem m_ps;

	public override ElemType Type {
		get {
			return GuideElement.ElemType.Line;
		}
	}
	public Transform EndPosition{ get { return EndPoint.transform;} }

	#region Element virtual implementation
	public override void Enable()
	{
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

	public void Accomplish()
	{
		if(m_ps != null)
		{
			m_ps.Play();
		}
		m_FSM.SendEvent("OnAccomplish");
	}

	public override void Reset()
	{
		// Stopping before starting puts the FSM back into its start state.
		m_FSM.Fsm.Stop();
		m_FSM.Fsm.Start();
	}
	#endregion
}
