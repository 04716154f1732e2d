// Stand-in for the game server, special mall: three sales made from the item table, each on sale for a week from
// the server's start. Group buying sells every cloth at half its price to each role once (the buyers are counted);
// limited editions sell each expendable from a small stock, once to each role (for both, what a role lacks in gold
// is paid in bound M-coins, then M-coins, as the screens reckon); the auction offers each badge, where a bid at the
// next price takes the money at once, the role outbid gets its money back and is told, and when the auction ends
// each lot goes into its top bidder's bag.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mall;

namespace GameServer.Areas
{
    public sealed class MallSpecialArea : IArea
    {
        const double SaleSeconds = 7 * 86400;
        const int LimitedStock = 3;
        const uint ClothPrice = 2000;
        const uint ExpendablePrice = 200;
        const uint BadgeStartPrice = 1000;
        const uint BadgeMinRaise = 100;

        // The error types of the answers (tips SpecialMall_*Error_N).
        const byte Ok = 0;
        const byte ErrNotOpen = 1;
        const byte ErrCondition = 2;
        const byte ErrMoney = 3;

        sealed class Sale
        {
            public ushort m_Index;
            public RewardItemElem m_Item;
            public uint m_OrgPrice;
            public uint m_Price;
            public byte m_PayType;
            public int m_Remainder;                     // limited editions: what is left
            public readonly HashSet<uint> m_Buyers = new HashSet<uint>();
            public uint m_MinRaise;                     // auction lots
            public uint m_TopBidder;
        }

        Server m_Server;
        DateTime m_End;
        bool m_AuctionSettled;
        readonly List<Sale> m_GroupBuying = new List<Sale>();
        readonly List<Sale> m_LimitedEdition = new List<Sale>();
        readonly List<Sale> m_Auction = new List<Sale>();

        public void Register(Server server)
        {
            m_Server = server;
            m_End = DateTime.UtcNow.AddSeconds(SaleSeconds);
            foreach (CItemInfo info in server.World.Items.List)
            {
                if (info.IsCloth())
                {
                    Add(m_GroupBuying, info, ClothPrice, ClothPrice / 2, GBPayType.PayType_Glod);
                }
                else if (info.IsExpandable())
                {
                    Add(m_LimitedEdition, info, ExpendablePrice * 2, ExpendablePrice, GBPayType.PayType_Glod).m_Remainder = LimitedStock;
                }
                else if (info.IsBadge())
                {
                    Add(m_Auction, info, BadgeStartPrice, BadgeStartPrice, GBPayType.PayType_Glod).m_MinRaise = BadgeMinRaise;
                }
            }
            server.After(SaleSeconds, SettleAuction);
            server.On<GameMsg_C2S_RequestSpecialMallState>((session, msg) => session.Send(new GameMsg_S2C_RequestSpecialMallStateRes
            {
                m_GroupBuyingState = StateOf(m_GroupBuying), m_GroupBuyingTitle = "Group Buying",
                m_LimitedEditionState = StateOf(m_LimitedEdition), m_LimitedEditionTitle = "Limited Editions",
                m_AuctionState = StateOf(m_Auction), m_AuctionTitle = "Auction",
                m_AuctionRule = "Each bid raises the price by at least the lot's raise; the money is taken at once and given back when another bids higher. The top bid when the auction ends wins the lot."
            }));
            server.On<GameMsg_C2S_RequestGroupBuyingList>(OnGroupBuyingList);
            server.On<GameMsg_C2S_RequestLimitedEditionList>(OnLimitedEditionList);
            server.On<GameMsg_C2S_RequestAuctionList>(OnAuctionList);
            server.On<GameMsg_C2S_RequestGroupBuyingBuyItem>((session, msg) =>
            {
                Sale sale;
                byte res = Buy(session, m_GroupBuying, msg.m_ItemIndex, msg.m_ItemID, out sale);
                session.Send(new GameMsg_S2C_RequestGroupBuyingBuyItemRes { m_ErrorType = res, m_Item = sale != null ? sale.m_Item : new RewardItemElem() });
            });
            server.On<GameMsg_C2S_RequestLimitedEditionBuyItem>((session, msg) =>
            {
                Sale sale;
                byte res = Buy(session, m_LimitedEdition, msg.m_ItemIndex, msg.m_ItemID, out sale);
                session.Send(new GameMsg_S2C_RequestLimitedEditionBuyItemRes { m_ErrorType = res, m_Item = sale != null ? sale.m_Item : new RewardItemElem() });
            });
            server.On<GameMsg_C2S_RequestAuctionBid>(OnBid);
        }

