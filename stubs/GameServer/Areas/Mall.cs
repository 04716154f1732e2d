// Stand-in for the game server, mall area: the mall's goods (every cloth, badge and expendable of the item table;
// cloths in four durations for gold coins, badges for ever for M-coins, expendables in four bundle sizes for gold
// coins), sent in full after each login as world entry waits for them; buying (the role's balance goes down, the
// goods come into its bag), giving (the goods reach the other role by mail), asking a friend for goods, the wish
// list, renewing a cloth; the help the mall shows (what it sells, in which tiers); and the login answer's
// recommendations ("MallDataMgr": each sex's new items). The currencies spent are the ones a role holds in the world;
// nothing is charged to real money here.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mail;
using PrideLor.Client.Network.Mall;

namespace GameServer.Areas
{
    public sealed class MallArea : IArea
    {
        // The days of a cloth's four tiers (the last for ever) and the bundle sizes of an expendable's.
        static readonly int[] s_TierDays = { 7, 30, 90, -1 };
        static readonly ushort[] s_TierCounts = { 1, 5, 10, 20 };

        // Pay_Type values of the goods.
        const byte PayMB = 1;
        const byte PayGoldCoin = 3;
        const byte PayMBBind = 4;

        Server m_Server;
        readonly SortedDictionary<uint, MallGood> m_Goods = new SortedDictionary<uint, MallGood>();

