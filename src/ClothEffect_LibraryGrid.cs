/*
 * Holds the suit list behind a paged overlapped grid and drives its paging. RefreshSuitGrid copies
 * the list, then builds the grid on the first call and rebuilds it on later calls. Unit cells read
 * TotalGoodsCount, InfoList and ClothEffectCtrl, and report back through UpdatePageLabel and
 * SetCurUnit. The next and previous buttons slide the current unit 170 along x over 0.2 seconds,
 * then turn the page when the tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Network.Item;

public class ClothEffect_LibraryGrid : MonoBehaviour
{
	[SerializeField]
	private UIClothEffect_Ctrl m_ClothEffectCtrl = null;

	[SerializeField]
	private UIOverlappedGrid m_OverlappedGrid = null;

	[SerializeField]
	private UISprite m_LoadingAni = null;

	[SerializeField]
	private BoxCollider m_LoadingBlock = null;

	[SerializeField]
	private GameObject m_PreBtn = null;

	[SerializeField]
	private GameObject m_NextBtn = null;

	private TweenPosition m_TweenPos = null;

	private UIOverlappedCell m_Unit = null;

	private bool mHasInited = false;

	private List<ClothEffectSuitData> m_InfoList = new List<ClothEffectSuitData>();

	/// <summary>
	/// Write-only switch for the loading spinner and for the collider that blocks input while a
	/// page loads.
	/// </summary>
	public bool Loading
	{
		set
		{
			if (m_LoadingAni != null)
			{
				m_LoadingAni.gameObject.SetActive(value);
			}
			else
			{
				Debug.LogWarning("Can not find mall goods loading animation");
			}

			if (m_LoadingBlock != null)
			{
				m_LoadingBlock.gameObject.SetActive(value);
			}
			else
			{
				Debug.LogWarning("Can not find mall goods loading Block");
			}
		}
	}

	public UIClothEffect_Ctrl ClothEffectCtrl
	{
		get { return m_ClothEffectCtrl; }
	}

	public int TotalGoodsCount
	{
		get { return m_InfoList.Count; }
	}

	public List<ClothEffectSuitData> InfoList
	{
		get { return m_InfoList; }
	}

	private void Awake()
	{
		Loading = false;
	}

	public void RefreshSuitGrid(List<ClothEffectSuitData> infoList)
	{
		StoreNewGoodsList(infoList);

		// Only the first call runs InitGrid; later calls run ReInitGrid on the existing cells.
		if (!mHasInited)
		{
			mHasInited = true;
			InitList(2);
		}
		else
		{
			ReInitList();
		}
	}

	/// <summary>
	/// Copies the caller's list rather than keeping it, so later changes to that list don't reach
	/// the grid.
	/// </summary>
	private void StoreNewGoodsList(List<ClothEffectSuitData> infoList)
	{
		m_InfoList.Clear();
		m_InfoList.AddRange(infoList);
	}

	public void InitList(int nPage)
	{
		m_OverlappedGrid.InitGrid(nPage);
	}

	public void ReInitList()
	{
		m_OverlappedGrid.ReInitGrid();
	}

	/// <summary>
	/// Pages are zero-based. With 3 pages, page 0 hides Previous, page 2 hides Next, and a single
	/// page hides both.
	/// </summary>
	public void UpdatePageLabel(int curPage, int totalPage)
	{
		m_PreBtn.SetActive(true);
		m_NextBtn.SetActive(true);

		if (curPage == 0)
		{
			m_PreBtn.SetActive(false);
		}

		if (totalPage == curPage + 1)
		{
			m_NextBtn.SetActive(false);
		}
	}

	public void SetCurUnit(UIOverlappedCell cell)
	{
		m_Unit = cell;
	}

	/// <summary>
	/// m_Unit must already have been set through SetCurUnit by a loaded page before this runs.
	/// </summary>
	private void OnClickNext()
	{
		m_TweenPos = TweenPosition.Begin(m_Unit.gameObject, 0.2f, new Vector3(-170, 0, 0));
		m_TweenPos.onFinished = ShowNextPage;
	}

	private void OnClickPre()
	{
		m_TweenPos = TweenPosition.Begin(m_Unit.gameObject, 0.2f, new Vector3(170, 0, 0));
		m_TweenPos.onFinished = ShowPrePage;
	}

	private void ShowNextPage(UITweener tween)
	{
		m_OverlappedGrid.DragNext();
		m_OverlappedGrid.Press(false);
	}

	private void ShowPrePage(UITweener tween)
	{
		m_OverlappedGrid.DragPrevious();
		m_OverlappedGrid.Press(false);
	}
}
