using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Banner of event pictures, one cell per event of AllActivityData.m_AllActList. It advances by
/// itself every m_nMoveInterval seconds and wraps back to the first; m_index is the picture in view.
/// </summary>
public class ActivityUI_PictureList : MonoBehaviour
{
	[SerializeField] private ActivityUI_PictureSpotList m_SpotList;
	[SerializeField] private UIDraggablePanel m_DragPanel;
	[SerializeField] private UIDraggableGrid m_DragGrid;
	[SerializeField] private Vector3 m_VectShifting = Vector3.zero;
	[SerializeField] private int m_nMoveInterval = 5;

	public int m_index = 0;

	private SpringPanel m_SpringPanel;
	private bool m_bIsMoving = false;
	private float m_nMoveDuration = 0f;
	private List<AllActivityInfo> m_ListActInfo = new List<AllActivityInfo>();

	private void Start()
	{
		m_DragGrid.InitOffset(m_VectShifting);
		m_DragGrid.AttachData(this);
	}

	public void InitPictureList()
	{
		m_ListActInfo = new List<AllActivityInfo>(AllActivityData.m_AllActList);
		if (m_SpringPanel != null)
		{
			m_SpringPanel.enabled = false;
			m_SpringPanel = null;
		}
		m_index = 0;
		RefreshPictureList();
	}

	/// <summary>
	/// Points m_index at the first picture of that event type; unknown types leave it.
	/// </summary>
	public void SetIndexByType(byte type)
	{
		for (int i = 0; i < m_ListActInfo.Count; i++)
		{
			if (m_ListActInfo[i].m_ActivityType == type)
			{
				m_index = i;
				m_nMoveDuration = 0f;
				return;
			}
		}
	}

	public void MovePicture(int index)
	{
		if (index < 0 || index >= m_ListActInfo.Count)
		{
			return;
		}
		m_index = index;
		m_bIsMoving = true;
		if (index == 0)
		{
			RefreshPictureList();
		}
		else
		{
			Vector3 target = new Vector3(-(m_DragGrid.CellWidth * index), 0, 0);
			m_SpringPanel = SpringPanel.Begin(m_DragPanel.gameObject, target, 10f);
			m_SpringPanel.onFinished = FinishMove;
		}
	}

	private void Update()
	{
		if (m_ListActInfo.Count > 1 && !m_bIsMoving)
		{
			m_nMoveDuration += Time.deltaTime;
			if (m_nMoveDuration >= m_nMoveInterval)
			{
				m_nMoveDuration = 0f;
				MovePicture(m_index < m_ListActInfo.Count - 1 ? m_index + 1 : 0);
			}
		}
	}

	private void RefreshPictureList()
	{
		m_DragGrid.ClearData();
		m_DragGrid.RefreshGrid();
		m_DragPanel.ResetPosition();
		for (int i = 0; i < m_ListActInfo.Count; i++)
		{
			m_DragGrid.AddData(m_ListActInfo[i]);
		}
		m_DragGrid.RefreshGrid();
		FinishMove();
	}

	private void FinishMove()
	{
		m_bIsMoving = false;
		m_SpotList.CheckSpot(m_index);
	}
}
