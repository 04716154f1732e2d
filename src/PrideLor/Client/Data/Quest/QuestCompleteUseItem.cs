/*
 * Item-list completion requirement identical to QuestCompleteItemBase except that its type is
 * Quest_Complete_UseItem.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteUseItem : QuestCompleteItemBase
    {
        public QuestCompleteUseItem()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_UseItem; }
        }
    }
}
