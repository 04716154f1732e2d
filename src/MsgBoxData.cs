/*
 * Keeps the client's message-box state in static fields that every caller shares: a capped list of
 * notices, newest first, and, for news and for social entries, an ordered id list, a cache of
 * fetched content by id and a set of ids marked new. SerializeMsgBoxData rebuilds all of it from
 * the login packet. Later server pushes go through the Add, Change and Delete methods. A page asks
 * GetNewsListRange or GetSnsListRange for the ids to show and CheckHasNewsData or CheckHasSnsData
 * for the ids still lacking content, then stores what it fetched with AddNewsInfo or AddSnsInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.MsgBox;

/// <summary>
/// The message box: the notices the game queues for the player (requests to answer, rewards,
/// tips), and the server's news and social entries, of which the ids come first and the content
/// when a page shows them.
/// </summary>
public class MsgBoxData
{
    /// <summary>
    /// Notices with index 0 the newest; Add keeps the count at most MsgBoxConst.MsgBox_MaxNum.
    /// </summary>
    private static List<MsgBoxInfo> s_MsgBoxList = new List<MsgBoxInfo>();

    /// <summary>
    /// News ids in display order. Pushes go to index 0 and GetNewsListRange pages through the list.
    /// </summary>
    private static List<uint> s_NewsIDList = new List<uint>();
    /// <summary>
    /// Fetched news content by id. An id that is in s_NewsIDList but not here still has to be
    /// requested, which CheckHasNewsData reports.
    /// </summary>
    private static Dictionary<uint, MsgNewsInfo> s_NewsInfoDic = new Dictionary<uint, MsgNewsInfo>();
    /// <summary>
    /// Ids pushed or changed since login, read by isNewNews. The login packet's ids are not put
    /// here.
    /// </summary>
    private static HashSet<uint> s_NewNewsIDs = new HashSet<uint>();

    /// <summary>
    /// Social ids in display order, handled the same way as s_NewsIDList.
    /// </summary>
    private static List<uint> s_SnsIDList = new List<uint>();
    /// <summary>
    /// Fetched social content by id. An id missing here still has to be fetched.
    /// </summary>
    private static Dictionary<uint, MsgSnsInfo> s_SnsInfoDic = new Dictionary<uint, MsgSnsInfo>();
    /// <summary>
    /// Social ids pushed or changed since login, read by isNewSns.
    /// </summary>
    private static HashSet<uint> s_NewSnsIDs = new HashSet<uint>();

    /// <summary>
    /// Counts ids, including those whose content has not been fetched yet.
    /// </summary>
    public static int NewsCount
    {
        get { return s_NewsIDList.Count; }
    }

    public static int SnsCount
    {
        get { return s_SnsIDList.Count; }
    }

    /// <summary>
    /// The login's "Notification" packet: the friend requests left for the role while it was away
    /// (count, then role id, name, call-by, call-to, VIP, VIP level of each), then the keys of the
    /// news and social entries (count, then each key as InfoCenterTranFull writes it).
    /// </summary>
    public static void SerializeMsgBoxData(NetReadBuffer buffer)
    {
        // Clearing first makes a second login packet replace the old state rather than add to it.
        // A null buffer therefore leaves everything empty.
        ClearMsgBoxData();
        if (buffer == null)
        {
            return;
        }
        // Friend requests: a ushort count, then the fields of each request in the order read
        // below, which must match the order the server writes them.
        ushort count = buffer.GetUShort();
        for (int i = 0; i < count; i++)
        {
            FriendUIAcceptData data = new FriendUIAcceptData();
            data.m_nRoleId = buffer.GetUInt();
            data.m_strRoleName = buffer.GetPerfixString();
            data.m_CallBy = buffer.GetByte();
            data.m_CallTo = buffer.GetByte();
            data.m_bIsVIP = buffer.GetBool();
            data.m_nVIPLevel = buffer.GetUShort();
            data.m_bInsertMsgBox = true;
            // Each request becomes a notice for the friend-accept window, titled with the display
            // name FriendData gives for that role. Because Add inserts at index 0, the last
            // request read ends up first in the list.
            AddMsg(MsgBoxInfoType.Message, UIFlag.UI_Friend_Accept, data, FriendData.GetFriendDisplayName(data.m_nRoleId, data.m_strRoleName));
        }
        // Second ushort count: the news and social keys. A key of any other type is read and then
        // dropped.
        count = buffer.GetUShort();
        for (int i = 0; i < count; i++)
        {
            InfoCenterTranFull key = new InfoCenterTranFull();
            key.doDecode(buffer);
            if (key.m_nType == (byte)MsgInfoType.News)
            {
                // Appended in packet order, unlike AddNewsMsg, which puts pushed ids at the front.
                s_NewsIDList.Add(key.m_nID);
            }
            else if (key.m_nType == (byte)MsgInfoType.Sns)
            {
                s_SnsIDList.Add(key.m_nID);
            }
        }
    }

    #region message box
    /// <summary>
    /// A notice for the window uiFlag, carrying wndData as that window's data and strTxt as its
    /// text. RequestMsgToServer later casts wndData back according to uiFlag.
    /// </summary>
    public static void AddMsg(MsgBoxInfoType type, UIFlag uiFlag, object wndData, string strTxt)
    {
        MsgBoxInfo info = new MsgBoxInfo();
        info.m_Type = type;
        info.m_UIFlag = uiFlag;
        info.m_WndData = wndData;
        info.m_strTxt = strTxt;
        Add(info);
    }

    /// <summary>
    /// A notice that, when opened, calls functionName on target with the tip.
    /// </summary>
    public static void AddTipMsg(MsgBoxInfoType type, string strTitle, TipInfo tipInfo, GameObject target, string functionName)
    {
        MsgBoxInfo info = new MsgBoxInfo();
        info.m_Type = type;
        // With UIFlag.None, RequestMsgToServer sends nothing for a tip notice.
        info.m_UIFlag = UIFlag.None;
        info.m_WndData = tipInfo;
        info.m_strTxt = strTitle;
        info.m_Target = target;
        info.m_FunctionName = functionName;
        Add(info);
    }

    // The newest first; past the limit the oldest goes.
    private static void Add(MsgBoxInfo info)
    {
        // Stamps the receive time from the local clock.
        info.m_fRevTime = DateTime.Now;
        s_MsgBoxList.Insert(0, info);
        // Example: with the cap at N and N notices held, the new one goes to index 0 and the
        // oldest, now at index N, is dropped, which leaves N.
        if (s_MsgBoxList.Count > MsgBoxConst.MsgBox_MaxNum)
        {
            s_MsgBoxList.RemoveAt(s_MsgBoxList.Count - 1);
        }
    }

    public static void DelMsg(MsgBoxInfo info)
    {
        // Removes by reference. A notice that is not in the list is ignored.
        s_MsgBoxList.Remove(info);
    }

    public static List<MsgBoxInfo> GetMsgBoxList()
    {
        // Returns a copy, so callers can iterate over it while notices are added or deleted.
        return new List<MsgBoxInfo>(s_MsgBoxList);
    }

    /// <summary>
    /// A request dropped from the box unanswered is declined, so that the sender hears of it (a friend request
    /// answered in its window is not declined again).
    /// </summary>
    public static void RequestMsgToServer(MsgBoxInfo info)
    {
        // Only friend and couple requests send a refusal. Every other notice is dropped without
        // any message.
        if (info.m_UIFlag == UIFlag.UI_Friend_Accept)
        {
            FriendUIAcceptData data = info.m_WndData as FriendUIAcceptData;
            // The role id and both call fields sent back are the ones the login packet gave for
            // this request.
            if (data != null && !data.m_bAnswered)
            {
                GameMsg_C2S_RefuseApplication msg = new GameMsg_C2S_RefuseApplication();
                msg.m_nRoleId = data.m_nRoleId;
                msg.m_nCallBy = data.m_CallBy;
                msg.m_nCallTo = data.m_CallTo;
                MainLogic.SendMsg(msg);
            }
        }
        else if (info.m_UIFlag == UIFlag.UI_Couple_Accept)
        {
            CoupleApplyData data = info.m_WndData as CoupleApplyData;
            if (data != null)
            {
                GameMsg_C2S_RefuseCoupleApply msg = new GameMsg_C2S_RefuseCoupleApply();
                msg.m_RoleId = data.m_RoleId;
                // The refusal text is the one CoupleData gives for code 1.
                msg.m_Reason = CoupleData.GetRefuseReason(1);
                MainLogic.SendMsg(msg);
            }
        }
    }
    #endregion

    #region news
    /// <summary>
    /// The ids for one page. GetRange explains how out-of-range bounds are handled.
    /// </summary>
    public static List<uint> GetNewsListRange(int start, int count)
    {
        return GetRange(s_NewsIDList, start, count);
    }

    /// <summary>
    /// Returns, in input order, the ids that have no cached content and must be fetched. An empty
    /// result means the page can show at once. A duplicate id in idList stays duplicated in the
    /// result.
    /// </summary>
    public static List<uint> CheckHasNewsData(List<uint> idList)
    {
        List<uint> noData = new List<uint>();
        for (int i = 0; i < idList.Count; i++)
        {
            if (!s_NewsInfoDic.ContainsKey(idList[i]))
            {
                noData.Add(idList[i]);
            }
        }
        return noData;
    }

    public static MsgNewsInfo GetNewsInfo(uint id)
    {
        MsgNewsInfo info;
        // Null when the content has not been fetched yet or was dropped by ChangeNewsMsg.
        s_NewsInfoDic.TryGetValue(id, out info);
        return info;
    }

    public static bool isNewNews(uint id)
    {
        return s_NewNewsIDs.Contains(id);
    }

    public static void AddNewsInfo(MsgNewsInfo info)
    {
        // Overwrites any earlier content for the same id.
        s_NewsInfoDic[info.m_nID] = info;
    }

    /// <summary>
    /// Removing before inserting means a repeated push moves the id to the front instead of
    /// duplicating it. Only the id is stored here; the content is fetched when a page needs it.
    /// </summary>
    public static void AddNewsMsg(InfoCenterTranFull key)
    {
        s_NewsIDList.Remove(key.m_nID);
        s_NewsIDList.Insert(0, key.m_nID);
        s_NewNewsIDs.Add(key.m_nID);
    }

    // A changed entry is fetched again when shown.
    public static void ChangeNewsMsg(InfoCenterTranFull key)
    {
        // The id keeps its place in the list. Only its cached content goes, and the entry is
        // marked new.
        s_NewsInfoDic.Remove(key.m_nID);
        s_NewNewsIDs.Add(key.m_nID);
    }

    /// <summary>
    /// Drops the id from all three collections, so it neither shows nor keeps stale content.
    /// </summary>
    public static void DeleteNewsMsg(InfoCenterTranFull key)
    {
        s_NewsIDList.Remove(key.m_nID);
        s_NewsInfoDic.Remove(key.m_nID);
        s_NewNewsIDs.Remove(key.m_nID);
    }
    #endregion

    #region sns
    /// <summary>
    /// The social methods below mirror the news methods, working on their own three collections.
    /// </summary>
    public static List<uint> GetSnsListRange(int start, int count)
    {
        return GetRange(s_SnsIDList, start, count);
    }

    public static List<uint> CheckHasSnsData(List<uint> idList)
    {
        List<uint> noData = new List<uint>();
        for (int i = 0; i < idList.Count; i++)
        {
            if (!s_SnsInfoDic.ContainsKey(idList[i]))
            {
                noData.Add(idList[i]);
            }
        }
        return noData;
    }

    public static MsgSnsInfo GetSnsInfo(uint id)
    {
        MsgSnsInfo info;
        s_SnsInfoDic.TryGetValue(id, out info);
        return info;
    }

    public static bool isNewSns(uint id)
    {
        return s_NewSnsIDs.Contains(id);
    }

    public static void AddSnsInfo(MsgSnsInfo info)
    {
        s_SnsInfoDic[info.m_nID] = info;
    }

    public static void AddSnsMsg(InfoCenterTranFull key)
    {
        // As in AddSnsMsg's news counterpart, removing first keeps each pushed id in the list
        // once, at the front.
        s_SnsIDList.Remove(key.m_nID);
        s_SnsIDList.Insert(0, key.m_nID);
        s_NewSnsIDs.Add(key.m_nID);
    }

    public static void ChangeSnsMsg(InfoCenterTranFull key)
    {
        // The cached content is dropped, the id keeps its place, and the entry is marked new.
        s_SnsInfoDic.Remove(key.m_nID);
        s_NewSnsIDs.Add(key.m_nID);
    }

    public static void DeleteSnsMsg(InfoCenterTranFull key)
    {
        s_SnsIDList.Remove(key.m_nID);
        s_SnsInfoDic.Remove(key.m_nID);
        s_NewSnsIDs.Remove(key.m_nID);
    }
    #endregion

    /// <summary>
    /// Walks from start for count items and stops at the end of the list. Negative indices are
    /// skipped rather than clamped, so start -2 with count 5 over ten ids yields ids 0 to 2, three
    /// items. A start past the end, or a count of 0 or less, gives an empty list.
    /// </summary>
    private static List<uint> GetRange(List<uint> list, int start, int count)
    {
        List<uint> range = new List<uint>();
        for (int i = start; i < start + count && i < list.Count; i++)
        {
            if (i >= 0)
            {
                range.Add(list[i]);
            }
        }
        return range;
    }

    /// <summary>
    /// Empties all seven collections. SerializeMsgBoxData calls it first.
    /// </summary>
    public static void ClearMsgBoxData()
    {
        s_MsgBoxList.Clear();
        s_NewsIDList.Clear();
        s_NewsInfoDic.Clear();
        s_NewNewsIDs.Clear();
        s_SnsIDList.Clear();
        s_SnsInfoDic.Clear();
        s_NewSnsIDs.Clear();
    }
}

