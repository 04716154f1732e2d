/*
 * Holds one pet's state and moves it between the network buffers and the pet window's info.
 * DoDecode fills the fields from a NetReadBuffer, DoEncode writes them back in the same order, and
 * CopyFrom builds a pet from a PetBaseInfo. The order of fields in DoDecode and DoEncode is the
 * wire layout, so the two lists must always change together.
 */
using System;

namespace PrideLor.Client.Network.Pet
{
    /// <summary>
    /// One pet as the server sends it with its owner: id, names, type, quality, level, experience
    /// and endurance, read in that order.
    /// </summary>
    public class PlayerPet
    {
        public UInt32 m_nPetID = 0;
        public string m_strPetName = string.Empty;
        public string m_strPetOrgName = string.Empty;
        public UInt16 m_nPetType = 0;
        public byte m_nPetQlt = 0;
        public byte m_nEvolutionTimes = 0;
        public byte m_nPotential = 0;
        public byte m_nPetAttributeType = 0;
        public UInt16 m_nLevel = 0;
        public UInt32 m_nPetCurExp = 0;
        public UInt32 m_nMaxLevel = 0;
        public UInt16 m_nEndurance = 0;
        public UInt16 m_nMaxEndurance = 0;
        public float m_nEnduranceRecoveryTime = 0;

        /// <summary>
        /// Reads from wherever the buffer currently stands, so the caller must invoke it exactly at
        /// the pet's place in the enclosing message. Adding or dropping one read shifts every later
        /// field.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_nPetID = DataIn.GetUInt();
            m_strPetName = DataIn.GetPerfixString();
            m_strPetOrgName = DataIn.GetPerfixString();
            m_nPetType = DataIn.GetUShort();
            m_nPetQlt = DataIn.GetByte();
            m_nEvolutionTimes = DataIn.GetByte();
            m_nPotential = DataIn.GetByte();
            m_nPetAttributeType = DataIn.GetByte();
            m_nLevel = DataIn.GetUShort();
            m_nPetCurExp = DataIn.GetUInt();
            m_nMaxLevel = DataIn.GetUInt();
            m_nEndurance = DataIn.GetUShort();
            m_nMaxEndurance = DataIn.GetUShort();
            m_nEnduranceRecoveryTime = DataIn.GetFloat();
        }

        /// <summary>
        /// Writes the same fourteen fields in the order and widths DoDecode reads them: the ushort
        /// type, four single bytes, then the ushort level, and so on.
        /// </summary>
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nPetID);
            DataOut.PutString(m_strPetName);
            DataOut.PutString(m_strPetOrgName);
            DataOut.PutUShort(m_nPetType);
            DataOut.PutByte(m_nPetQlt);
            DataOut.PutByte(m_nEvolutionTimes);
            DataOut.PutByte(m_nPotential);
            DataOut.PutByte(m_nPetAttributeType);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutUInt(m_nPetCurExp);
            DataOut.PutUInt(m_nMaxLevel);
            DataOut.PutUShort(m_nEndurance);
            DataOut.PutUShort(m_nMaxEndurance);
            DataOut.PutFloat(m_nEnduranceRecoveryTime);
        }

        /// <summary>
        /// The pet of a pet window's info, the reverse of PetBaseInfo.SetPetInfo; null for none.
        /// </summary>
        public static PlayerPet CopyFrom(PetBaseInfo petInfo)
        {
            // A missing info yields no pet rather than an empty one, so callers must check the
            // result for null.
            if (petInfo == null)
            {
                return null;
            }

            // Each field is copied from the matching PetBaseInfo field even though the names
            // differ; for example, m_strPetNickname becomes m_strPetName and m_nPetUpgradeProgress
            // becomes m_nEvolutionTimes.
            PlayerPet pet = new PlayerPet();
            pet.m_nPetID = petInfo.m_nPetID;
            pet.m_strPetName = petInfo.m_strPetNickname;
            pet.m_strPetOrgName = petInfo.m_strPetOrgName;
            pet.m_nPotential = petInfo.m_nPotential;
            pet.m_nPetAttributeType = petInfo.m_nPetAttribute;
            pet.m_nPetType = petInfo.m_nPetTypeID;
            pet.m_nLevel = petInfo.m_nPetLevel;
            pet.m_nPetCurExp = petInfo.m_nPetCurExp;
            pet.m_nMaxLevel = petInfo.m_nPetMaxExpCurLevel;
            pet.m_nPetQlt = petInfo.m_nPetQuality;
            pet.m_nEvolutionTimes = petInfo.m_nPetUpgradeProgress;
            pet.m_nEndurance = petInfo.m_nPetCurEndurance;
            pet.m_nMaxEndurance = petInfo.m_nPetMaxEndurance;
            pet.m_nEnduranceRecoveryTime = petInfo.m_nRecoveryTime;
            return pet;
        }
    }
}
