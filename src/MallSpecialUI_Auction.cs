/*
 * Drives the special mall's auction page. InitAuction resets the search state and rebuilds the
 * list with m_PageCount. RequestSearch records the unit that the next server page is drawn into,
 * then asks m_Control for that unit's page. The control's reply comes back through ShowAuctionPage
 * or ShowAuctionSearchPage, which run InitList to fill the recorded unit, work out the page count
 * and start the countdown. A bid goes RequestBid, then a yes/no box, then DoBid, which marks the
 * bid in MallSpecialData before sending it. Update redraws the countdown each frame from
 * MallSpecialData.m_AuctionCD while m_NeedCountDown is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Data.Tips;

/// <summary>
/// Auction page of the special mall, built as the group-buy page is: server pages drawn into the
/// list (MallSpecialUI_AuctionList / _AuctionUnit / _AuctionItem), search, page input, the
/// auction's countdown, and a bid at a lot's next price after a confirmation.
/// </summary>
public class MallSpecialUI_Auction : MonoBehaviour
{
	[SerializeField]
	private MallSpecialUI_Control m_Control;
	[SerializeField]
	private MallSpecialUI_Search m_Search;
	[SerializeField]
	private MallSpecialUI_AuctionList m_AuctionList;

	[SerializeField]
	private UILabel m_Title;
	[SerializeField]
	private UILabel m_CountDown;
	[SerializeField]
	private UILabel m_Page;
	[SerializeField]
	private UIInput m_InputPage;
	[SerializeField]
	private UIImageButton m_SearchBtn;
	[SerializeField]
	private UIImageButton m_CancelSearchBtn;
	[SerializeField]
	private UILabel m_MCount;
	[SerializeField]
	private UILabel m_BMCount;
	[SerializeField]
	private UILabel m_GoldCount;

	/// <summary>
	/// Set to true only by CheckCountDown(true), once a page has been drawn while the auction is
	/// not yet open or on sale; cleared when the remaining time reaches zero or the state is
	/// anything else.
	/// </summary>
	private bool m_NeedCountDown = false;
	/// <summary>
	/// Handed to the list's ReinitList on every InitAuction.
	/// </summary>
	private int m_PageCount = 2;
	private string m_SearchKeywords = string.Empty;
	/// <summary>
	/// Item count of the last unit passed to RequestSearch; it stays 0 until then, and PerPageCount
	/// falls back to 1.
	/// </summary>
	private int m_PerPageCount = 0;
	/// <summary>
	/// Computed in InitList and used to clamp the go-to input.
	/// </summary>
	private int m_TotlePage = 0;
	/// <summary>
	/// Set once ReinitList has run; InitList waits on it before drawing.
	/// </summary>
	private bool m_ListInit = false;
	/// <summary>
	/// Server pages are drawn only while this is set; page replies that arrive after DestorySearch
	/// cleared it are not drawn.
	/// </summary>
	private MallSpecialUI_AuctionUnit m_RequestUnit = null;
	/// <summary>
	/// Becomes true only when a search reply holds at least one item, and is reset by every
	/// ordinary page reply.
	/// </summary>
	private bool m_IsSearching = false;

	/// <summary>
	/// The currency icon of a price (shared with the auction items).
	/// </summary>
	public static string PaySpriteName(byte payType)
	{
		if (payType == (byte)GBPayType.PayType_M)
		{
			return "shangcheng_M";
		}
		if (payType == (byte)GBPayType.PayType_MB)
		{
			return "shangcheng_M_bd";
		}
		if (payType == (byte)GBPayType.PayType_Glod)
		{
			return "shangcheng_quan";
		}
		// An unknown pay type gives an empty sprite name.
		return string.Empty;
	}

	public void InitAuction()
	{
		m_Title.text = MallSpecialData.m_AuctionTitle;
		SetMoney();
		// Passing false shows the finished or not-open text but does not start ticking; ticking
		// starts only after the first page has been drawn in InitList.
		CheckCountDown(false);

		m_IsSearching = false;
		m_SearchKeywords = string.Empty;
		m_SearchBtn.gameObject.SetActive(true);
		m_CancelSearchBtn.gameObject.SetActive(false);

		m_AuctionList.ReinitList(m_PageCount);
		m_ListInit = true;
	}

	public void SetMoney()
	{
		if (NewPlayer.MainPlayer != null)
		{
			m_MCount.text = NewPlayer.MainPlayer.RoleAttr.Pt.ToString();
			m_BMCount.text = NewPlayer.MainPlayer.RoleAttr.PtBind.ToString();
			m_GoldCount.text = NewPlayer.MainPlayer.RoleAttr.Money.ToString();
		}
	}

	public void RequestAuctionCurPage()
	{
		// Does nothing until the list reports it has been initialised.
		if (m_AuctionList.HasInit)
		{
			m_AuctionList.RefreshCurrent();
		}
	}

	public void DestorySearch(MallSpecialUI_AuctionUnit unit)
	{
		// The unit argument is not used; clearing the field is enough to stop later replies from
		// being drawn.
		m_RequestUnit = null;
	}

	public void RequestSearch(MallSpecialUI_AuctionUnit unit)
	{
		m_RequestUnit = unit;
		// Kept so that search, cancel and go-to requests use the same page size as the unit being
		// shown.
		m_PerPageCount = unit.AuctionItemCount;
		m_Control.RequestAuctionPage(m_IsSearching, m_SearchKeywords, unit.AuctionPage, unit.AuctionItemCount);
	}

	public void RequestSearchItem(string keywords)
	{
		// A new search always starts at page 0.
		m_Control.RequestAuctionPage(true, keywords, 0, PerPageCount);
	}

	private int PerPageCount
	{
		get { return m_PerPageCount > 0 ? m_PerPageCount : 1; }
	}

	/// <summary>
	/// Asks the player to confirm a bid at the lot's next price; a bid the player cannot pay for
	/// offers a top-up instead.
	/// </summary>
	public void RequestBid(AuctionItem item)
	{
		// The price is read once, so the funds check, the confirmation text and the sent bid all
		// use the same amount.
		uint price = item.NextBidPrice;
		// If the player cannot pay, the charge query is shown instead of the confirmation box.
		if (!CanPay(item.m_PayType, price))
		{
			m_Control.QueryWhetherNeedCharge();
			return;
		}
		string itemInfo = GlobalFunc.GetItemNameAndCount(item.m_Item.m_nItemID, item.m_Item.m_nCount, item.m_Item.m_nMatune);
		string tipInfo = SystemTips.GetTipsContent("SpecialMall_ConfirmBuy", string.Empty, price.ToString(), MoneyName(item.m_PayType), itemInfo);

		MallSpecialBuyInfo info = new MallSpecialBuyInfo();
		info.m_Index = item.m_Index;
		info.m_ItemID = item.m_Item.m_nItemID;
		info.m_Price = price;
		info.m_Paytype = item.m_PayType;
		// DoBid runs with info only if the player answers yes.
		TipsBoxControl.ShowYesNoTipsBox(tipInfo, DoBid, info);
	}

	private void DoBid(object ob)
	{
		MallSpecialBuyInfo info = ob as MallSpecialBuyInfo;
		if (info == null)
		{
			return;
		}
		// The bid is recorded in MallSpecialData before the request goes out.
		MallSpecialData.StartBid(info.m_Index, info.m_Price);
		m_Control.RequestAuctionBuyItem(info.m_Index, info.m_ItemID, info.m_Price);
	}

	/// <summary>
	/// With no main player or an unknown pay type the result is false, which leads to the charge
	/// query; bound M is compared with PtBind alone.
	/// </summary>
	private static bool CanPay(byte payType, uint price)
	{
		if (NewPlayer.MainPlayer == null)
		{
			return false;
		}
		if (payType == (byte)GBPayType.PayType_M)
		{
			return NewPlayer.MainPlayer.RoleAttr.Pt >= price;
		}
		if (payType == (byte)GBPayType.PayType_MB)
		{
			return NewPlayer.MainPlayer.RoleAttr.PtBind >= price;
		}
		if (payType == (byte)GBPayType.PayType_Glod)
		{
			return NewPlayer.MainPlayer.RoleAttr.Money >= price;
		}
		return false;
	}

	private static string MoneyName(byte payType)
	{
		if (payType == (byte)GBPayType.PayType_M)
		{
			return SystemTips.GetTipsContent("SpecialMall_M");
		}
		if (payType == (byte)GBPayType.PayType_MB)
		{
			return SystemTips.GetTipsContent("SpecialMall_BM");
		}
		if (payType == (byte)GBPayType.PayType_Glod)
		{
			return SystemTips.GetTipsContent("SpecialMall_Gold");
		}
		return string.Empty;
	}

	public void ShowAuctionPage(ushort page, ushort totle, List<AuctionItem> itemList)
	{
		// An ordinary page reply always leaves search mode, even if a search was active.
		m_IsSearching = false;
		m_SearchKeywords = string.Empty;
		m_SearchBtn.gameObject.SetActive(true);
		m_CancelSearchBtn.gameObject.SetActive(false);

		if (m_RequestUnit != null)
		{
			StartCoroutine(InitList(page, totle, itemList));
		}
	}

	public void ShowAuctionSearchPage(string keywords, ushort page, ushort totle, List<AuctionItem> itemList)
	{
		// An empty search result keeps the search panel and the current page, and only shows a
		// tip.
		if (itemList.Count > 0)
		{
			m_Search.gameObject.SetActive(false);
			m_IsSearching = true;
			m_SearchKeywords = keywords;
			m_SearchBtn.gameObject.SetActive(false);
			m_CancelSearchBtn.gameObject.SetActive(true);

			if (m_RequestUnit != null)
			{
				StartCoroutine(InitList(page, totle, itemList));
			}
		}
		else
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("SpecialMall_SearchNull"), null);
		}
	}

	private IEnumerator InitList(ushort page, ushort totle, List<AuctionItem> itemList)
	{
		// A reply can arrive before InitAuction has rebuilt the list; the drawing waits until it
		// has.
		while (!m_ListInit)
		{
			yield return null;
		}

		// The unit's coroutine is stepped once per frame, so its loading spreads over several
		// frames.
		IEnumerator itor = m_RequestUnit.InitAuctions(page, totle, itemList);
		while (itor.MoveNext())
		{
			yield return null;
		}

		int curPageCount = m_RequestUnit != null ? m_RequestUnit.AuctionItemCount : PerPageCount;
		// Rounds up, for example totle 25 with 10 items per unit gives 25 / 10 + 1 = 3 pages, and
		// totle 20 gives exactly 2.
		m_TotlePage = (totle % curPageCount == 0) ? totle / curPageCount : totle / curPageCount + 1;
		// With totle 0 the count would be 0; it is raised to 1 so the label reads 1 of 1.
		if (m_TotlePage == 0)
		{
			++m_TotlePage;
		}
		// The page is clamped to the last page, for example page 5 with 3 pages becomes 2 and is
		// shown as 3.
		if ((page + 1) > m_TotlePage)
		{
			page = (ushort)(m_TotlePage - 1);
		}
		m_Page.text = SystemTips.GetTipsContent("Lobby_Page", string.Empty, (page + 1).ToString(), m_TotlePage.ToString());
		m_InputPage.text = string.Empty;

		// Ticking starts only now, after the page is drawn.
		CheckCountDown(true);
	}

	private void OnClickCloseBtn()
	{
		m_Control.ShowEntrance();
	}

	private void OnClickSearchBtn()
	{
		m_Search.gameObject.SetActive(true);
		m_Search.InitSearch(MallSpecialSearchType.Auction);
	}

	private void OnClickCancelSearchBtn()
	{
		// Requests page 0 without keywords; the buttons are reset when the reply reaches
		// ShowAuctionPage.
		m_Control.RequestAuctionPage(false, string.Empty, 0, PerPageCount);
	}

	private void OnClickRefreshBtn()
	{
		RequestAuctionCurPage();
	}

	private void OnClickGoToBtn()
	{
		int page;
		// The input is 1-based, for example 0 becomes 1, and 99 with 3 pages becomes 3, sent as 2.
		// Text that is not a number is simply cleared.
		if (int.TryParse(m_InputPage.text, out page))
		{
			page = Mathf.Clamp(page, 1, Mathf.Max(1, m_TotlePage));
			m_Control.RequestAuctionPage(m_IsSearching, m_SearchKeywords, page - 1, PerPageCount);
		}
		m_InputPage.text = string.Empty;
	}

	private void CheckCountDown(bool startCountDown)
	{
		byte state = MallSpecialData.m_AuctionState;
		// Any state other than these three shows the not-open text.
		if (state == (byte)GroupBuyingState.NotYetOpen || state == (byte)GroupBuyingState.OnSale)
		{
			m_NeedCountDown = startCountDown;
		}
		else if (state == (byte)GroupBuyingState.Completed)
		{
			m_NeedCountDown = false;
			m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_AuctionFinish");
		}
		else
		{
			m_NeedCountDown = false;
			m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_AuctionNotOpen");
		}
	}

	private void SetCountDownTime(float times)
	{
		if (times > 0f)
		{
			// For example 93784 s gives day 1, hour 7384 / 3600 = 2, minute 184 / 60 = 3 and
			// second 4; because day > 0, key "_1" is used with day, hour and minute.
			int day = (int)(times / 86400f);
			int hour = (int)((times % 86400f) / 3600f);
			int minute = (int)((times % 3600f) / 60f);
			int second = (int)(times % 60f);
			string prefix = MallSpecialData.m_AuctionState == (byte)GroupBuyingState.NotYetOpen ? "SpecialMall_AuctionComingSoonCD_" : "SpecialMall_AuctionOnSaleCD_";
			if (day > 0)
			{
				m_CountDown.text = SystemTips.GetTipsContent(prefix + "1", string.Empty, day.ToString(), hour.ToString(), minute.ToString());
			}
			else
			{
				m_CountDown.text = SystemTips.GetTipsContent(prefix + "2", string.Empty, hour.ToString(), minute.ToString(), second.ToString());
			}
		}
		else
		{
			// At zero the ticking stops; if the auction was not yet open, the current page is
			// requested again.
			m_NeedCountDown = false;
			if (MallSpecialData.m_AuctionState == (byte)GroupBuyingState.NotYetOpen)
			{
				RequestAuctionCurPage();
			}
		}
	}

	private void Update()
	{
		if (m_NeedCountDown)
		{
			// The remaining time is read from MallSpecialData each frame; this class never
			// decrements it.
			SetCountDownTime(MallSpecialData.m_AuctionCD);
		}
	}
}
