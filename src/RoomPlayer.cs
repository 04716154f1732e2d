using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Room;

/// <summary>
/// A dancer's marks in one match: what each round brought, and the settlement the server sends at
/// the end (place, grade, experience and the count of each rank).
/// </summary>
public class RoomMarkInfo
{
    private Dictionary<int, uint> m_RoundMark = new Dictionary<int, uint>();
    private uint m_nMark = 0;

    public int Place = 0;
    public int Grade = 0;
    public uint Exp = 0;
    public int Perfect = 0;
    public int Cool = 0;
    public int Good = 0;
    public int Bad = 0;
    public int Miss = 0;
    public int Special = 0;

    public uint Mark
    {
        get { return m_nMark; }
    }

    /// <summary>
    /// The local dancer's own mark for a round (a beat's, for the beat modes), added to the total.
    /// </summary>
    public void ObtainMark(int round, uint mark)
    {
        uint old = 0;
        m_RoundMark.TryGetValue(round, out old);
        m_RoundMark[round] = old + mark;
        m_nMark += mark;
    }

    public uint GetRoundMark(int round)
    {
        uint mark = 0;
        m_RoundMark.TryGetValue(round, out mark);
        return mark;
    }

    /// <summary>
    /// Another dancer's total as the server relays it.
    /// </summary>
    public void ChangeMark(int round, uint mark)
    {
        m_nMark = mark;
    }

    public void Reset()
    {
        m_RoundMark.Clear();
        m_nMark = 0;
        Place = 0;
        Grade = 0;
        Exp = 0;
        Perfect = Cool = Good = Bad = Miss = Special = 0;
    }
}

/// <summary>
/// One role in a room, as the server sent it, with its seat, state and marks.
/// </summary>
public class RoomPlayer
{
    private RoomPlayerInfo m_Info = null;
    private RoomMarkInfo m_MarkInfo = new RoomMarkInfo();
    private List<ushort> m_PetSkills = new List<ushort>();

    public uint RoleID;
    public string RoleName = string.Empty;
    public Sex_Type RoleSex = Sex_Type.None;
    public RoleRoomType RoleType = RoleRoomType.None;
    public int RolePos = 0;
    public RoleRoomState RoleState = RoleRoomState.None;
    public bool IsHost = false;
    public bool IsBoss = false;
    public RoomTeamColor TeamColor = RoomTeamColor.NONE;
    public HeartBeatTeam HBTeam = HeartBeatTeam.NONE;

    public RoomPlayer(RoomPlayerInfo info)
    {
        m_Info = info;
        RoleID = info.m_nRoleID;
        RoleName = info.m_strRoleName;
        RoleSex = (Sex_Type)info.m_nSex;
        RoleType = (RoleRoomType)info.m_nRoleType;
        RolePos = info.m_nRolePos;
        RoleState = (RoleRoomState)info.m_nRoleState;
        IsHost = info.m_bIsHost;
        TeamColor = (RoomTeamColor)info.m_nColor;
    }

    /// <summary>
    /// What the role looks like, to make its NewPlayer from.
    /// </summary>
    public BriefAttr GetBriefAttr()
    {
        BriefAttr attr = new BriefAttr();
        attr.m_nRoleID = m_Info.m_nRoleID;
        attr.m_strRoleName = m_Info.m_strRoleName;
        attr.m_bIsBoy = m_Info.m_nSex == (byte)Sex_Type.Male;
        attr.m_nSkinColor = m_Info.m_nSkin;
        attr.m_strDanceGroup = m_Info.m_strDanceGroupName;
        attr.m_nDanceGroupPos = m_Info.m_nDanceGroupPos;
        attr.m_nBadgeId = (byte)m_Info.m_nDanceGroupBadgeId;
        attr.m_nEffectId = (byte)m_Info.m_nDanceGroupEffectId;
        attr.m_bIsVIP = m_Info.m_bIsVIP;
        attr.m_nVIPLevel = m_Info.m_nVIPLevel;
        attr.m_nTransformId = m_Info.m_nTransformId;
        return attr;
    }

    /// <summary>
    /// The record the server sent.
    /// </summary>
    public RoomPlayerInfo Info
    {
        get { return m_Info; }
    }

    public RoomMarkInfo MarkInfo
    {
        get { return m_MarkInfo; }
    }

    /// <summary>
    /// The pet dance skills this dancer cast in the match, in the order cast.
    /// </summary>
    public List<ushort> PetSkills
    {
        get { return m_PetSkills; }
    }

    public void AddPetSkill(List<ushort> skillIds)
    {
        if (skillIds != null)
        {
            m_PetSkills.AddRange(skillIds);
        }
    }

    /// <summary>
    /// The role renamed itself while in the room.
    /// </summary>
    public void ChangeName(string name)
    {
        RoleName = name;
        if (m_Info != null)
        {
            m_Info.m_strRoleName = name;
        }
    }
}
