/*
 * Holds one quest group, made of an ID and a name, and reads or writes it on an XQFileStream with
 * the ID first and then the name. On read, the name's ushort length comes before its text.
 */
using System;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    /// <summary>
    /// 任务分类类
    /// </summary>
    public class CQuestGroup
    {
        #region 构造函数
        public CQuestGroup()
        {
        }
        #endregion

        #region 属性
        // 任务分类ID
        private UInt16 m_nGroupID;
        public UInt16 GroupID
        {
            get { return m_nGroupID; }
            set { m_nGroupID = value; }
        }
        // 任务分类名称
        private string m_strGroupName = "";
        public string GroupName
        {
            get { return m_strGroupName; }
            set { m_strGroupName = value; }
        }

        #endregion

        #region 外部方法
        /// <summary>
        /// 读入
        /// </summary>
        public void ReadDoc(ref XQFileStream pfs)
        {
            pfs.ReadUShort(ref m_nGroupID);

            // The length is read before the text because ReadString2 is given the length
            // explicitly.
            ushort uLenGroupName = 0;

            pfs.ReadUShort(ref uLenGroupName);
            pfs.ReadString2(ref m_strGroupName, uLenGroupName);
        }
        /// <summary>
        /// 写入
        /// </summary>
        public void WriteDoc(ref XQFileStream pfs)
        {
            // Same order as ReadDoc expects: the ID, then the name.
            pfs.WriteUShort(m_nGroupID);
            pfs.WriteString2(m_strGroupName);
        }
        #endregion
    }
}
