using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Encounter;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Room;

namespace Protocol
{
    /// <summary>
    /// The sex of an encounter guest, valued as Sex_Type.
    /// </summary>
    public enum RoleSex
    {
        BOY = 1,
        GIRL = 2,
    }
}

/// <summary>
/// A role of the encounter room and the model made for it.
/// </summary>
public class EncounterGuest
{
    public RoomPlayerInfo m_Info = null;
    public Protocol.RoleSex m_RoleSex = Protocol.RoleSex.BOY;
    public NewPlayer m_Player = null;
}

/// <summary>
/// The encounter (a match of two strangers in a photo stage): its room and guests, the photos
/// taken (index from 1) and whose they are, and the reward at the end.
/// </summary>
public class EncounterData
{
    public static List<EncounterGuest> m_GuestList = new List<EncounterGuest>();
    public static Dictionary<int, CaptureData> m_EncounterPhotoDataDic = new Dictionary<int, CaptureData>();
    public static List<EncounterPhotoInfo> m_EncounterPhotoInfoList = new List<EncounterPhotoInfo>();
    public static List<RewardItemElem> m_RewardList = new List<RewardItemElem>();
    public static int m_nMoney = 0;

    private static string s_StageName = string.Empty;
    private static bool s_bQuiting = false;

    public static void SerializeEncounterRoom(RoomWholeInfo roomInfo)
    {
        DestroyRoom();
        s_StageName = roomInfo.m_strRoomName;
        for (int i = 0; i < roomInfo.m_Dancers.Count; i++)
        {
            RoomPlayerInfo info = roomInfo.m_Dancers[i];
            EncounterGuest guest = new EncounterGuest();
            guest.m_Info = info;
            guest.m_RoleSex = info.m_nSex == (byte)Sex_Type.Female ? Protocol.RoleSex.GIRL : Protocol.RoleSex.BOY;
            if (NewPlayer.MainPlayer != null && info.m_nRoleID == NewPlayer.MainPlayer.RoleAttr.RoleID)
            {
                guest.m_Player = NewPlayer.MainPlayer;
            }
            else
            {
                guest.m_Player = NewPlayer.CreateLogic(GetBriefAttr(info), true, info.m_ItemPacket, info.m_GenePacket);
            }
            m_GuestList.Add(guest);
        }
    }

    private static BriefAttr GetBriefAttr(RoomPlayerInfo info)
    {
        BriefAttr attr = new BriefAttr();
        attr.m_nRoleID = info.m_nRoleID;
        attr.m_strRoleName = info.m_strRoleName;
        attr.m_bIsBoy = info.m_nSex != (byte)Sex_Type.Female;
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
    /// A copy of the guest on its stand in the encounter scene.
    /// </summary>
    public static IEnumerator ReplacePlayer(EncounterGuest guest, GameObject targetGO, PhysicsType pType)
    {
        NewPlayer tempPlayer = NewPlayer.CopyLogic(guest.m_Player, targetGO);
        if (tempPlayer != null)
        {
            IEnumerator itor = tempPlayer.CreatePhysics(false, pType);
            while (itor.MoveNext())
            {
                yield return null;
            }
            tempPlayer.transform.localScale = Vector3.one;
            tempPlayer.CurrentStyle = PlayerStyleType.Encounter;
        }
    }

    /// <summary>
    /// The guest's own model goes once its copy stands in the scene; the main player stays.
    /// </summary>
    public static IEnumerator DestroyPlayer(EncounterGuest guest)
    {
        NewPlayer player = guest.m_Player;
        if (player != null && !player.IsMainRole)
        {
            guest.m_Player = null;
            IEnumerator itor = player.DestroyPlayer();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// The picture of the moment at the index (the stage's own, or the one the role took): it counts as the
    /// role's photo only once the server answers the role's request.
    /// </summary>
    public static void AddPhotoData(int index, CaptureData data)
    {
        m_EncounterPhotoDataDic[index] = data;
    }

    /// <summary>
    /// The server's answer to the role's photo at the index; a second answer for it tells that the other took
    /// it too.
    /// </summary>
    public static void OnTakePhotoSuc(int index)
    {
        bool bBoy = NewPlayer.MainPlayer == null || NewPlayer.MainPlayer.RoleAttr.IsBoy;
        EncounterPhotoInfo info = GetEncounterPhotoInfo(index);
        bool bMine = info != null && (bBoy ? info.m_bMalePhoto : info.m_bFemalePhoto);
        SetPhoto(index, bMine ? !bBoy : bBoy);
    }

    private static void SetPhoto(int index, bool bMale)
    {
        EncounterPhotoInfo info = GetEncounterPhotoInfo(index);
        if (info == null)
        {
            info = new EncounterPhotoInfo();
            info.m_nIndex = index;
            info.m_StageName = s_StageName;
            m_EncounterPhotoInfoList.Add(info);
        }
        if (bMale)
        {
            info.m_bMalePhoto = true;
        }
        else
        {
            info.m_bFemalePhoto = true;
        }
    }

    public static EncounterPhotoInfo GetEncounterPhotoInfo(int index)
    {
        for (int i = 0; i < m_EncounterPhotoInfoList.Count; i++)
        {
            if (m_EncounterPhotoInfoList[i].m_nIndex == index)
            {
                return m_EncounterPhotoInfoList[i];
            }
        }
        return null;
    }

    public static void SerilizeReward(GameMsg_S2C_GetEncounterReward msg)
    {
        m_nMoney = msg.m_Money;
        m_RewardList = msg.m_RewardList;
    }

    /// <summary>
    /// The link is lost in the encounter: back to the world.
    /// </summary>
    public static void OnDisconnect()
    {
        MainGame.maingame.StartCoroutine(QuitRoom());
    }

    public static IEnumerator QuitRoom()
    {
        if (s_bQuiting)
        {
            yield break;
        }
        s_bQuiting = true;
        DestroyRoom();
        IEnumerator itor = MainLogic.BackToWorld(UIFlag.UI_World, null);
        while (itor.MoveNext())
        {
            yield return null;
        }
        s_bQuiting = false;
    }

    /// <summary>
    /// Ends the guests' models and forgets the room, its photos and reward.
    /// </summary>
    public static void DestroyRoom()
    {
        for (int i = 0; i < m_GuestList.Count; i++)
        {
            NewPlayer player = m_GuestList[i].m_Player;
            if (player != null && !player.IsMainRole)
            {
                player.DestroyPlayerImmediate();
            }
        }
        m_GuestList.Clear();
        m_EncounterPhotoDataDic.Clear();
        m_EncounterPhotoInfoList.Clear();
        m_RewardList = new List<RewardItemElem>();
        m_nMoney = 0;
    }
}
