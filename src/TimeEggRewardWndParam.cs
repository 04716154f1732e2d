using System.Collections.Generic;
using PrideLor.Client.Network;

/// <summary>
/// What UI_TimeEggReward shows: how the egg was opened, the partner's name, the rewards with
/// their money, and the extra gifts with the id of the role who left them.
/// </summary>
public class TimeEggRewardWndParam
{
	public OpenEggType m_type;
	public string m_str = string.Empty;
	public List<RewardItemElem> m_rewards = new List<RewardItemElem>();
	public int m_money = 0;
	public List<RewardItemElem> m_extraRewards = new List<RewardItemElem>();
	public uint m_CoupleId = 0;
}
