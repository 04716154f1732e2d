/*
 * Declares the abstract callbacks a UIOverlappedGrid cell must implement, and holds the parent
 * grid and cell index for subclasses.
 */
using UnityEngine;

public abstract class UIOverlappedCell : MonoBehaviour
{
    protected UIOverlappedGrid mParentGrid = null;
    protected int mCellIndex;

    public abstract void OnCellCreate(UIOverlappedGrid parent, int nCellIndex);

    public abstract void OnCellSelect(int nCellIndex);

    public abstract void OnCellRefresh(int nCellIndex);

    public abstract void OnCellShow(int nCellIndex);

    public abstract void OnCellHide();
}
