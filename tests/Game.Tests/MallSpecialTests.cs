// The special mall, the rankings, the puzzles and the social requests, driven through the game's own screens and
// logic in the world against the server stand-in; another role is a plain client on the wire.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.Puzzle;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Friend;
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

        // The special mall opened from the world's building, on the page of one of its sales (its entrance's button),
        // once the page shows that text.
        static void OpenSale(string strEntranceBtn, string strPage, string strShown = "(Clone)")
        {
            Assert.True(s_InWorld.Value);
            if (UIMgr.IsUIShowing(UIFlag.UI_SpecialMall))
            {
                LeaveSale();
            }
            Harness.Run("send map_of_World OnSecretshopClick");
            Assert.True(Pump(() => Harness.Run("tree UI_SpecialMall/m_Entrance").Contains("label=\"On sale\"")));
            Harness.Run("click UI_SpecialMall/m_Entrance/" + strEntranceBtn);
            Assert.True(Pump(() => Harness.Run("tree UI_SpecialMall/" + strPage).Contains(strShown)));
        }

        // Back from the page shown to the entrance, and out of the building into the world.
        static void LeaveSale()
        {
            foreach (string page in new[] { "m_GroupBuying", "m_LimitedEdition", "m_Auction" })
            {
                if (Harness.Player.Find("UI_SpecialMall/" + page) != null)
                {
                    Harness.Run("click UI_SpecialMall/" + page + "/m_BtnClose");
                }
            }
            Harness.Run("click UI_SpecialMall/m_Entrance/m_BtnBack");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // Another role bids on a lot; the player outbids it from the auction page (the money goes, the other is
        // repaid and told), and the other way round; when the auction ends the lot comes into the top bidder's bag.
        [Fact]
        public void AnAuctionBidOutbidsTheOtherRoleAndTheTopBidWinsTheLot()
        {
            OpenSale("m_BtnAuction", "m_Auction");
            using (OtherRole rival = new OtherRole("Rival" + Environment.ProcessId))
            {
                uint rivalMoney = rival.Role.m_nMoney;
                rival.Send(new GameMsg_C2S_RequestAuctionBid { m_ItemIndex = 0, m_ItemID = 20001, m_BidPrice = 1100 });
                Assert.True(Pump(() => rival.Role.m_nMoney == rivalMoney - 1100));
                Harness.Run("click UI_SpecialMall/m_Auction/m_BtnRefresh");
                string lot = "UI_SpecialMall/m_Auction/m_AuctionList/m_AuctionGrid/m_CellPrefab(Clone)/m_SimpleGrid/m_AuctionItemPrefab(Clone)";
                Assert.True(Pump(() => Harness.Run("tree " + lot).Contains("m_TopBidder label=\"" + rival.Role.m_strRoleName + "\"")));
                Assert.Contains("m_BtnWord label=\"Bid 1200\"", Harness.Run("tree " + lot));

                uint money = NewPlayer.MainPlayer.RoleAttr.Money;
                Harness.Run("click " + lot + "/m_BtnBid");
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
                Harness.Run("click UI_SpecialMall/m_Auction/m_BtnRefresh");
                Assert.True(Pump(() => Harness.Run("tree " + lot).Contains("m_BtnWord label=\"Bid 1400\"")));
                Harness.Run("click " + lot + "/m_BtnBid");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == money - 1400));
                Harness.Run("click TipsBoxControl/m_OkButton");

                Harness.Server.Area<GameServer.Areas.MallSpecialArea>().SettleAuction();
                Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(20001) == 1));
                Assert.Null(rival.Role.FindItem(20001));
            }
            LeaveSale();
        }

        // A cloth bought in the group buying from its page comes into the bag for half its price; the buyers count up.
        [Fact]
        public void AGroupBuyingClothIsBoughtIntoTheBag()
        {
            OpenSale("m_BtnGroupBuying", "m_GroupBuying");
            string good = "UI_SpecialMall/m_GroupBuying/m_GroupBuyingList/m_GroupBuyingGrid/m_CellPrefab(Clone)/m_SimpleGrid/m_GroupBuyingItemPrefab(Clone)";
            Assert.True(Pump(() => Harness.Run("tree " + good).Contains("m_NameLabel label=\"Spiky Hair\"")));
            uint money = NewPlayer.MainPlayer.RoleAttr.Money;
            uint held = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(10101);
            Harness.Run("click " + good + "/m_BtnBuy");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(10101) == held + 1));
            Assert.Equal(money - 1000, NewPlayer.MainPlayer.RoleAttr.Money);
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.True(Pump(() => Harness.Run("tree " + good).Contains("m_CustomCount label=\"" + SystemTips.GetTipsContent("SpecialMall_GroupBuyingCustomCount", string.Empty, "1") + "\"")));
            LeaveSale();
        }

        const string Limited = "UI_SpecialMall/m_LimitedEdition";

        // A limited edition bought from its page comes into the bag, and one fewer is left.
        [Fact]
        public void ALimitedEditionIsBoughtAndItsStockGoesDown()
        {
            string good = Limited + "/m_Items0";
            OpenSale("m_BtnLimitedEdition", "m_LimitedEdition/m_Items0", "m_Remainder label=\"3 left\"");
            Assert.Contains("m_NameLabel label=\"Rename Card\"", Harness.Run("tree " + good));
            uint held = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(31003);
            Harness.Run("click " + good + "/m_BtnBuy");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(31003) == held + 1));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.True(Pump(() => Harness.Run("tree " + good).Contains("m_Remainder label=\"2 left\"")));
            LeaveSale();
        }

        // The names of the limited editions shown on their page.
        static List<string> LimitedShown()
        {
            List<string> names = new List<string>();
            foreach (MallSpecialUI_LimitedEditionItem item in Harness.Player.Find(Limited).GetComponentsInChildren<MallSpecialUI_LimitedEditionItem>())
            {
                names.Add(item.transform.Find("m_Item/m_NameLabel").GetComponent<UILabel>().text);
            }
            return names;
        }

        // How many pages the section's page label counts ("1/7": 7).
        static int PageCount(string section)
        {
            string page = Harness.Player.Find(section + "/m_Page").GetComponent<UILabel>().text;
            return int.Parse(page.Substring(page.IndexOf('/') + 1));
        }

        // The section's page label comes to show that page of that count.
        static bool ShowsPage(string section, int page, int count)
        {
            return Pump(() => Harness.Run("tree " + section + "/m_Page").Contains("label=\"" + page + "/" + count + "\""));
        }

        // The limited editions' search finds nothing for a word no good's name holds (the page tells so and stays);
        // a word some names hold shows those, over pages of their own, until the search is left.
        [Fact]
        public void ALimitedEditionSearchShowsTheGoodsWhoseNamesHoldTheWord()
        {
            OpenSale("m_BtnLimitedEdition", "m_LimitedEdition/m_Page", "label=\"1/");
            Harness.Run("click " + Limited + "/m_SearchBtn");
            Harness.Run("type UI_SpecialMall/m_Search/m_InputKeywords Zebra");
            Harness.Run("click UI_SpecialMall/m_Search/m_BtnSearch");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("SpecialMall_SearchNull"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.Contains("Rename Card", LimitedShown());

            Harness.Run("type UI_SpecialMall/m_Search/m_InputKeywords Card");
            Harness.Run("click UI_SpecialMall/m_Search/m_BtnSearch");
            Assert.True(ShowsPage(Limited, 1, 2));
            Assert.Null(Harness.Player.Find("UI_SpecialMall/m_Search"));
            Assert.True(LimitedShown().TrueForAll(n => n.Contains("Card")));
            List<string> first = LimitedShown();
            Harness.Run("click " + Limited + "/m_BtnNext");
            Assert.True(ShowsPage(Limited, 2, 2));
            Assert.True(LimitedShown().TrueForAll(n => n.Contains("Card") && !first.Contains(n)));

            Harness.Run("click " + Limited + "/m_CancelSearchBtn");
            Assert.True(Pump(() => LimitedShown().Contains("Group Brick")));
            Assert.NotNull(Harness.Player.Find(Limited + "/m_SearchBtn"));
            LeaveSale();
        }

        // The limited editions' pages: next, previous, the page typed (one past the last goes to the last); the
        // refresh shows what another role bought meanwhile.
        [Fact]
        public void TheLimitedEditionsPagesTurnAndRefreshShowsAnotherRolesPurchase()
        {
            OpenSale("m_BtnLimitedEdition", "m_LimitedEdition/m_Page", "label=\"1/");
            int last = PageCount(Limited);
            Harness.Run("click " + Limited + "/m_BtnNext");
            Assert.True(ShowsPage(Limited, 2, last));
            Harness.Run("type " + Limited + "/m_InputPage " + (last + 1));
            Harness.Run("click " + Limited + "/m_BtnGoTo");
            Assert.True(ShowsPage(Limited, last, last));
            Harness.Run("click " + Limited + "/m_BtnPrev");
            Assert.True(ShowsPage(Limited, last - 1, last));
            Harness.Run("click " + Limited + "/m_BtnPrev");
            Assert.True(ShowsPage(Limited, last - 2, last));
            Harness.Run("type " + Limited + "/m_InputPage 1");
            Harness.Run("click " + Limited + "/m_BtnGoTo");
            Assert.True(ShowsPage(Limited, 1, last));

            // The fourth good's stock, before and after another role buys one.
            string good = Limited + "/m_Items3/m_Remainder";
            string left = Harness.Player.Find(good).GetComponent<UILabel>().text;
            using (OtherRole buyer = new OtherRole("Banner" + Environment.ProcessId))
            {
                buyer.Send(new GameMsg_C2S_RequestLimitedEditionBuyItem { m_ItemIndex = 3, m_ItemID = 31014 });
                Assert.True(Pump(() => buyer.Got<GameMsg_S2C_RequestLimitedEditionBuyItemRes>() == 1));
            }
            Assert.Equal(left, Harness.Player.Find(good).GetComponent<UILabel>().text);
            Harness.Run("click " + Limited + "/m_BtnRefresh");
            Assert.True(Pump(() => Harness.Player.Find(good).GetComponent<UILabel>().text != left));
            LeaveSale();
        }

        const string GroupBuying = "UI_SpecialMall/m_GroupBuying";

        // The group buying goes to the page typed: its page box, tapped, typed into and left, keeps the number within
        // its pages; the auction searches its lots by name and leaves the search.
        [Fact]
        public void TheGroupBuyingGoesToThePageTypedAndTheAuctionSearchesItsLots()
        {
            OpenSale("m_BtnGroupBuying", "m_GroupBuying/m_Page", "label=\"1/");
            int last = PageCount(GroupBuying);
            Harness.Run("click " + GroupBuying + "/m_InputPage");
            Harness.Run("type " + GroupBuying + "/m_InputPage 99");
            // A tap elsewhere ends the input, which keeps the number within the pages.
            Harness.Run("click " + GroupBuying + "/m_Page");
            Assert.True(Pump(() => Harness.Run("tree " + GroupBuying + "/m_InputPage").Contains("input=\"" + last + "\"")));
            Harness.Run("click " + GroupBuying + "/m_BtnGoTo");
            Assert.True(ShowsPage(GroupBuying, last, last));
            Harness.Run("click " + GroupBuying + "/m_BtnClose");

            string auction = "UI_SpecialMall/m_Auction";
            Harness.Run("click UI_SpecialMall/m_Entrance/m_BtnAuction");
            Assert.True(ShowsPage(auction, 1, 2));
            Harness.Run("click " + auction + "/m_SearchBtn");
            Harness.Run("type UI_SpecialMall/m_Search/m_InputKeywords Badge");
            Harness.Run("click UI_SpecialMall/m_Search/m_BtnSearch");
            Assert.True(ShowsPage(auction, 1, 1));
            string lots = Harness.Run("tree " + auction + "/m_AuctionList");
            Assert.Contains("m_NameLabel label=\"VIP Badge\"", lots);
            Assert.DoesNotContain("Ring\"", lots);
            Harness.Run("click " + auction + "/m_CancelSearchBtn");
            Assert.True(Pump(() => Harness.Run("tree " + auction + "/m_AuctionList").Contains("m_NameLabel label=\"Silver Ring\"")));
            LeaveSale();
        }

        // The special mall's recharge button, for a role that never recharged, opens the first recharge's window.
        [Fact]
        public void TheSpecialMallsRechargeButtonOpensTheFirstRecharge()
        {
            OpenSale("m_BtnLimitedEdition", "m_LimitedEdition/m_Page", "label=\"1/");
            Assert.False(NewPlayer.MainPlayer.RoleAttr.HasFirstReCharge);
            Harness.Run("click " + Limited + "/m_BtnCharge");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_FirstRecharge)));
            Harness.Run("click UI_FirstRecharge/m_BtnClose");
            Assert.True(Pump(() => !UIMgr.IsUIShowing(UIFlag.UI_FirstRecharge)));
            LeaveSale();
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
                Harness.Run("send map_of_World OnRankingClick");
                string kind = "UI_Ranking/m_TypeGrid/m_CellPrefab(Clone)/m_ItemPrefab(Clone)[2]";
                string leader = "m_Data1 label=\"" + rich.Role.m_strRoleName + "\"";
                Assert.True(Pump(() => Harness.Run("tree " + kind).Contains(leader)));
                Harness.Run("click " + kind);
                string first = "UI_Ranking/m_RankingDetailCtrl/m_DetailGrid/m_DetailCell(Clone)/m_DetailItemPrefab(Clone)";
                Assert.True(Pump(() => Harness.Run("tree " + first).Contains("m_Data0 label=\"" + rich.Role.m_strRoleName + "\"")));
                Assert.Contains("m_Data1 label=\"9000000\"", Harness.Run("tree " + first));
                Harness.Run("click UI_Ranking/m_BtnClose");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            }
        }

        const string Tile = "UI_Mall/m_MallGoodsGrid/m_CellPrefab(Clone)/m_GoodsItemPrefab(Clone)";

        // The mall from the world's shop, its first page of goods drawn.
        static void OpenMall()
        {
            Assert.True(s_InWorld.Value);
            Harness.Run("send map_of_World OnShopClick");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Mall) && Harness.Run("tree " + Tile + "[1]").Contains("m_labelTitle label=")));
        }

        // Out of the mall into the world, leaving what is tried on (the mall asks first).
        static void CloseMall()
        {
            Harness.Run("click UI_Mall/m_BtnClose");
            if (Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Goods_ExitMall_RemindFitting")))
            {
                Harness.Run("click TipsBoxControl/m_YesButton");
            }
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        static uint GoodOf(string tile)
        {
            return Harness.Player.Find(tile).GetComponent<MallGoodsItem>().ItemInfo.m_nType;
        }

        static UIMallControl Mall
        {
            get { return Harness.Player.Find("UI_Mall").GetComponent<UIMallControl>(); }
        }

        // The tiles of the page shown.
        static List<string> Tiles()
        {
            List<string> tiles = new List<string>();
            for (int i = 0; Harness.Player.Find(Tile + (i > 0 ? "[" + i + "]" : "")) != null; i++)
            {
                tiles.Add(Tile + (i > 0 ? "[" + i + "]" : ""));
            }
            return tiles;
        }

        // The tiles of the page's cloths that the model does not wear, one a body part (a suit left out: it takes the
        // top's and the trousers' places); those the player holds left out too when asked.
        static Sex_Type OwnSex
        {
            get { return NewPlayer.MainPlayer.RoleAttr.IsBoy ? Sex_Type.Male : Sex_Type.Female; }
        }

        static List<string> ClothTiles(bool bNotHeld)
        {
            List<string> found = new List<string>();
            List<ItemCloth_Type> parts = new List<ItemCloth_Type>();
            foreach (string tile in Tiles())
            {
                PrideLor.Client.Data.Item.CItemInfo info = Harness.Player.Find(tile).GetComponent<MallGoodsItem>().ItemInfo;
                ItemCloth_Type part = (ItemCloth_Type)info.GetClothPos();
                PrideLor.Client.Network.Item.CEquipItem worn = NewPlayer.MainPlayer.RoleItem.GetCurrentEquip(part);
                if (!info.IsCloth() || part == ItemCloth_Type.ItemCloth_Type_Suit || parts.Contains(part)
                    || (bNotHeld && NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(info.m_nType) > 0)
                    || (MallGenderFilter.GenderFilter == OwnSex && worn != null && worn.ItemInfo.m_nType == info.m_nType))
                {
                    continue;
                }
                parts.Add(part);
                found.Add(tile);
            }
            return found;
        }

        // The good of the tile tapped is tried on (one at a time: a tap while one goes on is let go).
        static void TryOn(string tile)
        {
            uint good = GoodOf(tile);
            Harness.Run("click " + tile);
            Assert.True(Pump(() => Mall.Fitting.GetCurFittingList().Contains(good) && Harness.Player.Find(tile + "/m_btnUndress") != null));
        }

        // A cloth tried on from its tile shows its undress button, which takes it off again; the revert button takes
        // off all that is tried on.
        [Fact]
        public void AGoodTriedOnIsTakenOffByItsUndressButtonAndAllByTheRevert()
        {
            OpenMall();
            List<string> tiles = ClothTiles(false);
            Assert.True(tiles.Count >= 2, "fewer than two cloths to try on");
            TryOn(tiles[0]);
            Assert.NotNull(Harness.Player.Find(tiles[0] + "/m_btnUndress"));
            Harness.Run("click " + tiles[0] + "/m_btnUndress");
            Assert.True(Pump(() => !Mall.Fitting.GetCurFittingList().Contains(GoodOf(tiles[0]))));
            Assert.Null(Harness.Player.Find(tiles[0] + "/m_btnUndress"));

            TryOn(tiles[0]);
            TryOn(tiles[1]);
            Assert.Equal(2, Mall.Fitting.GetCurFittingList().Count);
            Harness.Run("click UI_Mall/m_BtnRevertImage");
            Assert.True(Pump(() => Mall.Fitting.GetCurFittingList().Count == 0));
            CloseMall();
        }

        // Switched to the other sex's model, the mall shows that sex's goods; two of them tried on and saved go into a
        // cart of the goods not held, where a row's delete takes one out.
        [Fact]
        public void TheOtherSexsOutfitIsSavedIntoACartWhereARowIsDeleted()
        {
            OpenMall();
            Sex_Type own = OwnSex;
            // The model's sex shows as the icon of the sex the button switches to.
            Harness.Run("click UI_Mall/m_BtnChangeRoles");
            Assert.True(Pump(() => Harness.Run("tree UI_Mall/m_iconGender").Contains(own == Sex_Type.Male ? "sprite=nan_2" : "sprite=nv_2")));
            Assert.True(Pump(() => Tiles().Count > 0 && Tiles().TrueForAll(t => Harness.Player.Find(t).GetComponent<MallGoodsItem>().ItemInfo.m_SexNeed != own)));
            List<string> tiles = ClothTiles(true);
            Assert.True(tiles.Count >= 2, "fewer than two cloths not held to try on");
            uint[] goods = { GoodOf(tiles[0]), GoodOf(tiles[1]) };
            TryOn(tiles[0]);
            TryOn(tiles[1]);
            Assert.Equal(2, Mall.Fitting.GetNeedBuyList().Count);
            Harness.Run("click UI_Mall/m_BtnSaveImage");
            string row = "UI_MallCart/cartGrid/prefabCartGoods(Clone)";
            Assert.True(Pump(() => Harness.Run("tree " + row + "[1]").Contains("goodsName label=")));
            Harness.Run("click " + row + "/m_BtnDelete");
            Assert.True(Pump(() => Harness.Player.Find(row + "[1]") == null));
            uint left = Harness.Player.Find(row).GetComponent<CartUnit>().GoodsId;
            Assert.Contains(left, goods);
            Assert.Contains("totalActPrice label=\"" + Harness.Player.Find(row + "/actualPrice").GetComponent<UILabel>().text + "\"", Harness.Run("tree UI_MallCart"));
            Harness.Run("click UI_MallCart/m_BtnClose");
            Harness.Run("click UI_Mall/m_BtnChangeRoles");
            Assert.True(Pump(() => Harness.Run("tree UI_Mall/m_iconGender").Contains(own == Sex_Type.Male ? "sprite=nv_2" : "sprite=nan_2")));
            CloseMall();
        }

        // The hot commend tries on the outfit the server recommends for the model's sex.
        [Fact]
        public void TheHotCommendTriesOnTheRecommendedOutfit()
        {
            OpenMall();
            uint nIndex = 0;
            CHotCommend hot = CMallCommendData.GetNextHotCommend(OwnSex, ref nIndex);
            Assert.NotNull(hot);
            List<uint> cloths = hot.ListGoods.FindAll(g => MallGoodsData.GetMallGoods(g) != null && MallGoodsData.GetMallGoods(g).m_ItemInfo.IsCloth());
            Assert.NotEmpty(cloths);
            Harness.Run("click UI_Mall/m_BtnHotCommend");
            Assert.True(Pump(() => cloths.TrueForAll(g => Mall.Fitting.GetCurFittingList().Contains(g))));
            CloseMall();
        }

        // The price sort shows the cheapest goods first, then the dearest, then the mall's own order again.
        [Fact]
        public void ThePriceSortShowsTheCheapestThenTheDearestThenTheMallsOrder()
        {
            OpenMall();
            uint first = GoodOf(Tile);
            List<uint> prices = Harness.Player.Find("UI_Mall/m_MallGoodsGrid").GetComponent<MallGoodsGrid>().GoodsList.ConvertAll(g => g.ShowPrice);
            prices.Sort();
            uint cheapest = prices[0], dearest = prices[prices.Count - 1];
            Harness.Run("click UI_Mall/m_BtnSortPrice");
            Assert.True(Pump(() => Harness.Player.Find(Tile).GetComponent<MallGoodsItem>().GoodsData.ShowPrice == cheapest));
            Assert.Contains("sprite=paixu_up", Harness.Run("tree UI_Mall/m_arrowSortPrice"));
            Harness.Run("click UI_Mall/m_BtnSortPrice");
            Assert.True(Pump(() => Harness.Player.Find(Tile).GetComponent<MallGoodsItem>().GoodsData.ShowPrice == dearest));
            Assert.Contains("sprite=paixu_down", Harness.Run("tree UI_Mall/m_arrowSortPrice"));
            Harness.Run("click UI_Mall/m_BtnSortPrice");
            Assert.True(Pump(() => GoodOf(Tile) == first));
            Assert.Null(Harness.Player.Find("UI_Mall/m_arrowSortPrice"));
            CloseMall();
        }

        // The help button shows the mall's help the server gave and its close hides it; the search box closes without
        // searching; a precious good's info button tells what the good is.
        [Fact]
        public void TheMallsHelpAndSearchBoxCloseAndAPreciousGoodsInfoTellsWhatItIs()
        {
            OpenMall();
            Harness.Run("click UI_Mall/m_BtnHelp");
            Assert.Contains("m_Content label=\"" + MallGoodsData.m_strMallHelpContent + "\"", Harness.Run("tree UI_Mall/m_HelpUI"));
            Assert.NotEmpty(MallGoodsData.m_strMallHelpContent);
            Harness.Run("click UI_Mall/m_HelpUI/m_BtnClose");
            Assert.Null(Harness.Player.Find("UI_Mall/m_HelpUI"));

            Harness.Run("click UI_Mall/m_BtnSearch");
            Assert.NotNull(Harness.Player.Find("UI_Mall/m_UISearchGoods"));
            Harness.Run("click UI_Mall/m_UISearchGoods/m_BtnClose");
            Assert.Null(Harness.Player.Find("UI_Mall/m_UISearchGoods"));

            string precious = Tiles().Find(t => Harness.Player.Find(t).GetComponent<MallGoodsItem>().GoodsData.IsPrecious);
            Assert.NotNull(precious);
            Assert.Null(Harness.Player.Find(precious + "/m_btnBuy"));
            Harness.Run("click " + precious + "/m_btnPreciousInfo");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(Harness.Player.Find(precious).GetComponent<MallGoodsItem>().ItemInfo.m_strIntro)));
            Harness.Run("click TipsBoxControl/m_OkButton");
            CloseMall();
        }

        // Two goods wished for from their tiles come into the wish list; one wished for again is refused.
        [Fact]
        public void TwoGoodsWishedForFromTheirTilesComeIntoTheWishList()
        {
            OpenMall();
            uint[] goods = { GoodOf(Tile), GoodOf(Tile + "[1]") };
            foreach (string tile in new[] { Tile, Tile + "[1]" })
            {
                Harness.Run("click " + tile + "/m_btnDesire");
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Mall_DesireOK"))));
                Harness.Run("click TipsBoxControl/m_OkButton");
            }
            lock (Harness.Server.Lock)
            {
                System.Collections.Generic.List<uint> wishes = new System.Collections.Generic.List<uint>();
                foreach (PrideLor.Client.Network.Item.CItemBase item in Me.Column(Item_Column.ItemBagColumn_Desire).Values) wishes.Add(item.m_ItemInfo.m_nType);
                Assert.Contains(goods[0], wishes);
                Assert.Contains(goods[1], wishes);
            }
            Harness.Run("click " + Tile + "/m_btnDesire");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Mall_MALL_ITEM_UNIQUEEXIST"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            CloseMall();
        }

        // Two goods put into the cart from their tiles are bought at the tiers tapped in the cart, for the total it
        // shows.
        [Fact]
        public void TwoGoodsInTheCartAreBoughtAtTheTiersChosen()
        {
            OpenMall();
            uint[] goods = { GoodOf(Tile), GoodOf(Tile + "[1]") };
            uint[] held = { NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(goods[0]), NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(goods[1]) };
            Harness.Run("click " + Tile + "/m_btnBuy");
            Harness.Run("click " + Tile + "[1]/m_btnBuy");
            Harness.Run("click UI_Mall/m_BtnCart");
            string row = "UI_MallCart/cartGrid/prefabCartGoods(Clone)";
            Assert.True(Pump(() => Harness.Run("tree " + row + "[1]").Contains("goodsName label=")));
            string before = Harness.Run("tree UI_MallCart/totalActPrice");
            Assert.DoesNotContain("askForCtl", Harness.Run("tree UI_MallCart"));
            Harness.Run("click " + row + "/m_TierBoxes3");
            Harness.Run("click " + row + "[1]/m_TierBoxes1");
            Assert.Contains("m_TierBoxes3 checkbox=on", Harness.Run("tree " + row));
            Assert.Contains("m_TierBoxes0 checkbox=off", Harness.Run("tree " + row));
            string total = Harness.Player.Find("UI_MallCart/totalActPrice").GetComponent<UILabel>().text;
            Assert.NotEqual(before, Harness.Run("tree UI_MallCart/totalActPrice"));

            uint money = NewPlayer.MainPlayer.RoleAttr.Money;
            Harness.Run("click UI_MallCart/m_BtnPay");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(goods[0]) == held[0] + 1 && NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(goods[1]) == held[1] + 1));
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == money - uint.Parse(total)));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_MallCart));
            CloseMall();
        }

        // The seven-colour wardrobe's library lists its suits; a suit's detail previews a colour of its rainbow.
        [Fact]
        public void TheWardrobeLibraryListsItsSuitsAndPreviewsAColour()
        {
            Assert.True(s_InWorld.Value);
            Harness.Run("send map_of_World OnClothEffectClick");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_ClothEffect)));
            Harness.Run("click UI_ClothEffect/m_MainUI/m_BtnLibrary");
            string suit = "UI_ClothEffect/m_LibraryCtrl/m_LibraryGrid/m_CellPrefab(Clone)/m_ItemPrefab(Clone)";
            Assert.True(Pump(() => Harness.Run("tree " + suit + "[1]").Contains("m_LabelSuitName label=")));
            string name = Harness.Player.Find(suit + "[1]/m_LabelSuitName").GetComponent<UILabel>().text;
            Assert.NotEqual(name, Harness.Player.Find(suit + "/m_LabelSuitName").GetComponent<UILabel>().text);
            Harness.Run("click " + suit + "[1]");
            Assert.True(Pump(() => Harness.Run("tree UI_ClothEffect/m_DetailCtrl/m_DetailItem").Contains("label=\"" + name + "\"")));
            Harness.Run("click UI_ClothEffect/m_DetailCtrl/m_Rainbow/m_ArrayRainBowItem2");
            Assert.True(Pump(() => Harness.Player.Find("UI_ClothEffect/m_DetailPreview/m_ColorSprite") != null));
            Assert.Equal(PrideLor.Client.Logic.ClothEffect.ClothEffectData.GetClothColorSpriteName(ClothEffectSevenColorType.Yellow), Harness.Player.Find("UI_ClothEffect/m_DetailPreview/m_ColorSprite").GetComponent<UISprite>().spriteName);
            Harness.Run("click UI_ClothEffect/m_MainUI/m_BtnClose");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // A role found by name in the friend window's search shows in the result row and is applied to from there
        // (no one is found for a name nobody has), as teacher and pupil chosen from the relation list (its block
        // closes it through its machine) and swapped; the result closes. Once it accepts, it is the player's friend,
        // listed by name and online at once, and a note is written for it from its row.
        [Fact]
        public void ARoleFoundByNameIsAppliedToFromTheSearchAndBecomesAFriend()
        {
            Assert.True(s_InWorld.Value);
            string name = "Pal" + Environment.ProcessId;
            using (OtherRole pal = new OtherRole(name))
            using (OtherRole pal2 = new OtherRole(name + "b"))
            {
                OpenFriends();
                Harness.Run("click UI_Friend/m_FindPlayerTab");
                Harness.Run("send UI_Friend SetSearchType Name");
                Harness.Run("type UI_Friend/m_FindPlayerText Nobody" + Environment.ProcessId);
                Harness.Run("click UI_Friend/m_BtnFindPlayer");
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Fri_FindNoPlayer"))));
                Harness.Run("click TipsBoxControl/m_OkButton");

                Harness.Run("type UI_Friend/m_FindPlayerText " + name);
                Harness.Run("click UI_Friend/m_BtnFindPlayer");
                string found = "UI_Friend/resultUI_Ctrl/m_ItemList/m_DragPanel/m_FriendItemGrid/m_ItemPreb(Clone)";
                Assert.True(Pump(() => Harness.Run("tree " + found).Contains("nameUILabel label=\"" + name + "\"")));
                Assert.Contains("nameUILabel label=\"" + name + "b\"", Harness.Run("tree " + found + "[1]"));
                Harness.Run("click " + found);
                Harness.Run("click UI_Friend/friendUI_OptionList/OptionAdd");
                Assert.True(Pump(() => Harness.Run("tree UI_Friend_Apply").Contains("targetName label=\"" + name + "\"")));
                Harness.Run("click UI_Friend_Apply/friendApplyRelList/playMakerFSM");
                Harness.Run("click UI_Friend_Apply/friendApplyRelList/m_Blocking");
                Assert.Contains("playMakerFSM fsm=OnClick", Harness.Run("tree UI_Friend_Apply/friendApplyRelList"));
                Harness.Run("click UI_Friend_Apply/friendApplyRelList/playMakerFSM");
                // The role, a girl, is offered the relations of a girl and a boy.
                Assert.Contains("modeLabel label=\"" + SystemTips.GetTipsContent("FriRelation_BrotherAndSister") + "\"", Harness.Run("tree UI_Friend_Apply/friendApplyRelList"));
                Harness.Run("click " + Harness.RowWith("UI_Friend_Apply/friendApplyRelList", SystemTips.GetTipsContent("FriRelation_Teacher")));
                Harness.Run("click UI_Friend_Apply/m_BtnChangeRel");
                Assert.Contains("targetRel label=\"" + SystemTips.GetTipsContent("Fri_Teacher2") + "\"", Harness.Run("tree UI_Friend_Apply"));
                Harness.Run("click UI_Friend_Apply/m_BtnSubmit");
                Assert.True(Pump(() => pal.Got<GameMsg_S2C_FriendApplication>() == 1));
                lock (Harness.Server.Lock) Assert.Equal((byte)9, pal.Role.Get<GameServer.Areas.FriendBook>().m_Applications[Me.m_nRoleID].m_nCallBy);
                Harness.Run("click UI_Friend/resultUI_Ctrl/m_BtnClose");
                Assert.Null(Harness.Player.Find("UI_Friend/resultUI_Ctrl"));

                pal.Send(new GameMsg_C2S_AcceptApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_nCallBy = 1, m_nCallTo = 1 });
                Assert.True(Pump(() => FriendData.IsInFriendList(pal.Role.m_nRoleID)));
                Harness.Run("click UI_Friend/myFriendCheckBox");
                string friend = null;
                Assert.True(Pump(() => (friend = ScrolledRow(FriendGrid, "nameUILabel label=\"" + name + "\"")) != null));
                // Shown online at once, on its line.
                Assert.Contains("locationLabel label=\"Line 1\"", Harness.Run("tree " + friend));
                Harness.Run("click " + friend);
                Harness.Run("click UI_Friend/friendUI_OptionList/OptionReworkNotes");
                Harness.Run("type UI_Friend/ReworkNotes/FriendNotes Dance buddy");
                Harness.Run("click UI_Friend/ReworkNotes/m_BtnOK");
                Assert.True(Pump(() => { lock (Harness.Server.Lock) return Me.Get<GameServer.Areas.FriendBook>().m_Friends[pal.Role.m_nRoleID].m_strNotes == "Dance buddy"; }));
                UIMgr.HideUI(UIFlag.UI_Friend);
                // The pal is no friend any more.
                Unfriend(pal);
            }
        }

        // A friend whose link closes is shown offline in the friend list: the server tells its friends it left.
        [Fact]
        public void AFriendWhoseLinkClosesIsShownOffline()
        {
            Assert.True(s_InWorld.Value);
            string name = "Gone" + Environment.ProcessId;
            OtherRole pal = new OtherRole(name);
            MainLogic.SendMsg(new GameMsg_C2S_FriendApplication { m_nRoleID = pal.RoleID, m_callTo = 1, m_callBy = 1 });
            Assert.True(Pump(() => pal.Got<GameMsg_S2C_FriendApplication>() == 1));
            pal.Send(new GameMsg_C2S_AcceptApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_nCallBy = 1, m_nCallTo = 1 });
            Assert.True(Pump(() => FriendData.IsInFriendList(pal.RoleID)));
            OpenFriends();
            string row = null;
            Assert.True(Pump(() => (row = ScrolledRow(FriendGrid, "nameUILabel label=\"" + name + "\"")) != null));
            Assert.Contains("levelLabel label=\"Lv", Harness.Run("tree " + row));

            pal.Dispose();
            Assert.True(Pump(() => !FriendData.m_FriendList.Find(f => f.m_nRoleID == pal.RoleID).IsOnLine));
            // The list shown again (its tab, already lit, is lit again from another).
            Harness.Run("click UI_Friend/blackFriendCheckBox");
            Harness.Run("click UI_Friend/myFriendCheckBox");
            Assert.True(Pump(() => (row = ScrolledRow(FriendGrid, "nameUILabel label=\"" + name + "\"")) != null));
            Assert.Contains("levelLabel label=\"**\"", Harness.Run("tree " + row));
            Assert.Contains("stateLabel label=\"**\"", Harness.Run("tree " + row));
            UIMgr.HideUI(UIFlag.UI_Friend);
            Unfriend(pal);
        }

        // The nearby page lists the roles in the world, a friend and a stranger; its filters hide friends or men (the
        // strangers' filter stays on while the friends' is off); a row tapped offers its options, a tap outside closes them.
        [Fact]
        public void TheNearbyPageListsTheRolesAroundByItsFilters()
        {
            Assert.True(s_InWorld.Value);
            string name = "Near" + Environment.ProcessId;
            using (OtherRole pal = new OtherRole(name, Sex_Type.Female))
            using (OtherRole man = new OtherRole(name + "m"))
            {
                MainLogic.SendMsg(new GameMsg_C2S_FriendApplication { m_nRoleID = pal.RoleID, m_callTo = 1, m_callBy = 1 });
                Assert.True(Pump(() => pal.Got<GameMsg_S2C_FriendApplication>() == 1));
                pal.Send(new GameMsg_C2S_AcceptApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_nCallBy = 1, m_nCallTo = 1 });
                Assert.True(Pump(() => FriendData.IsInFriendList(pal.RoleID)));
                OpenFriends();
                Harness.Run("click UI_Friend/nearbyPlayerCheckBox");
                const string page = "UI_Friend/m_NearbyPlayers", grid = page + "/m_NearPlayerListDragPanel/recordNearPlayerGrid";
                Assert.True(Pump(() => Harness.Run("tree " + grid).Contains("label=\"" + name + "m\"")));
                Assert.Contains("label=\"" + name + "\"", Harness.Run("tree " + grid));
                Harness.Run("click " + page + "/m_BtnShowFriends");
                Harness.Run("click " + page + "/m_BtnShowStrangers");
                Assert.DoesNotContain("label=\"" + name + "\"", Harness.Run("tree " + grid));
                Assert.Contains("showStrangerBG", Harness.Run("tree " + page));
                Harness.Run("click " + page + "/m_BtnShowFriends");
                Harness.Run("click " + page + "/m_BtnShowMen");
                Assert.DoesNotContain("label=\"" + name + "m\"", Harness.Run("tree " + grid));
                Assert.Contains("label=\"" + name + "\"", Harness.Run("tree " + grid));
                Harness.Run("click " + page + "/m_BtnShowMen");
                Harness.Run("click " + Harness.RowWith(grid, name + "m"));
                Assert.NotNull(Harness.Player.Find("UI_Friend/friendUI_OptionList/OptionAdd"));
                Harness.Run("click UI_Friend/friendUI_OptionList/block");
                Assert.Null(Harness.Player.Find("UI_Friend/friendUI_OptionList"));
                UIMgr.HideUI(UIFlag.UI_Friend);
                Unfriend(pal);
            }
        }

        const string FriendGrid = "UI_Friend/m_FriendList/m_DragPanel/m_FriendItemGrid";

        // The friend window from the social button of the world's personal board.
        static void OpenFriends()
        {
            Harness.OpenBoard();
            Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_BtnSocial");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Friend)));
        }

        // The message box from its button, the lasting MsgBoxUI_BoxCtrl, which takes a tap in the lobby.
        static void OpenMsgBox()
        {
            if (!UIMgr.IsUIShowing(UIFlag.UI_Lobby))
            {
                Harness.Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)));
            }
            Harness.Run("click MsgBoxUI_BoxCtrl");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_MsgBox)));
        }

        // Out of the message box and the lobby into the world.
        static void LeaveLobby()
        {
            if (UIMgr.IsUIShowing(UIFlag.UI_MsgBox)) Harness.Run("click UI_MsgBox/m_BtnClose");
            Harness.Run("click UI_Lobby/m_BackBtn");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // The friendship with the other role ends on both sides.
        static void Unfriend(OtherRole pal)
        {
            lock (Harness.Server.Lock)
            {
                Me.Get<GameServer.Areas.FriendBook>().m_Friends.Remove(pal.Role.m_nRoleID);
                pal.Role.Get<GameServer.Areas.FriendBook>().m_Friends.Remove(Me.m_nRoleID);
            }
            FriendData.RemoveFromFriendList(pal.Role.m_nRoleID);
        }

        // The row of the list's grid that shows that text: the list is dragged up a row at a time (by its first row)
        // until the row shows or the list ends.
        static string ScrolledRow(string grid, string text)
        {
            string row = Row(grid, text);
            for (int i = 0; row == null && i < 40 && Harness.Run("tree " + grid).Contains("m_ItemPreb(Clone)"); i++)
            {
                Harness.Run("send " + grid + "/m_ItemPreb(Clone) OnDrag 0,80");
                row = Row(grid, text);
            }
            return row;
        }

        // A friend request that came in is in the message box: its row's option opens the request's window, which
        // accepts it; the two are friends. Opened again, the request is no more.
        [Fact]
        public void AFriendRequestOpenedFromTheMessageBoxIsAccepted()
        {
            Assert.True(s_InWorld.Value);
            string name = "Asker" + Environment.ProcessId;
            using (OtherRole asker = new OtherRole(name))
            {
                asker.Send(new GameMsg_C2S_FriendApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_callBy = 1, m_callTo = 1 });
                Assert.True(Pump(() => MsgBoxData.GetMsgBoxList().Exists(i => i.m_strTxt == name)));
                OpenMsgBox();
                string row = null;
                Assert.True(Pump(() => (row = ScrolledRow("UI_MsgBox/m_Normal/m_MsgBoxList/m_DraggablePanel/m_ItemGrid", "m_txtContent label=\"" + name + "\"")) != null));
                Harness.Run("click " + row);
                Harness.Run("click UI_MsgBox/m_Normal/m_MsgBoxList/m_MsgBoxOptionList/m_OptionOpenObj");
                Assert.True(Pump(() => Harness.Run("tree UI_Friend_Accept").Contains("targetName label=\"" + name + "\"")));
                Harness.Run("click UI_Friend_Accept/m_BtnAccept");
                Assert.True(Pump(() => FriendData.IsInFriendList(asker.Role.m_nRoleID)));
                Assert.True(Pump(() => asker.Got<GameMsg_S2C_NotifyHasBeenAccepted>() == 1));

                OpenMsgBox();
                Assert.True(Pump(() => (row = ScrolledRow("UI_MsgBox/m_Normal/m_MsgBoxList/m_DraggablePanel/m_ItemGrid", "m_txtContent label=\"" + name + "\"")) != null));
                Harness.Run("click " + row);
                Harness.Run("click UI_MsgBox/m_Normal/m_MsgBoxList/m_MsgBoxOptionList/m_OptionOpenObj");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Friend_Accept)));
                Harness.Run("click UI_Friend_Accept/m_BtnAccept");
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Fri_NoApplication"))));
                Harness.Run("click TipsBoxControl/m_OkButton");
            }
            LeaveLobby();
        }

        // Two friend requests in the message box, and a third accepted from there before: its delete all refuses the
        // two (not the answered one: no tip that it is gone) and empties the box, which shows its tip; a second delete
        // all on the empty box refuses nothing again.
        [Fact]
        public void TheMessageBoxsDeleteAllRefusesItsTwoRequests()
        {
            Assert.True(s_InWorld.Value);
            using (OtherRole a = new OtherRole(OtherRole.NextName("AskerA")))
            using (OtherRole b = new OtherRole(OtherRole.NextName("AskerB")))
            using (OtherRole pal = new OtherRole(OtherRole.NextName("AskerC")))
            {
                pal.Send(new GameMsg_C2S_FriendApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_callBy = 1, m_callTo = 1 });
                Assert.True(Pump(() => MsgBoxData.GetMsgBoxList().Exists(i => i.m_strTxt == pal.Name)));
                OpenMsgBox();
                string row = null;
                Assert.True(Pump(() => (row = ScrolledRow("UI_MsgBox/m_Normal/m_MsgBoxList/m_DraggablePanel/m_ItemGrid", "m_txtContent label=\"" + pal.Name + "\"")) != null));
                Harness.Run("click " + row);
                Harness.Run("click UI_MsgBox/m_Normal/m_MsgBoxList/m_MsgBoxOptionList/m_OptionOpenObj");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Friend_Accept)));
                Harness.Run("click UI_Friend_Accept/m_BtnAccept");
                Assert.True(Pump(() => FriendData.IsInFriendList(pal.Role.m_nRoleID)));

                a.Send(new GameMsg_C2S_FriendApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_callBy = 1, m_callTo = 1 });
                b.Send(new GameMsg_C2S_FriendApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_callBy = 1, m_callTo = 1 });
                Assert.True(Pump(() => MsgBoxData.GetMsgBoxList().FindAll(i => i.m_strTxt == a.Name || i.m_strTxt == b.Name).Count == 2));
                OpenMsgBox();
                Func<int> refusals = () => Harness.ServerLog.FindAll(l => l.EndsWith("<- GameMsg_C2S_RefuseApplication")).Count;
                int nRefusals = refusals();
                Harness.Run("click UI_MsgBox/m_Normal/m_BtnDelAll");
                Assert.Empty(MsgBoxData.GetMsgBoxList());
                Assert.Contains("m_TipLabel label=\"" + SystemTips.GetTipsContent("MsgBox_Tip") + "\"", Harness.Run("tree UI_MsgBox/m_Normal"));
                Assert.True(Pump(() => { lock (Harness.Server.Lock) return !Me.Get<GameServer.Areas.FriendBook>().m_Applications.ContainsKey(a.Role.m_nRoleID) && !Me.Get<GameServer.Areas.FriendBook>().m_Applications.ContainsKey(b.Role.m_nRoleID); }));
                Harness.Run("click UI_MsgBox/m_Normal/m_BtnDelAll");
                Harness.Run("wait 1");
                Assert.Equal(nRefusals + 2, refusals());
                Assert.Null(Harness.Player.Find("TipsBoxControl"));
                Unfriend(pal);
            }
            LeaveLobby();
        }

        // The path of the row of the grid (a copy of its m_ItemPreb) that shows that text, if shown.
        static string Row(string grid, string text)
        {
            int n = 0;
            foreach (UnityEngine.Transform t in Harness.Player.Find(grid).transform)
            {
                if (t.name != "m_ItemPreb(Clone)" || !t.gameObject.activeSelf) continue;
                string path = grid + "/m_ItemPreb(Clone)" + (n > 0 ? "[" + n + "]" : "");
                n++;
                if (Harness.Run("tree " + path).Contains(text)) return path;
            }
            return null;
        }

        // An emote chosen in the lobby's chat goes into the line being typed, and is said with it.
        [Fact]
        public void AnEmoteChosenInTheChatIsSaidWithTheLine()
        {
            Assert.True(s_InWorld.Value);
            Harness.Run("send map_of_World OnHallClick");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)));
            Harness.Run("click UI_Lobby/chatUI_HSCtrl");
            Harness.Run("click UI_Chat/pFSMChannelBtn/m_BtnCurrent");
            Harness.Run("type UI_Chat/m_TxtInput Hi");
            Harness.Run("send UI_Chat SetEmotionCode 3");
            Harness.Run("send UI_Chat SetEmotionCode 4");
            Assert.Contains("input=\"Hi#3##4#\"", Harness.Run("tree UI_Chat/m_TxtInput"));
            Harness.Run("click UI_Chat/m_BtnSend");
            Assert.True(Pump(() => ChatData.GetChatsCurrent().Exists(c => c.Txt == "Hi#3##4#" && c.SendRoleName == NewPlayer.MainPlayer.RoleAttr.RoleName)));
            // The chat cleared of it (the emotes' atlas is missing art, whose absence later chats would log).
            foreach (string screen in new[] { "m_CurrentCheckBox", "complexCheckBox" })
            {
                Harness.Run("click UI_Chat/m_ScreenTabs/" + screen);
                Harness.Run("click UI_Chat/m_BtnClean");
                Harness.Run("click TipsBoxControl/m_YesButton");
            }
            Assert.DoesNotContain(ChatData.GetChatsCurrent(), c => c.Txt == "Hi#3##4#");
            Harness.Run("click UI_Chat/m_BtnClose");
            Harness.Run("click UI_Lobby/m_BackBtn");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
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

        // The puzzle window from the world's puzzle button, its cells drawn.
        static void OpenPuzzles()
        {
            Assert.True(s_InWorld.Value);
            Assert.NotEmpty(PuzzleData.m_PuzzleList);
            Harness.Run("click UI_World/m_BtnPuzzle");
            Assert.True(Pump(() => Array.FindAll(UnityEngine.Object.FindObjectsOfType(typeof(PuzzleUI_PuzzleItem)), o => ((PuzzleUI_PuzzleItem)o).m_PuzzleInfo != null).Length == PuzzleData.m_PuzzleList.Count));
        }

        // The cover of a piece of the puzzle at that place of the window's list.
        static string Piece(int nPuzzle, int nPiece)
        {
            return "UI_Puzzle/m_PuzzleList/m_ItemGrid/m_ItemPreb(Clone)" + (nPuzzle > 0 ? "[" + nPuzzle + "]" : "") + "/m_Pieces" + nPiece;
        }

        // The puzzles came with the way in; each piece tapped takes a Wish Star and shows filled ('1', its cover
        // gone), and the last one completes the puzzle: its reward window shows and the reward comes into the bag.
        [Fact]
        public void FillingEveryPieceOfAPuzzleCompletesItWithItsReward()
        {
            OpenPuzzles();
            int nPuzzle = PuzzleData.m_PuzzleList.FindIndex(p => p.m_CompleteTime == 0 && p.m_PieceState.TrueForAll(c => c == '0'));
            PuzzleInfo puzzle = PuzzleData.m_PuzzleList[nPuzzle];
            GiveWishStars(puzzle.m_PieceState.Count);
            uint money = NewPlayer.MainPlayer.RoleAttr.Money;
            uint reward = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(puzzle.m_Reward[0].m_nItemID);
            for (int i = 0; i < puzzle.m_PieceState.Count; i++)
            {
                Harness.Run("click " + Piece(nPuzzle, i));
                int piece = i;
                Assert.True(Pump(() => puzzle.m_PieceState[piece] == '1'));
            }
            Assert.True(Pump(() => Harness.Player.Find(Piece(nPuzzle, 0)) == null));
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Reward)));
            Assert.True(puzzle.m_CompleteTime > 0);
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(puzzle.m_Reward[0].m_nItemID) == reward + 1));
            Assert.Equal(money + (uint)puzzle.m_Money, NewPlayer.MainPlayer.RoleAttr.Money);
            UIMgr.HideUI(UIFlag.UI_Reward);
            UIMgr.HideUI(UIFlag.UI_Puzzle);
        }

        // Without a Wish Star a piece stays covered and the window tells why.
        [Fact]
        public void APieceWithoutItsItemStaysClosed()
        {
            OpenPuzzles();
            int nPuzzle = PuzzleData.m_PuzzleList.FindIndex(p => p.m_CompleteTime == 0);
            PuzzleInfo puzzle = PuzzleData.m_PuzzleList[nPuzzle];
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
            int piece = puzzle.m_PieceState.IndexOf('0');
            Harness.Run("click " + Piece(nPuzzle, piece));
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Puzzle_Error_3"))));
            Assert.Equal('0', puzzle.m_PieceState[piece]);
            Assert.NotNull(Harness.Player.Find(Piece(nPuzzle, piece)));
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
            Harness.Run("click UI_World/m_ShortCutBoard/m_BtnMall");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Mall) && Harness.Run("tree " + Tile + "[1]").Contains("m_labelTitle label=")));
            uint bound = NewPlayer.MainPlayer.RoleAttr.PtBind;
            MainLogic.ShareSuc((int)ShareUIFlag.Mall + "&10101");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Reward) && NewPlayer.MainPlayer.RoleAttr.PtBind == bound + 2 * GameServer.Areas.SocialArea.ShareReward));
            Assert.False(ShareData.GetShareState(ShareUIFlag.None));
            Assert.False(ShareData.GetShareState(ShareUIFlag.Mall));
            UIMgr.HideUI(UIFlag.UI_Reward);

            MainLogic.ShareSuc((int)ShareUIFlag.Mall + "&10101");
            Harness.Run("wait 0.5");
            Assert.Equal(bound + 2 * GameServer.Areas.SocialArea.ShareReward, NewPlayer.MainPlayer.RoleAttr.PtBind);
            CloseMall();
        }

        // The message box's news tab asks for the texts of the news listed at login and shows them as they come.
        [Fact]
        public void TheNewsTabFetchesTheNewsTexts()
        {
            Assert.True(s_InWorld.Value);
            Assert.True(MsgBoxData.NewsCount > 0);
            OpenMsgBox();
            Harness.Run("click UI_MsgBox/m_NewsTab");
            Assert.True(Pump(() => Harness.Run("tree UI_MsgBox/m_News").Contains("m_txtTitle label=\"The special mall is open\"")));
            LeaveLobby();
        }

        // The link buttons of the news' and the friends' notices' rows that have a link (the special mall's news, the
        // invitation codes' notice) open their addresses.
        [Fact]
        public void TheNewsAndFriendsNoticesOpenTheirLinks()
        {
            Assert.True(s_InWorld.Value);
            OpenMsgBox();
            foreach (string[] page in new[] { new[] { "m_NewsTab", "m_News/m_NewsList", "http://example.org/mall" }, new[] { "m_SnsTab", "m_Sns/m_SnsList", "http://example.org/invite" } })
            {
                string link = "UI_MsgBox/" + page[1] + "/m_Grid/m_CellPrefab(Clone)/m_selfGrid/m_preItem(Clone)/m_BtnObj";
                Harness.Run("click UI_MsgBox/" + page[0]);
                Assert.True(Pump(() => Harness.Player.Find(link) != null));
                Assert.Contains("OpenURL " + page[2], Harness.Run("click " + link));
            }
            LeaveLobby();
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
                // The activity center (the activity window's gift button) on its invitation code page: the code
                // typed, its button binds it.
                AllActivityData.m_AllActList.Clear();
                Harness.Run("send map_of_World OnNoticeClick");
                Assert.True(Pump(() => AllActivityData.m_AllActList.Count > 0));
                Harness.Run("click UI_Activity/m_BtnGift");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_ActivityCenter) && Harness.Player.Find("UI_ActivityCenter/m_ActList/m_ActGrid/m_Preb(Clone)") != null));
                int nEntry = AllActivityData.m_AllActList.FindIndex(a => a.m_ActivityType == (byte)ActivityType.Activity_BindActivation);
                Harness.Run("click UI_ActivityCenter/m_ActList/m_ActGrid/m_Preb(Clone)[" + nEntry + "]");
                Assert.Contains("m_TitleLabel label=\"Invitation Code\"", Harness.Run("tree UI_ActivityCenter/m_BindActivation"));
                Harness.Run("type UI_ActivityCenter/m_BindActivation/m_InvCodeInput INV" + first.Role.m_nRoleID);
                Harness.Run("click UI_ActivityCenter/m_BindActivation/m_BindBtn");
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("BindInvitation_Suc"))));
                Harness.Run("click TipsBoxControl/m_OkButton");
                Harness.Run("type UI_ActivityCenter/m_BindActivation/m_InvCodeInput INV" + second.Role.m_nRoleID);
                Harness.Run("click UI_ActivityCenter/m_BindActivation/m_BindBtn");
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("BindInvitation_AlreadyBound"))));
                Harness.Run("click TipsBoxControl/m_OkButton");
                UIMgr.HideUI(UIFlag.UI_ActivityCenter);
                Harness.Run("click UI_Activity/m_BtnReturn");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            }
        }
    }
}
