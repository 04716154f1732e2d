using System.Collections;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Loader;
using UnityEngine;

/// <summary>
/// One badge slot beside the mall's model: the badge (or wedding ring) tried on, shown by its
/// icon. A tap on it takes the badge off (UIMallControl.OnClick_Badge).
/// </summary>
public class MallBadgeGrid : MonoBehaviour
{
	[SerializeField]
	private UISprite m_Icon;

	private CItemInfo m_BadgeItem = null;
	private int m_nBadgePos = 0;

	public CItemInfo BadgeItem
	{
		get { return m_BadgeItem; }
	}

	public int BadgePos
	{
		get { return m_nBadgePos; }
		set { m_nBadgePos = value; }
	}

	/// <summary>
	/// Empties the slot.
	/// </summary>
	public void InitBadgeGrid()
	{
		m_BadgeItem = null;
		m_Icon.gameObject.SetActive(false);
	}

	public IEnumerator SetBadgeItem(CItemInfo itemInfo)
	{
		IEnumerator itor = ShowItem(itemInfo);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	public IEnumerator SetWeddingRingItem(CItemInfo itemInfo)
	{
		IEnumerator itor = ShowItem(itemInfo);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	private IEnumerator ShowItem(CItemInfo itemInfo)
	{
		m_BadgeItem = itemInfo;
		UIAtlas atlas = UIAtlasLoader.GetUIAtlas(itemInfo.m_strAtlas);
		if (atlas == null)
		{
			IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(itemInfo.m_strAtlas);
			while (itor.MoveNext())
			{
				yield return null;
			}
			atlas = UIAtlasLoader.GetUIAtlas(itemInfo.m_strAtlas);
		}
		if (atlas != null)
		{
			m_Icon.atlas = atlas;
		}
		m_Icon.spriteName = itemInfo.m_strIcon;
		m_Icon.gameObject.SetActive(true);
	}
}
