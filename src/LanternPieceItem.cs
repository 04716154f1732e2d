/*
 * Shows one piece in the selectable list. InitGiftItem loads the piece's icon atlas, sets the
 * name, and remembers the piece index and the panel to notify. OnCheckPiece reports that index to
 * the panel when the box becomes checked. The item owns at most one loaded atlas, released by
 * ClearPieceItem or before the next init loads another.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

public class LanternPieceItem : MonoBehaviour 
{
    [SerializeField]                private UISprite                m_SpritePieceIcon;
    [SerializeField]                private UILabel                 m_LabelPieceName;
    [SerializeField]                private UICheckboxExtern        m_CheckBox;
    
    private     uint                m_nPieceIndex       =   0;
    private     string              m_strPieceAtlasName =   string.Empty;
    private     LanternPiece        m_LanternPiece      =   null;
    
    public UICheckboxExtern PieceCheckBox
    {
        get
        {
            return m_CheckBox;
        }
    }
    
    public void ClearPieceItem()
    {
        if (string.IsNullOrEmpty (m_strPieceAtlasName) == false) 
        {
            m_SpritePieceIcon.atlas = null;
            m_SpritePieceIcon.gameObject.SetActive(false);
            string tempAtlasName = m_strPieceAtlasName;
            m_strPieceAtlasName = string.Empty;
            UIAtlasLoader.ReleaseUIAtlas(tempAtlasName);
        }
    }
    
    public IEnumerator InitGiftItem(LanternPieceInfo pieceInfo, LanternPiece lanternPiece)
    {
        IEnumerator itor = null;
        // Releases the atlas from an earlier init first, emptying the field before the release, so
        // a reused pool item holds only the new one.
        if (string.IsNullOrEmpty (m_strPieceAtlasName) == false) 
        {
            m_SpritePieceIcon.atlas = null;
            m_SpritePieceIcon.gameObject.SetActive(false);
            string tempAtlasName = m_strPieceAtlasName;
            m_strPieceAtlasName = string.Empty;
            UIAtlasLoader.ReleaseUIAtlas(tempAtlasName);
        }
        
        
        
        if(string.IsNullOrEmpty(pieceInfo.m_PieceAtlasName) == false)
        {
            // Recorded before the load completes, so a ClearPieceItem during loading still
            // releases it.
            m_strPieceAtlasName = pieceInfo.m_PieceAtlasName;
            itor = UIAtlasLoader.LoadUIAtlasAsync(pieceInfo.m_PieceAtlasName);
            while (itor.MoveNext())
            {
                yield return null;
            }
            
            UIAtlas tempAtlas = UIAtlasLoader.GetUIAtlas (pieceInfo.m_PieceAtlasName);
            if (tempAtlas != null)
            {
                m_SpritePieceIcon.gameObject.SetActive(true);
                m_SpritePieceIcon.atlas = tempAtlas;
                m_SpritePieceIcon.spriteName = pieceInfo.m_PieceIconName;
                m_SpritePieceIcon.transform.localScale = GlobalFunc.SpriteScale(m_SpritePieceIcon.atlas, m_SpritePieceIcon.spriteName);
            }
            else
            {
                Debug.Log ("Lantern Piece Atlas not Exist : " + pieceInfo.m_PieceAtlasName);
            }
        }
        
        m_LabelPieceName.text = pieceInfo.m_PieceName;
        // Index and owner are set only after the icon has loaded; until the first init finishes,
        // the owner is null and checks are ignored.
        m_nPieceIndex = pieceInfo.m_PieceIndex;
        m_LanternPiece = lanternPiece;
        
    }
    
    private void OnCheckPiece(bool check)
    {
        // Only a check forwards the selection; unchecking does nothing.
        if(check == true && m_LanternPiece != null)
        {
            m_LanternPiece.CheckPieceItem(m_nPieceIndex);
        }
    }
}
