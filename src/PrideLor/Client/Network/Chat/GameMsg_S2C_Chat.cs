/*
 * Receives a chat line from the server and also holds per-message layout fields. Only the sender
 * ID, color, channel, sender name, text, click sex, extra type, VIP flag and level, voice flag and
 * horn type travel on the wire, in that order. The emotion and content lists, receiver fields,
 * position indexes and role data packet are fields that neither doDecode nor doEncode touches.
 * SetMsgInfo copies just the wire fields from another message.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Chat
{
    /// <summary>
    /// 传递给客户端的聊天结构信息。
    /// </summary>
    public class ChatEmotionInfo
    {
        /// <summary>
        /// ChatEmotionInfo has no decode or encode, so none of its values come from this message's
        /// payload.
        /// </summary>
        public Int32 m_nEmotionID;// 表情ID
        public Int32 m_nIndex;// 字符下标
        public float m_fPosX;// 相对父级X轴坐标
        public float m_fPosY;// 相对父级Y轴坐标
        public Int32 m_nLine;// 表情坐标行
        public Int32 m_nCharIndex;  // 字符下标（内部计算后 -4 ） 
        public Int32 m_nSmallScreenLine; // 小屏幕下，该emotion所处在的行 
        public Int32 m_nSmallScreenCharIndex; // 小屏幕下，该emotion位于该行中的索引 
        public Int32 m_nListIndex;
    }

    /// <summary>
    /// 传递给客户端的聊天结构信息。
    /// </summary>
    public class ChatContentInfo
    {
        /// <summary>
        /// ChatContentInfo likewise has no wire layout here; nothing in this file reads or writes
        /// it.
        /// </summary>
        public String m_str;// 连续字符
        public float m_fLocalPosition;// 字符相对行首坐标
        public float m_fWidth;// 字符串所占宽度
        public Int32 m_nListIndex;
    }

    /// <summary>
    /// 接收处理聊天消息。
    /// </summary>
    public class GameMsg_S2C_Chat : GameMsgBase
    {
        public string m_strSenderName;
        public uint m_nSenderRoleID;// 发送者角色ID
        public byte m_nChannel;// 频道
        public byte m_nColor;// 文本颜色，对应ChatMsgColor枚举
        public string m_strText;// 文本内容
        public uint m_nRecivRoleID;
        public string m_strRecivRoleName;
        public Int32 m_nAbIndex;// 在文本中的绝对位置
        public Int32 m_nReIndex;// 在句子中相对位置
        public Int32 m_nCurLine;// 当前颜色所处行
        /// <summary>
        /// Both lists start empty. The constructor assigns another empty emotion list, and neither
        /// doDecode nor SetMsgInfo changes either list.
        /// </summary>
        public List<ChatEmotionInfo> m_listEmotion = new List<ChatEmotionInfo>();// 表情列表
        public List<ChatContentInfo> m_listCont = new List<ChatContentInfo>();// 内容列表
        public NetReadBuffer m_RoleDataPacket;
        public byte m_nClickSex;
        public byte m_nExtraType;
        public bool m_bIsVIP;
        public ushort m_nVIPLevel;
        public bool m_bIsVoice;// 是否是语音消息
        public byte m_nHornType;//喇叭类型
        public GameMsg_S2C_Chat()
            : base((Int32)Protocol.GAMEMSG_S2C_CHAT)
        {
            m_strSenderName = string.Empty;
            m_nSenderRoleID = 0;
            m_nChannel = 0;
            m_nColor = 0;
            m_strText = string.Empty;
            m_listEmotion = new List<ChatEmotionInfo>();
            m_nClickSex = 0;
            m_nExtraType = 0;
            m_bIsVIP = false;
            m_nVIPLevel = 0;
            m_bIsVoice = false;
            m_nHornType = 0;
        }

        /// <summary>
        /// Copies the eleven wire fields from msg; the lists, receiver fields, indexes and role
        /// data packet stay as they are.
        /// </summary>
        public void SetMsgInfo(GameMsg_S2C_Chat msg)
        {
            m_strSenderName = msg.m_strSenderName;
            m_nSenderRoleID = msg.m_nSenderRoleID;
            m_nChannel = msg.m_nChannel;
            m_nColor = msg.m_nColor;
            m_strText = msg.m_strText;
            m_nClickSex = msg.m_nClickSex;
            m_nExtraType = msg.m_nExtraType;
            m_bIsVIP = msg.m_bIsVIP;
            m_nVIPLevel = msg.m_nVIPLevel;
            m_bIsVoice = msg.m_bIsVoice;
            m_nHornType = msg.m_nHornType;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer skips reading and still returns true, so the message keeps its
            // constructor defaults.
            if (DataIn != null)
            {
                // The wire order differs from the field order. The role ID, color and channel come
                // before the sender name, and the VIP level is a ushort between the VIP and voice
                // flags.
                m_nSenderRoleID = DataIn.GetUInt();
                m_nColor = DataIn.GetByte();
                m_nChannel = DataIn.GetByte();
                m_strSenderName = DataIn.GetPerfixString();
                m_strText = DataIn.GetPerfixString();
                m_nClickSex = DataIn.GetByte();
                m_nExtraType = DataIn.GetByte();
                m_bIsVIP = DataIn.GetBool();
                m_nVIPLevel = DataIn.GetUShort();
                m_bIsVoice = DataIn.GetBool();
                m_nHornType = DataIn.GetByte();
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nSenderRoleID);
            DataOut.PutByte(m_nColor);
            DataOut.PutByte(m_nChannel);
            DataOut.PutString(m_strSenderName);
            DataOut.PutString(m_strText);
            DataOut.PutByte(m_nClickSex);
            DataOut.PutByte(m_nExtraType);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
            DataOut.PutBool(m_bIsVoice);
            DataOut.PutByte(m_nHornType);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Chat();
        }
    }
}
