/*
 * Account, login and role-creation messages. The client fills and encodes the request bodies and
 * decodes the server results; each class pairs a doEncode and a doDecode that keep the same field
 * order. Server messages expose a static CreateMsg that returns a fresh, empty instance, ready for
 * doDecode to fill when that message arrives. The role-entry message carries named sub-packets as
 * raw bytes, and GetPacketBuffer hands a reader over them to each subsystem, so this class never
 * needs to know their layouts.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Login
{
    /// <summary>
    /// 账号登录
    /// </summary>
    public class GameMsg_C2S_Login : GameMsgBase
    {
        public byte m_PackageType = 0;
        public byte m_nVID = 0;
        public int m_nPID = 0;
        /// <summary>
        /// m_nPUID is a string despite its prefix, so it travels through PutString and
        /// GetPerfixString like the other text fields.
        /// </summary>
        public string m_nPUID = string.Empty;
        public string m_strToken = string.Empty;
        public string m_strAccountName = string.Empty;
        public string m_arPwd = string.Empty;
        public string m_phoneNumber = string.Empty;

        public GameMsg_C2S_Login() : base(257)
        {
        }

        /// <summary>
        /// On the wire: package type byte, VID byte, PID int, then the PUID, token, account name,
        /// password and phone number strings. Every string is written even when empty, so the
        /// decoder can rely on all eight fields.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_PackageType);
            DataOut.PutByte(m_nVID);
            DataOut.PutInt(m_nPID);
            DataOut.PutString(m_nPUID);
            DataOut.PutString(m_strToken);
            DataOut.PutString(m_strAccountName);
            DataOut.PutString(m_arPwd);
            DataOut.PutString(m_phoneNumber);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PackageType = DataIn.GetByte();
            m_nVID = DataIn.GetByte();
            m_nPID = DataIn.GetInt();
            m_nPUID = DataIn.GetPerfixString();
            m_strToken = DataIn.GetPerfixString();
            m_strAccountName = DataIn.GetPerfixString();
            m_arPwd = DataIn.GetPerfixString();
            m_phoneNumber = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 登录结果：0 为成功，否则 m_strError 是提示的键
    /// </summary>
    public class GameMsg_LoginResult : GameMsgBase
    {
        public int nResult = 0;
        public string m_strError = string.Empty;

        public GameMsg_LoginResult() : base((ushort)GameMsgType.MSG_ACCOUNT_LoginResult)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(nResult);
            DataOut.PutString(m_strError);
            return true;
        }

        /// <summary>
        /// Reads the int result before the string, mirroring doEncode. Reading a byte here instead
        /// would shift the error string.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            nResult = DataIn.GetInt();
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        /// <summary>
        /// Returns a new instance whose fields keep their defaults (0 and an empty string) until
        /// doDecode fills them.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_LoginResult();
        }
    }

    /// <summary>
    /// 注册账号
    /// </summary>
    public class GameMsg_C2S_CreateAccount : GameMsgBase
    {
        public byte m_PackageType = 0;
        public byte m_nVID = 0;
        public string m_strAccount = string.Empty;
        public string m_arPwd = string.Empty;

        public GameMsg_C2S_CreateAccount() : base(268)
        {
        }

        /// <summary>
        /// Package type and VID come first, as in GameMsg_C2S_Login. Only the account and password
        /// follow; there is no PID, token or phone number here.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_PackageType);
            DataOut.PutByte(m_nVID);
            DataOut.PutString(m_strAccount);
            DataOut.PutString(m_arPwd);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PackageType = DataIn.GetByte();
            m_nVID = DataIn.GetByte();
            m_strAccount = DataIn.GetPerfixString();
            m_arPwd = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 注册结果：m_nRes 为 CreateAccountRes，成功为 1
    /// </summary>
    public class GameMsg_S2C_CreateAccountRes : GameMsgBase
    {
        /// <summary>
        /// The result is one byte, unlike the int in GameMsg_LoginResult, so its codes run from 0
        /// to 255.
        /// </summary>
        public byte m_nRes = 0;
        public string m_strError = string.Empty;

        public GameMsg_S2C_CreateAccountRes() : base((ushort)GameMsgType.MSG_ACCOUNT_CreateAccountResult)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRes);
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetByte();
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CreateAccountRes();
        }
    }

    /// <summary>
    /// Answer to GameMsg_QuickCreateAccount; nothing reads a body, so it has none.
    /// </summary>
    public class GameMsg_QuickCreateAccountRes : GameMsgBase
    {
        public GameMsg_QuickCreateAccountRes() : base(270)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_QuickCreateAccountRes();
        }
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    public class GameMsg_C2S_CreateRole : GameMsgBase
    {
        public string m_strName = string.Empty;
        public string m_strSignature = string.Empty;
        /// <summary>
        /// Defaults to Sex_Type.None. It is sent as one byte by casting the enum, so every value it
        /// takes must fit in a byte to survive the round trip.
        /// </summary>
        public Sex_Type m_nSex = Sex_Type.None;
        public byte m_nSkin = 0;
        /// <summary>
        /// The birth date parts travel as three separate strings rather than numbers, so no range
        /// or format is checked by this class.
        /// </summary>
        public string m_strYear = string.Empty;
        public string m_strMon = string.Empty;
        public string m_strDay = string.Empty;

        public GameMsg_C2S_CreateRole() : base(1281)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strName);
            DataOut.PutString(m_strSignature);
            DataOut.PutByte((byte)m_nSex);
            DataOut.PutByte(m_nSkin);
            DataOut.PutString(m_strYear);
            DataOut.PutString(m_strMon);
            DataOut.PutString(m_strDay);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strName = DataIn.GetPerfixString();
            m_strSignature = DataIn.GetPerfixString();
            m_nSex = (Sex_Type)DataIn.GetByte();
            m_nSkin = DataIn.GetByte();
            m_strYear = DataIn.GetPerfixString();
            m_strMon = DataIn.GetPerfixString();
            m_strDay = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 角色进入世界：支付串，以及按名字分开的各子系统数据包（"MusicBoard"、"BGM"、"SystemSetting"、
    /// "MallDataMgr"、"Couple"、"VIP"、"AllActivitiesConfig"、"Notification"，以及角色自身的数据），
    /// 每个包由其读取者自行解析。
    /// </summary>
    public class GameMsg_S2C_CreateRoleSuc : GameMsgBase
    {
        public string m_strPayment = string.Empty;
        /// <summary>
        /// Keyed by sub-packet name. Each value is the raw bytes its named reader parses, kept
        /// undecoded here.
        /// </summary>
        public Dictionary<string, byte[]> m_PacketBuffers = new Dictionary<string, byte[]>();

        public GameMsg_S2C_CreateRoleSuc() : base((ushort)GameMsgType.MSG_S2C_CreateRoleSuc)
        {
        }

        /// <summary>
        /// A reader over the named packet, or null if the message has none of that name.
        /// </summary>
        public NetReadBuffer GetPacketBuffer(string strName)
        {
            byte[] buffer;
            // TryGetValue keeps a missing name from throwing. A present name whose value is null
            // still yields a reader, over an empty array, so only an absent name returns null.
            if (m_PacketBuffers.TryGetValue(strName, out buffer))
            {
                return new NetReadBuffer(buffer ?? new byte[0]);
            }
            return null;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strPayment);
            // The count goes first as a ushort, followed by each entry as name then bytes.
            // Dictionary order is not fixed, which is harmless because the decoder stores each
            // entry under its name.
            DataOut.PutUShort((ushort)m_PacketBuffers.Count);
            foreach (KeyValuePair<string, byte[]> packet in m_PacketBuffers)
            {
                DataOut.PutString(packet.Key);
                // PutFixLenBytes here pairs with GetFixLenBytes in doDecode, which reads each
                // entry's bytes back.
                DataOut.PutFixLenBytes(packet.Value);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strPayment = DataIn.GetPerfixString();
            // Cleared first so that decoding into a reused instance does not keep sub-packets from
            // an earlier message.
            m_PacketBuffers.Clear();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                string strName = DataIn.GetPerfixString();
                // The indexer assignment means a repeated name does not throw; the later bytes
                // replace the earlier. Two entries named "BGM" therefore leave one.
                m_PacketBuffers[strName] = DataIn.GetFixLenBytes();
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CreateRoleSuc();
        }
    }

    /// <summary>
    /// 创建角色失败：m_strError 是提示的键
    /// </summary>
    public class GameMsg_S2C_CreateRoleFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_CreateRoleFail() : base((ushort)GameMsgType.MSG_S2C_CreateRoleFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        /// <summary>
        /// The single error string is the whole body.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CreateRoleFail();
        }
    }
}
