/*
 * Shows a full-body preview of one cloth-effect suit in one colour. Show creates a fresh player
 * and fills up to eight level buttons from the suit's effect table. The CreatePlayerPhysics
 * coroutine then loads the player's physics, dresses it in the colour's outfit and attaches the
 * first level's effects. Last, it hands the player to the camera and the scrutinize control.
 * Clicking a level button calls RefreshClothEffect, which restarts AttatcClothEffect with that
 * level's effects. Both coroutines are started by name so Hide can stop them before it destroys
 * the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;

public class ClothEffect_DetailPreview : MonoBehaviour
{
	[SerializeField]
	private Camera m_MainCamera;

	[SerializeField]
	private PlayerScrutinizeControl m_PlayerControl;

	[SerializeField]
	private Transform m_PlayerTL;

	[SerializeField]
	private Transform m_PlayerBR;

	/// <summary>
	/// Level buttons. Levels beyond the array's length get no button, and InitItem hides the slots
	/// that stay unused.
	/// </summary>
	[SerializeField]
	private ClothEffect_DetailItem[] m_ArrayItem = new ClothEffect_DetailItem[8];

	[SerializeField]
	private GameObject m_Loading;

	[SerializeField]
	private UISprite m_ColorSprite;

	private NewPlayer m_Player;

	private uint m_SuitId;

	private bool m_IsBoy;

	private ClothEffectSevenColorType m_ColorType;

	private ClothEffectSuitMgr m_SuitMgr;

	/// <summary>
	/// Level button that is highlighted now. CreatePlayerPhysics sets it to slot 0 once the first
	/// level's effects are loaded.
	/// </summary>
	private ClothEffect_DetailItem m_SelectItem;

	public void Show(uint suitId, ClothEffectSevenColorType colorType, bool isBoy)
	{
		gameObject.SetActive(true);
		m_SuitId = suitId;
		m_IsBoy = isBoy;
		m_ColorType = colorType;
		string clothColorSpriteName = ClothEffectData.GetClothColorSpriteName(colorType);
		m_ColorSprite.spriteName = clothColorSpriteName;
		m_ColorSprite.transform.localScale = GlobalFunc.SpriteScale(m_ColorSprite.atlas, clothColorSpriteName);
		// Every Show creates a new player, and Hide destroys it.
		m_Player = CreateNewPlayer();
		m_SuitMgr = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetSuitMgr(suitId);
		InitItem();
		// Started by name so that Hide can stop it with StopCoroutine(string).
		StartCoroutine("CreatePlayerPhysics");
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		StopCoroutine("CreatePlayerPhysics");
		StopCoroutine("AttatcClothEffect");
		if (null != m_Player)
		{
			m_Player.DestroyPlayerImmediate();
		}
	}

	public void RefreshClothEffect(ClothEffect_DetailItem item)
	{
		// Clicking the level that is already shown does nothing, so its effects are not loaded a
		// second time.
		if (null != m_SelectItem && m_SelectItem.Level == item.Level)
		{
			return;
		}
		if (null != m_SelectItem)
		{
			m_SelectItem.OnChooseItem(false);
		}
		m_SelectItem = item;
		item.OnChooseItem(true);
		List<ClothEffectInfo> curClothEffectInfo = GetCurClothEffectInfo(item.Level);
		if (curClothEffectInfo != null)
		{
			// Any effect load still running for an earlier level is stopped first. The list is
			// passed as the single object argument that the string overload of StartCoroutine
			// allows.
			StopCoroutine("AttatcClothEffect");
			StartCoroutine("AttatcClothEffect", curClothEffectInfo);
		}
	}

	private void InitItem()
	{
		int num = 0;
		if (m_SuitMgr != null)
		{
			// Buttons follow the dictionary's enumeration order, the same order GetFirstLevel
			// reads, so slot 0 holds the first level. Example: with 3 levels, slots 0-2 are shown
			// and 3-7 are hidden. With 10 levels, slots 0-7 are shown, num ends at 10 and the hide
			// loop below never runs.
			foreach (ushort key in m_SuitMgr.DicClothEffectInfo.Keys)
			{
				if (num < m_ArrayItem.Length)
				{
					m_ArrayItem[num].gameObject.SetActive(true);
					m_ArrayItem[num].InitItem(key, this);
				}
				num++;
			}
		}
		for (; num < m_ArrayItem.Length; num++)
		{
			m_ArrayItem[num].gameObject.SetActive(false);
		}
	}

	private ushort GetFirstLevel()
	{
		// Returns 0 when there is no suit manager or the suit has no levels.
		ushort result = 0;
		if (m_SuitMgr != null)
		{
			foreach (ushort key in m_SuitMgr.DicClothEffectInfo.Keys)
			{
				result = key;
				break;
			}
		}
		return result;
	}

	private NewPlayer CreateNewPlayer()
	{
		NewPlayer result = NewPlayer.CreateLogic(new BriefAttr
		{
			m_strRoleName = string.Empty,
			m_bIsBoy = m_IsBoy
		}, true, null, null);
		return result;
	}

	private IEnumerator CreatePlayerPhysics()
	{
		m_Loading.SetActive(true);
		// Nested iterators are driven by hand, yielding one frame per step, so each load finishes
		// before the next one begins.
		IEnumerator itor = m_Player.CreatePhysics(false, PhysicsType.Player);
		while (itor.MoveNext())
		{
			yield return null;
		}
		Dictionary<ItemCloth_Type, uint> dic = GetCloth();
		foreach (ItemCloth_Type clothType in dic.Keys)
		{
			CItemInfo itemInfo = StaticData.ItemDataMgr.GetByID(dic[clothType]);
			if (itemInfo != null)
			{
				// The part resource is the item's icon name plus ".clh". Items missing from the
				// item data are skipped.
				string partResName = itemInfo.m_strIcon + ".clh";
				itor = m_Player.LoadBodyPartAsync(dic[clothType], clothType, partResName, null, false);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
		ushort firstLevel = GetFirstLevel();
		List<ClothEffectInfo> listClothEffectInfo = GetCurClothEffectInfo(firstLevel);
		// Slot 0 is highlighted directly instead of through RefreshClothEffect, which would start
		// a second effect load.
		m_ArrayItem[0].OnChooseItem(true);
		m_SelectItem = m_ArrayItem[0];
		itor = AttatcClothEffect(listClothEffectInfo);
		while (itor.MoveNext())
		{
			yield return null;
		}
		// The camera and the control get the player only after every part and effect has loaded,
		// and the loading indicator hides last.
		m_Player.CreateUIRoleCamera(m_PlayerTL.position, m_PlayerBR.position, m_MainCamera);
		m_PlayerControl.TargetPlayer = m_Player;
		m_Loading.SetActive(false);
	}

	private List<ClothEffectInfo> GetCurClothEffectInfo(ushort level)
	{
		if (m_SuitMgr != null && m_SuitMgr.DicClothEffectInfo.ContainsKey(level))
		{
			return m_SuitMgr.DicClothEffectInfo[level];
		}
		return null;
	}

	private IEnumerator AttatcClothEffect(object o)
	{
		// Takes object because RefreshClothEffect passes the list through StartCoroutine(string,
		// object). A null list or a missing player yields nothing.
		List<ClothEffectInfo> listClothEffect = o as List<ClothEffectInfo>;
		IEnumerator itor = null;
		if (m_Player != null && listClothEffect != null)
		{
			for (int i = 0; i < listClothEffect.Count; i++)
			{
				itor = m_Player.LoadClothEffect(listClothEffect[i].m_EffectID, (ItemCloth_Type)listClothEffect[i].m_ItemClothType, (uint)m_ColorType);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
	}

	private Dictionary<ItemCloth_Type, uint> GetCloth()
	{
		Dictionary<ItemCloth_Type, uint> dictionary = new Dictionary<ItemCloth_Type, uint>();
		// Maps each cloth slot to the item id for this colour and gender. The keys are distinct
		// constants, so Add never collides. A suit-type suit fills the suit slot; any other fills
		// body and leg. Returns an empty map when the colour has no outfit.
		List<ItemCloth_Type> suitClothTypeList = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetSuitClothTypeList(m_SuitId);
		ClothEffectColorCloth colorCloth = GetColorCloth();
		if (colorCloth != null)
		{
			dictionary.Add(ItemCloth_Type.ItemCloth_Type_Hair, colorCloth.m_ItemHair);
			dictionary.Add(ItemCloth_Type.ItemCloth_Type_Face, colorCloth.m_ItemFace);
			dictionary.Add(ItemCloth_Type.ItemCloth_Type_Feet, colorCloth.m_ItemShoes);
			dictionary.Add(ItemCloth_Type.ItemCloth_Type_Skin, colorCloth.m_ItemSkin);
			if (suitClothTypeList.Contains(ItemCloth_Type.ItemCloth_Type_Suit))
			{
				dictionary.Add(ItemCloth_Type.ItemCloth_Type_Suit, colorCloth.m_ItemSuit);
			}
			else
			{
				dictionary.Add(ItemCloth_Type.ItemCloth_Type_Body, colorCloth.m_ItemBody);
				dictionary.Add(ItemCloth_Type.ItemCloth_Type_Leg, colorCloth.m_ItemLeg);
			}
		}
		return dictionary;
	}

	private ClothEffectColorCloth GetColorCloth()
	{
		// Returns null when the colour has no entry, so GetCloth builds an empty map.
		ClothEffectColorInfo clothEffectColorInfo = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectColorInfo((uint)m_ColorType);
		if (clothEffectColorInfo != null)
		{
			if (m_IsBoy)
			{
				return clothEffectColorInfo.m_BoyCloth;
			}
			return clothEffectColorInfo.m_GirlCloth;
		}
		return null;
	}

	private void OnClickClose()
	{
		Hide();
	}
}
