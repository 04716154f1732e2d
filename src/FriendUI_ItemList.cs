/*
 * Drives the friend list view: it wires the draggable grid once on Awake, then rebuilds or merges
 * the grid's data each time the friend window supplies a list type and a list of FriendInfo. Each
 * entry passed to AddData is what a row later gets in OnCellShow, and rows read CurFriendType to
 * pick their display rules. The stored m_InfoList is what later merges compare against.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network;

/// <summary>
/// FriendUI_ItemList 就代表整个好友列表。包括Header，列表，接口;
/// </summary>
public class FriendUI_ItemList : MonoBehaviour
{

	[SerializeField]
	private UIDraggablePanel m_DragPanel;
	[SerializeField]
	private UIDraggableGrid m_FriendItemGrid;
	[SerializeField]
	private FriendUI_OptionList m_OptionList;
	[SerializeField]
	private Vector3 m_Shifting = Vector3.zero;
	private List<FriendInfo> m_InfoList;
	/// <summary>
	/// Set before the final RefreshGrid in both list methods, so rows see the new type when they
	/// are shown.
	/// </summary>
	private FriendType m_curFriendType;
	private Vector3 mScale = Vector3.zero;

	public FriendType CurFriendType
	{
		get { return m_curFriendType; }
	}

	void Awake()
	{	
		// Cells read this data by index 0, 1, 2 in FriendUI_Item.OnCellCreate, so the order must
		// stay list, panel, option menu. Attached on Awake: a window shown in the frame it is made
		// fills its list before its Start.
		m_FriendItemGrid.InitOffset(m_Shifting);
		m_FriendItemGrid.AttachData(this);	
		m_FriendItemGrid.AttachData(m_DragPanel);
		m_FriendItemGrid.AttachData(m_OptionList);
		mScale.x = Mathf.Approximately(m_DragPanel.scale.x,0f)?0f:1f;
		mScale.y = Mathf.Approximately(m_DragPanel.scale.y,0f)?0f:1f;
	}

	/// <summary>
	/// 刷新参数列表。
	/// </summary>
	/// <param name="curType">好友类型。</param>
	/// <param name="infoList">好友列表信息。</param>
	public void InitFriendList(FriendType curType, List<FriendInfo> infoList)
	{
		m_curFriendType = curType;
		// The grid is emptied and refreshed before the panel is reset and the new entries are
		// added; the second RefreshGrid at the end shows them.
		m_FriendItemGrid.ClearData();
		m_FriendItemGrid.RefreshGrid();
		// 使面板回到原始位置。
		m_DragPanel.ResetPosition();
		int count = infoList.Count;
		for (int i = 0; i < count; ++i)
		{		
			m_FriendItemGrid.AddData(infoList[i]);
		}
		if (m_InfoList != null)
		{
			m_InfoList.Clear();
		}
		m_InfoList = infoList;
		 
		m_FriendItemGrid.RefreshGrid();
	}

	/// <summary>
	/// 刷新正在显示列表信息。
	/// </summary>
	public void RefreshFriendList(FriendType curType, List<FriendInfo> infoList)
	{
		// Grid data is cleared in both branches. A changed type rebuilds from the incoming list,
		// while the same type merges with the stored list, so rows that remain keep their order
		// and new ones come last.
		m_FriendItemGrid.ClearData();
		if (m_curFriendType != curType)
		{
			m_curFriendType = curType;
			m_FriendItemGrid.RefreshGrid();

			// 使面板回到原始位置。
			m_DragPanel.ResetPosition();

			int count = infoList.Count;
			for (int i = 0; i < count; ++i)
			{
				m_FriendItemGrid.AddData(infoList[i]);
			}
			if (m_InfoList != null)
			{
				m_InfoList.Clear();
			}
			m_InfoList = infoList;
			
		}
		else
		{		
			List<FriendInfo> newList = GetList(infoList);
			int count = newList.Count;
			for (int i = 0; i < count; ++i)
			{
				m_FriendItemGrid.AddData(newList[i]);
			}						
		}
		
		m_FriendItemGrid.RefreshGrid();
	}

	/// <summary>
	/// 获取新列表。
	/// </summary>
	List<FriendInfo> GetList(List<FriendInfo> infoList)
	{
		// With nothing stored, the incoming list object itself is kept and returned, so later
		// merges change that same list.
		if (m_InfoList == null || m_InfoList.Count == 0)
		{
			m_InfoList = infoList;
		}
		else
		{
			// Removals are collected first, because removing from m_InfoList while indexing
			// through it would skip entries. Contains uses FriendInfo's Equals, which matches by
			// reference unless that type overrides it.
			List<FriendInfo> removeList = new List<FriendInfo>();
			for (int i = 0; i < m_InfoList.Count; ++i)
			{
				FriendInfo item = m_InfoList[i];
				if (!infoList.Contains(item))
				{
					removeList.Add(item);
				}
			}

			for (int i = 0; i < removeList.Count; ++i)
			{
				m_InfoList.Remove(removeList[i]);
			}

			// Example: stored A, B, C and incoming C, D, A. B is removed, leaving A, C, then D is
			// appended, giving A, C, D.
			for (int i = 0; i < infoList.Count; ++i)
			{
				FriendInfo item = infoList[i];
				if (!m_InfoList.Contains(item))
				{
					m_InfoList.Add(item);
				}
			}
 		}
		
		return m_InfoList;
	}

}
