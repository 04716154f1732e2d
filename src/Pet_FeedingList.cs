using UnityEngine;

/// <summary>
/// The paged grid of pet foods, with its loading cover, in the pattern of LobbyUI_DRoomList.
/// </summary>
public class Pet_FeedingList : MonoBehaviour
{
	[SerializeField]
	private UIOverlappedGrid m_FeedGrid;
	[SerializeField]
	private UISprite m_LoadingAni;
	[SerializeField]
	private BoxCollider m_LoadingBlock;

	public bool Loading
	{
		set
		{
			m_LoadingAni.gameObject.SetActive(value);
			m_LoadingBlock.gameObject.SetActive(value);
		}
	}

	public void ReinitList(int nPage)
	{
		m_FeedGrid.InitGrid(nPage);
	}

	public void RefreshCurrent()
	{
		m_FeedGrid.RefreshCell();
	}
}
