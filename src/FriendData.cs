using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Friend;

/// <summary>
/// The role's friends, blacklist and recent play/chat mates as the server lists them, the last
/// search's choices and results, and the nearby players.
/// </summary>
public class FriendData
{
    public static List<FriendInfo> m_FriendList = new List<FriendInfo>();
    public static List<FriendInfo> m_BlackList = new List<FriendInfo>();
    public static List<FriendInfo> m_PlayMateList = new List<FriendInfo>();
    public static List<FriendInfo> m_ChatMateList = new List<FriendInfo>();

    public static List<NearbyPlayer> m_nearbyPlayerList = new List<NearbyPlayer>();
    public static Vector2 m_OwnPlayerPostion = Vector2.zero;

    public static FindFriendType m_searchCurrentType = FindFriendType.ID;
    public static byte[] m_searchCurrentItems = new byte[(int)FindFriendNameType.Max];
    public static List<SearchItemInfo> m_SearchFirst = new List<SearchItemInfo>();
    public static Dictionary<FindFriendNameType, List<SearchItemInfo>> m_DicSearchSecondLevel = new Dictionary<FindFriendNameType, List<SearchItemInfo>>();

    // The tip of each FriendRelationName, as the apply screen names the two sides of a relation.
    private static readonly string[] s_RelNameTips = new string[] {
        "Fri_Default", "Fri_Brother1", "Fri_Brother2", "Fri_Sister1", "Fri_Sister2", "Fri_Gang1", "Fri_Gang2",
        "Fri_Teacher1", "Fri_Teacher2", "Fri_Ds1", "Fri_Ds2", "Fri_Star1", "Fri_Star2" };

    private static FriendInfo Find(List<FriendInfo> list, uint roleId)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].m_nRoleID == roleId)
            {
                return list[i];
            }
        }
        return null;
    }

    private static FriendInfo Remove(List<FriendInfo> list, uint roleId)
    {
        FriendInfo info = Find(list, roleId);
        if (info != null)
        {
            list.Remove(info);
        }
        return info;
    }

    // A listed role takes the new record's values; an unlisted one is added.
    private static void Update(List<FriendInfo> list, FriendInfo info)
    {
        FriendInfo old = Find(list, info.m_nRoleID);
        if (old != null)
        {
            old.CopyFrom(info);
        }
        else
        {
            list.Add(info);
        }
    }

    public static bool IsInFriendList(uint roleId)
    {
        return Find(m_FriendList, roleId) != null;
    }

    public static bool IsInBlackList(uint roleId)
    {
        return Find(m_BlackList, roleId) != null;
    }

    public static FriendInfo GetFriend(uint roleId)
    {
        return Find(m_FriendList, roleId);
    }

    public static FriendInfo GetBlackFriend(uint roleId)
    {
        return Find(m_BlackList, roleId);
    }

    public static void AddFriendList(FriendInfo info)
    {
        Update(m_FriendList, info);
    }

    public static void AddBlackList(FriendInfo info)
    {
        Update(m_BlackList, info);
    }

    public static FriendInfo RemoveFromFriendList(uint roleId)
    {
        return Remove(m_FriendList, roleId);
    }

    public static FriendInfo RemoveFromBlackList(uint roleId)
    {
        return Remove(m_BlackList, roleId);
    }

    /// <summary>
    /// New state of a friend; a role not on the list is not added by it.
    /// </summary>
    public static void UpdateFriendList(FriendInfo info)
    {
        FriendInfo old = Find(m_FriendList, info.m_nRoleID);
        if (old != null)
        {
            old.CopyFrom(info);
        }
    }

    public static void UpdateBlackList(FriendInfo info)
    {
        Update(m_BlackList, info);
    }

    public static void UpdatChatMate(FriendInfo info)
    {
        Update(m_ChatMateList, info);
    }

    public static void UpdatePlayMate(FriendInfo info)
    {
        Update(m_PlayMateList, info);
    }

    /// <summary>
    /// A friend shows under the note the role gave it; anyone else under the name given.
    /// </summary>
    public static string GetFriendDisplayName(uint roleId, string strName)
    {
        FriendInfo info = Find(m_FriendList, roleId);
        if (info != null && !string.IsNullOrEmpty(info.m_strNotes))
        {
            return info.m_strNotes;
        }
        return strName;
    }

    public static string GetFriendDisplayName(FriendInfo info)
    {
        return GetFriendDisplayName(info.m_nRoleID, info.m_strRoleName);
    }

    public static string GetRelNameTipString(FriendRelationName relName)
    {
        int index = (int)relName - 1;
        if (index < 0 || index >= s_RelNameTips.Length)
        {
            index = 0;
        }
        return SystemTips.GetTipsContent(s_RelNameTips[index]);
    }

    /// <summary>
    /// Whether two roles of these sexes can take the relation: brothers are two boys, sisters two
    /// girls, a brother and a sister a boy and a girl; the rest suit anyone.
    /// </summary>
    public static bool IsExitRelationship(FriendRelation relation, bool selfIsBoy, bool friendIsBoy)
    {
        switch (relation)
        {
            case FriendRelation.None:
                return false;
            case FriendRelation.BrotherAndBrother:
                return selfIsBoy && friendIsBoy;
            case FriendRelation.SisterAndSister:
                return !selfIsBoy && !friendIsBoy;
            case FriendRelation.BrotherAndSister:
            case FriendRelation.SisterAndBrother:
                return selfIsBoy != friendIsBoy;
        }
        return true;
    }

    public static void ClearFriendCache()
    {
        m_FriendList.Clear();
        m_BlackList.Clear();
        m_PlayMateList.Clear();
        m_ChatMateList.Clear();
        m_nearbyPlayerList.Clear();
        m_SearchFirst.Clear();
        m_DicSearchSecondLevel.Clear();
    }
}
