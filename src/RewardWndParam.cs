using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;

/// <summary>
/// What UI_Reward shows: the reward type that picks its texts, one text argument, the items,
/// the money amounts and, for some types, extra data.
/// </summary>
public class RewardWndParam
{
	public RewardWndType m_type = RewardWndType.None;
	public string m_str = string.Empty;
	public List<RewardItemElem> m_rewards = new List<RewardItemElem>();
	public bool m_PlayAni = false;
	public object m_ReservedData = null;
	public List<object> m_ExtraDataList = new List<object>();

	private List<RewardMoneyElem> m_MoneyRewardList = new List<RewardMoneyElem>();

	public List<RewardMoneyElem> MoneyRewardList
	{
		get { return m_MoneyRewardList; }
	}

	/// <summary>
	/// Adds one money entry; amounts of the same currency are summed into one entry.
	/// </summary>
	public void AddMoney(Money_Type moneyType, uint amount)
	{
		for (int i = 0; i < m_MoneyRewardList.Count; ++i)
		{
			if (m_MoneyRewardList[i].m_nCurrencyType == moneyType)
			{
				m_MoneyRewardList[i].m_nAmount += amount;
				return;
			}
		}

		RewardMoneyElem elem = new RewardMoneyElem();
		elem.m_nCurrencyType = moneyType;
		elem.m_nAmount = amount;
		m_MoneyRewardList.Add(elem);
	}
}
