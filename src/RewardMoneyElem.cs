using PrideLor.Client.Common;

/// <summary>
/// One money entry of a reward: the currency and the amount.
/// </summary>
public class RewardMoneyElem
{
	public Money_Type m_nCurrencyType = Money_Type.GoldCoin;
	public uint m_nAmount = 0;
}
