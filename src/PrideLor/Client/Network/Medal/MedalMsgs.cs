/*
 * Server-to-client medal messages and the record types they carry: condition progress, owned
 * medals, exchangeable medals, handbook and worn-medal keys, exchange and reward results, the
 * medals shown at login and another role's displayed medal. List messages share one layout, a
 * ushort count followed by that many records. Each doDecode clears its list before reading, so a
 * reused instance is not appended to. Record classes write their fields inline with no count or
 * length of their own, so the enclosing message must read them in exactly the order they were
 * written. Each message's static CreateMsg returns a fresh instance for decoding.
 */
using System.Collections.Generic;
using PrideLor.Client.Data;

namespace PrideLor.Client.Network.Medal
{
    /// <summary>
    /// 勋章的获得条件
    /// </summary>
    public class GameMSg_S2C_GetMedalConditionInfo : GameMsgBase
    {
        /// <summary>
        /// One entry per medal condition; how many are on the wire comes from the ushort count
        /// written ahead of them.
        /// </summary>
        public List<MedalConditionInfo> m_listConditionInfo = new List<MedalConditionInfo>();

        public GameMSg_S2C_GetMedalConditionInfo() : base((ushort)CMD.CMD_GET_MEDAL_CONDITION_PROTOCOL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A list of 3 goes out as the count 3 followed by three records from
            // MedalConditionInfo.doEncode. The decoder reads the 3 first and then exactly three
            // records.
            DataOut.PutUShort((ushort)m_listConditionInfo.Count);
            for (int i = 0; i < m_listConditionInfo.Count; ++i)
            {
                m_listConditionInfo[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The count is taken before the list is emptied. A count of 0 leaves the list empty,
            // and each record is decoded in full before it is added.
            ushort nlistConditionInfoCount = DataIn.GetUShort();
            m_listConditionInfo.Clear();
            for (int i = 0; i < nlistConditionInfoCount; ++i)
            {
                MedalConditionInfo item = new MedalConditionInfo();
                item.doDecode(DataIn);
                m_listConditionInfo.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSg_S2C_GetMedalConditionInfo();
        }
    }

    /// <summary>
    /// 展示中的勋章
    /// </summary>
    public class GameMSg_S2C_SetMedalShow : GameMsgBase
    {
        /// <summary>
        /// Ids of the medals on show, each a 32-bit int. The layout is the same as
        /// GameMsg_S2C_Medal_Init.
        /// </summary>
        public List<int> m_listIDs = new List<int>();

        public GameMSg_S2C_SetMedalShow() : base((ushort)CMD.CMD_GET_MEDALCOMMON_PROTOCOL_SHOW)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_listIDs.Count);
            for (int i = 0; i < m_listIDs.Count; ++i)
            {
                DataOut.PutInt(m_listIDs[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nlistIDsCount = DataIn.GetUShort();
            m_listIDs.Clear();
            for (int i = 0; i < nlistIDsCount; ++i)
            {
                m_listIDs.Add(DataIn.GetInt());
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSg_S2C_SetMedalShow();
        }
    }

    /// <summary>
    /// 勋章信息
    /// </summary>
    public class GameMsg_S2C_GetMedalInfo : GameMsgBase
    {
        public List<MedalInfo> m_listInfos = new List<MedalInfo>();

        public GameMsg_S2C_GetMedalInfo() : base((ushort)CMD.CMD_GET_MEDALINFO_PROTOCOL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_listInfos.Count);
            // A null entry is written as a freshly constructed MedalInfo, so the number of records
            // that follow still equals the count written above.
            for (int i = 0; i < m_listInfos.Count; ++i)
            {
                // A medal: id (int), slot type (byte), name, icon.
                MedalInfo item = m_listInfos[i] ?? new MedalInfo();
                DataOut.PutInt(item.m_nMedalID);
                DataOut.PutByte(item.m_nType);
                DataOut.PutString(item.m_strName);
                DataOut.PutString(item.m_strIcon);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nlistInfosCount = DataIn.GetUShort();
            m_listInfos.Clear();
            for (int i = 0; i < nlistInfosCount; ++i)
            {
                // The fields are read inline, in the order doEncode writes them. MedalInfo is
                // filled here rather than decoding itself, unlike the other record types in this
                // file.
                MedalInfo item = new MedalInfo();
                item.m_nMedalID = DataIn.GetInt();
                item.m_nType = DataIn.GetByte();
                item.m_strName = DataIn.GetPerfixString();
                item.m_strIcon = DataIn.GetPerfixString();
                m_listInfos.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetMedalInfo();
        }
    }

    /// <summary>
    /// 可兑换的勋章
    /// </summary>
    public class GameMsg_S2C_MedalExchangeInfo : GameMsgBase
    {
        public List<MedalExchangeItemInfo> m_listExchangeInfos = new List<MedalExchangeItemInfo>();

        public GameMsg_S2C_MedalExchangeInfo() : base((ushort)CMD.CMD_GET_MEDALCOMMON_PROTOCOL_EXCHANGE)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_listExchangeInfos.Count);
            for (int i = 0; i < m_listExchangeInfos.Count; ++i)
            {
                // Each record is a medal id int, a money type byte and a money count uint, written
                // by MedalExchangeItemInfo.doEncode.
                m_listExchangeInfos[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nlistExchangeInfosCount = DataIn.GetUShort();
            m_listExchangeInfos.Clear();
            for (int i = 0; i < nlistExchangeInfosCount; ++i)
            {
                MedalExchangeItemInfo item = new MedalExchangeItemInfo();
                item.doDecode(DataIn);
                m_listExchangeInfos.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MedalExchangeInfo();
        }
    }

    /// <summary>
    /// 勋章图鉴
    /// </summary>
    public class GameMsg_S2C_MedalHandBook : GameMsgBase
    {
        public List<MedalInfoCardKeys> m_listKeys = new List<MedalInfoCardKeys>();

        /// <summary>
        /// Same record type and layout as GameMsg_S2C_Medal_ActivityInfo; only the message id
        /// differs.
        /// </summary>
        public GameMsg_S2C_MedalHandBook() : base((ushort)CMD.CMD_GET_MEDALCOMMON_PROTOCOL_LIBRARY)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_listKeys.Count);
            for (int i = 0; i < m_listKeys.Count; ++i)
            {
                // Each key is encoded by MedalInfoCardKeys itself, and doDecode builds a new one
                // per record to read it back.
                m_listKeys[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nlistKeysCount = DataIn.GetUShort();
            m_listKeys.Clear();
            for (int i = 0; i < nlistKeysCount; ++i)
            {
                MedalInfoCardKeys item = new MedalInfoCardKeys();
                item.doDecode(DataIn);
                m_listKeys.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MedalHandBook();
        }
    }

    /// <summary>
    /// 佩戴中的勋章
    /// </summary>
    public class GameMsg_S2C_Medal_ActivityInfo : GameMsgBase
    {
        public List<MedalInfoCardKeys> m_listKeys = new List<MedalInfoCardKeys>();

        /// <summary>
        /// Unlike the other medal messages, this id is passed as a number rather than through CMD
        /// or MEDAL_NetMessages.
        /// </summary>
        public GameMsg_S2C_Medal_ActivityInfo() : base(9486)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_listKeys.Count);
            for (int i = 0; i < m_listKeys.Count; ++i)
            {
                m_listKeys[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads the ushort count, empties the list, then decodes that many keys in order, as
            // the handbook message does.
            ushort nlistKeysCount = DataIn.GetUShort();
            m_listKeys.Clear();
            for (int i = 0; i < nlistKeysCount; ++i)
            {
                MedalInfoCardKeys item = new MedalInfoCardKeys();
                item.doDecode(DataIn);
                m_listKeys.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Medal_ActivityInfo();
        }
    }

    /// <summary>
    /// 兑换勋章的结果
    /// </summary>
    public class GameMsg_S2C_Medal_Exchange : GameMsgBase
    {
        /// <summary>
        /// Error code, medal type and medal id go out in that order.
        /// GameMsg_S2C_Medal_GetConditionReward uses the identical layout under a different id.
        /// </summary>
        public int m_nErrorCode = 0;
        public byte m_nMedalType = 0;
        public int m_nMedalID = 0;

        public GameMsg_S2C_Medal_Exchange() : base((ushort)MEDAL_NetMessages.MSG_MEDAL_EXCHANGE)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nErrorCode);
            DataOut.PutByte(m_nMedalType);
            DataOut.PutInt(m_nMedalID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads int, byte, int; swapping the byte with either int would misalign every field
            // after it.
            m_nErrorCode = DataIn.GetInt();
            m_nMedalType = DataIn.GetByte();
            m_nMedalID = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Medal_Exchange();
        }
    }

    /// <summary>
    /// 领取勋章的结果
    /// </summary>
    public class GameMsg_S2C_Medal_GetConditionReward : GameMsgBase
    {
        public int m_nErrorCode = 0;
        public byte m_nMedalType = 0;
        public int m_nMedalID = 0;

        public GameMsg_S2C_Medal_GetConditionReward() : base((ushort)MEDAL_NetMessages.MSG_MEDAL_GET_CONDITION_REWARD)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nErrorCode);
            DataOut.PutByte(m_nMedalType);
            DataOut.PutInt(m_nMedalID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorCode = DataIn.GetInt();
            m_nMedalType = DataIn.GetByte();
            m_nMedalID = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Medal_GetConditionReward();
        }
    }

    /// <summary>
    /// 登录时的勋章数据：展示中的勋章
    /// </summary>
    public class GameMsg_S2C_Medal_Init : GameMsgBase
    {
        public List<int> m_listOnShow = new List<int>();

        public GameMsg_S2C_Medal_Init() : base((ushort)CMD.CMD_PROTOCOL_INIT)
        {
        }

        /// <summary>
        /// Layout matches GameMsg_S2C_SetMedalShow: a ushort count, then one int per id. The list
        /// [12, 40] goes out as 2, 12, 40.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_listOnShow.Count);
            for (int i = 0; i < m_listOnShow.Count; ++i)
            {
                DataOut.PutInt(m_listOnShow[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nlistOnShowCount = DataIn.GetUShort();
            m_listOnShow.Clear();
            for (int i = 0; i < nlistOnShowCount; ++i)
            {
                m_listOnShow.Add(DataIn.GetInt());
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Medal_Init();
        }
    }

    /// <summary>
    /// 别的角色佩戴的勋章改变
    /// </summary>
    public class GameMsg_S2C_SyncMedalInfoToOthers : GameMsgBase
    {
        public uint m_nRoleID = 0;
        /// <summary>
        /// Starts as a fresh instance so doDecode can fill it in place without creating one.
        /// </summary>
        public MedalDisplayInfo m_displayInfo = new MedalDisplayInfo();

        public GameMsg_S2C_SyncMedalInfoToOthers() : base((ushort)MEDAL_NetMessages.MSG_S2C_SyncMedalInfoToOthers)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The role id comes first, then the display record inline with no length, so the
            // reader must know MedalDisplayInfo's two fields to find where it ends.
            DataOut.PutUInt(m_nRoleID);
            m_displayInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_displayInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncMedalInfoToOthers();
        }
    }

    /// <summary>
    /// 角色头顶显示的一枚勋章
    /// </summary>
    public class MedalDisplayInfo
    {
        public byte m_nType = 0;
        public string m_strIcon = string.Empty;

        /// <summary>
        /// Returns nothing, unlike the message overrides. The type byte goes before the icon
        /// string, and doDecode reads them in that order.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutString(m_strIcon);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetByte();
            m_strIcon = DataIn.GetPerfixString();
        }
    }

    /// <summary>
    /// 一枚勋章的获得条件和进度
    /// </summary>
    public class MedalConditionInfo
    {
        public int m_nMedalID = 0;
        public string m_strCondition = string.Empty;
        /// <summary>
        /// Current and maximum progress travel as two ints, so a condition at 3 of 10 sends 3 then
        /// 10.
        /// </summary>
        public int m_nCurProgress = 0;
        public int m_nMaxProgress = 0;
        public bool m_bHasGet = false;

        public void doEncode(NetWriteBuffer DataOut)
        {
            // Order on the wire: id, condition text, current progress, maximum progress, then the
            // m_bHasGet flag. doDecode reads them back in the same order.
            DataOut.PutInt(m_nMedalID);
            DataOut.PutString(m_strCondition);
            DataOut.PutInt(m_nCurProgress);
            DataOut.PutInt(m_nMaxProgress);
            DataOut.PutBool(m_bHasGet);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nMedalID = DataIn.GetInt();
            m_strCondition = DataIn.GetPerfixString();
            m_nCurProgress = DataIn.GetInt();
            m_nMaxProgress = DataIn.GetInt();
            m_bHasGet = DataIn.GetBool();
        }
    }

    /// <summary>
    /// 一枚可兑换的勋章和兑换花费
    /// </summary>
    public class MedalExchangeItemInfo
    {
        public int m_nMedalID = 0;
        public byte m_nMoneyType = 0;
        /// <summary>
        /// An unsigned count, so the cost ranges from 0 to 4294967295 and can't be negative.
        /// </summary>
        public uint m_nMoneyCount = 0;

        public void doEncode(NetWriteBuffer DataOut)
        {
            // The medal id, then the money type byte, then the count. doDecode below mirrors this
            // order field for field.
            DataOut.PutInt(m_nMedalID);
            DataOut.PutByte(m_nMoneyType);
            DataOut.PutUInt(m_nMoneyCount);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nMedalID = DataIn.GetInt();
            m_nMoneyType = DataIn.GetByte();
            m_nMoneyCount = DataIn.GetUInt();
        }
    }
}
