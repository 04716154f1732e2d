/*
 * A page cell of the overlapped suit grid that lays out a fixed number of suit cards. OnCellCreate
 * links the cell to the parent grid and instantiates the cards once. OnCellSelect runs
 * InitMallUnitGoods, which fills the cards for that page from the grid's list and then reports the
 * page and page count back to the grid. OnCellHide, also run on disable, releases every card.
 * mCellIndex serves as the page number and is reset to 0 while the cell is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Logic.ClothEffect;

[RequireComponent(typeof(UISimpleGrid))]
public class ClothEffect_LibraryUnit : UIOverlappedCell
{
	[SerializeField]
	private GameObject m_ItemPrefab = null;

	[SerializeField]
	private UISimpleGrid m_SimpleGrid = null;

	[SerializeField]
	private int m_GoodsCount = 8;

	[SerializeField]
	private Vector3 m_Shifting = Vector3.zero;

	private int mShowCount = 0;
	private ClothEffect_LibraryItem[] mItemArr = null;
	private ClothEffect_LibraryGrid mItemGrid = null;

	public int Page
	{
		get { return mCellIndex; }
	}

	private void Awake()
	{
		// Keeping at least one card per page means the page math below never divides by zero.
		if (m_GoodsCount < 1)
		{
			m_GoodsCount = 1;
		}
	}

	private void OnDisable()
	{
		OnCellHide();
	}

	public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
	{
		mParentGrid = parent;
		mCellIndex = 0;
		mShowCount = 0;
		// mItemGrid must be set before CreateGoods runs, since each new card takes its controller
		// from it.
		mItemGrid = parent.GetComponent<ClothEffect_LibraryGrid>();
		CreateGoods();
	}

	public override void OnCellSelect(int nCellIndex)
	{
		// Select is honored only for the page the cell was last shown as; any other index logs an
		// error and loads nothing.
		if (mCellIndex == nCellIndex)
		{
			if (mItemGrid != null)
			{
				StartCoroutine(InitMallUnitGoods(mCellIndex, mItemGrid.TotalGoodsCount, mItemGrid.InfoList));
			}
			else
			{
				Debug.LogError("ClothEffect_LibraryGrid can not be null in ClothEffect_LibraryUnit OnCellSelect.");
			}
		}
		else
		{
			Debug.LogError("Overlapped cell select error!");
		}
	}

	public override void OnCellRefresh(int nCellIndex)
	{
		if (mCellIndex == nCellIndex)
		{
			if (mItemGrid != null)
			{
				for (int i = 0; i < mShowCount; i++)
				{
					ClothEffect_LibraryItem item = mItemArr[i].GetComponent<ClothEffect_LibraryItem>();
					
					if (item != null)
					{
						item.RefreshItem();
					}
				}
			}
			else
			{
				Debug.LogError("mItemGrid can not be null in ClothEffect_LibraryUnit OnCellRefresh.");
			}
		}
		else
		{
			Debug.LogError("Overlapped cell refresh error!");
		}
	}

	public override void OnCellShow(int nCellIndex)
	{
		// Unlike OnCellSelect, this only records the page and toggles cards that are already
		// filled: the first mShowCount are shown and the rest are hidden.
		mCellIndex = nCellIndex;
		
		if (mItemGrid != null)
		{
			mItemGrid.Loading = true;
			
			int i = 0;
			
			for (; i < mShowCount; i++)
			{
				ClothEffect_LibraryItem item = mItemArr[i].GetComponent<ClothEffect_LibraryItem>();
				
				if (item != null)
				{
					item.RefreshItem();
				}
				
				mItemArr[i].gameObject.SetActive(true);
			}
			
			for (; i < m_GoodsCount; i++)
			{
				mItemArr[i].gameObject.SetActive(false);
			}
			
			mItemGrid.Loading = false;
		}
		else
		{
			Debug.LogError("mItemGrid can not be null in ClothEffect_LibraryUnit OnCellRefresh.");
		}
	}

	public override void OnCellHide()
	{
		mCellIndex = 0;
		mShowCount = 0;

		// Indexes every one of the m_GoodsCount slots, so CreateGoods must already have filled
		// mItemArr.
		for (int i = 0; i < m_GoodsCount; i++)
		{
			ClothEffect_LibraryItem item = mItemArr[i].GetComponent<ClothEffect_LibraryItem>();
			if (item != null)
			{
				item.DestroyItem();
			}

			mItemArr[i].gameObject.SetActive(false);
		}
	}

	private void CreateGoods()
	{
		// Cards are made once per cell; later OnCellCreate calls reuse them.
		if (m_ItemPrefab != null && mItemArr == null)
		{
			mItemArr = new ClothEffect_LibraryItem[m_GoodsCount];

			for (int i = 0; i < m_GoodsCount; ++i)
			{
				GameObject go = Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation) as GameObject;
				
				if (go != null)
				{
					ClothEffect_LibraryItem cell = go.GetComponent<ClothEffect_LibraryItem>();
					
					if (cell != null)
					{
						m_SimpleGrid.AddItemToGrid(go, m_Shifting);

						if (mItemGrid != null)
						{
							cell.SetClothEffectCtrl(mItemGrid.ClothEffectCtrl);
						}
						else
						{
							Debug.LogError("mItemGrid can not be null in ClothEffect_LibraryUnit script.");
						}

						mItemArr[i] = cell;
					}
					else
					{
						// A clone without the card component is destroyed and its slot stays null.
						Destroy(go);
					}
				}

				GlobalFunc.SetFont(go);
			}
		}
	}

	public IEnumerator InitMallUnitGoods(int curPage, int nTotalCount, List<ClothEffectSuitData> infoList)
	{
		if (mItemGrid != null)
		{
			mItemGrid.Loading = true;
		}

		// With 8 cards per page and 19 suits, page 2 starts at 16 and clamps its end from 23 to
		// 18, so 3 cards show.
		int startIndex = curPage * m_GoodsCount;
		int endIndex = startIndex + m_GoodsCount - 1;

		if (endIndex >= nTotalCount)
		{
			endIndex = nTotalCount - 1;
		}

		mShowCount = endIndex - startIndex + 1;

		// Every card is first cleared and hidden, which releases the atlases of the page shown
		// before.
		for (int i = 0; i < mItemArr.Length; i++)
		{
			ClothEffect_LibraryItem item = mItemArr[i];

			if (item != null)
			{
				item.DestroyItem();
				item.gameObject.SetActive(false);
			}
		}

		yield return new WaitForEndOfFrame();

		for (int i = 0; i < mShowCount; i++)
		{
			mItemArr[i].gameObject.SetActive(true);

			ClothEffect_LibraryItem curGoodsItem = mItemArr[i].GetComponent<ClothEffect_LibraryItem>();
			if (curGoodsItem != null)
			{
				// Cards load one after another, and each card's atlas coroutine is stepped inside
				// this one.
				var itor = curGoodsItem.InitItem(infoList[startIndex + i]);

				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}

		mCellIndex = curPage;

		// Ceiling division: 19 suits at 8 per page gives 18 / 8 + 1 = 3 pages.
		int nTotalPage = (nTotalCount - 1) / m_GoodsCount + 1;
		
		if (mParentGrid != null)
		{
			mParentGrid.SyncCell(curPage, nTotalPage);
		}

		if (mItemGrid != null)
		{
			mItemGrid.UpdatePageLabel(curPage, nTotalPage);
			mItemGrid.SetCurUnit(this);
			mItemGrid.Loading = false;
		}
	}
}
