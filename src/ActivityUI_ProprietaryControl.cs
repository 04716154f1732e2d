using UnityEngine;

/// <summary>
/// Platform event page: the event's title and text.
/// </summary>
public class ActivityUI_ProprietaryControl : MonoBehaviour
{
	[SerializeField]
	private UILabel m_ActiveTitle;//活动标题
	[SerializeField]
	private UILabel m_ActiveContent;//活动内容

	public void InitActivityInfo()
	{
		m_ActiveTitle.text = AllActivityData.m_ProprietaryInfo.m_strTitle;
		m_ActiveContent.text = AllActivityData.m_ProprietaryInfo.m_strContent;
	}
}
