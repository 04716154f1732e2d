using UnityEngine;
using PrideLor.Client.Common.Messenger;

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
		base.OnShowWnd(wndData);
		ShowPage(type);
	}

	public override void OnHideWnd()
	{
		// The guide items drop the mode atlases they loaded.
		Messenger.Broadcast("UI_AllGameSetting_UnloadAtlas");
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
