using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Divorce;
using PrideLor.Client.Network.Room;

/// <summary>
/// A role of the divorce animation and the model made for it.
/// </summary>
public class DivorcePlayerInfo
{
    public RoomPlayerInfo m_Info = null;
    public NewPlayer m_Player = null;
}

/// <summary>
/// The divorce a married role is going through: its state (0 none, 1 in progress, 2 completed),
/// the ex-partner, who has signed, the actions so far (the main ones and the chat and gifts), the
/// rules and items the login's couple data names, and the roles of the divorce animation.
/// </summary>
public class DivorceData
{
    public static int m_DivorceState = 0;
    public static uint m_ExRoleId = 0;
    public static string m_ExName = string.Empty;
    // The role that filed the divorce; only it may take it back.
    public static uint m_DivorceeID = 0;
    public static bool m_MaleHasSign = false;
    public static bool m_FemaleHasSign = false;
    // In a couple of one sex, the role that plays the bride's part.
    public static uint m_SmallRoleId = 0;

    public static string m_DivorceRule = string.Empty;
    public static uint m_DivorceItemID = 0;
    public static uint m_CompulsoryItemID = 0;
    public static uint m_RemarryRate = 0;
    private static List<uint> s_GiftList = new List<uint>();
    private static List<string> s_MusicList = new List<string>();
    private static int s_nMusicIndex = 0;

    public static List<DivorceActionInfo> m_AllDivorceActList = new List<DivorceActionInfo>();
    public static List<DivorceActionInfo> m_MainDivorceActList = new List<DivorceActionInfo>();
    public static List<DivorceActionInfo> m_SubDivorceActList = new List<DivorceActionInfo>();

    public static bool m_IsCreatingRoom = false;
    public static DivorcePlayerInfo m_MalePlayer = new DivorcePlayerInfo();
    public static DivorcePlayerInfo m_FemalePlayer = new DivorcePlayerInfo();
    public static DivorcePlayerInfo m_ThirdPlayer = new DivorcePlayerInfo();
    public static bool m_NeedThirdPlayer = false;

    /// <summary>
    /// The divorce part of the login's "Couple" packet: state, ex-partner id and name, the filer,
    /// both signs, the smaller role, the two items, the remarry rate, the gifts, the music.
    /// </summary>
    public static void SerializeDivorceData(NetReadBuffer buffer)
    {
        m_DivorceState = buffer.GetByte();
        m_ExRoleId = buffer.GetUInt();
        m_ExName = buffer.GetPerfixString();
        m_DivorceeID = buffer.GetUInt();
        m_MaleHasSign = buffer.GetBool();
        m_FemaleHasSign = buffer.GetBool();
        m_SmallRoleId = buffer.GetUInt();
        m_DivorceItemID = buffer.GetUInt();
        m_CompulsoryItemID = buffer.GetUInt();
        m_RemarryRate = buffer.GetUInt();
        s_GiftList.Clear();
        ushort count = buffer.GetUShort();
        for (int i = 0; i < count; i++)
        {
            s_GiftList.Add(buffer.GetUInt());
        }
        s_MusicList.Clear();
        count = buffer.GetUShort();
        for (int i = 0; i < count; i++)
        {
            s_MusicList.Add(buffer.GetPerfixString());
        }
        m_DivorceRule = SystemTips.GetTipsContent("Divorce_Rule");
    }

    /// <summary>
    /// One action of the divorce, as it happens or as the login replays it: chat and gifts go to
    /// the chat list, the rest to the main list and move the divorce on.
    /// </summary>
    public static void AddDivorceActionInfo(GameMsg_S2C_ReciveDivorceAction msg)
    {
        DivorceActionInfo info = msg.m_ActInfo;
        m_AllDivorceActList.Add(info);
        DivorceActionType actionType = (DivorceActionType)info.m_ActionType;
        if (actionType == DivorceActionType.DA_Chat || actionType == DivorceActionType.DA_Gift)
        {
            m_SubDivorceActList.Add(info);
            return;
        }
        m_MainDivorceActList.Add(info);

        bool bSenderIsMe = NewPlayer.MainPlayer != null && info.m_SenderID == NewPlayer.MainPlayer.RoleAttr.RoleID;
        if (!bSenderIsMe)
        {
            m_ExRoleId = info.m_SenderID;
            m_ExName = info.m_SenderName;
        }
        bool bSenderIsMale = m_SmallRoleId != 0 ? info.m_SenderID != m_SmallRoleId : info.m_SenderSex == (byte)Sex_Type.Male;
        switch (actionType)
        {
            case DivorceActionType.DA_RequestDivorce:
                m_DivorceState = 1;
                m_DivorceeID = info.m_SenderID;
                SetSign(bSenderIsMale);
                break;
            case DivorceActionType.DA_CancelDivorce:
                m_DivorceState = 0;
                m_DivorceeID = 0;
                m_MaleHasSign = false;
                m_FemaleHasSign = false;
                break;
            case DivorceActionType.DA_AgreeDivorce:
                m_DivorceState = 2;
                SetSign(bSenderIsMale);
                break;
            default:
                m_DivorceState = 2;
                break;
        }
    }

