/*
 * Describes one pet egg and reads it from an XQFileStream in this order: egg ID, length-prefixed
 * model name, hatch time, required incubation level, then the hatch and speed-up costs, each as a
 * money-type byte plus a uint amount.
 */
namespace PrideLor.Client.Data.Pet
{
    using PrideLor.Client.Common;

    public class PetEggBaseInfo
    {
        public string m_strEggModelName = string.Empty;
        public uint m_nEggId;
        public ushort m_nNeedIncubationLevel;
        public uint m_nHatchTime;
        public byte m_nHatchMoneyType;
        public uint m_nHatchMoneyCount;
        public byte m_nSpeedupMoneyType;
        public uint m_nSpeedupMoneyCount;

        // Methods
        public void Load(ref XQFileStream file)
        {
            file.ReadUInt(ref this.m_nEggId);
            ushort result = 0;
            file.ReadUShort(ref result);
            file.ReadString(ref this.m_strEggModelName, result);
            // Hatch time is read before the incubation level, although the fields are declared the
            // other way round.
            file.ReadUInt(ref this.m_nHatchTime);
            file.ReadUShort(ref this.m_nNeedIncubationLevel);
            file.ReadByte(ref this.m_nHatchMoneyType);
            file.ReadUInt(ref this.m_nHatchMoneyCount);
            file.ReadByte(ref this.m_nSpeedupMoneyType);
            file.ReadUInt(ref this.m_nSpeedupMoneyCount);
        }
    }
}
