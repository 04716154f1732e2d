/*
 * Shows or hides one object depending on whether this item lies inside a scrolling panel's clip
 * area. InitItem turns the item's offset from the panel into a range of panel positions in which
 * it is visible. Update checks the panel's local position against that range each frame.
 */
using UnityEngine;

public class DragablePanelItemShow : MonoBehaviour
{
    [SerializeField] private GameObject m_ShowGameObject;

    private Transform m_BaseTrans;
    private Vector2 m_ShowTL = Vector2.zero;
    private Vector2 m_ShowBR = Vector2.zero;

    public void InitItem(UIPanel panel)
    {
        m_BaseTrans = panel.transform;
        Vector3 targetPosition = GetRelativePosition(transform, m_BaseTrans); ;
        // Example: clip 400 by 300 and item offset (100, -50) give TL (-300, 200) and BR (100,
        // -100), so the object shows while the panel's x is in -300..100 and y is in -100..200.
        m_ShowTL.x = panel.clipRange.z * -0.5f - targetPosition.x;
        m_ShowTL.y = panel.clipRange.w * 0.5f - targetPosition.y;
        m_ShowBR.x = panel.clipRange.z * 0.5f - targetPosition.x;
        m_ShowBR.y = panel.clipRange.w * -0.5f - targetPosition.y;
    }

    private void Update()
    {
        if (m_ShowGameObject == null || m_BaseTrans == null)
        {
            return;
        }

        if (m_BaseTrans.localPosition.x < m_ShowTL.x ||
            m_BaseTrans.localPosition.x > m_ShowBR.x ||
            m_BaseTrans.localPosition.y < m_ShowBR.y ||
            m_BaseTrans.localPosition.y > m_ShowTL.y)
        {
            m_ShowGameObject.SetActive(false);
        }
        else
        {
            m_ShowGameObject.SetActive(true);
        }
    }

    //计算目标transform相对origintrans的局部坐标
    private Vector3 GetRelativePosition(Transform sourceTrans, Transform destTrans)
    {
        Vector3 targetPosition = sourceTrans.localPosition;

        Transform trans = sourceTrans;
        // Climbs the parents up to destTrans, applying each ancestor's scale and offset; rotation
        // is not applied.
        while (trans.parent != null && trans.parent != destTrans)
        {
            trans = trans.parent;
            targetPosition.x = trans.localScale.x * targetPosition.x + trans.localPosition.x;
            targetPosition.y = trans.localScale.y * targetPosition.y + trans.localPosition.y;
            targetPosition.z = trans.localScale.z * targetPosition.z + trans.localPosition.z;
        }
        return targetPosition;
    }
}
