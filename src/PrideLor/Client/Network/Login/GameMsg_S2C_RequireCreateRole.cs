/*
 * Carries a list of strings as a ushort count followed by that many strings, written and read in
 * the same order so decoding mirrors encoding.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Login
{
	public class GameMsg_S2C_RequireCreateRole : GameMsgBase
	{		
		public GameMsg_S2C_RequireCreateRole():base((ushort)NetMsgType.ERequireCreateRole) 
		{
		}
		
		public override bool doDecode( NetReadBuffer DataIn )
		{
            // Cleared first so a reused instance holds only this message's strings.
            m_LoadingAD.Clear();
		    ushort nCount = DataIn.GetUShort();
		    for (int i = 0; i < nCount; ++i)
		    {
		        m_LoadingAD.Add(DataIn.GetPerfixString());
		    }
		    return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The count is cast to ushort, so the list must stay at or below 65535 entries for the
			// count to match the strings written after it.
			DataOut.PutUShort((ushort)m_LoadingAD.Count);
			for (int i = 0; i < m_LoadingAD.Count; ++i)
			{
			    DataOut.PutString(m_LoadingAD[i]);
			}
			return true;
		}

        public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_RequireCreateRole();
		}

        public List<string> m_LoadingAD = new List<string>();
	}
}
