using System.Collections;
using PrideLor.Client.Loader;
using UnityEngine;

/// <summary>
/// One worn medal's icon over a player's head (PlayerTitle pools them in its medal grid). The icon
/// is a window texture named by the medal; FreeResources gives it back before the slot is reused.
/// </summary>
public class MedalGlodIcon : MonoBehaviour
{
	[SerializeField]
	private UITexture m_Icon = null;

	private string m_strIconName = string.Empty;

	public IEnumerator InitIcon(string iconName)
	{
		FreeResources();
		if (string.IsNullOrEmpty(iconName))
		{
			yield break;
		}
		m_strIconName = iconName;
		IEnumerator itor = UIWndLoader.LoadTexture(iconName);
		while (itor.MoveNext())
		{
			yield return null;
		}
		// Another InitIcon or FreeResources may have replaced the icon while it loaded.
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
		if (!string.IsNullOrEmpty(m_strIconName))
		{
			UIWndLoader.ReleaseTexture(m_strIconName);
			m_strIconName = string.Empty;
		}
	}

	void OnDestroy()
	{
		FreeResources();
	}
}
