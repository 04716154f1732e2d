/*
 * Holds the pose table that the Amusement.bytes load fills, and hands out poses by list position
 * for callers that walk them from 0 up to the total count.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Amusement;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The amusement park's poses of Amusement.bytes.
    /// </summary>
    public static class AmusementMgr
    {
        private static StaticDataTable<AmusementPoseData> s_Poses = new StaticDataTable<AmusementPoseData>();

        public static bool LoadAmusementInfo(XQFileStream file)
        {
            return s_Poses.Load(file, "AmusementMgr poses");
        }

        public static int GetAmusementPoseTotalCount()
        {
            return s_Poses.List.Count;
        }

        public static AmusementPoseData GetAmusementPoseByIndex(int nIndex)
        {
            // An index that is negative or at least Count gives null instead of throwing.
            if (nIndex >= 0 && nIndex < s_Poses.List.Count)
            {
                return s_Poses.List[nIndex];
            }
            return null;
        }
    }
}
