/*
 * Shows a pet icon. It loads the atlas named by the icon record only when that atlas differs from
 * the one held, and frees the atlas when it changes or when the object is destroyed.
 */
using System.Collections;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Pet;
using UnityEngine;

/// <summary>
/// A pet's icon by its type and quality, with its level.
/// </summary>
public class Pet_GlobItem : MonoBehaviour
{
	[SerializeField]
	private UISprite m_Icon;
	[SerializeField]
	private UILabel m_LabelLevel;

	private string m_strAtlasName = string.Empty;

	public IEnumerator InitPetGlobItem(PetBaseInfo petInfo)
	{
		m_LabelLevel.text = petInfo.m_nPetLevel.ToString();
		PetIcon icon = PetMgr.DataMgr.GetPetIconByTypeID(petInfo.m_nPetTypeID, petInfo.m_nPetQuality);
		// With no icon record, the level is still shown, but the sprite keeps whatever it showed
		// before.
		if (icon == null)
		{
			yield break;
		}
		if (m_strAtlasName != icon.m_strAtlasName)
		{
			// The old atlas is freed before the new one loads, so this item holds at most one
			// atlas.
			ReleaseAtlas();
			IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(icon.m_strAtlasName);
			while (itor.MoveNext())
			{
				yield return null;
			}
			m_strAtlasName = icon.m_strAtlasName;
			m_Icon.atlas = UIAtlasLoader.GetUIAtlas(icon.m_strAtlasName);
		}
		m_Icon.spriteName = icon.m_strIconName;
	}

	private void ReleaseAtlas()
	{
		if (!string.IsNullOrEmpty(m_strAtlasName))
		{
			m_Icon.atlas = null;
			UIAtlasLoader.ReleaseUIAtlas(m_strAtlasName);
			m_strAtlasName = string.Empty;
		}
	}

	private void OnDestroy()
	{
		ReleaseAtlas();
	}
}
