// Stand-in for the game server, luck draw area: the draw's pool and rules, written here as only the server holds
// them. A draw costs one Lucky Card (a role has one free draw a day), takes a prize from the pool by its weight and
// a Lucky Coin besides; ten draws at once cost ten cards. The coins trade for the exchange list's prizes. The world
// keeps the latest draws (who drew what) for the record list.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.LuckDraw;

namespace GameServer.Areas
{
    /// <summary>
    /// A role's luck draw: the day it last took its free draw.
    /// </summary>
    public sealed class LuckDrawLog
    {
        public DateTime m_FreeDay;
    }

    public sealed class LuckDrawArea : IArea
    {
        public const uint LuckyCard = 31026;
        public const uint LuckyCoin = 31027;
        const short Version = 1;
        const int Records = 20;

        // DoLuckDrawFail error types (1: no card, the game offers to buy some).
        const byte ErrNoCard = 1;
        const byte ErrCount = 2;

        Server m_Server;
        readonly Random m_Random = new Random();
        readonly List<LuckDrawPrizeBase> m_Pool = new List<LuckDrawPrizeBase>();
        readonly List<int> m_Weights = new List<int>();
        readonly List<LuckExchangeItem> m_Exchanges = new List<LuckExchangeItem>();
        readonly List<LuckDrawRecordInfo> m_Records = new List<LuckDrawRecordInfo>();

        void AddItem(ELuckDrawItemType rarity, int nWeight, uint nItem, ushort nCount, int nValid)
        {
            LuckDrawItemPrize prize = new LuckDrawItemPrize { m_DrawItemType = rarity };
            prize.m_ItemElem = new RewardItemElem { m_nItemID = nItem, m_nCount = nCount, m_nMatune = nValid };
            m_Pool.Add(prize);
            m_Weights.Add(nWeight);
        }

        void AddMoney(ELuckDrawItemType rarity, int nWeight, Money_Type type, uint nAmount)
        {
            m_Pool.Add(new LuckDrawMoneyPrize { m_DrawItemType = rarity, m_nCurrencyType = type, m_nAmount = nAmount });
            m_Weights.Add(nWeight);
        }

        public void Register(Server server)
        {
            m_Server = server;
            // One prize a cell of the window's grid (4 rows of 5, in row order), with its weight.
            AddMoney(ELuckDrawItemType.White, 30, Money_Type.GoldCoin, 100);
            AddItem(ELuckDrawItemType.White, 20, 32001, 1, 0);
            AddMoney(ELuckDrawItemType.White, 20, Money_Type.GoldCoin, 200);
            AddItem(ELuckDrawItemType.Green, 12, FestivalArea.BlessCard, 1, 0);
            AddMoney(ELuckDrawItemType.Green, 10, Money_Type.GoldCoin, 500);
            AddItem(ELuckDrawItemType.Green, 12, ActivitiesArea.WishStar, 1, 0);
            AddMoney(ELuckDrawItemType.Blue, 8, Money_Type.MBbind, 20);
            AddItem(ELuckDrawItemType.Blue, 8, 32001, 3, 0);
            AddItem(ELuckDrawItemType.Purple, 5, 32002, 1, 0);
            AddMoney(ELuckDrawItemType.Blue, 6, Money_Type.GoldCoin, 1000);
            AddMoney(ELuckDrawItemType.White, 30, Money_Type.GoldCoin, 100);
            AddItem(ELuckDrawItemType.Green, 10, FestivalArea.BlessCard, 2, 0);
            AddItem(ELuckDrawItemType.Purple, 4, 32003, 1, 0);
            AddMoney(ELuckDrawItemType.Purple, 4, Money_Type.MBbind, 50);
            AddMoney(ELuckDrawItemType.White, 20, Money_Type.GoldCoin, 200);
            AddItem(ELuckDrawItemType.Orange, 1, 11701, 1, 2592000);
            AddItem(ELuckDrawItemType.Blue, 8, ActivitiesArea.WishStar, 2, 0);
            AddItem(ELuckDrawItemType.Purple, 3, 32002, 2, 0);
            AddItem(ELuckDrawItemType.White, 20, 32001, 1, 0);
            AddItem(ELuckDrawItemType.Orange, 1, 11701, 1, -1);
            m_Exchanges.Add(new LuckExchangeItem { m_LuckExchangeItem = new RewardItemElem { m_nItemID = 32001, m_nCount = 2 }, m_LwCoin = 3 });
            m_Exchanges.Add(new LuckExchangeItem { m_LuckExchangeItem = new RewardItemElem { m_nItemID = 32002, m_nCount = 1 }, m_LwCoin = 10 });
            m_Exchanges.Add(new LuckExchangeItem { m_LuckExchangeItem = new RewardItemElem { m_nItemID = 11701, m_nCount = 1, m_nMatune = -1 }, m_LwCoin = 30 });

            server.On<GameMsg_C2S_SyncLuckDraw>((session, msg) => session.Send(Sync(session.Role)));
            server.On<GameMsg_C2S_SyncLuckExchange>((session, msg) => session.Send(new GameMsg_S2C_SyncLuckExchangeRes { m_ExchangeId = LuckyCoin, m_LuckExchangeList = m_Exchanges }));
            server.On<GameMsg_C2S_DoLuckDraw>(OnDraw);
            server.On<GameMsg_C2S_DoLuckExchange>(OnExchange);
            server.On<GameMsg_C2S_RequestRecordList>((session, msg) =>
            {
                GameMsg_S2C_RequestRecordListRes res = new GameMsg_S2C_RequestRecordListRes();
                res.m_RecordList.AddRange(m_Records);
                session.Send(res);
            });
        }

