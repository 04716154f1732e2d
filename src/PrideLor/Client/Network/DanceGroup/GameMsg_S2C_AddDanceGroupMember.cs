
/*
 * Server notice that adds a group member. The whole payload is one DanceGroupMember, so its own
 * doDecode and doEncode define the layout. CreateMsg supplies a fresh instance for each incoming
 * message.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:添加舞团成员；
	/// </summary>
	public class GameMsg_S2C_AddDanceGroupMember : GameMsgBase
	{
		public DanceGroupMember m_MemberInfo = new DanceGroupMember();


		public GameMsg_S2C_AddDanceGroupMember()
			: base((int)MsgId.MSGID_S2C_ADD_DANCE_GROUP_MEMBER)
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
			return new GameMsg_S2C_AddDanceGroupMember();
		}
	}
}
