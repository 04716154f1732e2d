namespace PrideLor.Client.Network.Item
{
    /// <summary>
    /// The write side of an item body, mirroring CItemBase.doDecode / CEquipItem.doDecode:
    /// ushort count, int seconds valid (-1 for ever); a cloth adds bool worn and uint cloth effect.
    /// The messages that carry items write them through here.
    /// </summary>
    public static class ItemWire
    {
        public static void EncodeBody(NetWriteBuffer DataOut, CItemBase item)
        {
            DataOut.PutUShort(item.m_nCount);
            DataOut.PutInt(item.m_nValidTime);
            CEquipItem cloth = item as CEquipItem;
            if (cloth != null)
            {
                DataOut.PutBool(cloth.m_bEquiped);
                DataOut.PutUInt(cloth.m_EffectId);
            }
        }

        /// <summary>
        /// The item's type id (its iteminfo record), 0 when it has none.
        /// </summary>
        public static uint TypeOf(CItemBase item)
        {
            return item != null && item.m_ItemInfo != null ? item.m_ItemInfo.m_nType : 0u;
        }
    }
}
