/*
 * A static store of the lantern state, shared by every lantern window. SerializeLanternData copies
 * the base info from a server message, and SerializeStageEndData copies a stage's end. Their lists
 * are kept by reference, not copied, so a change made through one holder shows through the other.
 * The piece counts from a stage end are added to m_ListPiece, so the base info must already be in.
 * The lookups search their lists by index field and return null or 0 when nothing matches.
 */
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;

/// <summary>
/// The lantern (stage adventure) state the server has told: the player's stars, star dust and
/// crystals, the zones and stages, the stage chosen, and the last stage's end.
/// </summary>
public class LanternData
{
    // base info
    public static ushort m_StarCount = 0;
    public static int m_StarDustCount = 0;
    public static int m_StarDustDemanded = 0;
    public static string m_StarDustName = string.Empty;
    // Whether the star dust's story and guide are still to be shown.
    public static bool m_StarDustStroy = false;
    public static bool m_StarDustGuide = false;
    public static short m_CurCrystalCount = 0;
    public static short m_MaxCrystalCount = 0;
    public static float m_CrystalCountdown = 0f;
    /// <summary>
    /// Written by SerializeLanternData; RefreshMyLanternRank also changes the rank and the best
    /// zone and stage indexes.
    /// </summary>
    public static ushort m_MyRank = 0;
    public static byte m_MyBestZone = 0;
    public static byte m_MyBestStage = 0;
    public static string m_MyBestZoneName = string.Empty;
    public static string m_MyBestStageName = string.Empty;
    public static bool m_HasNewMainStage = false;
    public static bool m_HasNewThemedStage = false;
    public static string m_strHelpTitle = string.Empty;
    public static string m_strHelpContent = string.Empty;
    public static List<uint> m_StageHelpPropList = new List<uint>();
    public static List<LanternStarRewardInfo> m_StarRewardList = new List<LanternStarRewardInfo>();
    public static List<LanternPieceInfo> m_ListPiece = new List<LanternPieceInfo>();
    public static List<LanternPictureInfo> m_ListTotlePicName = new List<LanternPictureInfo>();
    public static List<LanternFriendRank> m_FriendRankList = new List<LanternFriendRank>();
    public static List<LanternCrystalTradeInfo> m_CrystalTradeList = new List<LanternCrystalTradeInfo>();
    public static int m_nInviteCount = 0;
    public static List<uint> m_ListInvalidFriendID = new List<uint>();

    // zones and stages
    public static List<LanternPictureInfo> m_ListMainStagePicName = new List<LanternPictureInfo>();
    public static List<LanternPictureInfo> m_ListThemedStagePicName = new List<LanternPictureInfo>();
    public static List<LanternInstanceZoneBriefInfo> m_InstanceZoneList = new List<LanternInstanceZoneBriefInfo>();
    /// <summary>
    /// Null until a zone is set; while it is null, the stage lookups give null, 0 or an empty list.
    /// </summary>
    public static LanternInstanceZoneCompleteInfo m_CurZoneInfo = null;
    public static LanternZoneStageCompleteInfo m_CurStageInfo = null;
    public static bool m_IsChooseMainPlot = false;
    public static bool m_IsChooseThemedPlot = false;
    /// <summary>
    /// 0 means none: ClearLanternData sets it, and CheckLanternStageByIndex rejects stage 0.
    /// </summary>
    public static byte m_ChoosedZone = 0;
    public static byte m_ChoosedStage = 0;
    public static byte m_NewActivedStage = 0;

    // the story
    public static List<byte> m_StroyNpcList = new List<byte>();
    public static List<LanternStroyInfo> m_StroyLineList = new List<LanternStroyInfo>();
    public static LanternZoneWndParam m_TempParam = null;

    // the last stage's end
    public static bool m_IsSuc = false;
    public static byte m_Star = 0;
    public static uint m_Exp = 0;
    public static int m_Money = 0;
    public static bool m_HasEndStroy = false;
    public static List<LanternStageEndInfo> m_PlayerScore = new List<LanternStageEndInfo>();
    public static List<RewardItemElem> m_RewardList = new List<RewardItemElem>();
    public static List<LanternTargetInfo> m_TargetInfo = new List<LanternTargetInfo>();
    public static List<LanternPieceRewardInfo> m_PieceRewardList = new List<LanternPieceRewardInfo>();

