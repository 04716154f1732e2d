/*
 * Shows one medal's name and icon. InitEquipItem first frees whatever the entry held, then sets
 * the name and loads the icon texture through UIWndLoader. m_strIconName records the texture held
 * by this entry, so FreeResources (also run on destroy) releases it once and then forgets it.
 */
using System.Collections;
using PrideLor.Client.Network.Medal;
using PrideLor.Client.Loader;
using UnityEngine;

/// <summary>
/// A medal shown with its icon and name (a reward of the medal activities' buy-package list).
/// </summary>
public class MedalUI_MedalInfoCardEquipItem : MonoBehaviour
{
	[SerializeField]
	private UITexture m_Icon = null;
	[SerializeField]
	private UILabel m_txtName = null;

	private MedalInfo m_MedalInfo = null;
	private string m_strIconName = string.Empty;

	public MedalInfo CurMedalInfo
	{
		get { return m_MedalInfo; }
	}

	public IEnumerator InitEquipItem(MedalInfo info)
	{
		FreeResources();
		m_MedalInfo = info;
		// A null medal leaves the entry empty.
		if (info == null)
		{
			yield break;
		}
		if (m_txtName != null)
		{
			m_txtName.text = info.m_strName;
		}
		if (string.IsNullOrEmpty(info.m_strIcon))
		{
			yield break;
		}
		string iconName = info.m_strIcon;
		// The name is recorded before loading, so a FreeResources or a new InitEquipItem during
		// the load releases this texture and changes the field.
		m_strIconName = iconName;
		IEnumerator itor = UIWndLoader.LoadTexture(iconName);
		while (itor.MoveNext())
		{
			yield return null;
		}
		// The texture is assigned only if the field still names this icon, so a load that was
		// overtaken or freed does not overwrite the entry.
		if (m_strIconName == iconName && m_Icon != null)
		{
			m_Icon.mainTexture = UIWndLoader.GetTexture(iconName);
		}
	}

	public void FreeResources()
	{
		if (m_Icon != null)
		{
			m_Icon.mainTexture = null;
		}
		// The texture is released only when a name is recorded, and the name is cleared so a
		// second call releases nothing.
		if (!string.IsNullOrEmpty(m_strIconName))
		{
			UIWndLoader.ReleaseTexture(m_strIconName);
			m_strIconName = string.Empty;
		}
		if (m_txtName != null)
		{
			m_txtName.text = string.Empty;
		}
		m_MedalInfo = null;
	}

	void OnDestroy()
	{
		FreeResources();
	}
}
