using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Chat;
using PrideLor.Client.Data.Lantern;
using PrideLor.Client.Data.Model;
using PrideLor.Client.Data.PlayerMotion;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The experience each role level needs, from LevExp.bytes: a ushort count, then a ushort
    /// level and a uint experience each.
    /// </summary>
    public static class ExpDataMgr
    {
        private static Dictionary<ushort, uint> s_Exp = new Dictionary<ushort, uint>();

        public static bool LoadLevExp(XQFileStream file)
        {
            s_Exp.Clear();
            ushort nCount = file.ReadUShort();
            for (int i = 0; i < nCount; ++i)
            {
                ushort nLev = file.ReadUShort();
                s_Exp[nLev] = file.ReadUInt();
            }
            return true;
        }

        /// <summary>
        /// 0 for a level not in the table.
        /// </summary>
        public static float GetExpByLev(ushort nLev)
        {
            uint nExp;
            s_Exp.TryGetValue(nLev, out nExp);
            return nExp;
        }
    }

    /// <summary>
    /// The chat emotes of chatmotion.bytes.
    /// </summary>
    public static class ChatMotionMgr
    {
        private static StaticDataTable<CChatMotionInfo> s_Motions = new StaticDataTable<CChatMotionInfo>();

        public static bool LoadChatMotion(XQFileStream file)
        {
            return s_Motions.Load(file, "ChatMotionMgr");
        }

        public static List<short> GetMotionIDs()
        {
            return s_Motions.List.ConvertAll(info => info.m_nMotionID);
        }

        public static CChatMotionInfo GetMotionByID(short nID)
        {
            return s_Motions.Get((ushort)nID);
        }
    }

    /// <summary>
    /// The dance modes of ModelInfo.bytes.
    /// </summary>
    public static class ModelDataMgr
    {
        private static StaticDataTable<CModelInfo> s_Models = new StaticDataTable<CModelInfo>();

        public static bool LoadModelInfo(XQFileStream file)
        {
            return s_Models.Load(file, "ModelDataMgr");
        }

        public static CModelInfo GetModelByID(byte nModelID)
        {
            return s_Models.Get(nModelID);
        }
    }

    /// <summary>
    /// The lantern story's NPCs, from MagicLamp.bytes.
    /// </summary>
    public static class LanternMgr
    {
        private static LanternDataInfoMgr s_LanternData = new LanternDataInfoMgr();

        public static bool LoadLanternInfo(XQFileStream file)
        {
            return s_LanternData.LoadLanternDataInfo(file);
        }

        public static LanternNpcData GetLanternNpcInfoByID(byte nID)
        {
            return s_LanternData.GetLanternNpcInfoByID(nID);
        }
    }

    /// <summary>
    /// The stand clips of transformed roles (a woman's and a man's), from TransformAni.bytes.
    /// </summary>
    public static class TransformAniDataMgr
    {
        private static CTransformAniMgr s_TransformAni = new CTransformAniMgr();

        public static bool LoadTransformAni(XQFileStream file)
        {
            return s_TransformAni.LoadTransformAniInfo(file);
        }

        public static CTransformAni GetTransAniById(int transformId)
        {
            return s_TransformAni.GetTransAniById(transformId);
        }
    }
}
