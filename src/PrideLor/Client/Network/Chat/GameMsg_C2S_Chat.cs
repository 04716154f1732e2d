/*
 * Sends a chat line from the client: sender and receiver role IDs, color and channel bytes, the
 * text, a voice flag, a horn type byte and an auto-speech flag, written in that order. SetInfo
 * fills all of these except the auto-speech flag on a message passed by reference. doEncode then
 * writes the fields.
 */
using System;

namespace PrideLor.Client.Network.Chat
{
    /// <summary>
    /// 聊天。
    /// </summary>
    public class GameMsg_C2S_Chat : GameMsgBase
    {
        /// <summary>
        /// 发送者角色ID
        /// </summary>
        public uint m_nSenderRoleID;
        /// <summary>
        /// 接收者角色ID
        /// </summary>
        public uint m_nReceiverRoleID;
        /// <summary>
        /// 文本颜色，对应ChatMsgColor枚举
        /// </summary>
        public byte m_nColor;
        /// <summary>
        /// 频道,一定是ChatChannelType里定义的类型
        /// </summary>
        public byte m_nChannel;
        /// <summary>
        /// 文本内容
        /// </summary>
        public string m_strText;
        /// <summary>
        /// 是否是语音消息
        /// </summary>
        public bool m_bIsVoice;
        /// <summary>
        /// 喇叭类型
        /// </summary>
        public byte m_nHornType;

        /// <summary>
        /// SetInfo does not set this; it keeps the false from the constructor unless it is set
        /// directly, and it is the last value on the wire.
        /// </summary>
        public bool m_bIsAutoSpeech;

        /// <summary>
        /// 初始化
        /// </summary>
        public GameMsg_C2S_Chat()
            : base((Int32)Protocol.GAMEMSG_C2S_CHAT)
        {
            // Every field starts at zero, false or empty, so a message sent without SetInfo still
            // encodes defined values.
            m_nSenderRoleID = 0;
            m_nReceiverRoleID = 0;
            m_nColor = 0;
            m_nChannel = 0;
            m_strText = string.Empty;
            m_bIsVoice = false;
            m_nHornType = 0;
            m_bIsAutoSpeech = false;
        }

        /// <summary>
        /// 设置信息
        /// </summary>
        /// <param name="msg">聊天消息</param>
        /// <param name="nSendID">发送者角色ID</param>
        /// <param name="nRecvID">接收者角色ID</param>
        /// <param name="nColor">文本颜色，对应ChatMsgColor枚举</param>
        /// <param name="nChannel">频道,一定是ChatChannelType里定义的类型</param>
        /// <param name="str">文本内容</param>
        public void SetInfo(ref GameMsg_C2S_Chat msg, uint nSendID, uint nRecvID, byte nColor, byte nChannel, string str, bool nIsVoice, byte hornType)
        {
            // Writes into the msg argument rather than into this instance, so the caller must pass
            // the object it will send for these values to reach doEncode.
            msg.m_nSenderRoleID = nSendID;
            msg.m_nReceiverRoleID = nRecvID;
            msg.m_nColor = nColor;
            msg.m_nChannel = nChannel;
            msg.m_strText = str;
            msg.m_bIsVoice = nIsVoice;
            msg.m_nHornType = hornType;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nSenderRoleID);
            DataOut.PutUInt(m_nReceiverRoleID);
            DataOut.PutByte(m_nColor);
            DataOut.PutByte(m_nChannel);
            // The text sits between the channel byte and the voice flag, so any change to how it
            // is encoded shifts every later field.
            DataOut.PutString(m_strText);
            DataOut.PutBool(m_bIsVoice);
            DataOut.PutByte(m_nHornType);
            DataOut.PutBool(m_bIsAutoSpeech);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSenderRoleID = DataIn.GetUInt();
            m_nReceiverRoleID = DataIn.GetUInt();
            m_nColor = DataIn.GetByte();
            m_nChannel = DataIn.GetByte();
            m_strText = DataIn.GetPerfixString();
            m_bIsVoice = DataIn.GetBool();
            m_nHornType = DataIn.GetByte();
            m_bIsAutoSpeech = DataIn.GetBool();
            return true;
        }
    }
}
