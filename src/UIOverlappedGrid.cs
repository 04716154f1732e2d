using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Paged grid whose pages share a few cells made from m_CellPrefab, stacked at the grid's origin:
/// only the current page's cell is shown, and turning the page hands the next cell in turn the new
/// page. Cells report the page they hold and the page count through SyncCell.
/// </summary>
public class UIOverlappedGrid : MonoBehaviour
{
    // How cells overlap: None reuses a single cell for every page.
    public enum OverlapType
    {
        None = 1,
    }

    [SerializeField]
    private GameObject m_CellPrefab = null;
    // A release after a drag longer than this turns the page.
    [SerializeField]
    private float m_TurnDistance = 50f;

    private List<UIOverlappedCell> m_Cells = new List<UIOverlappedCell>();
    private int m_nCurCell = 0;
    private int m_nCurPage = 0;
    private int m_nTotalPage = 1;
    private bool m_bPressed = false;
    private Vector2 m_DragOffset = Vector2.zero;

    public void InitGrid(OverlapType type)
    {
        InitGrid((int)type);
    }

    /// <summary>
    /// Makes nCellCount new cells (at least one) in place of the old ones and shows page 0. The old cells
    /// are gone before the new ones are made, so that what they undo as they go (a lobby cell drops the
    /// lobby's pending search) is not undone after the new page's cell asked for its page.
    /// </summary>
    public void InitGrid(int nCellCount)
    {
        for (int i = 0; i < m_Cells.Count; ++i)
        {
            if (m_Cells[i] != null)
            {
                DestroyImmediate(m_Cells[i].gameObject);
            }
        }
        m_Cells.Clear();

        if (m_CellPrefab != null)
        {
            for (int i = 0; i < Mathf.Max(1, nCellCount); ++i)
            {
                GameObject go = Instantiate(m_CellPrefab) as GameObject;
                if (go == null)
                {
                    continue;
                }
                Vector3 scale = go.transform.localScale;
                go.transform.parent = transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = scale;

                UIOverlappedCell cell = go.GetComponent<UIOverlappedCell>();
                if (cell != null)
                {
                    cell.OnCellCreate(this, m_Cells.Count);
                    m_Cells.Add(cell);
                }
                else
                {
                    Debug.LogError("UIOverlappedGrid cell prefab has no UIOverlappedCell.");
                    Destroy(go);
                }
            }
        }

        for (int i = 1; i < m_Cells.Count; ++i)
        {
            m_Cells[i].gameObject.SetActive(false);
        }
        m_nCurCell = 0;
        ShowPage(0);
    }

    /// <summary>
    /// Keeps the cells and goes back to page 0.
    /// </summary>
    public void ReInitGrid()
    {
        if (m_Cells.Count == 0)
        {
            return;
        }
        TurnTo(0, 0);
    }

    /// <summary>
    /// Shows the current page again and has its cell load it.
    /// </summary>
    public void ShowGrid()
    {
        if (m_Cells.Count == 0)
        {
            return;
        }
        ShowPage(m_nCurPage);
    }

    public void RefreshCell()
    {
        if (m_Cells.Count > 0)
        {
            m_Cells[m_nCurCell].OnCellRefresh(m_nCurPage);
        }
    }

    public void SyncCell(int nCurPage, int nTotalPage)
    {
        m_nCurPage = nCurPage;
        m_nTotalPage = nTotalPage;
    }

    public void DragNext()
    {
        if (m_Cells.Count > 0 && m_nCurPage + 1 < m_nTotalPage)
        {
            TurnTo(m_nCurPage + 1, (m_nCurCell + 1) % m_Cells.Count);
        }
    }

    public void DragPrevious()
    {
        if (m_Cells.Count > 0 && m_nCurPage > 0)
        {
            TurnTo(m_nCurPage - 1, (m_nCurCell + m_Cells.Count - 1) % m_Cells.Count);
        }
    }

    public void Press(bool pressed)
    {
        if (!pressed && m_bPressed)
        {
            if (m_DragOffset.x < -m_TurnDistance)
            {
                DragNext();
            }
            else if (m_DragOffset.x > m_TurnDistance)
            {
                DragPrevious();
            }
        }
        m_bPressed = pressed;
        m_DragOffset = Vector2.zero;
    }

    public void Drag(Vector2 delta)
    {
        if (m_bPressed)
        {
            m_DragOffset += delta;
        }
    }

    private void TurnTo(int nPage, int nCell)
    {
        UIOverlappedCell oldCell = m_Cells[m_nCurCell];
        oldCell.OnCellHide();
        if (nCell != m_nCurCell)
        {
            oldCell.gameObject.SetActive(false);
        }
        m_nCurCell = nCell;
        ShowPage(nPage);
    }

    private void ShowPage(int nPage)
    {
        m_nCurPage = nPage;
        if (m_Cells.Count == 0)
        {
            return;
        }
        UIOverlappedCell cell = m_Cells[m_nCurCell];
        cell.gameObject.SetActive(true);
        cell.transform.localPosition = Vector3.zero;
        cell.OnCellShow(nPage);
        cell.OnCellSelect(nPage);
    }
}
