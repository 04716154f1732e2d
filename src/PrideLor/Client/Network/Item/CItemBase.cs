using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;

namespace PrideLor.Client.Network.Item
{
    /// <summary>
    /// One item the player holds: its static record, where it lies (column and index) and how many.
    /// On the wire an item body is its count (ushort) and the seconds it stays valid (int, -1 for
    /// ever); a cloth adds whether it is worn and its cloth effect.
    /// </summary>
    public class CItemBase
    {
        public CItemInfo m_ItemInfo = null;
        public ushort m_nColumn = 0;
        public ushort m_nIndex = 0;
        public ushort m_nCount = 0;
        public int m_nValidTime = -1;

        public CItemInfo ItemInfo
        {
            get { return m_ItemInfo; }
        }

        public ushort Count
        {
            get { return m_nCount; }
        }

        /// <summary>
        /// The item of this type, a cloth as CEquipItem; null for a type the item table lacks.
        /// </summary>
        public static CItemBase CreateItem(uint nItemType)
        {
            CItemInfo info = StaticData.ItemDataMgr.GetByID(nItemType);
            if (info == null)
            {
                return null;
            }

            CItemBase item = info.IsCloth() ? new CEquipItem() : new CItemBase();
            item.m_ItemInfo = info;
            return item;
        }

        public virtual void doDecode(NetReadBuffer DataIn)
        {
            m_nCount = DataIn.GetUShort();
            m_nValidTime = DataIn.GetInt();
        }

        /// <summary>
        /// An item is valid while it has a record and a count.
        /// </summary>
        public bool IsValid()
        {
            return m_ItemInfo != null && m_nCount > 0 && m_nValidTime != 0;
        }

        public bool IsEquip()
        {
            return m_ItemInfo != null && m_ItemInfo.IsEquip();
        }

        public bool IsCloth()
        {
            return m_ItemInfo != null && m_ItemInfo.IsCloth();
        }

        public bool IsExpandable()
        {
            return m_ItemInfo != null && m_ItemInfo.IsExpandable();
        }
    }
}
