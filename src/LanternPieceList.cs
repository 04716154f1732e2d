/*
 * Builds the scrollable list of lantern pieces from LanternData.m_ListPiece, reusing a pool of
 * items grown from a prefab into the grid. InitPieceList recycles and hides the pool, then
 * occupies and initializes one item per piece in turn, waiting for each icon load. It then checks
 * the first item and resets the panel position. ClearAllItem hides every pooled item and releases
 * its atlas. Checkboxes are reset outside their radio group and then rooted at this list's
 * transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

public class LanternPieceList : MonoBehaviour 
{
    [SerializeField]                private LanternPiece        m_LanternPiece;
    [SerializeField]                private UIDraggablePanel    m_DragPanel;
    [SerializeField]                private UISimpleGrid        m_SimpleGrid;
    [SerializeField]                private GameObject          m_GoPiecePrefab;
    
    /// <summary>
    /// Count of pool items in use; HideAllItem works on the items from this index on.
    /// </summary>
    private             int                                         m_nOccupyCount      =   0;
    
    private             List<LanternPieceItem>                      m_ListPieces        =   new List<LanternPieceItem>();
    
    public IEnumerator InitPieceList()
    {
        RecycleOccupyItem();
        // Runs after the count is reset, so every pooled item is unchecked, has its atlas released
        // and is hidden before reuse.
        HideAllItem();
        
        for (int i = 0; i < LanternData.m_ListPiece.Count; i++)
        {
            LanternPieceItem item = OccupyItem();
            if(item != null)
            {
                // Each item is loaded fully before the next starts, yielding one frame per inner
                // step.
                IEnumerator itor = item.InitGiftItem(LanternData.m_ListPiece[i], m_LanternPiece);
                while (itor.MoveNext())
                {
                    yield return null;
                }
                
                // The first piece is checked only after its init has stored its index and owner.
                if (i == 0)
                {
                    item.PieceCheckBox.CheckedInstantly = true;
                }
            }
        }
        
        // Reset after all items are placed, so the list starts at its beginning.
        m_DragPanel.ResetPosition();
    }
    
    public void ClearAllItem()
    {
        RecycleOccupyItem();
        HideAllItem();
    }
    
    private void RecycleOccupyItem()
    {
        m_nOccupyCount = 0;
    }
    
    private void HideAllItem()
    {
        int tempCount = m_ListPieces.Count;
        for (int i = m_nOccupyCount; i < tempCount; i++)
        {
            // The root is cleared while unchecking, then restored to this transform, as in
            // OccupyItem.
            m_ListPieces[i].PieceCheckBox.radioButtonRoot = null;
            m_ListPieces[i].PieceCheckBox.CheckedInstantly = false;
            m_ListPieces[i].PieceCheckBox.radioButtonRoot = transform;
            m_ListPieces[i].ClearPieceItem();
            m_ListPieces[i].gameObject.SetActive(false);
        }
    }
    
    private LanternPieceItem OccupyItem()
    {
        LanternPieceItem pieceItem = null;
        
        if (m_nOccupyCount < m_ListPieces.Count)
        {
            pieceItem = m_ListPieces[m_nOccupyCount];
            pieceItem.PieceCheckBox.radioButtonRoot = null;
            pieceItem.PieceCheckBox.CheckedInstantly = false;
            pieceItem.PieceCheckBox.radioButtonRoot = transform;
            pieceItem.gameObject.SetActive(true);
            m_nOccupyCount += 1;
        }
        else
        {
            GameObject goNewPieceItem = (GameObject)Instantiate(m_GoPiecePrefab, m_GoPiecePrefab.transform.position, m_GoPiecePrefab.transform.rotation);
            if(goNewPieceItem != null)
            {
                pieceItem = goNewPieceItem.GetComponent<LanternPieceItem>();
                if(pieceItem != null)
                {
                    m_SimpleGrid.AddItemToGrid(goNewPieceItem);
                    pieceItem.PieceCheckBox.radioButtonRoot = null;
                    pieceItem.PieceCheckBox.CheckedInstantly = false;
                    pieceItem.PieceCheckBox.radioButtonRoot = transform;
                    m_ListPieces.Add(pieceItem);
                    m_nOccupyCount += 1;
                    GlobalFunc.SetFont (pieceItem.gameObject);
                }
                else
                {
                    // An instance without the component is destroyed; null is returned with the
                    // count unchanged, and InitPieceList skips that piece.
                    Destroy(goNewPieceItem);
                }
                
            }
        }
        
        return pieceItem;
    }
}
