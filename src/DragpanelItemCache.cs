using UnityEngine;

/// <summary>
/// Pool of rows for a draggable panel: a new row takes the next cell of the grid, so reused rows
/// keep their places in list order.
/// </summary>
public class DragpanelItemCache<T> : ItemCache<T> where T : DragpanelItem
{
    private UISimpleGrid m_Grid;

    public DragpanelItemCache(GameObject prefab, UISimpleGrid grid) : base(prefab)
    {
        m_Grid = grid;
    }

    protected override void PlaceNewItem(GameObject go)
    {
        m_Grid.AddItemToGrid(go);
    }
}
