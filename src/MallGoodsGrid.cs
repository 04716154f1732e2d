using System.Collections.Generic;
using PrideLor.Client.Network.Mall;
using UnityEngine;

/// <summary>
/// The mall's paged goods grid (on the UIOverlappedGrid's object): the goods of the kind chosen
/// or found by name, sorted by price when asked. Its pages (MallGoodsUnit) read GoodsList.
/// </summary>
public class MallGoodsGrid : MonoBehaviour
{
	[SerializeField]
	private UIOverlappedGrid m_Grid;
	[SerializeField]
	private UIMallControl m_MallControl;
	[SerializeField]
	private UILabel m_PageLabel;
	[SerializeField]
	private UISprite m_LoadingAni;
	[SerializeField]
	private BoxCollider m_LoadingBlock;
	[SerializeField]
	private int m_CellCount = 2;

	private List<MallGood> m_GoodsList = new List<MallGood>();
	private bool m_bHasInit = false;

	public List<MallGood> GoodsList
	{
		get { return m_GoodsList; }
	}

	public int TotalGoodsCount
	{
		get { return m_GoodsList.Count; }
	}

	public UIMallControl MallControl
	{
		get { return m_MallControl; }
	}

	public bool Loading
	{
		set
		{
			m_LoadingAni.gameObject.SetActive(value);
			m_LoadingBlock.gameObject.SetActive(value);
		}
	}

	public void UpdatePageLabel(int curPage, int totalPage)
	{
		m_PageLabel.text = (curPage + 1).ToString() + "/" + Mathf.Max(1, totalPage).ToString();
	}

	public void RefreshGoods_ByTypeArray(GoodsType[] types, GoodsCoinCategory coinType)
	{
		m_GoodsList = MallGoodsData.GetGoodsListByTypeArray(types, coinType);
		ShowFirstPage();
	}

	public void RefreshGoods_ByGoodsName(string name)
	{
		m_GoodsList = MallGoodsData.GetGoodsListByGoodsName(name);
		ShowFirstPage();
	}

	/// <summary>
	/// Sorts the goods shown by price, cheap first or dear first, as SortStateFitler says.
	/// </summary>
	public void RefreshGoods_BySortState()
	{
		if (SortStateFitler.SortState == SortType.SortType_Price_UP)
		{
			m_GoodsList.Sort((a, b) => a.ShowPrice.CompareTo(b.ShowPrice));
		}
		else if (SortStateFitler.SortState == SortType.SortType_Price_Down)
		{
			m_GoodsList.Sort((a, b) => b.ShowPrice.CompareTo(a.ShowPrice));
		}
		ShowFirstPage();
	}

	/// <summary>
	/// The current page loads its goods again.
	/// </summary>
	public void RefreshList()
	{
		if (m_bHasInit)
		{
			m_Grid.RefreshCell();
		}
	}

	public void ResetGrid()
	{
		m_GoodsList = new List<MallGood>();
		ShowFirstPage();
	}

	private void ShowFirstPage()
	{
		if (!m_bHasInit)
		{
			m_bHasInit = true;
			m_Grid.InitGrid(m_CellCount);
		}
		else
		{
			m_Grid.ReInitGrid();
		}
	}
}
