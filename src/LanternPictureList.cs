/*
 * Shows a list of lantern pictures in a draggable grid that scrolls itself. Every few seconds
 * Update picks the next index, and MovePicture springs the panel to that index. The list wraps
 * back to the first picture by rebuilding the grid instead of scrolling back. The spot list gets
 * the picture count at init, and FinishMove tells it which spot to check after each move. Atlas
 * names gathered while filling the grid are released by ClearPictureList, and m_bIsMoving stops
 * the timer while a spring runs.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network;
using PrideLor.Client.Data.Tips;
using UnityEngine;

public class LanternPictureList : MonoBehaviour 
{
    [SerializeField]                            private LanternPictureSpotList  m_SpotList;
    [SerializeField]                            private UIDraggablePanel        m_DragPanel;
    
    [SerializeField]                            private UIDraggableGrid         m_DragGrid;
    [SerializeField]                            private Vector3                 m_VectShifting      =   Vector3.zero;
        
    private     SpringPanel                                                     m_SpringPanel;
    /// <summary>
    /// Seconds between automatic advances, compared in Update with the truncated accumulated time.
    /// </summary>
    [SerializeField]                            private int                     m_nMoveInterval     =   5;
    private     bool                                                            m_bIsMoving         =   false;
    private     float                                                           m_nMoveDuration     =   0f;
    
    private     int                                                             m_nPictureIndex     =   0;
    private     List<LanternPictureInfo>                                        m_ListPictureInfos  =   new List<LanternPictureInfo>();
    private     List<string>                                                    m_ListAtlasNames    =   new List<string>();
    
    public void InitPictureList(List<LanternPictureInfo> picNameList)
    {
        gameObject.SetActive(true);
        // Kept by reference, so the caller's list is what later refreshes and the auto-advance
        // read.
        m_ListPictureInfos = picNameList;
                
        m_SpotList.InitPicSpotList(picNameList.Count);
        
        // A spring still running from the previous list is disabled and dropped so it no longer
        // moves the panel; RefreshPictureList then clears the moving flag through FinishMove.
        if(m_SpringPanel != null)
        {
            m_SpringPanel.enabled = false;
            m_SpringPanel = null;
        }
        
        m_nPictureIndex = 0;
        RefreshPictureList();
    }
    
    public void ReinitPictureList()
    {
        m_nPictureIndex = 0;
        RefreshPictureList();
    }
    
    public void ClearPictureList()
    {
        gameObject.SetActive(false);
        
        int tempCount = m_ListAtlasNames.Count;
        // One release per name recorded by the last RefreshPictureList, duplicates included.
        for (int i = 0; i < tempCount; i++)
        {
            UIAtlasLoader.ReleaseUIAtlas(m_ListAtlasNames[i]);
        }
        m_ListAtlasNames.Clear();
    }
    
    private void Start() 
    {
        m_DragGrid.InitOffset(m_VectShifting);
        m_DragGrid.AttachData(this);
    }
    
    private void Update() 
    {
        if (m_ListPictureInfos.Count > 1 && m_bIsMoving == false)
        {
            m_nMoveDuration += Time.deltaTime;
            // Fires when the accumulated time truncates to the interval: with an interval of 5, a
            // total of 5.02 s gives (int) 5 and advances.
            if (m_nMoveDuration != 0 && (int)m_nMoveDuration == m_nMoveInterval)
            {
                m_nMoveDuration = 0f;
                // Wraps after the last picture: with 3 pictures the index goes from 0 to 1, then
                // 2, then back to 0.
                if (m_nPictureIndex < (m_ListPictureInfos.Count - 1))
                {
                    m_nPictureIndex += 1;
                }
                else
                {
                    m_nPictureIndex = 0;
                }
                
                MovePicture(m_nPictureIndex);
            }
        }
    }
    
    private void RefreshPictureList() 
    {   
        // The grid is emptied and redrawn and the panel put back at its start before the data is
        // added again, so a wrap to index 0 lands on the first picture without scrolling.
        m_DragGrid.ClearData();
        m_DragGrid.RefreshGrid();
        m_DragPanel.ResetPosition();
        
        m_ListAtlasNames.Clear();
        int tempCount = m_ListPictureInfos.Count;
        for (int i = 0; i < tempCount; i++)
        {
            LanternPictureInfo temInfo = m_ListPictureInfos[i];
            if (temInfo != null)
            {   
                m_DragGrid.AddData(temInfo);
                m_ListAtlasNames.Add(temInfo.m_PictureAtlasName);
            }
            else
            {
                // A null entry is logged and skipped, but it still counts in the list's Count used
                // for the spots and the auto-advance range.
                Debug.LogError("LanternPictureList RefreshPictureList failed.LanternPictureInfo can not be null.");
            }
        }
        
        m_DragGrid.RefreshGrid();
        
        // Clears the moving flag and checks the spot for the current index, which is 0 after init
        // or a wrap.
        FinishMove();
    }

    private void MovePicture(int index)
    {   
        m_bIsMoving = true;
        
        if (index == 0)
        {
            // Index 0 is reached by rebuilding rather than scrolling back, and the moving flag is
            // cleared synchronously inside the rebuild.
            RefreshPictureList();
        }
        else
        {
           // Target x is one cell width to the left per step: a cell width of 300 and index 2 give
           // -600.
           Vector3 temVector = new Vector3(-(m_DragGrid.CellWidth *index),0,0);
           m_SpringPanel = SpringPanel.Begin(m_DragPanel.gameObject,temVector,10f);
           // m_bIsMoving stays true until the spring calls FinishMove, so Update stops counting
           // meanwhile.
           m_SpringPanel.onFinished = FinishMove;
        }
    }
    
    private void FinishMove()
    {
        m_bIsMoving = false;
        m_SpotList.CheckSpot(m_nPictureIndex);
    }
}
