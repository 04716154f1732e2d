/*
 * Holds how many trial cards a role has used and which item types they were used on. Both go
 * across the wire as an int, then a ushort-counted list of uints.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Experience
{
    /// <summary>
    /// The role's use of clothes trial cards: how many times it used one and on which items.
    /// </summary>
    public class ExperienceCardInfo
    {
        public int m_HasUsedTime;
        public List<uint> m_ListUsedItem = new List<uint>();

        /// <summary>
        /// Linear search of the list, so the cost grows with the number of used items. For [1001,
        /// 1002], asking for 1002 gives true and asking for 7 gives false.
        /// </summary>
        public bool HasUsedItem(uint itemType)
        {
            return m_ListUsedItem.Contains(itemType);
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_HasUsedTime);
            DataOut.PutUShort((ushort)m_ListUsedItem.Count);
            for (int i = 0; i < m_ListUsedItem.Count; i++)
            {
                DataOut.PutUInt(m_ListUsedItem[i]);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_HasUsedTime = DataIn.GetInt();
            // Clearing before the count is read lets one instance be decoded repeatedly without
            // mixing in old entries.
            m_ListUsedItem.Clear();
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                m_ListUsedItem.Add(DataIn.GetUInt());
            }
        }
    }
}
