// The screens' own jobs that build so far: the special mall's auction page as the server's reply
// brings it, and the mall's goods tabs; the world's window as it is tapped, and the back key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Logic.Charge;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Wedding;
using UnityPlayer;
using Xunit;
using static Game.Tests.Harness;
using Player = UnityPlayer.Player;

namespace Game.Tests
{
    public class ScreenTests
    {
        // An item record of that class, kind and sub-kind (a cloth's sub-kind is its slot).
        static CItemInfo Item(ItemClass_Type itemClass, byte kind, byte subKind)
        {
            CItemInfo info = new CItemInfo();
            info.m_anType[0] = (byte)itemClass;
            info.m_anType[1] = kind;
            info.m_anType[2] = subKind;
            return info;
        }

        [Fact]
        public void TheAuctionPageGetsEachLotWithItsNextBid()
        {
            GameMsg_S2C_RequestAuctionListRes sent = new GameMsg_S2C_RequestAuctionListRes();
            sent.m_AuctionState = (byte)GroupBuyingState.OnSale;
            sent.m_CurPage = 1;
            sent.m_TotalCount = 3;
            AuctionItem lot = new AuctionItem();
            lot.m_Index = 7;
            lot.m_Item.m_nItemID = 11701;
            lot.m_Item.m_nCount = 1;
            lot.m_CurPrice = 500;
            lot.m_MinAddPrice = 50;
            lot.m_PayType = (byte)GBPayType.PayType_Glod;
            lot.m_TopBidderName = "Rival";
            sent.m_AuctionList.Add(lot);

            NetWriteBuffer w = new NetWriteBuffer();
            sent.doEncode(w);
            GameMsg_S2C_RequestAuctionListRes got = new GameMsg_S2C_RequestAuctionListRes();
            got.doDecode(new NetReadBuffer(w.GetBytes()));

            Assert.Equal((ushort)3, got.m_TotalCount);
            AuctionItem gotLot = Assert.Single(got.m_AuctionList);
            Assert.Equal((ushort)7, gotLot.m_Index);
            Assert.Equal(11701u, gotLot.m_Item.m_nItemID);
            Assert.Equal("Rival", gotLot.m_TopBidderName);
            Assert.False(gotLot.m_IsMyBid);
            Assert.Equal(550u, gotLot.NextBidPrice);
        }

        [Fact]
        public void TheMallListsEachGoodUnderItsKindAndItsMarks()
        {
            MallGood suit = new MallGood();
            suit.m_ItemInfo = Item(ItemClass_Type.ItemClassType_Equip, (byte)ItemEquip_Type.ItemEquipType_Cloth, (byte)ItemCloth_Type.ItemCloth_Type_Suit);
            suit.m_nHot = 1;
            suit.m_nDiscount = 80;
            MallGood ring = new MallGood();
            ring.m_ItemInfo = Item(ItemClass_Type.ItemClassType_Equip, (byte)ItemEquip_Type.ItemEquipType_Badge, (byte)ItemBadge_Type.ItemBadge_Type_WeddingRing);

            List<GoodsType> suitTypes = GoodsCategory.GetGoodsTypeList(suit);
            Assert.Equal(new[] { GoodsType.JACKET, GoodsType.HOT, GoodsType.REBATE }, suitTypes);
            Assert.Equal(new[] { GoodsType.WEDDINGRING }, GoodsCategory.GetGoodsTypeList(ring));

            // The tabs that gather kinds list each good once: only its kind is among them.
            foreach (GoodsCategory tab in new[] { GoodsCategory.All, GoodsCategory.Cloths, GoodsCategory.Decs, GoodsCategory.Props })
            {
                Assert.DoesNotContain(GoodsType.HOT, tab.GoodsTypes);
                Assert.DoesNotContain(GoodsType.REBATE, tab.GoodsTypes);
            }
            Assert.Contains(GoodsType.JACKET, GoodsCategory.Cloths.GoodsTypes);
            Assert.Contains(GoodsType.WEDDINGRING, GoodsCategory.Decs.GoodsTypes);
        }

