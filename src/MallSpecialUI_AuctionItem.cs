using UnityEngine;
using System.Collections;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Mall;

/// <summary>
/// One lot on an auction page: the goods icon, the current price with its currency icon, the top
/// bidder (marked when it is the player) and the bid button, which offers the next price.
/// </summary>
public class MallSpecialUI_AuctionItem : MonoBehaviour
{
	[SerializeField]
	private GlobUI_GoodsItem m_Item;
	[SerializeField]
	private UISprite m_PayType;
	[SerializeField]
	private UILabel m_CurPrice;
	[SerializeField]
	private UILabel m_TopBidder;
	[SerializeField]
	private GameObject m_MyBidMark;
	[SerializeField]
	private UIImageButton m_BtnBid;
	[SerializeField]
	private UILabel m_BtnWord;

	private AuctionItem m_ItemInfo;
	private MallSpecialUI_Auction m_Control;

	public IEnumerator UpdateItem(AuctionItem itemInfo, MallSpecialUI_Auction control)
	{
		if (itemInfo == null)
		{
			yield break;
		}
		IEnumerator itor = m_Item.InitGlobItem(itemInfo.m_Item.m_nItemID, itemInfo.m_Item.m_nCount, itemInfo.m_Item.m_nMatune);
		while (itor.MoveNext())
		{
			yield return null;
		}

		m_CurPrice.text = itemInfo.m_CurPrice.ToString();
		m_PayType.spriteName = MallSpecialUI_Auction.PaySpriteName(itemInfo.m_PayType);
		m_TopBidder.text = itemInfo.m_TopBidderName;
		if (m_MyBidMark != null)
		{
			m_MyBidMark.SetActive(itemInfo.m_IsMyBid);
		}
		// The top bidder cannot outbid itself; bids are taken only while the auction is on.
		m_BtnBid.isEnabled = !itemInfo.m_IsMyBid && MallSpecialData.m_AuctionState == (byte)GroupBuyingState.OnSale;
		m_BtnWord.text = SystemTips.GetTipsContent("SpecialMall_AuctionBid", string.Empty, itemInfo.NextBidPrice.ToString());

		m_ItemInfo = itemInfo;
		m_Control = control;
	}

	public void ClearItem()
	{
		m_CurPrice.text = string.Empty;
		m_TopBidder.text = string.Empty;
		m_BtnWord.text = string.Empty;
		if (m_MyBidMark != null)
		{
			m_MyBidMark.SetActive(false);
		}
		m_BtnBid.isEnabled = true;
		m_ItemInfo = null;
		m_Control = null;
	}

	private void OnClickBidBtn()
	{
		if (m_Control != null && m_ItemInfo != null)
		{
			m_Control.RequestBid(m_ItemInfo);
		}
	}

	private void Start()
	{
		GlobalFunc.SetFont(gameObject);
	}
}
