/*
 * Maps a pet type ID and a quality byte to an icon. Load reads the atlas name and then the icon
 * name, each as a ushort length followed by the string.
 */
namespace PrideLor.Client.Data.Pet
{
    using PrideLor.Client.Common;

    public class PetIcon
    {
        // Fields
        public string m_strAtlasName = string.Empty;
        public string m_strIconName = string.Empty;
        public ushort m_nPetTypeID;
        public byte m_nQulity;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            file.ReadUShort(ref this.m_nPetTypeID);
            file.ReadByte(ref this.m_nQulity);
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strAtlasName, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strIconName, result);
            return true;
        }
    }
}
