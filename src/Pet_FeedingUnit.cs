/*
 * A pooled page cell of the feeding grid that does not fill itself. When the grid selects or
 * refreshes it, it marks the list as loading and asks the feeding window to search. The results
 * arrive through InitFeedList, which fills pooled icons, clears the loading flag and reports the
 * page count to the grid. Hiding the cell drops its search and hides every icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of pet foods in the feeding window's overlapped grid: up to m_nFeedingCount foods the
/// player holds, as item icons. A tap on one chooses it (Pet_FeedingWnd.RequestChooseItem).
/// </summary>
public class Pet_FeedingUnit : UIOverlappedCell
{
	[SerializeField]
	private UISimpleGrid m_SimpleGrid;
	[SerializeField]
	private GameObject m_GoItemPrefab;
	/// <summary>
	/// Awake raises values below 1 to 1, which keeps the page-count division in InitFeedList from
	/// dividing by zero.
	/// </summary>
	[SerializeField]
	private int m_nFeedingCount = 8;

	private List<GlobUI_GoodsItem> m_Items = new List<GlobUI_GoodsItem>();
	/// <summary>
	/// Runs parallel to m_Items by index: m_ItemIDs[i] is the food shown by m_Items[i], and that is
	/// how a click finds its food.
	/// </summary>
	private List<uint> m_ItemIDs = new List<uint>();
	private Pet_FeedingWnd m_FeedingWnd;
	private Pet_FeedingList m_FeedingList;

	public int FeedingPage
	{
		get { return mCellIndex; }
	}

	public int FeedingCount
	{
		get { return m_nFeedingCount; }
	}

	private void Awake()
	{
		if (m_nFeedingCount < 1)
		{
			m_nFeedingCount = 1;
		}
	}

	public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
	{
		mParentGrid = parent;
		mCellIndex = 0;
		m_FeedingWnd = NGUITools.FindInParents<Pet_FeedingWnd>(gameObject);
		m_FeedingList = NGUITools.FindInParents<Pet_FeedingList>(gameObject);
	}

	public override void OnCellSelect(int nCellIndex)
	{
		RequestInit();
	}

	public override void OnCellRefresh(int nCellIndex)
	{
		RequestInit();
	}

	public override void OnCellShow(int nCellIndex)
	{
		mCellIndex = nCellIndex;
		if (m_FeedingList != null)
		{
			m_FeedingList.Loading = false;
		}
	}

	public override void OnCellHide()
	{
		mCellIndex = 0;
		if (m_FeedingWnd != null)
		{
			m_FeedingWnd.DestorySearch(this);
		}
		ShowItems(0);
	}

	private void RequestInit()
	{
		if (m_FeedingList != null)
		{
			m_FeedingList.Loading = true;
		}
		if (m_FeedingWnd != null)
		{
			m_FeedingWnd.RequestSearch(this);
		}
	}

	/// <summary>
	/// Shows the foods of page `page` (itemList, at most FeedingCount of them) and tells the grid
	/// how many pages `total` foods make.
	/// </summary>
	public IEnumerator InitFeedList(int page, int total, List<uint> itemList)
	{
		if (m_FeedingList != null)
		{
			m_FeedingList.Loading = false;
		}
		// A list longer than a page is cut to its first FeedingCount entries; icons past showCount
		// are hidden afterwards.
		int showCount = Mathf.Min(m_nFeedingCount, itemList.Count);
		m_ItemIDs.Clear();
		for (int i = 0; i < showCount; i++)
		{
			GlobUI_GoodsItem item = GetItem(i);
			m_ItemIDs.Add(itemList[i]);
			IEnumerator itor = item.InitGlobItem(itemList[i]);
			while (itor.MoveNext())
			{
				yield return null;
			}
			// The window is told only about a food the player actually holds, not about every food
			// listed.
			if (NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(itemList[i]) > 0 && m_FeedingWnd != null)
			{
				m_FeedingWnd.SetHasItem();
			}
		}
		ShowItems(showCount);

		mCellIndex = page;
		// Rounds up: 17 foods at 8 per page give 2 full pages plus 1, so 3; 16 foods give 2; 0
		// foods give 0.
		int totalPage = (total % m_nFeedingCount == 0) ? (total / m_nFeedingCount) : (total / m_nFeedingCount + 1);
		if (mParentGrid != null)
		{
			mParentGrid.SyncCell(page, totalPage);
		}
	}

	private GlobUI_GoodsItem GetItem(int index)
	{
		if (index < m_Items.Count)
		{
			m_Items[index].gameObject.SetActive(true);
			return m_Items[index];
		}
		// New icons are made from the prefab, and their clicks are sent to OnClickFeedItem on this
		// object.
		GameObject go = (GameObject)Instantiate(m_GoItemPrefab, m_GoItemPrefab.transform.position, m_GoItemPrefab.transform.rotation);
		m_SimpleGrid.AddItemToGrid(go);
		GlobalFunc.SetFont(go);
		UIButtonMessage btn = go.AddComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnClickFeedItem";
		GlobUI_GoodsItem item = go.GetComponent<GlobUI_GoodsItem>();
		m_Items.Add(item);
		return item;
	}

	private void ShowItems(int count)
	{
		for (int i = count; i < m_Items.Count; i++)
		{
			m_Items[i].gameObject.SetActive(false);
		}
	}

	private void OnClickFeedItem(GameObject go)
	{
		for (int i = 0; i < m_Items.Count && i < m_ItemIDs.Count; i++)
		{
			if (m_Items[i].gameObject == go && m_FeedingWnd != null)
			{
				m_FeedingWnd.RequestChooseItem(m_ItemIDs[i]);
				return;
			}
		}
	}
}
