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
