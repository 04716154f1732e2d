/*
 * Client-to-server quest requests: fetching the quest list and the newcomer quests with empty
 * bodies, asking for the states of given quest ids, claiming a normal or newcomer reward by quest
 * id, and reporting a quest condition the client judged complete. Each class writes its fields in
 * doEncode and reads them in doDecode in matching order. Unlike the server messages, none of them
 * defines a CreateMsg factory.
 */
using System.Collections.Generic;
using PrideLor.Client.Data.Quest;

namespace PrideLor.Client.Network.Quest
{
    /// <summary>
    /// 请求任务列表
    /// </summary>
    public class GameMsg_C2S_GetQuestList : GameMsgBase
    {
        /// <summary>
        /// Declares no fields and overrides neither doEncode nor doDecode, so the request body is
        /// whatever GameMsgBase produces for this id.
        /// </summary>
        public GameMsg_C2S_GetQuestList() : base(1540)
        {
        }
    }

    /// <summary>
    /// 请求这些任务的状态
    /// </summary>
    public class GameMsg_C2S_GetQuestState : GameMsgBase
    {
        public List<ushort> m_QuestIDList = new List<ushort>();

        public GameMsg_C2S_GetQuestState() : base(1556)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The id count leads as a ushort, followed by each id as a ushort. An empty list sends
            // only the count 0.
            DataOut.PutUShort((ushort)m_QuestIDList.Count);
            for (int i = 0; i < m_QuestIDList.Count; ++i)
            {
                DataOut.PutUShort(m_QuestIDList[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nQuestIDListCount = DataIn.GetUShort();
            // Cleared after reading the count, so decoding twice does not pile up ids. Duplicates
            // are kept exactly as sent.
            m_QuestIDList.Clear();
            for (int i = 0; i < nQuestIDListCount; ++i)
            {
                m_QuestIDList.Add(DataIn.GetUShort());
            }
            return true;
        }
    }

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    public class GameMsg_C2S_GetReward : GameMsgBase
    {
        public ushort m_nQuestID = 0;

        public GameMsg_C2S_GetReward() : base(1548)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nQuestID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nQuestID = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// 请求新手任务
    /// </summary>
    public class GameMsg_C2S_SendFresherQuest : GameMsgBase
    {
        public GameMsg_C2S_SendFresherQuest() : base(1555)
        {
        }
    }

    /// <summary>
    /// 领取新手任务奖励
    /// </summary>
    public class GameMsg_C2S_GetFresherQuestReward : GameMsgBase
    {
        public ushort m_nQuestID = 0;

        public GameMsg_C2S_GetFresherQuestReward() : base(1550)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nQuestID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nQuestID = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// 客户端判定完成了一个任务条件
    /// </summary>
    public class GameMsg_C2S_ClientCompleteQuest : GameMsgBase
    {
        public ushort m_QuestID = 0;
        /// <summary>
        /// It has no initializer, so it holds the enum's zero value until it is set.
        /// </summary>
        public Quest_Complete_Type m_QuestType;
        /// <summary>
        /// Two unsigned parameters sent after the type. This class gives them no meaning of its
        /// own.
        /// </summary>
        public uint m_Param1 = 0;
        public uint m_Param2 = 0;

        public GameMsg_C2S_ClientCompleteQuest() : base(1558)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_QuestID);
            // The enum is sent as an int, so the wire form does not depend on the enum's
            // underlying type.
            DataOut.PutInt((int)m_QuestType);
            DataOut.PutUInt(m_Param1);
            DataOut.PutUInt(m_Param2);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_QuestID = DataIn.GetUShort();
            // Casting the int back accepts any value, including ones that name no
            // Quest_Complete_Type member, so readers of m_QuestType cannot assume it is a defined
            // value.
            m_QuestType = (Quest_Complete_Type)DataIn.GetInt();
            m_Param1 = DataIn.GetUInt();
            m_Param2 = DataIn.GetUInt();
            return true;
        }
    }
}
