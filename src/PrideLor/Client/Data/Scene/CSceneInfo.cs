using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Scene
{
    /// <summary>
    /// One dance stage of the scene table.
    /// </summary>
    public class CSceneInfo : IStaticDataBase
    {
        public byte m_nSceneID;
        public string m_strSceneName = string.Empty;
        public string m_strAtlas = string.Empty;
        public string m_strIcon = string.Empty;
        // Whether the trial package has it.
        public bool m_bIsFresher;

        public uint ID
        {
            get { return m_nSceneID; }
        }

        /// <summary>
        /// Layout: byte id, name, atlas, icon, bool fresher.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            m_nSceneID = file.ReadByte();
            m_strSceneName = file.ReadString();
            m_strAtlas = file.ReadString();
            m_strIcon = file.ReadString();
            m_bIsFresher = file.ReadBoolEx();
            return true;
        }
    }
}
