/*
 * Defines the divorce messages: server replies, client requests, and DivorceRoomInfo, the player
 * list carried by the animation reply. Failure replies carry one error byte, and most success
 * replies carry nothing but their id. The richer replies delegate to DivorceRoomInfo,
 * DivorceActionInfo or a ushort-counted list of uint wishes. Client requests pass a literal id to
 * the base and have no CreateMsg factory. The gift request builds its goods list through AddGood,
 * which keeps one good per type, before doEncode writes it.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Room;

namespace PrideLor.Client.Network.Divorce
{
    /// <summary>
    /// This is the pattern shared by every Fail reply here: a single error byte. This code does not
    /// interpret its values.
    /// </summary>
    public class GameMsg_S2C_AgreeDivorceFail : GameMsgBase
    {
        public byte m_ErrorType = 0;

        public GameMsg_S2C_AgreeDivorceFail() : base((ushort)GameMsgType.MSG_S2C_AgreeDivorceFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AgreeDivorceFail();
        }
    }

    /// <summary>
    /// A success reply with no body. The id from GameMsgType is its whole content.
    /// </summary>
    public class GameMsg_S2C_AgreeDivorceSuc : GameMsgBase
    {
        public GameMsg_S2C_AgreeDivorceSuc() : base((ushort)GameMsgType.MSG_S2C_AgreeDivorceSuc)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AgreeDivorceSuc();
        }
    }

    public class GameMsg_S2C_DivorceChatFail : GameMsgBase
    {
        public byte m_ErrorType = 0;

        public GameMsg_S2C_DivorceChatFail() : base((ushort)GameMsgType.MSG_S2C_DivorceChatFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DivorceChatFail();
        }
    }

    public class GameMsg_S2C_DivorceChatSuc : GameMsgBase
    {
        public GameMsg_S2C_DivorceChatSuc() : base((ushort)GameMsgType.MSG_S2C_DivorceChatSuc)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DivorceChatSuc();
        }
    }

    /// <summary>
    /// Unlike its neighbours, this reply takes its id from the CMD enum rather than GameMsgType. It
    /// carries no fields.
    /// </summary>
    public class GameMsg_S2C_DivorceHaveNewCouple : GameMsgBase
    {
        public GameMsg_S2C_DivorceHaveNewCouple() : base((ushort)CMD.CMD_DIVORCE_HAVE_NEWCOUPLE)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DivorceHaveNewCouple();
        }
    }

    public class GameMsg_S2C_DivorceSendGiftFail : GameMsgBase
    {
        public byte m_ErrorType = 0;

        public GameMsg_S2C_DivorceSendGiftFail() : base((ushort)GameMsgType.MSG_S2C_DivorceSendGiftFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DivorceSendGiftFail();
        }
    }

    public class GameMsg_S2C_DivorceSendGiftSuc : GameMsgBase
    {
        public GameMsg_S2C_DivorceSendGiftSuc() : base((ushort)GameMsgType.MSG_S2C_DivorceSendGiftSuc)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DivorceSendGiftSuc();
        }
    }

    public class GameMsg_S2C_EnterDivorceAnimationFail : GameMsgBase
    {
        public byte m_ErrorType = 0;

        public GameMsg_S2C_EnterDivorceAnimationFail() : base((ushort)GameMsgType.MSG_S2C_EnterDivorceAnimationFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterDivorceAnimationFail();
        }
    }

    /// <summary>
    /// 进入离婚动画：参与的角色
    /// </summary>
    public class GameMsg_S2C_EnterDivorceAnimationSuc : GameMsgBase
    {
        /// <summary>
        /// The animation's player list, written by DivorceRoomInfo as a ushort count followed by
        /// RoomPlayerInfo entries.
        /// </summary>
        public DivorceRoomInfo m_DivorceRoom = new DivorceRoomInfo();

        public GameMsg_S2C_EnterDivorceAnimationSuc() : base((ushort)GameMsgType.MSG_S2C_EnterDivorceAnimationSuc)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_DivorceRoom.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_DivorceRoom.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterDivorceAnimationSuc();
        }
    }

    /// <summary>
    /// 收到一条离婚动态
    /// </summary>
    public class GameMsg_S2C_ReciveDivorceAction : GameMsgBase
    {
        /// <summary>
        /// Carries one action per message, laid out as DivorceActionInfo writes it, gift block
        /// included.
        /// </summary>
        public DivorceActionInfo m_ActInfo = new DivorceActionInfo();

        public GameMsg_S2C_ReciveDivorceAction() : base((ushort)GameMsgType.MSG_S2C_ReciveDivorceAction)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_ActInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ActInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ReciveDivorceAction();
        }
    }

    public class GameMsg_S2C_RequestCancelDivorceFail : GameMsgBase
    {
        public byte m_ErrorType = 0;

        public GameMsg_S2C_RequestCancelDivorceFail() : base((ushort)GameMsgType.MSG_S2C_RequestCancelDivorceFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestCancelDivorceFail();
        }
    }

    public class GameMsg_S2C_RequestCancelDivorceSuc : GameMsgBase
    {
        public GameMsg_S2C_RequestCancelDivorceSuc() : base((ushort)GameMsgType.MSG_S2C_RequestCancelDivorceSuc)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestCancelDivorceSuc();
        }
    }

    public class GameMsg_S2C_RequestCompulsoryDivorceFail : GameMsgBase
    {
        public byte m_ErrorType = 0;

        public GameMsg_S2C_RequestCompulsoryDivorceFail() : base((ushort)GameMsgType.MSG_S2C_RequestCompulsoryDivorceFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestCompulsoryDivorceFail();
        }
    }

    public class GameMsg_S2C_RequestCompulsoryDivorceSuc : GameMsgBase
    {
        public GameMsg_S2C_RequestCompulsoryDivorceSuc() : base((ushort)GameMsgType.MSG_S2C_RequestCompulsoryDivorceSuc)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestCompulsoryDivorceSuc();
        }
    }

    /// <summary>
    /// 对方的心愿单
    /// </summary>
    public class GameMsg_S2C_RequestCoupleWishRes : GameMsgBase
    {
        /// <summary>
        /// Wish entries are plain uint values. This code only moves them and gives them no meaning.
        /// </summary>
        public List<uint> m_WishList = new List<uint>();

        public GameMsg_S2C_RequestCoupleWishRes() : base((ushort)GameMsgType.MSG_S2C_RequestCoupleWishRes)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count goes out as a ushort, so the list must stay under 65536 entries for the
            // count to match the values written.
            DataOut.PutUShort((ushort)m_WishList.Count);
            for (int i = 0; i < m_WishList.Count; ++i)
            {
                DataOut.PutUInt(m_WishList[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nWishListCount = DataIn.GetUShort();
            // Cleared before filling, so a reused instance holds only this message's wishes. A
            // count of zero leaves it empty.
            m_WishList.Clear();
            for (int i = 0; i < nWishListCount; ++i)
            {
                m_WishList.Add(DataIn.GetUInt());
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestCoupleWishRes();
        }
    }

    public class GameMsg_C2S_RequestCancelDivorce : GameMsgBase
    {
        /// <summary>
        /// An id-only request: it has no fields, no doEncode override and no CreateMsg.
        /// </summary>
        public GameMsg_C2S_RequestCancelDivorce() : base(5451)
        {
        }
    }

    public class GameMsg_C2S_RequestCompulsoryDivorce : GameMsgBase
    {
        public GameMsg_C2S_RequestCompulsoryDivorce() : base(5454)
        {
        }
    }

    public class GameMsg_C2S_AgreeDivorce : GameMsgBase
    {
        public GameMsg_C2S_AgreeDivorce() : base(5457)
        {
        }
    }

    /// <summary>
    /// 离婚聊天
    /// </summary>
    public class GameMsg_C2S_DivorceChat : GameMsgBase
    {
        /// <summary>
        /// The chat text is sent as a single string and read back with GetPerfixString.
        /// </summary>
        public string m_ChatContent = string.Empty;

        public GameMsg_C2S_DivorceChat() : base(5460)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_ChatContent);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ChatContent = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 请求对方的心愿单
    /// </summary>
    public class GameMsg_C2S_RequestCoupleWish : GameMsgBase
    {
        /// <summary>
        /// The id of the role whose wish list is requested. It is the request's only field.
        /// </summary>
        public uint m_TargetId = 0;

        public GameMsg_C2S_RequestCoupleWish() : base(5467)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_TargetId);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_TargetId = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_C2S_RequestEnterDivorceAnimation : GameMsgBase
    {
        public GameMsg_C2S_RequestEnterDivorceAnimation() : base(5469)
        {
        }
    }

    /// <summary>
    /// 离婚动画里的角色
    /// </summary>
    public class DivorceRoomInfo
    {
        public List<RoomPlayerInfo> m_Players = new List<RoomPlayerInfo>();

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_Players.Count);
            for (int i = 0; i < m_Players.Count; ++i)
            {
                m_Players[i].doEncode(DataOut);
            }
        }

        /// <summary>
        /// Reads the count, clears the list, then decodes that many RoomPlayerInfo entries in
        /// order. A count of zero yields an empty list.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            ushort nPlayersCount = DataIn.GetUShort();
            m_Players.Clear();
            for (int i = 0; i < nPlayersCount; ++i)
            {
                RoomPlayerInfo item = new RoomPlayerInfo();
                item.doDecode(DataIn);
                m_Players.Add(item);
            }
        }
    }

    /// <summary>
    /// 离婚期间送礼：对象和礼物（每种礼物一份，先加入的保留）
    /// </summary>
    public class GameMsg_C2S_DivorceSendGift : GameMsgBase
    {
        public uint m_TargetId = 0;
        public List<PeddleGood> m_Goods = new List<PeddleGood>();

        public GameMsg_C2S_DivorceSendGift() : base(5463)
        {
        }

        /// <summary>
        /// Returns false and leaves the list unchanged for a null good, a good of type 0, or a good
        /// whose m_nType is already present. For example, adding types 3, 3 and 5 keeps the first 3
        /// and the 5, and the second call returns false.
        /// </summary>
        public bool AddGood(PeddleGood aGood)
        {
            if (aGood == null || aGood.m_nType == 0 || m_Goods.Exists(g => g.m_nType == aGood.m_nType))
            {
                return false;
            }
            m_Goods.Add(aGood);
            return true;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_TargetId);
            // The layout is the target id, a ushort count, then each PeddleGood. The list must
            // stay under 65536 goods for the count to match.
            DataOut.PutUShort((ushort)m_Goods.Count);
            for (int i = 0; i < m_Goods.Count; ++i)
            {
                m_Goods[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_TargetId = DataIn.GetUInt();
            // Decoded entries go straight into m_Goods without passing through AddGood. Its type
            // checks therefore apply only when the list is built locally.
            m_Goods.Clear();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                PeddleGood aGood = new PeddleGood();
                aGood.doDecode(DataIn);
                m_Goods.Add(aGood);
            }
            return true;
        }
    }
}
