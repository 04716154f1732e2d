/*
 * Wraps one CQuestItem as a Quest_Complete_Item condition. Load fills the held item's ItemID,
 * QuantityRequired and ValidTime in that order, and Save writes them back in the same order as
 * uint, ushort and int.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteItem : IQuestComplete
    {
        private CQuestItem m_Item = new CQuestItem();
        public QuestCompleteItem()
        { }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_Item; }
        }

        /// <summary>
        /// Load writes into the existing m_Item rather than creating a new one. Any object
        /// previously handed in through Item or Value is therefore modified in place.
        /// </summary>
        public override void Load(XQFileStream xFs)
        {
            m_Item.ItemID = xFs.ReadUInt();
            m_Item.QuantityRequired = xFs.ReadUShort();
            m_Item.ValidTime = xFs.ReadInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUInt(m_Item.ItemID);
            xFs.WriteUShort(m_Item.QuantityRequired);
            xFs.WriteInt(m_Item.ValidTime);
        }

        public override object Value
        {
            get
            {
                return m_Item;
            }
            set
            {
                // A value that is not a CQuestItem, null included, is ignored and the current item
                // is kept. The Item setter below performs no such check.
                CQuestItem item = value as CQuestItem;
                if (item != null)
                {
                    m_Item = item;
                }
            }
        }
        public CQuestItem Item
        {
            get { return m_Item; }
            set { m_Item = value; }
        }
    }
}
