/*
 * Keeps a reusable pool of wish entries in a grid. InitWishItemList resets the occupied count,
 * hides every pooled entry, and then claims and fills one entry per item ID. Pooled entries are
 * used first, and new copies of m_Preb are made only when the pool runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfocardUI_WishList : MonoBehaviour {
	
	[SerializeField]
	private InfocardUI_Control m_Control;
	[SerializeField]
	private UIDraggablePanel m_ParentPanel;
	[SerializeField]
	private UISimpleGrid m_WishGrid;
	[SerializeField]
	private Transform m_Dock;
	[SerializeField]
	private GameObject m_Preb;
	
	private List<InfocardUI_WishItem> m_WishList = new List<InfocardUI_WishItem>();
	private int mOccupyCount = 0;

	#region PublicMethod	
	
	/// <summary>
	/// Entries are filled one at a time, and each entry's atlas load must finish before the next ID
	/// starts.
	/// </summary>
	public IEnumerator InitWishItemList(List<uint> wishList)
	{
		RecycleOccupyWish();
		HideAllWishItem();
		
		for (int i = 0; i < wishList.Count; ++i)
		{
			InfocardUI_WishItem item = OccupyWishItem();
			if (item != null)
			{
				IEnumerator itor = item.SetWishItemInfo(wishList[i]);
				while(itor.MoveNext()) yield return null;
			}
		}
	}
	
	#endregion 
	
	private void RecycleOccupyWish()
	{
		mOccupyCount = 0;
	}
	
	private void HideAllWishItem()
	{
		for (int i = mOccupyCount; i < m_WishList.Count; ++i)
		{
			m_WishList[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns null and destroys the copy if the prefab lacks InfocardUI_WishItem, so that ID is
	/// skipped. New entries are added to the grid, wired to m_Control and given the shared font.
	/// </summary>
	private InfocardUI_WishItem OccupyWishItem()
	{
		InfocardUI_WishItem item = null;
		
		if (mOccupyCount < m_WishList.Count)
		{
			item = m_WishList[mOccupyCount];
			item.gameObject.SetActive(true);
			++mOccupyCount;
		}
		else
		{
			GameObject go = (GameObject)Object.Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation);
			if (go != null)
			{
				item = go.GetComponent<InfocardUI_WishItem>();
				if (item != null)
				{
					m_WishGrid.AddItemToGrid(go);
					item.m_EventReciv = m_Control;
					
					m_WishList.Add(item);
					++mOccupyCount;
					
					GlobalFunc.SetFont(item.gameObject);
				}
				else
				{
					Object.Destroy(go);
				}
			}
		}
		
		return item;
	}
}
