using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Model;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Loader;

/// <summary>
/// The game settings window (UI_AllGameSetting) with its pages by SettingType; the guide page
/// (UIViewGuide_Ctrl) lists the dance modes whose guide can be watched again. It opens on the page
/// its ExData names: a SettingType, or the GuideSwitchInfo a watched guide comes back with.
/// </summary>
public class AllSettingUI_Control : UIWnd
{
	[SerializeField]
	private GameObject m_EnvPage = null;
	[SerializeField]
	private UIViewGuide_Ctrl m_ViewGuide = null;

	private SettingType m_CurrentType = SettingType.Env;
	// The atlases of the modes' icons (ViewGuideItem) this window loaded.
	private List<string> m_LoadedAtlas = new List<string>();

	public SettingType CurrentType
	{
		get { return m_CurrentType; }
	}

	public override void OnShowWnd(WndData wndData)
	{
		SettingType type = SettingType.Env;
		object exData = wndData != null ? wndData.ExData : null;
		if (exData is SettingType)
		{
			type = (SettingType)exData;
		}
		else if (exData is GuideSwitchInfo)
		{
			type = ((GuideSwitchInfo)exData).m_SettingType;
		}
		LoadModeAtlas();
		base.OnShowWnd(wndData);
		ShowPage(type);
	}

	/// <summary>
	/// The guide page's rows show each mode's icon: its atlas is loaded as the window shows (at
	/// once, as UIMgr.ShowUISync loads a window).
	/// </summary>
	private void LoadModeAtlas()
	{
		for (SongMode mode = SongMode.Taiko; mode < SongMode.Max; ++mode)
		{
			CModelInfo modeInfo = ModelDataMgr.GetModelByID((byte)mode);
			if (modeInfo != null && !m_LoadedAtlas.Contains(modeInfo.m_strChooseMusicAtlas))
			{
				m_LoadedAtlas.Add(modeInfo.m_strChooseMusicAtlas);
				IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(modeInfo.m_strChooseMusicAtlas);
				while (itor.MoveNext())
				{
				}
			}
		}
	}

	public override void OnHideWnd()
	{
		// The guide items drop the mode atlases, which are released.
		Messenger.Broadcast("UI_AllGameSetting_UnloadAtlas");
		foreach (string atlas in m_LoadedAtlas)
		{
			UIAtlasLoader.ReleaseUIAtlas(atlas);
		}
		m_LoadedAtlas.Clear();
		base.OnHideWnd();
	}

	public void ShowPage(SettingType type)
	{
		m_CurrentType = type;
		if (m_EnvPage != null)
		{
			m_EnvPage.SetActive(type == SettingType.Env);
		}
		if (m_ViewGuide != null)
		{
			m_ViewGuide.ShowViewGuide(type == SettingType.Guide);
		}
	}

	void OnClickEnvTab()
	{
		ShowPage(SettingType.Env);
	}

	void OnClickGuideTab()
	{
		ShowPage(SettingType.Guide);
	}

	void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}
}
