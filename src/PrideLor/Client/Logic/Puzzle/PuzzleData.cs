using System.Collections.Generic;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Puzzle;

namespace PrideLor.Client.Logic.Puzzle
{
    /// <summary>
    /// The puzzles as the server synced them, each with its pieces ('1' for a filled piece, '0' for one still covered), and the
    /// help shown beside them.
    /// </summary>
    public class PuzzleData
    {
        public static List<PuzzleInfo> m_PuzzleList = new List<PuzzleInfo>();

        public static string m_HelpTitle
        {
            get { return SystemTips.GetTipsContent("Puzzle_HelpTitle"); }
        }

        public static string m_HelpContent
        {
            get { return SystemTips.GetTipsContent("Puzzle_HelpContent"); }
        }

        public static void SerializePuzzleData(GameMsg_S2C_SyncPuzzleData msg)
        {
            m_PuzzleList = msg.m_PuzzleList;
        }

        public static PuzzleInfo GetPuzzleInfoByID(int puzzleId)
        {
            for (int i = 0; i < m_PuzzleList.Count; i++)
            {
                if (m_PuzzleList[i].m_PuzzleID == puzzleId)
                {
                    return m_PuzzleList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A piece filled; the puzzle is complete when the server gives its time.
        /// </summary>
        public static void FillPiece(GameMsg_S2C_FillPuzzleSuc msg)
        {
            PuzzleInfo info = GetPuzzleInfoByID(msg.m_PuzzleID);
            if (info != null)
            {
                if (msg.m_PieceIndex >= 0 && msg.m_PieceIndex < info.m_PieceState.Count)
                {
                    info.m_PieceState[msg.m_PieceIndex] = '1';
                }
                if (msg.m_CompleteTime > 0)
                {
                    info.m_CompleteTime = msg.m_CompleteTime;
                }
            }
        }
    }
}
