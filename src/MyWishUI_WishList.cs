/*
 * Keeps a pool of wish entries in a grid. InitWishItemList resets the occupied count, hides every
 * pooled entry, then takes one entry per id and runs its SetWishItemInfo to completion before
 * moving on. At the end it resets the panel scroll. OccupyWishItem reuses the next pooled entry or
 * instantiates the prefab, adds it to the grid, and points its events at the control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic;

public class MyWishUI_WishList : MonoBehaviour 
{
    [SerializeField]
    protected MyWishUI_Control m_Control = null;
    [SerializeField]
    protected UIDraggablePanel m_ParentPanel = null;
    [SerializeField]
    protected UISimpleGrid m_WishGrid = null;
    [SerializeField]
    protected Transform m_Dock = null;
    [SerializeField]
    protected GameObject m_Preb = null;

    /// <summary>
    /// Every entry created so far; only the first mOccupyCount are active after a fill.
    /// </summary>
    List<MyWishUI_WishItem>m_WishList = new List<MyWishUI_WishItem>();
    private int mOccupyCount = 0;

    public IEnumerator InitWishItemList(List<uint> wishList)
    {
        // The count must be reset before hiding, because HideAllWishItem starts at mOccupyCount;
        // with 5 pooled entries and 3 wishes, all 5 are hidden and the first 3 are shown again.
        RecycleOccupyWish();
        HideAllWishItem();
        for (int index = 0; index < wishList.Count; ++index)
        {
            // Each entry finishes loading before the next one starts, so the list fills in order.
            MyWishUI_WishItem itemUI = OccupyWishItem();
            if (itemUI != null)
            {
                System.Collections.IEnumerator itor = itemUI.SetWishItemInfo(wishList[index]);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
        // The scroll is reset only after every entry has loaded.
        m_ParentPanel.ResetPosition();
    }
    void RecycleOccupyWish()
    {
        mOccupyCount = 0;
    }
    void HideAllWishItem()
    {
        for (int i = mOccupyCount; i < m_WishList.Count; i++)
        {
            m_WishList[i].gameObject.SetActive(false);
        }
    }
    MyWishUI_WishItem OccupyWishItem()
    {
        MyWishUI_WishItem tmpItem = null;
        if (mOccupyCount < m_WishList.Count)
        {
            tmpItem = m_WishList[mOccupyCount];
            tmpItem.gameObject.SetActive(true);
            mOccupyCount++;
        }
        else
        {
            // New entries start at the prefab's own position and rotation until the grid places
            // them.
            GameObject tmp = Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation) as GameObject;
            if (tmp != null)
            {
                tmpItem = tmp.GetComponent<MyWishUI_WishItem>();
                if(tmpItem != null)
                {
                    m_WishGrid.AddItemToGrid(tmp);
                    tmpItem.m_EventReciv = m_Control;
                    m_WishList.Add(tmpItem);
                    mOccupyCount++;
                    GlobalFunc.SetFont(tmpItem.gameObject);
                }
                else
                {
                    // A prefab without MyWishUI_WishItem is destroyed and null is returned, so
                    // that wish id gets no entry.
                    Destroy(tmp);
                }
            }
        }
        return tmpItem;
    }
}
