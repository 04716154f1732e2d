/*
 * Defines three small lookup records for pet attributes, qualities and upgrade stages. Each is
 * loaded by reading a one-byte key and then one or two length-prefixed strings from an
 * XQFileStream.
 */
namespace PrideLor.Client.Data.Pet
{
    using PrideLor.Client.Common;

    public class PetAttributeInfo
    {
        public string m_strAttributeName = string.Empty;
        public byte m_nAttribute;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            file.ReadByte(ref this.m_nAttribute);
            // The ushort read here is the length that ReadString uses for the attribute name.
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strAttributeName, result);
            return true;
        }
    }

    public class PetQualityInfo
    {
        public string m_strQualityName = string.Empty;
        public byte m_nQuality;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            file.ReadByte(ref this.m_nQuality);
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strQualityName, result);
            return true;
        }
    }

    public class PetUpgradeInfo
    {
        public string m_strUpgradeName = string.Empty;
        public string m_strEffectName = string.Empty;
        public byte m_nUpgradeProgress;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            // After the progress byte come two length-prefixed strings, the upgrade name and then
            // the effect name, with result reused for the second length.
            file.ReadByte(ref this.m_nUpgradeProgress);
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strUpgradeName, result);
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strEffectName, result);
            return true;
        }
    }
}
