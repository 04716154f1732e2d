using System;

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 娱乐事件
    /// </summary>
    public class GameMsg_S2C_AmusementEventNotic : GameMsgBase
    {
        public byte                     m_EventID; // 事件ID
        public AmusementEventParam      m_Param;   // 参数

        public GameMsg_S2C_AmusementEventNotic()
            : base((Int32)Protocol.GAMEMSG_S2C_AMUSEMENT_EVENT_NOTIC)
        { 
        }

        /// <summary>
        /// The event ID byte chooses the parameter decoder, using the same scheme as
        /// GameMsg_S2C_DoAmusementActionSuc.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_EventID = DataIn.GetByte();
            if ( m_EventID == (byte)AmusementEventType.MerryGoRound )
            {
                AmusementEventParam_MerryGoRound p = new AmusementEventParam_MerryGoRound();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_EventID == (byte)AmusementEventType.ExExperience)
            {
                AmusementEventParam_ExtraExp p = new AmusementEventParam_ExtraExp();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_EventID == (byte)AmusementEventType.PushSwing)
            {
                AmusementEventParam_PushSwing p = new AmusementEventParam_PushSwing();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_EventID == (byte)AmusementEventType.UnderseaBoat)
            {
                AmusementEventParam_UnderseaBoat p = new AmusementEventParam_UnderseaBoat();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            // An unknown event ID leaves m_Param unset and the payload unread, yet still reports
            // success.
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AmusementEventNotic();
        }
    }
}
