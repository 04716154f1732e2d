/*
 * Shows the picked item and the items a cloth effect's next level costs, reusing a pool of goods
 * items that only grows. InitIcon and InitItemList are coroutines the panel runs. Hide turns the
 * pooled items off and clears the pick slot, and the next InitItemList turns back on as many items
 * as it needs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;

/// <summary>
/// The cloth effect level-up panel's stuff: the picked item's slot (ClothEffect_LevelUpPickBtn)
/// and the items the next level costs, one GlobUI_GoodsItem each, made from m_ItemPrefab as
/// needed.
/// </summary>
public class ClotEffectLevelUp_StuffList : MonoBehaviour
{
	[SerializeField]
	private ClothEffect_LevelUpPickBtn m_PickBtn = null;
	[SerializeField]
	private UIGrid m_Grid = null;
	[SerializeField]
	private GlobUI_GoodsItem m_ItemPrefab = null;

	private List<GlobUI_GoodsItem> m_Items = new List<GlobUI_GoodsItem>();

	public void Hide()
	{
		foreach (GlobUI_GoodsItem item in m_Items)
		{
			item.gameObject.SetActive(false);
		}
		if (m_PickBtn != null)
		{
			m_PickBtn.DestroyItem();
		}
	}

	public IEnumerator InitIcon(CItemBase itemBase)
	{
		if (m_PickBtn == null)
		{
			yield break;
		}
		// Drives the pick button's routine one frame per step; whatever that routine yields is not
		// itself waited on.
		IEnumerator itor = m_PickBtn.InitIcon(itemBase);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	public IEnumerator InitItemList(List<RewardItemElem> costItems)
	{
		int count = costItems != null ? costItems.Count : 0;
		for (int i = 0; i < count; i++)
		{
			GlobUI_GoodsItem item = GetItem(i);
			if (item == null)
			{
				break;
			}
			item.gameObject.SetActive(true);
			IEnumerator itor = item.InitGlobItem(costItems[i].m_nItemID, costItems[i].m_nCount, costItems[i].m_nMatune);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		// Turns off pooled items past the list: five pooled and three costs hides items 3 and 4,
		// and a null list hides them all.
		for (int i = count; i < m_Items.Count; i++)
		{
			m_Items[i].gameObject.SetActive(false);
		}
		if (m_Grid != null)
		{
			m_Grid.Reposition();
		}
	}

	private GlobUI_GoodsItem GetItem(int index)
	{
		if (index < m_Items.Count)
		{
			return m_Items[index];
		}
		if (m_ItemPrefab == null)
		{
			return null;
		}
		// InitItemList asks for indexes in order, so a new item is only made when the index equals
		// the pool size, and it lands at the end of m_Items; the scale is reset after parenting
		// under the grid.
		GameObject go = Instantiate(m_ItemPrefab.gameObject) as GameObject;
		if (m_Grid != null)
		{
			go.transform.parent = m_Grid.transform;
		}
		go.transform.localScale = Vector3.one;
		GlobUI_GoodsItem item = go.GetComponent<GlobUI_GoodsItem>();
		m_Items.Add(item);
		return item;
	}
}
