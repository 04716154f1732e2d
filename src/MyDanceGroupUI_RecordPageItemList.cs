/*
 * Builds the record page tabs, one for each enum value from Tod up to but not including Max, and
 * reuses pooled tab objects between calls. HideAllItem deactivates every pooled tab and resets the
 * occupied count. OccupyItem then hands out the next pooled tab, or instantiates a new one from
 * the prefab and wires its drag panel, button target and font. InitList must hide and reset first,
 * so each call reuses the pool from index 0.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;

public class MyDanceGroupUI_RecordPageItemList : MonoBehaviour
{

    //Record Page
    [SerializeField]
    protected MyDanceGroupUI_Record m_Control;
    [SerializeField]
    protected UIDraggablePanel m_DragPanel;
    [SerializeField]
    protected UISimpleGrid m_DragGrid;
    [SerializeField]
    protected GameObject m_Prefab;

    /// <summary>
    /// Pool of created tabs; only the first mOccupyCount entries are active in the current pass.
    /// </summary>
    protected List<MyDanceGroupUI_RecordPageItem> m_itemList = new List<MyDanceGroupUI_RecordPageItem>();
    /// <summary>
    /// Index of the next pooled tab to hand out, which is also the count of tabs in use.
    /// </summary>
    protected int mOccupyCount = 0;

    public void InitList()
    {
        HideAllItem();
        for (RecordPageType i = RecordPageType.RecordPageType_Tod; i < RecordPageType.Max; ++i)
        {
            MyDanceGroupUI_RecordPageItem tmpItem = OccupyItem();
            if (tmpItem != null)
            {
                tmpItem.SetName(i);
            }
        }
        m_DragPanel.ResetPosition();
    }

    void HideAllItem()
    {
        for (int i = 0; i < m_itemList.Count; i++)
        {
            m_itemList[i].gameObject.SetActive(false);
        }
        mOccupyCount = 0;
    }

    MyDanceGroupUI_RecordPageItem OccupyItem()
    {
        MyDanceGroupUI_RecordPageItem tmpItem = null;
        // Takes this branch only while an unused pooled slot remains.
        if (m_itemList.Count > mOccupyCount)
        {
            tmpItem = m_itemList[mOccupyCount];
            if (tmpItem != null)
            {
                tmpItem.gameObject.SetActive(true);
                mOccupyCount++;
            }
            else
            {
                // A null entry is dropped without advancing the count, and this call then falls
                // through to create a new tab, which is appended at the end of the pool.
                m_itemList.RemoveAt(mOccupyCount);
                Debug.LogWarning("Occupy MyDanceGroupUI_RecordPageItem failed.MyDanceGroupUI_RecordPageItem can not be null.");
            }
        }

        // Reached when the pool is used up or the pooled slot was null.
        if (tmpItem == null)
        {
            GameObject tmp = Instantiate(m_Prefab) as GameObject;
            if (tmp != null)
            {
                tmpItem = tmp.GetComponent<MyDanceGroupUI_RecordPageItem>();
                if (tmpItem != null)
                {
                    m_DragGrid.AddItemToGrid(tmp);
                    tmpItem.SetDragPanel(m_DragPanel);
                    tmpItem.SetButtonMessage(m_Control);
                    GlobalFunc.SetFont(tmpItem.gameObject);
                    m_itemList.Add(tmpItem);
                    mOccupyCount++;
                }
                else
                {
                    // An instance without the tab component is destroyed, and null is returned so
                    // InitList skips naming it.
                    Destroy(tmp);
                }
            }
        }
        return tmpItem;
    }
}
