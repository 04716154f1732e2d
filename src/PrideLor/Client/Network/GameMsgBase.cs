namespace PrideLor.Client.Network
{
    /// <summary>
    /// Base of every message: its id, and the body each message writes in doEncode and reads back
    /// in doDecode. On the wire a message is its id (ushort) followed by that body.
    /// </summary>
    public class GameMsgBase : INetWorkMessage
    {
        private ushort m_nMsgType;

        public GameMsgBase(ushort nMsgType)
        {
            m_nMsgType = nMsgType;
        }

        /// <summary>
        /// A message whose id is a value of one of the id tables (e.g. Protocol.X).
        /// </summary>
        public GameMsgBase(System.Enum msgType)
            : this(System.Convert.ToUInt16(msgType))
        {
        }

        /// <summary>
        /// The message id.
        /// </summary>
        public ushort MsgType
        {
            get { return m_nMsgType; }
        }

        public virtual bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        public virtual bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

        /// <summary>
        /// Writes the id, then the body.
        /// </summary>
        public bool encodeMessage(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nMsgType);
            return doEncode(DataOut);
        }

        /// <summary>
        /// Reads the body; the id before it was read to choose this message.
        /// </summary>
        public bool decodeMessage(NetReadBuffer DataIn)
        {
            return doDecode(DataIn);
        }
    }
}
