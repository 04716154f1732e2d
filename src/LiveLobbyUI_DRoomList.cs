/*
 * Owns the grid of room pages and the loading cover. Setting Loading on shows the spinner and the
 * blocking collider. Setting it off hides them and starts a 30-second countdown, after which
 * Update refreshes the current page; that page's reply turns Loading off again and restarts the
 * countdown.
 */
using UnityEngine;

/// <summary>
/// The paged room grid of the live lobby with its loading cover and 30-second refresh, as
/// LobbyUI_DRoomList.
/// </summary>
public class LiveLobbyUI_DRoomList : MonoBehaviour
{
    [SerializeField]
    UIOverlappedGrid m_RoomGrid;

    [SerializeField]
    UISprite m_LoadingAni;
    [SerializeField]
    BoxCollider m_LoadingBlock;


    bool m_bHasInit = false;
    public bool HasInit
    {
        get
        { return m_bHasInit; }
        set
        { m_bHasInit = value; }
    }

    bool m_bLoading = false;
    public bool Loading
    {
        set
        {
            m_bLoading = value;
            if (!m_bLoading)
            {
                m_RefreshTime = 30.0f;
            }
            m_LoadingAni.gameObject.SetActive(m_bLoading);
            m_LoadingBlock.gameObject.SetActive(m_bLoading);
        }
    }

    float m_RefreshTime = 0.0f;
    // Update is called once per frame
    void Update()
    {
        // The countdown starts at 0, so no refresh happens before the first load ends.
        if (m_RefreshTime > 0.0f)
        {
            m_RefreshTime -= Time.deltaTime;
            if (m_RefreshTime <= 0.0f)
            {
                RefreshCurrent();
            }
        }
    }

    public void ReinitList(int nPage)
    {
        // HasInit turns true on the first build of the list.
        m_bHasInit = true;
        m_RoomGrid.InitGrid(nPage);
    }

    public void ShowList()
    {
        m_RoomGrid.ShowGrid();
    }

    public void RefreshCurrent()
    {
        m_RoomGrid.RefreshCell();
    }
}