    public static void SerializeLanternData(GameMsg_S2C_GetLanternBaseInfoResult msg)
    {
        m_StarCount = msg.m_StarCount;
        m_StarDustCount = msg.m_StarDustCount;
        m_StarDustDemanded = msg.m_StarDustDemanded;
        m_StarDustName = msg.m_StarDustName;
        // Only whether the message's text is non-empty is kept; the text itself is dropped.
        m_StarDustStroy = !string.IsNullOrEmpty(msg.m_StarDustStroy);
        m_StarDustGuide = !string.IsNullOrEmpty(msg.m_StarDustGuide);
        m_CurCrystalCount = msg.m_CurCrystalCount;
        m_MaxCrystalCount = msg.m_MaxCrystalCount;
        m_CrystalCountdown = msg.m_CrystalCountdown;
        m_MyRank = msg.m_MyRank;
        m_MyBestZone = msg.m_MyBestZone;
        m_MyBestStage = msg.m_MyBestStage;
        m_MyBestZoneName = msg.m_MyBestZoneName;
        m_MyBestStageName = msg.m_MyBestStageName;
        m_HasNewMainStage = msg.m_HasNewMainStage;
        m_HasNewThemedStage = msg.m_HasNewThemedStage;
        m_strHelpTitle = msg.m_strHelpTitle;
        m_strHelpContent = msg.m_strHelpContent;
        // The message's lists themselves are stored, so the store and the message share them.
        m_StageHelpPropList = msg.m_StageHelpPropList;
        m_StarRewardList = msg.m_StarRewardList;
        m_ListPiece = msg.m_ListPiece;
        m_ListTotlePicName = msg.m_ListTotlePicName;
        m_FriendRankList = msg.m_FriendRankList;
        m_CrystalTradeList = msg.m_CrystalTradeList;
    }

    public static void SerializeStageEndData(GameMsg_S2C_LanternStageEnd msg)
    {
        // Every field is replaced; nothing from an earlier end is kept.
        m_IsSuc = msg.m_IsSuc;
        m_Star = msg.m_Star;
        m_Exp = msg.m_Exp;
        m_Money = msg.m_Money;
        m_HasEndStroy = msg.m_HasEndStroy;
        m_PlayerScore = msg.m_PlayerScore;
        m_RewardList = msg.m_RewardList;
        m_TargetInfo = msg.m_TargetInfo;
        m_PieceRewardList = msg.m_PieceRewardList;
        // What the stage brought in goes into the player's stars and pieces.
        foreach (LanternPieceRewardInfo reward in m_PieceRewardList)
        {
            // Piece counts add up, so 5 held and 2 won make 7; a reward for a piece not in
            // m_ListPiece is skipped.
            LanternPieceInfo piece = GetPieceInfoByIndex(reward.m_PieceIndex);
            if (piece != null)
            {
                piece.m_PieceCount += reward.m_PieceCount;
            }
        }
    }

    public static void RefreshMyLanternRank(ushort rank, byte bestZone, byte bestStage)
    {
        // Only the numbers change here; the best zone and stage names keep what
        // SerializeLanternData set.
        m_MyRank = rank;
        m_MyBestZone = bestZone;
        m_MyBestStage = bestStage;
    }

    public static void RefreshFriendInviteInfo(int inviteCount, List<uint> invalidFriends)
    {
        m_nInviteCount = inviteCount;
        // The caller's list itself is kept, not a copy.
        m_ListInvalidFriendID = invalidFriends;
    }

    public static void ResetLanternPieceInfoByIndex(uint pieceIndex, uint pieceCount)
    {
        LanternPieceInfo piece = GetPieceInfoByIndex(pieceIndex);
        if (piece != null)
        {
            // The count is replaced here, not added to as it is at a stage end.
            piece.m_PieceCount = pieceCount;
        }
    }

    public static LanternPieceInfo GetPieceInfoByIndex(uint index)
    {
        // Returns the first piece with that index, or null.
        return m_ListPiece.Find(delegate(LanternPieceInfo p) { return p.m_PieceIndex == index; });
    }

    public static LanternStarRewardInfo GetStarRewardInfoByIndex(int index)
    {
        // The int index is matched against m_RewardIndex; the result is null when none matches.
        return m_StarRewardList.Find(delegate(LanternStarRewardInfo r) { return r.m_RewardIndex == index; });
    }

    /// <summary>
    /// The star reward was taken.
    /// </summary>
    public static void GetLanternStarRewardByIndex(byte index)
    {
        LanternStarRewardInfo info = GetStarRewardInfoByIndex(index);
        if (info != null)
        {
            info.m_HasGained = true;
        }
    }

    /// <summary>
    /// The first reward not taken yet (the last one when all are).
    /// </summary>
    public static byte GetCurStarRewardIndex()
    {
        // Rewards are checked in list order: with rewards 1, 2 and 3 and only 1 taken, 2 is
        // returned; if all are taken the result is 3, and an empty list gives 0.
        foreach (LanternStarRewardInfo info in m_StarRewardList)
        {
            if (!info.m_HasGained)
            {
                return info.m_RewardIndex;
            }
        }
        return m_StarRewardList.Count > 0 ? m_StarRewardList[m_StarRewardList.Count - 1].m_RewardIndex : (byte)0;
    }

    /// <summary>
    /// Whether a reward not taken has its stars.
    /// </summary>
    public static bool AchieveStarReward()
    {
        foreach (LanternStarRewardInfo info in m_StarRewardList)
        {
            // For example, 20 stars and an untaken reward needing 15 give true; rewards already
            // taken never count.
            if (!info.m_HasGained && m_StarCount >= info.m_StarDemanded)
            {
                return true;
            }
        }
        return false;
    }

