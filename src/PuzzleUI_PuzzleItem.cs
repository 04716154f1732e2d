/*
 * One puzzle cell in a scrolling list: the puzzle picture with a grid of piece covers over it.
 * OnCellShow is called with a PuzzleInfo and either reloads the picture through SetPuzzle or only
 * refreshes the pieces. SetPuzzle then shows or hides each piece from the puzzle's piece states
 * and updates the press effect from the player's item counts. Clicks on pieces are passed on to
 * the PuzzleUI_Control received in OnCellCreate.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using PrideLor.Client;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Puzzle;

public class PuzzleUI_PuzzleItem : MonoBehaviour
{
    [SerializeField]
    UITexture m_Tex;

    [SerializeField]
    PuzzleUI_Piece[] m_Pieces;

    PuzzleUI_Control m_Control = null;
    int m_PuzzleId = 0;
    /// <summary>
    /// Puzzle currently shown by this cell; it stays null until SetPuzzle finishes.
    /// </summary>
    public PuzzleInfo m_PuzzleInfo = null; //为了显示方便，写成public

    /// <summary>
    /// Set after the pieces are refreshed and cleared in OnDisable, so a cell that is shown again
    /// refreshes its pieces even when nothing else changed.
    /// </summary>
    bool       m_AlreadyShow = false;

    /// <summary>
    /// Name of the texture this cell is responsible for releasing; empty when it holds none.
    /// </summary>
    String     m_PuzzlecName = string.Empty;
    #region 公开方法
    public void ReleaseTex()
    {
        m_Tex.mainTexture = null;
    }

    /// <summary>
    /// The index must be inside m_Pieces. The press effect is refreshed afterwards because counts
    /// may have changed after opening a piece.
    /// </summary>
    public void OpenPiece(int index)
    {
        m_Pieces[index].OpenPiece();

        RefreshPressEffect();
    }
    #endregion

    #region 私有方法
    private void RefreshPieces()
    {
        m_AlreadyShow = true;
        for(int i = 0;i < m_PuzzleInfo.m_PieceState.Count;++i)
        {
            // A '0' state makes the piece cover visible; any other value hides it. m_Pieces must
            // have at least as many entries as there are states.
            bool isOpen = (m_PuzzleInfo.m_PieceState[i] == '0') ? true : false;
            if (m_Pieces[i] != null)
            {
                m_Pieces[i].InitPiece(isOpen);
            }
        }

        RefreshPressEffect();
    }

    private void RefreshPressEffect()
    {
        UInt32 normalItemTotalCount     = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(m_PuzzleInfo.m_NormalItem.m_nItemID);
        UInt32 universalElectTotalCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(m_PuzzleInfo.m_SpecialItem.m_nItemID);
        bool canOpen = false;
        // The same rule as the window's start-up choice: enough normal items, or enough special
        // items when the special item's cost is non-zero.
        if(normalItemTotalCount >= m_PuzzleInfo.m_NormalItem.m_nCount || 
            (universalElectTotalCount >= m_PuzzleInfo.m_SpecialItem.m_nCount && m_PuzzleInfo.m_SpecialItem.m_nCount > 0))
        {
            canOpen = true;
        }

        for(int i = 0;i < m_PuzzleInfo.m_PieceState.Count;++i)
        {
            if(m_Pieces[i] != null)
            {
                // Hidden pieces are skipped, so only covers still in place get the press effect.
                if(m_Pieces[i].gameObject.activeSelf)
                {
                    m_Pieces[i].SetPressEffect(canOpen);
                }
            }
        }
    }

    IEnumerator SetPuzzle(PuzzleInfo info)
    {
        string picName = info.m_TextureName;
        // The file is looked for first in the UI texture directory and then in the built-in one,
        // with the extension taken from the lower-cased enum name.
        string picPath = GlobalValue.s_UITextureDir + picName + "." + AssetBundleType.Texture.ToString().ToLower();
        if (!String.IsNullOrEmpty(picName))
        {
            if (!File.Exists(picPath))//不存在，判断内置包
            {
                picPath = GlobalValue.s_InUITextureDir + picName + "." + AssetBundleType.Texture.ToString().ToLower();
            }
            if (File.Exists(picPath))
            {
                // Recorded before loading, so a later OnCellShow can release this texture even if
                // the load has not finished.
                m_PuzzlecName = info.m_TextureName;
                IEnumerator itor = PrideLor.Client.Loader.UIWndLoader.LoadTexture(picName);
                while (itor.MoveNext())
                {
                    yield return null;
                }

                Texture tex = PrideLor.Client.Loader.UIWndLoader.GetTexture(picName);
                if (tex != null)
                {
                    m_Tex.mainTexture = tex;
                }
            }
            else
            {
                Debug.LogError(picPath + " is not exist !");
            }
        }
        else
        {
            Debug.LogError("Puzzle picture error.pictureName can not be null !");
        }

        // The info is stored and the pieces refreshed even when the picture could not be found or
        // loaded.
        m_PuzzleId = info.m_PuzzleID;
        m_PuzzleInfo = info;

        RefreshPieces();
    }
    #endregion

    #region 响应UI事件/协议
    void OnCellCreate(List<object> attachData)
    {
        m_Control = (PuzzleUI_Control)attachData[0];
    }

    void OnCellAdd()
    {
        GlobalFunc.SetFont(this.gameObject);
    }

    void OnCellShow(object refreshData)
    {
        PuzzleInfo info = (PuzzleInfo)refreshData;
        // Reloads when the puzzle, its ID or its texture name has changed, or when the texture was
        // cleared by ReleaseTex. Otherwise it only refreshes the pieces if they have not been
        // refreshed since the cell was last disabled.
        if (m_PuzzleInfo == null || m_PuzzleInfo != info || m_PuzzleId != info.m_PuzzleID || !m_PuzzlecName.Equals(info.m_TextureName) || m_Tex.mainTexture == null)
        {
            if (m_PuzzlecName != string.Empty)
            {
                PrideLor.Client.Loader.UIWndLoader.ReleaseTexture(m_PuzzlecName);
                m_PuzzlecName = string.Empty;
            }

            // Stopping by name works because SetPuzzle is started by name, so an older load for a
            // different puzzle cannot finish after this one.
            StopCoroutine("SetPuzzle");
            StartCoroutine("SetPuzzle", info);
        }
        else if(m_PuzzleInfo != null && !m_AlreadyShow)
        {
            RefreshPieces();
        }
    }

    void OnDisable()
    {
        m_AlreadyShow = false;
    }

    void OnClickPiece(GameObject go)
    {
        if(go != null)
        {
            PuzzleUI_Piece puzzleUIPiece = go.GetComponent<PuzzleUI_Piece>();
            if(puzzleUIPiece != null)
            {
                // Relies on OnCellCreate having set m_Control; m_PuzzleId is the last puzzle
                // SetPuzzle finished.
                m_Control.RequestOpenPiece(m_PuzzleId, puzzleUIPiece.Index);
            }
        }
    }
    #endregion
}