        // The game in the world (as an earlier test may have left it, else now): an account and a role made by another
        // client of the server stand-in, then the login through the game's login window with them.
        static readonly Lazy<bool> s_InWorld = new Lazy<bool>(() => EnterWorld("Screens" + Environment.ProcessId));

        // The room lobby opened from the world lists the room another player made, by its name.
        [Fact]
        public void TheLobbyListsARoomAnotherPlayerMade()
        {
            // The world's window up (the loop over every window may have left another).
            Assert.True(EnterWorld("Screens" + Environment.ProcessId));
            string name = OtherRole.NextName("Host");
            using (TcpClient host = new TcpClient())
            {
                host.Connect(Harness.Server.EndPoints[0]);
                Send(host, new GameMsg_C2S_CreateAccount { m_strAccount = name, m_arPwd = XQMD5.getMd5Hash("secret1") });
                Send(host, new GameMsg_C2S_CreateRole { m_strName = name, m_nSex = Sex_Type.Male, m_strYear = "2000", m_strMon = "05", m_strDay = "05" });
                Pump(() => Harness.Server.World.FindRole(name) != null);
                Send(host, new GameMsg_C2S_CreateRoom { m_strRoomName = "Screens Room" });
                Harness.Run("wait 0.5");

                Harness.Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
                Assert.True(Pump(() => Harness.Run("tree UI_Lobby").Contains("m_RoomName label=\"Screens Room\"")), Harness.Run("tree UI_Lobby"));
                Harness.Run("click UI_Lobby/m_BackBtn");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            }
        }

        // The cart leaves out the precious goods (with a tip) and prices each other good at the tier the player
        // ticks, less its discount, in its own currency; the totals follow the tick.
        [Fact]
        public void TheCartPricesTheTickedTierAndLeavesOutPreciousGoods()
        {
            Assert.True(s_InWorld.Value);
            Assert.True(Pump(() => MallGoodsData.IsGoodsLoaded));
            MallGood cloth = null, precious = null;
            foreach (MallGood good in MallGoodsData.GetGoodsListByTypeArray(new List<GoodsType>(GoodsCategory.All.GoodsTypes).ToArray(), GoodsCoinCategory.ALL))
            {
                if (good.m_ItemInfo.IsCloth() && good.m_nPrice > 0 && good.m_nPrice2 > 0 && !good.IsPrecious && cloth == null) cloth = good;
                if (good.IsPrecious && precious == null) precious = good;
            }
            Assert.True(cloth != null && precious != null, "the mall sells no cloth or no precious good");
            // The good keeps the tier last ticked for it (an earlier class's purchase may have ticked another).
            cloth.m_nIndexInMap = 0;

            CartControl.CallMallCart(CartControl.CartType.Default, new List<uint> { cloth.m_nType, precious.m_nType });
            Harness.Run("wait 0.5");
            string tree = Harness.Run("tree UI_MallCart");
            Assert.Contains("goodsName label=\"" + cloth.m_ItemInfo.m_strName + "\"", tree);
            Assert.DoesNotContain("goodsName label=\"" + precious.m_ItemInfo.m_strName + "\"", tree);
            Assert.Contains(SystemTips.GetTipsContent("Mall_CanNotAddPreciousGoodsInCart"), Harness.Run("tree TipsBoxControl"));
            Assert.Contains("totalActPrice label=\"" + cloth.m_nPrice * cloth.m_nDiscount / 100 + "\"", tree);

            Harness.Run("click UI_MallCart/cartGrid/prefabCartGoods(Clone)/m_TierBoxes2");
            Assert.Contains("totalActPrice label=\"" + cloth.m_nPrice2 * cloth.m_nDiscount / 100 + "\"", Harness.Run("tree UI_MallCart"));
            cloth.m_nIndexInMap = 0;
            UIMgr.HideUI(UIFlag.UI_MallCart);
        }

