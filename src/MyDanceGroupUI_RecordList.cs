/*
 * Fills a draggable grid with dance group record entries. Start gives the grid its offset and
 * attaches the record control and the drag panel as shared cell data. InitRecordList rebuilds the
 * grid from a dictionary, and AddNewRecord appends one entry and refreshes the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Data.Tips;

public class MyDanceGroupUI_RecordList : MonoBehaviour
{

    //Record Window
    [SerializeField]
    protected MyDanceGroupUI_Record m_control;
    [SerializeField]
    protected UIDraggableGrid m_recordGrid;
    [SerializeField]
    protected UIDraggablePanel m_dragPanel;
    [SerializeField]
    protected Vector3 m_Shifting = Vector3.zero;


    void Start()
    {
        m_recordGrid.InitOffset(m_Shifting);
        m_recordGrid.AttachData(m_control);
        m_recordGrid.AttachData(m_dragPanel);
    }


    public void InitRecordList(Dictionary<uint, DanceGroupRecordInfo> itemList)
    {
        // Clearing and refreshing before the reset means the panel is reset over an empty grid, so
        // the rebuilt list starts scrolled to the top.
        m_recordGrid.ClearData();
        m_recordGrid.RefreshGrid();
        m_dragPanel.ResetPosition();
        foreach (uint shopItemKey in itemList.Keys)
        {
            DanceGroupRecordInfo tmpInfo = itemList[shopItemKey];
            // Null records are skipped, so an empty or null-filled dictionary leaves the grid
            // empty.
            if (tmpInfo != null)
            {
                m_recordGrid.AddData(tmpInfo);
            }
        }
        // A single refresh after all AddData calls lays the grid out once for the whole batch.
        m_recordGrid.RefreshGrid();
    }

    public void AddNewRecord(DanceGroupRecordInfo recordInfo)
    {
        m_recordGrid.AddData(recordInfo);
        m_recordGrid.RefreshGrid();
    }
}
