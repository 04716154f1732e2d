/*
 * Fills one scrolling grid with entries for either the divorce gift list from DivorceData or a
 * given wish list, reusing a pool of item objects. Each build resets the pool cursor, hides every
 * pooled item, then takes one item per id through OccupyItem, which reactivates a pooled item or
 * instantiates the prefab once the pool is used up. Item setup is stepped inside the build one
 * frame at a time, and the panel scroll is reset after the last item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//离婚赠送界面，物品列表
public class DivorceUI_GiftList : MonoBehaviour
{
    [SerializeField] private DivorceUI_GiftInfo m_Control;
    [SerializeField] private UIDraggablePanel m_GiftPanel;
    [SerializeField] private UISimpleGrid m_GiftGrid;
    [SerializeField] private GameObject m_GiftPrefab;

    private List<DivorceUI_GiftItem> m_GiftItemList = new List<DivorceUI_GiftItem>();
    /// <summary>
    /// Count of pooled items handed out in the current build; items at or past this index are the
    /// ones HideAllItem hides.
    /// </summary>
    private int m_OccupyCount;

    public IEnumerator InitDivorceGiftList()
    {
        //重置数据
        RecycleOccupyItem();
        // With the cursor just reset to zero, this hides every pooled item; OccupyItem reactivates
        // the ones needed.
        HideAllItem();

        List<uint> giftList = DivorceData.GetGiftList();
        for (int i = 0; i < giftList.Count; i++)
        {
            DivorceUI_GiftItem item = OccupyItem();
            if (item != null)
            {
                IEnumerator itor = item.InitGiftItem(giftList[i], m_Control); //初始化物品的信息
                // Stepping the item's enumerator here keeps the list build and each item's icon
                // load in a single coroutine.
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
        m_GiftPanel.ResetPosition();
    }

    public IEnumerator InitWishList(List<uint> wishlist)
    {
        //重置数据
        RecycleOccupyItem();
        HideAllItem();

        for (int i = 0; i < wishlist.Count; i++)
        {
            DivorceUI_GiftItem item = OccupyItem();
            if (item != null)
            {
                IEnumerator itor = item.InitGiftItem(wishlist[i], m_Control); //初始化物品的信息
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
        m_GiftPanel.ResetPosition();
    }

    private void RecycleOccupyItem()
    {
        m_OccupyCount = 0;
    }

    private void HideAllItem()
    {
        for (int i = m_OccupyCount; i < m_GiftItemList.Count; ++i)
        {
            // The checkbox is cleared with its radio root detached, then reattached to this list's
            // transform, so all items share that root.
            m_GiftItemList[i].GiftCheckBox.radioButtonRoot = null;
            m_GiftItemList[i].GiftCheckBox.CheckedInstantly = false;
            m_GiftItemList[i].GiftCheckBox.radioButtonRoot = transform;
            m_GiftItemList[i].gameObject.SetActive(false);
        }
    }

    private DivorceUI_GiftItem OccupyItem()
    {
        DivorceUI_GiftItem item = null;
        // Example: with 5 pooled items and 7 ids, the first 5 calls reuse items 0 to 4 and the
        // last 2 instantiate new ones, growing the pool to 7.
        if (m_OccupyCount < m_GiftItemList.Count)
        {
            item = m_GiftItemList[m_OccupyCount];
            item.GiftCheckBox.radioButtonRoot = null;
            item.GiftCheckBox.CheckedInstantly = false;
            item.GiftCheckBox.radioButtonRoot = transform;
            item.gameObject.SetActive(true);
            ++m_OccupyCount;
        }
        else
        {
            GameObject obj = (GameObject)Instantiate(m_GiftPrefab, m_GiftPrefab.transform.position, m_GiftPrefab.transform.rotation);
            if (obj != null)
            {
                item = obj.GetComponent<DivorceUI_GiftItem>();
                if (item != null)
                {
                    m_GiftGrid.AddItemToGrid(obj);
                    item.GiftCheckBox.radioButtonRoot = null;
                    item.GiftCheckBox.CheckedInstantly = false;
                    item.GiftCheckBox.radioButtonRoot = transform;
                    m_GiftItemList.Add(item);
                    m_OccupyCount++;
                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    // A prefab copy without the item component is destroyed and null is returned,
                    // which both build loops skip.
                    Destroy(obj);
                }
            }
        }
        return item;
    }
}
