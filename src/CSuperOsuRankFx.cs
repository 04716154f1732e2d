/*
 * Places a hit-rank effect 0.2 units above a given position, then starts or stops it by sending
 * effectin or effectout to its PlayMaker FSM; both events are skipped when no FSM is assigned.
 * ResultRank and Duration are only stored and exposed.
 */
using UnityEngine;

public class CSuperOsuRankFx : MonoBehaviour
{
    [SerializeField]
    private BeatResultRank m_ResultRank;
    [SerializeField]
    private PlayMakerFSM m_FSM;
    [SerializeField]
    private float m_Duration = 0.5f;

    public BeatResultRank ResultRank
    {
        get { return m_ResultRank; }
        set { m_ResultRank = value; }
    }

    public float Duration
    {
        get { return m_Duration; }
        set { m_Duration = value; }
    }

    public void PlayInPostion(Vector3 pos)
    {
        pos.y += 0.2f;
        gameObject.transform.position = pos;
        if(m_FSM != null)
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
