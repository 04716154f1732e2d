/*
 * Runs a carousel of hot announcements in a draggable grid. InitBriefList refills the grid from
 * AnnouncementData.ListHotAnnounce. Update moves to the next entry every few seconds while more
 * than one exists and scrolling is not stopped.
 */
using UnityEngine;
using System.Collections.Generic;

using PrideLor.Client.Common;
using PrideLor.Client.Logic.Announcement;

public class ActivityUI_BriefList : MonoBehaviour
{
	[SerializeField]
	private ActivityControl m_Control;//简介控制器
	[SerializeField]
	private UIDraggablePanel m_DragPanel;//简介面板
	[SerializeField]
    private UIDraggableGrid m_BriGrid;//简介格子
	
	private List<CAnnounceInfo> m_HotBriefList = new List<CAnnounceInfo>();//热门活动简介栈
	private int m_index = 0;//目前简介索引
	private float m_ChangeTime = 0;//轮播时间
	private bool m_StopMove = false;//是否停止轮播
	[SerializeField]
	private Vector3 m_Shifting = Vector3.zero;//偏移量
	
	private void Start()
	{
		// The control is attached before the panel, which is the order ActivityUI_BriefItem relies
		// on when it reads the control from index 0.
		m_BriGrid.InitOffset(m_Shifting);
		m_BriGrid.AttachData(m_Control);
		m_BriGrid.AttachData(m_DragPanel);
	}
	
	private void Update()
	{
		//有多个热门活动就进行轮播
		if (m_HotBriefList.Count > 1 && !m_StopMove)
		{
			m_ChangeTime += Time.deltaTime;
			// This fires on the first frame the timer reaches the 3 to 4 second range, after which
			// the timer restarts from zero.
			if (m_ChangeTime != 0 && (int)m_ChangeTime == 3)
			{
				m_ChangeTime = 0;
				if (m_index < m_HotBriefList.Count - 1)
				{
					m_index++;
				}
				else
				{
					m_index = 0;
				}
				MoveBrief();
			}
		}
	}
	
	/// <summary>
	/// 轮播下一个活动
	/// </summary>
	private void MoveBrief()
	{
		if (m_index == 0)
		{
			// Wrapping back to the first entry rebuilds the whole list and resets the panel
			// instead of springing back.
			InitBriefList();
		}
		else
		{
			Vector3 pos = new Vector3(0, m_BriGrid.CellHeight * m_index, 0);
			SpringPanel.Begin(m_DragPanel.gameObject, pos, 10f);
		}
	}
	
	/// <summary>
	/// 初始化活动简介列表
	/// </summary>
	public void InitBriefList()
	{
		m_BriGrid.ClearData();
		m_BriGrid.RefreshGrid();
		m_DragPanel.ResetPosition();
		m_HotBriefList = AnnouncementData.ListHotAnnounce;
		int count = m_HotBriefList.Count;
		for (int i = 0; i < count; i++)
		{
			m_BriGrid.AddData(m_HotBriefList[i]);
		}
		m_BriGrid.RefreshGrid();
	}
	
	/// <summary>
	/// 开始简介滚动
	/// </summary>
	public void StartMoveBrief()
	{
		m_StopMove = false;
	}
	
	/// <summary>
	/// 停止简洁滚动
	/// </summary>
	public void StopMoveBrief()
	{
		m_StopMove = true;
		m_ChangeTime = 0;
	}
}
