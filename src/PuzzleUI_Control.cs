/*
 * Runs the puzzle window. When shown, it scrolls the list to the first unfinished puzzle the
 * player can afford to work on. When hidden, it releases the textures of the items and of the
 * puzzle data. Clicking a piece calls RequestOpenPiece, which checks item counts, may ask for
 * confirmation to use the special item, and sends a fill request to the server. Server replies
 * arrive through handlers registered in Start: success opens the piece and may end in a reward
 * window, and failure shows an error tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Puzzle;
using PrideLor.Client.Logic.Puzzle;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;

/// <summary>
/// Request parameters bundled in one object so they can pass through the tip box's object-typed
/// callback to DoOpenPiece.
/// </summary>
public class OpenPieceData
{
    public int  m_Puzzle = 0;
    public int  m_Piece  = 0;
    public bool m_IsUniversal = false;
}

public class PuzzleUI_Control : UIWnd
{
    [SerializeField]
    PuzzleUI_Help m_HelpUI;

    [SerializeField]
    PuzzleUI_PuzzleList m_PuzzleList;

    [SerializeField]
    Transform m_PhotoCaptureDock;

    #region 继承方法
    public override void OnShowWnd(WndData wndData)
    {
        // The list position is set before the photo capture dock is attached and the base window
        // is shown.
        SetPuzzleInfo();

        PhotoCaptureControl.AttachPhotoCapture(m_PhotoCaptureDock);

        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        // Clears each item's texture reference before the textures themselves are released by name
        // below.
        PuzzleUI_PuzzleItem[] puzzleItems = m_PuzzleList.GetComponentsInChildren<PuzzleUI_PuzzleItem>();
        int offset = puzzleItems.Length;
        for (int i = 0; i < offset; ++i)
        {
            PuzzleUI_PuzzleItem puzzleItem= puzzleItems[i];
            if(puzzleItem != null)
            {
                puzzleItem.ReleaseTex();
            }
            else
            {
                Debug.LogError("PuzzleUI_Control OnHideWnd failed.PuzzleUI_PuzzleItem can not be null.");
            }
        }

        // Every puzzle's texture name is released, whether or not an item loaded it.
        List<PuzzleInfo> puzzleInfoList = PuzzleData.m_PuzzleList;
        int offsetPuzzle = puzzleInfoList.Count;
        for(int i = 0;i < offsetPuzzle;++i)
        {
            PrideLor.Client.Loader.UIWndLoader.ReleaseTexture(puzzleInfoList[i].m_TextureName);
        }

        PhotoCaptureControl.DettachPhotoCapture();
        base.OnHideWnd();
    }
    #endregion

    #region 公开方法
    /// <summary>
    /// Unknown puzzle IDs are ignored. Otherwise it sends the request directly when the player
    /// holds enough of the normal item. If the special item has a non-zero cost and the player
    /// holds at least one, it asks for confirmation first. In every other case it sends a normal
    /// request and leaves the outcome to the server's reply.
    /// </summary>
    public void RequestOpenPiece(int puzzle, int piece)
    {
        PuzzleInfo puzzleInfo = PuzzleData.GetPuzzleInfoByID(puzzle);
        if(puzzleInfo != null)
        {
            OpenPieceData openPieceData = new OpenPieceData();
            openPieceData.m_Puzzle   = puzzleInfo.m_PuzzleID;
            openPieceData.m_Piece    = piece;
            if(NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(puzzleInfo.m_NormalItem.m_nItemID) >= puzzleInfo.m_NormalItem.m_nCount)// 判断人气值是否足够
            {
                openPieceData.m_IsUniversal = false;
                DoOpenPiece(openPieceData);
            }
            else if(puzzleInfo.m_SpecialItem.m_nCount > 0 && NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(puzzleInfo.m_SpecialItem.m_nItemID) > 0)// 判断是否有万能人气值
            {
                // This path asks the player to agree to use the special item; DoOpenPiece runs
                // with openPieceData only if they accept.
                openPieceData.m_IsUniversal = true;
                string normalItemName = string.Empty;
                CItemInfo normalItemInfo = ItemDataMgr.GetByID(puzzleInfo.m_NormalItem.m_nItemID);
                if(normalItemInfo != null)
                {
                    normalItemName = normalItemInfo.m_strName;
                }
                string specialItemName = string.Empty;
                CItemInfo specialItemInfo = ItemDataMgr.GetByID(puzzleInfo.m_SpecialItem.m_nItemID);
                if(specialItemInfo != null)
                {
                    specialItemName = specialItemInfo.m_strName;
                }
                UInt32 itemNum = puzzleInfo.m_SpecialItem.m_nCount;
                // The first format argument is left empty; the others are the normal item's name,
                // the special item's cost and the special item's name, which stay empty if an item
                // lookup fails.
                string tipsContent = SystemTips.GetTipsContent("Puzzle_OpenPiece", new string[]{string.Empty, normalItemName, itemNum.ToString(),specialItemName});
                TipsBoxControl.ShowYesNoTipsBox(tipsContent, DoOpenPiece, openPieceData, null);
            }
            else
            {
                openPieceData.m_IsUniversal = false;
                DoOpenPiece(openPieceData);
            }
        } 
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// Takes object so it can serve both as a direct call and as the tip box callback; the argument
    /// must be an OpenPieceData.
    /// </summary>
    private void DoOpenPiece(object ob)
    {
        OpenPieceData openPieceData = (OpenPieceData)ob;
        MainLogic.SendMsg(new GameMsg_C2S_FillPuzzle {
            m_PuzzleID      = openPieceData.m_Puzzle,
            m_PieceIndex    = openPieceData.m_Piece,
            m_IsUniversal   = openPieceData.m_IsUniversal
        });
    }

    void Start()
    {
        // Success uses the named command constant, while failure is registered under the numeric
        // message ID 6715.
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_FILL_PUZZLE_SUC, OnOpenPieceSuc);
        NetObserver.AddNetMsgProcessor(6715, OnOpenPieceFail);
    }

    /// <summary>
    /// Chooses the first puzzle that is not completed and for which the player holds enough normal
    /// items, or enough special items with a non-zero cost. If none qualifies, index 0 is used.
    /// </summary>
    void SetPuzzleInfo()
    {
        m_HelpUI.gameObject.SetActive(false);
        int index = 0;
        // 获取当前进度
        for(int i = 0;i < PuzzleData.m_PuzzleList.Count;++i)
        {
            UInt32 normalItemTotalCount     = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(PuzzleData.m_PuzzleList[i].m_NormalItem.m_nItemID);
            UInt32 universalElectTotalCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(PuzzleData.m_PuzzleList[i].m_SpecialItem.m_nItemID);
            if (PuzzleData.m_PuzzleList[i].m_CompleteTime <= 0 &&
                (normalItemTotalCount >= PuzzleData.m_PuzzleList[i].m_NormalItem.m_nCount ||
                 (universalElectTotalCount >= PuzzleData.m_PuzzleList[i].m_SpecialItem.m_nCount && PuzzleData.m_PuzzleList[i].m_SpecialItem.m_nCount > 0)))
            {
                index = i;
                break;
            }
        }

        m_PuzzleList.InitPuzzleList(index);
    }
    #endregion

    #region 响应UI
    void OnClickHelpBtn()
    {
        m_HelpUI.gameObject.SetActive(true);
        m_HelpUI.SetHelp(PuzzleData.m_HelpTitle, PuzzleData.m_HelpContent);
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }
    #endregion

    #region 网络消息
    void OnOpenPieceSuc(GameMsgBase msg)
    {
        GameMsg_S2C_FillPuzzleSuc rspMsg = (GameMsg_S2C_FillPuzzleSuc)msg;
        // The piece is opened in the list first; the finish step runs only when the reply carries
        // a positive completion time.
        m_PuzzleList.OpenPiece(rspMsg.m_PuzzleID,rspMsg.m_PieceIndex);
        if(rspMsg.m_CompleteTime > 0)
        {
            OnFinishPuzzle(rspMsg.m_PuzzleID);
        }
    }

    void OnOpenPieceFail(GameMsgBase msg)
    {
        GameMsg_S2C_FillPuzzleFail rspMsg = (GameMsg_S2C_FillPuzzleFail)msg;
        // The error tip key is built from the error type, so every error type the server can send
        // needs a matching tip entry.
        string tipsContent = SystemTips.GetTipsContent("Puzzle_Error_" + rspMsg.m_ErrorType.ToString());
        TipsBoxControl.ShowOKTipsBox(tipsContent, null);
    }

    /// <summary>
    /// Builds a reward description from the puzzle's rewards and gold coins, then hands it to the
    /// list together with CompletePuzzle, which shows the reward window.
    /// </summary>
    void OnFinishPuzzle(int puzzleId)
    {
        PuzzleInfo puzzleInfo = PuzzleData.GetPuzzleInfoByID(puzzleId);
        if(puzzleInfo != null)
        {
            RewardWndParam rptWndParam = new RewardWndParam();
            rptWndParam.m_type      = RewardWndType.PuzzleReward;
            rptWndParam.m_str       = puzzleInfo.m_PuzzleName;
            rptWndParam.m_rewards   = puzzleInfo.m_Reward;
            rptWndParam.AddMoney(PrideLor.Client.Common.Money_Type.GoldCoin, (UInt32)puzzleInfo.m_Money);

            m_PuzzleList.FinishPuzzle(puzzleId, CompletePuzzle, rptWndParam);
        }
    }

    void CompletePuzzle(RewardWndParam param)
    {
        UIMgr.ShowUISync(UIFlag.UI_Reward, param);
    }
    #endregion
}
