using System.Collections.Generic;
using PrideLor.Client.Network.Pet;

/// <summary>
/// The page of pets offered for exchange that the server sent last, and how many there are in all.
/// </summary>
public class PetMallData
{
    public static ushort m_nPetCount = 0;
    public static List<PetExchangeMsgInfos> m_listExchangeInfos = new List<PetExchangeMsgInfos>();

    public static void SetPetCount(ushort count)
    {
        m_nPetCount = count;
    }

    public static void ClearPetExchangeInfo()
    {
        m_listExchangeInfos.Clear();
    }

    public static void AddPetExchangeInfo(PetExchangeMsgInfos info)
    {
        m_listExchangeInfos.Add(info);
    }
}
