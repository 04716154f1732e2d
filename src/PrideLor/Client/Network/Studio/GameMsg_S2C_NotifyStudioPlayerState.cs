/*
 * Server notice that a studio participant's state was updated, pairing the role ID with that
 * role's new state.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
    //---通知玩家演播室状态被更新
    public class GameMsg_S2C_NotifyStudioPlayerState : GameMsgBase
    {
        public uint m_nRoleID;
        public byte m_nRoleState;

        //-- constructor
        public GameMsg_S2C_NotifyStudioPlayerState()
            : base((ushort)GameMsgI.S2C_NotifyStudioPlayerState)
        {

        }

        /// <summary>
        /// The body is the uint role ID followed by the state byte; doEncode keeps the same order,
        /// so a reader that swaps them would take the state from the ID's first byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nRoleState = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nRoleState);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyStudioPlayerState();
        }

    }
}
