/*
 * Fills the plain member grid from MyDanceGroupData.m_DanceGroupMemberList. The control and drag
 * panel are attached once in Awake, so each created row receives them.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.DanceGroup;

public class MyDanceGroupUI_MemberList : MonoBehaviour
{
	//<成员列表>
	[SerializeField]
	MyDanceGroupUI_Member m_Control;
	[SerializeField]
	UIDraggablePanel m_DragPanel;
	[SerializeField]
	UIDraggableGrid m_MemberGrid;
	[SerializeField]
	Vector3 m_Shifting = Vector3.zero;	//位置偏移

	void Awake()
	{
		m_MemberGrid.InitOffset(m_Shifting);
		m_MemberGrid.AttachData(m_Control);
		m_MemberGrid.AttachData(m_DragPanel);
	}
	
	//初始化成员列表
	public void InitMemberList()
	{
		// Clears the grid and redraws it empty, resets the scroll, then adds every member in list
		// order and refreshes again.
		m_MemberGrid.ClearData();
		m_MemberGrid.RefreshGrid();
		
		m_DragPanel.ResetPosition();

		List<DanceGroupMember> MemberList = MyDanceGroupData.m_DanceGroupMemberList;

		int count = MemberList.Count;
		for (int i = 0; i < count; i++)
		{
			m_MemberGrid.AddData(MemberList[i]);
		}

		m_MemberGrid.RefreshGrid();
	}
}
