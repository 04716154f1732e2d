/*
 * Holds the cloth effect tables read from one file and the lookups built over them. Load reads
 * five tables in a fixed order from the same file object. It then indexes the effects by the item
 * that carries them and groups them by suit and level into ClothEffectSuitMgr objects. The other
 * methods are lookups over those tables and indexes, which are rebuilt on every Load.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;

namespace PrideLor.Client.Data.ClothEffect
{
    /// <summary>
    /// One suit's cloth effects by level.
    /// </summary>
    public class ClothEffectSuitMgr
    {
        /// <summary>
        /// Maps each level to the effects at that level, with each list kept in the order the
        /// effects were added.
        /// </summary>
        private Dictionary<ushort, List<ClothEffectInfo>> m_DicClothEffectInfo = new Dictionary<ushort, List<ClothEffectInfo>>();

        public Dictionary<ushort, List<ClothEffectInfo>> DicClothEffectInfo
        {
            // The live dictionary is returned, so a caller's changes show up in later suit counts
            // and type lists.
            get { return m_DicClothEffectInfo; }
        }

        public void Add(ClothEffectInfo info)
        {
            // A level's list is created the first time an effect with that level arrives.
            if (!m_DicClothEffectInfo.ContainsKey(info.m_Level))
            {
                m_DicClothEffectInfo.Add(info.m_Level, new List<ClothEffectInfo>());
            }
            m_DicClothEffectInfo[info.m_Level].Add(info);
        }
    }

    /// <summary>
    /// The cloth effect tables of EffectInfo.bytes, read after its other effects: effects,
    /// level-ups, suits, combined effects and the colours' preview clothes.
    /// </summary>
    public class ClothEffectStaticDataMgr
    {
        private StaticDataTable<ClothEffectInfo> m_Effects = new StaticDataTable<ClothEffectInfo>();
        private StaticDataTable<ClothEffectLevelUpInfo> m_LevelUps = new StaticDataTable<ClothEffectLevelUpInfo>();
        private StaticDataTable<ClothEffectSuitInfo> m_Suits = new StaticDataTable<ClothEffectSuitInfo>();
        private StaticDataTable<CombinationalEffectInfo> m_Combinationals = new StaticDataTable<CombinationalEffectInfo>();
        private StaticDataTable<ClothEffectColorInfo> m_Colors = new StaticDataTable<ClothEffectColorInfo>();
        private Dictionary<uint, ClothEffectInfo> m_EffectsByItem = new Dictionary<uint, ClothEffectInfo>();
        private Dictionary<uint, ClothEffectSuitMgr> m_SuitMgrs = new Dictionary<uint, ClothEffectSuitMgr>();

        public bool Load(XQFileStream file)
        {
            // The && chain stops at the first table that fails, so the tables after it stay unread
            // and Load returns false.
            bool bRet = m_Effects.Load(file, "ClothEffectStaticDataMgr effects")
                && m_LevelUps.Load(file, "ClothEffectStaticDataMgr level-ups")
                && m_Suits.Load(file, "ClothEffectStaticDataMgr suits")
                && m_Combinationals.Load(file, "ClothEffectStaticDataMgr combined effects")
                && m_Colors.Load(file, "ClothEffectStaticDataMgr colours");
            // The indexes are rebuilt from whatever the effects table holds, even when a later
            // table failed.
            m_EffectsByItem.Clear();
            m_SuitMgrs.Clear();
            foreach (ClothEffectInfo info in m_Effects.List)
            {
                // An item id of zero counts as no item. When two effects name the same item, the
                // later one wins.
                if (info.m_RelatedItemId != 0)
                {
                    m_EffectsByItem[info.m_RelatedItemId] = info;
                }
                // Each suit id, zero included, gets one manager the first time an effect names it.
                if (!m_SuitMgrs.ContainsKey(info.m_SuitID))
                {
                    m_SuitMgrs.Add(info.m_SuitID, new ClothEffectSuitMgr());
                }
                m_SuitMgrs[info.m_SuitID].Add(info);
            }
            return bRet;
        }

        public ClothEffectInfo GetClothEffectInfoByEffectId(uint nEffectId)
        {
            return m_Effects.Get(nEffectId);
        }

        /// <summary>
        /// The effect a seal item carries.
        /// </summary>
        public ClothEffectInfo GetClothEffectInfoByItemId(uint nItemId)
        {
            ClothEffectInfo info;
            // An unknown item leaves info at its default value, null.
            m_EffectsByItem.TryGetValue(nItemId, out info);
            return info;
        }

        public ClothEffectLevelUpInfo GetLevelUpInfo(uint nEffectId)
        {
            return m_LevelUps.Get(nEffectId);
        }

        /// <summary>
        /// The combined effects that name this effect among their members.
        /// </summary>
        public List<CombinationalEffectInfo> GetClothEffectCombinationalEffectInfo(uint nEffectId)
        {
            // Scans every combined effect and builds a new list on each call. The list is empty
            // when no combined effect names this effect.
            List<CombinationalEffectInfo> list = new List<CombinationalEffectInfo>();
            foreach (CombinationalEffectInfo info in m_Combinationals.List)
            {
                if (info.m_ListCombinationaMember.Contains(nEffectId))
                {
                    list.Add(info);
                }
            }
            return list;
        }

        public List<ClothEffectSuitInfo> ListSuitInfo()
        {
            return m_Suits.List;
        }

        public ClothEffectSuitInfo GetSuitInfoBySuitId(uint nSuitId)
        {
            return m_Suits.Get(nSuitId);
        }

        public ClothEffectSuitMgr GetSuitMgr(uint nSuitId)
        {
            ClothEffectSuitMgr mgr;
            m_SuitMgrs.TryGetValue(nSuitId, out mgr);
            return mgr;
        }

        /// <summary>
        /// How many cloth effects the suit has, at every level.
        /// </summary>
        public uint GetSuitCount(uint nSuitId)
        {
            // A suit with no effects, or an unknown suit id, gives 0. Levels 1 and 2 holding 3 and
            // 2 effects give 5.
            uint nCount = 0;
            ClothEffectSuitMgr mgr = GetSuitMgr(nSuitId);
            if (mgr != null)
            {
                foreach (List<ClothEffectInfo> list in mgr.DicClothEffectInfo.Values)
                {
                    nCount += (uint)list.Count;
                }
            }
            return nCount;
        }

        /// <summary>
        /// The cloth positions the suit's effects show on.
        /// </summary>
        public List<ItemCloth_Type> GetSuitClothTypeList(uint nSuitId)
        {
            List<ItemCloth_Type> list = new List<ItemCloth_Type>();
            ClothEffectSuitMgr mgr = GetSuitMgr(nSuitId);
            if (mgr != null)
            {
                foreach (List<ClothEffectInfo> effects in mgr.DicClothEffectInfo.Values)
                {
                    foreach (ClothEffectInfo info in effects)
                    {
                        // Each cloth type appears once, in the order it is first met across the
                        // levels.
                        if (!list.Contains((ItemCloth_Type)info.m_ItemClothType))
                        {
                            list.Add((ItemCloth_Type)info.m_ItemClothType);
                        }
                    }
                }
            }
            return list;
        }

        public ClothEffectColorInfo GetClothEffectColorInfo(uint nColor)
        {
            return m_Colors.Get(nColor);
        }
    }
}
