using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.RoleName;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// Random role names for the create-role screen, from RandomRoleName.bytes: family names, male
    /// names, female names and name symbols, each a table of its own.
    /// </summary>
    public static class RoleNameMgr
    {
        private static StaticDataTable<CRoleFamilyName> s_FamilyNames = new StaticDataTable<CRoleFamilyName>();
        private static StaticDataTable<CRoleMaleName> s_MaleNames = new StaticDataTable<CRoleMaleName>();
        private static StaticDataTable<CRoleFemaleName> s_FemaleNames = new StaticDataTable<CRoleFemaleName>();
        private static StaticDataTable<CRoleNameSymbol> s_Symbols = new StaticDataTable<CRoleNameSymbol>();
        private static System.Random s_Random = new System.Random();

        public static bool LoadRoleName(XQFileStream file)
        {
            return s_FamilyNames.Load(file, "RoleNameMgr family names") && s_MaleNames.Load(file, "RoleNameMgr male names")
                && s_FemaleNames.Load(file, "RoleNameMgr female names") && s_Symbols.Load(file, "RoleNameMgr symbols");
        }

        /// <summary>
        /// Whether there are names to choose from for both sexes.
        /// </summary>
        public static bool HasData
        {
            get { return s_FamilyNames.List.Count > 0 && s_MaleNames.List.Count > 0 && s_FemaleNames.List.Count > 0; }
        }

        /// <summary>
        /// A family name and a name of the sex, sometimes with a symbol between them, of at most
        /// nMaxLen characters and unlike the current name when the table allows; the current name
        /// when there is no data.
        /// </summary>
        public static string GetRandomName(Sex_Type sex, string strCurName, int nMaxLen)
        {
            if (!HasData)
            {
                return strCurName;
            }
            string strName = strCurName;
            for (int nTry = 0; nTry < 20; ++nTry)
            {
                string strFamily = s_FamilyNames.List[s_Random.Next(s_FamilyNames.List.Count)].m_StrFamilyName;
                string strGiven = sex == Sex_Type.Male
                    ? s_MaleNames.List[s_Random.Next(s_MaleNames.List.Count)].m_StrName
                    : s_FemaleNames.List[s_Random.Next(s_FemaleNames.List.Count)].m_StrName;
                string strSymbol = s_Symbols.List.Count > 0 && s_Random.Next(2) == 0
                    ? s_Symbols.List[s_Random.Next(s_Symbols.List.Count)].m_StrSymbol : string.Empty;
                string strTry = strFamily + strSymbol + strGiven;
                if (strTry.Length <= nMaxLen || nMaxLen <= 0)
                {
                    strName = strTry;
                    if (strTry != strCurName)
                    {
                        break;
                    }
                }
            }
            return strName;
        }
    }
}
