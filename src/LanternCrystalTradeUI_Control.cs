/*
 * Shows the crystal count and one row per trade in LanternData.m_CrystalTradeList, reusing rows
 * across shows. A tap maps the row back to its trade by position, checks the player's gold on the
 * client, and sends a buy request with the trade's own m_TradeIndex. The server's success reply
 * updates the count label, and its failure reply shows a tip.
 */
using System.Collections.Generic;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

/// <summary>
/// The lantern's crystal trade (UI_LanternCrystalTrade): the crystals held and the trades the
/// server offers (LanternData.m_CrystalTradeList, so many crystals for so much gold); a trade
/// tapped buys its crystals.
/// </summary>
public class LanternCrystalTradeUI_Control : UIWnd
{
    [SerializeField]
    private UILabel m_LabelCrystal;
    [SerializeField]
    private UISimpleGrid m_TradeGrid;
    // A trade of the list (a template): its m_LabelCount and m_LabelPrice; a tap on it tells the window.
    [SerializeField]
    private GameObject m_TradePrefab;

    private List<GameObject> m_Trades = new List<GameObject>();

    void Start()
    {
        // The reply handlers are added once, when the window first starts, not on each show.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_BuyCrystalSuc, OnBuyCrystalSuc);
        NetObserver.AddNetMsgProcessor(8218, OnBuyCrystalFail);
    }

    public override void OnShowWnd(WndData wndData)
    {
        base.OnShowWnd(wndData);

        RefreshCrystal(LanternData.m_CurCrystalCount);
        for (int i = 0; i < LanternData.m_CrystalTradeList.Count; i++)
        {
            GameObject go;
            // Rows made earlier are reused; a new row is made only when the list is longer than
            // any before it.
            if (i < m_Trades.Count)
            {
                go = m_Trades[i];
            }
            else
            {
                go = (GameObject)Instantiate(m_TradePrefab);
                m_TradeGrid.AddItemToGrid(go);
                m_Trades.Add(go);
            }
            go.SetActive(true);
            LanternCrystalTradeInfo info = LanternData.m_CrystalTradeList[i];
            go.transform.Find("m_LabelCount").GetComponent<UILabel>().text = info.m_CrystalCount.ToString();
            go.transform.Find("m_LabelPrice").GetComponent<UILabel>().text = info.m_Price.ToString();
        }
        // Rows beyond the current list, left over from a longer one, are hidden.
        for (int i = LanternData.m_CrystalTradeList.Count; i < m_Trades.Count; i++)
        {
            m_Trades[i].SetActive(false);
        }
    }

    void RefreshCrystal(short nCrystal)
    {
        // The tip gets an empty first argument, then the current count and the maximum count.
        m_LabelCrystal.text = SystemTips.GetTipsContent("Lantern_Count", new string[] { string.Empty, nCrystal.ToString(), LanternData.m_MaxCrystalCount.ToString() });
    }

    void OnClickTrade(GameObject go)
    {
        // Row i was filled from trade i, so its place in m_Trades is the trade's index; a row that
        // is not found gives -1 and nothing happens.
        int index = m_Trades.IndexOf(go);
        if (index < 0 || index >= LanternData.m_CrystalTradeList.Count)
        {
            return;
        }
        LanternCrystalTradeInfo info = LanternData.m_CrystalTradeList[index];
        // If the player is short of gold, a tip names the gold and no request is sent.
        if (NewPlayer.MainPlayer.RoleAttr.Money < info.m_Price)
        {
            string tips = SystemTips.GetTipsContent("Lantern_ShortOfMoney", new string[] { string.Empty, SystemTips.GetTipsContent("Goods_Gold") });
            TipsBoxControl.ShowOKTipsBox(tips, null);
            return;
        }
        GameMsg_C2S_RequestBuyCrystal msg = new GameMsg_C2S_RequestBuyCrystal();
        msg.m_TradeIndex = info.m_TradeIndex;
        MainLogic.SendMsg(msg);
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }

    void OnBuyCrystalSuc(GameMsgBase msg)
    {
        RefreshCrystal(((GameMsg_S2C_BuyCrystalSuc)msg).m_CurCrystal);
    }

    void OnBuyCrystalFail(GameMsgBase msg)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("LanternCrystal_BuyFail"), null);
    }
}
