/*
 * A room page that lives as a cell of the overlapped grid. OnCellCreate finds LiveLobbyUI_Ctrl and
 * the room list above the page, then builds the room items. Select and refresh put up the loading
 * cover and call RequestSearch on the control, which answers through InitRooms. InitRooms shows up
 * to m_RoomCount rooms, hides the rest, stores the page and tells the parent grid the page count,
 * and OnCellShow shows the stored count again.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

/// <summary>
/// One page of the live lobby's room grid: up to m_RoomCount live rooms. The pattern of
/// LobbyUI_DRoomUnit; the page asks LiveLobbyUI_Ctrl for its rooms when selected or refreshed.
/// </summary>
[RequireComponent(typeof(UISimpleGrid))]
public class LiveLobbyUI_DRoomUnit : UIOverlappedCell
{
    [SerializeField]
    GameObject m_RoomPrefab;

    [SerializeField]
    int m_RoomCount = 6;
    [SerializeField]
    UISimpleGrid m_SimpleGrid;
    [SerializeField]
    Vector3 m_Shifting = Vector3.zero;

    int mShowCount = 0;
    LiveLobbyUI_DRoomItem[] mRoomArr;
    LiveLobbyUI_Ctrl mLobbyControl;
    LiveLobbyUI_DRoomList mRoomList;

    public int RoomPage
    {
        get
        {
            return mCellIndex;
        }
    }

    void Awake()
    {
        // There is always at least one room per page, since InitRooms divides by m_RoomCount.
        if (m_RoomCount < 1)
        {
            m_RoomCount = 1;
        }
    }

    /// <summary>
    /// Only the unit still waiting drops the search: the new units of a list made anew (whose old
    /// units go at the end of the frame) keep theirs.
    /// </summary>
    void OnDestroy()
    {
        if (mLobbyControl != null && mLobbyControl.RequestRoomUnit == this)
        {
            mLobbyControl.DestorySearch();
        }
    }

    void CreateRooms()
    {
        mRoomArr = new LiveLobbyUI_DRoomItem[m_RoomCount];
        for (int n = 0; n < m_RoomCount; ++n)
        {
            // A copy without LiveLobbyUI_DRoomItem is destroyed and its slot is left null, which
            // HideRooms and InitRooms skip.
            GameObject cell = (GameObject)Instantiate(m_RoomPrefab, m_RoomPrefab.transform.position, m_RoomPrefab.transform.rotation);
            LiveLobbyUI_DRoomItem room = cell.GetComponent<LiveLobbyUI_DRoomItem>();
            if (room != null)
            {
                m_SimpleGrid.AddItemToGrid(cell, m_Shifting);
                // mLobbyControl is found before this call in OnCellCreate; without that, the rooms
                // would be handed null.
                room.SetControl(mLobbyControl);
                mRoomArr[n] = room;
            }
            else
            {
                Destroy(cell);
            }
        }
    }

    void HideRooms(int from)
    {
        for (int n = from; n < m_RoomCount; ++n)
        {
            if (mRoomArr[n] != null)
            {
                mRoomArr[n].ClearRoom();
                mRoomArr[n].gameObject.SetActive(false);
            }
        }
    }

    void RequestInit()
    {
        if (mRoomList != null)
        {
            mRoomList.Loading = true;
        }
        if (mLobbyControl != null)
        {
            mLobbyControl.RequestSearch(this);
        }
    }

    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {
        mParentGrid = parent;
        mCellIndex = 0;
        mLobbyControl = NGUITools.FindInParents<LiveLobbyUI_Ctrl>(gameObject);
        mRoomList = NGUITools.FindInParents<LiveLobbyUI_DRoomList>(gameObject);
        CreateRooms();
    }

    public override void OnCellSelect(int nCellIndex)
    {
        RequestInit();
    }

    public override void OnCellRefresh(int nCellIndex)
    {
        // The page is emptied and hidden first, so old rooms don't show while the new page loads.
        mShowCount = 0;
        HideRooms(0);
        RequestInit();
    }

    public override void OnCellShow(int nCellIndex)
    {
        mCellIndex = nCellIndex;
        if (mRoomList != null)
        {
            // Showing the stored rooms also lifts the loading cover.
            mRoomList.Loading = false;
        }
        for (int n = 0; n < mShowCount; ++n)
        {
            mRoomArr[n].gameObject.SetActive(true);
            mRoomArr[n].ShowRoom();
        }
        HideRooms(mShowCount);
    }

    public override void OnCellHide()
    {
        mCellIndex = 0;
        mShowCount = 0;
        if (mLobbyControl != null)
        {
            // Unlike OnDestroy, hiding drops the control's search whichever unit asked for it.
            mLobbyControl.DestorySearch();
        }
        HideRooms(0);
    }

    public void InitRooms(int nCurPage, int nTotalCount, List<LiveRoomBriefInfo> listRooms)
    {
        // The count is the lesser of the page size and the list length: 4 rooms on a page of 6
        // show 4 and clear slots 4 and 5.
        mShowCount = m_RoomCount > listRooms.Count ? listRooms.Count : m_RoomCount;
        if (mRoomList != null)
        {
            mRoomList.Loading = false;
        }
        for (int n = 0; n < mShowCount; ++n)
        {
            if (mRoomArr[n] != null)
            {
                mRoomArr[n].gameObject.SetActive(true);
                mRoomArr[n].UpdateRoom(listRooms[n]);
            }
        }
        HideRooms(mShowCount);

        mCellIndex = nCurPage;
        // 13 rooms at 6 a page give 12 / 6 + 1 = 3 pages; 0 rooms give -1 / 6 + 1 = 1, since
        // integer division rounds toward zero.
        int nTotalPage = (nTotalCount - 1) / m_RoomCount + 1;
        if (mParentGrid != null)
        {
            mParentGrid.SyncCell(nCurPage, nTotalPage);
        }
    }
}
