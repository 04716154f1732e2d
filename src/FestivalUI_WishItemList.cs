/*
 * Shows wish rewards in a scrolling grid, reusing a pool of item views cloned from a prefab.
 * InitItemList frees the whole pool, then takes views in order for each reward item, an optional
 * mystery slot and an optional gold slot. It creates new views only when the pool runs out, and
 * finally resets the panel's scroll position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;

public class FestivalUI_WishItemList : MonoBehaviour 
{
	#region val

    [SerializeField]
    private UIDraggablePanel m_ParentPanel = null;
    [SerializeField]
    private UISimpleGrid m_ItemGrid = null;
    [SerializeField]
    private GameObject m_Preb = null;

    // 记录当前活跃的item
    private int mOccupyCount = 0;
    //保存生成过的一套item
    private List<GlobUI_GoodsItem> m_ItemList = new List<GlobUI_GoodsItem>();
    #endregion 

    #region interface
    /// <summary>
    /// 显示一系列礼品包
    /// </summary>
    public IEnumerator InitItemList(List<RewardItemElem> itemList, int money, bool mysterious)
    {
        // 回收现有item
        RecycleOccupyItem();
        // Runs after the count is reset to zero, so every pooled view is hidden and only those
        // taken below reappear.
        HideAllItem();

        int length = itemList.Count;
        GlobUI_GoodsItem item = null;
        IEnumerator itor;
        for (int i = 0; i < length; i++)
        {
            item = OccupyItem();
            if (item != null)
            {
                itor = item.InitGlobItem(itemList[i].m_nItemID, itemList[i].m_nCount, itemList[i].m_nMatune);
                // Each item finishes loading before the next starts, yielding a frame per step, so
                // three rewards load strictly one after another.
                while (itor.MoveNext()) { yield return null; }
            }
        }

        // The mystery slot follows the regular items; the gold slot comes last, and only when
        // money is nonzero.
        if (mysterious)
        {
            item = OccupyItem();
            if (item != null)
            {
                item.InitMysterious();
            }
        }

        if (money != 0)
        {
            item = OccupyItem();
            if (item != null)
            {
                item.InitMoney(money);
            }
        }        

        m_ParentPanel.ResetPosition();
    }

    #endregion

    #region operate item list
    void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }

    void HideAllItem()
    {
        // Hides views from the first unused index to the end of the pool.
        for (int i = mOccupyCount; i < m_ItemList.Count; ++i)
        {
            m_ItemList[i].gameObject.SetActive(false);
        }
    }

    GlobUI_GoodsItem OccupyItem()
    {
        GlobUI_GoodsItem result = null;
        // Reuses the next pooled view if one is free; otherwise it clones the prefab and adds it
        // to the grid and pool, so a pool of 4 with 5 slots needed grows to 5.
        if (mOccupyCount < m_ItemList.Count)
        {
            result = m_ItemList[mOccupyCount];
            result.gameObject.SetActive(true);
            ++mOccupyCount;
        }
        else
        {
            GameObject go = (GameObject)Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation);
            if (go != null)
            {
                result = go.GetComponent<GlobUI_GoodsItem>();
                if (result != null)
                {
                    m_ItemGrid.AddItemToGrid(go);
                    result.SetDragPanelContents(m_ParentPanel);
                    m_ItemList.Add(result);
                    ++mOccupyCount;

                    GlobalFunc.SetFont(result.gameObject);
                }
                else
                {
                    // A clone without GlobUI_GoodsItem is destroyed and null is returned without
                    // advancing the count; callers skip null.
                    Destroy(go);
                }
            }
        }
        return result;
    }
    #endregion
}
