/*
 * One cell of the bless message grid, run by the grid's cell callbacks: OnCellCreate links its
 * drag contents to the panel passed as attach data, OnCellAdd applies the font, and OnCellShow
 * fills in the sender's name and bless word.
 */
using System.Collections.Generic;
using UnityEngine;

public class FestivalUI_BlessItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_FriendName;
    [SerializeField]
    private UILabel m_BlessWord;
    [SerializeField]
    private UIDragPanelContents m_DragContent;

    public PrideLor.Client.Network.Activity.FestivalBlessItem m_BlessInfo;

    private void SetBless(PrideLor.Client.Network.Activity.FestivalBlessItem info)
    {
        m_FriendName.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Festival_BlessWord", new string[]
        {
            string.Empty, info.m_RoleName
        });

        string name = "       " + AllActivityData.GetBlessWordByIndex(info.m_BlessWord);
        m_BlessWord.text = name;
        m_BlessInfo = info;
    }

    void OnCellCreate(List<object> attachData)
    {
        // Index 1 of the attach data is cast to the drag panel, so the grid must attach the panel
        // second.
        UIDraggablePanel draggablePanel = (UIDraggablePanel)attachData[1];
        m_DragContent.draggablePanel = draggablePanel;
    }

    void OnCellAdd()
    {
        GlobalFunc.SetFont(this.gameObject);
    }

    void OnCellShow(object refreshData)
    {
        PrideLor.Client.Network.Activity.FestivalBlessItem info =
             (PrideLor.Client.Network.Activity.FestivalBlessItem)refreshData;

        // Skips relabelling when the cell already shows this entry.
        if (info != null && m_BlessInfo != info)
        {
            SetBless(info);
        }
    }
}
