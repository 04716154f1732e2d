/*
 * Shows a rank effect at a given point by sending enter and exit events to its PlayMaker FSM; both
 * calls do nothing when no FSM is assigned.
 */
using UnityEngine;

public class COsuRankFx : MonoBehaviour
{
    [SerializeField]
    BeatResultRank m_ResultRank;

    [SerializeField]
    PlayMakerFSM m_FSM;
    [SerializeField]
    float m_Duration = 0.5f;
    public BeatResultRank ResultRank
    {
        get
        {
            return m_ResultRank;
        }
        set
        {
            m_ResultRank = value;
        }
    }

    public float Duration
    {
        get
        {
            return m_Duration;
        }
        set
        {
            m_Duration = value;
        }
    }

    public void PlayInPostion(Vector3 pos)
    {
        // Raised 0.2 in world y above the given position.
        pos.y += 0.2f;
        gameObject.transform.position = pos;
        if (m_FSM != null)
        {
            m_FSM.SendEvent("effectin");
        }
    }

    public void Stop()
    {
        if (m_FSM!=null)
        {
            m_FSM.SendEvent("effectout");
        }
    }
}
