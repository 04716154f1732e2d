/*
 * Hands out sequential group ids and quest ids from two independent ushort counters that callers
 * can seed through the properties.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class CQuestIDGenerator
    {
        private ushort m_nGroupIDBase;
        private ushort m_nQuestIDBase;
        public CQuestIDGenerator()
        {
        }
        public ushort GroupIDBase
        {
            get { return m_nGroupIDBase; }
            set { m_nGroupIDBase = value; }
        }

        public ushort QuestIDBase
        {
            get { return m_nQuestIDBase; }
            set { m_nQuestIDBase = value; }
        }

        public ushort GenerateGroupID()
        {
            // Increments first and returns the new value, so a base of 0 yields 1; in an unchecked
            // context a base of 65535 wraps to 0.
            return m_nGroupIDBase += 1;
        }

        public ushort GenerateQuestID()
        {
            return m_nQuestIDBase += 1;
        }
    }
}
