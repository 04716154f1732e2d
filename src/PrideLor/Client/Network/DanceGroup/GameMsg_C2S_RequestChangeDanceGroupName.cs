
/*
 * Client request to rename the group. The new name is written with PutString and read back with
 * GetPerfixString, so those two calls must stay paired for the name to round-trip.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:请求改名
	/// </summary>
	public class GameMsg_C2S_RequestChangeDanceGroupName : GameMsgBase
	{
		public string m_strNewName = string.Empty;

		public GameMsg_C2S_RequestChangeDanceGroupName()
			: base((int)MsgId.MSGID_C2S_REQUEST_CHANGE_GROUP_NAME)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutString(m_strNewName);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_strNewName = DataIn.GetPerfixString();
			return true;
		}
		
	}
}
