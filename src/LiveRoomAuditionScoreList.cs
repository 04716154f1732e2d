/*
 * Wraps the paged audition score grid with a loading overlay. HasInit records that ReinitList has
 * built the grid, so a later open can just call ShowList. The Loading setter toggles the spinner
 * and the input-blocking collider together.
 */
using UnityEngine;

public class LiveRoomAuditionScoreList : MonoBehaviour
{
    [SerializeField]
    private UIOverlappedGrid m_Grid;

    [SerializeField]
    private UISprite m_LoadingAni;
    [SerializeField]
    private BoxCollider m_LoadingBlock;

    private bool m_bHasInit;
    public bool HasInit
    {
        get { return m_bHasInit; }
        set { m_bHasInit = value; }
    }

    private bool m_bLoading;
    public bool Loading
    {
        // The property has only a setter. The spinner and the blocker are always shown or hidden
        // as a pair.
        set 
        {
            m_bLoading = value;
            m_LoadingAni.gameObject.SetActive(m_bLoading); 
            m_LoadingBlock.gameObject.SetActive(m_bLoading); 
        }
    }

    public void ReinitList(int nPage)
    {
        m_bHasInit = true;
        m_Grid.InitGrid(nPage);
    }

    public void ShowList()
    {
        m_Grid.ShowGrid();
    }

    public void RefreshCurrent()
    {
        m_Grid.RefreshCell();
    }

}
