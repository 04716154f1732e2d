/*
 * Reads one dance mode record from a static data stream and exposes its byte ID, widened to uint,
 * as the table key.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Model
{
    /// <summary>
    /// A dance mode (SongMode) as the song choosing screens show it.
    /// </summary>
    public class CModelInfo : IStaticDataBase
    {
        public byte m_nModelID;
        public string m_strModelName = string.Empty;
        public string m_strChooseMusicAtlas = string.Empty;
        public string m_strChooseMusicIcon = string.Empty;

        public uint ID
        {
            get { return m_nModelID; }
        }

        public bool Load(XQFileStream file)
        {
            // Fields are read in file order: the ID byte, then the name, atlas and icon strings.
            // Reordering these reads shifts every later record. Always returns true.
            m_nModelID = file.ReadByte();
            m_strModelName = file.ReadString();
            m_strChooseMusicAtlas = file.ReadString();
            m_strChooseMusicIcon = file.ReadString();
            return true;
        }
    }
}
