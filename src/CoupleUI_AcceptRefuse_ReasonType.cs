/*
 * Marks a reason option as free text or supplies its label as the reason.
 */
using UnityEngine;

public class CoupleUI_AcceptRefuse_ReasonType : MonoBehaviour {
    public bool Other { get { return m_Other; } }
    public string Reason { get { return m_Reason.text; } }

    [SerializeField]
    private bool m_Other;
    [SerializeField]
    private UILabel m_Reason;
}
