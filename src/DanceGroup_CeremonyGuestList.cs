/*
 * Builds the ceremony room's guest list from DanceGroupCeremonyData, showing the new-member or
 * old-member list according to which checkbox is checked. Rows come from a pool: m_ListGuestItems
 * holds every instantiated row, and m_nOccupyCount counts how many rows from its front are in use.
 * Each rebuild sets the count to zero, clears and hides all rows, then reactivates rows in order,
 * instantiating from the prefab only when the pool runs out. Rows in the list are kept between
 * rebuilds, not destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PrideLor.Client.Network.DanceGroupCeremony;

public class DanceGroup_CeremonyGuestList : MonoBehaviour 
{
	[SerializeField]
	private DanceGroup_CeremonyRoomWnd	m_Control = null;
	[SerializeField]
	private UIDraggablePanel			m_DragPanel = null;
	[SerializeField]
	private UISimpleGrid				m_SimpleGrid = null;
	[SerializeField]
	private GameObject					m_GoGuestPrefab = null;

	[SerializeField]
	private UICheckboxExtern			m_CheckboxNew = null;
	[SerializeField]
	private UICheckboxExtern			m_CheckboxOld = null;
	// 用于对象池的变量
	private int							m_nOccupyCount = 0;
	[SerializeField]
	private Vector3						m_VecShifting = Vector3.zero;
	/// <summary>
	/// Pool order matches display order; rows from index m_nOccupyCount onward are hidden and
	/// blank.
	/// </summary>
	private List<DanceGroup_CeremonyGuestItem>		m_ListGuestItems = new List<DanceGroup_CeremonyGuestItem>();

	public void InitGuestList()
	{
		//初始化宾客列表
		if(m_CheckboxNew.isChecked)
		{
			// If the new-member box is already checked the list is built directly; otherwise the
			// box is only set to checked.
			OnCheckNew(true);
		}
		else
		{
			m_CheckboxNew.CheckedInstantly = true;
		}
	}

	public void RefreshGuestList()
	{
		// Rebuilds whichever tab is currently checked, picking up changed data.
		if(m_CheckboxNew.isChecked)
		{
			OnCheckNew(true);
		}

		if(m_CheckboxOld.isChecked)
		{
			OnCheckOld(true);
		}
	}

	private void OnCheckNew(bool isCheck)
	{
		if(isCheck)
		{
			List<CeremonyPlayerShowInfo> listNewPlayers = DanceGroupCeremonyData.m_ListNewMember;

			// Since the count is reset first, HideAllItems clears every pooled row; for example,
			// with 5 pooled rows and 3 guests, rows 0 to 2 are reactivated and rows 3 and 4 stay
			// hidden.
			RecycleOccupyItems();
			HideAllItems();
			for(int i = 0; i < listNewPlayers.Count; i++)
			{						
				DanceGroup_CeremonyGuestItem item = OccupyItem();
				if(item != null)
				{
					item.SetGuestItem(listNewPlayers[i], m_Control.gameObject);
				}
			}
			m_DragPanel.ResetPosition();
		}
	}

	private void OnCheckOld(bool isCheck)
	{
		if(isCheck)
		{
			List<CeremonyPlayerShowInfo> listOldPlayers = DanceGroupCeremonyData.m_ListOldMember;

			RecycleOccupyItems();
			HideAllItems();
			for(int i = 0; i < listOldPlayers.Count; i++)
			{						
				DanceGroup_CeremonyGuestItem item = OccupyItem();
				if(item != null)
				{
					item.SetGuestItem(listOldPlayers[i], m_Control.gameObject);
				}
			}
			m_DragPanel.ResetPosition();
		}
	}

	private void RecycleOccupyItems()
	{
		m_nOccupyCount = 0;
	}

	private void HideAllItems()
	{
		// Only rows at or beyond the in-use count are touched, so calling this after the reset
		// covers the whole pool.
		for(int i = m_nOccupyCount; i < m_ListGuestItems.Count; i++ )
		{
			m_ListGuestItems[i].ClesrGuestItem();
			m_ListGuestItems[i].gameObject.SetActive(false);
		}
	}

	//占用一个已经被实例化的GameObject，如果数量不够就实例化新的
	private DanceGroup_CeremonyGuestItem OccupyItem()
	{
		DanceGroup_CeremonyGuestItem item = null;

		// A hidden row is reused when one is available; with 5 pooled rows and 7 guests, the last
		// 2 rows are instantiated.
		if(m_nOccupyCount < m_ListGuestItems.Count)
		{
			item = m_ListGuestItems[m_nOccupyCount];
			item.gameObject.SetActive(true);

			++m_nOccupyCount;

		}
		else
		{
			GameObject go = (GameObject)Instantiate(m_GoGuestPrefab, 
				                                            m_GoGuestPrefab.transform.position, 
				                                            m_GoGuestPrefab.transform.rotation);
			if(go != null)
			{
				item = go.GetComponent<DanceGroup_CeremonyGuestItem>();

				if(item != null)
				{
					// A new row is added to the grid with the m_VecShifting offset and appended to
					// the pool, so later rebuilds reuse it.
					m_SimpleGrid.AddItemToGrid(go, m_VecShifting);
					m_ListGuestItems.Add(item);
					++m_nOccupyCount;
					GlobalFunc.SetFont(item.gameObject);
				}
				else
				{
					// A prefab instance without the row component is destroyed and null is
					// returned, which the callers skip.
					item = null;
					Destroy(go);
				}
			}
		}
		return item;
	}

}
