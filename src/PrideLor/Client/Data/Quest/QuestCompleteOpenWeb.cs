/*
 * Completion requirement holding one string, kept in m_strWeb and starting as String.Empty. Load
 * takes it from ReadString, and Save passes it to WriteString2.
 */
using System;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteOpenWeb : IQuestComplete
    {
        string m_strWeb = String.Empty;

        public QuestCompleteOpenWeb()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_OpenWeb; }
        }

        public override void Load(XQFileStream xFs)
        {
            m_strWeb = xFs.ReadString();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteString2(m_strWeb);
        }

        public string Web
        {
            set { m_strWeb = value; }
            get { return m_strWeb; }
        }

        public override object Value
        {
            get
            {
                return m_strWeb;
            }
            set
            {
                // Any non-null object is accepted and stored as its ToString text. A null value
                // throws NullReferenceException.
                m_strWeb = value.ToString();
            }
        }
    }
}
