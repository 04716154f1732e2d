/*
 * Quest traffic sent by the server: results of accepting a quest or claiming a reward, pushed
 * quest ids, state maps and single state changes, full quest lists, the newcomer quest list, raw
 * static quest data and counts of unclaimed rewards. Each message writes its fields in doEncode
 * and reads them back in doDecode in the same order. Messages that carry lists put a ushort count
 * before the entries and clear the list before refilling it. QuestInfo is the shared entry for the
 * list messages, and quest targets use one four-field layout both inside QuestInfo and in the
 * accept result. Each static CreateMsg returns an empty instance for doDecode to fill.
 */
using System.Collections.Generic;
using PrideLor.Client.Data.Quest;

namespace PrideLor.Client.Network.Quest
{
    /// <summary>
    /// 接受任务的结果：任务、状态和目标
    /// </summary>
    public class GameMsg_S2C_AcceptQuestResult : GameMsgBase
    {
        public ushort m_nQuestID = 0;
        public byte m_nState = 0;
        /// <summary>
        /// Targets of the accepted quest. Each entry goes out as a byte type, then the item, the
        /// required count and the completed count as unsigned ints, which is the same layout
        /// QuestInfo uses for its targets.
        /// </summary>
        public List<QuestTargetSend> m_listTarget = new List<QuestTargetSend>();

        public GameMsg_S2C_AcceptQuestResult() : base((ushort)GameMsgType.MSG_S2C_AcceptQuestResult)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nQuestID);
            DataOut.PutByte(m_nState);
            // The count goes first as a ushort, so at most 65535 targets can be described. The
            // loop then writes the entries with no per-entry prefix.
            DataOut.PutUShort((ushort)m_listTarget.Count);
            for (int i = 0; i < m_listTarget.Count; ++i)
            {
                DataOut.PutByte(m_listTarget[i].m_ntype);
                DataOut.PutUInt(m_listTarget[i].m_nItem);
                DataOut.PutUInt(m_listTarget[i].m_nRequireCount);
                DataOut.PutUInt(m_listTarget[i].m_nCompleteCount);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nQuestID = DataIn.GetUShort();
            m_nState = DataIn.GetByte();
            ushort nlistTargetCount = DataIn.GetUShort();
            // The list is cleared after the count is read and before the loop, so a reused
            // instance ends up with exactly the decoded targets. A count of 0 leaves it empty.
            m_listTarget.Clear();
            for (int i = 0; i < nlistTargetCount; ++i)
            {
                QuestTargetSend item = new QuestTargetSend();
                item.m_ntype = DataIn.GetByte();
                item.m_nItem = DataIn.GetUInt();
                item.m_nRequireCount = DataIn.GetUInt();
                item.m_nCompleteCount = DataIn.GetUInt();
                m_listTarget.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AcceptQuestResult();
        }
    }

    /// <summary>
    /// 服务器推送一个任务
    /// </summary>
    public class GameMsg_S2C_AutoPushQuest : GameMsgBase
    {
        /// <summary>
        /// The only payload is the quest id as a ushort, so ids carried here range from 0 to 65535.
        /// </summary>
        public ushort m_nQuestID = 0;

