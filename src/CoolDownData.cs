using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.Item;

/// <summary>
/// The items' cool-downs: each type's duration in seconds, counted from when the server told it.
/// </summary>
public class CoolDownData
{
    private static Dictionary<ushort, float> s_EndTime = new Dictionary<ushort, float>();

    public static void SerializeCoolDownData(List<CoolDownInfo> listCoolDown)
    {
        s_EndTime.Clear();
        for (int i = 0; i < listCoolDown.Count; i++)
        {
            UpdateCoolDown(listCoolDown[i]);
        }
    }

    public static void UpdateCoolDown(CoolDownInfo info)
    {
        s_EndTime[info.m_nType] = Time.realtimeSinceStartup + info.m_nDuration;
    }

    /// <summary>
    /// Seconds left before the type can be used again.
    /// </summary>
    public static float GetRemainTime(ushort type)
    {
        float endTime;
        if (s_EndTime.TryGetValue(type, out endTime))
        {
            return Mathf.Max(0f, endTime - Time.realtimeSinceStartup);
        }
        return 0f;
    }
}
