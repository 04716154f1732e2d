/*
 * One cell of the shop grid, driven by the grid's cell callbacks. OnCellCreate takes the shop and
 * drag panel attached by the list, and OnCellShow starts SetInfo only when the cell is given a
 * different item. OnCellHide clears the id, so the next show always reloads. SetInfo waits for the
 * goods icon, then fills in the cost and the used and total counts, and turns the exchange button
 * off once the limit is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Data.Tips;

public class MyDanceGroupUI_ShopItem : MonoBehaviour
{
    /// <summary>
    /// 0 means no item is shown; the shop reads this id when the player asks for an exchange.
    /// </summary>
    public uint m_nId;

    [SerializeField]
    protected UILabel   m_contributionLabel;
    [SerializeField]
    protected UILabel   m_useCountLabel;
    [SerializeField]
    protected UIImageButton m_exchangeBtn;
    [SerializeField]
    protected UIButtonMessage m_exchangeMessge;
    [SerializeField]
    protected GlobUI_GoodsItem m_Item;
    [SerializeField]
    protected UIDragPanelContents m_dragContent;

    protected MyDanceGroupUI_Shop m_control;
    /// <summary>
    /// Exchange limit saved by the last SetInfo, so ResetUseCount can redraw the count without the
    /// item info.
    /// </summary>
    protected ushort m_totalCount;

    private void OnCellCreate(List<object> attackData)
    {
        // Index 0 is the shop and index 1 is the drag panel, matching the order
        // MyDanceGroupUI_ShopItemList attaches them.
        m_control = (MyDanceGroupUI_Shop)attackData[0];
        m_exchangeMessge.target = m_control.gameObject;

        UIDraggablePanel panel = (UIDraggablePanel)attackData[1];
        m_dragContent.draggablePanel = panel;
    }

    private void OnCellAdd()
    {
        GlobalFunc.SetFont(gameObject);
    }

    private void OnCellShow(object refreshData)
    {
        DanceGroupShopItemInfo info = (DanceGroupShopItemInfo)refreshData;
        // An item with the same id as the one already shown is not loaded again.
        if (info != null && info.m_nId != m_nId)
        {
            // Stopping the earlier load first keeps an older item from finishing after a newer one
            // on the same cell.
            this.StopCoroutine("SetInfo");
            this.StartCoroutine("SetInfo", info);
        }
    }

    private void OnCellHide()
    {
        m_nId = 0;
    }

    IEnumerator SetInfo(DanceGroupShopItemInfo itemInfo)
    {
        if (m_Item != null && itemInfo != null)
        {
            // Set Glob item infomation
            System.Collections.IEnumerator itor = m_Item.InitGlobItem(itemInfo.m_itemId, itemInfo.m_nCount,itemInfo.m_nMatune);
            while (itor.MoveNext())
            {
                yield return null;
            }
            // Set item's contribution count.
            this.m_nId = itemInfo.m_nId;
            this.m_totalCount = itemInfo.m_nExchangeCount;
            m_contributionLabel.text = itemInfo.m_nNeedContributionValue.ToString()+SystemTips.GetTipsContent("DanceGroup_ShopContribution");
            m_useCountLabel.text = SystemTips.GetTipsContent("DanceGroup_ShopExchangeCount",string.Empty,itemInfo.m_nExchangeCount.ToString(),itemInfo.m_useCount.ToString(),itemInfo.m_nExchangeCount.ToString());

            // For example, with 3 of 3 exchanges used the button is disabled, and with 2 of 3 it
            // stays enabled.
            if (itemInfo.m_useCount >= itemInfo.m_nExchangeCount)
            {
                m_exchangeBtn.isEnabled = false;
            }
            else
            {
                m_exchangeBtn.isEnabled = true;
            }
        }
        else
        {
            Debug.LogError("function SetInfo's parameter is null or m_Item is null.");
        }
    }

    public void ResetUseCount(ushort nCount)
    {
        m_useCountLabel.text = SystemTips.GetTipsContent("DanceGroup_ShopExchangeCount", string.Empty, m_totalCount.ToString(),nCount.ToString(),m_totalCount.ToString());
        // This only disables the button; it never turns it back on.
        if (nCount >= m_totalCount)
        {
            m_exchangeBtn.isEnabled = false;
        }
    }
}
