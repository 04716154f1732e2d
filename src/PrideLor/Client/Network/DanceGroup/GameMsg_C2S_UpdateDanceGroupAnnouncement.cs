
/*
 * Client request that changes the group declaration. The text is written with PutString and read
 * with GetPerfixString; an unset field sends an empty string.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:修改舞团宣言;
	///	参    数:none;
	/// </summary>
	public class GameMsg_C2S_UpdateDanceGroupAnnouncement : GameMsgBase
	{
		public string m_strAnnouncement = string.Empty;

		public GameMsg_C2S_UpdateDanceGroupAnnouncement()
			: base((int)MsgId.MSGID_C2S_UPDATE_GROUP_ANNOUNCEMENT)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutString(m_strAnnouncement);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_strAnnouncement = DataIn.GetPerfixString();
			return true;
		}
		
	}
}