        public GameMsg_S2C_AutoPushQuest() : base(1541)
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

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AutoPushQuest();
        }
    }

    /// <summary>
    /// Failure reply for a newcomer reward claim whose only field is an error text. It starts as an
    /// empty string and is replaced by doDecode.
    /// </summary>
    public class GameMsg_S2C_GetFresherQuestRewardFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_GetFresherQuestRewardFail() : base((ushort)GameMsgType.MSG_S2C_GetFresherQuestRewardFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Strings written with PutString are read back with GetPerfixString, and the same
            // pairing holds for every string in these messages.
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFresherQuestRewardFail();
        }
    }

    /// <summary>
    /// 领取新手任务奖励成功
    /// </summary>
    public class GameMsg_S2C_GetFresherQuestRewardSuc : GameMsgBase
    {
        public ushort m_nQuestID = 0;

        public GameMsg_S2C_GetFresherQuestRewardSuc() : base((ushort)GameMsgType.MSG_S2C_GetFresherQuestRewardSuc)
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

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFresherQuestRewardSuc();
        }
    }

    /// <summary>
    /// 任务列表
    /// </summary>
    public class GameMsg_S2C_GetQuestList : GameMsgBase
    {
        /// <summary>
        /// A count sent separately from the list. Encode writes it before the list's own count, and
        /// nothing here ties the two together, so it may differ from m_questList.Count.
        /// </summary>
        public ushort m_nCount = 0;
        public List<QuestInfo> m_questList = new List<QuestInfo>();

        public GameMsg_S2C_GetQuestList() : base((ushort)GameMsgType.MSG_S2C_GetQuestListResult)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nCount);
            DataOut.PutUShort((ushort)m_questList.Count);
            for (int i = 0; i < m_questList.Count; ++i)
            {
                // Each QuestInfo writes its own fields, so the list layout is the ushort count
                // followed by that many QuestInfo bodies back to back.
                m_questList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCount = DataIn.GetUShort();
            ushort nquestListCount = DataIn.GetUShort();
            m_questList.Clear();
            for (int i = 0; i < nquestListCount; ++i)
            {
                QuestInfo item = new QuestInfo();
                item.doDecode(DataIn);
                m_questList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetQuestList();
        }
    }

    /// <summary>
    /// 领取任务奖励的结果：0 为成功
    /// </summary>
    public class GameMsg_S2C_GetQuestRewardResult : GameMsgBase
    {
        /// <summary>
        /// A result code written as an int before the quest id. The summary marks 0 as success, and
        /// no other value is checked here.
        /// </summary>
        public int m_nResult = 0;
        public ushort m_nQuestID = 0;

        public GameMsg_S2C_GetQuestRewardResult() : base((ushort)GameMsgType.MSG_S2C_GetQuestRewardResult)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nResult);
            DataOut.PutUShort(m_nQuestID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nResult = DataIn.GetInt();
            m_nQuestID = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetQuestRewardResult();
        }
    }

    /// <summary>
    /// 各任务的状态
    /// </summary>
    public class GameMsg_S2C_GetQuestStateRes : GameMsgBase
    {
        /// <summary>
        /// Maps a quest id to a state, both as ushorts. On the wire this is a ushort pair count
        /// followed by key, value pairs, in whatever order the dictionary enumerates them.
        /// </summary>
        public Dictionary<ushort,ushort> m_QuestState = new Dictionary<ushort,ushort>();

        public GameMsg_S2C_GetQuestStateRes() : base((ushort)GameMsgType.MSG_S2C_GetQuestStateRes)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_QuestState.Count);
            foreach (KeyValuePair<ushort, ushort> pair in m_QuestState)
            {
                DataOut.PutUShort(pair.Key);
                DataOut.PutUShort(pair.Value);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Cleared before the count is read, so nothing from an earlier decode survives.
            m_QuestState.Clear();
            ushort nQuestStateCount = DataIn.GetUShort();
            for (int i = 0; i < nQuestStateCount; ++i)
            {
                ushort key = DataIn.GetUShort();
                // Assigning through the indexer means a repeated key overwrites the earlier value
                // instead of throwing. For example, the pairs (5,1) then (5,2) leave the map as
                // {5:2}.
                m_QuestState[key] = DataIn.GetUShort();
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetQuestStateRes();
        }
    }

    /// <summary>
    /// 某个任务的状态改变
    /// </summary>
    public class GameMsg_S2C_QuestStateChange : GameMsgBase
    {
        public ushort m_nQuestID = 0;
        /// <summary>
        /// The state travels as one byte here, unlike the ushort states in
        /// GameMsg_S2C_GetQuestStateRes.
        /// </summary>
        public byte m_nState = 0;

        public GameMsg_S2C_QuestStateChange() : base((ushort)CMD.CMD_QUEST_STATE_CHANGED)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nQuestID);
            DataOut.PutByte(m_nState);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nQuestID = DataIn.GetUShort();
            m_nState = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuestStateChange();
        }
    }

    /// <summary>
    /// 新手任务：当前任务和任务列表
    /// </summary>
    public class GameMsg_S2C_SendFresherQuest : GameMsgBase
    {
        /// <summary>
        /// Id of the current newcomer quest, sent before the list. The code does not require that
        /// it also appears in m_questList.
        /// </summary>
        public ushort m_CurrentQuest = 0;
        public List<QuestInfo> m_questList = new List<QuestInfo>();

        public GameMsg_S2C_SendFresherQuest() : base((ushort)GameMsgType.MSG_S2C_SendFresherQuest)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_CurrentQuest);
            DataOut.PutUShort((ushort)m_questList.Count);
            for (int i = 0; i < m_questList.Count; ++i)
            {
                m_questList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_CurrentQuest = DataIn.GetUShort();
            ushort nquestListCount = DataIn.GetUShort();
            // Cleared between reading the count and decoding the entries. Each new QuestInfo reads
            // its whole body, targets included, before the next entry starts.
            m_questList.Clear();
            for (int i = 0; i < nquestListCount; ++i)
            {
                QuestInfo item = new QuestInfo();
                item.doDecode(DataIn);
                m_questList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendFresherQuest();
        }
    }

    /// <summary>
    /// 任务静态数据（二进制）
    /// </summary>
    public class GameMsg_S2C_SendQuestNewStaticBinData : GameMsgBase
    {
        /// <summary>
        /// Holds the raw static quest bytes as delivered. It is null until doDecode assigns it, and
        /// this class does not parse the contents.
        /// </summary>
        public byte[] m_szQuestBinData = null;

        public GameMsg_S2C_SendQuestNewStaticBinData() : base((ushort)CMD.CMD_REV_QUEST_NEW_BIN_DATA)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // How the block's length is framed is left to PutFixLenBytes and GetFixLenBytes, which
            // form the write and read pair for this field.
            DataOut.PutFixLenBytes(m_szQuestBinData);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_szQuestBinData = DataIn.GetFixLenBytes();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendQuestNewStaticBinData();
        }
    }

    /// <summary>
    /// 任务静态数据（二进制）
    /// </summary>
    public class GameMsg_S2C_SendQuestStaticBinData : GameMsgBase
    {
        /// <summary>
        /// Same layout as the new static data message; only the id passed to the base constructor
        /// differs.
        /// </summary>
        public byte[] m_szQuestBinData = null;

        public GameMsg_S2C_SendQuestStaticBinData() : base((ushort)CMD.CMD_REV_QUEST_BIN_DATA)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutFixLenBytes(m_szQuestBinData);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_szQuestBinData = DataIn.GetFixLenBytes();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendQuestStaticBinData();
        }
    }

    /// <summary>
    /// 未领奖的新手任务数
    /// </summary>
    public class GameMsg_S2C_UnRewardFresherQuest : GameMsgBase
    {
        public ushort m_nCount = 0;

        public GameMsg_S2C_UnRewardFresherQuest() : base((ushort)CMD.CMD_UNREWARD_FRESHER_QUEST)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nCount);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCount = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UnRewardFresherQuest();
        }
    }

    /// <summary>
    /// 未领奖的任务数
    /// </summary>
    public class GameMsg_S2C_UnRewardQuest : GameMsgBase
    {
        public ushort m_nCount = 0;

        /// <summary>
        /// Same single-ushort body as the unclaimed newcomer count message; the two differ only by
        /// message id.
        /// </summary>
        public GameMsg_S2C_UnRewardQuest() : base(1547)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nCount);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCount = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UnRewardQuest();
        }
    }

    /// <summary>
    /// 列表中的一个任务
    /// </summary>
    public class QuestInfo
    {
        public ushort m_nQuestID = 0;
        public byte m_nType = 0;
        public string m_strName = string.Empty;
        public byte m_nState = 0;
        public string m_strDes = string.Empty;
        public uint m_nMoney = 0;
        public uint m_nExp = 0;
        /// <summary>
        /// A byte target count written inside the body itself, separate from the ushort that
        /// prefixes m_listTarget. Nothing keeps the two equal.
        /// </summary>
        public byte m_nTargetCount = 0;
        public List<QuestTargetSend> m_listTarget = new List<QuestTargetSend>();

        /// <summary>
        /// Writes the fields in a fixed order: id, type, name, state, description, money, exp, the
        /// target count byte, then the target list with a ushort count. doDecode below mirrors this
        /// sequence exactly, so both methods must change together.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nQuestID);
            DataOut.PutByte(m_nType);
            DataOut.PutString(m_strName);
            DataOut.PutByte(m_nState);
            DataOut.PutString(m_strDes);
            DataOut.PutUInt(m_nMoney);
            DataOut.PutUInt(m_nExp);
            DataOut.PutByte(m_nTargetCount);
            DataOut.PutUShort((ushort)m_listTarget.Count);
            for (int i = 0; i < m_listTarget.Count; ++i)
            {
                DataOut.PutByte(m_listTarget[i].m_ntype);
                DataOut.PutUInt(m_listTarget[i].m_nItem);
                DataOut.PutUInt(m_listTarget[i].m_nRequireCount);
                DataOut.PutUInt(m_listTarget[i].m_nCompleteCount);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nQuestID = DataIn.GetUShort();
            m_nType = DataIn.GetByte();
            m_strName = DataIn.GetPerfixString();
            m_nState = DataIn.GetByte();
            m_strDes = DataIn.GetPerfixString();
            m_nMoney = DataIn.GetUInt();
            m_nExp = DataIn.GetUInt();
            m_nTargetCount = DataIn.GetByte();
            // The ushort list count follows the byte target count. For example, with
            // m_nTargetCount 2 and two targets, the stream holds byte 2, then ushort 2, then two
            // four-field target entries.
            ushort nlistTargetCount = DataIn.GetUShort();
            m_listTarget.Clear();
            for (int i = 0; i < nlistTargetCount; ++i)
            {
                QuestTargetSend item = new QuestTargetSend();
                item.m_ntype = DataIn.GetByte();
                item.m_nItem = DataIn.GetUInt();
                item.m_nRequireCount = DataIn.GetUInt();
                item.m_nCompleteCount = DataIn.GetUInt();
                m_listTarget.Add(item);
            }
        }
    }
}
