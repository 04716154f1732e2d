/*
 * Static state of the amusement park room the player is in. SerializeAmusementRoom destroys the
 * previous room's scene players and copies the new room and its guest list;
 * CreateAllAmusementPlayer then makes the scene objects as a coroutine. Two lists run side by
 * side. m_GuestList holds the server's AmusementPlayer records and m_PlayerList holds the
 * NewPlayer objects made for them, both looked up by role id. Entering and leaving guests update
 * both lists. Action messages change a guest's device and pose and are broadcast to the current
 * scene object for its scripts. The player's own device and pose are mirrored into m_MeItemIndex
 * and m_MePoseID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Player;

/// <summary>
/// The amusement park room the player is in, as the server has told it: the room, its guests and
/// their scene objects, who uses which device, and what the actions and events do in the scene.
/// </summary>
public class AmusementData
{
    public static uint m_RoomId = 0;
    public static string m_RoomName = string.Empty;
    public static bool m_HasPwd = false;
    public static bool m_IsHost = false;
    public static byte m_RoomCapacity = 0;
    public static byte m_RoomType = 0;
    public static byte m_SceneId = 0;
    /// <summary>
    /// QuitAmusementRoom waits while this is true.
    /// </summary>
    public static bool m_IsCreatingRoom = false;

    /// <summary>
    /// The player's own guest record, taken from the guest list when the room is copied in.
    /// </summary>
    public static AmusementPlayer m_MeInfo = new AmusementPlayer();
    // The device the player is on (-1 none) and the pose it holds (0 none).
    public static int m_MeItemIndex = -1;
    public static int m_MePoseID = 0;

    public static List<AmusementPlayer> m_GuestList = new List<AmusementPlayer>();
    /// <summary>
    /// Scene objects of the guests, including the main player, who is never destroyed here.
    /// </summary>
    public static List<NewPlayer> m_PlayerList = new List<NewPlayer>();

    public static void SerializeAmusementRoom(AmusementRoomInfo info)
    {
        // The old room's players are destroyed before the guest list is replaced; the main player
        // is kept.
        DestroyPlayers();
        m_RoomId = info.m_RoomID;
        m_RoomName = info.m_RoomName;
        m_HasPwd = info.m_HasPwd;
        m_IsHost = info.m_IsHost;
        m_RoomCapacity = info.m_RoomCapacity;
        m_RoomType = info.m_RoomType;
        m_SceneId = info.m_SceneID;
        // A copy, so later adds and removes leave the message's list alone.
        m_GuestList = new List<AmusementPlayer>(info.m_PlayerList);
        // These are reset before the search, so they stay at -1 and 0 when the player is not among
        // the guests.
        m_MeItemIndex = -1;
        m_MePoseID = 0;
        foreach (AmusementPlayer guest in m_GuestList)
        {
            if (NewPlayer.IsMainPlayer(guest.m_RoleId))
            {
                m_MeInfo = guest;
                m_MeItemIndex = guest.m_ItemIndex;
                m_MePoseID = guest.m_PoseAniID;
            }
        }
    }

    /// <summary>
    /// Makes the scene object of every guest, the player's own among them.
    /// </summary>
    public static IEnumerator CreateAllAmusementPlayer()
    {
        // The foreach runs over a copy because EnterAmusementPlayer can add guests during the
        // yields, and changing the list inside a foreach throws.
        foreach (AmusementPlayer guest in new List<AmusementPlayer>(m_GuestList))
        {
            IEnumerator itor = CreatePlayer(guest);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    private static IEnumerator CreatePlayer(AmusementPlayer guest)
    {
        // A role that already has an object is skipped, so a guest reached by both the room
        // creation and an enter message is made only once.
        if (GetAmusementPlayerById(guest.m_RoleId) != null)
        {
            yield break;
        }
        // The main player is reused, not created. Only other roles get physics here, and only they
        // are destroyed when leaving.
        NewPlayer player = NewPlayer.IsMainPlayer(guest.m_RoleId) ? NewPlayer.MainPlayer
            : NewPlayer.CreateLogic(guest.GetBriefAttr(), true, guest.m_ItemPacket, guest.m_GenePacket, true);
        if (player == null)
        {
            yield break;
        }
        player.RoleAttr.RolePosition = new Vector3(guest.m_fPosX, guest.m_fPosY, guest.m_fPosZ);
        player.RoleAttr.RoleOrient = guest.m_fOrient;
        m_PlayerList.Add(player);
        if (!player.IsMainRole)
        {
            IEnumerator itor = player.CreatePhysics(true, PhysicsType.Player);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    public static List<NewPlayer> GetAllPlayers()
    {
        // Returns a copy, so callers can change it without touching the room's list.
        return new List<NewPlayer>(m_PlayerList);
    }

    public static AmusementPlayer GetAmusementGuestById(uint roleId)
    {
        return m_GuestList.Find(delegate(AmusementPlayer p) { return p.m_RoleId == roleId; });
    }

    public static NewPlayer GetAmusementPlayerById(uint roleId)
    {
        return m_PlayerList.Find(delegate(NewPlayer p) { return p != null && p.RoleAttr.RoleID == roleId; });
    }

    /// <summary>
    /// Who else is on that device.
    /// </summary>
    public static List<uint> GetOtherPlayerOnItem(int itemIndex, uint roleId)
    {
        List<uint> others = new List<uint>();
        foreach (AmusementPlayer guest in m_GuestList)
        {
            // A negative device index matches no one. Example: A and B on device 2 and C on 3, so
            // GetOtherPlayerOnItem(2, A) gives [B].
            if (guest.m_RoleId != roleId && itemIndex >= 0 && guest.m_ItemIndex == itemIndex)
            {
                others.Add(guest.m_RoleId);
            }
        }
        return others;
    }

    public static IEnumerator EnterAmusementPlayer(AmusementPlayer info)
    {
        // The guest is added only when unknown, so a repeated enter does not duplicate it.
        if (GetAmusementGuestById(info.m_RoleId) == null)
        {
            m_GuestList.Add(info);
        }
        IEnumerator itor = CreatePlayer(info);
        while (itor.MoveNext())
        {
            yield return null;
        }
        NewPlayer player = GetAmusementPlayerById(info.m_RoleId);
        if (player != null)
        {
            // CreatePlayer only stored the position on RoleAttr; here it is applied to the
            // transform, and the pet switches to the same style.
            player.transform.position = player.RoleAttr.RolePosition;
            player.CurrentStyle = PlayerStyleType.Amusement;
            UpdatePlayerPet(info.m_RoleId, PlayerStyleType.Amusement);
        }
    }

    public static void QuitAmusementPlayer(uint roleId, uint newHostId, string pwd)
    {
        AmusementPlayer guest = GetAmusementGuestById(roleId);
        if (guest != null)
        {
            m_GuestList.Remove(guest);
        }
        NewPlayer player = GetAmusementPlayerById(roleId);
        if (player != null)
        {
            m_PlayerList.Remove(player);
            if (!player.IsMainRole)
            {
                player.DestroyPlayerImmediate();
            }
        }
        // Every remaining guest's host flag is recomputed; at most the one with newHostId is set.
        foreach (AmusementPlayer other in m_GuestList)
        {
            other.m_IsHost = other.m_RoleId == newHostId;
        }
        m_IsHost = NewPlayer.IsMainPlayer(newHostId);
    }

    /// <summary>
    /// The room is left: back to the world, with why when the player was sent out.
    /// </summary>
    public static IEnumerator QuitAmusementRoom(byte quitType, uint kickerId, RoomQuitToOther hallId)
    {
        // Teardown waits until a room creation in progress has finished.
        while (m_IsCreatingRoom)
        {
            yield return null;
        }
        BackToWorldData data = new BackToWorldData();
        // An active quit shows no tip. Other quit types look up a tip keyed "Amusement_Quit_" plus
        // the enum name.
        if (quitType != (byte)AmusementQuitType.Active)
        {
            data.m_strTips = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Amusement_Quit_" + ((AmusementQuitType)quitType).ToString());
        }
        DestroyPlayers();
        m_GuestList.Clear();
        m_RoomId = 0;
        m_MeItemIndex = -1;
        m_MePoseID = 0;
        IEnumerator itor = MainLogic.BackToWorld(UIFlag.UI_World, data);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    private static void DestroyPlayers()
    {
        foreach (NewPlayer player in m_PlayerList)
        {
            if (player != null && !player.IsMainRole)
            {
                player.DestroyPlayerImmediate();
            }
        }
        m_PlayerList.Clear();
    }

    /// <summary>
    /// A role's device, pose or use ends or begins: the room's record changes and the scene plays
    /// it (the scene's SceneBehaviourHandler takes DoBehaviour / StopBehaviour).
    /// </summary>
    public static void OnDoActionSuc(GameMsg_S2C_DoAmusementActionSuc msg)
    {
        // The param has one of four types; as gives null for the others, so at most one branch
        // runs and an unknown type does nothing.
        AmusementActionParam_UseItem useItem = msg.m_Param as AmusementActionParam_UseItem;
        AmusementActionParam_StopUseItem stopUse = msg.m_Param as AmusementActionParam_StopUseItem;
        AmusementActionParam_Pose pose = msg.m_Param as AmusementActionParam_Pose;
        AmusementActionParam_StopPose stopPose = msg.m_Param as AmusementActionParam_StopPose;
        if (useItem != null)
        {
            SetGuestItem(useItem.m_RoleID, useItem.m_ItemIndex);
            SceneBehaviourParam param = MakeParam(useItem.m_RoleID, useItem.m_ItemIndex);
            if (param != null)
            {
                param.m_PartnerType = useItem.m_PartnerType;
                param.m_Duration = useItem.m_Duration;
                SendToScene("DoBehaviour", param);
            }
        }
        else if (stopUse != null)
        {
            // The device index is read before SetGuestItem clears it to -1. Otherwise MakeParam
            // would look up device -1 and the stop would never reach the scene.
            AmusementPlayer guest = GetAmusementGuestById(stopUse.m_RoleID);
            int itemIndex = guest != null ? guest.m_ItemIndex : -1;
            SceneBehaviourParam param = MakeParam(stopUse.m_RoleID, itemIndex);
            SetGuestItem(stopUse.m_RoleID, -1);
            if (param != null)
            {
                SendToScene("StopBehaviour", param);
            }
        }
        else if (pose != null)
        {
            AmusementPlayer guest = GetAmusementGuestById(pose.m_RoleID);
            if (guest != null)
            {
                guest.m_PoseAniID = pose.m_PoseAniID;
            }
            if (NewPlayer.IsMainPlayer(pose.m_RoleID))
            {
                m_MePoseID = pose.m_PoseAniID;
            }
        }
        else if (stopPose != null)
        {
            AmusementPlayer guest = GetAmusementGuestById(stopPose.m_RoleID);
            if (guest != null)
            {
                guest.m_PoseAniID = 0;
            }
            if (NewPlayer.IsMainPlayer(stopPose.m_RoleID))
            {
                m_MePoseID = 0;
            }
        }
    }

    private static void SetGuestItem(uint roleId, int itemIndex)
    {
        AmusementPlayer guest = GetAmusementGuestById(roleId);
        if (guest != null)
        {
            guest.m_ItemIndex = itemIndex;
        }
        if (NewPlayer.IsMainPlayer(roleId))
        {
            m_MeItemIndex = itemIndex;
        }
    }

    private static SceneBehaviourParam MakeParam(uint roleId, int itemIndex)
    {
        NewPlayer player = GetAmusementPlayerById(roleId);
        // The result is null when there is no scene or no object at that index. The guest's record
        // is still changed, but the scene gets no message.
        SceneItem item = (CSceneBehaviour.Current != null) ? CSceneBehaviour.Current.GetSceneObjByIndex(itemIndex) : null;
        if (player == null || item == null)
        {
            return null;
        }
        SceneBehaviourParam param = new SceneBehaviourParam();
        param.m_Player = player;
        param.m_SceneItem = item;
        return param;
    }

    private static void SendToScene(string message, object param)
    {
        if (CSceneBehaviour.Current != null)
        {
            // BroadcastMessage reaches every script on the scene object and its children, and none
            // of them is required to take it.
            CSceneBehaviour.Current.gameObject.BroadcastMessage(message, param, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// A park event (the merry-go-round turns, the swing is pushed, the boat sails): the scene's
    /// event scripts take it by name.
    /// </summary>
    public static void OnAmusementEvent(GameMsg_S2C_AmusementEventNotic msg)
    {
        if (msg.m_Param is AmusementEventParam_MerryGoRound)
        {
            SendToScene("OnMerryGoRound", msg.m_Param);
        }
        else if (msg.m_Param is AmusementEventParam_PushSwing)
        {
            SendToScene("OnPushSwing", msg.m_Param);
        }
        else if (msg.m_Param is AmusementEventParam_UnderseaBoat)
        {
            SendToScene("OnUnderseaBoat", msg.m_Param);
        }
    }

    public static void UpdatePlayerPet(uint roleId, PlayerStyleType styleType)
    {
        // Pets change style only for roles that have a scene object in this room.
        if (GetAmusementPlayerById(roleId) == null)
        {
            return;
        }
        Pet pet = PetData.GetPlayerEquipedPet(roleId);
        if (pet != null)
        {
            pet.CurrentStyle = styleType;
        }
    }

    public static void OnChangeName(GameMsg_S2C_ChangeRoleName msg)
    {
        AmusementPlayer guest = GetAmusementGuestById(msg.m_nRoleId);
        if (guest != null)
        {
            guest.m_RoleName = msg.m_str;
        }
    }

    /// <summary>
    /// The park's windows come back after the wait.
    /// </summary>
    public static IEnumerator DelayToShowUI(float fDelay)
    {
        // The windows are shown again only after the delay, and only while the park control
        // exists.
        yield return new WaitForSeconds(fDelay);
        if (AmusementUI_Control.amusementcontrol != null)
        {
            AmusementUI_Control.amusementcontrol.SendMessage("OnShowAllUI", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
