/*
 * Messages for switching game lines. The client sends an empty request for the server list, and
 * the reply carries the current line plus one CGameServerInfo per server. The client then asks to
 * move to a line and location and receives a result byte, the new line ID and the location. Each
 * reply's doDecode and doEncode read and write the same fields in the same order, so a layout
 * change has to be made in both methods at once.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Network;

namespace PrideLor.Client.Network.SwitchLine
{
    /// <summary>
    /// One server entry as decoded from the list reply; its fields are read in declaration order,
    /// ending with the server type byte and the audition-line flag.
    /// </summary>
    public class CGameServerInfo
    {
        public int m_nLineId;
        public string m_strServerName;
        public int m_nOnlinePlayersNum;
        public int m_nLimitNum;
        public byte m_nServerType = 2;
        public bool m_bIsAuditionLine = false; //是否为试听舞房专用线
    }

    #region 游戏服务器相关
    //C->S 获取服务器列表
    public class GameMsg_Account_C2S_GetGameServersInfo : GameMsgBase
    {
        public GameMsg_Account_C2S_GetGameServersInfo()
            : base((ushort)GameMsgI.Account_C2S_GetGameServersInfo)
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

    //S->C 获取服务器列表返回
    public class GameMsg_Account_S2C_GetGameServersInfoRes : GameMsgBase
    {
        /// <summary>
        /// Line the player is on now, read first in the reply ahead of the server count.
        /// </summary>
        public int m_nCurLine;
        /// <summary>
        /// Holds the count as read from the buffer; doEncode ignores it and uses the list's own
        /// count.
        /// </summary>
        public UInt16 m_nCount;
        public List<CGameServerInfo> m_listGameServersInfo = new List<CGameServerInfo>();
        public GameMsg_Account_S2C_GetGameServersInfoRes()
            : base((ushort)GameMsgI.Account_S2C_GetGameServersInfoRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The current line comes before the count, so this read has to stay first.
            m_nCurLine = DataIn.GetInt();
            if (m_listGameServersInfo != null)
            {
                // Clearing before the loop means an instance decoded twice ends up with only the
                // latest server list and does not accumulate entries.
                m_listGameServersInfo.Clear();
            }
            m_nCount = DataIn.GetUShort();
            
            // Each iteration consumes one full entry (int, prefixed string, int, int, byte, bool),
            // so a count of 0 leaves the list empty and moves straight on to the return.
            for (int i = 0; i < m_nCount; i++)
            {
                CGameServerInfo info = new CGameServerInfo();
                if (null != info)
                {
                    info.m_nLineId = DataIn.GetInt();
                    info.m_strServerName = DataIn.GetPerfixString();
                    info.m_nOnlinePlayersNum = DataIn.GetInt();
                    info.m_nLimitNum = DataIn.GetInt();
                    info.m_nServerType = DataIn.GetByte();
                    info.m_bIsAuditionLine = DataIn.GetBool();
                    m_listGameServersInfo.Add(info);
                }
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_Account_S2C_GetGameServersInfoRes();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nCurLine);
            // A null list is encoded as a count of zero; the count is written as a ushort to match
            // the GetUShort read in doDecode.
            int n = m_listGameServersInfo == null ? 0 : m_listGameServersInfo.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                // A null slot is written as a fresh CGameServerInfo, so the entry keeps its place
                // with zero counts, type 2 and the audition flag false.
                CGameServerInfo info = m_listGameServersInfo[i] ?? new CGameServerInfo();
                DataOut.PutInt(info.m_nLineId);
                DataOut.PutString(info.m_strServerName);
                DataOut.PutInt(info.m_nOnlinePlayersNum);
                DataOut.PutInt(info.m_nLimitNum);
                DataOut.PutByte(info.m_nServerType);
                DataOut.PutBool(info.m_bIsAuditionLine);
            }
            return true;
        }
    }
    //C->S 请求修改玩家所在游戏服务器Id
    public class GameMsg_C2S_SwitchLine : GameMsgBase
    {
        /// <summary>
        /// Target line ID, written as an int ahead of the location byte.
        /// </summary>
        public int m_LineId;
        public byte m_Location;

        public GameMsg_C2S_SwitchLine()
            : base((ushort)GameMsgI.C2S_SwitchLine)
        {
            m_LineId = 0;
            m_Location = 0;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_LineId);
            DataOut.PutByte(m_Location);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_LineId = DataIn.GetInt();
            m_Location = DataIn.GetByte();
            return true;
        }
    }
    //S->C 修改玩家所在游戏服务器Id返回
    public class GameMsg_S2C_SwitchLineRes : GameMsgBase
    {
        public byte m_Res;  //2为试听舞房切换, 其他默认为普通线路切换
        public int m_NewLineID;  
        public byte m_Location;

        /// <summary>
        /// 切线失败的原因（0 为成功）
        /// </summary>
        public enum EResType
        {
            /// <summary>
            /// The values skip 2 and start above 0, which stands for success.
            /// </summary>
            ENoLineExist = 1,
            EFull = 3,
            EPackageLimit = 4,
        }

        public GameMsg_S2C_SwitchLineRes()
            : base((ushort)GameMsgI.S2C_SwitchLineRes)
        {
        }

        /// <summary>
        /// The reply reads the result byte, then the new line ID, then the location, in the same
        /// order doEncode writes them.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Res = DataIn.GetByte();
            m_NewLineID = DataIn.GetInt();
            m_Location = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_Res);
            DataOut.PutInt(m_NewLineID);
            DataOut.PutByte(m_Location);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SwitchLineRes();
        }
    }
    #endregion
}
