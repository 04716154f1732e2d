using UnityEngine;
using PrideLor.Client.Data.GeneEffect;
using PrideLor.Client.Data.Tips;

/// <summary>
/// One cell of the badge chooser's grid: a badge or an effect, which a tap picks on the chooser
/// or, while locked, offers to unlock.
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

	/// <summary>
	/// An unlocked row is picked; a locked one offers its unlock, whose yes the change-info page sends.
	/// </summary>
	void OnClick()
	{
		MyDanceGroupUI_ChangeTuanhui chooser = NGUITools.FindInParents<MyDanceGroupUI_ChangeTuanhui>(gameObject);
		ushort id = m_BadgeInfo != null ? m_BadgeInfo.m_nID : m_EffectInfo.m_nID;
		if (!chooser.IsUnlocked((ushort)(m_BadgeInfo != null ? 1 : 2), id))
		{
			string tip = SystemTips.GetTipsContent("DanceGroup_Tuanhui_Unlock", new string[] { "", m_Name.text });
			TipsBoxControl.ShowYesNoTipsBox(tip, NGUITools.FindInParents<MyDanceGroupUI_Manage_ChangeInfo>(gameObject).OnUnlockTuanhuiEffect, id);
		}
		else if (m_BadgeInfo != null)
		{
			chooser.SelectBadge(id);
		}
		else
		{
			chooser.SelectEffect(id);
		}
	}
}
