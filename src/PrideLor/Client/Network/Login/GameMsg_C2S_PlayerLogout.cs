/*
 * Defines the logout request, a message that carries only its type code, so encoding and decoding
 * touch no bytes of the buffer.
 */
namespace PrideLor.Client.Network.Login
{
    /*************************************************************************
         *   功能:玩家请求退出  
     
    /************************************************************************/

    public class GameMsg_C2S_PlayerLogout : GameMsgBase
    {
	    public GameMsg_C2S_PlayerLogout():base((ushort)NetMsgType.EPlayerLogout) 
		{
        }   

        /// <summary>
        /// Writes nothing: the type passed to the base constructor is the whole request.
        /// </summary>
        public override bool doEncode( NetWriteBuffer DataOut )
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
}
