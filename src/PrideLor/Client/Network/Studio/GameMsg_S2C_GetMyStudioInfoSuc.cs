/*
 * Server reply describing the current player's studio: its ID, theme and remaining time.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//回应 当前玩家 演播室信息
	public class GameMsg_S2C_GetMyStudioInfoSuc : GameMsgBase
	{
		public uint m_StudioID;
		public byte m_StudioThemeID;
		public int m_StudioRemainTime;

		//-- constructor
		public GameMsg_S2C_GetMyStudioInfoSuc():base((ushort)GameMsgI.S2C_GetMyStudioInfoSuc)
		{
			
		}
		
		/// <summary>
		/// Reads the uint ID, then the theme byte, then the int remaining time; doEncode writes
		/// these three fields in the same order, so changing the layout means changing both methods
		/// together.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_StudioID = DataIn.GetUInt();
			m_StudioThemeID = DataIn.GetByte();
			m_StudioRemainTime = DataIn.GetInt();
			
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_StudioID);
			DataOut.PutByte(m_StudioThemeID);
			DataOut.PutInt(m_StudioRemainTime);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetMyStudioInfoSuc();
		}
		
		

	}
}
