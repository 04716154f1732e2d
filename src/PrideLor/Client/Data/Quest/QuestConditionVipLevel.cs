/*
 * Quest condition on Vip level, stored as UInt16 in the range 0 to 65535. Load reads one unsigned
 * short and Save writes it back. VipLevel and Value both access m_nVipLevel.
 */
using System;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionVipLevel : IQuestCondition
    {
        private UInt16 m_nVipLevel;
        #region 基础接口
        public QuestConditionVipLevel()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_VipLevel; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_nVipLevel);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_nVipLevel);
        }
        #endregion
        #region  成员函数
        public UInt16 VipLevel
        {
            set { m_nVipLevel = value; }
            get { return m_nVipLevel; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_nVipLevel;
            }
            set
            {
                // The object must be a boxed UInt16. A boxed int throws InvalidCastException and
                // null throws NullReferenceException.
                m_nVipLevel = (UInt16)value;
            }
        }
        #endregion
    }
}
