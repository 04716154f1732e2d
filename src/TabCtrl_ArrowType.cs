using UnityEngine;

/// <summary>
/// Tabs with an arrow under the chosen one.
/// </summary>
public class TabCtrl_ArrowType : MonoBehaviour
{
    [SerializeField]
    private Transform[] m_Tabs;

    [SerializeField]
    private Transform m_Arrow;

    /// <summary>
    /// Moves the arrow under tab nIndex.
    /// </summary>
    public void ResetArrowTo(int nIndex)
    {
        if (nIndex >= 0 && nIndex < m_Tabs.Length)
        {
            Vector3 pos = m_Arrow.localPosition;
            pos.x = m_Tabs[nIndex].localPosition.x;
            m_Arrow.localPosition = pos;
        }
    }
}
