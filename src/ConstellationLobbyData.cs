using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.Constellation;

/// <summary>
/// The constellation match: whether it is open, the level it needs and the time it stays open
/// (from the match info), the lobby's cards and uses (on entering), and the match found with its
/// questions.
/// </summary>
public class ConstellationLobbyData
{
    public static bool IsOpen = false;
    public static ushort MinRoleLevel = 0;
    private static int s_nLeftOpenTime = 0;
    private static float s_fInfoTime = 0f;

    public static bool FirstEnter = false;
    public static string StrFirstEnterTip = string.Empty;
    public static List<ConstellationCardInfo> ListCard = new List<ConstellationCardInfo>();
    public static ushort NMaxUseCount = 0;
    public static ushort NLeftUseCount = 0;

    public static ConstellationMatchSucInfo CMatchSucInfo = new ConstellationMatchSucInfo();
    public static List<ConstellationQuestionInfo> questionInfos = new List<ConstellationQuestionInfo>();
    public static bool m_isMatchSuc = false;

    /// <summary>
    /// Seconds before the match closes, counted down from the last match info.
    /// </summary>
    public static float LeftOpenTime
    {
        get { return Mathf.Max(0f, s_nLeftOpenTime - (Time.realtimeSinceStartup - s_fInfoTime)); }
    }

    public static void SerializeMatchInfo(GameMsg_S2C_GetConstellationMatchInfoRes msg)
    {
        MinRoleLevel = msg.m_nMinRoleLevel;
        IsOpen = msg.m_bIsOpen;
        s_nLeftOpenTime = msg.m_nLeftOpenTime;
        s_fInfoTime = Time.realtimeSinceStartup;
    }

    public static void SerializeLobby(GameMsg_S2C_EnterConstellationLobbySuc msg)
    {
        FirstEnter = msg.m_bFirstEnter;
        StrFirstEnterTip = msg.m_strFirstEnterTip;
        ListCard = msg.m_listCard;
        NMaxUseCount = msg.m_nMaxUseCount;
        NLeftUseCount = msg.m_nLeftUseCount;
    }

    public static void SerializeMatch(GameMsg_S2C_ConstellationMatchSuc msg)
    {
        CMatchSucInfo = msg.m_cMatchSucInfo;
        questionInfos = msg.questionInfos;
        if (NLeftUseCount > 0)
        {
            NLeftUseCount--;
        }
    }

    public static void DestroyConstellationLobby()
    {
        FirstEnter = false;
        StrFirstEnterTip = string.Empty;
        ListCard = new List<ConstellationCardInfo>();
        CMatchSucInfo = new ConstellationMatchSucInfo();
        questionInfos = new List<ConstellationQuestionInfo>();
        m_isMatchSuc = false;
    }
}
