/*
 * Fills the studio action grid with the group actions of one studio type. Start attaches the
 * interior controller before the draggable panel, an order that matters because
 * StudioUI_ActionItem reads index 0 of its attached data as the controller. InitActionList clears
 * and refreshes the grid and resets the scroll position. It then adds one StudioActionItem per
 * action, numbered from 1 in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SignIn;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Studio;

public class StudioUI_ActionList : MonoBehaviour
{
    [SerializeField]
    StudioUI_InteriorCtrl m_StudioUIInteriorCtrl;
    [SerializeField]
    UIDraggableGrid m_ItemGrid;
    [SerializeField]
    UIDraggablePanel m_DraggablePanel;
    [SerializeField]
    Vector3 m_Shifting = Vector3.zero;
    
    void Start()
    {
        m_ItemGrid.InitOffset(m_Shifting);
        m_ItemGrid.AttachData(m_StudioUIInteriorCtrl);
        m_ItemGrid.AttachData(m_DraggablePanel);
    }

    public void InitActionList(StudioType type)
    {
        List<CStudioGroupActionInfo> actionList = null;

        actionList = PrideLor.Client.Data.StaticData.StudioInfoMgr.GetThemeGroupActionList(type);
       
        m_ItemGrid.ClearData();
        m_ItemGrid.RefreshGrid();
        m_DraggablePanel.ResetPosition();
        for (int i = 0; i < actionList.Count; i++)
        {
            StudioActionItem tmpActionItem = new StudioActionItem();
            tmpActionItem.ID = i + 1;
            tmpActionItem.StudioGroupActionInfo = actionList[i];
            m_ItemGrid.AddData(tmpActionItem);
        }
    }
}

/// <summary>
/// Cells compare these objects by reference, so the fresh objects from each InitActionList call
/// make every shown cell reinitialise.
/// </summary>
public class StudioActionItem
{
    public int ID;
    public CStudioGroupActionInfo StudioGroupActionInfo;
}
