/*
 * Keeps a growing pool of LanternSectionItem objects on a grid and fills them for one page.
 * InitItems releases every pooled item, hides them all and picks the horizontal offset for the
 * first or a later page. It then occupies one item per zone and runs each item's InitSectionItem
 * coroutine in turn. Items are reused in list order and new ones are created only when the pool
 * runs out, so the pool never shrinks.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Loader;
using System.Collections.Generic;
using System;

public class LanternSectionList : MonoBehaviour {

    [SerializeField]
    private LanternSection m_LanternSection;

    [SerializeField]
    private UISimpleGrid m_SimpleGrid;
    [SerializeField]
    private GameObject m_GoSectionPrefab;


    private int m_nShowCount = 0;
    //已经被Occupy的数量/下一个要Occupy的位置
    private int m_nOccupyCount = 0;

    /// <summary>
    /// Maximum number of items per page. It is exposed as SectionCount, and LanternSection uses it
    /// as its page size.
    /// </summary>
    [SerializeField]
    private int m_nSectionCount = 8;
    [SerializeField]
    private Vector3 m_VectFirstPageShifting = Vector3.zero;
    [SerializeField]
    private Vector3 m_VectOtherPageShifting = Vector3.zero;
    /// <summary>
    /// Offset applied to every item occupied during the current InitItems call.
    /// </summary>
    private Vector3 m_VectShifting = Vector3.zero;

    //卡牌 预存
    private List<LanternSectionItem> m_ListSectionItems = new List<LanternSectionItem>();

    public int SectionCount
    {
        get { return m_nSectionCount; }
    }


    public System.Collections.IEnumerator InitItems(int curPage, int totalCount, List<LanternInstanceZoneBriefInfo> infoList, bool isMainPlot)
    {
        this.transform.localRotation = Quaternion.identity;
        this.transform.localScale = Vector3.one;

        // Resetting the occupy count to 0 first makes HideAllItem hide and release every pooled
        // item.
        RecycleOccupy();
        HideAllItem();

        //设置翻页偏移间距
        if (curPage == 0)
        {
            m_VectShifting = m_VectFirstPageShifting;
        }
        else
        {
            m_VectShifting = m_VectOtherPageShifting;
        }

        //数据
        m_nShowCount = m_nSectionCount > infoList.Count ? infoList.Count : m_nSectionCount;

        // Shows only min(SectionCount, infoList.Count) zones; extra entries are ignored.
        for (int i = 0; i < m_nShowCount; ++i)
        {
            LanternSectionItem itemInst = OccupyItem();
            // A null item (a prefab without the component) skips its zone, so fewer items appear.
            if (itemInst != null)
            {
                System.Collections.IEnumerator itor = itemInst.InitSectionItem(infoList[i], isMainPlot);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    public void ClearAllItem()
    {
        RecycleOccupy();
        HideAllItem();
    }


    /// <summary>
    /// Hides only the items past m_nOccupyCount and releases their atlases.
    /// </summary>
    private void HideAllItem()
    {
        for (int i = m_nOccupyCount; i < m_ListSectionItems.Count; ++i)
        {
            m_ListSectionItems[i].ClearSectionItem();
            m_ListSectionItems[i].gameObject.SetActive(false);
        }
    }

    //Occupy Item
    private void RecycleOccupy()
    {
        m_nOccupyCount = 0;
    }

    private LanternSectionItem OccupyItem()
    {
        LanternSectionItem itemInst = null;

        //register before assign
        if (m_nOccupyCount < m_ListSectionItems.Count)
        {
            // A reused item only has its x position changed; y and z keep what the grid gave them.
            itemInst = m_ListSectionItems[m_nOccupyCount];

            itemInst.gameObject.SetActive(true);
            Vector3 vect = itemInst.transform.localPosition;
            vect.x = m_VectShifting.x;
            itemInst.transform.localPosition = vect;

            m_nOccupyCount++;
        }
        //instantiate then assign
        else
        {
            GameObject goInst = (GameObject)UnityEngine.Object.Instantiate(m_GoSectionPrefab, m_GoSectionPrefab.transform.position, m_GoSectionPrefab.transform.rotation);
            if (goInst != null)
            {
                itemInst = goInst.GetComponent<LanternSectionItem>();
                if (itemInst != null)
                {
                    // A new item is placed by the grid with the current offset, then reset to
                    // identity rotation and unit scale.
                    m_SimpleGrid.AddItemToGrid(goInst, m_VectShifting);
                    goInst.transform.localRotation = Quaternion.identity;
                    goInst.transform.localScale = Vector3.one;

                    m_ListSectionItems.Add(itemInst);
                    m_nOccupyCount++;
                    GlobalFunc.SetFont(itemInst.gameObject);
                }
                else
                {
                    // A prefab instance without the item component is destroyed and null is
                    // returned, and the occupy count does not move.
                    UnityEngine.Object.Destroy(goInst);
                }
            }
        }

        return itemInst;
    }
}
