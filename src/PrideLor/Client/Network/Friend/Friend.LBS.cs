/*
 * Carries location-based friend traffic. The client reports its X and Y position and asks for
 * nearby players by a one-byte type, and the server replies with a type byte and a count-prefixed
 * list of NearbyPlayer records. NearbyPlayer holds the fields for each player and encodes and
 * decodes them in one fixed order. Its isStranger flag is not sent; doDecode derives it from
 * m_callTo.
 */
using System.Collections.Generic;
using PrideLor.Client.Common.Messenger;
namespace PrideLor.Client.Network.Friend
{
    // 更新位置
    public class GameMsg_C2S_UpdateLBSPositon : GameMsgBase
    {
        /// <summary>
        /// X is written before Y as two floats and read back in that order.
        /// </summary>
        public float m_fX;
        public float m_fY;

        public GameMsg_C2S_UpdateLBSPositon()
            : base((ushort)MsgID.MSG_C2S_UPDATE_LBS_POSITION) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutFloat(m_fX);
            DataOut.PutFloat(m_fY);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_fX = DataIn.GetFloat();
            m_fY = DataIn.GetFloat();
            return true;
        }
    }

    // 请求附近的人
    public class GameMsg_C2S_GetNearbyPlayers : GameMsgBase
    {
        /// <summary>
        /// Defaults to 0 when left unset; the reply type GameMsg_S2C_NearbyPlayers starts with a
        /// byte of the same name.
        /// </summary>
        public byte m_LBSGetInfoType = 0;
        public GameMsg_C2S_GetNearbyPlayers()
            : base((ushort)MsgID.MSG_C2S_GET_NEARBY_PLAYERS) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_LBSGetInfoType);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_LBSGetInfoType = DataIn.GetByte();
            return true;
        }
    }

    // 返回附近的人
    public class GameMsg_S2C_NearbyPlayers : GameMsgBase
    {
        public byte m_LBSGetInfoType;
        public List<NearbyPlayer> m_NearbyPlayers = new List<NearbyPlayer>();
        public GameMsg_S2C_NearbyPlayers()
            : base((ushort)MsgID.MSG_S2C_NEARBY_PLAYERS) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_LBSGetInfoType = DataIn.GetByte();
            ushort count = DataIn.GetUShort();

            // Counts down from the prefix, so a count of zero adds nothing; entries are appended
            // to any already in the list.
            while (count > 0)
            {
                NearbyPlayer player = new NearbyPlayer();
                player.doDecode(DataIn);
                m_NearbyPlayers.Add(player);
                count--;
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NearbyPlayers();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_LBSGetInfoType);
            // A null list sends count zero, and a null entry is sent as a default NearbyPlayer,
            // keeping the written count equal to the entries that follow.
            int n = m_NearbyPlayers == null ? 0 : m_NearbyPlayers.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; ++i)
            {
                (m_NearbyPlayers[i] ?? new NearbyPlayer()).doEncode(DataOut);
            }
            return true;
        }
    }

    public class NearbyPlayer
    {
        public uint m_nRoleID;
        public string m_strRoleName = string.Empty;
        /// <summary>
        /// Starts at 1 rather than 0 until a decode overwrites it.
        /// </summary>
        public ushort m_nLevel = 1;
        public ushort m_nVIPLevel;
        public byte m_nSex;
        public int m_nLine;
        public float m_fDist;
        public float m_fX;
        public float m_fY;
        public byte m_callTo;
        /// <summary>
        /// Not part of the wire format: doEncode skips it and doDecode recomputes it.
        /// </summary>
        public bool isStranger;

        public NearbyPlayer()
        { }
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strRoleName = DataIn.GetPerfixString();
            m_nLevel = DataIn.GetUShort();
            m_nVIPLevel = DataIn.GetUShort();
            m_nSex = DataIn.GetByte();
            m_nLine = DataIn.GetInt();
            m_fDist = DataIn.GetFloat();
            m_fX = DataIn.GetFloat();
            m_fY = DataIn.GetFloat();
            m_callTo = DataIn.GetByte();
            // An m_callTo of 0 marks a stranger; any other value, e.g. 2, sets isStranger to
            // false.
            isStranger = m_callTo == 0 ? true : false;
        }

        /// <summary>
        /// Writes the ten wire fields in the same order doDecode reads them.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strRoleName);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutUShort(m_nVIPLevel);
            DataOut.PutByte(m_nSex);
            DataOut.PutInt(m_nLine);
            DataOut.PutFloat(m_fDist);
            DataOut.PutFloat(m_fX);
            DataOut.PutFloat(m_fY);
            DataOut.PutByte(m_callTo);
        }
    }
}
