using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network.Item;

/// <summary>
/// Trying mall clothes and badges on a player model: which item each body part and badge slot
/// wears for now, what of it the player does not own, and putting the model back as it was.
/// </summary>
public class MallFitting
{
	private NewPlayer m_Player;
	private Dictionary<ItemCloth_Type, uint> m_CurrentFittingCloths = new Dictionary<ItemCloth_Type, uint>();
	private Dictionary<int, uint> m_FittingBadges = new Dictionary<int, uint>();
	private uint m_nHotCommendIndex = 0;

	/// <summary>
	/// Body part to the item type tried on it.
	/// </summary>
	public Dictionary<ItemCloth_Type, uint> CurrentFittingCloths
	{
		get { return m_CurrentFittingCloths; }
	}

	public bool IsValid()
	{
		return m_Player != null;
	}

	public void BeginFitting(NewPlayer player)
	{
		m_Player = player;
		m_CurrentFittingCloths.Clear();
		m_FittingBadges.Clear();
	}

	public void EndFitting(NewPlayer player)
	{
		if (m_Player == player)
		{
			m_Player = null;
		}
		m_CurrentFittingCloths.Clear();
		m_FittingBadges.Clear();
	}

	/// <summary>
	/// Takes everything tried on off the model and dresses it in its own clothes again.
	/// </summary>
	public IEnumerator Revert(NewPlayer player, bool bShowLoading = true)
	{
		m_CurrentFittingCloths.Clear();
		m_FittingBadges.Clear();
		if (player == null)
		{
			yield break;
		}
		IEnumerator itor = player.RevertBodyAsync(bShowLoading);
		while (itor.MoveNext())
		{
			yield return null;
		}
		itor = player.RevertClothEffectAsync();
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	public IEnumerator RevertCurrentPlayer(bool bShowLoading = true)
	{
		return Revert(m_Player, bShowLoading);
	}

	public bool IsCurrentFittingCloth(ItemCloth_Type part, uint itemType)
	{
		uint curType;
		return m_CurrentFittingCloths.TryGetValue(part, out curType) && curType == itemType;
	}

	public bool IsCurrentFittingEquip(CItemInfo itemInfo)
	{
		if (itemInfo.IsBadge())
		{
			return m_FittingBadges.ContainsValue(itemInfo.m_nType);
		}
		return IsCurrentFittingCloth((ItemCloth_Type)itemInfo.GetClothPos(), itemInfo.m_nType);
	}

	/// <summary>
	/// True when the fitted player already wears that item on that part.
	/// </summary>
	public bool CurrentPlayerHasCurrentEquip(ItemCloth_Type part, uint itemType)
	{
		if (m_Player == null)
		{
			return false;
		}
		CEquipItem equip = m_Player.RoleItem.GetCurrentEquip(part);
		return equip != null && equip.ItemInfo != null && equip.ItemInfo.m_nType == itemType;
	}

	/// <summary>
	/// Puts the cloth on its part. A suit replaces the top and the trousers, and a top or
	/// trousers replace a suit.
	/// </summary>
	public IEnumerator TryOnCloth(CItemInfo itemInfo)
	{
		if (m_Player == null)
		{
			yield break;
		}
		ItemCloth_Type part = (ItemCloth_Type)itemInfo.GetClothPos();
		if (part == ItemCloth_Type.ItemCloth_Type_Suit)
		{
			m_CurrentFittingCloths.Remove(ItemCloth_Type.ItemCloth_Type_Body);
			m_CurrentFittingCloths.Remove(ItemCloth_Type.ItemCloth_Type_Leg);
		}
		else if (part == ItemCloth_Type.ItemCloth_Type_Body || part == ItemCloth_Type.ItemCloth_Type_Leg)
		{
			m_CurrentFittingCloths.Remove(ItemCloth_Type.ItemCloth_Type_Suit);
		}
		m_CurrentFittingCloths[part] = itemInfo.m_nType;

		IEnumerator itor = m_Player.LoadBodyPartAsync(itemInfo.m_nType, part, itemInfo.m_strIcon + ".clh", itemInfo.ExcludeItems, false);
		while (itor.MoveNext())
		{
			yield return null;
		}
		itor = m_Player.LoadClothEffect(itemInfo.m_nClothEffect, part, itemInfo.m_ClothColor);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	public IEnumerator TryOffCloth(CItemInfo itemInfo)
	{
		if (m_Player == null)
		{
			yield break;
		}
		ItemCloth_Type part = (ItemCloth_Type)itemInfo.GetClothPos();
		if (!IsCurrentFittingCloth(part, itemInfo.m_nType))
		{
			yield break;
		}
		m_CurrentFittingCloths.Remove(part);
		IEnumerator itor = m_Player.UnloadBodyPartAsync(part, true, false);
		while (itor.MoveNext())
		{
			yield return null;
		}
		itor = m_Player.UnloadClothEffect(part);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	/// <summary>
	/// The badge slot a new badge goes to: the mall shows one badge, in slot 0.
	/// </summary>
	public int GetIdleBadgePos()
	{
		return 0;
	}

	public IEnumerator TryOnBadge(uint itemType)
	{
		m_FittingBadges[GetIdleBadgePos()] = itemType;
		yield break;
	}

	public IEnumerator TryOffBadge(int badgePos)
	{
		m_FittingBadges.Remove(badgePos);
		yield break;
	}

	/// <summary>
	/// Every item tried on now: clothes by part, then badges.
	/// </summary>
	public List<uint> GetCurFittingList()
	{
		List<uint> list = new List<uint>(m_CurrentFittingCloths.Values);
		list.AddRange(m_FittingBadges.Values);
		return list;
	}

	/// <summary>
	/// The items tried on that the player does not own yet.
	/// </summary>
	public List<uint> GetNeedBuyList()
	{
		List<uint> list = new List<uint>();
		if (NewPlayer.MainPlayer == null)
		{
			return list;
		}
		List<uint> fitting = GetCurFittingList();
		for (int i = 0; i < fitting.Count; i++)
		{
			if (fitting[i] != 0 && NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(fitting[i]) == 0 && !list.Contains(fitting[i]))
			{
				list.Add(fitting[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// The next recommended outfit for the fitted player's sex, in turn.
	/// </summary>
	public CHotCommend GetHotCommendData()
	{
		if (m_Player == null)
		{
			return null;
		}
		Sex_Type sex = m_Player.RoleAttr.IsBoy ? Sex_Type.Male : Sex_Type.Female;
		return CMallCommendData.GetNextHotCommend(sex, ref m_nHotCommendIndex);
	}
}
