using UnityEngine;

/// <summary>
/// The paged blessing ranking of the wedding hall, with its loading cover, in the pattern of
/// WeddingHallUI_WeddingRoomList.
/// </summary>
public class WeddingHallUI_RankingList : MonoBehaviour
{
    [SerializeField]
    UIOverlappedGrid m_RankGrid = null;
    [SerializeField]
    UISprite m_LoadingAni = null;
    [SerializeField]
    BoxCollider m_LoadingBlock = null;

    bool m_HasInit = false;
    public bool HasInit
    {
        get { return m_HasInit; }
        set { m_HasInit = value; }
    }

    public bool Loading
    {
        set
        {
            m_LoadingAni.gameObject.SetActive(value);
            m_LoadingBlock.gameObject.SetActive(value);
        }
    }

    public void ReinitList(int nPage)
    {
        m_HasInit = true;
        m_RankGrid.InitGrid(nPage);
    }

    public void RefreshCurrent()
    {
        m_RankGrid.RefreshCell();
    }
}
