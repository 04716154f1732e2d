/*
 * Holds the connection and account-activation messages. The system connect and disconnect messages
 * use the literal opcodes 1 and 2, and the account messages use codes between 259 and 274. Each
 * message writes and reads its fields in the same order. Server replies offer a static CreateMsg
 * that returns an empty instance for decoding.
 */
using UnityEngine;

namespace PrideLor.Client.Network.Login
{
	public class GAMEMSG_SYSTEM_connect : GameMsgBase
	{
		public int nConnCode;
		/// <summary>
		/// Set only through the constructor. Neither codec method touches it, so only nConnCode
		/// travels on the wire.
		/// </summary>
		public bool m_bSucceed;
		
		public GAMEMSG_SYSTEM_connect(bool bSucceed)
			: base(1)
		{
			this.m_bSucceed = bSucceed;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutInt(this.nConnCode);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			this.nConnCode = DataIn.GetInt();
			return true;
		}
	}

	
	/// <summary>
	/// Overrides neither doEncode nor doDecode, so both come from GameMsgBase.
	/// </summary>
	internal class GAMEMSG_SYSTEM_disconnect : GameMsgBase
	{
		public GAMEMSG_SYSTEM_disconnect()
			: base(2)
		{
		}
	}
	public class GameMsg_S2C_AccountNotActive : GameMsgBase
	{
		public GameMsg_S2C_AccountNotActive()
			: base(272)
		{
		}
		/// <summary>
		/// Returns an empty instance; the message has no body, so the opcode alone carries its
		/// meaning.
		/// </summary>
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_AccountNotActive();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}
	public class GameMsg_C2S_CheckActivate : GameMsgBase
	{
		public string strCode = string.Empty;
        public int m_nLine = 0;
		public GameMsg_C2S_CheckActivate()
			: base(273)
		{
		}
		/// <summary>
		/// Wire order: the activation code string, then m_nLine as an int.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutString(this.strCode);
			DataOut.PutInt(m_nLine);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			this.strCode = DataIn.GetPerfixString();
			m_nLine = DataIn.GetInt();
			return true;
		}
	}
	public class GameMsg_S2C_CheckActiveRes : GameMsgBase
	{
		public byte mRes;
		public GameMsg_S2C_CheckActiveRes()
			: base(274)
		{
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_CheckActiveRes();
		}
		/// <summary>
		/// The whole reply is a single result byte.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			this.mRes = DataIn.GetByte();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(this.mRes);
			return true;
		}
	}
	public class GameMsg_QuickCreateAccount : GameMsgBase
	{
		public GameMsg_QuickCreateAccount()
			: base(269)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
	}
	public class GameMsg_ServerStatMsg : GameMsgBase
	{
        public string m_strServerName;
        public int m_nStat = 0;
        public int m_nLineID = 0;
		public GameMsg_ServerStatMsg() : base(259)
		{
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
			}
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}
}
