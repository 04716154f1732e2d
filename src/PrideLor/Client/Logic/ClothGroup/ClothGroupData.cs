/*
 * Holds the outfit state in static fields that server reply handlers update: the group list, the
 * worn group, each group's clothes and name, and the last refusal. Group lookups scan the list by
 * m_nGroupID, so a reply naming an unknown group changes nothing.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Item;

namespace PrideLor.Client.Logic.ClothGroup
{
    /// <summary>
    /// The role's saved outfits: which one is worn, what each holds and is called, and the clothes
    /// the server refused in the last change.
    /// </summary>
    public class ClothGroupData
    {
        public static byte m_nCurGroup = 0;
        public static List<ClothGroupInfo> m_listClothGroup = new List<ClothGroupInfo>();
        public static string m_strError = string.Empty;
        public static List<ClothGroupErrorInfo> m_listClothError = new List<ClothGroupErrorInfo>();

        public static ClothGroupInfo GetClothGroup(byte groupId)
        {
            // Linear scan. The first group with the ID wins, and null means none.
            for (int i = 0; i < m_listClothGroup.Count; i++)
            {
                if (m_listClothGroup[i].m_nGroupID == groupId)
                {
                    return m_listClothGroup[i];
                }
            }
            return null;
        }

        public static void SerializeClothGroup(GameMsg_S2C_GetClothGroups msg)
        {
            m_nCurGroup = msg.m_nCurGroup;
            // Keeps the message's list object itself, so later edits through GetClothGroup change
            // that same list.
            m_listClothGroup = msg.m_listClothGroup;
        }

        public static void SelectClothGroup(GameMsg_S2C_SelectClothGroupRes msg)
        {
            m_nCurGroup = msg.m_nSelectGroup;
        }

        public static void UpdateClothGroupInfo(GameMsg_S2C_UpdateClothGroupRes msg)
        {
            m_strError = string.Empty;
            // A successful update clears the previous refusal. Clear empties the list object
            // currently stored, which after SetErrorCloth is the one the caller passed.
            m_listClothError.Clear();
            ClothGroupInfo group = GetClothGroup(msg.m_nUpdateGroup);
            if (group != null)
            {
                group.m_listClothInfo = msg.m_listClothInfo;
            }
        }

        public static void SetErrorCloth(string strError, List<ClothGroupErrorInfo> listClothError)
        {
            m_strError = strError;
            // Stores the caller's list by reference rather than copying it.
            m_listClothError = listClothError;
        }

        public static void UpdateClothGroupName(GameMsg_S2C_UpdateClothGroupNameRes msg)
        {
            ClothGroupInfo group = GetClothGroup(msg.m_nUpdateGroup);
            if (group != null)
            {
                group.m_strGroupName = msg.m_strNewName;
            }
        }
    }
}
