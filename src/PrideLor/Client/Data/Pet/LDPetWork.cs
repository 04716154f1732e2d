/*
 * Reads two record types from an XQFileStream. PetAnimationInfo gathers thirteen animation clip
 * names keyed by a ushort pet type, and PetPotentialInfo holds the limits tied to a one-byte
 * potential ID. Each Load consumes its fields strictly in sequence, with every string stored as a
 * ushort length followed by the text, so the order of reads below is the file layout.
 */
namespace PrideLor.Client.Data.Pet
{
    using PrideLor.Client.Common;

    public class PetAnimationInfo
    {
        // Fields
        public string m_strStandbyAni_01 = string.Empty;
        public string m_strStandbyAni_02 = string.Empty;
        public string m_strStandbyAni_03 = string.Empty;
        public string m_strSpecialAni = string.Empty;
        public string m_strCoupleBoyStandbyAni = string.Empty;
        public string m_strCoupleGirlStandbyAni = string.Empty;
        public string m_strCoupleBoyAni = string.Empty;
        public string m_strCoupleGirlAni = string.Empty;
        public string m_strStandAni = string.Empty;
        public string m_strWalkAni = string.Empty;
        public string m_strDanceHappyAni = string.Empty;
        public string m_strDanceNormalAni = string.Empty;
        public string m_strDanceUpsetAni = string.Empty;
        public ushort m_nPetTypeID;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            // The pet type ID comes first. The thirteen strings then follow in declaration order,
            // each preceded by its own length, which is read into the one reused variable.
            file.ReadUShort(ref this.m_nPetTypeID);
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strStandbyAni_01, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strStandbyAni_02, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strStandbyAni_03, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strSpecialAni, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strCoupleBoyStandbyAni, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strCoupleGirlStandbyAni, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strCoupleBoyAni, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strCoupleGirlAni, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strStandAni, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strWalkAni, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strDanceHappyAni, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strDanceNormalAni, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strDanceUpsetAni, result);
            return true;
        }
    }

    /// <summary>
    /// Holds limits for pets of one potential grade. Max level is a ushort and can go above 255,
    /// while max quality, upgrade and skill count are bytes and top out at 255.
    /// </summary>
    public class PetPotentialInfo
    {
        // Fields
        public string m_strPotential = string.Empty;
        public string m_strPotentialTip = string.Empty;
        public byte m_nPotentialID;
        public ushort m_nPetMaxLevel;
        public byte m_nPetMaxQuality;
        public byte m_nPetMaxUpgrade;
        public byte m_nPetMaxSkillCount;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            // The layout is the potential ID byte, the potential name string, a ushort max level,
            // three bytes for max quality, max upgrade and max skill count, and finally the tip
            // string.
            file.ReadByte(ref this.m_nPotentialID);
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strPotential, result);
            file.ReadUShort(ref this.m_nPetMaxLevel);
            file.ReadByte(ref this.m_nPetMaxQuality);
            file.ReadByte(ref this.m_nPetMaxUpgrade);
            file.ReadByte(ref this.m_nPetMaxSkillCount);
            // result is reused here for the tip's length, and the numeric fields between the two
            // strings do not pass through it.
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strPotentialTip, result);
            return true;
        }
    }
}
