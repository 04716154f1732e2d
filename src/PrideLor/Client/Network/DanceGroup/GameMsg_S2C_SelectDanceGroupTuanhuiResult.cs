/*
 * Server result for selecting the badge mode. After an error code comes an unsigned short count
 * and then that many pairs of an unsigned short id and a bool state. The pairs are split into two
 * parallel lists that share an index.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:团徽模式选择结果;
	///	参    数:none;
	/// </summary>
	public class GameMsg_S2C_SelectDanceGroupTuanhuiResult : GameMsgBase
	{
		public UInt16 m_nErrorCode;
		public List<UInt16> m_idList = new List<UInt16>();
		public List<Boolean> m_stateList = new List<Boolean>();

		public GameMsg_S2C_SelectDanceGroupTuanhuiResult()
			: base((int)MsgId.MSGID_DANCE_GROUP_SELECT_TYPE_RETURN)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nErrorCode = DataIn.GetUShort();
			UInt16 num = DataIn.GetUShort();
			// The id and state of a pair are read back to back, so both lists grow together and
			// index i in one matches index i in the other.
			for (int i = 0; i < num; i++)
			{
				//id,新加类型的，以前没有保存过,则不发;new 1 or 0
				m_idList.Add(DataIn.GetUShort());
				m_stateList.Add(DataIn.GetBool());
			}
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_SelectDanceGroupTuanhuiResult();
		}

	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	        DataOut.PutUShort(m_nErrorCode);
	        int n = m_idList == null ? 0 : m_idList.Count;
	        DataOut.PutUShort((UInt16)n);
	        for (int i = 0; i < n; i++)
	        {
	            DataOut.PutUShort(m_idList[i]);
	            // A null or shorter state list writes false past its end. For example, 3 ids with
	            // 2 states send the third as false.
	            DataOut.PutBool(m_stateList != null && i < m_stateList.Count && m_stateList[i]);
	        }
	        return true;
	    }
	}
}
