// Stand-in for the game server, puzzles: the world's puzzles of nine pieces each, sent to a role coming in with the
// pieces it has filled. A piece is filled for a Wish Star from the bag; the last piece completes the puzzle, and its
// reward (an item and gold) comes to the role.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Puzzle;

namespace GameServer.Areas
{
    public sealed class PuzzleArea : IArea
    {
        const int Pieces = 9;
        const uint PieceItem = 31024;       // Wish Star

        // GameMsg_S2C_FillPuzzleFail codes (tips Puzzle_Error_N).
        const byte ErrNotAllowed = 1;
        const byte ErrCondition = 2;
        const byte ErrNoItem = 3;

        sealed class Puzzle
        {
            public int m_Id;
            public string m_Name;
            public string m_Texture;
            public uint m_RewardItem;
            public int m_Money;
        }

        // What a role has filled: each puzzle's pieces ('1' filled, '0' not: the cover the client shows for '0') and when it was completed.
        sealed class Filled
        {
            public readonly Dictionary<int, char[]> m_Pieces = new Dictionary<int, char[]>();
            public readonly Dictionary<int, uint> m_Completed = new Dictionary<int, uint>();

            public char[] Of(int nPuzzle)
            {
                char[] pieces;
                if (!m_Pieces.TryGetValue(nPuzzle, out pieces))
                {
                    pieces = new string('0', Pieces).ToCharArray();
                    m_Pieces[nPuzzle] = pieces;
                }
                return pieces;
            }
        }

        static readonly Puzzle[] s_Puzzles =
        {
            new Puzzle { m_Id = 1, m_Name = "Stage Lights", m_Texture = "puzzle_1", m_RewardItem = 11401, m_Money = 1000 },
            new Puzzle { m_Id = 2, m_Name = "Summer Beach", m_Texture = "puzzle_2", m_RewardItem = 32002, m_Money = 2000 },
        };

        Server m_Server;

        public void Register(Server server)
        {
            m_Server = server;
            server.RoleEntered += session => session.Send(Sync(session.Role));
            server.On<GameMsg_C2S_FillPuzzle>(OnFill);
        }

        GameMsg_S2C_SyncPuzzleData Sync(Role role)
        {
            Filled filled = role.Get<Filled>();
            GameMsg_S2C_SyncPuzzleData msg = new GameMsg_S2C_SyncPuzzleData();
            foreach (Puzzle puzzle in s_Puzzles)
            {
                PuzzleInfo info = new PuzzleInfo { m_PuzzleID = puzzle.m_Id, m_PuzzleName = puzzle.m_Name, m_TextureName = puzzle.m_Texture, m_Money = puzzle.m_Money };
                info.m_PieceState = new List<char>(filled.Of(puzzle.m_Id));
                filled.m_Completed.TryGetValue(puzzle.m_Id, out info.m_CompleteTime);
                info.m_NormalItem = new RewardItemElem { m_nItemID = PieceItem, m_nCount = 1 };
                info.m_Reward.Add(new RewardItemElem { m_nItemID = puzzle.m_RewardItem, m_nCount = 1, m_nMatune = m_Server.World.Items.Get(puzzle.m_RewardItem).m_nMatune });
                msg.m_PuzzleList.Add(info);
            }
            return msg;
        }

        void OnFill(Session session, GameMsg_C2S_FillPuzzle msg)
        {
            Role role = session.Role;
            Puzzle puzzle = Array.Find(s_Puzzles, p => p.m_Id == msg.m_PuzzleID);
            if (role == null || puzzle == null || msg.m_PieceIndex < 0 || msg.m_PieceIndex >= Pieces || msg.m_IsUniversal)
            {
                // No universal item is set for these puzzles.
                session.Send(new GameMsg_S2C_FillPuzzleFail { m_ErrorType = ErrCondition });
                return;
            }
            Filled filled = role.Get<Filled>();
            char[] pieces = filled.Of(puzzle.m_Id);
            if (pieces[msg.m_PieceIndex] == '1')
            {
                session.Send(new GameMsg_S2C_FillPuzzleFail { m_ErrorType = ErrNotAllowed });
                return;
            }
            CItemBase item = role.FindItem(PieceItem);
            if (item == null)
            {
                session.Send(new GameMsg_S2C_FillPuzzleFail { m_ErrorType = ErrNoItem });
                return;
            }
            ItemsArea.UseUp(session, item);
            pieces[msg.m_PieceIndex] = '1';
            GameMsg_S2C_FillPuzzleSuc res = new GameMsg_S2C_FillPuzzleSuc { m_PuzzleID = puzzle.m_Id, m_PieceIndex = msg.m_PieceIndex };
            if (Array.IndexOf(pieces, '0') < 0)
            {
                res.m_CompleteTime = WorldArea.Seconds(DateTime.UtcNow);
                filled.m_Completed[puzzle.m_Id] = res.m_CompleteTime;
                int nMatune = m_Server.World.Items.Get(puzzle.m_RewardItem).m_nMatune;
                CItemBase reward = m_Server.World.GiveItem(role, puzzle.m_RewardItem, 1, nMatune > 0 ? nMatune : -1);
                ItemsArea.SendSlot(session, (Item_Column)reward.m_nColumn, reward.m_nIndex, reward, 0);
                role.m_nMoney += (uint)puzzle.m_Money;
                session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            }
            session.Send(res);
        }
    }
}
