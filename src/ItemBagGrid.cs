/*
 * Shows the bag's items for the selected filter one page at a time in an ItemBag_ItemUnit. A unit
 * calls RequestSearch with its page and page size; RequestItem gathers the filtered items from the
 * player's bag columns, slices out that page and starts InitList, which waits until ResetFilter
 * has initialised the list before filling the unit and updating the page label. While the dress or
 * exp guide step is active, the first request after a filter reset jumps to the page holding the
 * guided item. RefreshColumn, RefreshState and RefreshCurFilterType redraw the list or the unit
 * when bag data changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Data.Tips;
using PrideLor.Client;

public class ItemBagGrid : MonoBehaviour
{
    [SerializeField]
    private ItemBagControl m_ItemBagControl;

    [SerializeField]
    private ItemBag_ItemList m_ItemList;

    [SerializeField]
    private UIOverlappedGrid m_Grid;

    [SerializeField]
    private UILabel m_ItemPage;

    private bool m_ShowNewGuide = false;
    private PlayerItem m_PlayerItem = null;

    private ItemBagFilter m_CurFilterType = ItemBagFilter.ALL;

    private bool m_ListInit = false;

    /// <summary>
    /// Page count handed to ReinitList; ResetFilter puts it back to 2.
    /// </summary>
    private int m_PageCount = 2;
    /// <summary>
    /// Page size from the last RequestSearch; InitList treats 0 as 1 when counting pages.
    /// </summary>
    private int m_PerPageCount = 0;

    /// <summary>
    /// Unit currently showing a page; DestorySearch clears it, so item refreshes stop reaching it.
    /// </summary>
    private ItemBag_ItemUnit m_RequestUnit = null;

    public void SetBagItem(PlayerItem playerItem)
    {
        m_PlayerItem = playerItem;
    }

    public void DestorySearch(ItemBag_ItemUnit unit)
    {
        m_RequestUnit = null;
    }

    public void RequestSearch(ItemBag_ItemUnit unit)
    {
        m_RequestUnit = unit;
        m_PerPageCount = unit.ItemCount;
        RequestItem(unit.ItemPage, unit.ItemCount);
    }

    /// <summary>
    /// Refreshes only when the changed column is one the current filter reads. For a specific item
    /// it finds the item's position in the filtered list and refreshes only if that position falls
    /// on the page shown: with 8 per page, an item at index 19 is on page 19 / 8 = 2. A null item
    /// refreshes unconditionally.
    /// </summary>
    public void RefreshColumn(Item_Column itemColumn, CItemBase itemBase)
    {
        List<Item_Column> filterColumns = GetFilterColumns(m_CurFilterType);
        if (filterColumns.Contains(itemColumn))
        {
            if (itemBase != null)
            {
                if (m_RequestUnit == null)
                {
                    return;
                }

                List<CItemBase> filterItems = GetFilterItems(m_CurFilterType);

                int itemPage = 0;
                int itemCount = 0;
                // An item not found leaves itemCount equal to the list size, so the page compared
                // is filterItems.Count divided by the page size.
                for (int itemIndex = 0; itemIndex < filterItems.Count; ++itemIndex)
                {
                    if (filterItems[itemIndex] == itemBase)
                    {
                        break;
                    }

                    ++itemCount;
                }

                itemPage = itemCount / m_RequestUnit.ItemCount;
                if (itemPage == m_RequestUnit.ItemPage)
                {
                    m_ItemList.RefreshCurrent();
                }
            }
            else
            {
                m_ItemList.RefreshCurrent();
            }
        }
    }

    /// <summary>
    /// bViolent forces the reset even when the filter is unchanged. Setting m_ListInit releases any
    /// InitList waiting for the first reset, and m_ShowNewGuide lets the next request jump to the
    /// guided item.
    /// </summary>
    public void ResetFilter(ItemBagFilter filterType, bool bViolent)
    {
        if (m_CurFilterType != filterType || bViolent)
        {
            m_ShowNewGuide = true;
            m_CurFilterType = filterType;
            m_PageCount = 2;
            m_ItemList.ReinitList(m_PageCount);
            m_ListInit = true;
        }
    }

    public void RefreshState(CItemBase itemBase)
    {
        if (CheckFilter(m_CurFilterType, itemBase))
        {
            if (m_RequestUnit != null)
            {
                m_RequestUnit.RefresItemDetialInfo();
            }
        }
    }

    public void RefreshCurFilterType()
    {
        if (m_RequestUnit != null)
        {
            m_RequestUnit.RefresItemDetialInfo();
        }
    }


    private void RequestItem(int page, int count)
    {
        HideNewGuideArrow();

        List<CItemBase> allItemDataList = GetFilterItems(m_CurFilterType);

        bool hasNewItem = false;

        // The guide points at an item only while the quest state is below 4, the param is non-zero
        // and the step is the dress or exp step.
        if (NewGuideData.m_GuideQuestState < 4 && NewGuideData.m_GuideQuestParam != 0)
        {
            if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideDress
                || NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideExp)
            {
                hasNewItem = true;
            }
        }

        //有引导时，找到要引导的物品顺序，直接序号为该物品位置
        if (m_ShowNewGuide && hasNewItem)
        {
            int index = 0;
            bool hasNewCurItem = false;
            for (int i = 0; i < allItemDataList.Count; i++)
            {
                if (allItemDataList[i].ItemInfo.m_nType == NewGuideData.m_GuideQuestParam)
                {
                    hasNewCurItem = true;
                    break;
                }
                index++;
            }
            if (hasNewCurItem)
            {
                // With 6 items per page and the item whose m_nType equals m_GuideQuestParam at
                // index 13, page becomes 13 / 6 = 2; if no item matches, the requested page is
                // kept.
                page = index / count;
            }
        }

        List<CItemBase> itemList = new List<CItemBase>();
        // Takes at most count items starting at page * count and stops at the first index past the
        // list, so the last page can be short and a page past the end is empty.
        for (int i = page * count; i < page * count + count; i++)
        {
            if (i >= 0 && i < allItemDataList.Count && allItemDataList[i] != null)
            {
                itemList.Add(allItemDataList[i]);
            }
            else
            {
                break;
            }
        }

        // Cancels a previous InitList that is still waiting or filling, so only the latest request
        // fills the unit; it also stops any other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(InitList(page, allItemDataList.Count, itemList));
    }

    /// <summary>
    /// Concatenates items column by column in GetFilterColumns order, skipping null or invalid
    /// items and those CheckFilter rejects; this order defines each item's index and page.
    /// </summary>
    private List<CItemBase> GetFilterItems(ItemBagFilter filterType)
    {
        List<CItemBase> allItemDataList = new List<CItemBase>();

        List<Item_Column> columnList = GetFilterColumns(filterType);

        for (int i = 0; i < columnList.Count; i++)
        {
            List<CItemBase> columnItemList = m_PlayerItem.GetItemList(columnList[i]);
            for (int j = 0; j < columnItemList.Count; j++)
            {
                CItemBase itemBase = columnItemList[j];
                if (itemBase == null || itemBase.IsValid() == false)
                {
                    continue;
                }

                if (!CheckFilter(filterType, itemBase))
                {
                    continue;
                }

                allItemDataList.Add(itemBase);
            }
        }

        return allItemDataList;
    }

    /// <summary>
    /// HAIR, JACKET, PANT and the other cloth filters fall to the default and read only the cloth
    /// capsule column; WEDDINGRING reads the badge column.
    /// </summary>
    private List<Item_Column> GetFilterColumns(ItemBagFilter filterType)
    {
        List<Item_Column> columnList = new List<Item_Column>();
        switch (filterType)
        {
            case ItemBagFilter.ALL:
                columnList.Add(Item_Column.ItemBagColumn_ClothCapsule);
                columnList.Add(Item_Column.ItemBagColumn_Expandable);
                columnList.Add(Item_Column.ItemBagColumn_Badge);
                break;
            case ItemBagFilter.PROPS:
                columnList.Add(Item_Column.ItemBagColumn_Expandable);
                break;
            case ItemBagFilter.BADGE:
                columnList.Add(Item_Column.ItemBagColumn_Badge);
                break;
            case ItemBagFilter.WEDDINGRING:
				columnList.Add(Item_Column.ItemBagColumn_Badge);
				break;
            default:
				columnList.Add(Item_Column.ItemBagColumn_ClothCapsule);
                break;
        }

        return columnList;
    }

    /// <summary>
    /// Returns false for any filter not handled below. ALL keeps everything except pet eggs and pet
    /// items, JACKET accepts body and suit items, and PROPS keeps expandables minus pet eggs and
    /// pet items.
    /// </summary>
    private bool CheckFilter(ItemBagFilter filterType, CItemBase itemBase)
    {
        bool ret = false;
        switch (filterType)
        {
            case ItemBagFilter.ALL:
                if (!itemBase.ItemInfo.IsPetEggExpandable() && !itemBase.ItemInfo.IsPetItemExpandable())
                {
                    ret = true;
                }
                break;
            case ItemBagFilter.HAIR:
                if (itemBase.ItemInfo.IsItemCloth_Type_Hair())
                {
                    ret = true;
                }
                break;
            case ItemBagFilter.JACKET:
                if (itemBase.ItemInfo.IsItemCloth_Type_Body() || itemBase.ItemInfo.IsItemCloth_Type_Suit())
                {
                    ret = true;
                }
                break;
            case ItemBagFilter.PANT:
                if (itemBase.ItemInfo.IsItemCloth_Type_Leg())
                {
                    ret = true;
                }
                break;
            case ItemBagFilter.SHOES:
                if (itemBase.ItemInfo.IsItemCloth_Type_Feet())
                {
                    ret = true;
                }
                break;
            case ItemBagFilter.PROPS:
                if (itemBase.ItemInfo.IsExpandable() && !itemBase.ItemInfo.IsPetEggExpandable() && !itemBase.ItemInfo.IsPetItemExpandable())
                {
                    ret = true;
                }
                break;
            case ItemBagFilter.BADGE:
                if (itemBase.ItemInfo.IsBadge())
                {
                    ret = true;
                }
                break;
            case ItemBagFilter.HANDWING:
                if (itemBase.ItemInfo.IsItemCloth_Type_Wing() || itemBase.ItemInfo.IsItemCloth_Type_LeftHand() || itemBase.ItemInfo.IsItemCloth_Type_RightHand())
                {
                    ret = true;
                }
                break;
            case ItemBagFilter.OTHER:
                if (itemBase.ItemInfo.IsItemCloth_Type_Shoulders() || itemBase.ItemInfo.IsItemCloth_Type_Wrist()
                    || itemBase.ItemInfo.IsItemCloth_Type_Face() || itemBase.ItemInfo.IsItemCapsule_Type_Cap()
                    || itemBase.ItemInfo.IsItemCloth_Type_Facial_Content() || itemBase.ItemInfo.IsItemCloth_Type_Gloves()
                    || itemBase.ItemInfo.IsItemCloth_Type_Hip() || itemBase.ItemInfo.IsItemCloth_Type_Skin() || itemBase.ItemInfo.IsItemCloth_Type_Socks())
                {
                    ret = true;
                }
                break;
            case ItemBagFilter.WEDDINGRING:
				if (itemBase.ItemInfo.IsWeddingRing()) {
					ret = true;
				}
				break;
			default:
                break;
        }
        return ret;
    }

    /// <summary>
    /// Waits until ResetFilter has run at least once, then pumps the unit's InitItems before
    /// touching the label, so the label never shows a page whose items are not yet set.
    /// </summary>
    private IEnumerator InitList(int page, int totle, List<CItemBase> itemlist)
    {
        while (!m_ListInit)
        {
            yield return null;
        }

        IEnumerator itor = null;

        itor = m_RequestUnit.InitItems(page, totle, itemlist);
        while (itor.MoveNext())
        {
            yield return null;
        }

        int totalCount = totle;
        int curPageCount = (m_PerPageCount == 0) ? 1 : m_PerPageCount;
        // Ceiling division: 13 items at 6 per page give 13 / 6 + 1 = 3 pages; 0 items give 0
        // pages, raised to 1 below so the label still shows one page.
        int totalPage = (totalCount % curPageCount == 0) ? (totalCount / curPageCount) : (totalCount / curPageCount + 1);

        if (totalPage == 0)
        {
            totalPage++;
        }

        m_ItemPage.text = SystemTips.GetTipsContent("Lobby_Page", new string[] { string.Empty, (page + 1).ToString(), totalPage.ToString() });

        // Clearing the flag limits the guide jump to the first request after each ResetFilter.
        m_ShowNewGuide = false;

        if (m_ItemList != null)
        {
            m_ItemList.Loading = false;
        }
    }

    /// <summary>
    /// Unlike the guide check in RequestItem, this does not require a non-zero quest param, so the
    /// arrow is detached during those steps even when there is no target item.
    /// </summary>
    private void HideNewGuideArrow()
    {
        if (PrideLor.Client.Logic.NewGuide.NewGuideData.m_GuideQuestState < 4)
        {
            if (PrideLor.Client.Logic.NewGuide.NewGuideData.m_CurrentGuideStep == PrideLor.Client.Logic.NewGuide.NewGuideStep.GuideDress
                || PrideLor.Client.Logic.NewGuide.NewGuideData.m_CurrentGuideStep == PrideLor.Client.Logic.NewGuide.NewGuideStep.GuideExp)
            {
                GuideArrowControl.DettachGuideArrow();
            }
        }
    }
}
