/*
 * Sets a reward section's title from the tips entry named after the draw item type, and its effect
 * color from that type's color.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.LuckDraw;
using UnityEngine;

public class LuckDrawUI_RewardTitle : CacheItemBase
{
	[SerializeField]
	private UILabel m_LabelTitle;

	public void SetTitle(ELuckDrawItemType type)
	{
		this.m_LabelTitle.text = this.GetTitleByType(type);
		this.m_LabelTitle.effectColor = LuckDrawData.GetColorByType(type);
	}

	private string GetTitleByType(ELuckDrawItemType type)
	{
		string tipsId = "LuckDrawItemLevel_" + type;
		return SystemTips.GetTipsContent(tipsId);
	}
}
