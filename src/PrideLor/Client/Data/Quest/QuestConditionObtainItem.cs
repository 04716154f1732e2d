/*
 * Item-list quest condition that inherits all list handling from QuestConditionItemBase and only
 * supplies Quest_Condition_ObtainItem as its type.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    class QuestConditionObtainItem:QuestConditionItemBase
    {
       #region 基础接口定义
        public QuestConditionObtainItem()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_ObtainItem; }
        }

        #endregion
    }
}
