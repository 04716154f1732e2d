/*
 * Encodes and decodes message-center traffic: a single-entry change notice, a reply holding
 * entries looked up by id, and the client request that asks for those ids. InfoCenterTranFull is
 * the shared entry record. Both server messages call its doEncode and doDecode inside their own
 * bodies, so its field order is part of both wire layouts. Lists go out as a ushort count followed
 * by the items, and decoding clears the list before refilling it.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.MsgBox
{
    /// <summary>
    /// 消息中心的一条消息增加、改变或删除
    /// </summary>
    public class GameMsg_S2C_InfoCenterChange : GameMsgBase
    {
        public byte m_nMsgType = 0;
        /// <summary>
        /// Created together with the message and overwritten in place by doDecode rather than
        /// replaced.
        /// </summary>
        public InfoCenterTranFull m_keyInfo = new InfoCenterTranFull();

        public GameMsg_S2C_InfoCenterChange() : base((ushort)CMD.CMD_INFORMATION_CENTER_CHANGE)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nMsgType);
            m_keyInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgType = DataIn.GetByte();
            m_keyInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_InfoCenterChange();
        }
    }

    /// <summary>
    /// 按 id 请求的消息
    /// </summary>
    public class GameMsg_S2C_InfoCenterGetIDRes : GameMsgBase
    {
        public int m_nError = 0;
        public List<InfoCenterTranFull> m_listInfos = new List<InfoCenterTranFull>();

        public GameMsg_S2C_InfoCenterGetIDRes() : base((ushort)GameMsgType.Msg_S2C_InfoCenterGetIDRes)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nError);
            // The count is cast to ushort, so the list must hold at most 65535 entries for the
            // count to match the items written after it.
            DataOut.PutUShort((ushort)m_listInfos.Count);
            for (int i = 0; i < m_listInfos.Count; ++i)
            {
                m_listInfos[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nError = DataIn.GetInt();
            ushort nlistInfosCount = DataIn.GetUShort();
            // Clearing first means a reused message holds only the entries from this decode; a
            // count of 0 leaves the list empty.
            m_listInfos.Clear();
            for (int i = 0; i < nlistInfosCount; ++i)
            {
                InfoCenterTranFull item = new InfoCenterTranFull();
                item.doDecode(DataIn);
                m_listInfos.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_InfoCenterGetIDRes();
        }
    }

    /// <summary>
    /// 按 id 请求消息的内容
    /// </summary>
    public class GameMsg_C2S_InfoCenterGetIDRes : GameMsgBase
    {
        public List<uint> m_listIDs = new List<uint>();

        public GameMsg_C2S_InfoCenterGetIDRes() : base(8452)
        {
        }

        /// <summary>
        /// Built on the client to be sent. Unlike the server replies here it has no CreateMsg. It
        /// writes a ushort count and then each id, so ids 7 and 9 go out as 2, 7, 9.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_listIDs.Count);
            for (int i = 0; i < m_listIDs.Count; ++i)
            {
                DataOut.PutUInt(m_listIDs[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nlistIDsCount = DataIn.GetUShort();
            m_listIDs.Clear();
            for (int i = 0; i < nlistIDsCount; ++i)
            {
                m_listIDs.Add(DataIn.GetUInt());
            }
            return true;
        }
    }

    /// <summary>
    /// 消息中心的一条消息
    /// </summary>
    public class InfoCenterTranFull
    {
        public uint m_nID = 0;
        public byte m_nType = 0;
        public uint m_nTime = 0;
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;
        public string m_strIcon = string.Empty;
        public string m_strUrl = string.Empty;

        /// <summary>
        /// The field order is uint id, byte type, uint time, then four strings. doDecode reads them
        /// in the same order, so any change must be made on both sides.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nID);
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nTime);
            DataOut.PutString(m_strTitle);
            DataOut.PutString(m_strContent);
            DataOut.PutString(m_strIcon);
            DataOut.PutString(m_strUrl);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            m_nTime = DataIn.GetUInt();
            m_strTitle = DataIn.GetPerfixString();
            m_strContent = DataIn.GetPerfixString();
            m_strIcon = DataIn.GetPerfixString();
            m_strUrl = DataIn.GetPerfixString();
        }
    }
}
