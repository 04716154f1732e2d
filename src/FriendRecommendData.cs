using System.Collections.Generic;
using PrideLor.Client.Network.Friend;

/// <summary>
/// The players the server recommends as friends, with the refreshes left and their cool-down.
/// </summary>
public class FriendRecommendData
{
    public static bool m_bSuccess = false;
    public static ushort m_nRefreshChance = 0;
    public static float m_fRefreshCDTime = 0f;
    public static List<PlayerInfo> m_ListPlayerInfos = new List<PlayerInfo>();

    public static void SerializeFriendRecommendData(bool bSuccess, ushort refreshChance, float refreshCDTime, List<PlayerInfo> listPlayer)
    {
        m_bSuccess = bSuccess;
        m_nRefreshChance = refreshChance;
        m_fRefreshCDTime = refreshCDTime;
        m_ListPlayerInfos = listPlayer;
    }
}
