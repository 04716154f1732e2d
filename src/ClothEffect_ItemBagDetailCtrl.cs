/*
 * Shows the detail panel for a cloth-effect item from the bag. Show fills in the description and
 * starts LoadIcon. LoadIcon names the effect after its related seal item and loads the atlases for
 * both the item icon and the seal icon. Hide puts both sprites back on the default atlas and
 * releases whichever atlases LoadIcon recorded.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Loader;
using PrideLor.Client.Data;

public class ClothEffect_ItemBagDetailCtrl : MonoBehaviour
{
	[SerializeField]
	private UILabel m_LabelDesc;

	[SerializeField]
	private UILabel m_LabelEffectName;

	[SerializeField]
	private UISprite m_SpriteIcon;

	[SerializeField]
	private UISprite m_SpriteSealIcon;

	[SerializeField]
	private UIAtlas m_DefaultAtals;

	[SerializeField]
	private UIDraggablePanel m_DragPanel;

	/// <summary>
	/// Atlas names recorded by LoadIcon so that Hide can release them. Null while nothing has been
	/// loaded.
	/// </summary>
	private string m_ItemAtlas;

	private string m_SealAtals;

	private string m_DefaultSpriteName = "wenhao";

	public void Show(CEquipItem equipItem)
	{
		gameObject.SetActive(true);
		m_LabelDesc.text = equipItem.m_ItemInfo.m_strIntro;
		m_DragPanel.ResetPosition();
		StartCoroutine("LoadIcon", equipItem);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		// Sprites move to the default atlas before the loaded atlases are released. The names are
		// then cleared, so a second Hide releases nothing.
		m_SpriteIcon.atlas = m_DefaultAtals;
		m_SpriteSealIcon.atlas = m_DefaultAtals;
		m_SpriteIcon.spriteName = m_DefaultSpriteName;
		m_SpriteSealIcon.spriteName = m_DefaultSpriteName;
		if (m_ItemAtlas != null)
		{
			UIAtlasLoader.ReleaseUIAtlas(m_ItemAtlas);
		}
		if (m_SealAtals != null)
		{
			UIAtlasLoader.ReleaseUIAtlas(m_SealAtals);
		}
		m_ItemAtlas = null;
		m_SealAtals = null;
	}

	private IEnumerator LoadIcon(CEquipItem equipItem)
	{
		ClothEffectInfo clothEffectInfo = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(equipItem.m_EffectId);
		// Stays null when the effect id has no entry or its related item is unknown. In that case
		// the seal icon is not loaded and the name label keeps its earlier text.
		CItemInfo sealItemInfo = null;
		if (clothEffectInfo != null)
		{
			sealItemInfo = StaticData.ItemDataMgr.GetByID(clothEffectInfo.m_RelatedItemId);
			if (sealItemInfo != null)
			{
				m_LabelEffectName.text = sealItemInfo.m_strName;
			}
		}
		IEnumerator itor = null;
		UIAtlas atlas = null;
		if (equipItem.ItemInfo != null)
		{
			itor = UIAtlasLoader.LoadUIAtlasAsync(equipItem.ItemInfo.m_strAtlas);
			// The name is recorded before the wait. If Hide deactivates the object mid-load, Unity
			// stops the coroutine, but the atlas is still released.
			m_ItemAtlas = equipItem.ItemInfo.m_strAtlas;
			while (itor.MoveNext())
			{
				yield return null;
			}
			atlas = UIAtlasLoader.GetUIAtlas(equipItem.ItemInfo.m_strAtlas);
			// If the atlas lookup fails, the sprite stays on its current atlas.
			if (atlas != null)
			{
				m_SpriteIcon.atlas = atlas;
				m_SpriteIcon.spriteName = equipItem.ItemInfo.m_strIcon;
				m_SpriteIcon.transform.localScale = GlobalFunc.SpriteScale(atlas, equipItem.ItemInfo.m_strIcon);
			}
		}
		if (sealItemInfo != null)
		{
			itor = UIAtlasLoader.LoadUIAtlasAsync(sealItemInfo.m_strAtlas);
			m_SealAtals = sealItemInfo.m_strAtlas;
			while (itor.MoveNext())
			{
				yield return null;
			}
			atlas = UIAtlasLoader.GetUIAtlas(sealItemInfo.m_strAtlas);
			if (atlas != null)
			{
				m_SpriteSealIcon.atlas = atlas;
				m_SpriteSealIcon.spriteName = sealItemInfo.m_strIcon;
				m_SpriteSealIcon.transform.localScale = GlobalFunc.SpriteScale(atlas, sealItemInfo.m_strIcon);
			}
		}
	}

	private void OnClickClose()
	{
		Hide();
	}
}
