/*
 * Client request that puts the player with m_nRoleID into the black-list relation. The body is
 * that single uint, written by doEncode and read back by doDecode.
 */
namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// C2S,加好友为黑名单关系
    /// </summary>
    public class GameMsg_C2S_AddBlackFriend : GameMsgBase
    {
        public uint m_nRoleID;

        public GameMsg_C2S_AddBlackFriend() 
            : base((ushort)PrideLor_MsgId.ID_LD_C2S_ADD_BLACK_FRIEND)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
    }
}
