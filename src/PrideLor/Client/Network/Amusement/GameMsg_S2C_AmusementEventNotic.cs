/*
 * Carries a server notice of an amusement event: an event ID byte followed by a parameter block
 * whose class depends on that ID. Decoding compares the ID with four AmusementEvent values,
 * creates the matching parameter class and lets it read its own fields from the same buffer.
 * Encoding writes the ID and then whatever parameter AmusementEventParam.ForEvent returns for that
 * ID and m_Param.
 */
using System;

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 娱乐事件
    /// </summary>
    public class GameMsg_S2C_AmusementEventNotic : GameMsgBase
    {
        public byte                     m_EventID; // 事件ID
        /// <summary>
        /// After decode this holds one of the event-specific parameter subclasses, or keeps its
        /// previous value when the ID matches none of them.
        /// </summary>
        public AmusementEventParam      m_Param;   // 参数

        public GameMsg_S2C_AmusementEventNotic()
            : base((Int32)Protocol.GAMEMSG_S2C_AMUSEMENT_EVENT_NOTIC)
        { 
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_EventID = DataIn.GetByte();
            // An ID outside the four handled events reads nothing after the ID byte, still returns
            // true and leaves m_Param untouched.
            if ( m_EventID == (byte)PrideLor.Client.Common.AmusementEvent.MerryGoRound )
            {
                AmusementEventParam_MerryGoRound p = new AmusementEventParam_MerryGoRound();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_EventID == (byte)PrideLor.Client.Common.AmusementEvent.ExtraExp)
            {
                AmusementEventParam_ExtraExp p = new AmusementEventParam_ExtraExp();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_EventID == (byte)PrideLor.Client.Common.AmusementEvent.PushSwing)
            {
                AmusementEventParam_PushSwing p = new AmusementEventParam_PushSwing();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_EventID == (byte)PrideLor.Client.Common.AmusementEvent.UnderseaBoat)
            {
                AmusementEventParam_UnderseaBoat p = new AmusementEventParam_UnderseaBoat();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AmusementEventNotic();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_EventID);
            AmusementEventParam param = AmusementEventParam.ForEvent(m_EventID, m_Param);
            // When ForEvent yields null, only the ID byte is written.
            if (param != null)
            {
                param.DoEncode(DataOut);
            }
            return true;
        }
    }
}
