/*
 * Reads four consecutive sections of one stream, three tables and then a counted list of single
 * pose names, and serves lookups by ID or by theme. The three tables must load in file order. Any
 * table failure returns false before the name list is touched, so the list keeps its previous
 * contents.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Studio;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The photo studio of PhotoStudioInfo.bytes: themes, backdrops, group poses, then the single
    /// pose animations (a ushort count of names).
    /// </summary>
    public static class StudioInfoMgr
    {
        private static StaticDataTable<CStudioThemeInfo> s_Themes = new StaticDataTable<CStudioThemeInfo>();
        private static StaticDataTable<CStudioBGInfo> s_BGs = new StaticDataTable<CStudioBGInfo>();
        private static StaticDataTable<CStudioGroupActionInfo> s_GroupActions = new StaticDataTable<CStudioGroupActionInfo>();
        private static List<string> s_SingleActions = new List<string>();

        public static bool LoadStudioInfo(XQFileStream file)
        {
            if (!s_Themes.Load(file, "StudioInfoMgr themes") || !s_BGs.Load(file, "StudioInfoMgr backdrops")
                || !s_GroupActions.Load(file, "StudioInfoMgr group poses"))
            {
                return false;
            }
            s_SingleActions.Clear();
            // The count is a ushort, so there are at most 65535 names, each read as a string in
            // turn.
            ushort nCount = file.ReadUShort();
            for (int i = 0; i < nCount; ++i)
            {
                s_SingleActions.Add(file.ReadString());
            }
            return true;
        }

        public static CStudioThemeInfo GetThemeInfoByID(uint nThemeID)
        {
            return s_Themes.Get(nThemeID);
        }

        public static CStudioBGInfo GetStudioBGByID(ushort nBGID)
        {
            return s_BGs.Get(nBGID);
        }

        public static List<CStudioBGInfo> GetThemeListBGInfo(StudioType type)
        {
            // Casts the studio type to byte and compares it with m_nThemeID, returning a new list
            // on each call. A type with no match gives an empty list.
            return s_BGs.List.FindAll(bg => bg.m_nThemeID == (byte)type);
        }

        public static CStudioGroupActionInfo GetGroupActionInfoByID(uint nID)
        {
            return s_GroupActions.Get(nID);
        }

        /// <summary>
        /// Same lookup as GetGroupActionInfoByID, on the same table.
        /// </summary>
        public static CStudioGroupActionInfo GetStudioActionGroupByID(uint nID)
        {
            return s_GroupActions.Get(nID);
        }

        public static List<CStudioGroupActionInfo> GetThemeGroupActionList(StudioType type)
        {
            return s_GroupActions.List.FindAll(action => action.m_nThemeID == (byte)type);
        }

        /// <summary>
        /// The animation of a group pose for a seat; empty for an unknown pose.
        /// </summary>
        public static string GetGroupActionNameByPos(byte nID, byte nPos)
        {
            // The byte ID widens to the table's key type. Choosing the animation for the seat is
            // left to the pose info.
            CStudioGroupActionInfo info = s_GroupActions.Get(nID);
            return info == null ? string.Empty : info.GetAniByPos(nPos);
        }

        public static List<string> GetSingleActionList()
        {
            // Returns the live list, which the next load clears and refills.
            return s_SingleActions;
        }
    }
}