        static byte FreeChance(Role role)
        {
            return (byte)(role.Get<LuckDrawLog>().m_FreeDay == DateTime.UtcNow.Date ? 0 : 1);
        }

        GameMsg_S2C_SyncLuckDrawRes Sync(Role role)
        {
            GameMsg_S2C_SyncLuckDrawRes res = new GameMsg_S2C_SyncLuckDrawRes();
            res.m_LuckDrawVer = Version;
            res.m_FreeChance = FreeChance(role);
            res.m_CardId = LuckyCard;
            res.m_CardCount = 1;
            res.m_CoinId = LuckyCoin;
            res.m_CoinCount = 1;
            res.m_LuckDrawList = m_Pool;
            // The free draw comes back at midnight.
            res.m_LuckDrawResetTime = (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds;
            res.m_strIntro = "One Lucky Card a draw (the first draw of each day is free); each draw also gives a Lucky Coin for the exchange.";
            return res;
        }

        int DrawIndex()
        {
            int nTotal = 0;
            foreach (int nWeight in m_Weights)
            {
                nTotal += nWeight;
            }
            int nPick = m_Random.Next(nTotal);
            for (int i = 0; i < m_Weights.Count; i++)
            {
                nPick -= m_Weights[i];
                if (nPick < 0)
                {
                    return i;
                }
            }
            return m_Weights.Count - 1;
        }

        void OnDraw(Session session, GameMsg_C2S_DoLuckDraw msg)
        {
            Role role = session.Role;
            if (msg.m_CurVersion != Version)
            {
                // The client's pool is old: it gets the pool of now.
                session.Send(Sync(role));
                return;
            }
            byte nFree = FreeChance(role);
            if (msg.m_LuckCounts != 1 && msg.m_LuckCounts != 10)
            {
                session.Send(new GameMsg_S2C_DoLuckDrawFail { m_FreeChance = nFree, m_ErrorType = ErrCount });
                return;
            }
            bool bFree = msg.m_LuckCounts == 1 && nFree > 0;
            if (!bFree && ActivitiesArea.Held(role, LuckyCard) < msg.m_LuckCounts)
            {
                session.Send(new GameMsg_S2C_DoLuckDrawFail { m_FreeChance = nFree, m_ErrorType = ErrNoCard });
                return;
            }
            if (bFree)
            {
                role.Get<LuckDrawLog>().m_FreeDay = DateTime.UtcNow.Date;
            }
            else
            {
                ActivitiesArea.Take(session, LuckyCard, msg.m_LuckCounts);
            }
            GameMsg_S2C_DoLuckDrawSuc res = new GameMsg_S2C_DoLuckDrawSuc();
            List<RewardItemElem> items = new List<RewardItemElem> { new RewardItemElem { m_nItemID = LuckyCoin, m_nCount = (ushort)msg.m_LuckCounts } };
            int nMoney = 0, nBind = 0;
            for (int i = 0; i < msg.m_LuckCounts; i++)
            {
                int nIndex = DrawIndex();
                LuckDrawPrizeBase prize = m_Pool[nIndex];
                res.m_listRewardItems.Add(new RewardItem { m_RewardIndex = nIndex, m_PrizeBase = prize });
                LuckDrawMoneyPrize money = prize as LuckDrawMoneyPrize;
                if (money == null)
                {
                    items.Add(((LuckDrawItemPrize)prize).m_ItemElem);
                }
                else if (money.m_nCurrencyType == Money_Type.GoldCoin)
                {
                    nMoney += (int)money.m_nAmount;
                }
                else
                {
                    nBind += (int)money.m_nAmount;
                }
                m_Records.Insert(0, new LuckDrawRecordInfo { m_RoleName = role.m_strRoleName, m_nVipLevel = (int)role.m_nVIPLevel, m_PrizeItem = prize });
            }
            if (m_Records.Count > Records)
            {
                m_Records.RemoveRange(Records, m_Records.Count - Records);
            }
            ActivitiesArea.Give(session, items, nMoney, nBind);
            res.m_FreeChance = FreeChance(role);
            session.Send(res);
        }

        // The game shows a refusal's text as it comes.
        void OnExchange(Session session, GameMsg_C2S_DoLuckExchange msg)
        {
            if (msg.m_Index < 0 || msg.m_Index >= m_Exchanges.Count)
            {
                session.Send(new GameMsg_S2C_DoLuckExchangeFail { m_strError = "There is no such exchange." });
                return;
            }
            LuckExchangeItem exchange = m_Exchanges[msg.m_Index];
            if (ActivitiesArea.Held(session.Role, LuckyCoin) < exchange.m_LwCoin)
            {
                session.Send(new GameMsg_S2C_DoLuckExchangeFail { m_strError = "You have too few coins to exchange." });
                return;
            }
            ActivitiesArea.Take(session, LuckyCoin, exchange.m_LwCoin);
            ActivitiesArea.Give(session, new List<RewardItemElem> { exchange.m_LuckExchangeItem }, 0, 0);
            session.Send(new GameMsg_S2C_DoLuckExchangeSuc());
        }
    }
}