        static Sale Add(List<Sale> sales, CItemInfo info, uint nOrgPrice, uint nPrice, GBPayType pay)
        {
            Sale sale = new Sale();
            sale.m_Index = (ushort)sales.Count;
            sale.m_Item = new RewardItemElem { m_nItemID = info.m_nType, m_nCount = 1, m_nMatune = info.m_nMatune };
            sale.m_OrgPrice = nOrgPrice;
            sale.m_Price = nPrice;
            sale.m_PayType = (byte)pay;
            sales.Add(sale);
            return sale;
        }

        byte StateOf(List<Sale> sales)
        {
            bool bOver = DateTime.UtcNow >= m_End || (sales == m_Auction && m_AuctionSettled);
            return (byte)(bOver ? GroupBuyingState.Completed : GroupBuyingState.OnSale);
        }

        float SecondsLeft
        {
            get { return (float)Math.Max(0, (m_End - DateTime.UtcNow).TotalSeconds); }
        }

        /// <summary>
        /// The page asked for of the sales whose item name holds the keyword (all when not searching); answers the
        /// page given and the count of all matches.
        /// </summary>
        List<Sale> Page(List<Sale> sales, bool bSearch, string strKeyword, ref ushort nPage, ushort nPerPage, out ushort nTotal)
        {
            List<Sale> found = sales.FindAll(sale => !bSearch || (strKeyword.Length > 0 && m_Server.World.Items.Get(sale.m_Item.m_nItemID).m_strName.IndexOf(strKeyword, StringComparison.OrdinalIgnoreCase) >= 0));
            nTotal = (ushort)found.Count;
            int nPer = Math.Max(1, (int)nPerPage);
            int nLast = Math.Max(0, (found.Count - 1) / nPer);
            nPage = (ushort)Math.Min(nPage, nLast);
            return found.GetRange(nPage * nPer, Math.Min(nPer, found.Count - nPage * nPer));
        }

        void OnGroupBuyingList(Session session, GameMsg_C2S_RequestGroupBuyingList msg)
        {
            GameMsg_S2C_RequestGroupBuyingListRes res = new GameMsg_S2C_RequestGroupBuyingListRes { m_GroupBuyingState = StateOf(m_GroupBuying), m_GroupBuyingCD = SecondsLeft, m_IsSearch = msg.m_IsSearch, m_SearchKeyword = msg.m_SearchKeyword, m_CurPage = msg.m_RequestPage };
            foreach (Sale sale in Page(m_GroupBuying, msg.m_IsSearch, msg.m_SearchKeyword, ref res.m_CurPage, msg.m_PerPageCount, out res.m_TotalCount))
            {
                res.m_GroupBuyingList.Add(new GroupBuyingItem { m_Index = sale.m_Index, m_Item = sale.m_Item, m_OrgPrice = sale.m_OrgPrice, m_OrgPayType = sale.m_PayType, m_SalePrice = sale.m_Price, m_SalePayType = sale.m_PayType, m_CustomCount = sale.m_Buyers.Count, m_AlreadyBuy = session.Role != null && sale.m_Buyers.Contains(session.Role.m_nRoleID) });
            }
            session.Send(res);
        }

