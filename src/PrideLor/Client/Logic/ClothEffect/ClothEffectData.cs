/*
 * Turns equipped cloth effect ids into per-group UI data and supplies suit progress, sprite names
 * and suit display data, all read from the shared static cloth effect tables. ParseClothEffectInfo
 * walks each effect's level-up chain through GetNextLevelList and collects every combination group
 * those levels belong to via GetGroupUIInfo. It merges duplicate groups by id and marks the effect
 * as equipped in each one. GetSuitData combines GetSuitProgress with per-color progress into a
 * fresh ClothEffectSuitData.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Data.Item;
using UnityEngine;

namespace PrideLor.Client.Logic.ClothEffect
{
    public class ClothEffectData
    {
        public ClothEffectData() { }

        #region 合成人物信息
        /// <summary>
        /// 解析玩家服装效果
        /// </summary>
        public static List<ClothEffect_GroupUIInfo> ParseClothEffectInfo(List<UInt32> listEffectInfo)
        {
            ClothEffectStaticDataMgr clothEffectMgr = EffectInfoMgr.m_ClothEffectStaticDataMgr;
            // Keyed by group id, so a group reached from several equipped effects, or from several
            // levels of one chain, is kept once. The first instance built is kept and later ones
            // are dropped, but each occurrence still applies OnEquipItem to the kept instance.
            Dictionary<UInt32, ClothEffect_GroupUIInfo> map = new Dictionary<uint, ClothEffect_GroupUIInfo>();
            List<ClothEffect_GroupUIInfo> listGroupInfoRet = new List<ClothEffect_GroupUIInfo>();
            for (int i = 0; i < listEffectInfo.Count; ++i)
            {
                List<ClothEffect_GroupUIInfo> listGroupInfo = GetGroupUIInfo(listEffectInfo[i]);
                for (int j = 0; j < listGroupInfo.Count; ++j)
                {
                    // This lookup does not depend on j. When it returns null, none of the effect's
                    // groups are added, so an unknown effect id contributes nothing.
                    ClothEffectInfo effectInfo = clothEffectMgr.GetClothEffectInfoByEffectId(listEffectInfo[i]);
                    if (effectInfo != null)
                    {
                        if (!map.ContainsKey(listGroupInfo[j].m_GroupId))
                        {
                            map.Add(listGroupInfo[j].m_GroupId, listGroupInfo[j]);
                        }
                        // OnEquipItem matches by cloth type and counts a member as complete only
                        // when the equipped level equals that member's configured level.
                        map[listGroupInfo[j].m_GroupId].OnEquipItem(effectInfo);
                    }
                }
            }

            // Dictionary order is not defined, so callers should not rely on the order of the
            // returned groups.
            foreach (ClothEffect_GroupUIInfo groupInfo in map.Values)
            {
                listGroupInfoRet.Add(groupInfo);
            }
            return listGroupInfoRet;
        }

        /// <summary>
        /// For effect 1 whose chain is 1 then 2, the groups configured for both ids are returned.
        /// One effect can therefore yield several groups, including the same group more than once.
        /// </summary>
        private static List<ClothEffect_GroupUIInfo> GetGroupUIInfo(uint effectId)
        {
            List<ClothEffect_GroupUIInfo> listGroupInfo = new List<ClothEffect_GroupUIInfo>();
            ClothEffectStaticDataMgr clothEffectMgr = EffectInfoMgr.m_ClothEffectStaticDataMgr;
            List<UInt32> listLevel = new List<uint>();
            GetNextLevelList(listLevel, effectId);
            for (int i = 0; i < listLevel.Count; ++i)
            {
                List<CombinationalEffectInfo> listCombinationalEffect = clothEffectMgr.GetClothEffectCombinationalEffectInfo(listLevel[i]);
                for (int j = 0; j < listCombinationalEffect.Count; ++j)
                {
                    CombinationalEffectInfo combinationalInfo = listCombinationalEffect[j];
                    List<ClothEffectInfo> listClothCombinationalInfo = new List<ClothEffectInfo>();
                    // count is the configured member total, but only members found in the table
                    // become items, so a group can report more members than it lists.
                    int count = combinationalInfo.m_ListCombinationaMember.Count;
                    for (int k = 0; k < count; ++k)
                    {
                        ClothEffectInfo clothEffectInfo = clothEffectMgr.GetClothEffectInfoByEffectId(combinationalInfo.m_ListCombinationaMember[k]);
                        if (clothEffectInfo != null)
                        {
                            listClothCombinationalInfo.Add(clothEffectInfo);
                        }
                    }
                    ClothEffect_GroupUIInfo groupInfo = new ClothEffect_GroupUIInfo(combinationalInfo.m_CombinationalEffectName,
                        listClothCombinationalInfo, count);
                    groupInfo.m_GroupId = combinationalInfo.m_CombinationaID;
                    listGroupInfo.Add(groupInfo);
                }
            }
            
            return listGroupInfo;
        }

        /// <summary>
        /// Appends the id and recurses on its next level until GetLevelUpInfo returns null; for 1
        /// leveling to 2, with 2 having no next level, the list becomes [1, 2]. The caller supplies
        /// and owns the list.
        /// </summary>
        public static void GetNextLevelList(List<UInt32> listNextLevel, UInt32 effectID)
        {
            listNextLevel.Add(effectID);
            ClothEffectLevelUpInfo levelInfo = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetLevelUpInfo(effectID);
            if (levelInfo != null)
            {
                GetNextLevelList(listNextLevel, levelInfo.m_NextLevelEffectId);
            }
        }
        #endregion

        /// <summary>
        /// Integer percent of completed suit pieces, capped at 100; for example, 3 of 8 gives 300 /
        /// 8 = 37. A null progress record or a suit count of 0 gives 0.
        /// </summary>
        public static uint GetSuitProgress(UInt32 suitId, ClothEffectHandbookProgress handbookProgressInfo)
        {
            uint progress = 0;
            if (handbookProgressInfo != null)
            {
                uint totalCount = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetSuitCount(suitId);
                if (totalCount != 0)
                {
                    progress = handbookProgressInfo.m_CompleteCount * 100 / totalCount;
                    if (progress > 100)
                    {
                        progress = 100;
                    }
                    if (progress < 0)
                    {
                        progress = 0;
                    }
                }
            }
            return progress;
        }

        /// <summary>
        /// Four cloth types have their own sprite name; every other value falls back to the last
        /// name.
        /// </summary>
        public static string GetSealPartSpriteName(ItemCloth_Type clothType)
        {
            if (clothType == ItemCloth_Type.ItemCloth_Type_HAIR)
            {
                return "fys_tou";
            }
            else if (clothType == ItemCloth_Type.ItemCloth_Type_Body)
            {
                return "fys_shangyi";
            }
            else if (clothType == ItemCloth_Type.ItemCloth_Type_Leg)
            {
                return "fys_kuzi";
            }
            else if (clothType == ItemCloth_Type.ItemCloth_Type_Feet)
            {
                return "fys_jiao";
            }
            else
            {
                return "fys_quanshen";
            }
        }

        /// <summary>
        /// The seven colors map in order to star1 through star7; any other value gets the fallback
        /// name.
        /// </summary>
        public static string GetClothColorSpriteName(ClothEffectSevenColorType color)
        {
            if (color == ClothEffectSevenColorType.Red)
            {
                return "star1";
            }
            else if (color == ClothEffectSevenColorType.Orange)
            {
                return "star2";
            }
            else if (color == ClothEffectSevenColorType.Yellow)
            {
                return "star3";
            }
            else if (color == ClothEffectSevenColorType.Green)
            {
                return "star4";
            }
            else if (color == ClothEffectSevenColorType.Cyanogen)
            {
                return "star5";
            }
            else if (color == ClothEffectSevenColorType.Blue)
            {
                return "star6";
            }
            else if (color == ClothEffectSevenColorType.Purple)
            {
                return "star7";
            }
            return "dengji_xing";
        }

        /// <summary>
        /// Always returns a new object carrying suitInfo, even when suitInfo is null. Progress and
        /// color slots stay 0 unless suitInfo and colorInfo are both present, and the color slots
        /// also need sevenColorProgress.
        /// </summary>
        public static ClothEffectSuitData GetSuitData(ClothEffectSuitInfo suitInfo, ClothEffectHandbookProgress colorInfo,
            ClothEffectSevenColorProgress sevenColorProgress)
        {
            ClothEffectSuitData data = new ClothEffectSuitData();

            data.SuitInfo = suitInfo;

            if (suitInfo != null && colorInfo != null)
            {
                uint progress = GetSuitProgress(suitInfo.m_SuitID, colorInfo);
                if (progress > 0)
                {
                    data.m_Progress = progress;
                }
                if (sevenColorProgress != null)
                {
                    for (int k = 0; k < data.m_RainbowProcess.Length; ++k)
                    {
                        // Slot k reads the color whose enum value is k + 1; colors absent from the
                        // dictionary leave their slot at 0.
                        ClothEffectSevenColorType rainbowLevel = (ClothEffectSevenColorType)(k + 1);
                        if (sevenColorProgress.mDicColorProcess.ContainsKey(rainbowLevel))
                        {
                            data.m_RainbowProcess[k] = sevenColorProgress.mDicColorProcess[rainbowLevel];
                        }
                    }
                }
            }

            return data;
        }
    }
}
