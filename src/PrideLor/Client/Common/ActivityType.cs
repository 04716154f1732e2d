/*
 * Activity kinds numbered 0 to 17 with no gaps, and Activity_None at zero is the default. Each
 * member has an explicit number, so reordering members does not change any value.
 */
using UnityEngine;

namespace PrideLor.Client.Common
{
	public enum ActivityType
	{
		Activity_None = 0,
		Activity_ChargeReward = 1,
		Activity_ItemReward = 2,
		Activity_HourlyOnline = 3,
		Activity_PlainText = 4,
		Activity_CDKey = 5,
        Activity_FestivalFreeGift = 6,
        Activity_FestivalWish = 7,
        Activity_FestivalBless = 8,
        Activity_OnLineTime = 9,
        Activity_BindActivation = 10,
        Activity_Fresher = 11,
        Activity_Proprietary = 12,
        Activity_MallShare = 13,
        Activity_StudioShare = 14,
        Activity_SpendReward = 15,
        Activity_SpendMedalReward = 16,
        Activity_MedalBuyPackage = 17,
	};
}
