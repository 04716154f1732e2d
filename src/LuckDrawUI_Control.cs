/*
 * Runs the lucky-draw window by sending requests to the server and updating the screen from the
 * replies that the handlers registered in Start receive. When the window opens it asks for draw
 * data, and the sync reply turns on the start buttons and fills the item panel. A draw goes from
 * DoDraw to the server, then on success to OnStartDraw, which blocks input and starts the draw
 * panel; that panel calls OnFinishDraw, which opens the reward window. m_CurDrawType carries the
 * requested draw kind from the send to the success reply. Exchange data is requested only when
 * LuckDrawData does not mark it as synced yet.
 */
using UnityEngine;
using System.Collections.Generic;

using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Network;
using PrideLor.Client.Network.LuckDraw;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
public class LuckDrawUI_Control : UIWnd
{
    [SerializeField]
    private LuckDrawUI_Spring m_LuckDrawSpring;
    [SerializeField]
    private LuckDrawUI_Exchange m_LuckDrawExchange;
    [SerializeField]
    private LuckDrawUI_Preview m_LuckDrawPreview;
    [SerializeField]
    private LuckDrawUI_RecordList m_LuckDrawRecord;
    [SerializeField]
    private BoxCollider m_StartBlocking;
    [SerializeField]
    private UIImageButton m_StartBtn;
    [SerializeField]
    private UIImageButton m_StartBtnTen;
    [SerializeField]
    private UILabel m_LabelOnce;
    [SerializeField]
    private UILabel m_LabelIntro;
    [SerializeField]
    private UIDraggablePanel m_IntrolPanel;
    [SerializeField]
    private UILabel m_LabelResetTime;
    [SerializeField]
    private Transform m_ItemParent;
    [SerializeField]
    private UILabel m_LabelTips;
    [SerializeField]
    private UILabel m_CoinCount;

