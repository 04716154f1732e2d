using System.Collections.Generic;
using PrideLor.Client.Network.Item;

/// <summary>
/// The buffs on the role, as the server lists them.
/// </summary>
public class PlayerBuffData
{
    public static List<BuffInfo> m_ListBuffData = new List<BuffInfo>();

    public static void SerializeBuffData(List<BuffInfo> listBuff)
    {
        m_ListBuffData = listBuff;
    }

    public static void RemoveGeneId(ushort geneId)
    {
        m_ListBuffData.RemoveAll(buff => buff.m_nGeneID == geneId);
    }
}
