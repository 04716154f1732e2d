using UnityEngine;

/// <summary>
/// Text-only event page: the event's title and text.
/// </summary>
public class ActivityUI_PlainTextControl : MonoBehaviour
{
	[SerializeField]
	private UILabel m_ActiveTitle;//活动标题
	[SerializeField]
	private UILabel m_ActiveContent;//活动内容

	public void InitItemReward()
	{
		m_ActiveTitle.text = AllActivityData.m_PlainTextInfo.m_strTitle;
		m_ActiveContent.text = AllActivityData.m_PlainTextInfo.m_strContent;
	}
}
