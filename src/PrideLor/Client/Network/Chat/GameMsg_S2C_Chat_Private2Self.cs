/*
 * Carries a private chat line as a role ID, name, color, text, click sex, voice flag, horn type,
 * VIP flag and VIP level, read and written in that order.
 */
using System;

namespace PrideLor.Client.Network.Chat
{
	public class GameMsg_S2C_Chat_Private2Self : GameMsgBase
    {
		public uint m_nRoleID;// 发送者角色ID
		public byte m_nColor;// 文本颜色，对应ChatMsgColor枚举
		public string m_strName;
		public string m_strTxt;// 文本内容
        public byte m_nClickSex;
		public bool m_bIsVoice;// 是否是语音消息
        public byte m_nHornType;//喇叭类型
        public bool m_bIsVip;
        public ushort m_nVipLev;
		/// <summary>
		/// Every field starts at zero, false or empty.
		/// </summary>
		public GameMsg_S2C_Chat_Private2Self()
			: base((Int32)Protocol.GAMEMSG_S2C_CHAT_PRIVATE2SELF)
		{
            m_nColor = 0;
            m_strName = string.Empty;
            m_nRoleID = 0;
            m_strTxt = string.Empty;
            m_nClickSex = 0;
            m_bIsVoice = false;
            m_nHornType = 0;
            m_bIsVip = false;
            m_nVipLev = 0;
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// A null buffer reads nothing and still returns true, leaving the constructor defaults
			// in place.
			if( DataIn != null )
			{
				m_nRoleID = DataIn.GetUInt();
                m_strName = DataIn.GetPerfixString();
                // Unlike GameMsg_S2C_Chat, the name comes right after the role ID and before the
                // color, and the VIP fields come last rather than before the voice flag.
                m_nColor = DataIn.GetByte();
                m_strTxt = DataIn.GetPerfixString();
                m_nClickSex = DataIn.GetByte();
				m_bIsVoice = DataIn.GetBool();
                m_nHornType = DataIn.GetByte();
                m_bIsVip = DataIn.GetBool();
                m_nVipLev = DataIn.GetUShort();
			}
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoleID);
			DataOut.PutString(m_strName);
			DataOut.PutByte(m_nColor);
			DataOut.PutString(m_strTxt);
			DataOut.PutByte(m_nClickSex);
			DataOut.PutBool(m_bIsVoice);
			DataOut.PutByte(m_nHornType);
			DataOut.PutBool(m_bIsVip);
			DataOut.PutUShort(m_nVipLev);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Chat_Private2Self();
		}
	}
}
