/*
 * Fills a grid with one item per tier of the buy-package medal event, asking the page for the tier
 * count and for each tier's reward data. An item object is created from the prefab the first time
 * its index is needed and is reused after that. Items left over are hidden, never destroyed. The
 * fill runs as a coroutine that steps through each item's own setup one frame at a time, and the
 * grid is laid out only after every item is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buy-a-package-for-a-medal event's tiers, one ActivityUI_MedalBuyPackageItem each (the page
/// ActivityUI_MedalBuyPackage gives them: MaxPage, GetRewardData). Items are made from
/// m_ItemPrefab as needed and kept; Refresh shows the claimed states again.
/// </summary>
public class ActivityUI_MedalBuyPackageList : MonoBehaviour
{
	[SerializeField]
	private ActivityUI_MedalBuyPackage m_Page = null;
	[SerializeField]
	private UIGrid m_Grid = null;
	[SerializeField]
	private UIDraggablePanel m_DraggablePanel = null;
	[SerializeField]
	private ActivityUI_MedalBuyPackageItem m_ItemPrefab = null;

	/// <summary>
	/// Pool of created items, where item i shows tier i. It only ever grows.
	/// </summary>
	private List<ActivityUI_MedalBuyPackageItem> m_Items = new List<ActivityUI_MedalBuyPackageItem>();

	public void InitBuyPackageList()
	{
		RefreshActivityMedalUseMoneyList();
		// The scroll is reset only when the list is opened through InitBuyPackageList, so a plain
		// refresh keeps the player's scroll position.
		if (m_DraggablePanel != null)
		{
			m_DraggablePanel.ResetPosition();
		}
	}

	public void RefreshActivityMedalUseMoneyList()
	{
		// StartCoroutine cannot run on an inactive object, so a hidden list does not refresh at
		// all.
		if (m_Page == null || !gameObject.activeInHierarchy)
		{
			return;
		}
		// Stopping by name first makes a refresh during a running fill restart from tier 0,
		// instead of two fills writing the same items.
		StopCoroutine("FillList");
		StartCoroutine("FillList");
	}

	private IEnumerator FillList()
	{
		int count = m_Page.MaxPage;
		for (int i = 0; i < count; i++)
		{
			ActivityUI_MedalBuyPackageItem item = GetItem(i);
			if (item == null)
			{
				break;
			}
			item.gameObject.SetActive(true);
			// The item's enumerator is driven here by MoveNext rather than yielded, so its frames
			// belong to this coroutine and StopCoroutine("FillList") stops it too.
			IEnumerator itor = item.InitMedalBuyPackageItem(m_Page.GetRewardData(i), i);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		// For example, with 3 tiers and 5 pooled items, items 3 and 4 are hidden.
		for (int i = count; i < m_Items.Count; i++)
		{
			m_Items[i].gameObject.SetActive(false);
		}
		if (m_Grid != null)
		{
			m_Grid.Reposition();
		}
	}

	private ActivityUI_MedalBuyPackageItem GetItem(int index)
	{
		if (index < m_Items.Count)
		{
			return m_Items[index];
		}
		if (m_ItemPrefab == null)
		{
			return null;
		}
		// Setting transform.parent keeps the world scale, so the local scale is set back to one.
		GameObject go = Instantiate(m_ItemPrefab.gameObject) as GameObject;
		if (m_Grid != null)
		{
			go.transform.parent = m_Grid.transform;
		}
		go.transform.localScale = Vector3.one;
		ActivityUI_MedalBuyPackageItem item = go.GetComponent<ActivityUI_MedalBuyPackageItem>();
		m_Items.Add(item);
		return item;
	}
}
