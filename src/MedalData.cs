using System.Collections.Generic;
using PrideLor.Client.Data;
using PrideLor.Client.Network.Medal;

/// <summary>
/// The medals: what each is, their conditions and exchanges, the role's handbook, the medals it
/// shows and the one it wears in each place (a medal's type is its place).
/// </summary>
public class MedalData
{
    private static Dictionary<int, MedalInfo> s_MedalInfos = new Dictionary<int, MedalInfo>();
    private static Dictionary<int, MedalConditionInfo> s_ConditionInfos = new Dictionary<int, MedalConditionInfo>();
    private static List<MedalInfoCardKeys> s_LibraryKeys = new List<MedalInfoCardKeys>();
    private static List<MedalExchangeItemInfo> s_ExchangeList = new List<MedalExchangeItemInfo>();
    private static Dictionary<byte, int> s_EquipMedals = new Dictionary<byte, int>();

    public static List<int> ListMedalOnShow = new List<int>();
    // The places worn, in the order they were put on.
    public static List<byte> ListEquipMedalTypes = new List<byte>();

    public static void AddMedalInfo(MedalInfo info)
    {
        s_MedalInfos[info.m_nMedalID] = info;
    }

    public static MedalInfo GetMedalInfo(int medalId)
    {
        MedalInfo info;
        s_MedalInfos.TryGetValue(medalId, out info);
        return info;
    }

    /// <summary>
    /// Every medal, in id order.
    /// </summary>
    public static List<MedalInfo> GetMedalInfos()
    {
        List<MedalInfo> list = new List<MedalInfo>(s_MedalInfos.Values);
        list.Sort((a, b) => a.m_nMedalID.CompareTo(b.m_nMedalID));
        return list;
    }

    public static MedalConditionInfo GetConditionInfo(int medalId)
    {
        MedalConditionInfo info;
        s_ConditionInfos.TryGetValue(medalId, out info);
        return info;
    }

    public static void AddMedalConditionInfos(List<MedalConditionInfo> listInfo)
    {
        for (int i = 0; i < listInfo.Count; i++)
        {
            s_ConditionInfos[listInfo[i].m_nMedalID] = listInfo[i];
        }
    }

    public static void AddMedalLibraryKeys(List<MedalInfoCardKeys> listKeys)
    {
        s_LibraryKeys = listKeys;
    }

    public static void AddMedalExchangeList(List<MedalExchangeItemInfo> listInfo)
    {
        s_ExchangeList = listInfo;
    }

    /// <summary>
    /// The medal worn in a place (0 for none).
    /// </summary>
    public static uint GetMedalIDOnUsingPos(byte type)
    {
        int medalId;
        return s_EquipMedals.TryGetValue(type, out medalId) ? (uint)medalId : 0;
    }

    /// <summary>
    /// Puts the medal on in its place; medal 0 takes the place's medal off.
    /// </summary>
    public static void ResetEquipPos(byte type, int medalId)
    {
        if (medalId > 0)
        {
            s_EquipMedals[type] = medalId;
            if (!ListEquipMedalTypes.Contains(type))
            {
                ListEquipMedalTypes.Add(type);
            }
        }
        else
        {
            s_EquipMedals.Remove(type);
            ListEquipMedalTypes.Remove(type);
        }
    }

    public static void SetMedalHasGet(int medalId)
    {
        MedalConditionInfo info;
        if (s_ConditionInfos.TryGetValue(medalId, out info))
        {
            info.m_bHasGet = true;
        }
    }
}
