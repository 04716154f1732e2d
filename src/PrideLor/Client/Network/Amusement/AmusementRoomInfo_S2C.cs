/*
 * Declares the brief room record used in room lists, and the messages for listing, creating,
 * entering, leaving and managing amusement rooms, inviting players and sending room actions. Each
 * message passes its protocol id to GameMsgBase and writes its fields in doEncode. Most read them
 * back in the same order in doDecode, returning true. Classes with a static CreateMsg return a
 * fresh empty instance to decode into. Room-level payloads are handed to AmusementRoomBrief,
 * AmusementRoomInfo and AmusementPlayer, and GameMsg_C2S_DoAmusementAction chooses the param body
 * from its action-type byte.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 娱乐房间简要信息
    /// </summary>
    public class AmusementRoomBrief
    {
        /// <summary>
        /// 娱乐房间ID
        /// </summary>
        public uint m_RoomID;
        
        /// <summary>
        /// 娱乐房间名
        /// </summary>
        public string m_RoomName = String.Empty;

        /// <summary>
        /// 是不是有密码
        /// </summary>
        public bool m_HasPwd;
        
        /// <summary>
        /// 称号ID
        /// </summary>
        public byte m_Title;

        /// <summary>
        /// 场景ID
        /// </summary>
        public byte m_Scene;

        /// <summary>
        /// 委托事项颜色ID
        /// </summary>
        public byte m_Color;

        /// <summary>
        /// 是不是置顶
        /// </summary>
        public bool m_IsTop;

        /// <summary>
        /// 依次存的玩家性别信息，跟_bDressupID对照
        /// </summary>
        public byte[] m_PlayerSex = new byte[8];

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public void DoDecode(NetReadBuffer DataIn)
        {
            // Brief layout is id, name, password flag, title, scene, color, top flag, and then
            // exactly eight sex bytes.
            m_RoomID = DataIn.GetUInt();
            m_RoomName = DataIn.GetPerfixString();
            m_HasPwd = DataIn.GetBool();
            m_Title = DataIn.GetByte();
            m_Scene = DataIn.GetByte();
            m_Color = DataIn.GetByte();
            m_IsTop = DataIn.GetBool();
            // A fresh eight-slot array is made on each decode, so a decoded brief always holds
            // eight sex entries, whatever the array held before.
            m_PlayerSex = new byte[8];
            for (int i = 0; i < m_PlayerSex.Length; ++i)
            {
                m_PlayerSex[i] = DataIn.GetByte();
            }
        }

        /// <summary>
        /// Always eight sex bytes, one per slot (0 for a slot past the array).
        /// </summary>
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoomID);
            DataOut.PutString(m_RoomName);
            DataOut.PutBool(m_HasPwd);
            DataOut.PutByte(m_Title);
            DataOut.PutByte(m_Scene);
            DataOut.PutByte(m_Color);
            DataOut.PutBool(m_IsTop);
            for (int i = 0; i < 8; ++i)
            {
                DataOut.PutByte(m_PlayerSex != null && i < m_PlayerSex.Length ? m_PlayerSex[i] : (byte)0);
            }
        }
    }

    /// <summary>
    /// 请求欢乐派对大厅列表消息
    /// </summary>
    public class GameMsg_C2S_RequestAmusementRoomList : GameMsgBase
    {
        /// <summary>
        /// 请求查看的页码
        /// </summary>
        public ushort m_RequestPage;
        /// <summary>
        /// Bound to LC_RequestAmusementRoomList; the body is only the ushort page number.
        /// </summary>
        public GameMsg_C2S_RequestAmusementRoomList()
            : base(Game_ProtocolID.LC_RequestAmusementRoomList)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_RequestPage);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Mirrors doEncode: one ushort.
            m_RequestPage = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// 欢乐派对大厅列表消息
    /// </summary>
    public class GameMsg_S2C_RequestAmusementRoomListRes : GameMsgBase
    {
        /// <summary>
        /// Page of this reply and the total the sender reports, both ushort; nothing here checks
        /// the total against the number of rooms in the page.
        /// </summary>
        public ushort m_nCurPage;
        public ushort m_nTotalCount;

        /// <summary>
        /// 娱乐房间列表
        /// </summary>
        public List<AmusementRoomBrief> m_RoomInfoList
            = new List<AmusementRoomBrief>();

        public GameMsg_S2C_RequestAmusementRoomListRes()
            : base(Game_ProtocolID.CL_RequestAmusementRoomListRes)
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout is current page, total count, then a ushort count of AmusementRoomBrief
            // blocks, each read in turn.
            m_nCurPage = DataIn.GetUShort();
            m_nTotalCount = DataIn.GetUShort();
            ushort RoomCount = DataIn.GetUShort();
            for (int i = 0; i < RoomCount; ++i)
            {
                AmusementRoomBrief RoomInfo = new AmusementRoomBrief();
                RoomInfo.DoDecode(DataIn);

                // Rooms are appended, so the list must start empty for the page to hold only this
                // reply's rooms.
                m_RoomInfoList.Add(RoomInfo);
            }

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nCurPage);
            DataOut.PutUShort(m_nTotalCount);
            // The count is the list size cast to ushort, so a page must hold at most 65535 rooms
            // for the count to match the blocks written.
            DataOut.PutUShort((ushort)m_RoomInfoList.Count);
            for (int i = 0; i < m_RoomInfoList.Count; ++i)
            {
                m_RoomInfoList[i].DoEncode(DataOut);
            }
            return true;
        }

        /// <summary>
        /// 创建消息体
        /// </summary>
        /// <returns>消息体</returns>
        public static GameMsgBase CreateMsg()
        {
            // A new instance per incoming message keeps the room list from carrying over between
            // replies.
            return new GameMsg_S2C_RequestAmusementRoomListRes();
        }
    }

    /// <summary>
    /// 请求创建欢乐派对房间消息
    /// </summary>
    public class GameMsg_C2S_RequestCreateAmusementRoom : GameMsgBase
    {
        /// <summary>
        /// 房间场景
        /// </summary>
        public byte m_SceneID;

        /// <summary>
        /// 房间称号
        /// </summary>
        public byte m_TitleID;

        /// <summary>
        /// 房间名字
        /// </summary>
        public string m_RoomName = String.Empty;

        /// <summary>
        /// 房间密码
        /// </summary>
        public string m_Password = String.Empty;

        public GameMsg_C2S_RequestCreateAmusementRoom()
            : base(Game_ProtocolID.LC_RequestCreateAmusementRoom)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Request layout is name, password, title, scene. This order differs from the field
            // declarations and from AmusementRoomInfo's header, and doDecode follows this one.
            DataOut.PutString(m_RoomName);
            DataOut.PutString(m_Password);
            DataOut.PutByte(m_TitleID);
            DataOut.PutByte(m_SceneID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoomName = DataIn.GetPerfixString();
            m_Password = DataIn.GetPerfixString();
            m_TitleID = DataIn.GetByte();
            m_SceneID = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 创建欢乐房间成功消息
    /// </summary>
    public class GameMsg_S2C_RequestCreateAmusementRoomSuc : GameMsgBase
    {
        /// <summary>
        /// 欢乐派对房间详细信息
        /// </summary>
        public AmusementRoomInfo m_RoomInfo
            = new AmusementRoomInfo();

        public GameMsg_S2C_RequestCreateAmusementRoomSuc()
            : base(Game_ProtocolID.CL_RequestCrateAmusementRoomSuc)
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The whole room block, with players, invite types, actions and events, is read by
            // AmusementRoomInfo.DoDecode.
            m_RoomInfo.DoDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Hands the block to AmusementRoomInfo.DoEncode, which writes it in the order DoDecode
            // reads it.
            m_RoomInfo.DoEncode(DataOut);
            return true;
        }

        /// <summary>
        /// 创建消息体
        /// </summary>
        /// <returns>消息体</returns>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestCreateAmusementRoomSuc();
        }
    }

    /// <summary>
    /// 尝试进入娱乐房间消息
    /// </summary>
    public class GameMsg_C2S_TryEnterAmusementRoom : GameMsgBase
    {
        /// <summary>
        /// 欢乐房间ID
        /// </summary>
        public uint m_RoomId;

        /// <summary>
        /// Carries only the room id; the message that carries a password as well is
        /// GameMsg_C2S_RequestEnterAmusementRoom.
        /// </summary>
        public GameMsg_C2S_TryEnterAmusementRoom()
            : base(Game_ProtocolID.JC_TryEnterAmusementRoom)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoomId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoomId = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 请求欢乐派对房间密码消息
    /// </summary>
    public class GameMsg_S2C_RequestAmusementRoomPwd : GameMsgBase
    {
        /// <summary>
        /// 欢乐派对房间ID
        /// </summary>
        public uint m_RoomId;

        public GameMsg_S2C_RequestAmusementRoomPwd()
            : base(Game_ProtocolID.CJ_RequestAmusementRoomPwd)
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The body names only the room whose password is asked for.
            m_RoomId = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoomId);
            return true;
        }

        /// <summary>
        /// 创建消息体
        /// </summary>
        /// <returns>消息体</returns>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestAmusementRoomPwd();
        }
    }

    /// <summary>
    /// 请求进入欢乐派对房间消息
    /// </summary>
    public class GameMsg_C2S_RequestEnterAmusementRoom : GameMsgBase
    {
        /// <summary>
        /// 欢乐派对房间ID
        /// </summary>
        public uint m_RoomId;

        /// <summary>
        /// 欢乐派对房间密码
        /// </summary>
        public string m_RoomPwd = String.Empty;

        public GameMsg_C2S_RequestEnterAmusementRoom()
            : base(Game_ProtocolID.LC_RequestEnterAmusementRoom)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Room id, then the password string, read back in the same order.
            DataOut.PutUInt(m_RoomId);
            DataOut.PutString(m_RoomPwd);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoomId = DataIn.GetUInt();
            m_RoomPwd = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 退出欢乐派对房间消息
    /// </summary>
    public class GameMsg_C2S_QuitAmusementRoom : GameMsgBase
    {
        public GameMsg_C2S_QuitAmusementRoom()
            : base(Game_ProtocolID.LC_QuitAmusementRoom)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The quit request has no body: the protocol id alone is the request.
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    /// <summary>
    /// 退出欢乐派对房间成功的消息
    /// </summary>
    public class GameMsg_S2C_QuitAmusementRoomSuc : GameMsgBase
    {
        /// <summary>
        /// 退出类型
        /// </summary>
        public byte m_QuitType;

        /// <summary>
        /// 踢人的人的ID
        /// </summary>
        public uint m_KickerID;

        /// <summary>
        /// 离开后去哪
        /// </summary>
        public PrideLor.Client.Common.RoomQuitToOther m_HallId;

        public GameMsg_S2C_QuitAmusementRoomSuc()
            : base(Game_ProtocolID.CL_QuitAmusementRoomSuc)
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout is quit type byte, kicker's uint id, then one byte for where the player goes
            // next.
            m_QuitType = DataIn.GetByte();
            m_KickerID = DataIn.GetUInt();
            // The byte is cast straight to RoomQuitToOther, and C# accepts any byte here,
            // including values with no named member, so code switching on it needs a default case.
            m_HallId = (PrideLor.Client.Common.RoomQuitToOther)DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_QuitType);
            DataOut.PutUInt(m_KickerID);
            // Narrowed back to byte, the width doDecode reads.
            DataOut.PutByte((byte)m_HallId);
            return true;
        }

        /// <summary>
        /// 创建消息体
        /// </summary>
        /// <returns>消息体</returns>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitAmusementRoomSuc();
        }
    }

    /// <summary>
    /// 玩家进入房间消息
    /// </summary>
    public class GameMsg_S2C_EnterAmusementPlayer : GameMsgBase
    {
        /// <summary>
        /// 玩家信息
        /// </summary>
        public AmusementPlayer m_PlayerInfo
            = new AmusementPlayer();

        public GameMsg_S2C_EnterAmusementPlayer()
            : base(Game_ProtocolID.CL_AmusementPlayerEnter)
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The joining player's full block, as AmusementPlayer.DoDecode reads it.
            m_PlayerInfo.DoDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_PlayerInfo.DoEncode(DataOut);
            return true;
        }

        /// <summary>
        /// 创建消息体
        /// </summary>
        /// <returns>消息体</returns>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterAmusementPlayer();
        }
    }

    /// <summary>
    /// 玩家退出房间消息
    /// </summary>
    public class GameMsg_S2C_QuitAmusementPlayer : GameMsgBase
    {
        /// <summary>
        /// 退出类型
        /// </summary>
        public byte m_QuitType;

        /// <summary>
        /// 退出玩家的ID
        /// </summary>
        public uint m_QuitPlayerId;

        /// <summary>
        /// 新房主的ID，0表示房主不变
        /// </summary>
        public uint m_NewHostId;

        /// <summary>
        /// 房间密码
        /// </summary>
        public string m_Passward = String.Empty;
        public GameMsg_S2C_QuitAmusementPlayer()
            : base(Game_ProtocolID.CL_AmusementPlayerQuit)
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout is quit type, leaving player's id, new host id, then the room password
            // string, read last.
            m_QuitType = DataIn.GetByte();
            m_QuitPlayerId = DataIn.GetUInt();
            m_NewHostId = DataIn.GetUInt();
            m_Passward = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_QuitType);
            DataOut.PutUInt(m_QuitPlayerId);
            DataOut.PutUInt(m_NewHostId);
            DataOut.PutString(m_Passward);
            return true;
        }

        /// <summary>
        /// 创建消息体
        /// </summary>
        /// <returns>消息体</returns>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitAmusementPlayer();
        }
    }

    /// <summary>
    /// 改变欢乐派对房间信息消息
    /// </summary>
    public class GameMsg_C2S_ChangeAmusementRoomInfo : GameMsgBase
    {
        /// <summary>
        /// 欢乐派对房间新名字
        /// </summary>
        public string m_NewName = String.Empty;

        /// <summary>
        /// 欢乐派对房间新密码
        /// </summary>
        public string m_NewPwd = String.Empty;

        public GameMsg_C2S_ChangeAmusementRoomInfo()
            : base(Game_ProtocolID.LC_ChangeAmusementRoomInfo)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // New name, then new password; the matching reply also carries a has-password flag
            // after these two.
            DataOut.PutString(m_NewName);
            DataOut.PutString(m_NewPwd);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewName = DataIn.GetPerfixString();
            m_NewPwd = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 改变欢乐派对房间成功消息
    /// </summary>
    public class GameMsg_S2C_ChangeAmusementRoomInfoSuc : GameMsgBase
    {
        /// <summary>
        /// 新名字
        /// </summary>
        public string m_NewName = String.Empty;

        /// <summary>
        /// 新密码
        /// </summary>
        public string m_NewPwd = String.Empty;

        /// <summary>
        /// 是不是有密码
        /// </summary>
        public bool m_HasPwd;

        public GameMsg_S2C_ChangeAmusementRoomInfoSuc()
            : base(Game_ProtocolID.CL_ChangeAmusementRoomInfoSuc)
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Name, password, then the has-password flag, which is read from the wire rather than
            // worked out from the password here.
            m_NewName = DataIn.GetPerfixString();
            m_NewPwd = DataIn.GetPerfixString();
            m_HasPwd = DataIn.GetBool();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_NewName);
            DataOut.PutString(m_NewPwd);
            DataOut.PutBool(m_HasPwd);
            return true;
        }

        /// <summary>
        /// 创建消息体
        /// </summary>
        /// <returns>消息体</returns>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeAmusementRoomInfoSuc();
        }
    }

    /// <summary>
    /// 踢出欢乐派对房间消息
    /// </summary>
    public class GameMsg_C2S_KickAmusementPlayer : GameMsgBase
    {
        /// <summary>
        /// 被踢玩家ID
        /// </summary>
        public uint m_RoleId;

        public GameMsg_C2S_KickAmusementPlayer()
            : base(Game_ProtocolID.LC_KickAmusementPlayer)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Only the target's role id goes out.
            DataOut.PutUInt(m_RoleId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 转让房主消息
    /// </summary>
    public class GameMsg_C2S_ChangeAmusementRoomHost : GameMsgBase
    {
        /// <summary>
        /// Role id of the player who should become host; it is the only field sent.
        /// </summary>
        public uint m_NewHostID;

        public GameMsg_C2S_ChangeAmusementRoomHost()
            : base(Game_ProtocolID.LC_ChangeAmusementRoomHost)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_NewHostID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewHostID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 转让房主成功消息
    /// </summary>
    public class GameMsg_S2C_ChangeAmusementRoomHostSuc : GameMsgBase
    {
        /// <summary>
        /// 老房主ID
        /// </summary>
        public uint m_OldHostID;

        /// <summary>
        /// 新房主ID
        /// </summary>
        public uint m_NewHostID;

        /// <summary>
        /// 房间密钥
        /// </summary>
        public string m_RoomPwd = String.Empty;

        public GameMsg_S2C_ChangeAmusementRoomHostSuc()
            : base(Game_ProtocolID.CL_ChangeAmusementRoomHostSuc)
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Old host id, new host id, then the room password string.
            m_OldHostID = DataIn.GetUInt();
            m_NewHostID = DataIn.GetUInt();
            m_RoomPwd = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_OldHostID);
            DataOut.PutUInt(m_NewHostID);
            DataOut.PutString(m_RoomPwd);
            return true;
        }

        /// <summary>
        /// 创建消息体
        /// </summary>
        /// <returns>消息体</returns>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeAmusementRoomHostSuc();
        }
    }

    /// <summary>
    /// 邀请玩家对战消息
    /// </summary>
    public class GameMsg_C2S_InviteAmusementPlayer : GameMsgBase
    {
        /// <summary>
        /// 邀请的玩家列表
        /// </summary>
        public List<uint> mInviteList = new List<uint>();
        public GameMsg_C2S_InviteAmusementPlayer()
            : base(Game_ProtocolID.LC_InviteAmusementPlayer)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A ushort count, then one uint role id per invitee; the list must hold at most 65535
            // ids for the count to match.
            DataOut.PutUShort((ushort)mInviteList.Count);
            for (int i = 0; i < mInviteList.Count; ++i)
            {
                DataOut.PutUInt(mInviteList[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort n = DataIn.GetUShort();
            // Replaces the list with one sized to the count, dropping ids from any earlier decode.
            mInviteList = new List<uint>(n);
            for (int i = 0; i < n; ++i)
            {
                mInviteList.Add(DataIn.GetUInt());
            }
            return true;
        }
    }

    /// <summary>
    /// 邀请玩家对战成功消息
    /// </summary>
    public class GameMsg_S2C_InviteAmusementPlayerSuc : GameMsgBase
    {
        public GameMsg_S2C_InviteAmusementPlayerSuc()
            : base(Game_ProtocolID.CL_InviteAmusementPlayerSuc)
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // No body: the protocol id alone signals success.
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        /// <summary>
        /// 创建消息体
        /// </summary>
        /// <returns>消息体</returns>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_InviteAmusementPlayerSuc();
        }
    }

    /// <summary>
    /// 受到邀请后进行回复的消息
    /// </summary>
    public class GameMsg_C2S_AmusementInviteResponse : GameMsgBase
    {
        /// <summary>
        /// 是否接受
        /// </summary>
        public bool m_bAccept;

        /// <summary>
        /// 接受添加的房间的ID
        /// </summary>
        public uint m_nRoomID;

        public GameMsg_C2S_AmusementInviteResponse()
            : base(Game_ProtocolID.LC_AmusementInviteResponse)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Accept flag before the room id, the same order doDecode reads them in.
            DataOut.PutBool(m_bAccept);
            DataOut.PutUInt(m_nRoomID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bAccept = DataIn.GetBool();
            m_nRoomID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 在娱乐房间中进行动作的消息
    /// </summary>
    public class GameMsg_C2S_DoAmusementAction : GameMsgBase
    {
        /// <summary>
        /// 动作的类型
        /// </summary>
        public byte m_ActionType;

        /// <summary>
        /// 动作需要的参数
        /// </summary>
        public AmusementActionParam m_Param;

        public GameMsg_C2S_DoAmusementAction()
            : base(Game_ProtocolID.LC_DoAmusementAction)
        {
        }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="DataOut">输出包</param>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The action-type byte goes first, then the body chosen by that byte. The stored
            // m_ActionType, not m_Param's own ActionType, picks the branch, so the two must agree.
            DataOut.PutByte(m_ActionType);
            if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_POSE)
            {
                // Each cast must match the type byte. A param of another class throws
                // InvalidCastException here, and a null param fails at the DoEncode call.
                AmusementActionParam_Pose param1 = (AmusementActionParam_Pose)m_Param;
                param1.DoEncode(DataOut);
            }
            else if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_STOP_POSE)
            {
                AmusementActionParam_StopPose param1 = (AmusementActionParam_StopPose)m_Param;
                param1.DoEncode(DataOut);
            }
            else if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_USE_ITEM)
            {
                AmusementActionParam_UseItem param1 = (AmusementActionParam_UseItem)m_Param;
                param1.DoEncode(DataOut);
            }
            else if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_STOP_ITEM)
            {
                AmusementActionParam_StopUseItem param1 = (AmusementActionParam_StopUseItem)m_Param;
                param1.DoEncode(DataOut);
            }
            else if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_INVITE_BATTLE)
            {
                AmusementActionParam_Invite param1 = (AmusementActionParam_Invite)m_Param;
                param1.DoEncode(DataOut);
            }
            else if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_INVITE_RESPONSE)
            {
                // Response uses its request form: role id, item index and accept flag.
                AmusementActionParam_Response param1 = (AmusementActionParam_Response)m_Param;
                param1.DoEncode(DataOut);
            }
            else if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_GET_TIMEEGG_GIFTLIST)
            {
                // The gift-list DoEncode writes nothing, so this request is the type byte alone.
                AmusementActionParam_GetTimeEggGiftList param1 = (AmusementActionParam_GetTimeEggGiftList)m_Param;
                param1.DoEncode(DataOut);
            }
            else if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_COMMIT_TIMEEGG_INFO)
            {
                // Writes the wishing words and the goods list that
                // CommitTimeEggInfo.DoDecodeRequest reads.
                AmusementActionParam_CommitTimeEggInfo param1 = (AmusementActionParam_CommitTimeEggInfo)m_Param;
                param1.DoEncode(DataOut);
            }
            else if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_CREATE_TIMEEGG)
            {
                // CreateEgg writes nothing, so this request is also the type byte alone.
                AmusementActionParam_CreateEgg param1 = (AmusementActionParam_CreateEgg)m_Param;
                param1.DoEncode(DataOut);
            }
            else if (m_ActionType == (byte)AMUSEMENT_ACTION_TYPE.AMUSEMENT_ACTION_OPEN_TIMEEGG)
            {
                // Only the open-type byte follows.
                AmusementActionParam_OpenTimeEgg param1 = (AmusementActionParam_OpenTimeEgg)m_Param;
                param1.DoEncode(DataOut);
            }
            // A type byte with no branch writes no body and still returns true.
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ActionType = DataIn.GetByte();
            // Create turns the byte into a param instance. When it yields null, no body is read
            // and decoding still reports true.
            m_Param = AmusementActionParam.Create(m_ActionType);
            if (m_Param != null)
            {
                // DoDecodeRequest is the request form, the one that pairs with the DoEncode calls
                // in doEncode above.
                m_Param.DoDecodeRequest(DataIn);
            }
            return true;
        }
    }
}
