/*
 * Holds two pet appearance record types, each read from an XQFileStream in a fixed field order.
 * PetBodyPart maps a pet type and body part ID to a model name. PetImageInfo gives a pet type its
 * bone, model, material and texture names.
 */
namespace PrideLor.Client.Data.Pet
{
    using PrideLor.Client.Common;

    public class PetBodyPart
    {
        // Fields
        public string m_strBodyPartModelName = string.Empty;
        public ushort m_nPetTypeID;
        public byte m_nBodyPartID;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            file.ReadUShort(ref this.m_nPetTypeID);
            file.ReadByte(ref this.m_nBodyPartID);
            // Each string is stored as a ushort length followed by the text, and ReadString reads
            // it using that length.
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strBodyPartModelName, result);
            return true;
        }
    }

    public class PetImageInfo
    {
        // Fields
        public string m_strPetBoneName = string.Empty;
        public string m_strPetModelName = string.Empty;
        public string m_strPetTextureName = string.Empty;
        public string m_strPetMaterialName = string.Empty;
        public ushort m_nPetTypeID;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            file.ReadUShort(ref this.m_nPetTypeID);
            // One length variable is reused for all four strings. The file order puts material
            // before texture, which differs from the field declarations.
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strPetBoneName, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strPetModelName, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strPetMaterialName, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strPetTextureName, result);
            return true;
        }
    }
}
