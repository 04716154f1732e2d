/*
 * Settings-related messages. One client request carries a bug report string, one client notice has
 * an empty body, and one server push delivers rating-prompt text. The string messages write with
 * PutString and read with GetPerfixString.
 */
using PrideLor.Client.Network;

namespace PrideLor.Client.Network.SystemSetting
{
    //向服务器提交bug报告
    public class GameMsg_C2S_Msg_BugReport : GameMsgBase
    {
        /// <summary>
        /// Starts as an empty string, so a report sent without assignment still encodes a string.
        /// </summary>
        public string m_BugList = string.Empty;
        //-- constructor
        public GameMsg_C2S_Msg_BugReport()
            : base((ushort)GameMsgI.C2S_Msg_BugReport)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_BugList);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_BugList = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// Client notice with no payload; the message id alone carries its meaning, so encode and
    /// decode do nothing and return true.
    /// </summary>
    public class GameMsg_C2S_NoPushRatingNotification : GameMsgBase
    {  
        public GameMsg_C2S_NoPushRatingNotification()
            : base((ushort)GameMsgI.C2S_NoPushRatingNotification)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
    //评分提示
    public class GameMsg_S2C_PushRatingNotification: GameMsgBase
    {
        /// <summary>
        /// Prompt text pushed by the server; it is empty until doDecode replaces it with the
        /// prefixed string from the buffer.
        /// </summary>
        public string m_Tips = string.Empty;
        public GameMsg_S2C_PushRatingNotification()
            : base((ushort)GameMsgI.S2C_PushRatingNotification)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Tips = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_Tips);
            return true;
        }

        /// <summary>
        /// Returns a blank instance, ready for doDecode to fill in the tips text.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PushRatingNotification();
        }
    }
}
