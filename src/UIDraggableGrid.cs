/*
 * Runs a recycling grid for a draggable panel. It holds a list of data items but only as many cell
 * objects as the visible lines plus m_CacheLine spare lines on each side require, and reuses them
 * as the grid scrolls. Start measures the panel's clip rectangle and the cell size in world space.
 * LateUpdate calls RefreshGrid when the panel is not pressed and the grid has moved or the data
 * has changed. RefreshGrid finds the line range in view; PrepareCell creates missing cells,
 * ArrangeCell rotates cells between the two ends of the list, and RefreshCell shows or hides each
 * one. m_nMinCellIndex and m_nMaxCellIndex hold the data indices of the first and last list
 * entries and must move with the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDraggableGrid : MonoBehaviour
{
    // 拖动方向
    public enum DragMode
    {
        Horizontal,     // 水平
        Vertical        // 垂直
    }

    [SerializeField]
    private DragMode m_DragMode = DragMode.Horizontal;
    /// <summary>
    /// Sets the number of cells across one line, perpendicular to the drag direction; slot
    /// arithmetic divides by it, so Start replaces 0 with 1.
    /// </summary>
    [SerializeField]
    private int m_MaxPerLine = 0;
    /// <summary>
    /// Sets the spare lines kept beyond each edge of the view before cells are hidden or recycled.
    /// </summary>
    [SerializeField]
    private int m_CacheLine = 3; // 最多保留几行在外
    [SerializeField]
    private float m_CellWidth = 200f;
    [SerializeField]
    private float m_CellHeight = 200f;
    [SerializeField]
    private UIDraggablePanel m_DragPanel = null;
    [SerializeField]
    private GameObject m_ItemPreb = null;

    // 上一次的位置，用作判断依据，是否需要刷新
    private Vector3 m_LastGridPos = Vector3.zero;
    // 初始的偏移量
    private Vector3 m_Offset = Vector3.zero;

    // 容器大小
    private Vector3 m_CellSize = Vector3.zero;
    // 面板左下角和右上角坐标
    private Vector3 m_PanelBL = Vector3.zero;
    /// <summary>
    /// Both panel corners are world positions, so they can be compared directly with
    /// transform.position.
    /// </summary>
    private Vector3 m_PanelTR = Vector3.zero;

    // 关联数据
    private List<object> m_AttachData = new List<object>();
    // 刷新的数据内容
    private List<object> m_RefreshData = new List<object>();
    // 刷新Grid
    private List<GameObject> m_GridCells = new List<GameObject>();
    // 数据有变化
    private bool m_bDataChanged = false;

    // 最小Cell索引
    private int m_nMinCellIndex = 0;
    // 最大Cell索引
    private int m_nMaxCellIndex = 0;
    // 最小显示索引
    private int m_nMinShowIndex = 0;
    // 最大显示索引
    private int m_nMaxShowIndex = 0;

    // 拖动方向
    public DragMode GridMode 
    {
        get { return m_DragMode; }
    }

    // 最大列数
    public int MaxPerLine 
    {
        get { return m_MaxPerLine; }
    }

    // 格子宽度
    public float CellWidth 
    {
        get { return m_CellWidth; }
    }

    // 格子高度
    public float CellHeight 
    {
        get { return m_CellHeight; }
    }

    // 格子初始偏移
    public Vector3 CellOffset
    {
        get { return m_Offset; }
    }
 
    /// <summary>
    /// BL and TR come from the clip center plus or minus half its width and height, converted from
    /// panel space to world space.
    /// </summary>
    private void Start()
    {
        if (m_MaxPerLine == 0)
        {
            Debug.LogError("max per line is 0, 1 will be used instead!");
            m_MaxPerLine = 1;
        }
        m_LastGridPos = transform.position;

        // 计算您面板左下角右上角的坐标
        Vector3 tViewPos = new Vector3(m_DragPanel.panel.clipRange.x, m_DragPanel.panel.clipRange.y, 0f);
        Vector3 tPanelBL = new Vector3(tViewPos.x - m_DragPanel.panel.clipRange.z * 0.5f, tViewPos.y - m_DragPanel.panel.clipRange.w * 0.5f, 0f);
        Vector3 tPanelTR = new Vector3(tViewPos.x + m_DragPanel.panel.clipRange.z * 0.5f, tViewPos.y + m_DragPanel.panel.clipRange.w * 0.5f, 0f);
        
        m_PanelBL = m_DragPanel.panel.transform.TransformPoint(tPanelBL);
        m_PanelTR = m_DragPanel.panel.transform.TransformPoint(tPanelTR);
        
        // 单元格大小
        Vector3 tCellSize = new Vector3(m_CellWidth, m_CellHeight, 0f);
        // Gives the cell extent in world units. With no rotation, a 200 by 200 cell under a 0.5
        // scale measures 100 by 100.
        m_CellSize = transform.TransformPoint(tCellSize) - transform.TransformPoint(Vector3.zero);
        // Data added before this (a window filled in the frame it is made) was laid out with no view measured: the
        // first LateUpdate lays it out again.
        m_bDataChanged = true;
    }

    /// <summary>
    /// Refreshing waits while the panel is held, so recycling happens after the drag is released.
    /// </summary>
    private void LateUpdate()
    {
        if (!m_DragPanel.IsPressed)
        {
            if (transform.position != m_LastGridPos || m_bDataChanged)
            {
                RefreshGrid();
            }
        }
    }

    // 初始偏移
    // 缺点：只能用一次，不然会不停的跳
    public void InitOffset(Vector3 offset)
    {
        // NewBackPosition uses this only when the cell list is empty, so it moves only the first
        // cell created.
        m_Offset = offset;
    }

    // 关联数据
    public void AttachData(System.Object attachData)
    {
        // The whole list is sent to each cell on OnCellCreate, so items added later reach only
        // cells created afterwards.
        m_AttachData.Add(attachData);
    }

    public void AddData(System.Object refreshData)
    {
        m_bDataChanged = true;
        m_RefreshData.Add(refreshData);
    }

    /// <summary>
    /// Cell objects are kept. With no data, every index is at or past Count, so RefreshCell hides
    /// all of them.
    /// </summary>
    public void ClearData()
    {   
        m_bDataChanged = true;
        m_RefreshData.Clear();
    }

    public void RefreshGrid()
    {
        int tMinLine = 0;
        int tMaxLine = 0;

        if (m_DragMode == DragMode.Horizontal)
        {
            float tDeltaLeft = m_PanelBL.x - transform.position.x;
            float tDeltaRight = m_PanelTR.x - transform.position.x;

            if (tDeltaLeft > 0)
            {
                tMinLine = (int)(tDeltaLeft / m_CellSize.x);
            }
            if (tDeltaRight > 0)
            {
                tMaxLine = (int)(tDeltaRight / m_CellSize.x);
            }
        }
        else
        {
            // World y grows upward, so distances are measured downward from the grid's top to each
            // panel edge.
            float tDeltaTop = transform.position.y - m_PanelTR.y;
            float tDeltaBottom = transform.position.y - m_PanelBL.y;

            if (tDeltaTop > 0)
            {
                tMinLine = (int)(tDeltaTop / m_CellSize.y);
            }
            if (tDeltaBottom > 0)
            {
                tMaxLine = (int)(tDeltaBottom / m_CellSize.y);
            }
        }

        tMinLine -= m_CacheLine;
        tMaxLine += m_CacheLine;

        if (tMinLine < 0)
        {
            tMinLine = 0;
        }

        PrepareCell(tMinLine, tMaxLine);
        ArrangeCell();
        RefreshCell();

        // Called after the cells are placed so the panel's bounds include them.
        m_DragPanel.RestrictWithinBounds(true);
        m_LastGridPos = transform.position;
        m_bDataChanged = false;
    }

    private void PrepareCell(int minLine, int maxLine)
    {
        m_nMinShowIndex = minLine * m_MaxPerLine;
        m_nMaxShowIndex = maxLine * m_MaxPerLine - 1;

        int tResult = 0;

        if (m_RefreshData.Count > m_nMaxShowIndex)
        {
            tResult = m_nMaxShowIndex - m_nMinShowIndex + 1;
        }
        else if (m_RefreshData.Count > m_nMinShowIndex)
        {
            tResult = m_RefreshData.Count - m_nMinShowIndex;
        }

        while (tResult > m_GridCells.Count)
        {
            AddCell();
        }
    }

    /// <summary>
    /// The position is taken from NewBackPosition before the cell joins the list, so it follows the
    /// current last cell. OnCellCreate fires before positioning and OnCellAdd fires after.
    /// </summary>
    private void AddCell()
    {
        GameObject tObj = GameObject.Instantiate(m_ItemPreb) as GameObject;
        tObj.transform.parent = transform;

        tObj.SendMessage("OnCellCreate", m_AttachData, SendMessageOptions.DontRequireReceiver);

        Vector3 tScale = tObj.transform.localScale;
        tObj.transform.localScale = Vector3.Scale(tScale, transform.lossyScale);

        Vector3 tPos = NewBackPosition();
        tObj.transform.localPosition = tPos;

        tObj.SendMessage("OnCellAdd", null, SendMessageOptions.DontRequireReceiver);

        m_GridCells.Add(tObj);

        if (m_GridCells.Count > 1)
        {
            m_nMaxCellIndex++;
        }
        else
        {
            m_nMaxCellIndex = 0;
        }
    }

    /// <summary>
    /// Rotates cells until the list starts at the first shown index. For example, with
    /// m_nMinCellIndex 6 and m_nMinShowIndex 2, the last cell is moved to the front 4 times. When
    /// the indices are equal, no moves happen.
    /// </summary>
    private void ArrangeCell()
    {
        if (m_GridCells.Count > 0)
        {
            // 只有0，是代表没有新产生的。这个不需要判断数量
            if (m_nMinCellIndex >= m_nMinShowIndex)
            {
                // 数据多，倒着来
                for (int i = m_nMinCellIndex - m_nMinShowIndex; i > 0; i--)
                {
                    MoveCellFront();
                }
            }
            else if (m_nMaxCellIndex < m_nMaxShowIndex)
            {
                // 数据少，正着来
                for (int i = m_nMinShowIndex - m_nMinCellIndex; i > 0; i--)
                {
                    MoveCellBack();
                }
            }
        }
    }

    /// <summary>
    /// Cell i holds data index i plus m_nMinCellIndex. OnCellShow is sent on every refresh, while
    /// OnCellHide is sent only to cells that are still active.
    /// </summary>
    private void RefreshCell()
    {
        for (int i = 0; i < m_GridCells.Count; ++i)
        {
            int nDataIndex = i + m_nMinCellIndex;

            if (nDataIndex < m_nMinShowIndex || nDataIndex > m_nMaxShowIndex || nDataIndex >= m_RefreshData.Count)
            {
                if (m_GridCells[i].activeSelf)
                {
                    m_GridCells[i].SendMessage("OnCellHide", null, SendMessageOptions.DontRequireReceiver);
                    m_GridCells[i].SetActive(false);
                }
            }
            else
            {
                m_GridCells[i].SetActive(true);
                m_GridCells[i].SendMessage("OnCellShow", m_RefreshData[nDataIndex], SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Places the moved cell one slot before the current first one. Within a line it steps back
    /// along the line. At a line start it jumps to the previous line's last slot. For example, in
    /// horizontal mode with 3 per line, index 3 at (x, y) moves to (x minus width, y minus 2
    /// heights).
    /// </summary>
    private void MoveCellFront()
    {
        if (m_GridCells.Count > 0)
        {
            Vector3 nNewPos = m_GridCells[0].transform.localPosition;

            if (m_nMinCellIndex % m_MaxPerLine != 0)
            {
                if (m_DragMode == DragMode.Horizontal)
                {
                    nNewPos.y += m_CellHeight;
                }
                else
                {
                    nNewPos.x -= m_CellWidth;
                }
            }
            else
            {
                if (m_DragMode == DragMode.Horizontal)
                {
                    nNewPos.x -= m_CellWidth;
                    nNewPos.y -= m_CellHeight * (m_MaxPerLine - 1);
                }
                else
                {
                    nNewPos.x += m_CellWidth * (m_MaxPerLine - 1);
                    nNewPos.y += m_CellHeight;
                }
            }

            GameObject tLastObj = m_GridCells[m_GridCells.Count - 1];
            m_GridCells.RemoveAt(m_GridCells.Count - 1);
            --m_nMaxCellIndex;

            tLastObj.transform.localPosition = nNewPos;
            m_GridCells.Insert(0, tLastObj);
            --m_nMinCellIndex;
        }
    }

    /// <summary>
    /// NewBackPosition runs after the front is removed and m_nMinCellIndex is raised, so max minus
    /// min still points at the last entry.
    /// </summary>
    private void MoveCellBack()
    {
        if (m_GridCells.Count > 0)
        {
            GameObject tFrontObj = m_GridCells[0];
            m_GridCells.RemoveAt(0);

            ++m_nMinCellIndex;

            Vector3 nNewPos = NewBackPosition();
            tFrontObj.transform.localPosition = nNewPos;
            m_GridCells.Add(tFrontObj);

            ++m_nMaxCellIndex;
        }
    }

    /// <summary>
    /// Gives the slot of index m_nMaxCellIndex plus 1, relative to the last cell. For example, in
    /// horizontal mode with 3 per line and max 5, index 6 starts a new column at x plus width and y
    /// plus 2 heights; otherwise y drops by one height.
    /// </summary>
    private Vector3 NewBackPosition()
    {
        Vector3 nNewPos = Vector3.zero;

        if (m_GridCells.Count > 0)
        {
            int nLastIndex = m_nMaxCellIndex - m_nMinCellIndex;
            nNewPos = m_GridCells[nLastIndex].transform.localPosition;

            int nMoveIndex = m_nMaxCellIndex + 1;

            if (nMoveIndex % m_MaxPerLine != 0)
            {
                // 判断移动方向
                if (m_DragMode == DragMode.Horizontal)
                {
                    nNewPos.y -= m_CellHeight;
                }
                else
                {
                    nNewPos.x += m_CellWidth;
                }
            }
            else
            {
                // 判断移动方向
                if (m_DragMode == DragMode.Horizontal)
                {
                    nNewPos.x += m_CellWidth;
                    nNewPos.y += m_CellHeight * (m_MaxPerLine - 1);
                }
                else
                {
                    nNewPos.x -= m_CellWidth * (m_MaxPerLine - 1);
                    nNewPos.y -= m_CellHeight;
                }
            }
        }
        else
        {
            // 初始偏移量
            nNewPos += m_Offset;
        }

        return nNewPos;
    }
}
