using UnityEngine;

/// <summary>
/// The bag's paged list: a grid of ItemBag_ItemUnit pages, with a spinner while a page loads.
/// </summary>
public class ItemBag_ItemList : MonoBehaviour
{
    [SerializeField]
    private UIOverlappedGrid m_Grid;

    [SerializeField]
    private UISprite m_LoadingAni;

    public bool Loading
    {
        set { m_LoadingAni.gameObject.SetActive(value); }
    }

    public void ReinitList(int nPage)
    {
        m_Grid.InitGrid(nPage);
    }

    public void RefreshCurrent()
    {
        m_Grid.RefreshCell();
    }
}
