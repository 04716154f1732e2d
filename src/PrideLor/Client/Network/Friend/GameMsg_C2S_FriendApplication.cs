/*
 * Client request to add m_nRoleID as a friend. The body is the role ID, then the call-to byte
 * before the call-by byte, then the message-box flag. This order differs from the accept and
 * refuse requests, which send call-by first.
 */
namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// C2S,请求添加好友,主动加(服务器匹配对方:称呼的我 与 称呼对方)
    /// </summary>
    public class GameMsg_C2S_FriendApplication : GameMsgBase
    {
        //对方id
        public uint m_nRoleID;
        //我称呼对方
        public byte m_callTo;
        //称呼的我
        public byte m_callBy;
        public bool m_bInsertMsgBox; //是否要插入到信笺中

        public GameMsg_C2S_FriendApplication() :
            base((ushort)PrideLor_MsgId.ID_LD_C2S_FRIEND_APPLICATION)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_callTo);
            DataOut.PutByte(m_callBy);
            DataOut.PutBool(m_bInsertMsgBox);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_callTo = DataIn.GetByte();
            m_callBy = DataIn.GetByte();
            m_bInsertMsgBox = DataIn.GetBool();
            return true;
        }
    }
}
