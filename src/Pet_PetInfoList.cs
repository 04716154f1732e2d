using UnityEngine;

/// <summary>
/// The paged grid of the pet list, with its loading cover, in the pattern of LobbyUI_DRoomList.
/// </summary>
public class Pet_PetInfoList : MonoBehaviour
{
	[SerializeField]
	private UIOverlappedGrid m_PetGrid;
	[SerializeField]
	private UISprite m_LoadingAni;
	[SerializeField]
	private BoxCollider m_LoadingBlock;

	private bool m_bHasInit = false;

	public bool HasInit
	{
		get { return m_bHasInit; }
		set { m_bHasInit = value; }
	}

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
		m_bHasInit = true;
		m_PetGrid.InitGrid(nPage);
	}

	public void RefreshCurrent()
	{
		m_PetGrid.RefreshCell();
	}
}
