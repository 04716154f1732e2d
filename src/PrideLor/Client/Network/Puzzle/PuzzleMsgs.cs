/*
 * Puzzle traffic: the client asks to fill one piece of a puzzle, with a flag for a universal
 * piece, and the server answers with a failure carrying one error byte, a success echoing the
 * puzzle and piece plus a completion time, or a sync of every puzzle's data. Every class writes
 * its fields in doEncode and reads them in doDecode in one fixed order, so a field change must be
 * made in both methods at once. The server-to-client classes also expose a static CreateMsg that
 * returns a blank instance for doDecode to fill; the client request has none.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Puzzle
{
    /// <summary>
    /// 翻开拼图块失败
    /// </summary>
    public class GameMsg_S2C_FillPuzzleFail : GameMsgBase
    {
        /// <summary>
        /// The single error byte is the whole payload. The code gives its values no meaning, and it
        /// stays 0 until doDecode runs.
        /// </summary>
        public byte m_ErrorType = 0;

        public GameMsg_S2C_FillPuzzleFail() : base(6715)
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
            return new GameMsg_S2C_FillPuzzleFail();
        }
    }

    /// <summary>
    /// 翻开拼图块成功：完成时带完成时间
    /// </summary>
    public class GameMsg_S2C_FillPuzzleSuc : GameMsgBase
    {
        public int m_PuzzleID = 0;
        public int m_PieceIndex = 0;
        /// <summary>
        /// Written after the two ints as an unsigned value. Nothing here sets its unit, and a
        /// sender that leaves it alone sends 0.
        /// </summary>
        public uint m_CompleteTime = 0;

        public GameMsg_S2C_FillPuzzleSuc() : base((ushort)CMD.CMD_FILL_PUZZLE_SUC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_PuzzleID);
            DataOut.PutInt(m_PieceIndex);
            DataOut.PutUInt(m_CompleteTime);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PuzzleID = DataIn.GetInt();
            m_PieceIndex = DataIn.GetInt();
            m_CompleteTime = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FillPuzzleSuc();
        }
    }

    /// <summary>
    /// 拼图数据
    /// </summary>
    public class GameMsg_S2C_SyncPuzzleData : GameMsgBase
    {
        public List<PuzzleInfo> m_PuzzleList = new List<PuzzleInfo>();

        public GameMsg_S2C_SyncPuzzleData() : base((ushort)CMD.CMD_GET_PUZZLE_DATA)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The entry count is cast to ushort and written first, so the list must hold at most
            // 65535 entries for the count to agree with the entries that follow.
            DataOut.PutUShort((ushort)m_PuzzleList.Count);
            for (int i = 0; i < m_PuzzleList.Count; ++i)
            {
                m_PuzzleList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nPuzzleListCount = DataIn.GetUShort();
            // Clearing first makes a second decode on the same instance replace the list instead
            // of appending to it. Each PuzzleInfo reads its own fields, so the per-entry layout is
            // defined there, not here.
            m_PuzzleList.Clear();
            for (int i = 0; i < nPuzzleListCount; ++i)
            {
                PuzzleInfo item = new PuzzleInfo();
                item.doDecode(DataIn);
                m_PuzzleList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncPuzzleData();
        }
    }

    /// <summary>
    /// 翻开一块拼图
    /// </summary>
    public class GameMsg_C2S_FillPuzzle : GameMsgBase
    {
        public int m_PuzzleID = 0;
        public int m_PieceIndex = 0;
        public bool m_IsUniversal = false;

        public GameMsg_C2S_FillPuzzle() : base(6713)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_PuzzleID);
            DataOut.PutInt(m_PieceIndex);
            // The bool goes last. doDecode must read int, int, bool in this same order, or every
            // later field is read from the wrong place.
            DataOut.PutBool(m_IsUniversal);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PuzzleID = DataIn.GetInt();
            m_PieceIndex = DataIn.GetInt();
            m_IsUniversal = DataIn.GetBool();
            return true;
        }
    }
}
