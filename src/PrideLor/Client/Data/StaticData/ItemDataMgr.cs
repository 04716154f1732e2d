using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using UnityEngine;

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
        /// Items the server adds after login, in the layout of iteminfo.bytes; an item already
        /// known is replaced.
        /// </summary>
        public static bool LoadExtendItem(byte[] data)
        {
            XQFileStream file = new XQFileStream();
            if (!file.Open(data))
            {
                Debug.LogError("ItemDataMgr: no extend item data");
                return false;
            }
            StaticDataTable<CItemInfo> items = new StaticDataTable<CItemInfo>();
            bool bRet = items.Load(file, "ItemDataMgr extend items");
            file.Close();
            foreach (CItemInfo info in items.List)
            {
                s_Items.Set(info);
            }
            return bRet;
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