        void OnLimitedEditionList(Session session, GameMsg_C2S_RequestLimitedEditionList msg)
        {
            GameMsg_S2C_RequestLimitedEditionListRes res = new GameMsg_S2C_RequestLimitedEditionListRes { m_LimitedEditionState = StateOf(m_LimitedEdition), m_LimitedEditionCD = SecondsLeft, m_IsSearch = msg.m_IsSearch, m_SearchKeyword = msg.m_SearchKeyword, m_CurPage = msg.m_RequestPage };
            foreach (Sale sale in Page(m_LimitedEdition, msg.m_IsSearch, msg.m_SearchKeyword, ref res.m_CurPage, msg.m_PerPageCount, out res.m_TotalCount))
            {
                res.m_LimitedEditionList.Add(new LimitedEditionItem { m_Index = sale.m_Index, m_Item = sale.m_Item, m_OrgPrice = sale.m_OrgPrice, m_OrgPayType = sale.m_PayType, m_SalePrice = sale.m_Price, m_SalePayType = sale.m_PayType, m_Remainder = sale.m_Remainder, m_AlreadyBuy = session.Role != null && sale.m_Buyers.Contains(session.Role.m_nRoleID) });
            }
            session.Send(res);
        }

        void OnAuctionList(Session session, GameMsg_C2S_RequestAuctionList msg)
        {
            GameMsg_S2C_RequestAuctionListRes res = new GameMsg_S2C_RequestAuctionListRes { m_AuctionState = StateOf(m_Auction), m_AuctionCD = m_AuctionSettled ? 0 : SecondsLeft, m_IsSearch = msg.m_IsSearch, m_SearchKeyword = msg.m_SearchKeyword, m_CurPage = msg.m_RequestPage };
            foreach (Sale sale in Page(m_Auction, msg.m_IsSearch, msg.m_SearchKeyword, ref res.m_CurPage, msg.m_PerPageCount, out res.m_TotalCount))
            {
                Role top = m_Server.World.FindRole(sale.m_TopBidder);
                res.m_AuctionList.Add(new AuctionItem { m_Index = sale.m_Index, m_Item = sale.m_Item, m_CurPrice = sale.m_Price, m_MinAddPrice = sale.m_MinRaise, m_PayType = sale.m_PayType, m_TopBidderName = top != null ? top.m_strRoleName : string.Empty, m_IsMyBid = top != null && top == session.Role });
            }
            session.Send(res);
        }

        static Sale Find(List<Sale> sales, ushort nIndex, uint nItemID)
        {
            return nIndex < sales.Count && sales[nIndex].m_Item.m_nItemID == nItemID ? sales[nIndex] : null;
        }

        /// <summary>
        /// A role buys one of a sale at its price: once a role, while the stock lasts; the item comes into its bag.
        /// </summary>
        byte Buy(Session session, List<Sale> sales, ushort nIndex, uint nItemID, out Sale sale)
        {
            Role role = session.Role;
            sale = Find(sales, nIndex, nItemID);
            if (role == null || sale == null)
            {
                return ErrCondition;
            }
            if (StateOf(sales) != (byte)GroupBuyingState.OnSale || (sales == m_LimitedEdition && sale.m_Remainder <= 0))
            {
                return ErrNotOpen;
            }
            if (sale.m_Buyers.Contains(role.m_nRoleID))
            {
                return ErrCondition;
            }
            List<byte> payers = new List<byte> { sale.m_PayType };
            if (sale.m_PayType == (byte)GBPayType.PayType_Glod)
            {
                payers.Add((byte)GBPayType.PayType_MB);
            }
            if (sale.m_PayType != (byte)GBPayType.PayType_M)
            {
                payers.Add((byte)GBPayType.PayType_M);
            }
            long nHeld = 0;
            foreach (byte nPay in payers)
            {
                nHeld += Held(role, nPay);
            }
            if (nHeld < sale.m_Price)
            {
                return ErrMoney;
            }
            uint nLeft = sale.m_Price;
            foreach (byte nPay in payers)
            {
                uint nPart = Math.Min(nLeft, Held(role, nPay));
                if (nPart > 0)
                {
                    Credit(role, nPay, -(long)nPart);
                    nLeft -= nPart;
                }
            }
            sale.m_Buyers.Add(role.m_nRoleID);
            if (sales == m_LimitedEdition)
            {
                sale.m_Remainder--;
            }
            Give(role, sale.m_Item);
            return Ok;
        }

