using UnityEngine;

/// <summary>
/// The auction's paged list (an overlapped grid of MallSpecialUI_AuctionUnit pages), with the
/// loading cover; while the auction is on it refreshes itself every 30 seconds, as the group
/// buying list does.
/// </summary>
public class MallSpecialUI_AuctionList : MonoBehaviour
{
	[SerializeField]
	private UIOverlappedGrid m_AuctionGrid;
	[SerializeField]
	private UISprite m_LoadingAni;
	[SerializeField]
	private BoxCollider m_LoadingBlock;

	private bool m_HasInit = false;
	private float m_RefreshTime = 30f;

	public bool HasInit
	{
		get { return m_HasInit; }
		set { m_HasInit = value; }
	}

	public bool Loading
	{
		set
		{
			if (!value && MallSpecialData.m_AuctionState == (byte)GroupBuyingState.OnSale)
			{
				m_RefreshTime = 30f;
			}
			else
			{
				m_RefreshTime = 0f;
			}
			if (m_LoadingAni != null)
			{
				m_LoadingAni.gameObject.SetActive(value);
			}
			if (m_LoadingBlock != null)
			{
				m_LoadingBlock.gameObject.SetActive(value);
			}
		}
	}

	private void Update()
	{
		if (m_RefreshTime > 0f)
		{
			m_RefreshTime -= Time.deltaTime;
			if (m_RefreshTime <= 0f)
			{
				RefreshCurrent();
			}
		}
	}

	public void ReinitList(int nPage)
	{
		if (!m_HasInit)
		{
			m_HasInit = true;
			m_AuctionGrid.InitGrid(nPage);
		}
		else
		{
			m_AuctionGrid.ReInitGrid();
		}
	}

	public void RefreshCurrent()
	{
		m_AuctionGrid.RefreshCell();
	}
}
