using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Pet;

/// <summary>
/// The pets at run time: the pet each role carries (its logic and model), the main player's
/// carried pet and pet settings from the server, and the pet items in the main player's bag.
/// </summary>
public static partial class PetData
{
    /// <summary>
    /// The pet the main player carries, null for none.
    /// </summary>
    public static PetBaseInfo m_PetInfoCurrentCarry = null;

    public static int m_nPetGridCount = 0;
    public static int m_nPetGridMaxCount = 0;
    public static int m_nPetGridMaxUnlockCount = 0;
    public static byte m_nPetGridUnlockMoneyType = 0;
    public static uint m_nPetGridUnlockMoneyCount = 0;
    public static byte m_nPetChangeNameMoneyType = 0;
    public static uint m_nPetCHangeNameMoneyCount = 0;
    public static string m_strPetSkillRule = string.Empty;

    private static List<uint> s_ListFeedExpID = new List<uint>();
    private static List<uint> s_ListFeedEnduranceID = new List<uint>();

    // The pet library: its pet types in order, and what the server told of each.
    private static List<ushort> s_LibraryIDs = null;
    private static Dictionary<ushort, PetBaseInfo> s_LibraryPets = new Dictionary<ushort, PetBaseInfo>();

    // The pet each role carries, by role.
    private static Dictionary<uint, Pet> s_PlayerPets = new Dictionary<uint, Pet>();

    public static uint CurrentCarryPetID
    {
        get { return m_PetInfoCurrentCarry != null ? m_PetInfoCurrentCarry.m_nPetID : 0; }
    }

    public static int IncubatorMaxLevel
    {
        get { return PetMgr.DataMgr.IncubatorMaxLevel; }
    }

    /// <summary>
    /// The carried pet changed on the server: the record follows.
    /// </summary>
    public static void UpdateCurPetInfo(PlayerPet playerPet)
    {
        if (m_PetInfoCurrentCarry != null && playerPet != null && m_PetInfoCurrentCarry.m_nPetID == playerPet.m_nPetID)
        {
            m_PetInfoCurrentCarry.SetPetInfo(playerPet);
        }
    }

    #region Player pets

    /// <summary>
    /// The main player's carried pet, if it carries one.
    /// </summary>
    public static void CreatePlayerPetLogic(uint nRoleID, string strRoleName)
    {
        if (m_PetInfoCurrentCarry != null)
        {
            CreatePlayerPetLogic(PlayerPet.CopyFrom(m_PetInfoCurrentCarry), nRoleID, strRoleName);
        }
    }

    /// <summary>
    /// The pet a role carries; it replaces any pet the role had.
    /// </summary>
    public static void CreatePlayerPetLogic(PlayerPet playerPet, uint nRoleID, string strRoleName)
    {
        if (playerPet == null)
        {
            return;
        }

        Pet oldPet;
        if (s_PlayerPets.TryGetValue(nRoleID, out oldPet) && oldPet != null)
        {
            oldPet.DestroyPetSync();
        }
        Pet pet = Pet.CreatePetLogic(playerPet, nRoleID, true);
        if (pet != null)
        {
            s_PlayerPets[nRoleID] = pet;
        }
    }