        // The world's window as a user taps it: the personal board shows the role's own name and level and opens its
        // info card, where a new name without the rename card is refused; the recruiting button opens its window with
        // the server's invitation code, the UC VIP button the platform's answer; the shortcut bar's lobby button enters
        // the lobby, whose message box button opens the message box; the lobby's own bar leads back to a live world.
        [Fact]
        public void TheWorldsButtonsOpenTheirWindowsAsTapped()
        {
            Assert.True(s_InWorld.Value);
            if (!UIMgr.IsUIShowing(UIFlag.UI_World))
            {
                UIMgr.ShowUISync(UIFlag.UI_World);
            }
            string board = "UI_World/m_PersonalBoard";
            Harness.Run("click " + board + "/m_BoardBtn");
            string card = Harness.Run("tree " + board + "/m_Infomation");
            Assert.Contains("m_PlayerName label=\"" + NewPlayer.MainPlayer.RoleAttr.RoleName + "\"", card);
            Assert.Contains("m_PlayerLevel label=\"Lv " + NewPlayer.MainPlayer.RoleAttr.Level + "\"", card);
            // Without the rename card (earlier tests may have handed the role one: it is the lantern's skip card too).
            lock (Harness.Server.Lock)
            {
                GameServer.Role me = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleID);
                GameServer.Areas.ActivitiesArea.Take(Harness.Server.SessionOf(me.m_nRoleID), 31003, GameServer.Areas.ActivitiesArea.Held(me, 31003));
            }
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemByType(31003) == null));
            Harness.Run("click " + board + "/m_Infomation/m_BtnName");
            Harness.Run("type " + board + "/m_Infomation/m_ChangeName/m_PlayerNewName Renamed");
            Harness.Run("click " + board + "/m_Infomation/m_ChangeName/m_BtnOK");
            Assert.Contains(SystemTips.GetTipsContent("World_NoChangeNameCard"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            // With the card in the bag the name changes and the tip says so; the card's model copy, which has no title,
            // throws nothing.
            int nLog = Harness.Log.Count;
            lock (Harness.Server.Lock)
            {
                GameServer.Areas.ActivitiesArea.Give(Harness.Server.SessionOf(NewPlayer.MainPlayer.RoleAttr.RoleID), new List<RewardItemElem> { new RewardItemElem { m_nItemID = 31003, m_nCount = 1 } }, 0, 0);
            }
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemByType(31003) != null));
            Assert.NotNull(Harness.Player.Find("Copy_" + NewPlayer.MainPlayer.RoleAttr.RoleID));
            Harness.Run("click " + board + "/m_Infomation/m_BtnName");
            Harness.Run("type " + board + "/m_Infomation/m_ChangeName/m_PlayerNewName Renamed" + Environment.ProcessId);
            Harness.Run("click " + board + "/m_Infomation/m_ChangeName/m_BtnOK");
            Assert.True(Pump(() => Harness.Run("tree " + board + "/m_PlayerName").Contains("\"Renamed" + Environment.ProcessId + "\"")));
            Assert.Contains(SystemTips.GetTipsContent("World_ChangeNameSuc"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            NoExceptionSince(nLog);

            Harness.Run("click UI_World/m_BtnRecruit");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Recruit)), "no recruiting window");
            Assert.NotEmpty(RecruitData.m_strInviteCode);
            Assert.Contains("m_InvitationCodeLabel label=\"" + RecruitData.m_strInviteCode + "\"", Harness.Run("tree UI_Recruit"));
            UIMgr.HideUI(UIFlag.UI_Recruit);
            Harness.Run("click UI_World/m_BtnUCVIPReward");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("UCVIP_NotVIP"))), "no UC VIP answer");
            Harness.Run("click TipsBoxControl/m_OkButton");
            UIMgr.HideUI(UIFlag.UI_UCVIPReward);

            Harness.Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)), "no lobby");
            Harness.Run("click MsgBoxUI_BoxCtrl");
            Assert.True(UIMgr.IsUIShowing(UIFlag.UI_MsgBox), "no message box");
            UIMgr.HideUI(UIFlag.UI_MsgBox);
            Harness.Run("click UI_Lobby/m_ShortCutBoard/m_BtnWorld");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World) && Harness.Player.Find("UI_World/m_ShortCutBoard") != null), "not back in the world");
        }

        // A role without experience (as a new role is) shows no exp bar on the world's board nor on its info card; the
        // first experience the server gives (as a quest's reward or a dance gives it) shows both bars.
        [Fact]
        public void TheBoardsExpBarsShowOnceTheFirstExperienceComes()
        {
            Assert.True(EnterWorld("Screens" + Environment.ProcessId));
            Harness.OpenBoard();
            string board = "UI_World/m_PersonalBoard";
            uint nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID;
            // A new role's experience: none (earlier tests may have given the role some).
            lock (Harness.Server.Lock)
            {
                Harness.Server.World.FindRole(nRoleID).m_nExp = 0;
                Harness.Server.SessionOf(nRoleID).Send(new PrideLor.Client.Network.Item.GameMsg_S2C_RefreshExp { nExp = 0 });
            }
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Exp == 0));
            Assert.Null(Harness.Player.Find(board + "/m_ExpBar"));
            Assert.Null(Harness.Player.Find(board + "/m_Infomation/m_ExpBar"));

            lock (Harness.Server.Lock)
            {
                GameServer.Role me = Harness.Server.World.FindRole(nRoleID);
                me.m_nExp += 50;
                Harness.Server.SessionOf(nRoleID).Send(new PrideLor.Client.Network.Item.GameMsg_S2C_RefreshExp { nExp = me.m_nExp });
            }
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Exp == 50));
            Assert.NotNull(Harness.Player.Find(board + "/m_ExpBar"));
            Assert.NotNull(Harness.Player.Find(board + "/m_Infomation/m_ExpBar"));
            Assert.Contains("m_PlayerExp label=\"50/", Harness.Run("tree " + board + "/m_Infomation"));
            Harness.Run("click " + board + "/m_BoardBtn");
        }

        // The sign-in window hides its days as it hides: shown again, it shows no day until the server's answer
        // builds them.
        [Fact]
        public void TheSigninWindowShownAgainShowsNoDayBeforeTheServersAnswer()
        {
            Assert.True(EnterWorld("Screens" + Environment.ProcessId));
            const string day = "UI_Signin/m_ItemList/m_ItemsGrid/m_Preb(Clone)";
            Harness.Run("click UI_World/m_BtnSignin");
            Assert.True(Pump(() => Harness.Player.Find(day + "[6]") != null));
            Harness.Run("click UI_Signin/m_BtnClose");
            UIMgr.ShowUISync(UIFlag.UI_Signin);
            Assert.Null(Harness.Player.Find(day));
            Assert.True(Pump(() => Harness.Player.Find(day + "[6]") != null));
            Harness.Run("click UI_Signin/m_BtnClose");
        }

        // Another role's card (the friend search's row, its card option): its group's name shows the group's card; its
        // first wish given at the tier tapped in the give panel is paid for and reaches the role by mail, leaving its
        // wish list; its second is wished for too; find says the role is in no room; the card asks its friendship and
        // opens a whisper to it; once the role is in a room, find enters that room.
        [Fact]
        public void AnotherRolesCardGivesAWishAsksFriendshipAndWhispers()
        {
            Assert.True(s_InWorld.Value);
            int nLog = Harness.Log.Count;
            using (OtherRole pal = new OtherRole(OtherRole.NextName("Card")))
            {
                List<MallGood> gifts = MallGoodsData.GetGoodsListByTypeArray(new List<GoodsType>(GoodsCategory.All.GoodsTypes).ToArray(), GoodsCoinCategory.ALL)
                    .FindAll(g => g.m_nPayType == (byte)Pay_Type.GlodCoin && g.m_nPrice1 > 0 && g.m_ItemInfo.m_SexNeed != Sex_Type.Female);
                for (int i = 0; i < 2; i++)
                {
                    pal.Send(new GameMsg_C2S_MallDesire { nTypeID = gifts[i].m_nType });
                    pal.Expect<GameMsg_S2C_MallDesireResult>();
                }
                pal.Send(new PrideLor.Client.Network.DanceGroup.GameMsg_C2S_CreateDanceGroup { m_strGroupName = "Crew" + pal.RoleID });
                pal.Expect<PrideLor.Client.Network.DanceGroup.GameMsg_S2C_CreateDanceGroupResult>();
                Harness.OpenBoard();
                Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_BtnSocial");
                Harness.Run("click UI_Friend/m_FindPlayerTab");
                Harness.Run("send UI_Friend SetSearchType Name");
                Harness.Run("type UI_Friend/m_FindPlayerText " + pal.Name);
                Harness.Run("click UI_Friend/m_BtnFindPlayer");
                string found = "UI_Friend/resultUI_Ctrl/m_ItemList/m_DragPanel/m_FriendItemGrid/m_ItemPreb(Clone)";
                Assert.True(Pump(() => Harness.Run("tree " + found).Contains("\"" + pal.Name + "\"")));
                Harness.Run("click " + found);
                Harness.Run("click UI_Friend/friendUI_OptionList/OptionScan");
                string wish = "UI_InfoCard/m_WishList/m_WishGrid/m_Preb(Clone)";
                Assert.True(Pump(() => Harness.Run("tree " + wish + "[1]").Contains("\"" + gifts[1].m_ItemInfo.m_strName + "\"")));
                Harness.Run("click UI_InfoCard/m_Infomation/m_DanceGroup");
                string group = null;
                Assert.True(Pump(() => (group = Harness.Run("tree UI_DanceGroupHall/m_GroupCard")).Contains("m_CardName label=\"Crew" + pal.RoleID + "\"")));
                Assert.Contains("m_CardLeader label=\"" + pal.Name + "\"", group);
                Harness.Run("click UI_DanceGroupHall/m_BackBtn");

                uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
                Harness.Run("click " + wish + "/m_BtnGroup/m_BtnSend");
                Assert.True(Pump(() => Harness.Run("tree UI_InfoCard/m_SendWish").Contains("\"" + gifts[0].m_ItemInfo.m_strName + "\"")));
                Harness.Run("click UI_InfoCard/m_SendWish/m_ExpTypes1");
                uint nPrice = gifts[0].m_nPrice1 * gifts[0].m_nDiscount / 100;
                Assert.Contains("m_ItemPrice label=\"" + nPrice + "\"", Harness.Run("tree UI_InfoCard/m_SendWish"));
                Harness.Run("click UI_InfoCard/m_SendWish/m_BtnSend");
                Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney - nPrice));
                Harness.Run("click " + wish + "[1]/m_BtnGroup/m_BtnWish");
                Assert.True(Pump(() => { lock (Harness.Server.Lock) return new List<PrideLor.Client.Network.Item.CItemBase>(Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleID).Column(Item_Column.ItemBagColumn_Desire).Values).Exists(i => i.m_ItemInfo.m_nType == gifts[1].m_nType); }));
                lock (Harness.Server.Lock)
                {
                    Assert.Contains(pal.Role.Get<GameServer.Areas.MailBox>().m_Mails, m => m.m_mapItems.Contains(gifts[0].m_nType));
                    Assert.Single(pal.Role.Column(Item_Column.ItemBagColumn_Desire));
                }

                Harness.Run("click UI_InfoCard/m_Infomation/m_BtnFind");
                Assert.Contains(SystemTips.GetTipsContent("Infocard_NotInRoom"), Harness.Run("tree TipsBoxControl"));
                Harness.Run("click TipsBoxControl/m_OkButton");
                Harness.Run("click UI_InfoCard/m_BtnAddFriend");
                Harness.Run("click UI_Friend_Apply/m_BtnSubmit");
                Assert.True(Pump(() => pal.Got<GameMsg_S2C_FriendApplication>() == 1));
                Harness.Run("click UI_InfoCard/m_BtnChat");
                Assert.Contains("m_PrivateNameLabel label=\"" + pal.Name + ": \"", Harness.Run("tree UI_Chat"));
                Harness.Run("click UI_Chat/m_BtnClose");
                Harness.Run("click UI_InfoCard/m_BtnClose");
                pal.Send(new GameMsg_C2S_CreateRoom { m_strRoomName = pal.Name });
                uint nRoom = pal.Expect<GameMsg_S2C_CreateRoomSuc>().m_RoomInfo.m_nRoomID;
                Harness.Run("click " + found);
                Harness.Run("click UI_Friend/friendUI_OptionList/OptionScan");
                Assert.True(Pump(() => Harness.Run("tree UI_InfoCard/m_Infomation/m_PlayerLoc").Contains(nRoom.ToString("D3"))));
                Harness.Run("click UI_InfoCard/m_Infomation/m_BtnFind");
                Assert.True(Pump(() => RoomData.RoomID == nRoom && Harness.Player.Find("UI_Room") != null));
                Harness.Run("click UI_Room/m_BackBtn");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)));
                Harness.Run("click UI_Lobby/m_ShortCutBoard/m_BtnWorld");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
                UIMgr.HideUI(UIFlag.UI_Friend);
            }
            NoExceptionSince(nLog);
        }

        // The phone's back key asks whether to quit; No keeps the game, Yes ends it.
        [Fact]
        public void TheBackKeyAsksToQuitAndYesEndsTheGame()
        {
            Assert.True(s_InWorld.Value);
            Harness.Run("key Escape");
            Assert.Contains("m_TipsLabel label=\"" + SystemTips.GetTipsContent("All_EscPressed") + "\"", Harness.Run("tree GameExitControl"));
            Harness.Run("click GameExitControl/m_HideObject/m_YesNoBtns/m_BtnNo");
            Assert.Null(Harness.Player.Find("GameExitControl/m_HideObject"));
            Assert.False(Harness.Player.Quit);
            Harness.Run("key Escape");
            Harness.Run("click GameExitControl/m_HideObject/m_YesNoBtns/m_BtnYes");
            Assert.True(Harness.Player.Quit);
            // The game runs on for the tests after this one.
            typeof(UnityEngine.Application).GetField("s_bQuit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        // What the game's own callers hand each window as it opens it (null for the rest): a building of the world
        // is entered from the world's window.
        static object ExDataOf(UIFlag flag)
        {
            switch (flag)
            {
                case UIFlag.UI_Activity:
                case UIFlag.UI_ClothEffect:
                case UIFlag.UI_Festival:
                case UIFlag.UI_LiveLobby:
                case UIFlag.UI_Lobby:
                case UIFlag.UI_Mall:
                case UIFlag.UI_Ranking:
                case UIFlag.UI_SpecialMall:
                case UIFlag.UI_Studio_Create:
                case UIFlag.UI_WeddingHall:
                case UIFlag.UI_ItemBag:
                    return UIFlag.UI_World;
                case UIFlag.UI_Friend:
                    return FriendType.FriendList;
                case UIFlag.UI_Friend_Apply:
                    return new FriendUIApplyData { m_nRoleId = 2, m_strRoleName = "Friend" };
                case UIFlag.UI_Friend_Accept:
                    return new FriendUIAcceptData { m_nRoleId = 2, m_strRoleName = "Friend" };
                case UIFlag.UI_Chat:
                    return new ChatWndParam { m_RoleId = 2, m_Name = "Friend", m_Channel = ChatChannel.Private };
                case UIFlag.UI_MallCart:
                    return new MallCartParam { CartType = CartControl.CartType.Default };
                case UIFlag.UI_Reward:
                    return new RewardWndParam { m_type = RewardWndType.LevelUp, m_str = "2", m_rewards = new List<RewardItemElem>() };
                case UIFlag.UI_ReCharge:
                    return ChargeData.FirstChargeRewardRuleList;
                case UIFlag.UI_Couple_Apply:
                case UIFlag.UI_Couple_Accept:
                    return new CoupleApplyData { m_RoleId = 2, m_RoleName = "Friend" };
                case UIFlag.UI_Couple_AppRes:
                    return new CoupleApplyResData { m_RoleId = 2, m_RoleName = "Friend", m_IsAgree = true };
                case UIFlag.UI_ActivityCenter:
                    return new ActCenWndParam { m_UiId = UIFlag.UI_Activity };
                case UIFlag.UI_TimeEggReward:
                    return new TimeEggRewardWndParam { m_type = OpenEggType.OpenAlone };
                case UIFlag.UI_TimeEggSetting:
                    return new EggParam { m_nRoleID = 2, m_bIsInviter = true, m_CoupleName = "Friend", m_CoupleSex = Sex_Type.Male };
                case UIFlag.UI_GuideDialog:
                    return new GuideDialogInfo { m_strNPCImage = "npc", m_strNPCContent = "Hello" };
                case UIFlag.UI_InfoCard:
                    return new PlayerCardInfo { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_strName = NewPlayer.MainPlayer.RoleAttr.RoleName };
                case UIFlag.UI_Divorce:
                    return false;
                case UIFlag.UI_WeddingBlessCard:
                    return new WeddingBlessCardInfo { m_coupleId = 1, m_maleRoleId = 2, m_maleRoleName = "Groom", m_femaleRoleId = 3, m_femaleRoleName = "Bride" };
                case UIFlag.UI_SendRedEnvelope:
                    return 1u;
                case UIFlag.UI_AllGameSetting:
                    return SettingType.Guide;
            }
            return null;
        }

        // Each window of the screen config opens from the world through UIMgr, as the game's buttons open it, and
        // shows without an exception.
        [Fact]
        public void EveryConfiguredWindowOpensFromTheWorld()
        {
            Assert.True(s_InWorld.Value, "the game did not come into the world:\n" + string.Join("\n", Harness.Log.FindAll(l => l.StartsWith("EXCEPTION") || l.StartsWith("ERROR"))));
            List<string> faults = new List<string>();
            foreach (string line in File.ReadAllLines(Player.FindDataFolder() + "/config/uiwnd.txt"))
            {
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                UIFlag flag = (UIFlag)Enum.Parse(typeof(UIFlag), line.Split('\t')[0]);
                // The login windows come before the world; a studio's window opens on entering the studio.
                if (flag == UIFlag.UI_OwnLogin || flag == UIFlag.UI_CreateRole || flag == UIFlag.UI_Studio_Interior)
                {
                    continue;
                }
                int logged = Harness.Log.Count;
                try
                {
                    UIMgr.ShowUISync(flag, ExDataOf(flag));
                    Harness.Run("wait 0.2");
                }
                catch (Exception e)
                {
                    faults.Add(flag + ": thrown " + e);
                }
                if (!UIMgr.IsUIShowing(flag) || !Array.Exists(UnityEngine.Object.FindObjectsOfType(typeof(UIWnd)), o => ((UIWnd)o).UIID == flag && ((UIWnd)o).gameObject.activeInHierarchy))
                {
                    faults.Add(flag + ": not shown");
                }
                try
                {
                    UIMgr.HideUI(flag);
                    Harness.Run("wait 0.1");
                }
                catch (Exception e)
                {
                    faults.Add(flag + ": hide thrown " + e);
                }
                List<string> log = Harness.Log;
                for (int i = logged; i < log.Count; i++)
                {
                    if (log[i].StartsWith("EXCEPTION"))
                    {
                        faults.Add(flag + ": " + log[i]);
                    }
                }
            }
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }
    }
}
