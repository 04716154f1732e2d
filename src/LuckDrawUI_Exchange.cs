/*
 * Controls the exchange panel: it shows how many exchange items the player holds and rebuilds the
 * list of exchange entries. Clicks on entries are passed up to the window controller, which sends
 * the request to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Network.LuckDraw;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;

public class LuckDrawUI_Exchange : MonoBehaviour
{
    [SerializeField]
    private LuckDrawUI_Control m_Control;
    [SerializeField]
    private LuckDrawUI_ExchangeList m_ExchangeList;
    [SerializeField]
    private UILabel m_CoinCount;

    /// <summary>
    /// Drives the list's coroutine inside this one, yielding once per inner step, so the list
    /// builds across frames in the coroutine that the controller started; values yielded inside the
    /// list are not passed on.
    /// </summary>
    public IEnumerator RefreshExchangeInfo() {
        SetInfo();
        IEnumerator itor = m_ExchangeList.InitItemList();
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    public void RequestExchange(int index) {
        m_Control.RequestExchangeReward(index);
    }

    private void SetInfo() {
        uint m_nCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawData.m_ExchangeId);
        string strItemName = string.Empty;
        CItemInfo cItemInfo = ItemDataMgr.GetByID(LuckDrawData.m_ExchangeId);
        if (cItemInfo != null) {
            strItemName = cItemInfo.m_strName;
        }
        // The holding count is added to the tip text together with the item name; the name stays
        // empty when the item ID is not in item data.
        m_CoinCount.text = SystemTips.GetTipsContent("LuckDraw_Exchange", string.Empty, strItemName, m_nCount + string.Empty);
    }

    void OnClickCloseBtn() {
        this.gameObject.SetActive(false);
    }

}
