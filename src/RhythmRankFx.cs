using UnityEngine;

/// <summary>
/// A beat's rank shown where it was judged, through the "effectin" and "effectout" events of its
/// FSM.
/// </summary>
public class RhythmRankFx : MonoBehaviour
{
    [SerializeField]
    private BeatResultRank m_ResultRank = BeatResultRank.None;
    [SerializeField]
    private PlayMakerFSM m_FSM = null;
    [SerializeField]
    private float m_Duration = 0.5f;

    public BeatResultRank ResultRank
    {
        get { return m_ResultRank; }
    }

    public float Duration
    {
        get { return m_Duration; }
    }

    public void PlayInPostion(Vector3 pos)
    {
        transform.position = pos;
        if (m_FSM != null)
        {
            m_FSM.SendEvent("effectin");
        }
    }

    public void Stop()
    {
        if (m_FSM != null)
        {
            m_FSM.SendEvent("effectout");
        }
    }
}
