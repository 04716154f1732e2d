/*
 * Runs the dance group shop window. InitShopInfo keeps the server's item list, shows the player's
 * position title and contribution, and passes the items to the manage view. An exchange click
 * remembers the clicked cell and asks the main control to exchange that item. ChangeExchangeCount
 * then updates the stored use count and that remembered cell.
 */
using UnityEngine;
using System.Collections.Generic;

using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Data.Tips;

public class MyDanceGroupUI_Shop : MonoBehaviour
{
    [SerializeField]
    protected MyDanceGroupUI_Control m_mainControl;
    [SerializeField]
    protected UIButtonMessage m_closeBtn;
    [SerializeField]
    protected UILabel m_careerLabel;
    [SerializeField]
    protected UILabel m_contributionLabel;

    [SerializeField]
    protected MyDanceGroupUI_Manage_Shop m_manageShop;

    protected Dictionary<ushort, DanceGroupShopItemInfo> m_shopItemList;

    /// <summary>
    /// The cell last clicked for exchange, which ChangeExchangeCount updates when the reply
    /// arrives.
    /// </summary>
    protected MyDanceGroupUI_ShopItem cacheItem;

    //Close Shop Window
    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    public void OnClickExchangeBtn(GameObject obj)
    {
        // The clicked button's parent must carry MyDanceGroupUI_ShopItem, otherwise cacheItem is
        // null and the next line throws.
        cacheItem = obj.transform.parent.gameObject.GetComponent<MyDanceGroupUI_ShopItem>();
        m_mainControl.RequestDanceGroupShopExchange(cacheItem.m_nId);
    }

    //Dance Group Shop Logic
    public void InitShopInfo(GameMsg_S2C_DanceGroupShopGetInfoResult msg)
    {
        m_careerLabel.text = MyDanceGroupData.GetPositionTitle(MyDanceGroupData.m_MyPosition);
        m_contributionLabel.text = MyDanceGroupData.m_MyContribution.ToString();

        m_shopItemList = msg.m_shopItemList;
        // Use manage
        m_manageShop.InitShopInfo(m_shopItemList);
    }

    public void ChangeExchangeCount(ushort nId,ushort nCount)
    {
        // nId must be a key of the list, or the indexer throws KeyNotFoundException, and cacheItem
        // must have been set by an earlier exchange click.
        m_shopItemList[nId].m_useCount = nCount;
        cacheItem.ResetUseCount(nCount);
        // Contribution is read again from MyDanceGroupData, so the label shows whatever value that
        // data holds at this moment.
        m_contributionLabel.text = MyDanceGroupData.m_MyContribution.ToString();
    }
}
