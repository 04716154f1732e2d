/*
 * One cell of the studio action grid: it shows an action's icon and two-digit number, and it
 * reports a click as a group selection to the interior controller. The controller comes in as the
 * first attached item when the cell is created. Refresh data reinitialises the cell only when it
 * is a different StudioActionItem object.
 */
using UnityEngine;

using System.Collections.Generic;

using PrideLor.Client.Common;
using PrideLor.Client.Data.Studio;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SignIn;

public class StudioUI_ActionItem : MonoBehaviour
{
    [SerializeField]
    UISprite m_IconSprite;
    [SerializeField]
    UILabel m_ActionID;

    StudioActionItem m_StudioActionInfo = null;
    StudioUI_InteriorCtrl m_StudioUIInteriorCtrl;
    
    void OnActionClickEvent()
    {
        m_StudioUIInteriorCtrl.OnSelectGroup((int)m_StudioActionInfo.StudioGroupActionInfo.m_ID);
    }

    void OnCellCreate(List<object> attachData)
    {
        m_StudioUIInteriorCtrl = attachData[0] as StudioUI_InteriorCtrl;
    }

    void OnCellAdd()
    {
        GlobalFunc.SetFont(this.gameObject);
    }

    void OnCellShow(object refreshData)
    {
        StudioActionItem si = refreshData as StudioActionItem;
        if(si != null && m_StudioActionInfo != si)
            InitUnit(si);
    }
    
    void InitUnit(StudioActionItem si)
    {
        m_IconSprite.spriteName = si.StudioGroupActionInfo.m_Icon;
		m_IconSprite.MakePixelPerfect();
        m_StudioActionInfo = si;
        // D2 pads the number to two digits, so 3 shows as 03.
        m_ActionID.text = si.ID.ToString("D2");
    }
}
