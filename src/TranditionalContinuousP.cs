/*
 * Writes a count into a label and starts or stops an effect through the FSM events effectin and
 * effectout; each call is skipped while its reference is left unassigned in the Inspector.
 */
using UnityEngine;

/// <summary>
/// Shows the run of Perfect rounds.
/// </summary>
public class TranditionalContinuousP : MonoBehaviour
{
    [SerializeField]
    private UILabel m_CountLabel = null;
    [SerializeField]
    private PlayMakerFSM m_Effect = null;

    public void ChangeCount(int count)
    {
        if (m_CountLabel != null)
        {
            m_CountLabel.text = count.ToString();
        }
    }

    public void PlayEffect()
    {
        if (m_Effect != null)
        {
            m_Effect.SendEvent("effectin");
        }
    }

    public void StopEffect()
    {
        if (m_Effect != null)
        {
            m_Effect.SendEvent("effectout");
        }
    }
}
