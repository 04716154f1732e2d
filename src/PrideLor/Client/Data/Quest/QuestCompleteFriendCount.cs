/*
 * Completion requirement on a friend count, held as UInt16, so the accepted range is 0 to 65535.
 * Load reads one unsigned short and Save writes one. FriendCount and Value expose the same field.
 */
using System;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteFriendCount : IQuestComplete
    {
        private UInt16 m_FriendCount;
        #region 基础接口类
        public QuestCompleteFriendCount()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_FriendCount; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_FriendCount);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_FriendCount);
        }
        #endregion
        #region  成员函数
        public UInt16 FriendCount
        {
            set { m_FriendCount = value; }
            get { return m_FriendCount; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_FriendCount;
            }
            set
            {
                // Requires a boxed UInt16. Boxing the literal 5 gives an int, which throws
                // InvalidCastException here, so a caller writes (UInt16)5 instead.
                m_FriendCount = (UInt16)value;
            }
        }
        #endregion
    }
}
