/*
 * One suit card showing a name, a completion percent, a fill bar and an icon. InitItem is a
 * coroutine that loads the suit's atlas, sets the icon and progress, and only then stores the
 * suit. Because of that order, DestroyItem, which resets the icon and releases the atlas, acts
 * only on the last suit whose load finished. A click asks the controller set by SetClothEffectCtrl
 * to open the suit's detail.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Loader;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.ClothEffect;

public class ClothEffect_LibraryItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_LabelSuitName = null;

	[SerializeField]
	private UILabel m_LabelProcess = null;

	[SerializeField]
	private UISprite m_SpriteProcess = null;

	[SerializeField]
	private UISprite m_SpriteIcon = null;

	[SerializeField]
	private UIAtlas m_DefaultAtlas = null;

	[SerializeField]
	private ClothEffect_Rainbow m_Rainbow = null;

	private ClothEffectSuitData m_SuitData = null;
	private UIClothEffect_Ctrl m_ClothEffectCtrl = null;

	public IEnumerator InitItem(ClothEffectSuitData suitData)
	{
		m_LabelSuitName.text = suitData.SuitInfo.m_strName;

		if (m_SpriteIcon != null)
		{
			// Steps the loader's enumerator, yielding a frame each step, until the atlas is
			// loaded.
			var itor = UIAtlasLoader.LoadUIAtlasAsync(suitData.SuitInfo.m_strAtlas);

			while (itor.MoveNext())
			{
				yield return null;
			}

			UIAtlas atlas = UIAtlasLoader.GetUIAtlas(suitData.SuitInfo.m_strAtlas);
			// If the atlas is missing, the icon keeps whatever it showed before.
			if (atlas != null)
			{
				m_SpriteIcon.atlas = atlas;
				m_SpriteIcon.spriteName = suitData.SuitInfo.m_strIcon;

				Vector3 spriteScale = GlobalFunc.SpriteScale(m_SpriteIcon.atlas, m_SpriteIcon.spriteName);
				m_SpriteIcon.transform.localScale = spriteScale;
			}
		}

		SetProcess(suitData.m_Progress);

		m_SuitData = suitData;
	}

	public void SetClothEffectCtrl(UIClothEffect_Ctrl ctrl)
	{
		m_ClothEffectCtrl = ctrl;
	}

	public void DestroyItem()
	{
		if (m_SuitData != null)
		{
			SetToDefaultMallItem();

			UIAtlasLoader.ReleaseUIAtlas(m_SuitData.SuitInfo.m_strAtlas);

			m_SuitData = null;
		}
	}

	public void RefreshItem()
	{

	}

	/// <summary>
	/// Progress is a percent: 45 gives "45%" and a fill of 0.45.
	/// </summary>
	private void SetProcess(uint process)
	{
		m_LabelProcess.text = process.ToString() + '%';
		
		m_SpriteProcess.fillAmount = process / 100.0f;
	}

	private void SetToDefaultMallItem()
	{
		m_SpriteIcon.atlas = m_DefaultAtlas;
		m_SpriteIcon.spriteName = "wenhao";
		m_SpriteIcon.transform.localScale = GlobalFunc.SpriteScale(m_DefaultAtlas, m_SpriteIcon.spriteName);
	}

	/// <summary>
	/// Releases the held atlas if the card is destroyed while it still shows a suit.
	/// </summary>
	private void OnDestroy()
	{
		DestroyItem();
	}

	private void OnClickEvent()
	{
		if (m_ClothEffectCtrl != null)
		{
			m_ClothEffectCtrl.ShowSuitEffectDetail(m_SuitData);
		}
	}
}
