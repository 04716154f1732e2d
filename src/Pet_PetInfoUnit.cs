/*
 * Fills one page of a paged, overlapped pet list. When the page is selected or refreshed, it asks
 * the enclosing Pet_PetInfoListControl for data. The InitInfoList coroutine then lays out up to
 * m_nInfoCount pet items, plus empty slots and possibly an unlock-grid button for the player's own
 * list. Item and empty-slot objects are pooled and reused through occupy counters, which are reset
 * before each layout so HideAllItem can hide everything. mCellIndex holds the page this cell
 * shows; when layout ends, the page count goes to the parent grid.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Pet;

public class Pet_PetInfoUnit : UIOverlappedCell
{
    [SerializeField]
    private UISimpleGrid        m_SimpleGrid;
    [SerializeField]
    private int                 m_nInfoCount = 8;
    [SerializeField]
    private Vector3             m_VectOrgShifting = Vector3.zero;

    [SerializeField]
    private GameObject          m_GoUnlockGrid;

    [SerializeField]
    private GameObject          m_GoInfoPrefab;

    [SerializeField]
    private GameObject          m_GoEmptyGrid;

    private List<Pet_PetInfoItem> m_ListInfoItems = new List<Pet_PetInfoItem>();
    private List<GameObject>    m_ListEmptyItems = new List<GameObject>();

    /// <summary>
    /// Number of pet items on the current page; the two occupy counts below track pooled items and
    /// empty slots in use and index the next free pool entry.
    /// </summary>
    private int                 m_nShowCount;
    private int                 m_nOccupyCount;
    private int                 m_nEmptyOccupyCount;

    private Pet_PetInfoListControl m_PetInfoControl;
    private Pet_PetInfoList     m_PetInfoList;

    private Vector3             m_VectCurShifting = Vector3.zero;

    public int InfoPage
    {
        get
        {
            return mCellIndex;
        }
    }

    public int InfoCount
    {
        get
        {
            return m_nInfoCount;
        }
    }

    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {
        mParentGrid = parent;
        // Starts at index 0 and finds the list control and the list through its parents; either
        // may be null, and every use checks for that.
        mCellIndex = 0;

        if (null != m_GoUnlockGrid)
        {
            m_GoUnlockGrid.SetActive(false);
        }

        m_PetInfoControl = NGUITools.FindInParents<Pet_PetInfoListControl>(gameObject);
        m_PetInfoList = NGUITools.FindInParents<Pet_PetInfoList>(gameObject);
    }

    public override void OnCellSelect(int nCellIndex)
    {
        // Acts only when the requested index matches the one this cell holds; a mismatch is just
        // logged. Loading stays true until InitInfoList or OnCellShow clears it.
        if (mCellIndex == nCellIndex)
        {
            if (null != m_PetInfoList)
            {
                m_PetInfoList.Loading = true;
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
        m_nShowCount = 0;

        if (mCellIndex == nCellIndex)
        {
            if (null != m_PetInfoList)
            {
                m_PetInfoList.Loading = true;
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
        mCellIndex = nCellIndex;
        if (null != m_PetInfoList)
        {
            m_PetInfoList.Loading = false;
        }
    }

    public override void OnCellHide()
    {
        // Releases the page: resets the counters, cancels any pending search for this cell and
        // hides all pooled objects without destroying them.
        mCellIndex = 0;
        m_nShowCount = 0;

        if (null != m_PetInfoControl)
        {
            m_PetInfoControl.DestorySearch(this);
        }

        RecycleOccupy();
        RecycleEmptyOccupy();

        HideAllItem();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="curPage">当前页码</param>
    /// <param name="totalCount">所有查询到的数量</param>
    /// <param name="emptyCount">剩余的空位数量</param>
    /// <param name="infoList">查询到的宠物列表</param>
    public IEnumerator InitInfoList(int curPage, int totalCount, int emptyCount, List<PetBaseInfo> infoList, PetListType listType)
    {
        if (null != m_PetInfoList)
        {
            m_PetInfoList.Loading = false;
        }

        RecycleOccupy();
        RecycleEmptyOccupy();

        HideAllItem();

        // Shows at most m_nInfoCount entries; any extra entries in infoList are ignored.
        m_nShowCount = (m_nInfoCount > infoList.Count) ? infoList.Count : m_nInfoCount;

        for (int i = 0; i < m_nShowCount; ++i)
        {
            ManualArrangePos(i);

            Pet_PetInfoItem tempInfoItem = OccupyItem();
            if (null != tempInfoItem)
            {
                // Each MoveNext of the item's enumerator is followed by a yield, so item setup is
                // spread over frames, one step per frame.
                IEnumerator itor = tempInfoItem.InitPetInfoItem(infoList[i], m_PetInfoControl, listType);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        if (listType == PetListType.FromMyPet)
        {
            bool tempNeedShowUnlockBtn = false;

            // Fills the rest of the page with empty slots, capped by the free space. With 8 per
            // page and 5 pets, emptyCount 10 gives 3 empty slots and no unlock button, while
            // emptyCount 2 gives 2 empty slots and the unlock button in the eighth position.
            int tempEmptyCount = emptyCount;
            if (tempEmptyCount >= m_nInfoCount - m_nShowCount)
            {
                tempEmptyCount = m_nInfoCount - m_nShowCount;
            }
            else
            {
                tempNeedShowUnlockBtn = true;
            }

            for (int i = 0; i < tempEmptyCount; ++i)
            {
                ManualArrangePos(i + m_nShowCount);

                GameObject tempEmptyItem = OccupyEmptyItem();
                if (null != tempEmptyItem)
                {
                    tempEmptyItem.transform.localPosition = m_VectCurShifting;
                }
            }

            // The unlock button also needs PetData's grid count to be below its maximum.
            if (tempNeedShowUnlockBtn &&
                PetData.m_nPetGridCount < PetData.m_nPetGridMaxCount)
            {
                ManualArrangePos(tempEmptyCount + m_nShowCount);

                m_GoUnlockGrid.SetActive(true);
                m_SimpleGrid.AddItemToGrid(m_GoUnlockGrid);
                m_GoUnlockGrid.transform.localPosition = m_VectCurShifting;
                m_GoUnlockGrid.transform.localScale = Vector3.one;
            }
            else
            {
                m_GoUnlockGrid.SetActive(false);
            }
        }
        else
        {
            if (null != m_GoUnlockGrid)
            {
                m_GoUnlockGrid.SetActive(false);
            }
        }

        mCellIndex = curPage;
        // Ceiling division: 17 results at 8 per page give 3 pages and 16 give 2; Awake keeps
        // m_nInfoCount at least 1, so this never divides by zero.
        int tempTotalPage = ((totalCount % m_nInfoCount == 0) ? (totalCount / m_nInfoCount) : (totalCount / m_nInfoCount + 1));

        if (null != mParentGrid)
        {
            mParentGrid.SyncCell(curPage, tempTotalPage);
        }
    }

    /// <summary>
    /// 更改宠物名字
    /// </summary>
    public void RefreshInfoList_PetName(uint petID, string newName)
    {
        // Searches every pooled item, including hidden ones past the occupy count, and stops at
        // the first matching pet ID.
        for (int i = 0, iMax = m_ListInfoItems.Count; i < iMax; ++i)
        {
            Pet_PetInfoItem tempItem = m_ListInfoItems[i];

            if (null != tempItem)
            {
                if (tempItem.InfoItemPetID == petID)
                {
                    tempItem.RefreshPetName(newName);
                    break;
                }
            }
            else
            {
                Debug.LogError("Pet_PetInfoUnit RefreshInfoList_PetName failed.Pet_PetInfoItem can not be null.");
            }
        }
    }

    // Use this for initialization
    private void Awake()
    {
        if (m_nInfoCount < 1)
        {
            m_nInfoCount = 1;
        }
    }

    private void OnDestroy()
    {
        if (null != m_PetInfoControl)
        {
            m_PetInfoControl.DestorySearch(this);
        }
    }

    /// <summary>
    /// 请求查询
    /// </summary>
    private void RequestInit()
    {
        if (null != m_PetInfoControl)
        {
            m_PetInfoControl.RequestSearch(this);
        }
    }

    private void HideAllItem()
    {
        if (null != m_GoUnlockGrid)
        {
            m_GoUnlockGrid.SetActive(false);
        }

        // Starts at the occupy counts, so only unused pool entries are hidden; callers reset the
        // counts first to hide everything.
        for (int i = m_nOccupyCount, iMax = m_ListInfoItems.Count; i < iMax; ++i)
        {
            m_ListInfoItems[i].ClearPetInfoItem();
            m_ListInfoItems[i].gameObject.SetActive(false);
        }

        for (int i = m_nEmptyOccupyCount, iMax = m_ListEmptyItems.Count; i < iMax; ++i)
        {
            m_ListEmptyItems[i].SetActive(false);
        }
    }

    private void RecycleEmptyOccupy()
    {
        m_nEmptyOccupyCount = 0;
    }

    private void RecycleOccupy()
    {
        m_nOccupyCount = 0;
    }

    private GameObject OccupyEmptyItem()
    {
        GameObject itemInfo = null;

        // Reuses the next pooled slot if one exists; otherwise it instantiates one and adds it to
        // the grid and the pool. The counter rises either way.
        if (m_nEmptyOccupyCount < m_ListEmptyItems.Count)
        {
            itemInfo = m_ListEmptyItems[m_nEmptyOccupyCount];
            itemInfo.gameObject.SetActive(true);
            itemInfo.transform.localPosition = m_VectCurShifting;
            ++m_nEmptyOccupyCount;
        }
        else
        {
            itemInfo = GameObject.Instantiate(m_GoEmptyGrid, m_GoEmptyGrid.transform.position, m_GoEmptyGrid.transform.rotation) as GameObject;
            m_SimpleGrid.AddItemToGrid(itemInfo);
            m_ListEmptyItems.Add(itemInfo);
            GlobalFunc.SetFont(itemInfo);
            ++m_nEmptyOccupyCount;
        }

        return itemInfo;
    }

    private Pet_PetInfoItem OccupyItem()
    {
        Pet_PetInfoItem itemInfo = null;

        if (m_nOccupyCount < m_ListInfoItems.Count)
        {
            itemInfo = m_ListInfoItems[m_nOccupyCount];

            itemInfo.gameObject.SetActive(true);
            itemInfo.transform.localPosition = m_VectCurShifting;

            ++m_nOccupyCount;
        }
        else
        {
            // A new copy is kept only if it carries Pet_PetInfoItem; otherwise it is destroyed and
            // null is returned, which InitInfoList skips.
            GameObject go = GameObject.Instantiate(m_GoInfoPrefab, m_GoInfoPrefab.transform.position, m_GoInfoPrefab.transform.rotation) as GameObject;
            if (null != go)
            {
                itemInfo = go.GetComponent<Pet_PetInfoItem>();
                if (null != itemInfo)
                {
                    m_SimpleGrid.AddItemToGrid(go);
                    itemInfo.transform.localPosition = m_VectCurShifting;

                    m_ListInfoItems.Add(itemInfo);
                    GlobalFunc.SetFont(go);

                    ++m_nOccupyCount;
                }
                else
                {
                    GameObject.Destroy(go);
                }
            }
        }

        return itemInfo;
    }

    private void ManualArrangePos(int index)
    {
        // Turns a slot index into a position row by row: with MaxPerLine 4, index 5 gives column 1
        // and row 1, so x is one cell width and y is minus one cell height. x and y are replaced,
        // so only the z of m_VectOrgShifting carries over.
        Vector3 vectPos = m_VectOrgShifting;

        int iX = index % m_SimpleGrid.MaxPerLine;
        int iY = index / m_SimpleGrid.MaxPerLine;

        vectPos.x = iX * m_SimpleGrid.CellWidth;
        vectPos.y = (-iY) * m_SimpleGrid.CellHeight;

        // Stored rather than returned; OccupyItem, OccupyEmptyItem and the unlock-button placement
        // read m_VectCurShifting, so this must run before each of them.
        m_VectCurShifting = vectPos;
    }

    private void OnClickUnlockGridBtn()
    {
        if (null != m_PetInfoControl)
        {
            m_PetInfoControl.UnlockGrid();
        }
    }
}
