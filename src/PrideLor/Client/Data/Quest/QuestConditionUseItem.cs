/*
 * Item-list quest condition identical to QuestConditionItemBase except that it reports
 * Quest_Condition_UseItem as its ConditionType.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionUseItem : QuestConditionItemBase
    {

        #region 基础接口定义
        public QuestConditionUseItem()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_UseItem; }
        }

        #endregion
    }
}
