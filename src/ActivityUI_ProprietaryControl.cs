using UnityEngine;

/// <summary>
/// Platform event page: the event's title and text, and the button that takes its gift.
/// </summary>
public class ActivityUI_ProprietaryControl : MonoBehaviour
{
	[SerializeField]
	private ActivityCenterUI_Control m_Control;//活动控制对象
	[SerializeField]
	private UILabel m_ActiveTitle;//活动标题
	[SerializeField]
	private UILabel m_ActiveContent;//活动内容

	public void InitActivityInfo()
	{
		m_ActiveTitle.text = AllActivityData.m_ProprietaryInfo.m_strTitle;
		m_ActiveContent.text = AllActivityData.m_ProprietaryInfo.m_strContent;
	}

	private void OnClickGetReward()
	{
		m_Control.RequestGetProprietaryReward();
	}
}
