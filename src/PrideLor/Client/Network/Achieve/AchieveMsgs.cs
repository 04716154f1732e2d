/*
 * Three server-to-client achievement messages, each a GameMsgBase subclass that writes its fields
 * in doEncode and reads them back in doDecode in the same order, so a field added on one side must
 * be added at the same place on the other. CreateMsg on each returns an empty instance typed as
 * GameMsgBase, ready for doDecode to fill. The completed message carries one achievement id, the
 * list message carries two id lists, and the reward result carries a status int followed by the
 * id.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Achieve
{
    /// <summary>
    /// 完成了一个成就
    /// </summary>
    public class GameMsg_S2C_AchievementCompleted : GameMsgBase
    {
        public ushort m_nAchieveID = 0;

        public GameMsg_S2C_AchievementCompleted() : base(5891)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nAchieveID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nAchieveID = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AchievementCompleted();
        }
    }

    /// <summary>
    /// 已完成和已领奖的成就
    /// </summary>
    public class GameMsg_S2C_GetAchieveList : GameMsgBase
    {
        /// <summary>
        /// Ids of completed achievements; written before m_listRewarded and read back into this
        /// list first.
        /// </summary>
        public List<ushort> m_listComplete = new List<ushort>();
        public List<ushort> m_listRewarded = new List<ushort>();

        public GameMsg_S2C_GetAchieveList() : base(5892)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Each list goes out as a ushort count and then one ushort per id, so [3, 7] and [3]
            // encode as 2, 3, 7, 1, 3; the count field holds at most 65535 entries.
            DataOut.PutUShort((ushort)m_listComplete.Count);
            for (int i = 0; i < m_listComplete.Count; ++i)
            {
                DataOut.PutUShort(m_listComplete[i]);
            }
            DataOut.PutUShort((ushort)m_listRewarded.Count);
            for (int i = 0; i < m_listRewarded.Count; ++i)
            {
                DataOut.PutUShort(m_listRewarded[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nlistCompleteCount = DataIn.GetUShort();
            // Cleared before refilling, so decoding into a reused instance does not append to the
            // old ids.
            m_listComplete.Clear();
            for (int i = 0; i < nlistCompleteCount; ++i)
            {
                m_listComplete.Add(DataIn.GetUShort());
            }
            ushort nlistRewardedCount = DataIn.GetUShort();
            m_listRewarded.Clear();
            for (int i = 0; i < nlistRewardedCount; ++i)
            {
                m_listRewarded.Add(DataIn.GetUShort());
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetAchieveList();
        }
    }

    /// <summary>
    /// 领取成就奖励的结果
    /// </summary>
    public class GameMsg_S2C_GetAchieveRewardResult : GameMsgBase
    {
        public int m_nResult = 0;
        public ushort m_nAchieveID = 0;

        public GameMsg_S2C_GetAchieveRewardResult() : base(5894)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The int result comes before the id, and doDecode reads them in this same order.
            DataOut.PutInt(m_nResult);
            DataOut.PutUShort(m_nAchieveID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nResult = DataIn.GetInt();
            m_nAchieveID = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetAchieveRewardResult();
        }
    }
}
