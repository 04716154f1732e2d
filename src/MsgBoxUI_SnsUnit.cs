using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One overlapped cell shows one page. Item objects are pooled in m_ListItem and reused across
/// pages.
/// </summary>
public class MsgBoxUI_SnsUnit : UIOverlappedCell
{
    [SerializeField]
    private MsgBoxUI_SnsItem m_preItem;             // Prefab of MsgBoxUI_SnsItem.
    [SerializeField]
    private UISimpleGrid m_selfGrid;                // Unit grid.

    private MsgBoxUI_SnsList m_ItemList;            // Grid manager.
    private int m_nUsePos = 0;                      // Use position.

    private List<MsgBoxUI_SnsItem> m_ListItem                = new List<MsgBoxUI_SnsItem>();        // MsgBoxUI_SnsItem list.
    private Dictionary<uint, MsgBoxUI_SnsItem> m_DicID2Item  = new Dictionary<uint, MsgBoxUI_SnsItem>();

    #region External List Control
    /// <summary>
    /// Unit index #.
    /// </summary>
    public int CurPage { get { return mCellIndex; } }
    #endregion External List Control

    /// <summary>
    /// Create this cell.
    /// </summary>
    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {
        mParentGrid = parent;
        // The index stays 0 until the cell is shown.
        mCellIndex = 0;
        m_ItemList = NGUITools.FindInParents<MsgBoxUI_SnsList>(gameObject);
    }

    /// <summary>
    /// When this cell selected.
    /// </summary>
    public override void OnCellSelect(int nCellIndex)
    {
        // Acts only when the index matches the one set at show time. A mismatch is logged and
        // loads nothing.
        if (mCellIndex == nCellIndex)
        {
            m_ItemList.ChangeCurUnit(this);
        }
        else
        {
            Debug.LogError("Overlapped cell select error!");
        }
    }

    /// <summary>
    /// Refresh this cell index.
    /// </summary>
    public override void OnCellRefresh(int nCellIndex)
    {
        if (mCellIndex == nCellIndex)
        {
            m_ItemList.ChangeCurUnit(this);
        }
        else
        {
            Debug.LogError("Overlapped cell refresh error!");
        }
    }

    /// <summary>
    /// When this cell shows.
    /// </summary>
    public override void OnCellShow(int nCellIndex)
    {
        // CurPage reads this index, so the shown index decides which page is loaded.
        mCellIndex = nCellIndex;
    }

    /// <summary>
    /// When this cell hides.
    /// </summary>
    public override void OnCellHide()
    {
        // Hiding resets the index and hides the pooled items but keeps them for reuse.
        mCellIndex = 0;
        HideAllItem();
    }

    void OnDestory()
    {
        m_selfGrid.DestoryItems();
    }

    void OnDisable()
    {
        // Disabling the object counts as hiding the cell.
        OnCellHide();
    }

    #region External Control Callback

    /// <summary>
    /// Create all items.
    /// </summary>
    /// <param name="snsIDList"> All snses. </param>
    public void CreateSnsItems(List<uint> snsIDList, int nPage, int nMaxPage)
    {
        // The pool cursor restarts, so pooled items are reused from the first one.
        m_nUsePos = 0;
        m_DicID2Item.Clear();
        for (int i = 0; i < snsIDList.Count; ++i)
        {
            // An ID without cached info is logged and takes no pooled item, so the entries after
            // it move up one slot.
            MsgSnsInfo tmpSnsInfo = MsgBoxData.GetSnsInfo(snsIDList[i]);

            // Check sns can not be null.
            if (tmpSnsInfo != null)
            {
                // Create this item node.
                MsgBoxUI_SnsItem tmpSnsItem = GetEmptyItemNode();
                // The new-state lookup is made only when an item was obtained.
                if (tmpSnsItem != null)
                {
                    // Check msg box has new.
                    bool tmpIsNew = MsgBoxData.isNewSns(snsIDList[i]);

                    tmpSnsItem.InitSnsItem(tmpSnsInfo, tmpIsNew);
                }
            }
            else
            {
                Debug.LogError("MsgBoxUI_SnsUnit CreateSnsItems, MsgSnsInfo can not be null. ID = " + snsIDList[i]);
            }
        }

        // The rest of nodes should be free.
        FreeEmptyItemNode(snsIDList.Count);
        // The grid is told the current page and the page total.
        mParentGrid.SyncCell(nPage, nMaxPage);
    }

    /// <summary>
    /// Get a empty node from item node list. Create new one when not enough.
    /// </summary>
    /// <returns> GetEmptyItemNode after get it. </returns>
    private MsgBoxUI_SnsItem GetEmptyItemNode()
    {
        MsgBoxUI_SnsItem returnObj = null;

        // If not enough, create.
        if (m_ListItem.Count <= m_nUsePos)
        {
            // A new item is created only when the cursor has reached the pool size. The new item
            // joins both the pool and the grid.
            GameObject tmpPlanetObj = (GameObject)Instantiate(m_preItem.gameObject);

            // Check planet obj is not null.
            if (tmpPlanetObj != null)
            {
                // Scale is reset to one after instantiation.
                tmpPlanetObj.transform.localScale = Vector3.one;
                returnObj = tmpPlanetObj.GetComponent<MsgBoxUI_SnsItem>();
                m_ListItem.Add(returnObj);

                m_selfGrid.AddItemToGrid(tmpPlanetObj);
            }
        }
        // If have enough or more, get node from list.
        else
        {
            // The existing pooled item at the cursor is reused.
            returnObj = m_ListItem[m_nUsePos];
        }

        if (returnObj != null)
        {
            returnObj.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError("MsgBoxUI_SnsUnit GetEmptyItemNode, returnObj can not be null.");
        }

        // The cursor moves on even for a null item.
        m_nUsePos++;

        return returnObj;
    }

    public void FreeEmptyItemNode(int nPos)
    {
        m_nUsePos = 0;
        // Hiding starts at the ID count, not at the number of items filled. For example, 5 IDs
        // with one skipped leave the fifth pooled item showing, with its old data if it was used
        // before.
        if (nPos >= m_ListItem.Count)
            return;

        for (int i = nPos; i < m_ListItem.Count; ++i)
        {
            m_ListItem[i].gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Hide all item.
    /// </summary>
    public void HideAllItem()
    {
        for (int i = 0; i < m_ListItem.Count; ++i)
        {
            m_ListItem[i].gameObject.SetActive(false);
        }
    }
    #endregion External Control Callback

}
