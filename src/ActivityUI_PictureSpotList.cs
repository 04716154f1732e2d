/*
 * Keeps one page dot per entry of AllActivityData.m_AllActList, pooled. InitPicSpotList hides
 * every dot and then takes them back from the pool in order, making new ones from the prefab when
 * the pool runs out. Each dot stores the activity index it stands for, and CheckSpot checks the
 * dot that holds a given index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Page dots of the event banner, one per event; the dot of the picture in view is checked.
/// </summary>
public class ActivityUI_PictureSpotList : MonoBehaviour
{
	[SerializeField] private UISimpleGrid m_SimpleGrid;
	[SerializeField] private GameObject m_GoSpotPrefab;

	/// <summary>
	/// Count of dots in use; the first m_nOccupyCount entries of m_ListSpots are the shown ones.
	/// </summary>
	private int m_nOccupyCount = 0;
	private List<ActivityUI_PictureSpotItem> m_ListSpots = new List<ActivityUI_PictureSpotItem>();

	public void InitPicSpotList()
	{
		m_nOccupyCount = 0;
		for (int i = 0; i < m_ListSpots.Count; i++)
		{
			m_ListSpots[i].gameObject.SetActive(false);
		}
		// Indexes are given from the last activity down. With 3 activities, the dots in pool order
		// get 2, 1 and 0.
		for (int i = AllActivityData.m_AllActList.Count - 1; i >= 0; i--)
		{
			ActivityUI_PictureSpotItem item = OccupySpotItem();
			if (item != null)
			{
				item.m_PicSpotIndex = i;
			}
		}
	}

	public void CheckSpot(int index)
	{
		// Only dots in use are searched, so an index with no dot checks nothing.
		for (int i = 0; i < m_nOccupyCount; i++)
		{
			if (m_ListSpots[i].m_PicSpotIndex == index)
			{
				m_ListSpots[i].PicSpotRadio.CheckedInstantly = true;
				break;
			}
		}
	}

	private ActivityUI_PictureSpotItem OccupySpotItem()
	{
		ActivityUI_PictureSpotItem spotItem = null;
		if (m_nOccupyCount < m_ListSpots.Count)
		{
			spotItem = m_ListSpots[m_nOccupyCount];
			spotItem.gameObject.SetActive(true);
		}
		else
		{
			GameObject go = (GameObject)Instantiate(m_GoSpotPrefab, m_GoSpotPrefab.transform.position, m_GoSpotPrefab.transform.rotation);
			spotItem = go.GetComponent<ActivityUI_PictureSpotItem>();
			// A prefab copy without the component is destroyed, and that activity gets no dot.
			if (spotItem == null)
			{
				Destroy(go);
				return null;
			}
			m_SimpleGrid.AddItemToGrid(go);
			spotItem.transform.localRotation = Quaternion.identity;
			m_ListSpots.Add(spotItem);
			GlobalFunc.SetFont(spotItem.gameObject);
		}
		// The radio root is cleared while the dot is unchecked, then set to this list, so every
		// dot shares this object as its group root.
		spotItem.PicSpotRadio.radioButtonRoot = null;
		spotItem.PicSpotRadio.CheckedInstantly = false;
		spotItem.PicSpotRadio.radioButtonRoot = transform;
		m_nOccupyCount++;
		return spotItem;
	}
}
