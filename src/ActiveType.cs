/// <summary>
/// Event types of the event center, by the activity type numbers the server sends
/// (PrideLor.Client.Common.ActivityType).
/// </summary>
public enum ActiveType
{
	None = 0,
	ChargeReward = 1,
	ItemReward = 2,
	HourlyOnline = 3,
	PlainText = 4,
	OnLineTimeReward = 9,
	BindActivation = 10,
	Proprietary = 12,
	MallShare = 13,
	StudioShare = 14,
	SpendReward = 15,
	MedalUseMoney = 16,
	MedalBuyPackage = 17,
}