    public static IEnumerator CreatePlayerPetPhysics(uint nRoleID, GameLayer layer)
    {
        Pet pet = GetPlayerEquipedPet(nRoleID);
        if (pet == null)
        {
            yield break;
        }

        pet.SetCurrentLayer(layer);
        IEnumerator itor = pet.CreatePetPhysics(true, true);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    public static Pet GetPlayerEquipedPet(uint nRoleID)
    {
        Pet pet;
        if (s_PlayerPets.TryGetValue(nRoleID, out pet))
        {
            if (pet != null)
            {
                return pet;
            }
            s_PlayerPets.Remove(nRoleID);
        }
        return null;
    }

    public static void RefashPlayerEquipedPetLayer(uint nRoleID, GameLayer layer)
    {
        Pet pet = GetPlayerEquipedPet(nRoleID);
        if (pet != null)
        {
            pet.SetCurrentLayer(layer);
            pet.RefreshPetLayer(layer);
        }
    }

    public static IEnumerator DestoryPlayerPet(uint nRoleID, uint nPetID)
    {
        Pet pet = GetPlayerEquipedPet(nRoleID);
        if (pet == null || pet.PetAttr.PetID != nPetID)
        {
            yield break;
        }

        s_PlayerPets.Remove(nRoleID);
        IEnumerator itor = pet.DestroyPet();
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    public static IEnumerator DestoryPlayerPets(uint nRoleID)
    {
        Pet pet = GetPlayerEquipedPet(nRoleID);
        if (pet != null)
        {
            IEnumerator itor = DestoryPlayerPet(nRoleID, pet.PetAttr.PetID);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    #endregion

    #region Library

    /// <summary>
    /// The library's pet types (the server's list), in type order.
    /// </summary>
    public static void SetAndSortLibraryIDs(uint nRoleID, List<ushort> listPetType)
    {
        s_LibraryIDs = new List<ushort>(listPetType);
        s_LibraryIDs.Sort();
    }

    public static bool CheckHasLibraryIDList()
    {
        return s_LibraryIDs != null && s_LibraryIDs.Count > 0;
    }

    public static void AddPetInfoToLibraryList(List<PetBaseInfo> listPet)
    {
        foreach (PetBaseInfo pet in listPet)
        {
            AddPetInfoToLibraryList(pet);
        }
    }

    /// <summary>
    /// What is known of a type: a pet met keeps the best quality seen; an id of 0 is a type not met.
    /// </summary>
    public static void AddPetInfoToLibraryList(PetBaseInfo petInfo)
    {
        if (petInfo == null)
        {
            return;
        }
        PetBaseInfo oldInfo;
        if (!s_LibraryPets.TryGetValue(petInfo.m_nPetTypeID, out oldInfo) || oldInfo.m_nPetID == 0 || petInfo.m_nPetQuality >= oldInfo.m_nPetQuality)
        {
            s_LibraryPets[petInfo.m_nPetTypeID] = petInfo;
        }
        if (s_LibraryIDs != null && !s_LibraryIDs.Contains(petInfo.m_nPetTypeID))
        {
            s_LibraryIDs.Add(petInfo.m_nPetTypeID);
            s_LibraryIDs.Sort();
        }
    }

    /// <summary>
    /// Forgets the types not met, so that their info is asked for again.
    /// </summary>
    public static void ClearEmptyInfoInLibraryList()
    {
        List<ushort> empty = new List<ushort>();
        foreach (KeyValuePair<ushort, PetBaseInfo> kvp in s_LibraryPets)
        {
            if (kvp.Value.m_nPetID == 0)
            {
                empty.Add(kvp.Key);
            }
        }
        foreach (ushort typeID in empty)
        {
            s_LibraryPets.Remove(typeID);
        }
    }

    /// <summary>
    /// The library's pets of an attribute in type order; null stands for a type not met yet.
    /// </summary>
    public static List<PetBaseInfo> GetLibraryPetList(byte nPetAttType)
    {
        List<PetBaseInfo> pets = new List<PetBaseInfo>();
        if (s_LibraryIDs != null)
        {
            foreach (ushort typeID in s_LibraryIDs)
            {
                PetBaseInfo info;
                if (s_LibraryPets.TryGetValue(typeID, out info) && info.m_nPetAttribute == nPetAttType)
                {
                    pets.Add(info.m_nPetID != 0 ? info : null);
                }
            }
        }
        return pets;
    }

    public static int GetPetCountByAtt(byte nPetAttType)
    {
        return GetLibraryPetList(nPetAttType).Count;
    }

    public static int GetPetActiveCountByAtt(byte nPetAttType)
    {
        return GetLibraryPetList(nPetAttType).FindAll(p => p != null).Count;
    }

    #endregion

    #region Static data

    public static PetImageInfo GetPetImageInfoByTypeID(ushort nTypeID)
    {
        return PetMgr.DataMgr.GetPetImageInfoByTypeID(nTypeID);
    }

    public static List<PetBodyPart> GetPetBodyPartInfoByTypeID(ushort nTypeID, byte nQuality)
    {
        return PetMgr.DataMgr.GetPetBodyPartInfoByTypeID(nTypeID, nQuality);
    }

    public static PetEggBaseInfo GetEggInfo(uint nEggType)
    {
        return PetMgr.DataMgr.GetEggInfo(nEggType);
    }

    public static PetIncubatorLevelInfo GetPetIncubatorLevelInfoByLevel(ushort nLevel)
    {
        return PetMgr.DataMgr.GetPetIncubatorLevelInfoByLevel(nLevel);
    }

    /// <summary>
    /// The level a pet of the quality can reach: the cap of the potential that allows that quality.
    /// </summary>
    public static ushort GetMaxLevelByQulity(byte nQuality)
    {
        for (int id = 1; id <= PetMgr.DataMgr.PetTopPotential; id++)
        {
            PetPotentialInfo info = PetMgr.DataMgr.GetPetPotentialInfoByID((byte)id);
            if (info != null && info.m_nPetMaxQuality == nQuality)
            {
                return info.m_nPetMaxLevel;
            }
        }
        return 0;
    }

    #endregion

    #region Pet items

    /// <summary>
    /// The pet eggs in the main player's bag, in bag order.
    /// </summary>
    public static List<CItemBase> GetPetEggList()
    {
        List<CItemBase> eggs = new List<CItemBase>();
        if (NewPlayer.MainPlayer != null)
        {
            foreach (CItemBase item in NewPlayer.MainPlayer.RoleItem.GetItemList(Item_Column.ItemBagColumn_Expandable))
            {
                if (item.ItemInfo != null && item.ItemInfo.IsPetEggExpandable())
                {
                    eggs.Add(item);
                }
            }
        }
        return eggs;
    }

    public static int PetEggCount
    {
        get { return GetPetEggList().Count; }
    }

    /// <summary>
    /// One page (count items from page * count) of the food that gives experience.
    /// </summary>
    public static List<uint> GetFeedExpItemList(int nPage, int nCount)
    {
        return GetPage(s_ListFeedExpID, nPage, nCount);
    }

    public static List<uint> GetFeedEnduranceItemList(int nPage, int nCount)
    {
        return GetPage(s_ListFeedEnduranceID, nPage, nCount);
    }

    private static List<uint> GetPage(List<uint> list, int nPage, int nCount)
    {
        int nStart = nPage * nCount;
        if (nStart < 0 || nStart >= list.Count || nCount <= 0)
        {
            return new List<uint>();
        }
        return list.GetRange(nStart, Mathf.Min(nCount, list.Count - nStart));
    }

    #endregion
}
