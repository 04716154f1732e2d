/*
 * Sets the contract for messages decoded from and encoded into network buffers, each returning
 * bool, plus a GameMsgBase handler delegate.
 */
using System.Net.Sockets;

namespace PrideLor.Client.Network
{
    public interface INetWorkMessage
    {        
        bool decodeMessage(NetReadBuffer DataIn);
        bool encodeMessage(NetWriteBuffer DataOut);
    }

    public delegate void NetMsgProcessor(GameMsgBase Msg);
}
