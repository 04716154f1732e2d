using System.Collections.Generic;
using PrideLor.Client.Network.Activity;
using UnityEngine;

public class FestivalUI_BlessList : MonoBehaviour
{
    [SerializeField]
    private FestivalUI_Control m_Control;

    [SerializeField]
    private UIDraggablePanel m_DragPanel;

    [SerializeField]
    private UIDraggableGrid m_BlessGrid;

    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;

    /// <summary>
    /// Attach order sets the indices that cells read in OnCellCreate, so the control must stay
    /// first and the panel second. Attached on Awake: a window shown again fills the list in the
    /// frame it is made, before any Start.
    /// </summary>
    void Awake()
    {
        m_BlessGrid.InitOffset(m_Shifting);
        m_BlessGrid.AttachData(m_Control);
        m_BlessGrid.AttachData(m_DragPanel);
    }

    /// <summary>
    /// Full rebuild: clearing and refreshing first empties the grid, and the position is reset both
    /// before and after filling, so the list opens at the top.
    /// </summary>
    public void InitBlessList()
    {
        m_BlessGrid.ClearData();
        m_BlessGrid.RefreshGrid();
        m_DragPanel.ResetPosition();

        List<FestivalBlessItem> itemList = AllActivityData.m_BlessInfo.m_BlessItemList; 
        foreach(FestivalBlessItem info in itemList)
        {
            m_BlessGrid.AddData(info);
        }
        m_BlessGrid.RefreshGrid();
        m_DragPanel.ResetPosition();
    }

    /// <summary>
    /// Rebuilds the data without resetting the scroll position, so the current view stays where it
    /// is after an update.
    /// </summary>
    public void RefreshList()
    {
        m_BlessGrid.ClearData();

        List<FestivalBlessItem> itemList = AllActivityData.m_BlessInfo.m_BlessItemList;
        foreach (FestivalBlessItem info in itemList)
        {
            m_BlessGrid.AddData(info);
        }
        m_BlessGrid.RefreshGrid();
    }
}
