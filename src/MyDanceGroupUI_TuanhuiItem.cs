using UnityEngine;
using PrideLor.Client.Data.GeneEffect;

/// <summary>
/// One cell of the badge chooser's grid: a badge or an effect, which a tap picks on the chooser.
/// </summary>
public class MyDanceGroupUI_TuanhuiItem : MonoBehaviour
{
	[SerializeField]
	UILabel m_Name;

	private CTuanhuiBadgeInfo m_BadgeInfo;
	private CTuanhuiEffectInfo m_EffectInfo;

	//Cell刷新显示
	void OnCellShow(object refreshData)
	{
		m_BadgeInfo = refreshData as CTuanhuiBadgeInfo;
		m_EffectInfo = refreshData as CTuanhuiEffectInfo;
		m_Name.text = m_BadgeInfo != null ? m_BadgeInfo.m_name : m_EffectInfo.m_name;
	}

	void OnClick()
	{
		MyDanceGroupUI_ChangeTuanhui chooser = NGUITools.FindInParents<MyDanceGroupUI_ChangeTuanhui>(gameObject);
		if (m_BadgeInfo != null)
		{
			chooser.SelectBadge(m_BadgeInfo.m_nID);
		}
		else
		{
			chooser.SelectEffect(m_EffectInfo.m_nID);
		}
	}
}
