/*
 * Runs the special mall window: it switches between the entrance, group-buying, limited-edition
 * and auction panels, sends their server requests, and routes the replies. Opening the window
 * shows the entrance, requests the mall state, and loads the shop NPC texture in a coroutine.
 * Hiding the window stops that coroutine and releases the texture. Start registers handlers for
 * money changes, mall state, list replies, buy and bid results, and outbid notices. List replies
 * reach a panel only while it is active; buy and bid results show an error-type tip and then
 * re-request the current page.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Data.Tips;

public class MallSpecialUI_Control : UIWnd
{
    [SerializeField]
    private MallSpecialUI_Entrance m_Entrance;

    [SerializeField]
    private MallSpecialUI_GroupBuying m_GroupBuying;

    [SerializeField]
    private MallSpecialUI_LimitedEdition m_LimitedEdition;

    [SerializeField]
    private MallSpecialUI_Auction m_Auction;

    [SerializeField]
    private MallSpecialUI_Search m_Search;

    [SerializeField]
    private GameObject m_RuleGo;

    [SerializeField]
    private UILabel m_RuleContent;

    [SerializeField]
    private UITexture m_ShopNPCTex;
    /// <summary>
    /// The same name is used to load, fetch and release the NPC texture, so release frees exactly
    /// what was loaded.
    /// </summary>
    private string m_strShpeNpcName = "tsr_sr";

    public override void OnShowWnd(WndData wndData)
    {
        ShowEntrance();
        // Started by name so that OnHideWnd can stop it: Unity's StopCoroutine(string) only stops
        // coroutines started with a string.
        StartCoroutine("LoadShowNPCTex");
        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        StopCoroutine("LoadShowNPCTex");
        // The widget drops its reference before the loader releases the texture.
        m_ShopNPCTex.mainTexture = null;
        UIWndLoader.ReleaseTexture(m_strShpeNpcName);
        base.OnHideWnd();
    }

    public void RequestSpecialMallState()
    {
        GameMsg_C2S_RequestSpecialMallState req = new GameMsg_C2S_RequestSpecialMallState();
        MainLogic.SendMsg(req);
        // Waits for the state reply, which OnGetSpecialMallState handles.
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestSpecialMallStateRes);
    }

    public void RequestGroupBuyingPage(bool issearch, string keywords,int page, int count)
    {
        GameMsg_C2S_RequestGroupBuyingList req = new GameMsg_C2S_RequestGroupBuyingList();
        req.m_IsSearch = issearch;
        req.m_SearchKeyword = keywords;
        // Page and count are cast to ushort, so values outside 0 to 65535 wrap. The same applies
        // in the other page requests.
        req.m_RequestPage = (ushort)page;
        req.m_PerPageCount = (ushort)count;
        MainLogic.SendMsg(req);
    }

    public void RequestGroupBuyingBuyItem(ushort index, uint itemid)
    {
        GameMsg_C2S_RequestGroupBuyingBuyItem req = new GameMsg_C2S_RequestGroupBuyingBuyItem();
        req.m_ItemIndex = index;
        req.m_ItemID = itemid;
        MainLogic.SendMsg(req);
    }

    public void RequestLimitedEditionPage(bool issearch, string keywords, int page, int count)
    {
        GameMsg_C2S_RequestLimitedEditionList req = new GameMsg_C2S_RequestLimitedEditionList();
        req.m_IsSearch = issearch;
        req.m_SearchKeyword = keywords;
        req.m_RequestPage = (ushort)page;
        req.m_PerPageCount = (ushort)count;
        MainLogic.SendMsg(req);
    }

    public void RequestLimitedEditionBuyItem(ushort index, uint itemid)
    {
        GameMsg_C2S_RequestLimitedEditionBuyItem req = new GameMsg_C2S_RequestLimitedEditionBuyItem();
        req.m_ItemIndex = index;
        req.m_ItemID = itemid;
        MainLogic.SendMsg(req);
    }

    public void RequestAuctionPage(bool issearch, string keywords, int page, int count)
    {
        GameMsg_C2S_RequestAuctionList req = new GameMsg_C2S_RequestAuctionList();
        req.m_IsSearch = issearch;
        req.m_SearchKeyword = keywords;
        req.m_RequestPage = (ushort)page;
        req.m_PerPageCount = (ushort)count;
        MainLogic.SendMsg(req);
    }

    public void RequestAuctionBuyItem(ushort index, uint itemid, uint price)
    {
        // A bid carries the item index, item id and bid price. The result comes back through
        // OnGetAuctionBidRes.
        GameMsg_C2S_RequestAuctionBid req = new GameMsg_C2S_RequestAuctionBid();
        req.m_ItemIndex = index;
        req.m_ItemID = itemid;
        req.m_BidPrice = price;
        MainLogic.SendMsg(req);
    }

    public void QueryWhetherNeedCharge()
    {
        string _content = SystemTips.GetTipsContent("Goods_AskForCharge");
        string _spileday = SystemTips.GetTipsContent("All_Recharge");
        // Choosing yes runs AskForCharge. No callback is given for no, so declining only closes
        // the box.
        TipsBoxControl.ShowYesNoTipsBox(_content, _spileday, AskForCharge, null);
    }

    private void AskForCharge()
    {
        // Recharge is requested only when the recharge function switch is on. Otherwise a "not
        // open" tip is shown.
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Recharge))
        {
            MainLogic.RequestRecharge();
        }
        else
        {
            string content = SystemTips.GetTipsContent("Recharge_RechargeNotOpen");
            TipsBoxControl.ShowOKTipsBox(content);
        }   
    }

    /// <summary>
    /// Hides every other panel and the rule object, shows the entrance, and requests the mall
    /// state. The reply fills the entrance labels while the entrance is active.
    /// </summary>
    public void ShowEntrance()
    {
        m_GroupBuying.gameObject.SetActive(false);
        m_LimitedEdition.gameObject.SetActive(false);
        m_Auction.gameObject.SetActive(false);
        m_Search.gameObject.SetActive(false);
        m_RuleGo.SetActive(false);

        m_Entrance.gameObject.SetActive(true);

        RequestSpecialMallState();
    }

    /// <summary>
    /// These Show methods do not hide the entrance. The entrance deactivates itself after calling
    /// them.
    /// </summary>
    public void ShowGroupBuying()
    {
        m_GroupBuying.gameObject.SetActive(true);
        m_GroupBuying.InitGroupBuying();
    }

    public void ShowLimitedEdition()
    {
        m_LimitedEdition.gameObject.SetActive(true);
        m_LimitedEdition.InitLimitedEdition();
    }

    public void ShowAuction()
    {
        m_Auction.gameObject.SetActive(true);
        m_Auction.InitAuction();
    }

    /// <summary>
    /// Does nothing unless the current scene has a WorldScene. When it does, it leaves the building
    /// by this window's UIID and then clears the cached mall data.
    /// </summary>
    public void QuitSpecialMall()
    {
        if (CSceneBehaviour.Current != null)
        {
            WorldScene _worldscene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (_worldscene != null)
            {
                _worldscene.LeaveBuilding(UIID);
                MallSpecialData.ClearMallSpecialData();
            }
        }
    }
    /// <summary>
    /// Steps the loader to completion, one frame per step, before fetching. A null texture leaves
    /// the widget unchanged.
    /// </summary>
    private System.Collections.IEnumerator LoadShowNPCTex()
    {
        IEnumerator itor = UIWndLoader.LoadTexture(m_strShpeNpcName);
        while (itor.MoveNext()) yield return null;
        Texture tex = UIWndLoader.GetTexture(m_strShpeNpcName);
        if (null != tex)
        {
            m_ShopNPCTex.mainTexture = tex;
        }
    }

    void Start()
    {
        // Three different money messages share OnRefreshMoney.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_NotifyPlayerMoneyChange, OnRefreshMoney);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_UpdateMallRechargeMoneyCount, OnRefreshMoney);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_NotifyPlayerUseMoney, OnRefreshMoney);

        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestSpecialMallStateRes, OnGetSpecialMallState);

        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestGroupBuyingListRes, OnGetGroupBuyingList);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestGroupBuyingBuyItemRes, OnGetGroupBuyingBuyItemRes);

        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestLimitedEditionListRes, OnGetLimitedEditionList);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestLimitedEditionBuyItemRes, OnGetLimitedEditionBuyItemRes);

        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestAuctionListRes, OnGetAuctionList);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestAuctionBidRes, OnGetAuctionBidRes);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_NotifyAuctionBidSurpassed, OnGetAuctionBidSurpassed);
    }

    /// <summary>
    /// The charge button path: if recharge is closed, a tip is shown. If recharge is open and
    /// first-recharge is off, a recharge is requested. If first-recharge is on, players who already
    /// have their first recharge get a recharge request, and all others get the first-recharge
    /// window. This checks m_RechargeOpen, while AskForCharge checks GetFunctionState.
    /// </summary>
    private void OnClickChargeBtn()
    {
        if (SystemManager.SysMgr.m_RechargeOpen)
        {
            if (SystemManager.SysMgr.m_FirstRechargeOpen)
            {
                if (NewPlayer.MainPlayer.RoleAttr.HasFirstReCharge)
                {
                    MainLogic.RequestRecharge();
                }
                else
                {
                    UIMgr.ShowUISync(UIFlag.UI_FirstRecharge);
                }
            }
            else
            {
                MainLogic.RequestRecharge();
            }
        }
        else
        {
            string content = SystemTips.GetTipsContent("Recharge_RechargeNotOpen");
            TipsBoxControl.ShowOKTipsBox(content);
        }
    }

    /// <summary>
    /// Each panel that is active updates its money display. The Show methods do not hide each
    /// other, so more than one panel may update.
    /// </summary>
    private void OnRefreshMoney(GameMsgBase msg)
    {
        if (m_GroupBuying.gameObject.activeSelf)
        {
            m_GroupBuying.SetMoney();
        }

        if (m_LimitedEdition.gameObject.activeSelf)
        {
            m_LimitedEdition.SetMoney();
        }

        if (m_Auction.gameObject.activeSelf)
        {
            m_Auction.SetMoney();
        }
    }

    private void OnGetSpecialMallState(GameMsgBase msg)
    {
        // The rule text is set on every state reply. The entrance labels are refreshed only if the
        // entrance is visible.
        m_RuleContent.text = MallSpecialData.m_AuctionRule;

        if (m_Entrance.gameObject.activeSelf)
        {
            m_Entrance.SetSpecialMallState();
        }
    }

    private void OnGetGroupBuyingList(GameMsgBase msg)
    {
        GameMsg_S2C_RequestGroupBuyingListRes msgList = (GameMsg_S2C_RequestGroupBuyingListRes)msg;

        if (m_GroupBuying.gameObject.activeSelf)
        {
            // m_IsSearch in the reply decides between the normal page and the search page. The
            // search page also receives the keyword echoed back.
            if (!msgList.m_IsSearch)
            {
                m_GroupBuying.ShowGroupBuyingPage(msgList.m_CurPage, msgList.m_TotalCount, msgList.m_GroupBuyingList);
            }
            else
            {
                m_GroupBuying.ShowGroupBuyingSearchPage(msgList.m_SearchKeyword, msgList.m_CurPage, msgList.m_TotalCount, msgList.m_GroupBuyingList);
            }
        }
    }

    private void OnGetGroupBuyingBuyItemRes(GameMsgBase msg)
    {
        GameMsg_S2C_RequestGroupBuyingBuyItemRes msgList = (GameMsg_S2C_RequestGroupBuyingBuyItemRes)msg;

        string _count = GlobalFunc.GetItemNameAndCount(msgList.m_Item.m_nItemID, msgList.m_Item.m_nCount, msgList.m_Item.m_nMatune);
        // The tip key is the prefix plus the error type, so error type 3 reads
        // "SpecialMall_GBError_3". The format arguments are an empty first slot and the item name
        // with its count.
        string _content = SystemTips.GetTipsContent("SpecialMall_GBError_" + msgList.m_ErrorType.ToString(), new string[] { string.Empty, _count });
        TipsBoxControl.ShowOKTipsBox(_content);

        if (m_GroupBuying.gameObject.activeSelf)
        {
            // The current page is re-requested after every result, success or failure, so the
            // shown items match the server.
            m_GroupBuying.RequestGroupBuyingCurPage();
        }
    }

    private void OnGetLimitedEditionList(GameMsgBase msg)
    {
        GameMsg_S2C_RequestLimitedEditionListRes msgList = (GameMsg_S2C_RequestLimitedEditionListRes)msg;

        if (m_LimitedEdition.gameObject.activeSelf)
        {
            if (!msgList.m_IsSearch)
            {
                m_LimitedEdition.ShowLimitedEditionPage(msgList.m_CurPage, msgList.m_TotalCount, msgList.m_LimitedEditionList);
            }
            else
            {
                m_LimitedEdition.ShowLimitedEditionSearchPage(msgList.m_SearchKeyword, msgList.m_CurPage, msgList.m_TotalCount, msgList.m_LimitedEditionList);
            }
        }
    }

    private void OnGetLimitedEditionBuyItemRes(GameMsgBase msg)
    {
        GameMsg_S2C_RequestLimitedEditionBuyItemRes msgList = (GameMsg_S2C_RequestLimitedEditionBuyItemRes)msg;

        string _count = GlobalFunc.GetItemNameAndCount(msgList.m_Item.m_nItemID, msgList.m_Item.m_nCount, msgList.m_Item.m_nMatune);
        // Same tip scheme as group buying, using the "SpecialMall_LEError_" prefix.
        string _content = SystemTips.GetTipsContent("SpecialMall_LEError_" + msgList.m_ErrorType.ToString(), new string[] { string.Empty, _count });
        TipsBoxControl.ShowOKTipsBox(_content);

        if (m_LimitedEdition.gameObject.activeSelf)
        {
            m_LimitedEdition.RequestLimitedEditionCurPage();
        }
    }

    private void OnGetAuctionList(GameMsgBase msg)
    {
        GameMsg_S2C_RequestAuctionListRes msgList = (GameMsg_S2C_RequestAuctionListRes)msg;

        if (m_Auction.gameObject.activeSelf)
        {
            if (!msgList.m_IsSearch)
            {
                m_Auction.ShowAuctionPage(msgList.m_CurPage, msgList.m_TotalCount, msgList.m_AuctionList);
            }
            else
            {
                m_Auction.ShowAuctionSearchPage(msgList.m_SearchKeyword, msgList.m_CurPage, msgList.m_TotalCount, msgList.m_AuctionList);
            }
        }
    }

    private void OnGetAuctionBidRes(GameMsgBase msg)
    {
        GameMsg_S2C_RequestAuctionBidRes msgList = (GameMsg_S2C_RequestAuctionBidRes)msg;

        string _count = GlobalFunc.GetItemNameAndCount(msgList.m_Item.m_nItemID, msgList.m_Item.m_nCount, msgList.m_Item.m_nMatune);
        // Same tip scheme, using the "SpecialMall_AError_" prefix.
        string _content = SystemTips.GetTipsContent("SpecialMall_AError_" + msgList.m_ErrorType.ToString(), new string[] { string.Empty, _count });
        TipsBoxControl.ShowOKTipsBox(_content);

        if (m_Auction.gameObject.activeSelf)
        {
            m_Auction.RequestAuctionCurPage();
        }
    }

    private void OnGetAuctionBidSurpassed(GameMsgBase msg)
    {
        // An outbid notice only refreshes the current auction page. It shows no tip, and nothing
        // happens while the auction panel is hidden.
        if (m_Auction.gameObject.activeSelf)
        {
            m_Auction.RequestAuctionCurPage();
        }
    }
}
