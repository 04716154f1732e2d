/*
 * One page of the overlapped room grid, holding a fixed number of room items laid out by a
 * UISimpleGrid. The grid drives it through the cell callbacks: create builds the items, select or
 * refresh clears them, turns on the list's loading state and asks the lobby control to search for
 * this page, and hide drops that search. When results arrive, InitRooms fills the first rooms one
 * step per frame, clears the rest, then reports the page and page count back to the grid.
 * mCellIndex holds the page number and mShowCount how many items hold data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;

[RequireComponent(typeof(UISimpleGrid))]
public class LobbyUI_DRoomUnit : UIOverlappedCell
{
    [SerializeField]
    GameObject m_RoomPrefab;

    [SerializeField]
    int m_RoomCount = 9;
    [SerializeField]
    UISimpleGrid m_SimpleGrid;
    [SerializeField]
    Vector3 m_Shifting = Vector3.zero;

    int mShowCount = 0;
    LobbyUI_DRoomItem[] mRoomArr;
    LobbyUI_Ctrl mLobbyControl;
    LobbyUI_DRoomList mRoomList;

    public int RoomPage
    {
        get
        {
            return mCellIndex;
        }
    }

    void Awake()
    {
        // Clamped to at least one so the item array is never empty and the page-count division in
        // InitRooms never divides by zero.
        if (m_RoomCount < 1)
        {
            m_RoomCount = 1;
        }
    }

    void OnDestroy()
    {
        if (mLobbyControl != null)
        {
            mLobbyControl.DestorySearch(this);
        }
    }

    void CreateRooms()
    {
        // Earlier items are destroyed first, so a repeated create starts from an empty set; the
        // array itself is reused with its first length.
        if (mRoomArr != null)
        {
            for (int n = 0; n < mRoomArr.Length; ++n)
            {
                if (mRoomArr[n] != null)
                {
                    Destroy(mRoomArr[n].gameObject);
                    mRoomArr[n] = null;
                }
            }
        }

        if (m_RoomPrefab != null)
        {
            if (mRoomArr == null)
            {
                mRoomArr = new LobbyUI_DRoomItem[m_RoomCount];
            }
            for (int n = 0; n < m_RoomCount; ++n)
            {
                GameObject cell = (GameObject)Instantiate(m_RoomPrefab, m_RoomPrefab.transform.position, m_RoomPrefab.transform.rotation);
                if (cell != null)
                {
                    LobbyUI_DRoomItem room = cell.GetComponent<LobbyUI_DRoomItem>();
                    if (room != null)
                    {
                        m_SimpleGrid.AddItemToGrid(cell, m_Shifting);
                        // Odd-indexed items get the right-hand background, e.g. items 1, 3, 5 and
                        // 7 of nine.
                        if (n % 2 != 0)
                        {
                            room.SetBackgroundToRight();
                        }
                        room.SetControl(mLobbyControl);
                        mRoomArr[n] = room;
                    }
                    else
                    {
                        // An instance without a LobbyUI_DRoomItem is discarded and its array slot
                        // stays null.
                        Destroy(cell);
                    }
                }
            }
        }
    }

    void RequestInit()
    {
        if (mLobbyControl != null)
        {
            mLobbyControl.RequestSearch(this);
        }
    }

    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {
        mParentGrid = parent;
        // The page starts at zero whatever nCellIndex is; OnCellShow and InitRooms set the real
        // page later.
        mCellIndex = 0;
        mLobbyControl = NGUITools.FindInParents<LobbyUI_Ctrl>(gameObject);
        mRoomList = NGUITools.FindInParents<LobbyUI_DRoomList>(gameObject);
        CreateRooms();
    }

    public override void OnCellSelect(int nCellIndex)
    {
        // Only a select for the page this cell already holds starts a search; a mismatch is only
        // logged.
        if (mCellIndex == nCellIndex)
        {
            if (mRoomList != null)
            {
                mRoomList.Loading = true;
            }
            RequestInit();
        }
        else
        {
            Debug.LogError("Overlapped cell select error!");
        }
    }

    public override void OnCellRefresh(int nCellIndex)
    {
        // All items are cleared and hidden before the new search, so stale rooms never stay
        // visible during the reload.
        mShowCount = 0;
        for (int n = 0; n < m_RoomCount; ++n)
        {
            LobbyUI_DRoomItem room = mRoomArr[n].GetComponent<LobbyUI_DRoomItem>();
            if (room != null)
            {
                room.ClearRoom();
            }
            mRoomArr[n].gameObject.SetActive(false);
        }
        if (mCellIndex == nCellIndex)
        {
            if (mRoomList != null)
            {
                mRoomList.Loading = true;
            }
            RequestInit();
        }
        else
        {
            Debug.LogError("Overlapped cell refresh error!");
        }
    }

    public override void OnCellShow(int nCellIndex)
    {
        // Shows the first mShowCount items filled by the last InitRooms and hides the rest; after
        // a refresh or hide mShowCount is zero, so every item is hidden.
        mCellIndex = nCellIndex;
        if (mRoomList != null)
        {
            mRoomList.Loading = false;
        }

        int n = 0;
        for (; n < mShowCount; ++n)
        {
            mRoomArr[n].gameObject.SetActive(true);
            mRoomArr[n].ShowRoom();
        }
        for (; n < m_RoomCount; ++n)
        {
            mRoomArr[n].gameObject.SetActive(false);
        }
    }

    public override void OnCellHide()
    {
        // Resets the cell to an empty page zero and cancels its pending search with the lobby
        // control.
        mCellIndex = 0;
        mShowCount = 0;
        if (mLobbyControl != null)
        {
            mLobbyControl.DestorySearch(this);
        }
        for (int n = 0; n < m_RoomCount; ++n)
        {
            LobbyUI_DRoomItem room = mRoomArr[n].GetComponent<LobbyUI_DRoomItem>();
            if (room != null)
            {
                room.ClearRoom();
            }
            mRoomArr[n].gameObject.SetActive(false);
        }
    }

    public IEnumerator InitRooms(int nCurPage, int nTotalCount, List<PrideLor.Client.Network.Lantern.RoomBriefInfo> listRooms)
    {
        // At most one page of rooms is shown: with nine slots and 12 rooms listed, 9 are shown;
        // with 4 listed, the last 5 items are cleared.
        mShowCount = m_RoomCount > listRooms.Count ? listRooms.Count : m_RoomCount;
        if (mRoomList != null)
        {
            mRoomList.Loading = false;
        }

        int nIndex = 0;
        while (nIndex < mShowCount)
        {
            mRoomArr[nIndex].gameObject.SetActive(true);
            LobbyUI_DRoomItem curRoom = mRoomArr[nIndex].GetComponent<LobbyUI_DRoomItem>();
            if (curRoom != null)
            {
                // Each room's update is stepped inline, yielding one frame per step, so rooms fill
                // in one after another across frames.
                IEnumerator itor = curRoom.UpdateRoom(listRooms[nIndex]);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
            ++nIndex;
        }
        while (nIndex < m_RoomCount)
        {
            LobbyUI_DRoomItem curRoom = mRoomArr[nIndex].GetComponent<LobbyUI_DRoomItem>();
            if (curRoom != null)
            {
                curRoom.ClearRoom();
            }
            mRoomArr[nIndex].gameObject.SetActive(false);
            ++nIndex;
        }

        mCellIndex = nCurPage;
        // Ceiling division: 27 rooms over 9 slots gives 26/9+1 = 3 pages, 28 gives 4, and a total
        // of zero still gives 1.
        int nTotalPage = (nTotalCount - 1) / m_RoomCount + 1;
        if (mParentGrid != null)
        {
            mParentGrid.SyncCell(nCurPage, nTotalPage);
        }

        yield break;
    }
}
