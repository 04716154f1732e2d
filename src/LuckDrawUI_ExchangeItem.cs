/*
 * Sets up one exchange entry, showing its cost in exchange items, its reward icon and a button
 * that is enabled only when the player can afford it. A click sends the entry's index through the
 * exchange panel.
 */
using UnityEngine;
using System.Collections;

using PrideLor.Client.Network.LuckDraw;
using PrideLor.Client.Logic.LuckDraw;

public class LuckDrawUI_ExchangeItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_PointCount;
    [SerializeField]
    private GlobUI_GoodsItem m_ItemIcon;
    [SerializeField]
    private UIButtonMessage m_Button;
    [SerializeField]
    private UIDragPanelContents m_DragContent;

    private LuckDrawUI_Exchange m_Control;
    public LuckExchangeItem m_ItemInfo;
    public int m_ItemIndex;
    /// <summary>
    /// The icon is built only for item IDs above zero. The button is enabled when the player holds
    /// at least the cost; for example, a cost of 50 with 30 held turns it off. The index and info
    /// are stored only at the end, after the icon coroutine finishes.
    /// </summary>
    public IEnumerator InitExchaneItem(LuckExchangeItem info, LuckDrawUI_Exchange control) {
        m_Control = control;
        m_PointCount.text = info.m_LwCoin + string.Empty;
        IEnumerator itor=null;
        if (info.m_LuckExchangeItem.m_nItemID > 0)
        {
            itor = m_ItemIcon.InitGlobItem(info.m_LuckExchangeItem.m_nItemID, info.m_LuckExchangeItem.m_nCount, info.m_LuckExchangeItem.m_nMatune);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        UIImageButton button = m_Button.GetComponent<UIImageButton>();
        if (button != null)
        {
            if (info.m_LwCoin > NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawData.m_ExchangeId))
            {
                button.isEnabled = false;
            }
            else {
                button.isEnabled = true;
            }
        }
        m_ItemIndex = info.m_ItemIndex;
        m_ItemInfo = info;
    }

    private void OnClickExchangeItem() {
        // m_Control is set only by InitExchaneItem, so clicks on an entry that was never set up do
        // nothing.
        if (m_Control != null)
        {
            m_Control.RequestExchange(m_ItemIndex);
        }
    }

}