        public void Register(Server server)
        {
            m_Server = server;
            World world = server.World;
            foreach (CItemInfo info in world.Items.List)
            {
                MallGood good = MakeGood(info);
                if (good != null)
                {
                    m_Goods[info.m_nType] = good;
                }
            }
            server.On<GameMsg_C2S_EnterMall>((session, msg) => session.Send(new GameMsg_S2C_EnterMallRes { m_strMallTipTitle = "The mall", m_strMallTip = HelpText() }));
            server.On<GameMsg_C2S_MALLAction_EnterMall>((session, msg) => { });
            server.On<GameMsg_C2S_MallGoodsInfo>(OnGoodsInfo);
            server.On<GameMsg_C2S_MallSomeGoods>(OnSomeGoods);
            server.On<GameMsg_C2S_MallBuy>(OnBuy);
            server.On<GameMsg_C2S_MallSend>((session, msg) =>
            {
                MallReturnType res = Give(session, msg.nDestRoleID, msg.aGoodMap, msg.strInfo);
                session.Send(new GameMsg_S2C_MallMallSendResult { nResult = (byte)res, strReturn = GiveTip(res) });
            });
            server.On<GameMSG_C2S_MALL_BEASKED_SEND>((session, msg) =>
            {
                MallReturnType res = Give(session, msg.nDestRoleID, msg.aGoodMap, msg.strInfo);
                session.Send(new GameMSG_S2C_MALL_BEASKED_SENDRESULT { nResult = (byte)res, strReturn = GiveTip(res) });
            });
            server.On<GameMsg_C2S_MallAskFor>(OnAskFor);
            server.On<GameMsg_C2S_MallDesire>(OnDesire);
            server.On<GameMsg_C2S_RemoveDesireItem>(OnRemoveDesire);
            server.On<GameMsg_C2S_MallRenewItem>(OnRenew);
            server.RoleEntered += session =>
            {
                GameMsg_S2C_AllMallGoodsInfo all = new GameMsg_S2C_AllMallGoodsInfo();
                all.m_Total = 1;
                all.m_CurrentIndex = 1;
                foreach (MallGood good in m_Goods.Values)
                {
                    all.aGoodMap[good.m_nType] = good;
                }
                session.Send(all);
            };
            server.LoginPackets += (role, packets) => packets["MallDataMgr"] = RoleArea.Packet(DataOut =>
            {
                foreach (Sex_Type sex in new[] { Sex_Type.Male, Sex_Type.Female })
                {
                    List<uint> goods = new List<uint>();
                    foreach (CItemInfo info in world.Items.List)
                    {
                        if (info.m_bIsNew && (info.m_SexNeed == Sex_Type.None || info.m_SexNeed == sex))
                        {
                            goods.Add(info.m_nType);
                        }
                    }
                    DataOut.PutUShort((ushort)(goods.Count > 0 ? 1 : 0));
                    if (goods.Count > 0)
                    {
                        DataOut.PutString("New");
                        DataOut.PutUShort((ushort)goods.Count);
                        foreach (uint nType in goods)
                        {
                            DataOut.PutUInt(nType);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The good of an item on sale, or null for what the mall does not sell (money, experience, pet eggs'
        /// own kinds are sold as expendables).
        /// </summary>
        static MallGood MakeGood(CItemInfo info)
        {
            // A new role's default cloths are its own, not goods.
            if (RoleArea.IsDefaultCloth(info))
            {
                return null;
            }
            MallGood good = new MallGood();
            good.m_nType = info.m_nType;
            good.m_nDiscount = 100;
            good.m_nIsNew = (byte)(info.m_bIsNew ? 1 : 0);
            if (info.IsCloth())
            {
                good.m_nPayType = PayGoldCoin;
                good.m_nPrice = 100;
                good.m_nPrice1 = 300;
                good.m_nPrice2 = 700;
                good.m_nPrice3 = 2000;
            }
            else if (info.IsBadge())
            {
                good.m_nPayType = PayMB;
                good.m_nIsPrecious = 1;
                good.m_nPrice3 = 500;
            }
            else if (info.IsExpandable())
            {
                // A bundle costs the price of one times its size, as the pet mall's window shows it.
                good.m_nPayType = PayGoldCoin;
                good.m_nPrice = 50;
                good.m_nPrice1 = 250;
                good.m_nPrice2 = 500;
                good.m_nPrice3 = 1000;
            }
            else
            {
                return null;
            }
            return good;
        }

        /// <summary>
        /// The mall's help (the window's help panel): what it sells, in which tiers and currencies.
        /// </summary>
        static string HelpText()
        {
            List<string> days = new List<string>();
            foreach (int nDays in s_TierDays)
            {
                days.Add(nDays > 0 ? nDays + " days" : "for ever");
            }
            return "Cloths are sold for " + string.Join(", ", days) + ", for gold coins; expendables in bundles of "
                + string.Join(", ", Array.ConvertAll(s_TierCounts, n => n.ToString())) + ", for gold coins; badges are precious goods, for M-coins. "
                + "Tap a good to try it on; the cart buys its goods at the tiers ticked.";
        }

        static uint TierPrice(MallGood good, byte nTier)
        {
            uint[] prices = { good.m_nPrice, good.m_nPrice1, good.m_nPrice2, good.m_nPrice3 };
            return nTier < prices.Length ? prices[nTier] * good.m_nDiscount / 100 : 0;
        }

        void OnGoodsInfo(Session session, GameMsg_C2S_MallGoodsInfo msg)
        {
            GameMsg_S2C_MallGoodsInfo res = new GameMsg_S2C_MallGoodsInfo();
            res.nGoodType = msg.nGoodType;
            foreach (MallGood good in m_Goods.Values)
            {
                res.aGoodMap[good.m_nType] = good;
            }
            session.Send(res);
        }

        void OnSomeGoods(Session session, GameMsg_C2S_MallSomeGoods msg)
        {
            GameMsg_S2C_MallSomeGoodsResult res = new GameMsg_S2C_MallSomeGoodsResult();
            foreach (uint nType in msg.aListType)
            {
                MallGood good;
                if (m_Goods.TryGetValue(nType, out good))
                {
                    res.aGoodMap[nType] = good;
                }
            }
            session.Send(res);
        }

        /// <summary>
        /// What the lines cost in each pay type, or a mall error (a good not on sale, a tier without a price).
        /// </summary>
        MallReturnType Bill(Role role, System.Collections.IDictionary lines, Dictionary<byte, uint> costs, List<KeyValuePair<CItemInfo, byte>> bought)
        {
            foreach (System.Collections.DictionaryEntry entry in lines)
            {
                PeddleGood line = (PeddleGood)entry.Value;
                MallGood good;
                if (!m_Goods.TryGetValue(line.m_nType, out good))
                {
                    return MallReturnType.MALL_NOTSELL;
                }
                uint nCost = TierPrice(good, line.m_nSelIndex);
                if (nCost == 0)
                {
                    return MallReturnType.MALL_PARAM_ERROR;
                }
                CItemInfo info = m_Server.World.Items.Get(line.m_nType);
                if (role != null && info.m_SexNeed != Sex_Type.None && info.m_SexNeed != role.m_Sex)
                {
                    return MallReturnType.MALL_ITEM_SEXERROR;
                }
                uint nHad;
                costs.TryGetValue(good.m_nPayType, out nHad);
                costs[good.m_nPayType] = nHad + nCost;
                bought.Add(new KeyValuePair<CItemInfo, byte>(info, line.m_nSelIndex));
            }
            return bought.Count > 0 ? MallReturnType.MALL_OK : MallReturnType.MALL_PARAM_ERROR;
        }

        /// <summary>
        /// Takes the bill from the payer's balances (all or nothing) and tells its client the new ones.
        /// </summary>
        static MallReturnType Pay(Session session, Dictionary<byte, uint> costs)
        {
            Role role = session.Role;
            foreach (KeyValuePair<byte, uint> cost in costs)
            {
                uint nHeld = cost.Key == PayGoldCoin ? role.m_nMoney : cost.Key == PayMBBind ? role.m_nPtBind : role.m_nPt;
                if (nHeld < cost.Value)
                {
                    return cost.Key == PayGoldCoin ? MallReturnType.MALL_BILL_MONEY_NOTENOUGH : MallReturnType.MALL_BILL_CASH_NOTENOUGH;
                }
            }
            foreach (KeyValuePair<byte, uint> cost in costs)
            {
                if (cost.Key == PayGoldCoin)
                {
                    role.m_nMoney -= cost.Value;
                    session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
                }
                else if (cost.Key == PayMBBind)
                {
                    role.m_nPtBind -= cost.Value;
                    session.Send(new GameMsg_S2C_RefreshPtBind { nPtBind = role.m_nPtBind });
                }
                else
                {
                    role.m_nPt -= cost.Value;
                    session.Send(new GameMsg_S2C_RefreshPt { nPt = role.m_nPt, m_nMCoinCount = RoleArea.RechargedPt });
                    ActivitiesArea.Spent(session, cost.Value);
                }
            }
            return MallReturnType.MALL_OK;
        }

        /// <summary>
        /// How many and for how long (seconds, -1 for ever) a tier of an item gives.
        /// </summary>
        static void TierAmount(CItemInfo info, byte nTier, out ushort nCount, out int nValid)
        {
            nCount = info.IsExpandable() ? s_TierCounts[nTier] : (ushort)1;
            nValid = info.IsCloth() && s_TierDays[nTier] > 0 ? s_TierDays[nTier] * 86400 : -1;
        }

        static string Tip(MallReturnType res)
        {
            switch (res)
            {
                case MallReturnType.MALL_OK: return "Goods_Pay_OK";
                case MallReturnType.MALL_BILL_CASH_NOTENOUGH: return "Mall_Bill_Cash_Not_Enough";
                default: return "Mall_" + res;
            }
        }

        void OnBuy(Session session, GameMsg_C2S_MallBuy msg)
        {
            Role role = session.Role;
            if (role == null)
            {
                return;
            }
            Dictionary<byte, uint> costs = new Dictionary<byte, uint>();
            List<KeyValuePair<CItemInfo, byte>> bought = new List<KeyValuePair<CItemInfo, byte>>();
            MallReturnType res = Bill(role, msg.aGoodMap, costs, bought);
            if (res == MallReturnType.MALL_OK)
            {
                res = Pay(session, costs);
            }
            if (res == MallReturnType.MALL_OK)
            {
                foreach (KeyValuePair<CItemInfo, byte> line in bought)
                {
                    ushort nCount;
                    int nValid;
                    TierAmount(line.Key, line.Value, out nCount, out nValid);
                    CItemBase item = m_Server.World.GiveItem(role, line.Key.m_nType, nCount, nValid);
                    ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                    ActivitiesArea.Bought(session, line.Key.m_nType, nCount);
                }
            }
            session.Send(new GameMsg_S2C_MallMallBuyResult { nBuyFromType = msg.nBuyFromType, nResult = (byte)res, strReturn = Tip(res) });
        }

        /// <summary>
        /// The giver pays and the goods reach the other role by mail; answers the result and its tip.
        /// </summary>
        static string GiveTip(MallReturnType res)
        {
            return res == MallReturnType.MALL_OK ? "Mall_SendOK" : Tip(res);
        }

        public MallReturnType Give(Session session, uint nDestRoleID, System.Collections.IDictionary lines, string strInfo)
        {
            Role to = m_Server.World.FindRole(nDestRoleID);
            MallReturnType res = MallReturnType.MALL_PARAM_ERROR;
            if (session.Role != null && to != null && to != session.Role)
            {
                Dictionary<byte, uint> costs = new Dictionary<byte, uint>();
                List<KeyValuePair<CItemInfo, byte>> bought = new List<KeyValuePair<CItemInfo, byte>>();
                res = Bill(to, lines, costs, bought);
                if (res == MallReturnType.MALL_OK)
                {
                    res = Pay(session, costs);
                }
                if (res == MallReturnType.MALL_OK)
                {
                    List<MailItem> items = new List<MailItem>();
                    foreach (KeyValuePair<CItemInfo, byte> line in bought)
                    {
                        MailItem item = new MailItem();
                        item.m_nType = line.Key.m_nType;
                        TierAmount(line.Key, line.Value, out item.m_nCount, out item.m_nValiodTime);
                        items.Add(item);
                    }
                    m_Server.Area<MailArea>().Deliver(to, session.Role, "A gift for you", strInfo, 0, items);
                }
            }
            return res;
        }

        void OnAskFor(Session session, GameMsg_C2S_MallAskFor msg)
        {
            Session to = m_Server.SessionOf(msg.nDestRoleID);
            GameMsg_S2C_MallMallAskForResult res = new GameMsg_S2C_MallMallAskForResult();
            if (session.Role == null || to == null || to == session)
            {
                res.nResult = (byte)MallReturnType.MALL_PARAM_ERROR;
                res.strReturn = "Mall_AskForOffline";
                session.Send(res);
                return;
            }
            GameMsg_S2C_MallMallBeAskedFor asked = new GameMsg_S2C_MallMallBeAskedFor();
            asked.strAskForRoleName = session.Role.m_strRoleName;
            asked.nAskForRoleID = session.Role.m_nRoleID;
            asked.strInfo = msg.strInfo;
            foreach (MallGood line in msg.lGoods)
            {
                MallGood good;
                if (m_Goods.TryGetValue(line.m_nType, out good) && !asked.dSelIndices.ContainsKey(line.m_nType))
                {
                    asked.dSelIndices[line.m_nType] = line.m_nIndexInMap;
                    asked.aGoodMap[line.m_nType] = good;
                }
            }
            to.Send(asked);
            res.strReturn = "Mall_AskForOK";
            session.Send(res);
        }

        void OnDesire(Session session, GameMsg_C2S_MallDesire msg)
        {
            Role role = session.Role;
            GameMsg_S2C_MallDesireResult res = new GameMsg_S2C_MallDesireResult();
            SortedDictionary<ushort, CItemBase> wishes = role == null ? null : role.Column(Item_Column.ItemBagColumn_Desire);
            if (wishes == null || !m_Goods.ContainsKey(msg.nTypeID))
            {
                res.nResult = (byte)MallReturnType.MALL_NOTSELL;
            }
            else if (FindWish(wishes, msg.nTypeID) != null)
            {
                res.nResult = (byte)MallReturnType.MALL_ITEM_UNIQUEEXIST;
            }
            else
            {
                CItemBase item = m_Server.World.MakeItem(msg.nTypeID, 1, -1);
                ushort nIndex = 0;
                while (wishes.ContainsKey(nIndex))
                {
                    nIndex++;
                }
                item.m_nColumn = (ushort)Item_Column.ItemBagColumn_Desire;
                item.m_nIndex = nIndex;
                wishes[nIndex] = item;
                ItemsArea.SendSlot(session, Item_Column.ItemBagColumn_Desire, nIndex, item, 0);
            }
            res.strReturn = res.nResult == 0 ? "Mall_DesireOK" : Tip((MallReturnType)res.nResult);
            session.Send(res);
        }

        static CItemBase FindWish(SortedDictionary<ushort, CItemBase> wishes, uint nType)
        {
            foreach (CItemBase item in wishes.Values)
            {
                if (item.m_ItemInfo.m_nType == nType)
                {
                    return item;
                }
            }
            return null;
        }

        void OnRemoveDesire(Session session, GameMsg_C2S_RemoveDesireItem msg)
        {
            SortedDictionary<ushort, CItemBase> wishes = session.Role == null ? null : session.Role.Column(Item_Column.ItemBagColumn_Desire);
            CItemBase item = wishes == null ? null : FindWish(wishes, msg.m_nTypeID);
            if (item == null)
            {
                session.Send(new GameMsg_S2C_RemoveDesireItemFail { m_strEorror = "Mall_NotInDesire" });
                return;
            }
            wishes.Remove(item.m_nIndex);
            ItemsArea.SendSlot(session, Item_Column.ItemBagColumn_Desire, item.m_nIndex, null, msg.m_nTypeID);
        }

        /// <summary>
        /// Renews a timed cloth: its time grows by the tier bought.
        /// </summary>
        void OnRenew(Session session, GameMsg_C2S_MallRenewItem msg)
        {
            Role role = session.Role;
            GameMsg_S2C_MallRenewResult res = new GameMsg_S2C_MallRenewResult();
            CItemBase item = null;
            if (role != null)
            {
                role.Column((Item_Column)msg.nColumn).TryGetValue(msg.nIndex, out item);
            }
            MallReturnType ret = MallReturnType.MALL_PARAM_ERROR;
            if (item != null && item.m_ItemInfo.IsCloth() && item.m_nValidTime >= 0 && msg.aGoodMap.Count == 1 && msg.aGoodMap.ContainsKey(item.m_ItemInfo.m_nType))
            {
                Dictionary<byte, uint> costs = new Dictionary<byte, uint>();
                List<KeyValuePair<CItemInfo, byte>> bought = new List<KeyValuePair<CItemInfo, byte>>();
                ret = Bill(role, msg.aGoodMap, costs, bought);
                if (ret == MallReturnType.MALL_OK)
                {
                    ret = Pay(session, costs);
                }
                if (ret == MallReturnType.MALL_OK)
                {
                    ushort nCount;
                    int nValid;
                    TierAmount(bought[0].Key, bought[0].Value, out nCount, out nValid);
                    item.m_nValidTime = nValid < 0 ? -1 : item.m_nValidTime + nValid;
                    ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                }
            }
            else if (item != null)
            {
                ret = MallReturnType.MALL_ITEM_NOTRENEW;
            }
            res.nResult = (byte)ret;
            res.strReturn = Tip(ret);
            session.Send(res);
        }
    }
}
