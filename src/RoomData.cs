/*
 * Holds the state of the current room in static fields that server messages update. Serialize,
 * SerializeLiveRoom and SerializeLanternRoom rebuild it from a whole snapshot after ResetAll.
 * Later messages (EnterPlayer, QuitPlayer, ChangeType, host changes, marks) edit it piece by
 * piece. Dancers sit in a fixed array indexed by seat, and audience and operators sit in lists
 * keyed by RolePos. The scene objects (NewPlayer) live apart in a dictionary by role ID. The
 * coroutines fill that dictionary, and QuitPlayer and DestroyRoom empty it. All state is shared
 * process-wide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Music;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.Lantern;

/// <summary>
/// The room the player is in, as the server has told it: its dancers (seats 0-3) and audience,
/// the song chosen, the match's state and every dancer's marks. GetRoomPlayerByPos counts the
/// audience from seat 4.
/// </summary>
public class RoomData
{
    /// <summary>
    /// Sizes the dancer arrays and bounds every dancer seat check.
    /// </summary>
    public const int MaxDancer = 4;
    public const int MaxAudience = 4;

    /// <summary>
    /// Indexed by RolePos; a null entry is an empty seat.
    /// </summary>
    private static RoomPlayer[] s_Dancer = new RoomPlayer[MaxDancer];
    /// <summary>
    /// Holds at most one entry per RolePos, because AddPlayer removes any same-position entry
    /// first. The order is arrival order, which GetRoomPlayerByPos counts by.
    /// </summary>
    private static List<RoomPlayer> s_Audience = new List<RoomPlayer>();
    private static List<RoomPlayer> s_Operator = new List<RoomPlayer>();
    /// <summary>
    /// ResetAll sets every seat to Open. GetRoomPosState reports Close for an index outside the
    /// array.
    /// </summary>
    private static RoomPosState[] s_DancerPosState = new RoomPosState[MaxDancer];
    /// <summary>
    /// Scene objects of the other roles by role ID. The main player is never stored here, because
    /// CreateRoomPlayer finds it through GetRoomPlayerByID and skips it. ResetAll does not clear
    /// this.
    /// </summary>
    private static Dictionary<uint, NewPlayer> s_RoomPlayers = new Dictionary<uint, NewPlayer>();

    private static List<RoleTeamMarkInfo> s_TeamMarkInfo = new List<RoleTeamMarkInfo>();
    private static List<HeartBeatMarkInfo> s_HeartBeatMarkInfo = new List<HeartBeatMarkInfo>();
    private static List<uint> s_MaleDefaultCloth = new List<uint>();
    private static List<uint> s_FemaleDefaultCloth = new List<uint>();

    private static uint s_nRoomID = 0;
    private static string s_strRoomName = string.Empty;
    private static string s_strRoomPwd = string.Empty;
    private static bool s_bHasPwd = false;
    private static CreateRoomType s_RoomType = CreateRoomType.Unknown;
    private static RoomDanceMode s_DanceMode = RoomDanceMode.SINGLE;
    private static RoleRoomType s_SelfRoomType = RoleRoomType.None;
    /// <summary>
    /// Zero means no main operator, as HasMainOperator reads it, and ResetAll puts it back to zero.
    /// </summary>
    private static uint s_nMainOperator = 0;

    private static byte s_nPlayScene = 0;
    private static short s_nPlayMusic = 0;
    private static SongMode s_PlaySongMode = SongMode.None;
    private static SongLevel s_ChoosedSongLevel = SongLevel.None;
    private static float s_fPlaySongBPM = 0f;
    private static string s_strCheckKey = string.Empty;
    private static bool s_bAutoMatch = false;
    private static bool s_bLiveRoom = false;

    private static RoomQuitType s_QuitType = RoomQuitType.None;

    /// <summary>
    /// Set by SetQuit and cleared by PrepareRoom and DestroyRoom.
    /// </summary>
    public static bool HasQuit = false;
    /// <summary>
    /// Set by RoomStart and cleared by ResetRoom and DestroyRoom. EnterPlayer reads it to decide
    /// whether to build a newcomer's scene object at once.
    /// </summary>
    public static bool HasInMatch = false;
    public static bool HasInEquip = false;
    public static bool IsCreatingRoom = false;
    public static bool OpenVote = false;
    public static int MyAuditionScore = 0;

    #region Room

    public static uint RoomID { get { return s_nRoomID; } }
    public static string RoomName { get { return s_strRoomName; } }
    public static string RoomPwd { get { return s_strRoomPwd; } }
    public static bool HasPwd { get { return s_bHasPwd; } }
    public static CreateRoomType RoomType { get { return s_RoomType; } }
    public static RoomDanceMode DanceMode { get { return s_DanceMode; } }
    public static RoleRoomType SelfRoomType { get { return s_SelfRoomType; } }
    public static byte PlayScene { get { return s_nPlayScene; } }
    public static short PlayMusic { get { return s_nPlayMusic; } }
    public static SongMode PlaySongMode { get { return s_PlaySongMode; } }
    public static SongLevel ChoosedSongLevel { get { return s_ChoosedSongLevel; } }
    public static float PlaySongBPM { get { return s_fPlaySongBPM; } }
    public static string CheckKey { get { return s_strCheckKey; } }
    public static bool IsAutoMatch { get { return s_bAutoMatch; } }
    // The room came as a live room (an operator's or an audition's), whose window is the live room's.
    public static bool IsLiveRoom { get { return s_bLiveRoom; } }
    public static List<RoleTeamMarkInfo> TeamMarkInfo { get { return s_TeamMarkInfo; } }

    /// <summary>
    /// The local role's record in the room.
    /// </summary>
    public static RoomPlayer Me
    {
        // With no main player the ID is 0, and GetPlayerInfoByID(0) returns null.
        get { return GetPlayerInfoByID(NewPlayer.MainPlayer != null ? NewPlayer.MainPlayer.RoleAttr.RoleID : 0); }
    }

    public static bool IsHost
    {
        get { return Me != null && Me.IsHost; }
    }

    public static void Serialize(RoomWholeInfo info)
    {
        // Clears the previous seats first. The scene object dictionary, the quit state and the
        // audition score are left alone.
        ResetAll();
        s_nRoomID = info.m_nRoomID;
        s_strRoomName = info.m_strRoomName;
        s_strRoomPwd = info.m_strRoomPwd;
        s_bHasPwd = info.m_bHasPwd;
        s_RoomType = (CreateRoomType)info.m_nRoomType;
        s_DanceMode = (RoomDanceMode)info.m_nTeamMode;
        s_SelfRoomType = (RoleRoomType)info.m_nSelfRoomType;
        ChangeChoosedMusic(info.m_nSceneID, info.m_nMusicID, (SongMode)info.m_nMode, (SongLevel)info.m_nLevel);
        // Copies at most MaxDancer seat states; seats the snapshot lacks stay Open from ResetAll.
        for (int i = 0; i < MaxDancer && i < info.m_DancerPosState.Count; ++i)
        {
            s_DancerPosState[i] = (RoomPosState)info.m_DancerPosState[i];
        }
        // AddPlayer places each player by its own RoleType, not by which list it arrived in.
        foreach (RoomPlayerInfo player in info.m_Dancers)
        {
            AddPlayer(new RoomPlayer(player));
        }
        foreach (RoomPlayerInfo player in info.m_Audiences)
        {
            AddPlayer(new RoomPlayer(player));
        }
    }

    /// <summary>
    /// A live room: its operators are those whose role type says so.
    /// </summary>
    public static void SerializeLiveRoom(RoomWholeInfo info)
    {
        Serialize(info);
        // Must come after Serialize, whose ResetAll sets the flag back to false.
        s_bLiveRoom = true;
    }

    public static void SerializeLanternRoom(LanternRoomInfo info)
    {
        // Only the room types, dance mode and dancers are set. Room ID, name, password and song
        // keep whatever an earlier call left.
        ResetAll();
        s_RoomType = (CreateRoomType)info.m_RoomType;
        s_SelfRoomType = (RoleRoomType)info.m_SelfRoomType;
        s_DanceMode = (RoomDanceMode)info.m_DanceModeType;
        foreach (RoomPlayerInfo player in info.m_Dancer)
        {
            AddPlayer(new RoomPlayer(player));
        }
    }

    /// <summary>
    /// The song the match will dance; its speed comes from the music table.
    /// </summary>
    public static void PrepareRoom(bool bAuto, byte scene, short music, SongMode mode, SongLevel level, string checkKey)
    {
        s_bAutoMatch = bAuto;
        s_strCheckKey = checkKey;
        ChangeChoosedMusic(scene, music, mode, level);
        // Only dancers have their marks and heart beat team cleared; the team totals are cleared
        // just below.
        foreach (RoomPlayer player in GetRoomDancers())
        {
            player.MarkInfo.Reset();
            player.HBTeam = HeartBeatTeam.NONE;
        }
        s_TeamMarkInfo.Clear();
        s_HeartBeatMarkInfo.Clear();
        HasQuit = false;
    }

    public static void ChangeChoosedMusic(byte scene, short music, SongMode mode, SongLevel level)
    {
        s_nPlayScene = scene;
        s_nPlayMusic = music;
        s_PlaySongMode = mode;
        s_ChoosedSongLevel = level;
        // The music ID is cast to ushort for the lookup. A song the table does not know leaves the
        // BPM at 0.
        CMusicInfo musicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID((ushort)music);
        s_fPlaySongBPM = (musicInfo != null) ? musicInfo.m_nBpm : 0f;
    }

    public static void ChangeInfo(string name, string pwd, bool bHasPwd)
    {
        s_strRoomName = name;
        s_strRoomPwd = pwd;
        s_bHasPwd = bHasPwd;
    }

    /// <summary>
    /// A live room's dancers and audience, as its operator set them.
    /// </summary>
    public static void UpdateLiveRoomDancer(RoleRoomType selfRoomType, List<RoomPlayerInfo> dancers, bool isOperator, List<RoomPlayerInfo> audiences)
    {
        // Empties only the dancer seats. The audience is replaced only when isOperator is set, and
        // scene objects are not touched.
        for (int i = 0; i < MaxDancer; ++i)
        {
            s_Dancer[i] = null;
        }
        foreach (RoomPlayerInfo info in dancers)
        {
            AddPlayer(new RoomPlayer(info));
        }
        if (isOperator)
        {
            s_Audience.Clear();
            foreach (RoomPlayerInfo info in audiences)
            {
                AddPlayer(new RoomPlayer(info));
            }
        }
        s_SelfRoomType = selfRoomType;
    }

    public static void SetDanceMode(RoomDanceMode mode)
    {
        s_DanceMode = mode;
    }

    public static void UpdateDefaultCloth(List<uint> male, List<uint> female)
    {
        // Keeps the caller's list objects, so later changes the caller makes to them show here.
        s_MaleDefaultCloth = male;
        s_FemaleDefaultCloth = female;
    }

    /// <summary>
    /// The clothes a live room's dancer of that sex dances in.
    /// </summary>
    public static List<uint> GetDefaultCloth(Sex_Type sex)
    {
        return sex == Sex_Type.Female ? s_FemaleDefaultCloth : s_MaleDefaultCloth;
    }

    /// <summary>
    /// The room is gone: its other roles leave the scene and nothing of it is kept.
    /// </summary>
    public static void DestroyRoom()
    {
        // Only other roles' scene objects are destroyed; the main role's object stays.
        foreach (KeyValuePair<uint, NewPlayer> pair in s_RoomPlayers)
        {
            if (pair.Value != null && !pair.Value.IsMainRole)
            {
                pair.Value.DestroyPlayerImmediate();
            }
        }
        s_RoomPlayers.Clear();
        ResetAll();
        s_nRoomID = 0;
        s_RoomType = CreateRoomType.Unknown;
        HasQuit = false;
        HasInMatch = false;
        HasInEquip = false;
        s_QuitType = RoomQuitType.None;
    }

    /// <summary>
    /// Back in the room after a match: the marks go, the roles stay.
    /// </summary>
    public static void ResetRoom()
    {
        foreach (RoomPlayer player in GetRoomDancers())
        {
            player.MarkInfo.Reset();
            player.HBTeam = HeartBeatTeam.NONE;
            // Non-host dancers go back to Wait, and the host keeps the state it had.
            if (player.RoleState != RoleRoomState.Wait && !player.IsHost)
            {
                player.RoleState = RoleRoomState.Wait;
            }
        }
        s_TeamMarkInfo.Clear();
        s_HeartBeatMarkInfo.Clear();
        HasInMatch = false;
    }

    /// <summary>
    /// Leaves the room ID, name, password, song, quit state and scene objects as they are;
    /// DestroyRoom clears some of these itself.
    /// </summary>
    private static void ResetAll()
    {
        for (int i = 0; i < MaxDancer; ++i)
        {
            s_Dancer[i] = null;
            s_DancerPosState[i] = RoomPosState.Open;
        }
        s_Audience.Clear();
        s_Operator.Clear();
        s_TeamMarkInfo.Clear();
        s_HeartBeatMarkInfo.Clear();
        s_nMainOperator = 0;
        s_bLiveRoom = false;
        s_DanceMode = RoomDanceMode.SINGLE;
    }

    /// <summary>
    /// Why the room was left, for the lobby to tell.
    /// </summary>
    public static void SetQuit(RoomQuitType quitType)
    {
        HasQuit = true;
        s_QuitType = quitType;
    }

    public static string QuitTips()
    {
        // No tip for None or Active. Any other type looks up the tip named "Room_Quit_" plus the
        // enum member's name.
        if (s_QuitType == RoomQuitType.None || s_QuitType == RoomQuitType.Active)
        {
            return string.Empty;
        }
        return SystemTips.GetTipsContent("Room_Quit_" + s_QuitType.ToString());
    }

    #endregion

    #region Roles

    private static void AddPlayer(RoomPlayer player)
    {
        // A dancer overwrites whoever held its seat, and a dancer with an out-of-range seat is
        // dropped. Audience and operators replace any entry at the same RolePos. Any other role
        // type is ignored.
        switch (player.RoleType)
        {
            case RoleRoomType.Dancer:
                if (player.RolePos >= 0 && player.RolePos < MaxDancer)
                {
                    s_Dancer[player.RolePos] = player;
                }
                break;
            case RoleRoomType.Audience:
                s_Audience.RemoveAll(delegate(RoomPlayer p) { return p.RolePos == player.RolePos; });
                s_Audience.Add(player);
                break;
            case RoleRoomType.Operator:
                s_Operator.RemoveAll(delegate(RoomPlayer p) { return p.RolePos == player.RolePos; });
                s_Operator.Add(player);
                break;
        }
    }

    private static List<RoomPlayer> GetList(RoleRoomType type)
    {
        // Every type except Operator maps to the audience list, so callers handle Dancer before
        // calling this.
        return type == RoleRoomType.Operator ? s_Operator : s_Audience;
    }

    public static RoomPlayer GetPlayerInfoByPos(RoleRoomType type, int pos)
    {
        if (type == RoleRoomType.Dancer)
        {
            return (pos >= 0 && pos < MaxDancer) ? s_Dancer[pos] : null;
        }
        // Returns the first entry with that RolePos, or null.
        return GetList(type).Find(delegate(RoomPlayer p) { return p.RolePos == pos; });
    }

    public static RoomPlayer GetPlayerInfoByID(RoleRoomType type, uint roleID)
    {
        if (type == RoleRoomType.Dancer)
        {
            foreach (RoomPlayer p in s_Dancer)
            {
                if (p != null && p.RoleID == roleID)
                {
                    return p;
                }
            }
            return null;
        }
        return GetList(type).Find(delegate(RoomPlayer p) { return p.RoleID == roleID; });
    }

    private static RoomPlayer GetPlayerInfoByID(uint roleID)
    {
        // Role ID 0 stands for no role.
        if (roleID == 0)
        {
            return null;
        }
        // Searches dancers, then audience, then operators, and the first match wins.
        return GetPlayerInfoByID(RoleRoomType.Dancer, roleID)
            ?? GetPlayerInfoByID(RoleRoomType.Audience, roleID)
            ?? GetPlayerInfoByID(RoleRoomType.Operator, roleID);
    }

    public static RoomPlayer GetRoomDancerById(uint roleID)
    {
        return GetPlayerInfoByID(RoleRoomType.Dancer, roleID);
    }

    public static RoomPlayer SearchLiveRoomPlayer(uint roleID)
    {
        return GetPlayerInfoByID(roleID);
    }

    public static List<RoomPlayer> GetRoomDancers()
    {
        // A fresh list of the occupied seats in seat order, so DancerCount ignores empty seats.
        List<RoomPlayer> list = new List<RoomPlayer>();
        foreach (RoomPlayer p in s_Dancer)
        {
            if (p != null)
            {
                list.Add(p);
            }
        }
        return list;
    }

    public static int DancerCount()
    {
        return GetRoomDancers().Count;
    }

    public static int AudienceCount()
    {
        return s_Audience.Count;
    }

    public static bool HasMainOperator()
    {
        return s_nMainOperator != 0;
    }

    public static bool IsMainOperator(uint roleID)
    {
        return s_nMainOperator == roleID;
    }

    /// <summary>
    /// The scene object of seat pos: dancers 0-3, then the audience in the order they came.
    /// </summary>
    public static NewPlayer GetRoomPlayerByPos(int pos)
    {
        RoomPlayer info = null;
        // With three in the audience, pos 5 gives s_Audience[1], and pos 7 gives null.
        if (pos >= 0 && pos < MaxDancer)
        {
            info = s_Dancer[pos];
        }
        else if (pos >= MaxDancer && pos - MaxDancer < s_Audience.Count)
        {
            info = s_Audience[pos - MaxDancer];
        }
        // Also null when the seat has a role whose scene object is not built yet.
        return (info != null) ? GetRoomPlayerByID(info.RoleID) : null;
    }

    public static NewPlayer GetRoomPlayerByID(uint roleID)
    {
        // Checked first because the main player is never in s_RoomPlayers.
        if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr.RoleID == roleID)
        {
            return NewPlayer.MainPlayer;
        }
        NewPlayer player = null;
        s_RoomPlayers.TryGetValue(roleID, out player);
        return player;
    }

    /// <summary>
    /// Makes the scene object of every other role in the room.
    /// </summary>
    public static IEnumerator CreateAllRoomPlayer()
    {
        // Dancers in seat order, then the audience; operators get no scene object. Each creation
        // runs to its end inside this coroutine, yielding one frame per step.
        List<RoomPlayer> all = GetRoomDancers();
        all.AddRange(s_Audience);
        foreach (RoomPlayer info in all)
        {
            IEnumerator itor = CreateRoomPlayer(info);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    private static IEnumerator CreateRoomPlayer(RoomPlayer info)
    {
        // Skips roles that already have an object (the main player included) and roles with no
        // info.
        if (GetRoomPlayerByID(info.RoleID) != null || info.Info == null)
        {
            yield break;
        }
        NewPlayer player = NewPlayer.CreateLogic(info.GetBriefAttr(), true, info.Info.m_ItemPacket, info.Info.m_GenePacket, true);
        if (player == null)
        {
            yield break;
        }
        // Stored before physics is built, so a second request during loading sees the object and
        // skips.
        s_RoomPlayers[info.RoleID] = player;
        IEnumerator itor = player.CreatePhysics(true, PhysicsType.Player);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    private static void RemoveRoomPlayer(RoomPlayer info)
    {
        NewPlayer player = null;
        if (info != null && s_RoomPlayers.TryGetValue(info.RoleID, out player))
        {
            // The entry leaves the dictionary even when it is the main role, whose object is not
            // destroyed.
            s_RoomPlayers.Remove(info.RoleID);
            if (player != null && !player.IsMainRole)
            {
                player.DestroyPlayerImmediate();
            }
        }
    }

    public static void EnterPlayer(RoomPlayerInfo info)
    {
        RoomPlayer player = new RoomPlayer(info);
        AddPlayer(player);
        // Outside a match, scene objects come from CreateAllRoomPlayer. During a match, the
        // newcomer's object is built at once on MainGame's coroutine runner.
        if (HasInMatch)
        {
            MainGame.maingame.StartCoroutine(CreateRoomPlayer(player));
        }
    }

    public static void QuitPlayer(RoleRoomType type, int pos)
    {
        RoomPlayer player = GetPlayerInfoByPos(type, pos);
        if (player == null)
        {
            return;
        }
        // The scene object goes first, then the seat or list entry.
        RemoveRoomPlayer(player);
        if (type == RoleRoomType.Dancer)
        {
            s_Dancer[pos] = null;
        }
        else
        {
            GetList(type).Remove(player);
        }
    }

    public static void ReassignHost(RoleRoomType type, int pos, RoleRoomState state, string pwd)
    {
        RoomPlayer player = GetPlayerInfoByPos(type, pos);
        if (player != null)
        {
            player.IsHost = true;
            player.RoleState = state;
        }
        // The password changes even when no role is found at that seat.
        s_strRoomPwd = pwd;
    }

    public static void DismissOldHost(RoleRoomType type, int pos, RoleRoomState state)
    {
        RoomPlayer player = GetPlayerInfoByPos(type, pos);
        if (player != null)
        {
            player.IsHost = false;
            player.RoleState = state;
        }
    }

    /// <summary>
    /// A role moves to another seat, or between dancers and audience.
    /// </summary>
    public static void ChangeType(RoleRoomType srcType, int srcPos, RoleRoomType desType, int desPos, RoleRoomState state, RoomTeamColor color)
    {
        RoomPlayer player = GetPlayerInfoByPos(srcType, srcPos);
        if (player == null)
        {
            return;
        }
        // Taken out of its old place before AddPlayer, so the role is never in two places. Whoever
        // already sits at the destination is replaced. The scene object is kept.
        if (srcType == RoleRoomType.Dancer)
        {
            s_Dancer[srcPos] = null;
        }
        else
        {
            GetList(srcType).Remove(player);
        }
        player.RoleType = desType;
        player.RolePos = desPos;
        player.RoleState = state;
        player.TeamColor = color;
        AddPlayer(player);
        // When the moved role is the local one, the room's own role type follows it.
        if (player.RoleID == (NewPlayer.MainPlayer != null ? NewPlayer.MainPlayer.RoleAttr.RoleID : 0))
        {
            s_SelfRoomType = desType;
        }
    }

    public static void ChangeState(RoleRoomType type, int pos, RoleRoomState state)
    {
        RoomPlayer player = GetPlayerInfoByPos(type, pos);
        if (player != null)
        {
            player.RoleState = state;
        }
    }

    public static void ChangeRoomPosState(RoleRoomType type, int pos, RoomPosState state)
    {
        if (type == RoleRoomType.Dancer && pos >= 0 && pos < MaxDancer)
        {
            s_DancerPosState[pos] = state;
        }
    }

    public static RoomPosState GetRoomPosState(int pos)
    {
        // Out-of-range seats read as Close.
        return (pos >= 0 && pos < MaxDancer) ? s_DancerPosState[pos] : RoomPosState.Close;
    }

    /// <summary>
    /// Every role of that kind takes the state (the room starts or ends).
    /// </summary>
    public static void SyncState(RoleRoomType type, RoleRoomState state)
    {
        if (type == RoleRoomType.Dancer)
        {
            foreach (RoomPlayer p in GetRoomDancers())
            {
                p.RoleState = state;
            }
        }
        else
        {
            foreach (RoomPlayer p in GetList(type))
            {
                p.RoleState = state;
            }
        }
    }

    public static void SetRoomPlayerTeamInfo(uint roleID, RoomTeamColor color)
    {
        RoomPlayer player = GetPlayerInfoByID(roleID);
        if (player != null)
        {
            player.TeamColor = color;
        }
    }

    public static void UpdateWholeRoomTeamInfo(List<RoleRoomTeamInfo> teamInfo)
    {
        foreach (RoleRoomTeamInfo info in teamInfo)
        {
            SetRoomPlayerTeamInfo(info.m_nRoleID, (RoomTeamColor)info.m_eRoomTeamColor);
        }
    }

    /// <summary>
    /// A room role's pet came out: it takes the room's style.
    /// </summary>
    public static void UpdatePlayerPet(uint roleID, PlayerStyleType styleType)
    {
        if (GetRoomPlayerByID(roleID) == null)
        {
            return;
        }
        Pet pet = PetData.GetPlayerEquipedPet(roleID);
        if (pet != null)
        {
            pet.CurrentStyle = styleType;
        }
    }

    #endregion

    #region Match

    /// <summary>
    /// The server starts the room: the match begins.
    /// </summary>
    public static void RoomStart()
    {
        HasInMatch = true;
        if (CMatchBase.Current != null)
        {
            CMatchBase.Current.StartMatch();
        }
    }

    public static void RoomEnd()
    {
        // Only the audience moves to End; dancer states are left as they are.
        SyncState(RoleRoomType.Audience, RoleRoomState.End);
    }

    /// <summary>
    /// Another dancer's total, relayed by the server.
    /// </summary>
    public static void ChangeMark(RoleRoomType type, int pos, int round, uint mark)
    {
        RoomPlayer player = GetPlayerInfoByPos(type, pos);
        if (player != null)
        {
            // The round index and mark are passed straight to the dancer's MarkInfo.
            player.MarkInfo.ChangeMark(round, mark);
        }
    }

    /// <summary>
    /// The settlement: each array is by dancer seat.
    /// </summary>
    public static void SyncMark(RoleRoomType type, byte[] place, byte[] grade, uint[] mark, uint[] exp, ushort[] perfect, ushort[] cool, ushort[] good, ushort[] bad, ushort[] miss, ushort[] special)
    {
        // Arrays are indexed by seat. Only place's length is checked, so every other array must be
        // at least as long. The total goes in as round 0.
        for (int pos = 0; pos < MaxDancer; ++pos)
        {
            RoomPlayer player = GetPlayerInfoByPos(type, pos);
            if (player == null || pos >= place.Length)
            {
                continue;
            }
            RoomMarkInfo info = player.MarkInfo;
            info.Place = place[pos];
            info.Grade = grade[pos];
            info.ChangeMark(0, mark[pos]);
            info.Exp = exp[pos];
            info.Perfect = perfect[pos];
            info.Cool = cool[pos];
            info.Good = good[pos];
            info.Bad = bad[pos];
            info.Miss = miss[pos];
            info.Special = special[pos];
        }
    }

    /// <summary>
    /// The teams' marks, red first (element i is team colour i + 1).
    /// </summary>
    public static void SyncTeamMark(uint[] teamMark)
    {
        // A new list replaces the old one. Index i becomes colour i + 1, so {300, 250} gives
        // colour 1 300 and colour 2 250.
        s_TeamMarkInfo = new List<RoleTeamMarkInfo>();
        for (int i = 0; i < teamMark.Length; ++i)
        {
            RoleTeamMarkInfo info = new RoleTeamMarkInfo();
            info.m_eRoomTeamColor = (byte)(i + 1);
            info.m_TeamMark = teamMark[i];
            s_TeamMarkInfo.Add(info);
        }
    }

    public static void SyncHeartBeatMark(List<HeartBeatMarkInfo> markInfo)
    {
        // Copies the list, so later changes to the caller's list do not show here.
        s_HeartBeatMarkInfo = new List<HeartBeatMarkInfo>(markInfo);
    }

    /// <summary>
    /// The heart beat teams the select phase ended with: each member dancer's team.
    /// </summary>
    public static void SetHeartBeatTeams(List<HeartBeatTeamInfo> teams)
    {
        foreach (HeartBeatTeamInfo team in teams)
        {
            foreach (uint roleID in team.m_TeamMember)
            {
                // Role IDs that are not seated dancers are ignored. A dancer in no team keeps its
                // current HBTeam.
                RoomPlayer player = GetRoomDancerById(roleID);
                if (player != null)
                {
                    player.HBTeam = (HeartBeatTeam)team.m_HeartBeatTeam;
                }
            }
        }
    }

    public static List<HeartBeatMarkInfo> GetHeartBeatMarkList()
    {
        return s_HeartBeatMarkInfo;
    }

    /// <summary>
    /// In team mode: whether the dancer's team has more marks than any other team.
    /// </summary>
    public static bool IsWinnerTeam(RoomPlayer player)
    {
        if (player == null)
        {
            return false;
        }
        foreach (RoleTeamMarkInfo team in s_TeamMarkInfo)
        {
            if (team.m_eRoomTeamColor == (byte)player.TeamColor)
            {
                foreach (RoleTeamMarkInfo other in s_TeamMarkInfo)
                {
                    // A tie or a higher mark elsewhere means no win: red 500 and blue 500 both
                    // give false. A team missing from the totals also gives false.
                    if (other.m_eRoomTeamColor != team.m_eRoomTeamColor && other.m_TeamMark >= team.m_TeamMark)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        return false;
    }

    public static bool IsHeartBeatWinner(byte hbTeam)
    {
        HeartBeatMarkInfo mine = s_HeartBeatMarkInfo.Find(delegate(HeartBeatMarkInfo m) { return m.m_HeartBeatTeam == hbTeam; });
        if (mine == null)
        {
            return false;
        }
        foreach (HeartBeatMarkInfo other in s_HeartBeatMarkInfo)
        {
            // Same strict rule as IsWinnerTeam: any other team with an equal or higher mark means
            // false.
            if (other.m_HeartBeatTeam != hbTeam && other.m_HeartBeatTeamMark >= mine.m_HeartBeatTeamMark)
            {
                return false;
            }
        }
        return true;
    }

    #endregion
}
