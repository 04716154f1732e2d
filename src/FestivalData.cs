using UnityEngine;
using PrideLor.Client.Network;

/// <summary>
/// The Christmas festival's time: m_XmasActivityTime is the seconds left before it starts, 0 while
/// it runs and -1 once it is over, counted from the login's "AllActivitiesConfig" packet.
/// </summary>
public class FestivalData
{
    private static bool s_bHasConfig = false;
    private static long s_nStartIn = 0;
    private static long s_nEndIn = 0;
    private static float s_fLoadTime = 0f;

    public static long m_XmasActivityTime
    {
        get
        {
            if (!s_bHasConfig)
            {
                return -1;
            }
            long elapsed = (long)(Time.realtimeSinceStartup - s_fLoadTime);
            if (elapsed < s_nStartIn)
            {
                return s_nStartIn - elapsed;
            }
            return elapsed <= s_nEndIn ? 0 : -1;
        }
    }

    /// <summary>
    /// The packet: the server's time, the festival's start and its end (seconds from 1970).
    /// </summary>
    public static void SerializeFesticalData(NetReadBuffer buffer)
    {
        s_bHasConfig = false;
        if (buffer == null)
        {
            return;
        }
        uint nowTime = buffer.GetUInt();
        uint startTime = buffer.GetUInt();
        uint endTime = buffer.GetUInt();
        s_nStartIn = (long)startTime - nowTime;
        s_nEndIn = (long)endTime - nowTime;
        s_fLoadTime = Time.realtimeSinceStartup;
        s_bHasConfig = true;
    }

    /// <summary>
    /// A span of seconds as days, hours, minutes and seconds.
    /// </summary>
    public static string GetTimeStr(int seconds)
    {
        int days = seconds / 86400;
        int rest = seconds % 86400;
        string time = string.Format("{0:00}:{1:00}:{2:00}", rest / 3600, rest % 3600 / 60, rest % 60);
        return days > 0 ? days + "d " + time : time;
    }
}
