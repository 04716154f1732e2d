/*
 * A record row that takes the drag panel from index 1 of the grid's attached data, sets its font
 * when added, and shows each non-null record's content text.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.DanceGroup;

public class MyDanceGroupUI_RecordItem : MonoBehaviour
{
	//<组织动态>
	[SerializeField]
	UIDragPanelContents m_DragContent;
	[SerializeField]
	UILabel m_des;
	
	void OnCellCreate(List<object> attachData)
	{
		UIDraggablePanel dragPanelScr = (UIDraggablePanel)attachData[1];
		m_DragContent.draggablePanel = dragPanelScr;
	}
	
	//Cell加入
	void OnCellAdd()
	{
		GlobalFunc.SetFont(gameObject);
	}
	
	//Cell刷新显示
	void OnCellShow(object refreshData)
	{
		DanceGroupRecordInfo recordInfo = (DanceGroupRecordInfo)refreshData ;
		// Null data leaves the previous text in place.
		if(recordInfo != null)
		{
			SetInfo(recordInfo);
		}
	}

	public void SetInfo( DanceGroupRecordInfo info )
	{
		m_des.text = info.m_strContent ;
	}
}
