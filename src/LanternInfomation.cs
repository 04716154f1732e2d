/*
 * Keeps the section page's counters for stars, star dust and crystals in step with LanternData,
 * and opens the star reward, rub guide, piece exchange and crystal trade panels. LanternControl
 * calls InitLanternInfo when it builds the section page; after that, server results refresh only
 * the counter they touch, and a subpanel is refreshed only when it is open. The crystal countdown
 * runs in Update while m_bNeedCountdown is set, and the SetCrystalInfo refresh decides that flag.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;

public class LanternInfomation : NetMonoBehaviour
{
	#region inspector params		
    [SerializeField] private LanternStarDust   m_StarDust;
    [SerializeField] private LanternStarReward m_StarReward;
    [SerializeField] private LanternPiece      m_Piece;
    [SerializeField] private GameObject        m_GoWishStar;
    [SerializeField] private GameObject        m_GoPieces;
    [SerializeField] private GameObject        m_GoStarEffect;
    [SerializeField] private GameObject        m_GoDustEffect;
    [SerializeField] private UILabel           m_LabelStarCount;
    [SerializeField] private UILabel           m_LabelDustCount;
    [SerializeField] private UILabel           m_LabelDustTips;
    [SerializeField] private UILabel           m_LabelCrystalCount;
    [SerializeField] private UILabel           m_LabelCrystalCD;
	#endregion	

    /// <summary>
    /// Set by SetCrystalInfo when crystals are below the maximum and a positive countdown remains.
    /// </summary>
    private bool m_bNeedCountdown = false;
    /// <summary>
    /// Set by SetDustInfo when the dust covers at least one rub; it decides which path
    /// OnClickDustBtn takes.
    /// </summary>
    private bool m_bCanRubLantern = false;
	 			
	#region unity interface func
	private void Start()
	{
        // Register Net Msg
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_GetStarRewardSuc, OnGetStarRewardSuc);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_GetStarRewardFail, OnGetStarRewardFail);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_RubLanternSuc, OnRubLanternRewardSuc);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_RubLanternFail, OnRubLanternRewardFail);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_BuyCrystalSuc, OnBuyCrystalSuc);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_CrystalRecover, OnCrystalRecover);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_ExchangePieceRewardSuc, OnExchangePieceSuc);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_ExchangePieceRewardFail, OnExchangePieceFail);
	}

    private void Update()
    {       
        if (m_bNeedCountdown)
        {            
            // Reformats the label from the shared countdown value every frame.
            SetRemaindTime(LanternData.m_CrystalCountdown);
        }
    }
	#endregion

	 			
	#region public func
    /// <summary>
    /// Closes all three subpanels, refreshes every counter, and shows the wish star for the main
    /// plot or the pieces for the themed area.
    /// </summary>
    public void InitLanternInfo(bool isMainPlot)
    {
        m_StarDust.gameObject.SetActive(false);
        m_StarReward.gameObject.SetActive(false);
        m_Piece.gameObject.SetActive(false);

        SetStarInfo();
        SetDustInfo();
        SetCrystalInfo();

        m_GoWishStar.SetActive(isMainPlot);
        m_GoPieces.SetActive(!isMainPlot);
    }
	#endregion
	 			
	#region inspector event	
    private void OnClickPiecesBtn()
    {
        m_Piece.gameObject.SetActive(true);
        StartCoroutine(m_Piece.InitPieceList());
    }

    private void OnClickStarBtn()
    {       
        m_StarReward.gameObject.SetActive(true);
        m_StarReward.InitRewardList(LanternData.GetCurStarRewardIndex());
    }    
    
    /// <summary>
    /// With enough dust, it first asks for the star dust story while LanternData.m_StarDustStroy is
    /// set, and LanternControl handles the reply; once the flag is cleared, the rub guide opens.
    /// Without enough dust, it only shows the tip with the required amount.
    /// </summary>
    private void OnClickDustBtn()
    {
        if (m_bCanRubLantern)
        {
            if (LanternData.m_StarDustStroy)
            {
                GameMsg_C2S_RequestLanternStory Msg = new GameMsg_C2S_RequestLanternStory();
                Msg.m_StoryType = LanternControl_Param.Lantern_Story_Type.StarDust;
                MainLogic.SendMsg(Msg);
                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestLanternStoryRes, GameMsgType.MSG_S2C_RequestLanternStoryFail);
            }
            else
            {
                m_StarDust.gameObject.SetActive(true);
                m_StarDust.SetRubGuide();
            }
        }
        else
        {
            string strError = SystemTips.GetTipsContent("LanternDust_CanNotRub", 
                                                        new string[] { string.Empty, LanternData.m_StarDustDemanded.ToString(), LanternData.m_StarDustName});
            TipsBoxControl.ShowOKTipsBox(strError, null);
        }        
    }

    private void OnClickCrystalBtn()
    {
        UIMgr.ShowUISync(UIFlag.UI_LanternCrystalTrade, null);
    }
    #endregion

	 			
	#region private func
    private void SetStarInfo()
    {
        m_LabelStarCount.text = LanternData.m_StarCount.ToString();
        m_GoStarEffect.SetActive(LanternData.AchieveStarReward());
    }
    
    private void SetDustInfo()
    {
        m_LabelDustCount.text = LanternData.m_StarDustCount.ToString();        

        // Integer division gives whole rubs, so 25 dust at 10 per rub gives 2 and 7 dust gives 0,
        // which hides the effect and blocks rubbing.
        int iRubCount = LanternData.m_StarDustCount / LanternData.m_StarDustDemanded;
        m_LabelDustTips.text = SystemTips.GetTipsContent("LanternDust_RubTips",
                                                         new string[] { string.Empty, LanternData.m_StarDustName, LanternData.m_StarDustDemanded.ToString(),
                                                                        LanternData.m_StarDustName, iRubCount.ToString() });

        m_bCanRubLantern = (iRubCount > 0) ? true : false;
        m_GoDustEffect.SetActive(m_bCanRubLantern);
    }

    /// <summary>
    /// Shows the count as current/max and decides whether Update ticks the countdown; at or above
    /// max, or with no countdown left, the label is "--:--".
    /// </summary>
    private void SetCrystalInfo()
    {
        m_LabelCrystalCount.text = LanternData.m_CurCrystalCount.ToString() + "/" + LanternData.m_MaxCrystalCount.ToString();
                
        if (LanternData.m_CurCrystalCount >= LanternData.m_MaxCrystalCount)
        {
            m_bNeedCountdown = false;
            m_LabelCrystalCD.text = "--:--";        
        }
        else
        {            
            if (LanternData.m_CrystalCountdown > 0.0f)
            {
                m_bNeedCountdown = true;
            }
            else
            {
                m_bNeedCountdown = false;
                m_LabelCrystalCD.text = "--:--"; 
            }
        }
    }
    
    /// <summary>
    /// A negative time shows "--:--"; otherwise it shows zero-padded minutes and seconds, so 90.7
    /// gives 90, which is "01:30".
    /// </summary>
    private void SetRemaindTime(float times)
    {
        if (times >= 0.0f)
        {
            int iMin = ((int)times % 3600) / 60;
            int iSec = ((int)times % 60);
            m_LabelCrystalCD.text = iMin.ToString("D2") + ":" + iSec.ToString("D2");
        }
        else
        {
            m_LabelCrystalCD.text = "--:--";
        }
    }  

    #endregion

	 			
	#region net msg callback	
    /// <summary>
    /// Updates the star count and effect, and resets the reward list for the returned index only
    /// while that panel is open.
    /// </summary>
    private void OnGetStarRewardSuc(GameMsgBase msg)
    {        
        GameMsg_S2C_GetStarRewardSuc Msg = (GameMsg_S2C_GetStarRewardSuc)msg;
        SetStarInfo();
        
        if (m_StarReward.gameObject.activeSelf)
        {
            m_StarReward.ResetRewardInfo(Msg.m_RewardIndex);
        }        
    }

    private void OnGetStarRewardFail(GameMsgBase msg)
    {    
        GameMsg_S2C_GetStarRewardFail Msg = (GameMsg_S2C_GetStarRewardFail)msg;
        string strError = SystemTips.GetTipsContent(Msg.m_strError);
        TipsBoxControl.ShowOKTipsBox(strError, null);
    }

    private void OnRubLanternRewardSuc(GameMsgBase msg)
    {
        SetDustInfo();
        
        if (m_StarDust.gameObject.activeSelf)
        {
            m_StarDust.SetRubGuide();
        }        
    }

    /// <summary>
    /// After the error, the dust counters are recomputed and the rub guide is closed.
    /// </summary>
    private void OnRubLanternRewardFail(GameMsgBase msg)
    {
        GameMsg_S2C_RubLanternFail Msg = (GameMsg_S2C_RubLanternFail)msg;
        string strError = SystemTips.GetTipsContent(Msg.m_strError);
        TipsBoxControl.ShowOKTipsBox(strError, null);

        SetDustInfo();
        m_StarDust.gameObject.SetActive(false);
    }

    /// <summary>
    /// A purchase and a recovery both just recompute the crystal label and the countdown flag.
    /// </summary>
    private void OnBuyCrystalSuc(GameMsgBase msg)
    {
        SetCrystalInfo();           
    }

    private void OnCrystalRecover(GameMsgBase msg)
    {
        SetCrystalInfo();
    }

    private void OnExchangePieceSuc(GameMsgBase msg)
    {
        string strError = SystemTips.GetTipsContent("Lantern_ExchangePieceSuc");
        TipsBoxControl.ShowOKTipsBox(strError, null);

        if (m_Piece.gameObject.activeSelf)
        {
            m_Piece.RefreshPieceList();
        }
    }

    /// <summary>
    /// The tip key is built from the server error type, so each error type needs its own tip entry.
    /// </summary>
    private void OnExchangePieceFail(GameMsgBase msg)
    {
        GameMsg_S2C_ExchangePieceRewardFail Msg = (GameMsg_S2C_ExchangePieceRewardFail)msg;
        string strError = SystemTips.GetTipsContent("Lantern_ExchangePieceError_" + Msg.m_nErrorType);
        TipsBoxControl.ShowOKTipsBox(strError, null);
    }
    #endregion
}
