/*
 * Server result for a group upgrade request. It carries the result code and the current level as
 * unsigned shorts, then the new maximums for resources A, B and C as unsigned 32-bit values,
 * always in that order. Decode and encode walk the five fields identically.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:请求升级舞团下行；
	/// </summary>
	public class GameMsg_S2C_RequestUpgradeGroupResult : GameMsgBase
	{
		public UInt16 m_nResult;
		public UInt16 m_nCurLevel;
		public UInt32 m_nNewMaxResA;
		public UInt32 m_nNewMaxResB;
		public UInt32 m_nNewMaxResC;

		public GameMsg_S2C_RequestUpgradeGroupResult()
			: base((int)MsgId.MSGID_S2C_REQUEST_UPGRADE_RESULT)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nResult = DataIn.GetUShort();
			m_nCurLevel = DataIn.GetUShort();
			m_nNewMaxResA = DataIn.GetUInt();
			m_nNewMaxResB = DataIn.GetUInt();
			m_nNewMaxResC = DataIn.GetUInt();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nResult);
			DataOut.PutUShort(m_nCurLevel);
			DataOut.PutUInt(m_nNewMaxResA);
			DataOut.PutUInt(m_nNewMaxResB);
			DataOut.PutUInt(m_nNewMaxResC);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_RequestUpgradeGroupResult();
		}
		
	}
}
