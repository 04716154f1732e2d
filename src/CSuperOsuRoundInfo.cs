/*
 * Shows the current round and the total round count on two labels, and slides the round panel in
 * or out through the padin and padout events of a PlayMaker FSM. Init sets the total and restarts
 * at round 1.
 */
using UnityEngine;

public class CSuperOsuRoundInfo : MonoBehaviour
{
    private int m_RoundCount = 0;
    [SerializeField]
    private UILabel m_LableCurRound;
    [SerializeField]
    private UILabel m_LableRoundCount;
    [SerializeField]
    private PlayMakerFSM m_PlayerFSM;

    private int m_Round = 1;
    /// <summary>
    /// Setting the round also refreshes the current-round label when one is assigned.
    /// </summary>
    private int RoundNum
    {
        get { return m_Round; }
        set
        {
            m_Round = value;
            if (null != m_LableCurRound)
            {
                m_LableCurRound.text = m_Round.ToString();
            }
        }
    }
    public void Init(int nRoundCount)
    {
        m_RoundCount = nRoundCount;
        RoundNum = 1;
        if (null != m_LableRoundCount)
        {
            m_LableRoundCount.text = m_RoundCount.ToString();
        }
    }

    /// <summary>
    /// Unlike the labels, m_PlayerFSM has no null check, so it must be assigned before this is
    /// called.
    /// </summary>
    public void ShowRoundInfo(int mRoundIndex)
    {
        RoundNum = mRoundIndex;
        m_PlayerFSM.SendEvent("padin");
    }

    public void HideRoundInfo()
    {
        m_PlayerFSM.SendEvent("padout");
    }

}
