/*
 * Fills one limited edition slot. UpdateItem is a coroutine: it first steps the goods icon's
 * loading, then writes the prices, the currency icons (from MallSpecialUI_Auction.PaySpriteName),
 * the stock left and the buy button state. It stores the item and the owning page only at the end,
 * so clicking buy does nothing until drawing has finished. ClearItem drops them again, and
 * OnClickBuyBtn hands the stored item back to the page's RequestBuyItem.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Mall;

/// <summary>
/// One entry of the limited edition page: the goods icon, original and sale prices with their
/// currency icons, how many are left, and the buy button.
/// </summary>
public class MallSpecialUI_LimitedEditionItem : MonoBehaviour
{
	[SerializeField]
	private GlobUI_GoodsItem m_Item;
	[SerializeField]
	private UISprite m_OrgPayType;
	[SerializeField]
	private UISprite m_SalePayType;
	[SerializeField]
	private UILabel m_OrgPrice;
	[SerializeField]
	private UILabel m_SalePrice;
	[SerializeField]
	private UILabel m_Remainder;
	[SerializeField]
	private UIImageButton m_BtnBuy;
	[SerializeField]
	private UILabel m_BtnWord;

	private LimitedEditionItem m_ItemInfo;
	private MallSpecialUI_LimitedEdition m_Control;

	public IEnumerator UpdateItem(LimitedEditionItem itemInfo, MallSpecialUI_LimitedEdition control)
	{
		// A null item yields nothing and leaves the slot's previous content in place.
		if (itemInfo == null)
		{
			yield break;
		}
		IEnumerator itor = m_Item.InitGlobItem(itemInfo.m_Item.m_nItemID, itemInfo.m_Item.m_nCount, itemInfo.m_Item.m_nMatune);
		while (itor.MoveNext())
		{
			yield return null;
		}

		m_OrgPrice.text = itemInfo.m_OrgPrice.ToString();
		m_SalePrice.text = itemInfo.m_SalePrice.ToString();
		m_OrgPayType.spriteName = MallSpecialUI_Auction.PaySpriteName(itemInfo.m_OrgPayType);
		m_SalePayType.spriteName = MallSpecialUI_Auction.PaySpriteName(itemInfo.m_SalePayType);
		m_Remainder.text = SystemTips.GetTipsContent("SpecialMall_LimitedEditionRemainder", string.Empty, itemInfo.m_Remainder.ToString());

		// A bought item always shows a disabled button with the already-bought text.
		if (itemInfo.m_AlreadyBuy)
		{
			m_BtnBuy.isEnabled = false;
			m_BtnWord.text = SystemTips.GetTipsContent("SpecialMall_AlreadyBuy");
		}
		else
		{
			// Otherwise buying is enabled only while stock is above 0 and the section is on sale.
			m_BtnBuy.isEnabled = itemInfo.m_Remainder > 0 && MallSpecialData.m_LimitedEditionState == (byte)GroupBuyingState.OnSale;
			m_BtnWord.text = SystemTips.GetTipsContent("SpecialMall_NotYetBuy");
		}

		// Set last, so a click during loading still sees the previous references or none.
		m_ItemInfo = itemInfo;
		m_Control = control;
	}

	public void ClearItem()
	{
		m_OrgPrice.text = string.Empty;
		m_SalePrice.text = string.Empty;
		m_Remainder.text = string.Empty;
		m_BtnWord.text = string.Empty;
		// The button is re-enabled so the next fill starts from the default state.
		m_BtnBuy.isEnabled = true;
		m_ItemInfo = null;
		m_Control = null;
	}

	private void OnClickBuyBtn()
	{
		if (m_Control != null && m_ItemInfo != null)
		{
			m_Control.RequestBuyItem(m_ItemInfo);
		}
	}

	private void Start()
	{
		GlobalFunc.SetFont(gameObject);
	}
}
