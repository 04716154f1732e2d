/*
 * Forwards every call to one PetDataMgr instance created with the class, so both loads and all
 * lookups share the same state. The egg table and the display table come from separate streams
 * through separate load methods. What a lookup returns for an unknown key is up to PetDataMgr.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Pet;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The pet tables (PetEgg.bytes, PetDisplay.bytes) as one PetDataMgr that every screen reads.
    /// </summary>
    public static class PetMgr
    {
        private static PetDataMgr s_PetDataMgr = new PetDataMgr();

        /// <summary>
        /// Exposes the shared instance itself, so anything done through it is seen by every static
        /// accessor here.
        /// </summary>
        public static PetDataMgr DataMgr
        {
            get { return s_PetDataMgr; }
        }

        public static bool LoadPetEggConfig(XQFileStream file)
        {
            return s_PetDataMgr.LoadPetEggConfig(file);
        }

        public static bool LoadPetConfig(XQFileStream file)
        {
            return s_PetDataMgr.LoadPetConfig(file);
        }

        /// <summary>
        /// Read through on each access rather than cached, so it reflects whatever the latest load
        /// set.
        /// </summary>
        public static byte PetTopQuality
        {
            get { return s_PetDataMgr.PetTopQuality; }
        }

        public static byte PetTopUpgrade
        {
            get { return s_PetDataMgr.PetTopUpgrade; }
        }

        public static string GetPetAttributeName(byte nAttribute)
        {
            return s_PetDataMgr.GetPetAttributeName(nAttribute);
        }

        public static string GetPetQualityName(byte nQuality)
        {
            return s_PetDataMgr.GetPetQualityName(nQuality);
        }

        public static string GetPetUpgradeName(byte nProgress)
        {
            return s_PetDataMgr.GetPetUpgradeName(nProgress);
        }

        public static string GetPetUpgradeEffectName(byte nProgress)
        {
            return s_PetDataMgr.GetPetUpgradeEffectName(nProgress);
        }

        public static PetPotentialInfo GetPetPotentialInfoByID(byte nPotentialID)
        {
            return s_PetDataMgr.GetPetPotentialInfoByID(nPotentialID);
        }

        public static PetImageInfo GetPetImageInfoByTypeID(ushort nTypeID)
        {
            return s_PetDataMgr.GetPetImageInfoByTypeID(nTypeID);
        }

        public static PetAnimationInfo GetPetAnimationInfoByTypeID(ushort nTypeID)
        {
            return s_PetDataMgr.GetPetAnimationInfoByTypeID(nTypeID);
        }
    }
}
