/*
 * Server result for creating a group. It carries one unsigned short result code, decoded and
 * encoded the same way, and CreateMsg makes a new instance for each message.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:创建“舞团”的结果;
	/// </summary>
	public class GameMsg_S2C_CreateDanceGroupResult : GameMsgBase
	{
		public UInt16 m_nResult;             

		public GameMsg_S2C_CreateDanceGroupResult()
			: base((int)MsgId.MSGID_S2C_CREATE_GROUP_RESULT)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nResult = DataIn.GetUShort();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nResult);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_CreateDanceGroupResult();
		} 
	}
}
