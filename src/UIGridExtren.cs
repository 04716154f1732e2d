/*
 * Places a new child directly at the attached UIGrid's next slot, chosen by the current child
 * count. Reposition asks the UIGrid to lay out all children again.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class UIGridExtren : MonoBehaviour
{
    [SerializeField]
    private UIGrid m_UIGrid;

    public void AddItemToGrid(GameObject go)
    {
        // The count is read before parenting, so the new child's slot index equals it.
        int nCount = transform.childCount;

        go.transform.parent = transform;
        Vector3 lossScale = go.transform.localScale;
        go.transform.localScale = Vector3.Scale(lossScale, transform.lossyScale);

        int posX = nCount;
        int posY = 0;

        // For example, with maxPerLine 4 and 6 existing children, posX is 2 and posY is 1, so the
        // horizontal position is 2 widths across and 1 height down. With maxPerLine 0 everything
        // sits in one line.
        if (m_UIGrid.maxPerLine > 0)
        {
            posX = nCount % m_UIGrid.maxPerLine;
            posY = nCount / m_UIGrid.maxPerLine;
        }

        go.transform.localPosition = m_UIGrid.arrangement == UIGrid.Arrangement.Horizontal ?
                new Vector3(m_UIGrid.cellWidth * posX, -m_UIGrid.cellHeight * posY, 0f) :
                new Vector3(m_UIGrid.cellWidth * posY, -m_UIGrid.cellHeight * posX, 0f); ;
    }

    public void Reposition()
    {
        m_UIGrid.repositionNow = true;
    }
}
