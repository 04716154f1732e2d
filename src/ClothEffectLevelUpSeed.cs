/*
 * Builds the pick lists for cloth effect level-up from the player's items: clothes from the worn
 * and the bag cloth columns, then seals from the bag's expandable column. GetClothEffectList puts
 * the clothes before the seals, and GetClothListByType narrows the clothes by their position. A
 * null player item set gives empty lists, never null.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Item;

/// <summary>
/// What the cloth effect level-up panel lets the player pick (ClothEffect_PickCtrl): the clothes,
/// worn or in the bag, whose effect has a next level, and the seals (bag items carrying a cloth
/// effect).
/// </summary>
public class ClothEffectLevelUpSeed : IClothEffectSeed
{
	private PlayerItem m_RoleItem = null;

	public ClothEffectLevelUpSeed(PlayerItem roleItem)
	{
		m_RoleItem = roleItem;
	}

	public List<CItemBase> GetClothEffectList()
	{
		List<CItemBase> list = GetClothList();
		list.AddRange(GetSealList());
		return list;
	}

	public List<CItemBase> GetClothList()
	{
		List<CItemBase> list = new List<CItemBase>();
		if (m_RoleItem == null)
		{
			return list;
		}
		AddLevelUpCloths(list, m_RoleItem.GetItemList(Item_Column.ItemPlayerColumn_ClothCapsule));
		AddLevelUpCloths(list, m_RoleItem.GetItemList(Item_Column.ItemBagColumn_ClothCapsule));
		return list;
	}

	public List<CItemBase> GetClothListByType(ItemCloth_Type type)
	{
		List<CItemBase> list = new List<CItemBase>();
		foreach (CItemBase item in GetClothList())
		{
			CEquipItem equip = item as CEquipItem;
			if (equip != null && equip.GetClothPos() == (byte)type)
			{
				list.Add(item);
			}
		}
		return list;
	}

	public List<CItemBase> GetSealList()
	{
		List<CItemBase> list = new List<CItemBase>();
		if (m_RoleItem == null)
		{
			return list;
		}
		List<CItemBase> items = m_RoleItem.GetItemList(Item_Column.ItemBagColumn_Expandable);
		if (items == null)
		{
			return list;
		}
		foreach (CItemBase item in items)
		{
			// An expandable item counts as a seal only when its item info names a non-zero cloth
			// effect.
			if (item != null && item.ItemInfo != null && item.IsExpandable() && item.ItemInfo.m_nClothEffect != 0)
			{
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// A cloth qualifies only with a non-zero effect id that has level-up info, meaning that effect
	/// has a next level. The Contains check keeps an item found in both columns from being listed
	/// twice.
	/// </summary>
	private static void AddLevelUpCloths(List<CItemBase> list, List<CItemBase> items)
	{
		if (items == null)
		{
			return;
		}
		foreach (CItemBase item in items)
		{
			CEquipItem equip = item as CEquipItem;
			if (equip == null || equip.m_EffectId == 0 || list.Contains(item))
			{
				continue;
			}
			if (PrideLor.Client.Data.StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetLevelUpInfo(equip.m_EffectId) != null)
			{
				list.Add(item);
			}
		}
	}
}
