using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Couple;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The wedding rooms of WeddingInfo.bytes.
    /// </summary>
    public static class WeddingRoomMgr
    {
        private static StaticDataTable<WeddingRoomSceneInfo> s_Rooms = new StaticDataTable<WeddingRoomSceneInfo>();

        public static bool LoadWeddingRoomInfo(XQFileStream file)
        {
            return s_Rooms.Load(file, "WeddingRoomMgr");
        }

        public static List<WeddingRoomSceneInfo> GetAllWeddingRoomType()
        {
            return s_Rooms.List;
        }
    }

    /// <summary>
    /// The couple poses that follow the rooms in WeddingInfo.bytes: a ushort count, then a bool
    /// (for the boy) and an animation name each.
    /// </summary>
    public static class CoupleAnimationMgr
    {
        private static List<string> s_BoyAnis = new List<string>();
        private static List<string> s_GirlAnis = new List<string>();

        public static bool LoadCoupleAnimation(XQFileStream file)
        {
            s_BoyAnis.Clear();
            s_GirlAnis.Clear();
            ushort nCount = file.ReadUShort();
            for (int i = 0; i < nCount; ++i)
            {
                bool bBoy = file.ReadBoolEx();
                (bBoy ? s_BoyAnis : s_GirlAnis).Add(file.ReadString());
            }
            return true;
        }

        public static List<string> GetCoupleAnimation(bool bBoy)
        {
            return bBoy ? s_BoyAnis : s_GirlAnis;
        }
    }

    /// <summary>
    /// The intimacy each couple level needs, from CoupleIntumacy.bytes: a ushort count, then a
    /// ushort level and a uint intimacy each.
    /// </summary>
    public static class CoupleIntiMgr
    {
        private static Dictionary<ushort, uint> s_Intimacy = new Dictionary<ushort, uint>();

        public static bool LoadCoupleIntimacy(XQFileStream file)
        {
            s_Intimacy.Clear();
            ushort nCount = file.ReadUShort();
            for (int i = 0; i < nCount; ++i)
            {
                ushort nLev = file.ReadUShort();
                s_Intimacy[nLev] = file.ReadUInt();
            }
            return true;
        }

        /// <summary>
        /// 0 for a level not in the table.
        /// </summary>
        public static uint GetTotleIntimacyByLev(ushort nLev)
        {
            uint nIntimacy;
            s_Intimacy.TryGetValue(nLev, out nIntimacy);
            return nIntimacy;
        }
    }
}