        void OnBid(Session session, GameMsg_C2S_RequestAuctionBid msg)
        {
            Role role = session.Role;
            Sale lot = Find(m_Auction, msg.m_ItemIndex, msg.m_ItemID);
            byte res = Ok;
            if (role == null || lot == null || lot.m_TopBidder == role.m_nRoleID || msg.m_BidPrice < lot.m_Price + lot.m_MinRaise)
            {
                res = ErrCondition;
            }
            else if (StateOf(m_Auction) != (byte)GroupBuyingState.OnSale)
            {
                res = ErrNotOpen;
            }
            else if (Held(role, lot.m_PayType) < msg.m_BidPrice)
            {
                res = ErrMoney;
            }
            else
            {
                Role outbid = m_Server.World.FindRole(lot.m_TopBidder);
                if (outbid != null)
                {
                    Credit(outbid, lot.m_PayType, lot.m_Price);
                    Session other = m_Server.SessionOf(outbid.m_nRoleID);
                    if (other != null)
                    {
                        other.Send(new GameMsg_S2C_NoticeAuctionBidSurpassed { m_ItemIndex = lot.m_Index, m_Item = lot.m_Item });
                    }
                }
                Credit(role, lot.m_PayType, -(long)msg.m_BidPrice);
                lot.m_Price = msg.m_BidPrice;
                lot.m_TopBidder = role.m_nRoleID;
            }
            session.Send(new GameMsg_S2C_RequestAuctionBidRes { m_ErrorType = res, m_ItemIndex = msg.m_ItemIndex, m_Item = lot != null ? lot.m_Item : new RewardItemElem() });
        }

        /// <summary>
        /// The auction ends: each lot with a bid goes to its top bidder, who is told.
        /// </summary>
        public void SettleAuction()
        {
            if (m_AuctionSettled)
            {
                return;
            }
            m_AuctionSettled = true;
            foreach (Sale lot in m_Auction)
            {
                Role winner = m_Server.World.FindRole(lot.m_TopBidder);
                if (winner != null)
                {
                    Give(winner, lot.m_Item);
                    Session session = m_Server.SessionOf(winner.m_nRoleID);
                    if (session != null)
                    {
                        session.Send(new GameMsg_S2C_NoticeAuctionBidSuccess { m_Item = lot.m_Item });
                    }
                }
            }
        }

        void Give(Role role, RewardItemElem elem)
        {
            // A sale's item of no set time (0) is kept for ever.
            CItemBase item = m_Server.World.GiveItem(role, elem.m_nItemID, elem.m_nCount, elem.m_nMatune > 0 ? elem.m_nMatune : -1);
            Session session = m_Server.SessionOf(role.m_nRoleID);
            if (item != null && session != null)
            {
                ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
            }
        }

        static uint Held(Role role, byte nPayType)
        {
            switch ((GBPayType)nPayType)
            {
                case GBPayType.PayType_M: return role.m_nPt;
                case GBPayType.PayType_MB: return role.m_nPtBind;
                case GBPayType.PayType_Glod: return role.m_nMoney;
            }
            return 0;
        }

        /// <summary>
        /// Changes a balance of the role by the amount and tells its client, when online, the new one.
        /// </summary>
        void Credit(Role role, byte nPayType, long nAmount)
        {
            Session session = m_Server.SessionOf(role.m_nRoleID);
            switch ((GBPayType)nPayType)
            {
                case GBPayType.PayType_M:
                    role.m_nPt = (uint)(role.m_nPt + nAmount);
                    if (session != null) session.Send(new GameMsg_S2C_RefreshPt { nPt = role.m_nPt, m_nMCoinCount = RoleArea.RechargedPt });
                    break;
                case GBPayType.PayType_MB:
                    role.m_nPtBind = (uint)(role.m_nPtBind + nAmount);
                    if (session != null) session.Send(new GameMsg_S2C_RefreshPtBind { nPtBind = role.m_nPtBind });
                    break;
                case GBPayType.PayType_Glod:
                    role.m_nMoney = (uint)(role.m_nMoney + nAmount);
                    if (session != null) session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
                    break;
            }
        }
    }
}
