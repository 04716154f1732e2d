/*
 * Drives the lantern piece exchange panel: it fills the piece list and shows the selected piece's
 * icon, counts, cost and first reward. After the player confirms, it sends an exchange request.
 * Selection flows in through CheckPieceItem, which records the index and restarts the
 * SetPieceDetialInfo coroutine; RefreshPieceList reruns it for the index already held. The detail
 * coroutine owns one loaded icon atlas at a time, released before the next load and when the panel
 * closes. The exchange click handler reads m_PieceInfo, and the request carries m_nCurPieceIndex.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network;
using PrideLor.Client.Data.Tips;
using UnityEngine;

public class LanternPiece : MonoBehaviour 
{
    [SerializeField]                private LanternPieceList        m_PieceList;
    [SerializeField]                private GlobUI_GoodsItem        m_MoneyItem;
    [SerializeField]                private GlobUI_GoodsItem        m_RewardItem;
    [SerializeField]                private UISprite                m_SpritePieceIcon;
    [SerializeField]                private UILabel                 m_LabelPieceName;
    [SerializeField]                private UILabel                 m_LabelPieceCount;
    [SerializeField]                private UILabel                 m_LabelMoneyCount;
    [SerializeField]                private UIImageButton           m_BtnExchange;
    
    /// <summary>
    /// Index passed to LanternData.GetPieceInfoByIndex and sent in the exchange request; starts at
    /// 0.
    /// </summary>
    private     uint                m_nCurPieceIndex        =   0;
    /// <summary>
    /// Name of the atlas currently loaded for the icon; empty means there is nothing to release.
    /// </summary>
    private     string              m_strCurPieceAtlasName  =   string.Empty;
    /// <summary>
    /// Last info shown, read by the exchange click handler.
    /// </summary>
    private     LanternPieceInfo    m_PieceInfo             =   null;
    
    public IEnumerator InitPieceList()
    {
        // The inner list coroutine is stepped by hand, yielding one frame per step whatever the
        // inner step yielded, so this waits until every item has loaded.
        IEnumerator itor = m_PieceList.InitPieceList();
        while (itor.MoveNext())
        {
            yield return null;
        }
        
        // With no pieces, the exchange button is disabled, and so are the buttons of both goods
        // items where they have one.
        if (LanternData.m_ListPiece.Count == 0)
        {
            m_BtnExchange.isEnabled = false;
            UIImageButton tempBtn = m_MoneyItem.gameObject.GetComponent<UIImageButton>();
            if (tempBtn != null)
            {
                tempBtn.isEnabled = false;
            }
            
            tempBtn = m_RewardItem.gameObject.GetComponent<UIImageButton>();
            if (tempBtn != null)
            {
                tempBtn.isEnabled = false;
            }
        }
    }
    
    public void RefreshPieceList()
    {
        // Reloads the info for the index already selected, so the shown counts follow whatever
        // LanternData now holds.
        LanternPieceInfo pieceInfo = LanternData.GetPieceInfoByIndex(m_nCurPieceIndex);
        if(pieceInfo != null)
        {   
            m_PieceInfo = pieceInfo;
            // Stopped by name first so only one detail load runs at a time; Unity stops by string
            // only a coroutine started by string, so both calls must keep that form.
            StopCoroutine("SetPieceDetialInfo");
            StartCoroutine("SetPieceDetialInfo", pieceInfo);
        }
        
    }
    
    public void CheckPieceItem(uint index)
    {
        // The index is stored even when no info is found, so later refreshes and the exchange
        // request use it.
        m_nCurPieceIndex = index;
        LanternPieceInfo pieceInfo = LanternData.GetPieceInfoByIndex(index);
        if(pieceInfo != null)
        {
            m_PieceInfo = pieceInfo;
            StopCoroutine("SetPieceDetialInfo");
            StartCoroutine("SetPieceDetialInfo", pieceInfo);
        }
        
    }
    
    private IEnumerator SetPieceDetialInfo(object ob)
    {
        
        LanternPieceInfo tempInfo = (LanternPieceInfo)ob;
        
        string tempStr = string.Empty;
        uint tempCount = 0;
        bool tempCanExchange = true;
        
        IEnumerator itor = null;
        // The previous icon atlas is detached, hidden and released, with the field emptied before
        // the release so no later path releases it again.
        if (string.IsNullOrEmpty (m_strCurPieceAtlasName) == false)
        {
            m_SpritePieceIcon.atlas = null;
            m_SpritePieceIcon.gameObject.SetActive(false);
            string tempAtlasName = m_strCurPieceAtlasName;
            m_strCurPieceAtlasName = string.Empty;
            UIAtlasLoader.ReleaseUIAtlas(tempAtlasName);
        }
        
        if(string.IsNullOrEmpty(tempInfo.m_PieceAtlasName) == false)
        {
            // The name is recorded before the load finishes, so a close or a reselection during
            // loading still releases it.
            m_strCurPieceAtlasName = tempInfo.m_PieceAtlasName;
            itor = UIAtlasLoader.LoadUIAtlasAsync(tempInfo.m_PieceAtlasName);
            while (itor.MoveNext())
            {
                yield return null;
            }
            
            // If the atlas is missing after loading, the icon stays hidden and only a log line is
            // written.
            UIAtlas tempAtlas = UIAtlasLoader.GetUIAtlas (tempInfo.m_PieceAtlasName);
            if (tempAtlas != null)
            {
                m_SpritePieceIcon.gameObject.SetActive(true);
                m_SpritePieceIcon.atlas = tempAtlas;
                m_SpritePieceIcon.spriteName = tempInfo.m_PieceIconName;
                m_SpritePieceIcon.transform.localScale = GlobalFunc.SpriteScale(m_SpritePieceIcon.atlas, m_SpritePieceIcon.spriteName);
            }
            else
            {
                Debug.Log ("Lantern Piece Atlas not Exist : " + tempInfo.m_PieceAtlasName);
            }
        }
        
        m_LabelPieceName.text = tempInfo.m_PieceName;
        
        // Piece check: 3 owned of 5 demanded picks Lantern_Count and blocks the exchange, while 5
        // of 5 picks Lantern_Count_Enough.
        if (tempInfo.m_PieceCount >= tempInfo.m_PieceDemanded)
        {
            tempStr = "Lantern_Count_Enough";
        }
        else
        {
            tempStr = "Lantern_Count";
            tempCanExchange = false;
        }
        
        m_LabelPieceCount.text = SystemTips.GetTipsContent(tempStr, new string[] {string.Empty,tempInfo.m_PieceCount.ToString(),tempInfo.m_PieceDemanded.ToString()});
        
        // Money type picks both the cost display and the balance: 1 uses Pt, 3 uses PtBind and 2
        // uses Money; any other type leaves the balance at 0.
        if (tempInfo.m_MoneyType == 1)
        {
            m_MoneyItem.InitMcoin(tempInfo.m_MoneyCount);
            tempCount = NewPlayer.MainPlayer.RoleAttr.Pt;
        }
        else if (tempInfo.m_MoneyType == 3)
        {
            m_MoneyItem.InitMbindcoin(tempInfo.m_MoneyCount);
            tempCount = NewPlayer.MainPlayer.RoleAttr.PtBind;
        }
        else if (tempInfo.m_MoneyType == 2)
        {
            m_MoneyItem.InitMoney(tempInfo.m_MoneyCount);
            tempCount = NewPlayer.MainPlayer.RoleAttr.Money;
        }
        
        // With a balance of 0 from an unknown type, any cost above 0 disables the exchange.
        if (tempCount >= tempInfo.m_MoneyCount)
        {
            tempStr = "Lantern_Count_Enough";
        }
        else
        {
            tempStr = "Lantern_Count";
            tempCanExchange = false;
        }
        
        m_LabelMoneyCount.text = SystemTips.GetTipsContent(tempStr, new string[] {string.Empty, tempCount.ToString(), tempInfo.m_MoneyCount.ToString()});
        
        // Only the first reward entry is shown; the item stays hidden when the list is empty or
        // that entry is null.
        m_RewardItem.gameObject.SetActive(false);
        RewardItemElem tempRewardItem = null;
        if (tempInfo.m_ListRewardItem.Count > 0)
        {
            tempRewardItem = tempInfo.m_ListRewardItem[0];
            if (tempRewardItem != null)
            {
                m_RewardItem.gameObject.SetActive(true);
                itor = m_RewardItem.InitGlobItem(tempRewardItem.m_nItemID, tempRewardItem.m_nCount, tempRewardItem.m_nMatune);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
        
        // Set last, after all loads, and true only when both the piece check and the money check
        // passed.
        m_BtnExchange.isEnabled = tempCanExchange;
    }
    
    
    private void OnClickExchangeBtn()
    {   
        string tempStr =  string.Empty;
        string tempStr1 = string.Empty;
        string tempStr2 = string.Empty;
        uint tempCount = 0;
        
        tempStr1 = m_PieceInfo.m_PieceName;
        
            // Repeats the checks of the detail view so the player is told which requirement is
            // missing, pieces first and then money.
            if (m_PieceInfo.m_PieceCount < m_PieceInfo.m_PieceDemanded)
            {
                tempStr = SystemTips.GetTipsContent("Lantern_ShortOfPiece", new string[] {string.Empty, tempStr1});
                TipsBoxControl.ShowOKTipsBox(tempStr, null);
            }
            else
            {
                // Same money type mapping as the detail view, here giving the currency name for
                // the messages.
                if (m_PieceInfo.m_MoneyType == 1)
                {
                    tempStr2 = SystemTips.GetTipsContent("Goods_Mcoin");
                    tempCount = NewPlayer.MainPlayer.RoleAttr.Pt;
                }
                else if (m_PieceInfo.m_MoneyType == 3)
                {
                    tempStr2 = SystemTips.GetTipsContent("Goods_MbindCoin");
                    tempCount = NewPlayer.MainPlayer.RoleAttr.PtBind;
                }
                else if (m_PieceInfo.m_MoneyType == 2)
                {
                    tempStr2 = SystemTips.GetTipsContent("Goods_Gold");
                    tempCount = NewPlayer.MainPlayer.RoleAttr.Money;
                }
                
                if (tempCount < m_PieceInfo.m_MoneyCount)
                {
                    tempStr = SystemTips.GetTipsContent("Lantern_ShortOfMoney", new string[] {string.Empty, tempStr2});
                    TipsBoxControl.ShowOKTipsBox(tempStr, null);
                }
                else
                {
                    RewardItemElem tempItem = null;
                    string tempStr3 = string.Empty;
                    // The confirm box needs the first reward's name; with no usable first reward
                    // no box is shown at all.
                    if (m_PieceInfo.m_ListRewardItem.Count > 0)
                    {
                        tempItem = m_PieceInfo.m_ListRewardItem[0];
                        if (tempItem != null)
                        {
                            tempStr3 = GlobalFunc.GetItemNameAndCount(tempItem.m_nItemID, tempItem.m_nCount, tempItem.m_nMatune);
                            tempStr = SystemTips.GetTipsContent("Lantern_ExchangePiece", new string[] {string.Empty, m_PieceInfo.m_PieceDemanded.ToString(), tempStr1, m_PieceInfo.m_MoneyCount.ToString(), tempStr2, tempStr3});
                            // DoExchange runs only if the player answers yes.
                            TipsBoxControl.ShowYesNoTipsBox(tempStr, DoExchange, null);
                        }
                    }
                }    
            }
    }
    
    private void OnClickCloseBtn()
    {
        // Releases the icon atlas the same way as the detail coroutine, then has the list recycle
        // its items, which releases their atlases.
        if (string.IsNullOrEmpty (m_strCurPieceAtlasName) == false) 
        {
            m_SpritePieceIcon.atlas = null;
            m_SpritePieceIcon.gameObject.SetActive(false);
            string tempAtlasName = m_strCurPieceAtlasName;
            m_strCurPieceAtlasName = string.Empty;
            UIAtlasLoader.ReleaseUIAtlas(tempAtlasName);
        }
        
        m_PieceList.ClearAllItem();
        gameObject.SetActive(false);
    }
    
    private void DoExchange()
    {
        GameMsg_C2S_ExchangePieceReward tempMsg = new GameMsg_C2S_ExchangePieceReward();
        // Sends the stored index, so the request names whichever piece was last selected.
        tempMsg.m_RewardIndex = m_nCurPieceIndex;
        
        MainLogic.SendMsg(tempMsg);
    }
}
