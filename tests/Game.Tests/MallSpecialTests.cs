// The special mall, the rankings, the puzzles and the social requests, driven through the game's own screens and
// logic in the world against the server stand-in; another role is a plain client on the wire.
using System;
using System.Net.Sockets;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.Puzzle;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Puzzle;
using PrideLor.Client.Network.VIP;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class MallSpecialTests
    {
        // The game in the world: as an earlier test left it, else logged in with a role another client made.
        static readonly Lazy<bool> s_InWorld = new Lazy<bool>(() => EnterWorld("Shopper" + Environment.ProcessId));

        static GameServer.Role Me { get { return Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleID); } }

        // The special mall opened from the world, on the page of one of its sales.
        static string OpenSale(string strEntranceClick, string strPage)
        {
            Assert.True(s_InWorld.Value);
            UIMgr.ShowUISync(UIFlag.UI_SpecialMall, UIFlag.UI_World);
            Assert.True(Pump(() => Harness.Run("tree UI_SpecialMall/m_Entrance").Contains("label=\"On sale\"")));
            Harness.Run("send UI_SpecialMall/m_Entrance " + strEntranceClick);
            string tree = null;
            Assert.True(Pump(() => (tree = Harness.Run("tree UI_SpecialMall/" + strPage)).Contains("(Clone)")));
            return tree;
        }

        // Another role bids on a lot; the player outbids it from the auction page (the money goes, the other is
        // repaid and told), and the other way round; when the auction ends the lot comes into the top bidder's bag.
        [Fact]
        public void AnAuctionBidOutbidsTheOtherRoleAndTheTopBidWinsTheLot()
        {
            OpenSale("OnClcikAuction", "m_Auction");
            using (OtherRole rival = new OtherRole("Rival" + Environment.ProcessId))
            {
                uint rivalMoney = rival.Role.m_nMoney;
                rival.Send(new GameMsg_C2S_RequestAuctionBid { m_ItemIndex = 0, m_ItemID = 20001, m_BidPrice = 1100 });
                Assert.True(Pump(() => rival.Role.m_nMoney == rivalMoney - 1100));
                Harness.Run("send UI_SpecialMall/m_Auction OnClickRefreshBtn");
                string lot = "UI_SpecialMall/m_Auction/m_AuctionList/m_AuctionGrid/m_CellPrefab(Clone)/m_SimpleGrid/m_AuctionItemPrefab(Clone)";
                Assert.True(Pump(() => Harness.Run("tree " + lot).Contains("m_TopBidder label=\"" + rival.Role.m_strRoleName + "\"")));
                Assert.Contains("m_BtnWord label=\"Bid 1200\"", Harness.Run("tree " + lot));

                uint money = NewPlayer.MainPlayer.RoleAttr.Money;
                Harness.Run("send " + lot + " OnClickBidBtn");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == money - 1200));
                Assert.Equal(rivalMoney, rival.Role.m_nMoney);
                Assert.True(Pump(() => rival.Got<GameMsg_S2C_NoticeAuctionBidSurpassed>() == 1));
                Assert.True(Pump(() => Harness.Run("tree " + lot).Contains("m_TopBidder label=\"" + NewPlayer.MainPlayer.RoleAttr.RoleName + "\"")));
                Harness.Run("click TipsBoxControl/m_OkButton");

                // The rival bids higher: the player is repaid and finds the notice in its message box.
                string title = SystemTips.GetTipsContent("SpecialMall_AuctionBidTitle");
                int notices = MsgBoxData.GetMsgBoxList().FindAll(i => i.m_strTxt == title).Count;
                rival.Send(new GameMsg_C2S_RequestAuctionBid { m_ItemIndex = 0, m_ItemID = 20001, m_BidPrice = 1300 });
                Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == money && MsgBoxData.GetMsgBoxList().FindAll(i => i.m_strTxt == title).Count == notices + 1));
                Harness.Run("send UI_SpecialMall/m_Auction OnClickRefreshBtn");
                Assert.True(Pump(() => Harness.Run("tree " + lot).Contains("m_BtnWord label=\"Bid 1400\"")));
                Harness.Run("send " + lot + " OnClickBidBtn");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == money - 1400));
                Harness.Run("click TipsBoxControl/m_OkButton");

                Harness.Server.Area<GameServer.Areas.MallSpecialArea>().SettleAuction();
                Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(20001) == 1));
                Assert.Null(rival.Role.FindItem(20001));
            }
            UIMgr.HideUI(UIFlag.UI_SpecialMall);
        }

        // A cloth bought in the group buying from its page comes into the bag for half its price; the buyers count up.
        [Fact]
        public void AGroupBuyingClothIsBoughtIntoTheBag()
        {
            OpenSale("OnClickGroupBuying", "m_GroupBuying");
            string good = "UI_SpecialMall/m_GroupBuying/m_GroupBuyingList/m_GroupBuyingGrid/m_CellPrefab(Clone)/m_SimpleGrid/m_GroupBuyingItemPrefab(Clone)";
            Assert.True(Pump(() => Harness.Run("tree " + good).Contains("m_NameLabel label=\"Spiky Hair\"")));
            uint money = NewPlayer.MainPlayer.RoleAttr.Money;
            uint held = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(10101);
            Harness.Run("send " + good + " OnClickBuyBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(10101) == held + 1));
            Assert.Equal(money - 1000, NewPlayer.MainPlayer.RoleAttr.Money);
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.True(Pump(() => Harness.Run("tree " + good).Contains("m_CustomCount label=\"" + SystemTips.GetTipsContent("SpecialMall_GroupBuyingCustomCount", string.Empty, "1") + "\"")), Harness.Run("tree UI_SpecialMall/m_GroupBuying"));
            UIMgr.HideUI(UIFlag.UI_SpecialMall);
        }

        // A limited edition bought from its page comes into the bag, and one fewer is left.
        [Fact]
        public void ALimitedEditionIsBoughtAndItsStockGoesDown()
        {
            Assert.True(s_InWorld.Value);
            UIMgr.ShowUISync(UIFlag.UI_SpecialMall, UIFlag.UI_World);
            Assert.True(Pump(() => Harness.Run("tree UI_SpecialMall/m_Entrance").Contains("label=\"On sale\"")));
            Harness.Run("send UI_SpecialMall/m_Entrance OnClickLimitedEdition");
            string good = "UI_SpecialMall/m_LimitedEdition/m_Items0";
            Assert.True(Pump(() => Harness.Run("tree " + good).Contains("m_Remainder label=\"3 left\"")));
            Assert.Contains("m_NameLabel label=\"Rename Card\"", Harness.Run("tree " + good));
            uint held = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(31003);
            Harness.Run("send " + good + " OnClickBuyBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(31003) == held + 1));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.True(Pump(() => Harness.Run("tree " + good).Contains("m_Remainder label=\"2 left\"")));
            UIMgr.HideUI(UIFlag.UI_SpecialMall);
        }

        // A limited edition's stock runs out: once the last is sold, the next buyer is refused and pays nothing.
        [Fact]
        public void ASoldOutLimitedEditionIsRefused()
        {
            for (int i = 0; i < 4; i++)
            {
                using (OtherRole buyer = new OtherRole("Collector" + i + "x" + Environment.ProcessId))
                {
                    uint money = buyer.Role.m_nMoney;
                    buyer.Send(new GameMsg_C2S_RequestLimitedEditionBuyItem { m_ItemIndex = 1, m_ItemID = 31012 });
                    Assert.True(Pump(() => buyer.Got<GameMsg_S2C_RequestLimitedEditionBuyItemRes>() == 1));
                    lock (Harness.Server.Lock)
                    {
                        Assert.Equal(i < 3, buyer.Role.FindItem(31012) != null);
                        Assert.Equal(i < 3 ? money - 200 : money, buyer.Role.m_nMoney);
                    }
                }
            }
        }

        // What a buyer lacks in gold is paid in bound M-coins, then M-coins; short of all three, nothing is taken.
        [Fact]
        public void AGroupBuyShortOfGoldIsPaidInBoundCoinsThenCoins()
        {
            using (OtherRole buyer = new OtherRole("Thrifty" + Environment.ProcessId))
            {
                lock (Harness.Server.Lock)
                {
                    buyer.Role.m_nMoney = 100;
                    buyer.Role.m_nPtBind = 500;
                    buyer.Role.m_nPt = 1000;
                }
                buyer.Send(new GameMsg_C2S_RequestGroupBuyingBuyItem { m_ItemIndex = 1, m_ItemID = 10102 });
                Assert.True(Pump(() => { lock (Harness.Server.Lock) return buyer.Role.FindItem(10102) != null; }));
                Assert.Equal(new uint[] { 0, 0, 600 }, new[] { buyer.Role.m_nMoney, buyer.Role.m_nPtBind, buyer.Role.m_nPt });

                buyer.Send(new GameMsg_C2S_RequestGroupBuyingBuyItem { m_ItemIndex = 7, m_ItemID = 11701 });
                Assert.True(Pump(() => buyer.Got<GameMsg_S2C_RequestGroupBuyingBuyItemRes>() == 2));
                Assert.Null(buyer.Role.FindItem(11701));
                Assert.Equal(600u, buyer.Role.m_nPt);
            }
        }

        // The ranking opened from the world lists its kinds with their leaders; a kind opens the world's roles in order.
        [Fact]
        public void TheRankingListsItsKindsAndTheRolesInOrder()
        {
            Assert.True(s_InWorld.Value);
            using (OtherRole rich = new OtherRole("Rich" + Environment.ProcessId))
            {
                lock (Harness.Server.Lock)
                {
                    rich.Role.m_nMoney = 9000000;
                }
                UIMgr.ShowUISync(UIFlag.UI_Ranking, UIFlag.UI_World);
                string kind = "UI_Ranking/m_TypeGrid/m_CellPrefab(Clone)/m_ItemPrefab(Clone)[2]";
                string leader = "m_Data1 label=\"" + rich.Role.m_strRoleName + "\"";
                Assert.True(Pump(() => Harness.Run("tree " + kind).Contains(leader)));
                Harness.Run("send " + kind + " OnClickRankingType");
                string first = "UI_Ranking/m_RankingDetailCtrl/m_DetailGrid/m_DetailCell(Clone)/m_DetailItemPrefab(Clone)";
                Assert.True(Pump(() => Harness.Run("tree " + first).Contains("m_Data0 label=\"" + rich.Role.m_strRoleName + "\"")));
                Assert.Contains("m_Data1 label=\"9000000\"", Harness.Run("tree " + first));
                UIMgr.HideUI(UIFlag.UI_Ranking);
            }
        }

        // Wish Stars come into the player's bag (as the mall would sell them).
        static void GiveWishStars(int count)
        {
            uint held = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(31024);
            lock (Harness.Server.Lock)
            {
                PrideLor.Client.Network.Item.CItemBase item = Harness.Server.World.GiveItem(Me, 31024, (ushort)count, -1);
                GameServer.Areas.ItemsArea.SendSlot(Harness.Server.SessionOf(Me.m_nRoleID), (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
            }
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(31024) == held + count));
        }

        static PuzzleUI_Control OpenPuzzles()
        {
            Assert.True(s_InWorld.Value);
            Assert.NotEmpty(PuzzleData.m_PuzzleList);
            UIMgr.ShowUISync(UIFlag.UI_Puzzle, UIFlag.UI_World);
            Harness.Run("wait 0.3");
            return (PuzzleUI_Control)Array.Find(UnityEngine.Object.FindObjectsOfType(typeof(PuzzleUI_Control)), o => ((PuzzleUI_Control)o).gameObject.activeInHierarchy);
        }

        // The puzzles came with the way in; each piece tapped takes a Wish Star, and the last one completes the
        // puzzle: its reward window shows and the reward comes into the bag.
        [Fact]
        public void FillingEveryPieceOfAPuzzleCompletesItWithItsReward()
        {
            PuzzleUI_Control window = OpenPuzzles();
            PuzzleInfo puzzle = PuzzleData.m_PuzzleList.Find(p => p.m_CompleteTime == 0 && p.m_PieceState.TrueForAll(c => c == '1'));
            GiveWishStars(puzzle.m_PieceState.Count);
            uint money = NewPlayer.MainPlayer.RoleAttr.Money;
            uint reward = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(puzzle.m_Reward[0].m_nItemID);
            for (int i = 0; i < puzzle.m_PieceState.Count; i++)
            {
                window.RequestOpenPiece(puzzle.m_PuzzleID, i);
                int piece = i;
                Assert.True(Pump(() => puzzle.m_PieceState[piece] == '0'));
            }
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Reward)));
            Assert.True(puzzle.m_CompleteTime > 0);
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(puzzle.m_Reward[0].m_nItemID) == reward + 1));
            Assert.Equal(money + (uint)puzzle.m_Money, NewPlayer.MainPlayer.RoleAttr.Money);
            UIMgr.HideUI(UIFlag.UI_Reward);
            UIMgr.HideUI(UIFlag.UI_Puzzle);
        }

        // Without a Wish Star a piece stays closed and the window tells why.
        [Fact]
        public void APieceWithoutItsItemStaysClosed()
        {
            PuzzleUI_Control window = OpenPuzzles();
            PuzzleInfo puzzle = PuzzleData.m_PuzzleList.Find(p => p.m_CompleteTime == 0);
            lock (Harness.Server.Lock)
            {
                PrideLor.Client.Network.Item.CItemBase stars = Me.FindItem(31024);
                if (stars != null)
                {
                    Me.Column((Item_Column)stars.m_nColumn).Remove(stars.m_nIndex);
                    GameServer.Areas.ItemsArea.SendSlot(Harness.Server.SessionOf(Me.m_nRoleID), (Item_Column)stars.m_nColumn, stars.m_nIndex, null, 31024);
                }
            }
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(31024) == 0));
            int piece = puzzle.m_PieceState.IndexOf('1');
            window.RequestOpenPiece(puzzle.m_PuzzleID, piece);
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Puzzle_Error_3"))));
            Assert.Equal('1', puzzle.m_PieceState[piece]);
            Harness.Run("click TipsBoxControl/m_OkButton");
            UIMgr.HideUI(UIFlag.UI_Puzzle);
        }

        // A share made from the open mall (the share kit's callback) earns the first share's and the mall share's
        // bound M-coins, with the reward window; a second share earns nothing more.
        [Fact]
        public void AFirstShareFromTheMallIsRewardedOnce()
        {
            Assert.True(s_InWorld.Value);
            Assert.True(Pump(() => ShareData.GetShareState(ShareUIFlag.None) && ShareData.GetShareState(ShareUIFlag.Mall)));
            UIMgr.ShowUISync(UIFlag.UI_Mall, UIFlag.UI_World);
            Harness.Run("wait 0.3");
            uint bound = NewPlayer.MainPlayer.RoleAttr.PtBind;
            MainLogic.ShareSuc((int)ShareUIFlag.Mall + "&10101");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Reward) && NewPlayer.MainPlayer.RoleAttr.PtBind == bound + 2 * GameServer.Areas.SocialArea.ShareReward));
            Assert.False(ShareData.GetShareState(ShareUIFlag.None));
            Assert.False(ShareData.GetShareState(ShareUIFlag.Mall));
            UIMgr.HideUI(UIFlag.UI_Reward);

            MainLogic.ShareSuc((int)ShareUIFlag.Mall + "&10101");
            Harness.Run("wait 0.5");
            Assert.Equal(bound + 2 * GameServer.Areas.SocialArea.ShareReward, NewPlayer.MainPlayer.RoleAttr.PtBind);
            UIMgr.HideUI(UIFlag.UI_Mall);
        }

        // The message box's news tab asks for the texts of the news listed at login; opened again, it shows them.
        [Fact]
        public void TheNewsTabFetchesTheNewsTexts()
        {
            Assert.True(s_InWorld.Value);
            Assert.True(MsgBoxData.NewsCount > 0);
            UIMgr.ShowUISync(UIFlag.UI_MsgBox, UIFlag.UI_World);
            Harness.Run("send UI_MsgBox OnClickNewsTab");
            Assert.True(Pump(() => MsgBoxData.GetNewsInfo(1) != null), Harness.Run("tree UI_MsgBox"));
            // Once fetched, the tab shows them from what it keeps.
            Harness.Run("send UI_MsgBox OnClickNewsTab");
            Assert.True(Pump(() => Harness.Run("tree UI_MsgBox/m_News").Contains("m_txtTitle label=\"The special mall is open\"")), Harness.Run("tree UI_MsgBox/m_News"));
            UIMgr.HideUI(UIFlag.UI_MsgBox);
        }

        // The platform's VIP rewards are not this world's: asking for a level's rewards tells the role it is no such VIP.
        [Fact]
        public void APlatformVIPRewardIsRefusedToARoleThatIsNoSuchVIP()
        {
            Assert.True(s_InWorld.Value);
            MainLogic.SendMsg(new GameMsg_C2S_GetUCVIPRewardDetail { UCVIPlevel = 1 });
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("UCVIP_NotVIP"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
        }

        // Another role binds the player's invitation code; the player's recruiting window counts it and its first
        // reward is taken (gold comes in), once.
        [Fact]
        public void AnInviterTakesTheRewardForARoleThatBoundItsCode()
        {
            Assert.True(s_InWorld.Value);
            using (OtherRole friend = new OtherRole("Recruit" + Environment.ProcessId))
            {
                friend.Send(new GameMsg_C2S_BindInvitationCode { m_strInvitationCode = "INV" + NewPlayer.MainPlayer.RoleAttr.RoleID });
                Assert.True(Pump(() => friend.Got<GameMsg_S2C_BindInvitationCodeSuc>() == 1));
            }
            MainLogic.SendMsg(new GameMsg_C2S_GetInvitationInviterInfo());
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Recruit)));
            Assert.Equal(1, RecruitData.m_nInvitePeopNum);
            Assert.Equal((byte)RecruitRewardFlag.UnRecivied, RecruitData.m_AcculumateRewardDic[1].m_nReceivedFlag);

            uint money = NewPlayer.MainPlayer.RoleAttr.Money;
            MainLogic.SendMsg(new GameMsg_C2S_GetInvitationInviterReward { m_nType = (byte)RecruitRewardType.Acclumulate, m_nLevel = 1 });
            Assert.True(Pump(() => RecruitData.m_AcculumateRewardDic[1].m_nReceivedFlag == (byte)RecruitRewardFlag.HaveReward));
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == money + (uint)RecruitData.m_AcculumateRewardDic[1].m_nMoney));

            MainLogic.SendMsg(new GameMsg_C2S_GetInvitationInviterReward { m_nType = (byte)RecruitRewardType.Acclumulate, m_nLevel = 1 });
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Recruit_Reward_Taken"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            UIMgr.HideUI(UIFlag.UI_Recruit);
        }

        // The player binds another role's code from the binding page once; a second code is refused.
        [Fact]
        public void AnInvitationCodeIsBoundOnce()
        {
            Assert.True(s_InWorld.Value);
            using (OtherRole first = new OtherRole("Binder" + Environment.ProcessId))
            using (OtherRole second = new OtherRole("Binder2" + Environment.ProcessId))
            {
                MainLogic.SendMsg(new GameMsg_C2S_BindInvitationCode { m_strInvitationCode = "INV" + first.Role.m_nRoleID });
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("BindInvitation_Suc"))));
                Harness.Run("click TipsBoxControl/m_OkButton");
                MainLogic.SendMsg(new GameMsg_C2S_BindInvitationCode { m_strInvitationCode = "INV" + second.Role.m_nRoleID });
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("BindInvitation_AlreadyBound"))));
                Harness.Run("click TipsBoxControl/m_OkButton");
            }
        }
    }
}
