
/*
 * Server update of one member's info. The payload is a single DanceGroupMember, so its doDecode
 * and doEncode define the wire layout. CreateMsg gives each message a fresh member object.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:更新舞团成员的信息
	/// </summary>
	public class GameMsg_S2C_UpdateDanceGroupMember : GameMsgBase
	{
		public DanceGroupMember m_MemberInfo = new DanceGroupMember();

		public GameMsg_S2C_UpdateDanceGroupMember()
			: base((int)MsgId.MSGID_S2C_UPDATE_DANCE_GROUP_MEMBER)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_MemberInfo.doDecode(DataIn);
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			m_MemberInfo.doEncode(DataOut);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateDanceGroupMember();
		}
	}
}
