/*
 * Fills the picker's draggable grid with gift goods, handing each cell the gift controller and the
 * panel through attached data.
 */
using UnityEngine;
using System.Collections.Generic;

using PrideLor.Client.Network.Mall;

public class TimeEggSetting_GoodsGrid : MonoBehaviour {
    [SerializeField]
    private TimeEggSettingGift_Ctrl m_GiftCtrl;

    [SerializeField]
    private UIDraggablePanel m_DragPanel;

    [SerializeField]
    private UIDraggableGrid m_DragGrid;

    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;

    void Awake()
    {
        // The attach order matters: TimeEggSetting_GoodsUnit.OnCellCreate reads index 0 as the
        // gift controller and index 1 as the panel.
        m_DragGrid.InitOffset(m_Shifting);
        m_DragGrid.AttachData(m_GiftCtrl);
        m_DragGrid.AttachData(m_DragPanel);
    }

    public void InitGoods(List<MallGood> giftList)
    {
        // The grid is emptied and the scroll reset before the new goods are added, so no earlier
        // list mixes in.
        m_DragGrid.ClearData();
        m_DragGrid.RefreshGrid();

        m_DragPanel.ResetPosition();

        for (int iIdx = 0; iIdx < giftList.Count; iIdx++)
        {
            m_DragGrid.AddData(giftList[iIdx]);
        }

        m_DragGrid.RefreshGrid();
    }

    public void RefreshState()
    {
        m_DragGrid.RefreshGrid();
    }
}
