/*
 * Drives the group-buying page of the special mall: it resets search and paging state, asks the
 * list to build its grid, and relays each page request from a grid cell to m_Control together with
 * the current search mode and keywords. Server replies come back through ShowGroupBuyingPage or
 * ShowGroupBuyingSearchPage, which run InitList to fill the waiting cell, work out the page label
 * and start the countdown. Buying goes through up to two yes/no boxes: RequestBuyItem confirms the
 * price, then DoBuyItem checks the player's three balances and may split the price across them
 * before DoBuy sends the request. Update ticks the countdown text and closes page-number input
 * when the field loses focus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;

public class MallSpecialUI_GroupBuying : MonoBehaviour
{
    [SerializeField]
    private MallSpecialUI_Control m_Control;
    [SerializeField]
    private MallSpecialUI_Search m_Search;
    [SerializeField]
    private MallSpecialUI_GroupBuyingList m_GroupBuyingList;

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
    /// Set by CheckCountDown and cleared by SetCountDownTime at zero; while true, Update rewrites
    /// the countdown text every frame.
    /// </summary>
    private bool m_NeedCountDown = false;

    /// <summary>
    /// Passed to the list's ReinitList, which forwards it to the grid only on the grid's first
    /// initialisation.
    /// </summary>
    private int m_PageCount = 2;
    private string m_SearchKeywords = string.Empty;

    /// <summary>
    /// True between OnStartInput and OnFinishInput, so Update can notice when the page field loses
    /// focus.
    /// </summary>
    private bool m_IsInput = false;
    /// <summary>
    /// Items per page, learned from the requesting cell in RequestSearch; while it is still 0,
    /// requests fall back to a count of 1.
    /// </summary>
    private int m_PerPageCount = 0;
    /// <summary>
    /// Total page count from the last shown page, at least 1 once a page has been shown;
    /// OnFinishInput clamps typed pages to it.
    /// </summary>
    private int m_TotlePage = 0;

    /// <summary>
    /// Set at the end of InitGroupBuying; InitList waits on it so a reply is not applied before the
    /// list has been built.
    /// </summary>
    private bool m_ListInit = false;
    /// <summary>
    /// Cell whose page is awaited; replies fill a cell only while this is set, and DestorySearch
    /// clears it.
    /// </summary>
    private MallSpecialUI_GroupBuyingUnit m_RequestUnit = null;
    /// <summary>
    /// Search mode and keywords are resent with every page request, so paging stays inside the
    /// search results.
    /// </summary>
    private bool m_IsSearching = false;

    public void InitGroupBuying()
    {
        m_Title.text = MallSpecialData.m_GroupBuyingTitle;
        SetMoney();
        // Passing false keeps the countdown idle until InitList has shown a page; completed or
        // unopened states still get their fixed text here.
        CheckCountDown(false);

        m_IsSearching = false;
        m_SearchKeywords = string.Empty;
        m_SearchBtn.gameObject.SetActive(true);
        m_CancelSearchBtn.gameObject.SetActive(false);

        // Re-entering the page always leaves search mode and rebuilds the grid; m_ListInit is set
        // only after the list call returns.
        m_PageCount = 2;
        m_GroupBuyingList.ReinitList(m_PageCount);
        m_ListInit = true;
    }

    /// <summary>
    /// Does nothing when no main player exists, leaving the labels as they were.
    /// </summary>
    public void SetMoney()
    {
        if(NewPlayer.MainPlayer != null)
        {
            m_MCount.text = NewPlayer.MainPlayer.RoleAttr.Pt.ToString();
            m_BMCount.text = NewPlayer.MainPlayer.RoleAttr.PtBind.ToString();
            m_GoldCount.text = NewPlayer.MainPlayer.RoleAttr.Money.ToString();
        }
    }

    /// <summary>
    /// Asks the grid to refresh its current cell; skipped before the list grid exists.
    /// </summary>
    public void RequestGroupBuyingCurPage()
    {
        if(m_GroupBuyingList.HasInit)
        {
            m_GroupBuyingList.RefreshCurrent();
        }
    }

    /// <summary>
    /// Clears the pending cell regardless of which cell calls, so later replies no longer fill a
    /// hidden cell.
    /// </summary>
    public void DestorySearch(MallSpecialUI_GroupBuyingUnit gbUnit)
    {
        m_RequestUnit = null;
    }

    /// <summary>
    /// Called by a cell when it is selected or refreshed: records it as the target for the reply
    /// and requests the page numbered by the cell index, with the cell's item count and the current
    /// search state.
    /// </summary>
    public void RequestSearch(MallSpecialUI_GroupBuyingUnit gbUnit)
    {
        m_RequestUnit = gbUnit;
        m_PerPageCount = gbUnit.GroupBuyingItemCount;
        m_Control.RequestGroupBuyingPage(m_IsSearching, m_SearchKeywords, gbUnit.GroupBuyingPage, gbUnit.GroupBuyingItemCount);
    }

    /// <summary>
    /// Starts a search from the first page (index 0); m_PerPageCount is 0 until a cell has
    /// requested a page, hence the fallback to 1.
    /// </summary>
    public void RequestSearchItem(string keywords)
    {
        int count = m_PerPageCount > 0 ? m_PerPageCount : 1;
        m_Control.RequestGroupBuyingPage(true, keywords, 0, count);
    }

    /// <summary>
    /// First confirmation: builds the item description and a currency name for the pay type, and
    /// hands the purchase data to the yes/no box so DoBuyItem receives it on yes. An unknown pay
    /// type leaves the currency text empty.
    /// </summary>
    public void RequestBuyItem(ushort index, uint itemid, ushort count, int matune, uint price, byte paytype)
    {
        string itemInfo = GlobalFunc.GetItemNameAndCount(itemid, count, matune);
        string moneyTypeTip = string.Empty;
        if(paytype == (byte)GBPayType.PayType_M)
        {
            moneyTypeTip = SystemTips.GetTipsContent("SpecialMall_M");
        }
        else if(paytype == (byte)GBPayType.PayType_MB)
        {
            moneyTypeTip = SystemTips.GetTipsContent("SpecialMall_BM");
        }
        else if(paytype == (byte)GBPayType.PayType_Glod)
        {
            moneyTypeTip = SystemTips.GetTipsContent("SpecialMall_Gold");
        }

        string tipInfo = SystemTips.GetTipsContent("SpecialMall_ConfirmBuy", string.Empty, price.ToString(), moneyTypeTip, itemInfo);

        MallSpecialBuyInfo info = new MallSpecialBuyInfo();
        info.m_Index = index;
        info.m_ItemID = itemid;
        info.m_Price = price;
        info.m_Paytype = paytype;
        TipsBoxControl.ShowYesNoTipsBox(tipInfo, DoBuyItem, info);
    }

    /// <summary>
    /// Runs on the first yes. The price is set in one currency; when that balance is short, other
    /// currencies may cover it in a fixed order: gold falls back to bound points, then points;
    /// bound points fall back to points; points have no fallback. The values ending in 2 hold how
    /// much of each balance would really be spent.
    /// </summary>
    private void DoBuyItem(object ob)
    {
        if(ob != null)
        {
            MallSpecialBuyInfo info = ob as MallSpecialBuyInfo;

            uint nMPoint = NewPlayer.MainPlayer.RoleAttr.Pt;
            uint nBMPoint = NewPlayer.MainPlayer.RoleAttr.PtBind;
            uint nGlod = NewPlayer.MainPlayer.RoleAttr.Money;
            uint szMPoint = 0;
            uint szBMPoint = 0;
            uint szGlod = 0;
            if(info.m_Paytype == (byte)GBPayType.PayType_M)
            {
                szMPoint = info.m_Price;
            }
            else if(info.m_Paytype == (byte)GBPayType.PayType_MB)
            {
                szBMPoint = info.m_Price;
            }
            else if(info.m_Paytype == (byte)GBPayType.PayType_Glod)
            {
                szGlod = info.m_Price;
            }

            uint szMPoint2 = szMPoint;
            uint szBMPoint2 = szBMPoint;
            uint szGlod2 = szGlod;
            bool PayEnableFlag = false;
            // The uint differences are cast to int so a shortfall becomes negative; e.g. 30 gold
            // minus a 100 gold price gives -70.
            int leftNMPoint = (int)(nMPoint - szMPoint);
            int leftNBMPoint = (int)(nBMPoint - szBMPoint);
            int leftNGlod = (int)(nGlod - szGlod);
            if(leftNMPoint >= 0)
            {
                if(leftNBMPoint >= 0)
                {
                    if(leftNGlod >= 0)
                    {
                        PayEnableFlag = true;
                    }
                    else if((leftNMPoint + leftNBMPoint + leftNGlod) >= 0)
                    {
                        // Gold is short but the total covers it: all gold is spent and the rest
                        // comes from bound points, then points. E.g. price 100 gold with gold 30,
                        // bound 50, points 200: left values 200, 50, -70; bound cannot cover the
                        // 70, so 30 gold, 50 bound and 70 - 50 = 20 points are spent.
                        PayEnableFlag = true;
                        szGlod2 = nGlod;
                        if((leftNBMPoint + leftNGlod) >= 0)
                        {
                            szBMPoint2 = szBMPoint + szGlod - nGlod;
                        }
                        else
                        {
                            szBMPoint2 = nBMPoint;
                            szMPoint2 = szMPoint + (szGlod - nGlod) - (nBMPoint - szBMPoint);
                        }
                    }
                }
                else if((leftNMPoint + leftNBMPoint) >= 0)
                {
                    // Bound points are short but points cover the gap: all bound points are spent
                    // and points pay the rest. E.g. price 100 bound with bound 40 and points 80
                    // spends 40 bound and 60 points.
                    if(leftNGlod >= 0)
                    {
                        PayEnableFlag = true;
                        szBMPoint2 = nBMPoint;
                        szMPoint2 = szMPoint + szBMPoint - nBMPoint;
                    }
                    else if((leftNMPoint + leftNBMPoint + leftNGlod) >= 0)
                    {
                        PayEnableFlag = true;
                        szGlod2 = nGlod;
                        szBMPoint2 = nBMPoint;
                        szMPoint2 = szMPoint + (szBMPoint - nBMPoint) + (szGlod - nGlod);
                    }
                }
            }

            // No combination covers the price, so the control decides whether to offer a top-up
            // and nothing is bought.
            if(!PayEnableFlag)
            {
                m_Control.QueryWhetherNeedCharge();
                return;
            }

            // Paid in full from the listed currency: buy at once. Otherwise a second yes/no box
            // lists the split and names which balance ran short, and DoBuy runs only on that
            // second yes.
            if(leftNGlod >= 0 && leftNBMPoint >= 0 && leftNMPoint >= 0)
            {
                DoBuy(info);
            }
            else
            {
                // Each part of the split is added only for a nonzero amount, so unused currencies
                // are left out of the text.
                string szMoneyInfo = szMPoint2 > 0 ? SystemTips.GetTipsContent("Goods_Pay_Show_MB", string.Empty, szMPoint2.ToString()) : string.Empty;
                szMoneyInfo = szMoneyInfo + (szBMPoint2 > 0 ? SystemTips.GetTipsContent("Goods_Pay_Show_MBbind", string.Empty, szBMPoint2.ToString()) : string.Empty);
                szMoneyInfo = szMoneyInfo + (szGlod2 > 0 ? SystemTips.GetTipsContent("Goods_Pay_Show_Glod", string.Empty, szGlod2.ToString()) : string.Empty);
                string szTips = string.Empty;
                if(leftNGlod < 0 && leftNBMPoint < 0)
                {
                    szTips = SystemTips.GetTipsContent("Goods_Pay_Extra_GlodMbind", string.Empty, szMoneyInfo);
                }
                else if(leftNGlod < 0 && leftNBMPoint >= 0)
                {
                    szTips = SystemTips.GetTipsContent("Goods_Pay_Extra_Glod", string.Empty, szMoneyInfo);
                }
                else if(leftNGlod >= 0 && leftNBMPoint < 0)
                {
                    szTips = SystemTips.GetTipsContent("Goods_Pay_Extra_Mbind", string.Empty, szMoneyInfo);
                }
                TipsBoxControl.ShowYesNoTipsBox(szTips, DoBuy, info);
            }
        }
    }

    /// <summary>
    /// Only the offer's list index and item id are sent; the price and pay type stay on the client.
    /// </summary>
    private void DoBuy(object ob)
    {
        MallSpecialBuyInfo info = ob as MallSpecialBuyInfo;
        m_Control.RequestGroupBuyingBuyItem(info.m_Index, info.m_ItemID);
    }

    /// <summary>
    /// Reply for a normal page: leaves search mode even when no cell is waiting, then fills the
    /// pending cell if there is one.
    /// </summary>
    public void ShowGroupBuyingPage(ushort page, ushort totle, List<GroupBuyingItem> itemList)
    {
        m_IsSearching = false;
        m_SearchKeywords = string.Empty;
        m_SearchBtn.gameObject.SetActive(true);
        m_CancelSearchBtn.gameObject.SetActive(false);

        if(m_RequestUnit != null)
        {
            StartCoroutine(InitList(page, totle, itemList));
        }
    }

    /// <summary>
    /// Reply for a search: an empty result only shows a notice and keeps the previous mode,
    /// keywords and list; a non-empty one closes the search dialog and switches to search mode
    /// before filling the pending cell.
    /// </summary>
    public void ShowGroupBuyingSearchPage(string keywords, ushort page, ushort totle, List<GroupBuyingItem> itemList)
    {
        if(itemList.Count > 0)
        {
            m_Search.gameObject.SetActive(false);
            m_IsSearching = true;
            m_SearchKeywords = keywords;
            m_SearchBtn.gameObject.SetActive(false);
            m_CancelSearchBtn.gameObject.SetActive(true);

            if(m_RequestUnit != null)
            {
                StartCoroutine(InitList(page, totle, itemList));
            }
        }
        else
        {
            string tips = SystemTips.GetTipsContent("SpecialMall_SearchNull");
            TipsBoxControl.ShowOKTipsBox(tips, null);
        }
    }

    /// <summary>
    /// Coroutine that applies a reply to the pending cell, stepping the cell's own coroutine one
    /// frame at a time.
    /// </summary>
    private IEnumerator InitList(ushort page, ushort totle, List<GroupBuyingItem> itemList)
    {
        while(!m_ListInit)
        {
            yield return null;
        }

        var itor = m_RequestUnit.InitGroupBuyings(page, totle, itemList);
        while(itor.MoveNext())
        {
            yield return null;
        }

        int totalCount = totle;
        int curPageCount = m_RequestUnit.GroupBuyingItemCount;
        // Total pages round up and never fall below 1; the cell's item count is at least 1 after
        // its Awake, so the division is defined. E.g. 9 offers at 4 per page give 3 pages; 0
        // offers give 0, raised to 1.
        m_TotlePage = (totalCount % curPageCount == 0) ? totalCount / curPageCount : totalCount / curPageCount + 1;
        if(m_TotlePage == 0)
        {
            ++m_TotlePage;
        }

        // A page past the last is shown as the last; the label is 1-based, so page index 2 of 3
        // pages reads as 3 of 3.
        if((page + 1) > m_TotlePage)
        {
            page = (ushort)(m_TotlePage - 1);
        }
        m_Page.text = SystemTips.GetTipsContent("Lobby_Page", string.Empty, (page + 1).ToString(), m_TotlePage.ToString());
        m_InputPage.text = string.Empty;

        // The countdown starts only once a page is on screen.
        CheckCountDown(true);
    }

    private void OnClickCloseBtn()
    {
        m_Control.ShowEntrance();
    }

    private void OnClickSearchBtn()
    {
        m_Search.gameObject.SetActive(true);
        m_Search.InitSearch(MallSpecialSearchType.GroupBuying);
    }

    /// <summary>
    /// Leaves search mode by requesting the first normal page; the mode flags are reset when that
    /// reply reaches ShowGroupBuyingPage.
    /// </summary>
    private void OnClickCancelSearchBtn()
    {
        int count = m_PerPageCount > 0 ? m_PerPageCount : 1;
        m_Control.RequestGroupBuyingPage(false, string.Empty, 0, count);
    }

    private void OnClickRefreshBtn()
    {
        if(m_GroupBuyingList.HasInit)
        {
            m_GroupBuyingList.RefreshCurrent();
        }
    }

    /// <summary>
    /// The field holds a 1-based page number, turned into the 0-based index the request expects;
    /// the field is cleared after sending.
    /// </summary>
    private void OnClickGoToBtn()
    {
        if(!string.IsNullOrEmpty(m_InputPage.text))
        {
            int page = 0;
            try
            {
                page = System.Convert.ToInt32(m_InputPage.text);
            }
            catch(System.FormatException e)
            {
                Debug.LogWarning("Pleas input number! " + e.ToString());
            }
            catch(System.Exception e)
            {
                Debug.LogWarning(e.ToString());
            }
            int count = m_PerPageCount > 0 ? m_PerPageCount : 1;
            m_Control.RequestGroupBuyingPage(m_IsSearching, m_SearchKeywords, page - 1, count);
            m_InputPage.text = string.Empty;
        }
    }

    private void OnStartInput()
    {
        m_IsInput = true;
    }

    /// <summary>
    /// Normalises the typed page: non-numbers are cleared, numbers are clamped to 1..m_TotlePage,
    /// or to 1 before any page count is known. E.g. typing 7 with 3 pages leaves 3.
    /// </summary>
    private void OnFinishInput()
    {
        m_IsInput = false;
        int page = 0;
        bool isNumber = int.TryParse(m_InputPage.text, out page);
        if(!isNumber)
        {
            m_InputPage.text = string.Empty;
        }
        else
        {
            if(page < 1)
            {
                page = 1;
            }
            else if(page > m_TotlePage)
            {
                page = m_TotlePage > 0 ? m_TotlePage : 1;
            }
            m_InputPage.text = page.ToString();
        }
    }

    /// <summary>
    /// Only the not-yet-open and on-sale states run a countdown, and only when startCountDown is
    /// true; completed and any other state stop it and show fixed text.
    /// </summary>
    private void CheckCountDown(bool startCountDown)
    {
        if(MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.NotYetOpen)
        {
            m_NeedCountDown = startCountDown;
        }
        else if(MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.OnSale)
        {
            m_NeedCountDown = startCountDown;
        }
        else if(MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.Completed)
        {
            m_NeedCountDown = false;
            m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_GroupBuyingFinish");
        }
        else
        {
            m_NeedCountDown = false;
            m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_GroupBuyingNotOpen");
        }
    }

    /// <summary>
    /// times is in seconds. E.g. 93784 gives 1 day, 2 hours, 3 minutes, 4 seconds; with at least
    /// one day the text shows days, hours and minutes, otherwise hours, minutes and seconds. Text
    /// is written only in the not-yet-open and on-sale states.
    /// </summary>
    private void SetCountDownTime(float times)
    {
        if(times > 0f)
        {
            int day = (int)(times / 86400f);
            int hour = (int)((times % 86400f) / 3600f);
            int minute = (int)((times % 3600f) / 60f);
            int second = (int)(times % 60f);
            if(day > 0)
            {
                if(MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.NotYetOpen)
                {
                    m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_GroupBuyingComingSoonCD_1", string.Empty, day.ToString(), hour.ToString(), minute.ToString());
                }
                else if(MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.OnSale)
                {
                    m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_GroupBuyingOnSaleCD_1", string.Empty, day.ToString(), hour.ToString(), minute.ToString());
                }
            }
            else
            {
                if(MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.NotYetOpen)
                {
                    m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_GroupBuyingComingSoonCD_2", string.Empty, hour.ToString(), minute.ToString(), second.ToString());
                }
                else if(MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.OnSale)
                {
                    m_CountDown.text = SystemTips.GetTipsContent("SpecialMall_GroupBuyingOnSaleCD_2", string.Empty, hour.ToString(), minute.ToString(), second.ToString());
                }
            }
        }
        else
        {
            // At zero or below the countdown stops; for a sale that had not opened, the current
            // page is reloaded so the list reflects the new state.
            m_NeedCountDown = false;

            // to refresh list
            if(MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.NotYetOpen)
            {
                RequestGroupBuyingCurPage();
            }
        }
    }

    /// <summary>
    /// The remaining time is read from MallSpecialData each frame; this class never decrements it.
    /// </summary>
    private void Update()
    {
        if(m_NeedCountDown)
        {
            SetCountDownTime(MallSpecialData.m_GroupBuyingCD);
        }
        // Losing selection is treated as the end of typing, which clamps the typed page.
        if(m_IsInput)
        {
            if(!m_InputPage.selected)
            {
                OnFinishInput();
            }
        }
    }
}
