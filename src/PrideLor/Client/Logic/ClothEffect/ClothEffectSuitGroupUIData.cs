/*
 * UI records for cloth effect combination groups. ClothEffect_GroupUIInfo is built from a group's
 * configured members, with one ClothEffect_GroupItemUIInfo per member, each starting unequipped.
 * OnEquipItem then marks the member with the same cloth type as equipped at the given level. It
 * counts that member as complete when the level equals the member's configured level.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network.Player;
using System;

namespace PrideLor.Client.Logic.ClothEffect
{
    public class ClothEffect_GroupItemUIInfo
    {
        public UInt16 m_ClothType = 0;
        public bool m_bEquip = false;
        public string m_EffectName = string.Empty;
        public UInt16 m_CurLevel = 0;
        public UInt16 m_MaxLevel = 0;

        public ClothEffect_GroupItemUIInfo()
        {
        }

        public override string ToString()
        {
            return string.Format("ClothType : {0},m_bEquip : {1},EffectName : {2},curLevel: {3},MaxLevel: {4}",
                m_ClothType, m_bEquip, m_EffectName, m_CurLevel, m_MaxLevel);
        }
    }

    public class ClothEffect_GroupUIInfo
    {
        public UInt32 m_GroupId = 0;
        public List<ClothEffect_GroupItemUIInfo> m_ListItemInfo = new List<ClothEffect_GroupItemUIInfo>();
        public Int32 m_CompleteNum = 0;
        public Int32 m_TotalCount = 0;
        public string m_Title = string.Empty;

        /// <summary>
        /// Each item's name comes from the related item when ItemDataMgr finds it, and otherwise
        /// from the effect itself.
        /// </summary>
        public ClothEffect_GroupUIInfo(string title, List<ClothEffectInfo> listClothEffectInfo, int groupCount)
        {
            m_Title = title;
            // groupCount can exceed the number of items listed when some configured members were
            // not found.
            m_TotalCount = groupCount;
            for (int i = 0; i < listClothEffectInfo.Count; ++i)
            {
                ClothEffect_GroupItemUIInfo itemInfo = new ClothEffect_GroupItemUIInfo();
                itemInfo.m_MaxLevel = listClothEffectInfo[i].m_Level;
                CItemInfo item = ItemDataMgr.GetByID(listClothEffectInfo[i].m_RelatedItemId);
                if (item != null)
                {
                    itemInfo.m_EffectName = item.m_strName;
                }
                else
                {
                    itemInfo.m_EffectName = listClothEffectInfo[i].m_EffectName;
                }
                itemInfo.m_ClothType = listClothEffectInfo[i].m_ItemClothType;
                m_ListItemInfo.Add(itemInfo);
            }
        }

        /// <summary>
        /// Only the first item with a matching cloth type is updated. For a member at level 3,
        /// equipping a level-3 effect sets m_CurLevel to 3 and adds 1 to m_CompleteNum, while a
        /// level-2 effect marks it equipped without counting it. Repeating a call for the same item
        /// counts it again.
        /// </summary>
        public void OnEquipItem(ClothEffectInfo effectInfo)
        {
            for (int i = 0; i < m_ListItemInfo.Count; ++ i)
            {
                if (m_ListItemInfo[i].m_ClothType == effectInfo.m_ItemClothType)
                {
                    m_ListItemInfo[i].m_CurLevel = effectInfo.m_Level;
                    m_ListItemInfo[i].m_bEquip = true;
                    if (m_ListItemInfo[i].m_MaxLevel == effectInfo.m_Level)
                    {
                        m_CompleteNum++;
                    }
                    break;
                }
            }
        }

        public override string ToString()
        {
            string buffer = string.Empty;
            // Fields are joined without separators.
            buffer += "Title : " + m_Title;
            buffer += "Group Id : " + m_GroupId;
            for (int i = 0; i < m_ListItemInfo.Count; ++i)
            {
                buffer += m_ListItemInfo[i].ToString();
            }

            return buffer;
        }
    }
}
