/*
 * Holds the incubator cost for one level. Load reads the ushort level, a money-type byte and a
 * uint pay value from the stream, in that order.
 */
namespace PrideLor.Client.Data.Pet
{
    using PrideLor.Client.Common;

    public class PetIncubatorLevelInfo
    {
        public string m_strModelName = string.Empty;
        public ushort m_nLevel;
        public byte m_nMoneyType;
        public uint m_nPayValue;

        // Methods
        public bool Load(ref XQFileStream file)
        {
            file.ReadUShort(ref this.m_nLevel);
            file.ReadByte(ref this.m_nMoneyType);
            file.ReadUInt(ref this.m_nPayValue);
            return true;
        }
    }
}
