/*
 * Holds two server messages for auto speech. One syncs two float values for the auto speech send
 * and done spacing. The other is a response carrying one bool that reports whether a speech
 * request was sent. Each reads and writes its payload in field order, and each CreateMsg returns a
 * new instance.
 */
using System;

namespace PrideLor.Client.Network.Chat
{
    public class GameMsg_S2C_SyncAutoChatInfo : GameMsgBase
    {
        /// <summary>
        /// Despite the n prefix both values are floats, read and written with GetFloat and
        /// PutFloat, send first and done second.
        /// </summary>
        public float m_nAutoSpeechSendSpace;
        public float m_nAutoSpeechDoneSpace;

        public GameMsg_S2C_SyncAutoChatInfo()
            : base((Int32)Protocol.GAMEMSG_S2C_SYNC_AUTOCHAT_INFO)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nAutoSpeechSendSpace = DataIn.GetFloat();
            m_nAutoSpeechDoneSpace = DataIn.GetFloat();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutFloat(m_nAutoSpeechSendSpace);
            DataOut.PutFloat(m_nAutoSpeechDoneSpace);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncAutoChatInfo();
        }
    }

    /// <summary>
    /// 发言请求结果。
    /// </summary>
    public class GameMsg_S2C_AutoSpeechResponse : GameMsgBase
    {
        /// <summary>
        /// Single bool payload; false until decoded.
        /// </summary>
        public bool m_bSendSuc;

        public GameMsg_S2C_AutoSpeechResponse()
            : base((Int32)Protocol.GAMEMSG_S2C_AUTOCHAT_RESPONSE)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bSendSuc = DataIn.GetBool();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bSendSuc);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AutoSpeechResponse();
        }
    }
}