    /// <summary>
    /// Set by DoDraw before the server replies and read by the success handler to pick the draw
    /// animation; OnStartDraw sets it back to None.
    /// </summary>
    private LuckDrawType m_CurDrawType;
    /// <summary>
    /// The exchange panel and preview are hidden on each open, so the window always starts on the
    /// draw view; the buttons are set up later, in SetLuckDrawInfo, when the sync reply arrives.
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        m_LuckDrawExchange.gameObject.SetActive(false);
        m_LuckDrawPreview.HidePreview();
        RequestLuckDrawData();
        InitIntroLabel();
        base.OnShowWnd(wndData);
    }

    private void InitIntroLabel() {
        m_LabelIntro.text = LuckDrawData.m_strLuckDrawIntro;
        // The scroll panel is reset so the intro text starts at the top again after the window is
        // reopened.
        m_IntrolPanel.ResetPosition();
    }

    /// <summary>
    /// Called by the exchange panel with the server-side index of the entry; input waits until a
    /// success or a failure reply arrives, and the matching handler below deals with it.
    /// </summary>
    public void RequestExchangeReward(int index) {
        GameMsg_C2S_DoLuckExchange req = new GameMsg_C2S_DoLuckExchange();
        req.m_Index = index;
        MainLogic.SendMsg(req);
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_DoLuckExchangeSuc , GameMsgType.MSG_S2C_DoLuckExchangeFail});
    }

    /// <summary>
    /// Each server reply for the draw and exchange flow is linked here to its handler, so replies
    /// are handled only after Start has run.
    /// </summary>
    void Start() {
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_SyncLuckDrawRes, OnShowLuckDrawInfo);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_SyncLuckExchangeRes, OnShowLuckExchangeInfo);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_DoLuckDrawSuc, OnGetLuckDrawRewardSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_DoLuckDrawFail, OnGetLuckDrawRewardFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_DoLuckExchangeSuc, OnGetExchangeRewardSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_DoLuckExchangeFail, OnGetExchangeRewardFail);
    }

    private void RequestLuckDrawData() {
        GameMsg_C2S_SyncLuckDraw msg = new GameMsg_C2S_SyncLuckDraw();
        MainLogic.SendMsg(msg);
        // The wait is released by MSG_S2C_SyncLuckDrawRes, whose handler OnShowLuckDrawInfo fills
        // the window.
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_SyncLuckDrawRes });
    }

    private void SetLuckDrawInfo(LuckDrawType drawType) {
        // Input blocking is cleared in case a draw was running when data was synced again.
        m_StartBlocking.gameObject.SetActive(false);
        // A negative version from the server turns off both start buttons; zero or above allows
        // drawing.
        if (LuckDrawData.m_LuckDrawVersion >= 0)
        {
            m_StartBtn.isEnabled = true;
            m_StartBtnTen.isEnabled = true;
        }
        else {
            m_StartBtn.isEnabled = false;
            m_StartBtnTen.isEnabled = false;
        }
        // With no draw items, a tip label takes the place of the item panel.
        if (LuckDrawData.m_LuckDrawItemList.Count > 0)
        {
            m_ItemParent.gameObject.SetActive(true);
            m_LabelTips.gameObject.SetActive(false);
            StartCoroutine(m_LuckDrawSpring.SetLuckDrawItem());
        }
        else {
            m_ItemParent.gameObject.SetActive(false);
            m_LabelTips.gameObject.SetActive(true);
            m_LabelTips.text = SystemTips.GetTipsContent("LuckDraw_CreateRewardTips");
        }
        SetLabelStatus();
    }

    /// <summary>
    /// Shows the free-draw text when at least one free chance is left, otherwise the normal cost
    /// text, then refreshes the coin count. It is called again after draws and exchanges because
    /// both change these values.
    /// </summary>
    private void SetLabelStatus() {
        if (LuckDrawData.m_FreeChance > 0)
        {
            m_LabelOnce.text = SystemTips.GetTipsContent("LuckDraw_Free");
        }
        else
        {
            m_LabelOnce.text = SystemTips.GetTipsContent("LuckDraw_Normal");
        }

        ShowMCoinInfo();
    }


    /// <summary>
    /// The panel is made active before its coroutine starts, since Unity cannot start a coroutine
    /// that is driven on an inactive object.
    /// </summary>
    private void SetLuckExchangeInfo() {
        m_LuckDrawExchange.gameObject.SetActive(true);
        StartCoroutine(m_LuckDrawExchange.RefreshExchangeInfo());
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }

    void OnClickExchangeBtn() {
        // When exchange data is already in LuckDrawData the panel opens at once; otherwise
        // OnShowLuckExchangeInfo opens it when the sync reply arrives.
        if (LuckDrawData.m_AlreadySyncExchange)
        {
            SetLuckExchangeInfo();
        }
        else {
            GameMsg_C2S_SyncLuckExchange msg = new GameMsg_C2S_SyncLuckExchange();
            MainLogic.SendMsg(msg);
            MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_SyncLuckExchangeRes });
        }
    }

    void OnClickStartBtn() {
        DoDraw(LuckDrawType.Once);
        // The broadcast does not require a listener, so it does not fail when nothing is
        // subscribed.
        Messenger<uint>.Broadcast("QuestFunction", 6u, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void OnClickStartBtnTen() {
        // The ten-draw needs ten times the per-draw card cost; for example, with m_CardCount 2 the
        // player must hold at least 20 cards, otherwise a buy prompt opens the mall cart for that
        // card.
        CItemInfo cardItemInfo = ItemDataMgr.GetByID(LuckDrawData.m_CardId);
        if (cardItemInfo != null)
        {
            uint nCardCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawData.m_CardId);
            if(nCardCount >= (LuckDrawData.m_CardCount * 10))
            {
                DoDraw(LuckDrawType.Tenth);
            }
            else {
                string strCardName = string.Empty;
                CItemInfo cItem = ItemDataMgr.GetByID(LuckDrawData.m_CardId);
                if (cItem != null) {
                    strCardName = cItem.m_strName;
                }
                string strError = SystemTips.GetTipsContent("LuckDraw_Error_1", string.Empty, strCardName);
                TipsBoxControl.ShowYesNoTipsBox(strError, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, LuckDrawData.m_CardId, null, null);
            }
        }
        else
        {
            Debug.LogError("Unbelievable!  LuckDraw CartId Not Exist In ItemInfo");
        }
        // This broadcast runs whether the draw was sent, the buy prompt was shown or the card was
        // missing from item data.
        Messenger<uint>.Broadcast("QuestFunction", 8u, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// The draw type arrives boxed and is unboxed both as the enum and as int, so the message count
    /// is the enum's numeric value. The version sent is the one from the last sync.
    /// </summary>
    void DoDraw(object typeCount) {
        LuckDrawType drawType = (LuckDrawType)typeCount;
        GameMsg_C2S_DoLuckDraw drawMsg = new GameMsg_C2S_DoLuckDraw();
        drawMsg.m_CurVersion = LuckDrawData.m_LuckDrawVersion;
        drawMsg.m_LuckCounts = (short)(int)typeCount;
        MainLogic.SendMsg(drawMsg);
        m_CurDrawType = drawType;
        // MSG_S2C_SyncLuckDrawRes is also awaited, so a data sync reply also ends the wait.
        MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_DoLuckDrawSuc , GameMsgType.MSG_S2C_DoLuckDrawFail, 
            GameMsgType.MSG_S2C_SyncLuckDrawRes});
    }

    /// <summary>
    /// Input stays blocked until the panel calls OnFinishDraw. A single draw passes the first
    /// reward's index so the panel can stop on it, which needs a non-empty list; a ten-draw passes
    /// the whole list.
    /// </summary>
    void OnStartDraw(List<RewardItem> rewardList, LuckDrawType drawType) {
        m_StartBlocking.gameObject.SetActive(true);
        if (drawType == LuckDrawType.Once)
        {
            m_LuckDrawSpring.StartLuckDraw(rewardList[0].m_RewardIndex, OnFinishDraw, rewardList);
        }
        else if (drawType == LuckDrawType.Tenth)
        {
            m_LuckDrawSpring.StartLuckDraw(OnFinishDraw, rewardList, LuckDrawType.Tenth);
        }
        else {
            Debug.LogError("LuckDrawError.Unknown draw type=" + drawType);
        }
        // Reset at once after the animation starts, so a later sync or success reply does not
        // reuse the old draw type.
        m_CurDrawType = LuckDrawType.None;
    }

    /// <summary>
    /// paramData is the reward list passed to StartLuckDraw. Item prizes are gathered into the
    /// reward window's item list, money prizes are added as currency amounts, and prize types other
    /// than these two are skipped.
    /// </summary>
    void OnFinishDraw(object paramData) {
        m_StartBlocking.gameObject.SetActive(false);
        if (paramData != null)
        {
            List<RewardItem> rewardList = (List<RewardItem>)paramData;
            int rewardCount = rewardList.Count;
            if (rewardCount > 0)
            {
                // Labels are refreshed only after the animation, so the free-chance text and coin
                // count change when the result is shown.
                SetLabelStatus();
                RewardWndParam param = new RewardWndParam();
                param.m_type = RewardWndType.LuckDraw;
                List<RewardItemElem> itemRewardList = new List<RewardItemElem>();
                for (int i = 0; i < rewardCount; i++)
                {
                    if (rewardList[i].m_PrizeBase.m_nType == ELuckDrawPrizeType.Item)
                    {
                        LuckDrawItemPrize itemReward = (LuckDrawItemPrize)rewardList[i].m_PrizeBase;
                        itemRewardList.Add(itemReward.m_ItemElem);
                    }
                    else if (rewardList[i].m_PrizeBase.m_nType == ELuckDrawPrizeType.Money)
                    {
                        LuckDrawMoneyPrize moneyReward = (LuckDrawMoneyPrize)rewardList[i].m_PrizeBase;
                        param.AddMoney(moneyReward.m_nCurrencyType, moneyReward.m_nAmount);
                    }
                }
                param.m_rewards = itemRewardList;
                UIMgr.ShowUISync(UIFlag.UI_Reward, param);
            }
            else
            {
                Debug.LogError("LuckDraw error, reward list count can not be 0.");
            }
        }
        else {
            Debug.LogError("LuckDraw error, reward list can not be null.");
        }
    }

    void OnShowLuckDrawInfo(GameMsgBase msg) {
        SetLuckDrawInfo(m_CurDrawType);
    }

    void OnShowLuckExchangeInfo(GameMsgBase msg) {
        SetLuckExchangeInfo();
    }

    void OnGetLuckDrawRewardSuc(GameMsgBase msg) {
        GameMsg_S2C_DoLuckDrawSuc sucMsg = (GameMsg_S2C_DoLuckDrawSuc)msg;
        OnStartDraw(sucMsg.m_listRewardItems, m_CurDrawType);
    }

    void OnGetLuckDrawRewardFail(GameMsgBase msg) {
        GameMsg_S2C_DoLuckDrawFail failMsg = (GameMsg_S2C_DoLuckDrawFail)msg;
        string strError = string.Empty;
        // Error type 1 gets a buy prompt for the draw card; every other type is shown as a plain
        // tip looked up by key, for example type 3 reads "LuckDraw_Error_3".
        if (failMsg.m_ErrorType == 1)
        {
            string strCardName = string.Empty;
            CItemInfo cItem = ItemDataMgr.GetByID(LuckDrawData.m_CardId);
            if (cItem != null)
            {
                strCardName = cItem.m_strName;
            }
            strError = SystemTips.GetTipsContent("LuckDraw_Error_" + failMsg.m_ErrorType, string.Empty, strCardName);
            TipsBoxControl.ShowYesNoTipsBox(strError, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, LuckDrawData.m_CardId, null, null);
        }
        else
        {
            strError = SystemTips.GetTipsContent("LuckDraw_Error_" + failMsg.m_ErrorType);
            TipsBoxControl.ShowOKTipsBox(strError, null);
        }
    }

    void OnGetExchangeRewardSuc(GameMsgBase msg) {
        // After a successful exchange the label status and the exchange list are refreshed, so
        // costs and button states match the player's new item counts.
        SetLabelStatus();
        StartCoroutine(m_LuckDrawExchange.RefreshExchangeInfo());
        string strContent = SystemTips.GetTipsContent("LuckDraw_ExchangeSuc");
        TipsBoxControl.ShowOKTipsBox(strContent, null);
    }

    void OnGetExchangeRewardFail(GameMsgBase msg) {
        GameMsg_S2C_DoLuckExchangeFail failMsg = (GameMsg_S2C_DoLuckExchangeFail)msg;
        TipsBoxControl.ShowOKTipsBox(failMsg.m_strError, null);
    }

    /// <summary>
    /// idObj must be a boxed uint, because the buy prompts pass LuckDrawData.m_CardId through; the
    /// cart opens as the treasure cart type with that single item.
    /// </summary>
    void OnGotoMallCart(object idObj) {
        uint itemId = (uint)idObj;
        int cartType = (int)CartControl.CartType.TreasureCart;
        List<uint> itemList = new List<uint>();
        itemList.Add(itemId);
        CartControl.CallMallCart((CartControl.CartType)cartType, itemList);
    }

    void OnClickBtnPreview() {
        m_LuckDrawPreview.ShowPreview();
    }

    void OnClickRecord()
    {
        m_LuckDrawRecord.OnClickRecord();
    }

    /// <summary>
    /// Redrawn every frame from LuckDrawData.m_LuckDrawResetTime; this class only reads that value
    /// and never lowers it.
    /// </summary>
    void Update() {
        SetResetDownTime(LuckDrawData.m_LuckDrawResetTime);
    }

    void SetResetDownTime(float resetTime) {
        string strContent = string.Empty;
        // Any value of zero or below shows the "has reset" text instead of a countdown.
        if (resetTime > 0)
        {
            string strTime = GetCdTime(resetTime);
            strContent = SystemTips.GetTipsContent("LuckDraw_ResetTime", string.Empty, strTime);
        }
        else {
            strContent = SystemTips.GetTipsContent("LuckDraw_HasResetTime");
        }
        m_LabelResetTime.text = strContent;
    }

    /// <summary>
    /// Splits a count of seconds into hours, minutes and seconds with two digits each, and leaves
    /// out hours when there are none: 3725 gives 1 h, 3725 % 3600 = 125 → 2 min, 3725 % 60 = 5 →
    /// "01:02:05", while 125 gives "02:05". Zero or negative input returns an empty string.
    /// </summary>
    private string GetCdTime(float times)
    {
        string strTime = string.Empty;
        if (times > 0.0f)
        {
            int nHour = (int)times / 3600;
            int nMinute = (int)(times % 3600) / 60;
            int nSecond = (int)times % 60;
            if (nHour > 0)
            {
                strTime = nHour.ToString("D2") + ":" + nMinute.ToString("D2") + ":" + nSecond.ToString("D2");
            }
            else
            {
                strTime = nMinute.ToString("D2") + ":" + nSecond.ToString("D2");
            }
        }
        return strTime;
    }

    private void ShowMCoinInfo() {
        uint count = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawData.m_CoinId);
        m_CoinCount.text = count.ToString();
    }
}
