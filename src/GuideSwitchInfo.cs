/// <summary>
/// Where a guide was opened from: the window and its setting page, so that leaving the guide
/// reopens them (MainLogic.BackToWorld shows m_UIFlag with this as ExData).
/// </summary>
public class GuideSwitchInfo
{
	public UIFlag m_UIFlag;
	public SettingType m_SettingType;

	public GuideSwitchInfo(UIFlag uiFlag, SettingType settingType)
	{
		m_UIFlag = uiFlag;
		m_SettingType = settingType;
	}
}
