/*
 * Holds the replace panel's two picks as item types, where 0 means none, and turns them back into
 * the player's items on each refresh and on Replace. One ClothEffect_PickCtrl serves both picks:
 * the flag set by the pick button last clicked tells OnChooseItem which type the chosen item
 * fills. Replace sends the cloth's and the seal's column and slot to the server. The fail and
 * result replies registered in Start each show a tip, and a success also clears the seal pick.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Player;

/// <summary>
/// The cloth effect window's replace panel: the player picks a cloth and a seal (a bag item
/// carrying a cloth effect) in ClothEffect_PickCtrl, and Replace puts the seal's effect on the
/// cloth. Back returns to the window's main panel.
/// </summary>
public class ClothEffect_ReplaceCtrl : NetMonoBehaviour, IClothEffectPickItemListener
{
	[SerializeField]
	private UIClothEffect_Ctrl m_ClothEffectCtrl = null;
	[SerializeField]
	private ClothEffect_PickCtrl m_PickCtrl = null;
	[SerializeField]
	private UILabel m_ClothName = null;
	[SerializeField]
	private UILabel m_SealName = null;
	[SerializeField]
	private UIImageButton m_ReplaceBtn = null;

	/// <summary>
	/// Item types of the picked cloth and seal; 0 means nothing is picked, which GetItem turns into
	/// null.
	/// </summary>
	private uint m_ClothType = 0;
	private uint m_SealType = 0;
	/// <summary>
	/// Set by the pick button last clicked and read when the pick panel calls back, which is why
	/// both pick handlers set it before calling Show.
	/// </summary>
	private bool m_bPickingSeal = false;

	void Start()
	{
		NetObserver.AddNetMsgProcessor(1433, OnReplaceFail);
		NetObserver.AddNetMsgProcessor(1434, OnReplaceResult);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		// Every Show starts with nothing picked, so picks from an earlier visit do not carry over.
		m_ClothType = 0;
		m_SealType = 0;
		Refresh();
	}

	public void Hide()
	{
		if (m_PickCtrl != null)
		{
			m_PickCtrl.Hide();
		}
		gameObject.SetActive(false);
	}

	public void OnChooseItem(uint itemType)
	{
		if (m_bPickingSeal)
		{
			m_SealType = itemType;
		}
		else
		{
			m_ClothType = itemType;
		}
		Refresh();
	}

	private void Refresh()
	{
		CItemBase cloth = GetItem(m_ClothType);
		CItemBase seal = GetItem(m_SealType);
		if (m_ClothName != null)
		{
			m_ClothName.text = cloth != null && cloth.ItemInfo != null ? cloth.ItemInfo.m_strName : string.Empty;
		}
		if (m_SealName != null)
		{
			m_SealName.text = seal != null && seal.ItemInfo != null ? seal.ItemInfo.m_strName : string.Empty;
		}
		if (m_ReplaceBtn != null)
		{
			// Replace is usable only when both types resolve to items through GetItem.
			m_ReplaceBtn.isEnabled = cloth != null && seal != null;
		}
	}

	private static CItemBase GetItem(uint itemType)
	{
		if (itemType == 0 || NewPlayer.MainPlayer == null || NewPlayer.MainPlayer.RoleItem == null)
		{
			return null;
		}
		return NewPlayer.MainPlayer.RoleItem.GetItemByType(itemType);
	}

	#region Buttons

	void OnClickPickCloth()
	{
		if (m_PickCtrl != null)
		{
			m_bPickingSeal = false;
			// Clothes are picked with the hair filter and seals with the seal filter. Both use
			// ReplaceSeed, which offers every cloth, not only clothes whose effect has a next
			// level.
			m_PickCtrl.Show(true, m_ClothType, ClothEffectFilter.Hair, new ReplaceSeed(NewPlayer.MainPlayer.RoleItem), this);
		}
	}

	void OnClickPickSeal()
	{
		if (m_PickCtrl != null)
		{
			m_bPickingSeal = true;
			m_PickCtrl.Show(false, m_SealType, ClothEffectFilter.Seal, new ReplaceSeed(NewPlayer.MainPlayer.RoleItem), this);
		}
	}

	void OnClickReplace()
	{
		CItemBase cloth = GetItem(m_ClothType);
		CItemBase seal = GetItem(m_SealType);
		// Both items are looked up again here instead of reusing the shown names, so a pick that
		// no longer resolves sends nothing.
		if (cloth == null || seal == null)
		{
			return;
		}
		GameMsg_C2S_ReplaceClothEffect msg = new GameMsg_C2S_ReplaceClothEffect();
		msg.m_nEquipColumn = cloth.m_nColumn;
		msg.m_nEquipSlot = cloth.m_nIndex;
		msg.m_nSealColumn = seal.m_nColumn;
		msg.m_nSealSlot = seal.m_nIndex;
		MainLogic.SendMsg(msg);
	}

	void OnClickBack()
	{
		Hide();
		if (m_ClothEffectCtrl != null)
		{
			m_ClothEffectCtrl.BackToMainUI();
		}
	}

	#endregion

	void OnReplaceFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("ClothEffect_ReplaceFail"));
	}

	void OnReplaceResult(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("ClothEffect_ReplaceSuc"));
		// Clearing the seal pick disables Replace until another seal is chosen; the names and
		// button refresh only while the panel is shown.
		m_SealType = 0;
		if (gameObject.activeSelf)
		{
			Refresh();
		}
	}

	/// <summary>
	/// Any cloth, worn or in the bag; the seals as the level-up panel has them.
	/// </summary>
	private class ReplaceSeed : IClothEffectSeed
	{
		private PlayerItem m_RoleItem;

		public ReplaceSeed(PlayerItem roleItem)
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
			if (m_RoleItem != null)
			{
				AddCloths(list, m_RoleItem.GetItemList(Item_Column.ItemPlayerColumn_ClothCapsule));
				AddCloths(list, m_RoleItem.GetItemList(Item_Column.ItemBagColumn_ClothCapsule));
			}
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
			return new ClothEffectLevelUpSeed(m_RoleItem).GetSealList();
		}

		/// <summary>
		/// Unlike the level-up seed, any equip item counts here, with or without an effect;
		/// Contains keeps an item found in both columns from repeating.
		/// </summary>
		private static void AddCloths(List<CItemBase> list, List<CItemBase> items)
		{
			if (items == null)
			{
				return;
			}
			foreach (CItemBase item in items)
			{
				if (item is CEquipItem && !list.Contains(item))
				{
					list.Add(item);
				}
			}
		}
	}
}
