/*
 * Loads static name rows (family names, male and female names, and name symbols) from an
 * XQFileStream. Each row is a uint ID followed by a ushort length and a string read with that
 * length. The four classes share this layout and Load sequence, keep their fields public, and
 * expose the ID read-only.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.RoleName
{
    public class CRoleFamilyName : IStaticDataBase
    {
        public uint m_nID;
        public string m_StrFamilyName;


        public uint ID
        {
            get { return m_nID; }
        }

        /// <summary>
        /// Reads the ID, then the length prefix, then passes that length to ReadString; this order
        /// must match the file layout. It returns true in every case.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            file.ReadUInt(ref m_nID);

            ushort strnum = 0;
            file.ReadUShort(ref strnum);
            file.ReadString(ref m_StrFamilyName, strnum);

            return true;
        }
    }

    public class CRoleMaleName : IStaticDataBase
    {
        public uint m_nID;
        public string m_StrName;


        public uint ID
        {
            get { return m_nID; }
        }

        public bool Load(XQFileStream file)
        {
            file.ReadUInt(ref m_nID);

            ushort strnum = 0;
            file.ReadUShort(ref strnum);
            file.ReadString(ref m_StrName, strnum);

            return true;
        }
    }

    public class CRoleFemaleName : IStaticDataBase
    {
        public uint m_nID;
        public string m_StrName;


        public uint ID
        {
            get { return m_nID; }
        }

        public bool Load(XQFileStream file)
        {
            file.ReadUInt(ref m_nID);

            ushort strnum = 0;
            file.ReadUShort(ref strnum);
            file.ReadString(ref m_StrName, strnum);

            return true;
        }
    }

    public class CRoleNameSymbol : IStaticDataBase
    {
        public uint m_nID;
        public string m_StrSymbol;

        public uint ID
        {
            get { return m_nID; }
        }

        /// <summary>
        /// Uses the same ID, length and string sequence as the name classes, filling m_StrSymbol.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            file.ReadUInt(ref m_nID);

            ushort strnum = 0;
            file.ReadUShort(ref strnum);
            file.ReadString(ref m_StrSymbol, strnum);

            return true;
        }
    }
}
