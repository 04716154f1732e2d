using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Couple
{
    /// <summary>
    /// A kind of wedding room a couple can open, from WeddingInfo.bytes.
    /// </summary>
    public class WeddingRoomSceneInfo : IStaticDataBase
    {
        public byte m_nWeddingType;
        public string m_strWeddingName = string.Empty;
        public string m_strWeddingIcon = string.Empty;

        public uint ID
        {
            get { return m_nWeddingType; }
        }

        public bool Load(XQFileStream file)
        {
            m_nWeddingType = file.ReadByte();
            m_strWeddingName = file.ReadString();
            m_strWeddingIcon = file.ReadString();
            return true;
        }
    }
}
