using PrideLor.Client.Common;
using PrideLor.Client.Data.Scene;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The dance stages, from the scene table that follows the songs in musicinfo.bytes.
    /// </summary>
    public static class SceneDataMgr
    {
        private static StaticDataTable<CSceneInfo> s_Scenes = new StaticDataTable<CSceneInfo>();
        private static XQHashtable s_AllScene = new XQHashtable();

        public static bool LoadSceneInfo(XQFileStream file)
        {
            bool bRet = s_Scenes.Load(file, "SceneDataMgr");
            s_AllScene.Clear();
            foreach (CSceneInfo info in s_Scenes.List)
            {
                s_AllScene.Add(info.m_nSceneID, info);
            }
            return bRet;
        }

        public static CSceneInfo GetSceneByID(byte nSceneID)
        {
            return s_Scenes.Get(nSceneID);
        }

        /// <summary>
        /// Every stage by id, in the table's order.
        /// </summary>
        public static XQHashtable GetAllScene()
        {
            return s_AllScene;
        }
    }
}
