/*
 * Numbered new-player guide steps, 1 to 12 past the zero start, and a three-value guide action
 * enum.
 */
using PrideLor.Client.Data;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Logic.MonthCard;
using UnityEngine;
using PrideLor.Client.Logic.Announcement;
using PrideLor.Client.Data.Quest;

namespace PrideLor.Client.Logic.NewGuide
{
    public enum NewGuideStep
    {
        None = 0,
        /// <summary>
        /// No and Begin alias None: all three equal 0 and compare equal.
        /// </summary>
        No = None,
        Begin = None,
        GuideWelcome = 1,
        GuideDance = 2,
        GuideMall = 3,
        GuideDress = 4,
        GuideExp = 5,
        GuideGetWelfare = 6,
        GuideHorn = 7,
        GuideAddFriend = 8,
        GuidePhoto = 9,
        GuideViewGuideAudition = 10,
        GuideAudition = 11,
        GuideGoodBye = 12,
    }

    public enum NewGuideAction
    {
        /// <summary>
        /// Zero value, so an unset action reads as None.
        /// </summary>
        None,
        GuideUseItem,
        GuideBuyItem,
    }
}
