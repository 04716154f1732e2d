/*
 * Reads six consecutive tables from one stream into static storage and serves lookups by ID, item
 * ID, horn type or blessing value. The Load calls must run in file order, since each table starts
 * where the previous one ended. The && chain stops at the first failure, so every later table
 * keeps its previous contents. The two dance group tables are read into temporary tables, then
 * copied into ushort-keyed dictionaries, which the list getters hand out directly.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.GeneEffect;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The effects of EffectInfo.bytes: dance group badges, dance group stage effects, wedding
    /// ring effects, the cloth effect tables, the world channel's horn styles and the wedding scene's
    /// effects, in that order.
    /// </summary>
    public static class EffectInfoMgr
    {
        private static Dictionary<ushort, CTuanhuiBadgeInfo> s_TuanhuiBadges = new Dictionary<ushort, CTuanhuiBadgeInfo>();
        private static Dictionary<ushort, CTuanhuiEffectInfo> s_TuanhuiEffects = new Dictionary<ushort, CTuanhuiEffectInfo>();
        private static StaticDataTable<CWeddingRingEffectInfo> s_RingEffects = new StaticDataTable<CWeddingRingEffectInfo>();
        /// <summary>
        /// Public, and loaded in the middle of the chain, so its own Load must consume exactly its
        /// part of the stream.
        /// </summary>
        public static ClothEffectStaticDataMgr m_ClothEffectStaticDataMgr = new ClothEffectStaticDataMgr();
        private static StaticDataTable<ChatHornInfo> s_ChatHorns = new StaticDataTable<ChatHornInfo>();
        private static StaticDataTable<CWeddingSceneEffectInfo> s_WeddingSceneEffects = new StaticDataTable<CWeddingSceneEffectInfo>();

        public static bool LoadEffectInfo(XQFileStream file)
        {
            StaticDataTable<CTuanhuiBadgeInfo> badges = new StaticDataTable<CTuanhuiBadgeInfo>();
            StaticDataTable<CTuanhuiEffectInfo> effects = new StaticDataTable<CTuanhuiEffectInfo>();
            // A failed table leaves every later one unread, yet the dictionaries below are still
            // rebuilt from whatever badges and effects hold.
            bool bRet = badges.Load(file, "EffectInfoMgr badges")
                && effects.Load(file, "EffectInfoMgr effects")
                && s_RingEffects.Load(file, "EffectInfoMgr rings")
                && m_ClothEffectStaticDataMgr.Load(file)
                && s_ChatHorns.Load(file, "EffectInfoMgr horns")
                && s_WeddingSceneEffects.Load(file, "EffectInfoMgr wedding scene effects");
            // Add throws on a duplicate m_nID, so each ID may appear only once per table.
            s_TuanhuiBadges.Clear();
            foreach (CTuanhuiBadgeInfo info in badges.List)
            {
                s_TuanhuiBadges.Add(info.m_nID, info);
            }
            s_TuanhuiEffects.Clear();
            foreach (CTuanhuiEffectInfo info in effects.List)
            {
                s_TuanhuiEffects.Add(info.m_nID, info);
            }
            return bRet;
        }

        public static CTuanhuiBadgeInfo GetTuanhuiBadgeInfoById(ushort nID)
        {
            CTuanhuiBadgeInfo info;
            // TryGetValue leaves info null for an unknown ID, so callers get null rather than an
            // exception.
            s_TuanhuiBadges.TryGetValue(nID, out info);
            return info;
        }

        public static CTuanhuiEffectInfo GetTuanhuiEffectInfoById(ushort nID)
        {
            CTuanhuiEffectInfo info;
            s_TuanhuiEffects.TryGetValue(nID, out info);
            return info;
        }

        public static Dictionary<ushort, CTuanhuiBadgeInfo> GetTuanhuiBadgeInfoList()
        {
            // Returns the live dictionary, not a copy, so a caller's changes show up in every
            // later lookup.
            return s_TuanhuiBadges;
        }

        public static Dictionary<ushort, CTuanhuiEffectInfo> GetTuanhuiEffectInfoList()
        {
            return s_TuanhuiEffects;
        }

        public static CWeddingRingEffectInfo GetWeddingRingEffectInfoByItemId(uint nItemID)
        {
            return s_RingEffects.Get(nItemID);
        }

        /// <summary>
        /// The horn style's item and effect; null for the classic horn (0).
        /// </summary>
        public static ChatHornInfo GetChatHornInfoByType(byte nHornType)
        {
            return s_ChatHorns.Get(nHornType);
        }

        /// <summary>
        /// The effect of the highest blessing value reached; null below the lowest.
        /// </summary>
        public static CWeddingSceneEffectInfo GetWeddingSceneEffectInfoByBlessValue(uint nBlessValue)
        {
            CWeddingSceneEffectInfo best = null;
            foreach (CWeddingSceneEffectInfo info in s_WeddingSceneEffects.List)
            {
                // Keeps the largest threshold not above the value. With thresholds 100, 500 and
                // 1000, a value of 600 gives the 500 entry and 50 gives null. On equal thresholds
                // the earlier list entry wins because the comparison is strict.
                if (info.m_nBlessValue <= nBlessValue && (best == null || info.m_nBlessValue > best.m_nBlessValue))
                {
                    best = info;
                }
            }
            return best;
        }
    }
}
