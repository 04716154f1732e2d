
/*
 * Server update of the group's basic info. It delegates to MyDanceGroupInfo's Data codec methods,
 * not the All variants used by the full-info messages, so it carries only that narrower part of
 * the group data.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:更新舞团基本信息；
	/// </summary>
	public class GameMsg_S2C_UpdateDanceGroupBaseInfo : GameMsgBase
	{
		public MyDanceGroupInfo m_MyGroupInfo = new MyDanceGroupInfo();


		public GameMsg_S2C_UpdateDanceGroupBaseInfo()
			: base((int)MsgId.MSGID_S2C_UPDATE_DANCE_GROUP_BASE_INFO)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_MyGroupInfo.doDecodeData(DataIn);
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			m_MyGroupInfo.doEncodeData(DataOut);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateDanceGroupBaseInfo();
		}
		
	}
}
