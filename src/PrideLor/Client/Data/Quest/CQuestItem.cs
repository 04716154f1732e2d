/*
 * Holds one quest item requirement and reads or writes it as a uint item id, a ushort quantity and
 * an int valid time, in that order.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class CQuestItem
    {
        private uint m_nItemID;
        private ushort m_nQuantityRequired;
        private int m_nValidTime;

        public CQuestItem()
        {
        }

        public uint ItemID
        {
            get { return m_nItemID; }
            set { m_nItemID = value; }
        }

        public ushort QuantityRequired
        {
            get { return m_nQuantityRequired; }
            set { m_nQuantityRequired = value; }
        }

        public int ValidTime
        {
            get { return m_nValidTime; }
            set { m_nValidTime = value; }
        }

        /// <summary>
        /// Must read in the same order WriteDoc writes, or every later field in the stream shifts.
        /// </summary>
        public void ReadDoc(ref XQFileStream pfs)
        {
            pfs.ReadUInt(ref m_nItemID);
            pfs.ReadUShort(ref m_nQuantityRequired);
            pfs.ReadInt(ref m_nValidTime);
        }

        public void WriteDoc(ref XQFileStream pfs)
        {
            pfs.WriteUInt(m_nItemID);
            pfs.WriteUShort(m_nQuantityRequired);
            pfs.WriteInt(m_nValidTime);
        }
    }
}
