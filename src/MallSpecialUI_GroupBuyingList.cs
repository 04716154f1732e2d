/*
 * Wraps the overlapped grid that holds the group-buying pages, shows a loading spinner with an
 * input-blocking collider while a page loads, and refreshes the current page on a timer. The
 * Loading setter arms that timer: when loading ends in the on-sale state, RefreshCurrent runs 30
 * seconds later, while starting a load or any other state cancels it.
 */
using UnityEngine;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network;

public class MallSpecialUI_GroupBuyingList : MonoBehaviour
{
    [SerializeField]
    private UIOverlappedGrid m_GroupBuyingGrid;
    [SerializeField]
    private UISprite m_LoadingAni;
    [SerializeField]
    private BoxCollider m_LoadingBlock;

    private bool m_HasInit = false;

    private bool m_Loading = false;
    private float m_RefreshTime = 30f;

    public bool HasInit
    {
        get
        {
            return m_HasInit;
        }
        set
        {
            m_HasInit = value;
        }
    }

    public bool Loading
    {
        set
        {
            m_Loading = value;
            if(!m_Loading && MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.OnSale)
            {
                m_RefreshTime = 30f;
            }
            else
            {
                m_RefreshTime = 0f;
            }
            m_LoadingAni.gameObject.SetActive(m_Loading);
            m_LoadingBlock.gameObject.SetActive(m_Loading);
        }
    }

    private void Update()
    {
        if(m_RefreshTime > 0f)
        {
            m_RefreshTime -= Time.deltaTime;
            if(m_RefreshTime <= 0f)
            {
                RefreshCurrent();
            }
        }
    }

    /// <summary>
    /// The page count is used only on the first call; later calls rebuild the existing grid.
    /// </summary>
    public void ReinitList(int nPage)
    {
        if(!m_HasInit)
        {
            m_HasInit = true;
            m_GroupBuyingGrid.InitGrid(nPage);
        }
        else
        {
            m_GroupBuyingGrid.ReInitGrid();
        }
    }

    public void ShowList()
    {
        m_GroupBuyingGrid.ShowGrid();
    }

    public void RefreshCurrent()
    {
        m_GroupBuyingGrid.RefreshCell();
    }
}
