/*
 * Static store of the activity center's data, filled from server messages and read by the activity
 * pages. Each Serialize method replaces the info objects its message carries and then rebuilds
 * m_AllActList from all stored info, so the list combines the latest of the three messages. The
 * other methods apply one server result to stored info, matching entries by level or index and
 * changing flags and counts in place. They do not rebuild the list. Festival info is held here and
 * changed in place, but the list is never built from it.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;

/// <summary>
/// The activity center's activities as the server last sent them, the list of those running
/// (each under its ActivityType), and the festival's gift, wish and bless panels.
/// </summary>
public class AllActivityData
{
    /// <summary>
    /// Holds only the activities whose info passes its own check, in RefreshActList's fixed order.
    /// </summary>
    public static List<AllActivityInfo> m_AllActList = new List<AllActivityInfo>();

    /// <summary>
    /// Each field starts as an empty object, so reads made before the first message never meet
    /// null.
    /// </summary>
    public static ChargeRewardActivityInfo m_ChargeRewardInfo = new ChargeRewardActivityInfo();
    public static ItemRewardActivityInfo m_ItemRewardInfo = new ItemRewardActivityInfo();
    public static HourlyOnlineActivityInfo m_HourlyOnlineInfo = new HourlyOnlineActivityInfo();
    public static PlainTextActivityInfo m_PlainTextInfo = new PlainTextActivityInfo();
    public static OnLineTimeRewardInfo m_OnLineTimeInfo = new OnLineTimeRewardInfo();
    public static FresherRewardData m_FresherRewardInfo = new FresherRewardData();
    public static ProprietaryActivityInfo m_ProprietaryInfo = new ProprietaryActivityInfo();
    public static SpendRewardActivityInfo m_SpendRewardInfo = new SpendRewardActivityInfo();
    public static CMallShareActivityInfo m_MallShareActivitiInfo = new CMallShareActivityInfo();
    public static CStudioShareActivityInfo m_StudioShareActivitiInfo = new CStudioShareActivityInfo();
    public static CumulativeSpendForMedalActivityData m_MedalSpendActivitiInfo = new CumulativeSpendForMedalActivityData();
    public static BuyItemGotMedalActivityData m_MedalBuyItemActivitiInfo = new BuyItemGotMedalActivityData();
    public static CDKeyActivityInfo m_CDKeyInfo = new CDKeyActivityInfo();
    public static BindInvCodeActivityInfo m_BindInvCodeInfo = new BindInvCodeActivityInfo();

    public static FestivalFreeGiftInfo m_FreeGiftInfo = new FestivalFreeGiftInfo();
    public static FestivalWishInfo m_WishInfo = new FestivalWishInfo();
    public static FestivalBlessInfo m_BlessInfo = new FestivalBlessInfo();

    #region serialize
    /// <summary>
    /// This message carries every activity except the CD-key and invitation-code ones, which come
    /// in their own messages. Their stored info is kept when the list is rebuilt.
    /// </summary>
    public static void SerializeAllActivity(GameMsg_S2C_GetAllActivitiesInfoSuc msg)
    {
        m_ChargeRewardInfo = msg.m_ChargeReward;
        m_ItemRewardInfo = msg.m_ItemReward;
        m_HourlyOnlineInfo = msg.m_HourlyOnline;
        m_PlainTextInfo = msg.m_PlainText;
        m_OnLineTimeInfo = msg.m_OnLineTime;
        m_FresherRewardInfo = msg.m_FresherRewardDataInfo;
        m_ProprietaryInfo = msg.m_proprietaryInfo;
        m_SpendRewardInfo = msg.m_SpendReward;
        m_MallShareActivitiInfo = msg.m_MallShareActivityInfo;
        m_StudioShareActivitiInfo = msg.m_StudioShareActivitiInfo;
        m_MedalSpendActivitiInfo = msg.m_MedalSpendActivitiInfo;
        m_MedalBuyItemActivitiInfo = msg.m_MedalBuyItemActivitiInfo;
        RefreshActList();
    }

    public static void SerializeCDKData(GameMsg_S2C_GetCDKeyInfoSuc msg)
    {
        m_CDKeyInfo = msg.m_CDKey;
        RefreshActList();
    }

    public static void SerializeBindData(GameMsg_S2C_GetBindInfoSuc msg)
    {
        m_BindInvCodeInfo = msg.m_BindInvitationCode;
        RefreshActList();
    }

    /// <summary>
    /// The running activities in ActivityType order; each shows under its type's name.
    /// </summary>
    private static void RefreshActList()
    {
        // The list is cleared and refilled, not patched, so an activity that no longer passes its
        // check drops out. Example: if only the spend-medal and buy-package infos pass, the list
        // is [SpendMedalReward, MedalBuyPackage] in that order.
        m_AllActList.Clear();
        AddAct(m_ChargeRewardInfo, ActivityType.Activity_ChargeReward);
        AddAct(m_ItemRewardInfo, ActivityType.Activity_ItemReward);
        AddAct(m_HourlyOnlineInfo, ActivityType.Activity_HourlyOnline);
        AddAct(m_PlainTextInfo, ActivityType.Activity_PlainText);
        AddAct(m_CDKeyInfo, ActivityType.Activity_CDKey);
        AddAct(m_OnLineTimeInfo, ActivityType.Activity_OnLineTime);
        AddAct(m_BindInvCodeInfo, ActivityType.Activity_BindActivation);
        AddAct(m_FresherRewardInfo, ActivityType.Activity_Fresher);
        AddAct(m_ProprietaryInfo, ActivityType.Activity_Proprietary);
        AddAct(m_MallShareActivitiInfo, ActivityType.Activity_MallShare);
        AddAct(m_StudioShareActivitiInfo, ActivityType.Activity_StudioShare);
        AddAct(m_SpendRewardInfo, ActivityType.Activity_SpendReward);
        AddAct(m_MedalSpendActivitiInfo, ActivityType.Activity_SpendMedalReward);
        AddAct(m_MedalBuyItemActivitiInfo, ActivityType.Activity_MedalBuyPackage);
    }

    private static void AddAct(CActivityCommonInfo info, ActivityType type)
    {
        // Null info is skipped. The picture name is the enum name, so the banner loads a texture
        // named after the type.
        if (info != null && info.CheckSelfActivityType())
        {
            AllActivityInfo act = new AllActivityInfo();
            act.m_ActivityType = (byte)type;
            act.m_PictureName = type.ToString();
            m_AllActList.Add(act);
        }
    }
    #endregion

    #region rewards taken and counts
    public static void GetChargeRewardSuc(byte level)
    {
        // Every entry with the matching index is marked. When nothing matches, nothing changes.
        for (int i = 0; i < m_ChargeRewardInfo.m_ListRewardInfo.Count; i++)
        {
            if (m_ChargeRewardInfo.m_ListRewardInfo[i].m_nIndex == level)
            {
                m_ChargeRewardInfo.m_ListRewardInfo[i].m_bAlreadyGet = true;
            }
        }
    }

    public static void GetSpendRewardSuc(byte level)
    {
        for (int i = 0; i < m_SpendRewardInfo.m_ListSpendInfo.Count; i++)
        {
            if (m_SpendRewardInfo.m_ListSpendInfo[i].m_nIndex == level)
            {
                m_SpendRewardInfo.m_ListSpendInfo[i].m_bAlreadyGet = true;
            }
        }
    }

    public static void ChangeChargeGroundTotal(int total)
    {
        // The totals are replaced with the server's value, not added to.
        m_ChargeRewardInfo.m_nChargeGrandTotal = total;
    }

    public static void SpendGroundTotal(int total)
    {
        m_SpendRewardInfo.m_nSpendGrandTotal = total;
    }

    /// <summary>
    /// An exchange of the item activity costs the coins of its tier.
    /// </summary>
    public static void ChangeCoinCountByIndex(byte level)
    {
        for (int i = 0; i < m_ItemRewardInfo.m_ListRewardInfo.Count; i++)
        {
            if (m_ItemRewardInfo.m_ListRewardInfo[i].m_nIndex == level)
            {
                // Example: 50 coins and a tier target of 80 give -30, which is clamped to 0.
                m_ItemRewardInfo.m_CoinCount -= m_ItemRewardInfo.m_ListRewardInfo[i].m_nTarget;
                if (m_ItemRewardInfo.m_CoinCount < 0)
                {
                    m_ItemRewardInfo.m_CoinCount = 0;
                }
            }
        }
    }

    public static void GetOlTimeSuc(OnLineRewardInfo nextInfo, ushort curIndex)
    {
        // Works like SetOlTimeInfo: the given reward info becomes the next one.
        m_OnLineTimeInfo.SetNextReward(nextInfo);
    }

    public static void SetOlTimeInfo(OnLineRewardInfo info)
    {
        m_OnLineTimeInfo.SetNextReward(info);
    }

    public static void SetSpendForMedalRewardSuc(byte level)
    {
        for (int i = 0; i < m_MedalSpendActivitiInfo.m_listReward.Count; i++)
        {
            if (m_MedalSpendActivitiInfo.m_listReward[i].m_nLevel == level)
            {
                m_MedalSpendActivitiInfo.m_listReward[i].m_bHasReceived = true;
            }
        }
    }

    public static void UpdateBuyItemGotMedal(byte index, ushort currentCount)
    {
        for (int i = 0; i < m_MedalBuyItemActivitiInfo.m_listReward.Count; i++)
        {
            if (m_MedalBuyItemActivitiInfo.m_listReward[i].m_nLevel == index)
            {
                // The count is set to the server's value, not incremented.
                m_MedalBuyItemActivitiInfo.m_listReward[i].m_nCurrentCount = currentCount;
            }
        }
    }

    public static void SetBuyItemGotMedalSuc(byte index)
    {
        for (int i = 0; i < m_MedalBuyItemActivitiInfo.m_listReward.Count; i++)
        {
            if (m_MedalBuyItemActivitiInfo.m_listReward[i].m_nLevel == index)
            {
                m_MedalBuyItemActivitiInfo.m_listReward[i].m_bHasReceived = true;
            }
        }
    }
    #endregion

    #region festival
    public static string GetBlessWordByIndex(byte index)
    {
        for (int i = 0; i < m_BlessInfo.m_BlessWordList.Count; i++)
        {
            if (m_BlessInfo.m_BlessWordList[i].m_WordIndex == index)
            {
                return m_BlessInfo.m_BlessWordList[i].m_WordContent;
            }
        }
        // An empty string is returned when no word has that index.
        return string.Empty;
    }

    /// <summary>
    /// The free gift of the index is taken (state 0 is claimable, any other taken).
    /// </summary>
    public static void SetFreeGiftTaken(byte index)
    {
        for (int i = 0; i < m_FreeGiftInfo.m_FreeGiftIndex.Count; i++)
        {
            if (m_FreeGiftInfo.m_FreeGiftIndex[i].m_Index == index)
            {
                m_FreeGiftInfo.m_FreeGiftIndex[i].m_State = 1;
            }
        }
    }

    /// <summary>
    /// After a wish: the wishes and cards left and what the next wish gives.
    /// </summary>
    public static void SetNextWish(GameMsg_S2C_FestivalWishSuc msg)
    {
        // Counts and gift lists are replaced by the message's own, not merged.
        m_WishInfo.m_WishCount = msg.m_NextCount;
        m_WishInfo.m_WishCard = msg.m_NextCard;
        m_WishInfo.m_WishItemList = msg.m_NextGiftList;
        m_WishInfo.m_WishMoney = msg.m_NextGiftMoney;
        m_WishInfo.m_MysteriousGift = msg.m_NextMysterious;
    }

    public static void SetBlessRewardTaken(byte index)
    {
        for (int i = 0; i < m_BlessInfo.m_BlessGiftItemList.Count; i++)
        {
            if (m_BlessInfo.m_BlessGiftItemList[i].m_Index == index)
            {
                m_BlessInfo.m_BlessGiftItemList[i].m_AlreadyGet = true;
            }
        }
    }
    #endregion
}
