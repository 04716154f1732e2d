/*
 * Prepares the shop's draggable grid: Start sets its offset and attaches the shop and drag panel,
 * and InitGirdList empties the grid and resets the scroll position.
 */
using UnityEngine;


public class MyDanceGroupUI_ShopItemList : MonoBehaviour
{
    [SerializeField]
    protected MyDanceGroupUI_Shop m_control;
    [SerializeField]
    protected UIDraggablePanel m_dragPanel;
    [SerializeField]
    protected UIDraggableGrid m_dragGrid;
    [SerializeField]
    protected Vector3 m_shifting = Vector3.zero;

    void Start()
    {
        m_dragGrid.InitOffset(m_shifting);
        // This order gives MyDanceGroupUI_ShopItem.OnCellCreate the shop at index 0 and the panel
        // at index 1.
        m_dragGrid.AttachData(m_control);
        m_dragGrid.AttachData(m_dragPanel);
    }

    public void InitGirdList()
    {
        m_dragGrid.ClearData();
        m_dragGrid.RefreshGrid();
        m_dragPanel.ResetPosition();
    }
}
