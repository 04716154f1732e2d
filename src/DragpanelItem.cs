/// <summary>
/// A row of a draggable panel's grid that a DragpanelItemCache reuses.
/// </summary>
public class DragpanelItem : CacheItemBase
{
}
