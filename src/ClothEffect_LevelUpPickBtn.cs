/*
 * Shows one picked item in a cloth-effect level-up slot: its icon, its name, and an effect badge
 * with level and color sprites. InitIcon is a coroutine that loads the item's atlas and sets the
 * icon, or falls back to a default sprite. It then releases the atlas held for the previous item,
 * records the new item, and refreshes the name and badge. DestroyItem resets the icon and releases
 * the held atlas, so each shown item's atlas is given back by the next InitIcon or by DestroyItem.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Loader;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Common;

[System.Serializable]
internal class ClothEffect_LevelUpPickBtn
{
	[SerializeField]
	private UISprite m_SpriteIcon = null;

	[SerializeField]
	private UIAtlas m_IconDefaultAtlas = null;

	[SerializeField]
	private UILabel m_LabelName = null;

	[SerializeField]
	private GameObject m_Tips = null;

	[SerializeField]
	private GameObject m_EffectGo = null;

	[SerializeField]
	private UISprite m_SpriteLevel = null;

	[SerializeField]
	private UISprite m_SpriteEffectType = null;

	private CItemBase m_ItemBase = null;

	public IEnumerator InitIcon(CItemBase itemBase)
	{
		if (null != m_SpriteIcon && itemBase != null)
		{
			// Steps the loader's enumerator by hand, yielding one frame per step, so this
			// coroutine resumes only after the atlas load finishes.
			var itor = UIAtlasLoader.LoadUIAtlasAsync(itemBase.ItemInfo.m_strAtlas);

			while (itor.MoveNext())
			{
				yield return null;
			}

			UIAtlas goodAtlas = UIAtlasLoader.GetUIAtlas(itemBase.ItemInfo.m_strAtlas);
			if (goodAtlas != null)
			{
				m_SpriteIcon.atlas = goodAtlas;
				m_SpriteIcon.spriteName = itemBase.ItemInfo.m_strIcon;

				Vector3 spriteScale = GlobalFunc.SpriteScale(m_SpriteIcon.atlas, m_SpriteIcon.spriteName);
				m_SpriteIcon.transform.localScale = spriteScale;
			}
			else
			{
				SetToDefaultItem();
				Debug.Log("Atlas: " + itemBase.ItemInfo.m_strAtlas + " not exist");
			}
		}
		else
		{
			SetToDefaultItem();
		}

		// The previous item's atlas is released after the new load, not before it. Passing null
		// still releases the old atlas and leaves m_ItemBase null.
		if (m_ItemBase != null)
		{
			UIAtlasLoader.ReleaseUIAtlas(m_ItemBase.ItemInfo.m_strAtlas);
		}

		m_ItemBase = itemBase;

		Init(m_ItemBase);

		InitEffectLevel(m_ItemBase);
	}

	public void DestroyItem()
	{
		if (m_ItemBase != null)
		{
			SetToDefaultItem();

			UIAtlasLoader.ReleaseUIAtlas(m_ItemBase.ItemInfo.m_strAtlas);
		}

		m_ItemBase = null;
	}

	/// <summary>
	/// Points the icon at the default atlas with a fixed sprite name and rescales it to that
	/// sprite's size. Used when no item is given or when the item's atlas can't be found.
	/// </summary>
	private void SetToDefaultItem()
	{
		if (m_SpriteIcon != null)
		{
			m_SpriteIcon.atlas = m_IconDefaultAtlas;
			m_SpriteIcon.spriteName = "wenhao";

			m_SpriteIcon.transform.localScale = GlobalFunc.SpriteScale(m_IconDefaultAtlas, m_SpriteIcon.spriteName);
		}
	}

	/// <summary>
	/// A null item shows the tips object, hides the icon and clears the name.
	/// </summary>
	private void Init(CItemBase itemBase)
	{
		if (m_Tips != null)
		{
			m_Tips.SetActive(itemBase == null);
		}

		if (m_SpriteIcon != null)
		{
			m_SpriteIcon.gameObject.SetActive(itemBase != null);
		}

		if (m_LabelName != null)
		{
			string labelChangeImg = string.Empty;

			if (itemBase != null)
			{
				labelChangeImg = itemBase.ItemInfo.m_strName;
			}

			m_LabelName.text = labelChangeImg;
		}
	}

	/// <summary>
	/// The badge shows for seal-expandable items whose effect info exists. It also shows for cloth
	/// equip items that have effect info or a nonzero cloth color. For example, a cloth with no
	/// effect info but color 3 shows the badge with the level sprite hidden and only the color
	/// sprite set.
	/// </summary>
	private void InitEffectLevel(CItemBase itemBase)
	{
		if (m_EffectGo != null && m_SpriteLevel != null)
		{
			ushort level = 0;
			string strTypeImg = string.Empty;
			
			bool show = false;
			
			ClothEffectInfo info = null;
			
			if (itemBase != null)
			{
				if (itemBase.ItemInfo.IsEffectSealExpandable())
				{
					info = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByItemId(itemBase.ItemInfo.m_nType);

					if (info != null)
					{
						level = info.m_Level;
						show = true;
					}
				}
				else if (itemBase.ItemInfo.IsCloth())
				{
					// Cloth items that aren't CEquipItem instances get no badge.
					CEquipItem curEquipItem = itemBase as CEquipItem;
					
					if (curEquipItem != null)
					{
						info = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(curEquipItem.m_EffectId);

						if (info != null)
						{
							level = info.m_Level;
							show = true;
						}

						if (itemBase.ItemInfo.m_ClothColor > 0)
						{
							show = true;
						}

						// Seal items keep strTypeImg empty, so the type sprite receives an empty
						// name.
						strTypeImg = ClothEffectData.GetClothColorSpriteName((ClothEffectSevenColorType)itemBase.ItemInfo.m_ClothColor);
					}
				}
			}
			
			m_EffectGo.SetActive(show);
			
			if (show)
			{
				m_SpriteLevel.gameObject.SetActive(level != 0);
				
				if (level != 0)
				{
					// The level sprite name is built from the level, so level 2 gives "fys_2".
					string spriteName = "fys_" + level;
					m_SpriteLevel.spriteName = spriteName;
					m_SpriteLevel.transform.localScale = GlobalFunc.SpriteScale(m_SpriteLevel.atlas, spriteName);
				}
				
				if (m_SpriteEffectType != null)
				{
					m_SpriteEffectType.spriteName = strTypeImg;
					m_SpriteEffectType.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectType.atlas, strTypeImg);
				}
			}
		}
	}
}
