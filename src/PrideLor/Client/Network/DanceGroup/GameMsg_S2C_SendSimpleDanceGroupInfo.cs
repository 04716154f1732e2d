
/*
 * Server message carrying one group's simple info. The whole payload is one DanceGroupInfo, so
 * that type's doDecode and doEncode define the layout, and CreateMsg supplies a fresh instance.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 主要用于2个功能【非舞团成员，查看舞团信息】和【舞团搜索信息】
	/// </summary>
	public class GameMsg_S2C_SendSimpleDanceGroupInfo : GameMsgBase
	{
		public DanceGroupInfo m_GroupInfo = new DanceGroupInfo();

		public GameMsg_S2C_SendSimpleDanceGroupInfo()
			: base((int)MsgId.MSGID_S2C_SEND_SIMPLE_GROUP_INFO)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_GroupInfo.doDecode(DataIn);
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			m_GroupInfo.doEncode(DataOut);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_SendSimpleDanceGroupInfo();
		}
		
	}
}
