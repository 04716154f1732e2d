using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.VIP;

/// <summary>
/// The role's VIP state and the privileges of each VIP level (from the login's "VIP" packet), with
/// the colour and badge a VIP's name is shown with.
/// </summary>
public class VIPData
{
    private static VIPData s_Instance = new VIPData();

    // VIP names are shown in gold.
    private static readonly Color s_VIPNameColor = new Color(1f, 0.75f, 0f, 1f);

    private CVIPInfo m_VIPInfo = new CVIPInfo();
    private List<CVIPPrivilegeInfo> m_VIPPrivilegeData = new List<CVIPPrivilegeInfo>();

    public static VIPData Instance
    {
        get { return s_Instance; }
    }

    public CVIPInfo VIPInfo
    {
        get { return m_VIPInfo; }
        set { m_VIPInfo = value; }
    }

    /// <summary>
    /// The privileges, one per level from 1 up.
    /// </summary>
    public List<CVIPPrivilegeInfo> VIPPrivilegeData
    {
        get { return m_VIPPrivilegeData; }
    }

    public int VIPMaxLevel
    {
        get { return m_VIPPrivilegeData.Count; }
    }

    /// <summary>
    /// The "VIP" packet: the count of levels, then each level's privileges as CVIPPrivilegeInfo
    /// reads them, in rising order.
    /// </summary>
    public void LoadVIPData(NetReadBuffer buffer)
    {
        m_VIPPrivilegeData.Clear();
        if (buffer == null)
        {
            return;
        }
        ushort count = buffer.GetUShort();
        for (int i = 0; i < count; i++)
        {
            CVIPPrivilegeInfo info = new CVIPPrivilegeInfo();
            info.doDecode(buffer);
            m_VIPPrivilegeData.Add(info);
        }
    }

    public CVIPPrivilegeInfo GetVIPPrivilegeInfoByLevel(int level)
    {
        for (int i = 0; i < m_VIPPrivilegeData.Count; i++)
        {
            if (m_VIPPrivilegeData[i].m_nLevel == level)
            {
                return m_VIPPrivilegeData[i];
            }
        }
        return null;
    }

    public static Color GetVIPNameColor(int vipLevel)
    {
        return GetVIPNameColor(vipLevel, Color.white);
    }

    /// <summary>
    /// A VIP's name colour; anyone else's is the given one.
    /// </summary>
    public static Color GetVIPNameColor(int vipLevel, Color defaultColor)
    {
        return vipLevel > 0 ? s_VIPNameColor : defaultColor;
    }

    /// <summary>
    /// The badge of a VIP level; a lapsed VIP's badge is the grey one.
    /// </summary>
    public static string GetVIPSpriteName(bool bValid, int vipLevel)
    {
        return bValid ? "VIP_" + vipLevel : "VIP_" + vipLevel + "_gray";
    }
}
