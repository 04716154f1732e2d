using PrideLor.Client.Common;

namespace PrideLor.Client.Data.GeneEffect
{
    /// <summary>
    /// A horn style of the world channel: the item it costs and the effect its line shows.
    /// </summary>
    public class ChatHornInfo : IStaticDataBase
    {
        public byte m_HornType;
        public uint m_HornItemID;
        public string m_HornContentEffect = string.Empty;

        public uint ID
        {
            get { return m_HornType; }
        }

        /// <summary>
        /// Layout: byte horn type, uint item, effect name.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            m_HornType = file.ReadByte();
            m_HornItemID = file.ReadUInt();
            m_HornContentEffect = file.ReadString();
            return true;
        }
    }
}
