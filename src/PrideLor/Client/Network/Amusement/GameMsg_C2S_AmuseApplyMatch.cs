/*
 * Builds the client request to create or join an amusement match, written and read as a create
 * flag, a room name string, a title byte and a scene byte, always in that order.
 */
using System;

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 请求匹配（创建或加入）
    /// </summary>
    public class GameMsg_C2S_AmuseApplyMatch : GameMsgBase
    {
        public bool m_bCreate;
        /// <summary>
        /// Starts empty, so encoding before a name is set writes an empty string rather than
        /// passing null.
        /// </summary>
        public string m_strRoomName = string.Empty;
        public byte m_intTitleID;
        public byte m_intSceneID;

        public GameMsg_C2S_AmuseApplyMatch()
            : base((Int32)Protocol.GAMEMSG_C2S_AMUSE_APPLY_MATCH)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bCreate);
            DataOut.PutString(m_strRoomName);
            DataOut.PutByte(m_intTitleID);
            DataOut.PutByte(m_intSceneID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bCreate = DataIn.GetBool();
            m_strRoomName = DataIn.GetPerfixString();
            m_intTitleID = DataIn.GetByte();
            m_intSceneID = DataIn.GetByte();
            return true;
        }
    };
}
