/*
 * Fills the exchange list from LuckDrawData by reusing a pool of entry objects. mOccupyCount
 * counts the pooled entries in use; a rebuild resets it, hides every pooled entry, then
 * reactivates or creates one entry for each exchange item in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PrideLor.Client.Logic.LuckDraw;

public class LuckDrawUI_ExchangeList : MonoBehaviour
{
    [SerializeField]
    private LuckDrawUI_Exchange m_Control;
    [SerializeField]
    private UIDraggablePanel m_ParentPanel;
    [SerializeField]
    private UISimpleGrid m_ItemGrid;
    [SerializeField]
    private GameObject m_Preb;

    /// <summary>
    /// The number of entries at the front of m_ItemList that are in use; entries from this index to
    /// the end are hidden.
    /// </summary>
    private int mOccupyCount;
    private List<LuckDrawUI_ExchangeItem> m_ItemList = new List<LuckDrawUI_ExchangeItem>();

    public IEnumerator InitItemList()
    {
        RecycleOccupyItem();
        // Runs after the counter is reset to zero, so it hides every pooled entry, not just the
        // unused ones.
        HideAllItem();
        for (int i = 0; i < LuckDrawData.m_LuckExchangeItemList.Count; i++)
        {
            // For example, with five pooled entries and three exchange items, entries 0 to 2 are
            // reactivated and 3 and 4 stay hidden; if there are more items than entries, new ones
            // are created.
            LuckDrawUI_ExchangeItem item = OccupyItem();
            if (item != null)
            {
                IEnumerator itor = item.InitExchaneItem(LuckDrawData.m_LuckExchangeItemList[i], m_Control);
                while (itor.MoveNext()) {
                    yield return null;
                }
            }
        }
        m_ParentPanel.ResetPosition();
    }

    private void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }

    private void HideAllItem()
    {
        for (int i = mOccupyCount; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A new clone is added to the grid and the pool only when it has the entry component;
    /// otherwise it is destroyed and null is returned, so that exchange item is skipped and the
    /// counter does not move.
    /// </summary>
    private LuckDrawUI_ExchangeItem OccupyItem()
    {
        LuckDrawUI_ExchangeItem item = null;
        if (mOccupyCount < m_ItemList.Count)
        {
            item = m_ItemList[mOccupyCount];
            item.gameObject.SetActive(true);
            mOccupyCount++;
        }
        else
        {
            GameObject goItem = (GameObject)GameObject.Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation);
            if (goItem != null)
            {
                item = goItem.GetComponent<LuckDrawUI_ExchangeItem>();
                if (item != null)
                {
                    m_ItemGrid.AddItemToGrid(goItem);
                    m_ItemList.Add(item);
                    mOccupyCount++;
                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    GameObject.Destroy(goItem);
                }
            }
        }
        return item;
    }

}
