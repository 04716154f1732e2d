using System.Collections;
using PrideLor.Client.Network.Item;
using UnityEngine;

/// <summary>
/// One egg of the hatch window: the egg item's icon and count, and a mark when it is chosen.
/// </summary>
public class PetEggGlobItem : MonoBehaviour
{
	[SerializeField]
	private GlobUI_GoodsItem m_GoodsItem;
	[SerializeField]
	private GameObject m_GoSelected;

	private CItemBase m_ItemBase;

	public CItemBase CurItemBase
	{
		get { return m_ItemBase; }
	}

	public IEnumerator InitEgg(CItemBase item)
	{
		m_ItemBase = item;
		IEnumerator itor = m_GoodsItem.InitGlobItem(item.ItemInfo != null ? item.ItemInfo.m_nType : 0u, item.m_nCount, item.m_nValidTime);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	public void SetSelected(bool selected)
	{
		m_GoSelected.SetActive(selected);
	}
}
