/*
 * Pooled list of ViewGuideItem entries in a draggable grid. Each refill reuses earlier entries in
 * order and instantiates more from the prefab only when the pool runs short. After a frame, the
 * panel either jumps to the chosen mode's entry or resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;

public class ViewItemList : MonoBehaviour
{
	[SerializeField] private UIDraggablePanel m_ParentPanel;
	
	[SerializeField] private UISimpleGrid m_ItemsGrid;
	
	[SerializeField] private GameObject m_Preb;
	
	[SerializeField] private UIViewGuide_Ctrl m_ViewGuideCtrl;
	
	[SerializeField] private Transform m_Dock;

	private List<ViewGuideItem> m_ItemList = new List<ViewGuideItem>();
		
	private int mOccupyCount = 0;
	
	public void InitItemList(List<SongMode> itemList, bool needJump, SongMode curMode)
	{
		// Order matters: the count is reset to 0 first, so HideAllItem hides every pooled entry.
		// OccupyItem then reactivates only as many entries as are needed.
		RecycleOccupyItem();
		HideAllItem();
		Vector3 destPos = Vector3.zero;
		for (int i = 0; i < itemList.Count; ++i)
		{
			ViewGuideItem item = OccupyItem();
			if (null != item)
			{
				SongMode songMode = itemList[i];
				item.Init(songMode);
				if (songMode == curMode)
				{
					// If no entry matches curMode, destPos stays at Vector3.zero.
					destPos = item.transform.position;
				}
			}
		}
		// This clears the caller's list.
		itemList.Clear();
		StartCoroutine(SetPanelPosition(needJump, destPos));
	}
	
	private void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}
	
	private void HideAllItem()
	{
		for (int i = mOccupyCount; i < m_ItemList.Count; ++i)
		{
			m_ItemList[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The count increases only when an entry is actually returned, so mOccupyCount stays a valid
	/// index into m_ItemList. A clone without ViewGuideItem is destroyed and null is returned, and
	/// InitItemList skips it.
	/// </summary>
	private ViewGuideItem OccupyItem()
	{ 
		ViewGuideItem viewGuideItem = null;
		if (mOccupyCount < m_ItemList.Count)
		{
			viewGuideItem = m_ItemList[mOccupyCount];
			viewGuideItem.gameObject.SetActive(true);
			mOccupyCount++;
		}
		else
		{
			GameObject obj = Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation) as GameObject;
			if (null != obj)
			{
				viewGuideItem = obj.GetComponent<ViewGuideItem>();
				if (null != viewGuideItem)
				{
					m_ItemsGrid.AddItemToGrid(obj);
					viewGuideItem.SetDragPanelContents(m_ParentPanel);
					viewGuideItem.SetViewGuideCtrl(m_ViewGuideCtrl);
					m_ItemList.Add(viewGuideItem);
					mOccupyCount++;
					GlobalFunc.SetFont(viewGuideItem.gameObject);
				}
				else
				{
					Destroy(obj);
				}
			}
		}
		return viewGuideItem;
	}

	private IEnumerator SetPanelPosition(bool needJump, Vector3 destPos)
	{
		// Yielding a plain value waits one frame, so the jump or reset happens only after the
		// newly activated items have existed for a frame.
		yield return 1;
		if (needJump)
		{
			m_ParentPanel.JumpToDestPosition(destPos, m_Dock.position);
		}
		else
		{
			m_ParentPanel.ResetPosition();
		}
	}
}
