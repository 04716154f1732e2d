/*
 * Drives the limited edition page, using the fixed slot array as the page size. InitLimitedEdition
 * resets search, hides every slot and requests page 0. Replies reach ShowLimitedEditionPage or
 * ShowLimitedEditionSearchPage, which start ShowPage. ShowPage fills the slots in order, hides the
 * rest, then sets m_CurPage and m_TotlePage for the previous, next and go-to buttons. A purchase
 * goes RequestBuyItem, then a yes/no box, then DoBuy. Update ticks the countdown from
 * MallSpecialData.m_LimitedEditionCD once a page has been shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Data.Tips;

/// <summary>
/// Limited edition page of the special mall: one page of goods at a time in a fixed row of
/// MallSpecialUI_LimitedEditionItem slots (the page size), previous / next / go-to paging, search,
/// the section's countdown, and buying at the sale price after a confirmation.
/// </summary>
public class MallSpecialUI_LimitedEdition : MonoBehaviour
{
	[SerializeField]
	private MallSpecialUI_Control m_Control;
	[SerializeField]
	private MallSpecialUI_Search m_Search;
	[SerializeField]
	private MallSpecialUI_LimitedEditionItem[] m_Items;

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

	private bool m_NeedCountDown = false;
	private bool m_IsSearching = false;
	private string m_SearchKeywords = string.Empty;
	/// <summary>
	/// Taken from the reply rather than from the request, so previous and next step from the page
	/// actually shown.
	/// </summary>
	private int m_CurPage = 0;
	private int m_TotlePage = 0;

	/// <summary>
	/// One page holds exactly one item per slot; with no slots the page size is 1.
	/// </summary>
	private int PerPageCount
	{
		get { return m_Items != null && m_Items.Length > 0 ? m_Items.Length : 1; }
	}

	public void InitLimitedEdition()
	{
		m_Title.text = MallSpecialData.m_LimitedEditionTitle;
		SetMoney();
		CheckCountDown(false);

		m_IsSearching = false;
		m_SearchKeywords = string.Empty;
		m_SearchBtn.gameObject.SetActive(true);
		m_CancelSearchBtn.gameObject.SetActive(false);
		// Passing 0 clears and hides every slot until the first page arrives.
		ClearItems(0);

		m_CurPage = 0;
		RequestPage(0);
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

	public void RequestLimitedEditionCurPage()
	{
		RequestPage(m_CurPage);
	}

	public void RequestSearchItem(string keywords)
	{
		m_Control.RequestLimitedEditionPage(true, keywords, 0, PerPageCount);
	}

	private void RequestPage(int page)
	{
		// A negative page is sent as 0.
		m_Control.RequestLimitedEditionPage(m_IsSearching, m_SearchKeywords, Mathf.Max(0, page), PerPageCount);
	}

	public void ShowLimitedEditionPage(ushort page, ushort totle, List<LimitedEditionItem> itemList)
	{
		m_IsSearching = false;
		m_SearchKeywords = string.Empty;
		m_SearchBtn.gameObject.SetActive(true);
		m_CancelSearchBtn.gameObject.SetActive(false);
		StopCoroutine("ShowPage");
		// The slots are filled over several frames by stepping each slot's coroutine.
		StartCoroutine(ShowPage(page, totle, itemList));
	}

	public void ShowLimitedEditionSearchPage(string keywords, ushort page, ushort totle, List<LimitedEditionItem> itemList)
	{
		// An empty search result leaves the current page and search state unchanged, and only
		// shows a tip.
		if (itemList.Count > 0)
		{
			m_Search.gameObject.SetActive(false);
			m_IsSearching = true;
			m_SearchKeywords = keywords;
			m_SearchBtn.gameObject.SetActive(false);
			m_CancelSearchBtn.gameObject.SetActive(true);
			StartCoroutine(ShowPage(page, totle, itemList));
		}
		else
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("SpecialMall_SearchNull"), null);
		}
	}

	private IEnumerator ShowPage(ushort page, ushort totle, List<LimitedEditionItem> itemList)
	{
		// For example, with 4 slots and 3 items, slots 0 to 2 are filled and ClearItems(3) hides
		// slot 3.
		int count = Mathf.Min(PerPageCount, itemList.Count);
		for (int i = 0; i < count; i++)
		{
			// A missing slot is skipped but still counted, so its item is not shown.
			if (m_Items[i] == null)
			{
				continue;
			}
			m_Items[i].gameObject.SetActive(true);
			IEnumerator itor = m_Items[i].UpdateItem(itemList[i], this);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		ClearItems(count);

		// Rounds up with a minimum of 1, for example totle 10 with 4 slots gives (10 + 3) / 4 = 3,
		// and totle 0 gives 1.
		m_TotlePage = Mathf.Max(1, (totle + PerPageCount - 1) / PerPageCount);
		// A page past the end is shown as the last page.
		m_CurPage = Mathf.Min(page, m_TotlePage - 1);
		m_Page.text = SystemTips.GetTipsContent("Lobby_Page", string.Empty, (m_CurPage + 1).ToString(), m_TotlePage.ToString());
		m_InputPage.text = string.Empty;
		CheckCountDown(true);
	}

	/// <summary>
	/// Clears and hides the slots from index from up to the end; null slots are skipped.
	/// </summary>
	private void ClearItems(int from)
	{
		if (m_Items == null)
		{
			return;
		}
		for (int i = from; i < m_Items.Length; i++)
		{
			if (m_Items[i] != null)
			{
				m_Items[i].ClearItem();
				m_Items[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Asks the player to confirm buying at the sale price; an item the player cannot pay for
	/// offers a top-up instead.
	/// </summary>
	public void RequestBuyItem(LimitedEditionItem item)
	{
		// If the player cannot pay, the charge query is shown instead of the confirmation box.
		if (!CanPay(item.m_SalePayType, item.m_SalePrice))
		{
			m_Control.QueryWhetherNeedCharge();
			return;
		}
		string itemInfo = GlobalFunc.GetItemNameAndCount(item.m_Item.m_nItemID, item.m_Item.m_nCount, item.m_Item.m_nMatune);
		string tipInfo = SystemTips.GetTipsContent("SpecialMall_ConfirmBuy", string.Empty, item.m_SalePrice.ToString(), MoneyName(item.m_SalePayType), itemInfo);

		MallSpecialBuyInfo info = new MallSpecialBuyInfo();
		info.m_Index = item.m_Index;
		info.m_ItemID = item.m_Item.m_nItemID;
		info.m_Price = item.m_SalePrice;
		info.m_Paytype = item.m_SalePayType;
		TipsBoxControl.ShowYesNoTipsBox(tipInfo, DoBuy, info);
	}

	private void DoBuy(object ob)
	{
		MallSpecialBuyInfo info = ob as MallSpecialBuyInfo;
		if (info != null)
		{
			// Only the index and item id are sent; the price shown in the confirmation is not part
			// of the request.
			m_Control.RequestLimitedEditionBuyItem(info.m_Index, info.m_ItemID);
		}
	}

	/// <summary>
	/// Bound M is checked against PtBind plus Pt, for example PtBind 30 and Pt 50 cover a price of
	/// 70; with no player or an unknown pay type the result is false.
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
			return NewPlayer.MainPlayer.RoleAttr.PtBind + NewPlayer.MainPlayer.RoleAttr.Pt >= price;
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

	private void OnClickCloseBtn()
	{
		m_Control.ShowEntrance();
	}

	private void OnClickSearchBtn()
	{
		m_Search.gameObject.SetActive(true);
		m_Search.InitSearch(MallSpecialSearchType.LimitedEdition);
	}

	private void OnClickCancelSearchBtn()
	{
		m_Control.RequestLimitedEditionPage(false, string.Empty, 0, PerPageCount);
	}

	private void OnClickRefreshBtn()
	{
		RequestLimitedEditionCurPage();
	}

	private void OnClickPrevBtn()
	{
		// Nothing is requested on the first page.
		if (m_CurPage > 0)
		{
			RequestPage(m_CurPage - 1);
		}
	}

	private void OnClickNextBtn()
	{
		// Nothing is requested on the last page, for example page index 2 of 3.
		if (m_CurPage + 1 < m_TotlePage)
		{
			RequestPage(m_CurPage + 1);
		}
	}

	private void OnClickGoToBtn()
	{
		int page;
		if (int.TryParse(m_InputPage.text, out page))
		{
			// Same 1-based clamp as the auction page, for example 0 becomes 1 and 99 with 3 pages
			// becomes 3, sent as page 2.
			page = Mathf.Clamp(page, 1, Mathf.Max(1, m_TotlePage));
			RequestPage(page - 1);
		}
		m_InputPage.text = string.Empty;
	}

	private void CheckCountDown(bool startCountDown)
	{
		byte state = MallSpecialData.m_LimitedEditionState;
		if (state == (byte)GroupBuyingState.NotYetOpen || state == (byte)GroupBuyingState.OnSale)
		{
			m_NeedCountDown = startCountDown;
		}
		else if (state == (byte)GroupBuyingState.Completed)
		{
			m_NeedCountDown = false;
			m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_LimitedEditionFinish");
		}
		else
		{
			m_NeedCountDown = false;
			m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_LimitedEditionNotOpen");
		}
	}

	private void Update()
	{
		if (!m_NeedCountDown)
		{
			return;
		}
		float times = MallSpecialData.m_LimitedEditionCD;
		// Same split into days, hours, minutes and seconds as the auction countdown; days above 0
		// select key "_1", otherwise "_2" with hours, minutes and seconds.
		if (times > 0f)
		{
			int day = (int)(times / 86400f);
			int hour = (int)((times % 86400f) / 3600f);
			int minute = (int)((times % 3600f) / 60f);
			int second = (int)(times % 60f);
			string prefix = MallSpecialData.m_LimitedEditionState == (byte)GroupBuyingState.NotYetOpen ? "SpecialMall_LimitedEditionComingSoonCD_" : "SpecialMall_LimitedEditionOnSaleCD_";
			m_CountDown.text = day > 0
				? SystemTips.GetTipsContent(prefix + "1", string.Empty, day.ToString(), hour.ToString(), minute.ToString())
				: SystemTips.GetTipsContent(prefix + "2", string.Empty, hour.ToString(), minute.ToString(), second.ToString());
		}
		else
		{
			// At zero the ticking stops; a section that was not yet open asks for its current page
			// again.
			m_NeedCountDown = false;
			if (MallSpecialData.m_LimitedEditionState == (byte)GroupBuyingState.NotYetOpen)
			{
				RequestLimitedEditionCurPage();
			}
		}
	}
}
