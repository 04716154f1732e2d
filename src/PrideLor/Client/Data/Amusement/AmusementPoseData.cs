using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Amusement
{
    /// <summary>
    /// A pose a player strikes in the amusement park, in the order the action button walks them.
    /// </summary>
    public class AmusementPoseData : IStaticDataBase
    {
        public ushort m_PoseID;

        public uint ID
        {
            get { return m_PoseID; }
        }

        public bool Load(XQFileStream file)
        {
            m_PoseID = file.ReadUShort();
            return true;
        }
    }
}