    private static void SetSign(bool bMale)
    {
        if (bMale)
        {
            m_MaleHasSign = true;
        }
        else
        {
            m_FemaleHasSign = true;
        }
    }

    public static List<uint> GetGiftList()
    {
        return s_GiftList;
    }

    /// <summary>
    /// The divorce music in turn; empty when there is none.
    /// </summary>
    public static string GetNextMusicName()
    {
        if (s_MusicList.Count == 0)
        {
            return string.Empty;
        }
        string name = s_MusicList[s_nMusicIndex % s_MusicList.Count];
        s_nMusicIndex = (s_nMusicIndex + 1) % s_MusicList.Count;
        return name;
    }

    /// <summary>
    /// The roles of the divorce animation: the husband's part, the wife's part and, when a third
    /// role came between them, that one.
    /// </summary>
    public static void SerializeDivorceAnimationData(DivorceRoomInfo room)
    {
        DestroyAnimationPlayers();
        for (int i = 0; i < room.m_Players.Count; i++)
        {
            RoomPlayerInfo info = room.m_Players[i];
            DivorcePlayerInfo target = null;
            if (info.m_nRoleID == NewPlayer.MainPlayer.RoleAttr.RoleID || info.m_nRoleID == m_ExRoleId)
            {
                bool bMale = m_SmallRoleId != 0 ? info.m_nRoleID != m_SmallRoleId : info.m_nSex == (byte)Sex_Type.Male;
                target = bMale ? m_MalePlayer : m_FemalePlayer;
                if (target.m_Info != null)
                {
                    target = bMale ? m_FemalePlayer : m_MalePlayer;
                }
            }
            else
            {
                target = m_ThirdPlayer;
                m_NeedThirdPlayer = true;
            }
            target.m_Info = info;
            target.m_Player = NewPlayer.CreateLogic(GetBriefAttr(info), true, info.m_ItemPacket, info.m_GenePacket);
        }
    }

    private static BriefAttr GetBriefAttr(RoomPlayerInfo info)
    {
        BriefAttr attr = new BriefAttr();
        attr.m_nRoleID = info.m_nRoleID;
        attr.m_strRoleName = info.m_strRoleName;
        attr.m_bIsBoy = info.m_nSex == (byte)Sex_Type.Male;
        attr.m_nSkinColor = info.m_nSkin;
        attr.m_strDanceGroup = info.m_strDanceGroupName;
        attr.m_nDanceGroupPos = info.m_nDanceGroupPos;
        attr.m_nBadgeId = (byte)info.m_nDanceGroupBadgeId;
        attr.m_nEffectId = (byte)info.m_nDanceGroupEffectId;
        attr.m_bIsVIP = info.m_bIsVIP;
        attr.m_nVIPLevel = info.m_nVIPLevel;
        attr.m_nTransformId = info.m_nTransformId;
        return attr;
    }

    /// <summary>
    /// A copy of the role on its stand in the divorce scene.
    /// </summary>
    public static IEnumerator ReplacePlayer(NewPlayer player, GameObject targetGO, PhysicsType pType)
    {
        NewPlayer tempPlayer = NewPlayer.CopyLogic(player, targetGO);
        if (tempPlayer != null)
        {
            IEnumerator itor = tempPlayer.CreatePhysics(false, pType);
            while (itor.MoveNext())
            {
                yield return null;
            }
            tempPlayer.transform.localScale = Vector3.one;
            tempPlayer.CurrentStyle = PlayerStyleType.Divorce;
        }
    }

    public static IEnumerator DestroyPlayer(DivorcePlayerInfo playerInfo)
    {
        NewPlayer player = playerInfo.m_Player;
        playerInfo.m_Player = null;
        if (player != null && !player.IsMainRole)
        {
            IEnumerator itor = player.DestroyPlayer();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    private static void DestroyAnimationPlayers()
    {
        DivorcePlayerInfo[] players = new DivorcePlayerInfo[] { m_MalePlayer, m_FemalePlayer, m_ThirdPlayer };
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].m_Player != null && !players[i].m_Player.IsMainRole)
            {
                players[i].m_Player.DestroyPlayerImmediate();
            }
            players[i].m_Info = null;
            players[i].m_Player = null;
        }
        m_NeedThirdPlayer = false;
    }

    /// <summary>
    /// Leaves the divorce animation for the world.
    /// </summary>
    public static IEnumerator QuitDivorceRoom()
    {
        while (m_IsCreatingRoom)
        {
            yield return null;
        }
        DestroyAnimationPlayers();
        IEnumerator itor = MainLogic.BackToWorld(UIFlag.UI_World, null);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    public static void ClearDivorceData()
    {
        m_DivorceState = 0;
        m_ExRoleId = 0;
        m_ExName = string.Empty;
        m_DivorceeID = 0;
        m_MaleHasSign = false;
        m_FemaleHasSign = false;
        m_AllDivorceActList.Clear();
        m_MainDivorceActList.Clear();
        m_SubDivorceActList.Clear();
    }
}
