using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// Every item of the game, from iteminfo.bytes.
    /// </summary>
    public static class ItemDataMgr
    {
        private static StaticDataTable<CItemInfo> s_Items = new StaticDataTable<CItemInfo>();

        public static bool LoadItemInfo(XQFileStream file)
        {
            return s_Items.Load(file, "ItemDataMgr");
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public static CItemInfo GetByID(uint id)
        {
            return s_Items.Get(id);
        }

        /// <summary>
        /// The item that stands for an amount of money, experience or other number.
        /// </summary>
        public static CItemInfo GetByNumType(ItemNumerical_Type numType)
        {
            foreach (CItemInfo info in s_Items.List)
            {
                if (info.IsNumerical() && info.m_anType[1] == (byte)numType)
                {
                    return info;
                }
            }
            return null;
        }
    }
}
