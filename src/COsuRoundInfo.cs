/*
 * Shows the current and total round numbers on two labels and plays the panel's show and hide FSM
 * events. Init sets the total and resets the current round to 1; ShowRoundInfo updates the round
 * before sending its event.
 */
using UnityEngine;

public class COsuRoundInfo : MonoBehaviour
{
    int m_RoundCount;

    [SerializeField]
    UILabel m_LableCurRound;

    [SerializeField]
    UILabel m_LableRoundCount;

    [SerializeField]
    PlayMakerFSM m_PlayerFSM;

    int m_Round = 1;

    int RoundNum
    {
        get
        {
            return m_Round;
        }
        set
        {
            // The label follows every assignment, including the reset in Init.
            m_Round = value;
            if (m_LableCurRound != null)
            {
                m_LableCurRound.text = m_Round.ToString();
            }
        }
    }

    public void Init(int nRoundCount)
    {
        m_RoundCount = nRoundCount;
        RoundNum = 1;
        if (m_LableRoundCount!=null)
        {
            m_LableRoundCount.text = m_RoundCount.ToString();
        }
    }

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