    public static LanternInstanceZoneBriefInfo GetZoneBriefInfoByIndex(byte zoneIndex)
    {
        return m_InstanceZoneList.Find(delegate(LanternInstanceZoneBriefInfo z) { return z.m_ZoneIndex == zoneIndex; });
    }

    public static LanternZoneStageBriefInfo GetStageBriefInfoByIndex(byte stageIndex)
    {
        // With no zone chosen there is nothing to search.
        if (m_CurZoneInfo == null)
        {
            return null;
        }
        return m_CurZoneInfo.m_StageList.Find(delegate(LanternZoneStageBriefInfo s) { return s.m_StageIndex == stageIndex; });
    }

    /// <summary>
    /// Whether the current zone has that stage.
    /// </summary>
    public static bool CheckLanternStageByIndex(byte stageIndex)
    {
        // 0 is never a stage, whatever the zone holds.
        return stageIndex != 0 && GetStageBriefInfoByIndex(stageIndex) != null;
    }

    /// <summary>
    /// The page of the zone list the zone is on, counting from 0 (the first page holds half a page).
    /// </summary>
    public static int GetInstanceZonePage(byte zoneIndex, int perPage)
    {
        int index = m_InstanceZoneList.FindIndex(delegate(LanternInstanceZoneBriefInfo z) { return z.m_ZoneIndex == zoneIndex; });
        // A zone that is not found gives index -1 and page 0. With perPage 6, indexes 0 to 2 are
        // page 0, indexes 3 to 8 are page 1, and index 9 gives (9 - 3) / 6 + 1 = 2. A perPage of 0
        // or less is caught by the second test before any division is made.
        return (index < perPage / 2 || perPage <= 0) ? 0 : (index - perPage / 2) / perPage + 1;
    }

    public static int GetCurZoneStagePageByIndex(byte stageIndex)
    {
        LanternZoneStageBriefInfo stage = GetStageBriefInfoByIndex(stageIndex);
        // Reads the page that GetLanternStagePageList wrote into the stage; the result is 0 when
        // the current zone does not have the stage.
        return stage != null ? stage.m_Page : 0;
    }

    /// <summary>
    /// The current zone's stages by page, maxPerPage a page; each stage learns its page.
    /// </summary>
    public static List<LanternZoneStagePageInfo> GetLanternStagePageList(int maxPerPage)
    {
        List<LanternZoneStagePageInfo> pages = new List<LanternZoneStagePageInfo>();
        // No zone, or a page size of 0 or less, gives an empty list and no division by zero.
        if (m_CurZoneInfo == null || maxPerPage <= 0)
        {
            return pages;
        }
        for (int i = 0; i < m_CurZoneInfo.m_StageList.Count; ++i)
        {
            // A new page starts every maxPerPage stages: 7 stages at 3 a page give pages of 3, 3
            // and 1, with m_Page set to 0, 0, 0, 1, 1, 1 and 2.
            if (i % maxPerPage == 0)
            {
                pages.Add(new LanternZoneStagePageInfo());
            }
            LanternZoneStageBriefInfo stage = m_CurZoneInfo.m_StageList[i];
            // The page is written into the zone's own stage objects, which
            // GetCurZoneStagePageByIndex reads later.
            stage.m_Page = i / maxPerPage;
            pages[pages.Count - 1].m_PageStageList.Add(stage);
        }
        return pages;
    }

    public static void ClearLanternStoryData()
    {
        // New lists are made instead of calling Clear, so lists handed out earlier keep their
        // contents.
        m_StroyNpcList = new List<byte>();
        m_StroyLineList = new List<LanternStroyInfo>();
    }

    public static void ClearLanternStageEndData()
    {
        // The fields go back to their defaults, so a stage end that has not been received reads as
        // unsuccessful and empty.
        m_IsSuc = false;
        m_Star = 0;
        m_Exp = 0;
        m_Money = 0;
        m_HasEndStroy = false;
        m_PlayerScore = new List<LanternStageEndInfo>();
        m_RewardList = new List<RewardItemElem>();
        m_TargetInfo = new List<LanternTargetInfo>();
        m_PieceRewardList = new List<LanternPieceRewardInfo>();
    }

    /// <summary>
    /// Out of the lantern: the zone and stage chosen are forgotten.
    /// </summary>
    public static void ClearLanternData()
    {
        // Stars, crystals, ranks and the zone list are kept; only the choice and the per-stage
        // data are cleared.
        m_CurZoneInfo = null;
        m_CurStageInfo = null;
        m_ChoosedZone = 0;
        m_ChoosedStage = 0;
        m_NewActivedStage = 0;
        // The story and the stage end are reset by the same calls that clear them on their own.
        ClearLanternStoryData();
        ClearLanternStageEndData();
    }
}
