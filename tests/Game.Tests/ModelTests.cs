// The player model, items and the screen framework: the rules the jobs rest on.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Loader;
using PrideLor.Client.Logic.Quest;
using PrideLor.Client.Network.Quest;
using UnityPlayer;
using Xunit;
using static Game.Tests.Harness;
using Player = UnityPlayer.Player;

namespace Game.Tests
{
    public class ModelTests
    {
        static readonly string s_DataDir = Player.FindDataFolder() + "/";

        // The start screen's button: MainLogic.PrepareLogin shows the account login window through UIMgr.
        [Fact]
        public void TheStartButtonOpensTheLoginWindowThroughUIMgr()
        {
            Harness.Run("wait 1");
            if (Harness.Player.Find("LoginUI") != null) Harness.Run("click LoginUI/m_Collider");
            Harness.Run("wait 1");
            Assert.True(UIMgr.IsUIShowing(UIFlag.UI_OwnLogin));
            Assert.Contains("m_InputAccount input=\"", Harness.Run("tree UI_OwnLogin"));
        }

        [Fact]
        public void ABundleStaysUntilItsLastUserReleasesIt()
        {
            string dir = s_DataDir + "res/UI/Prefab/";
            AssetLoader loader = new AssetLoader();
            loader.InitLoader("file://" + dir, dir, "file://" + dir, dir, ".prefab");

            Drive(loader.LoadAsset("bag_tile", false));
            Drive(loader.LoadAsset("bag_tile", false));
            Drive(loader.LoadAsset("bone", true));
            Assert.NotNull(loader.GetMainAsset("bag_tile"));

            loader.ReleaseAsset("bag_tile");
            Assert.NotNull(loader.GetMainAsset("bag_tile"));
            loader.ReleaseAsset("bag_tile");
            Assert.Null(loader.GetMainAsset("bag_tile"));

            // A resident bundle outlives its users and a release of everything.
            loader.ReleaseAsset("bone");
            loader.ReleaseAllAsset();
            Assert.NotNull(loader.GetMainAsset("bone"));
        }

        static void Drive(System.Collections.IEnumerator itor)
        {
            while (itor.MoveNext())
            {
            }
        }
    }

    // The model in the world, after MainTests has brought a new role in.
    public class ModelWorldTests
    {
        // The world's shop (MainTests brought a new role into the world): the world scene's own click handler opens
        // the mall through UIMgr, and the mall shows the main player's money as the server gave it at login.
        [Fact]
        public void TheWorldsShopOpensTheMallWithTheRolesMoney()
        {
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            Harness.Run("send map_of_World OnShopClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall)));
            PlayerAttr attr = NewPlayer.MainPlayer.RoleAttr;
            Assert.True(attr.Money > 0);
            string tree = Harness.Run("tree UI_Mall");
            Assert.Contains("m_lblGValue label=\"" + attr.Money + "\"", tree);
            Assert.Contains("m_lblMValue label=\"" + attr.Pt + "\"", tree);
            Assert.Contains("m_lblMbindValue label=\"" + attr.PtBind + "\"", tree);
            Harness.Run("click UI_Mall/m_BtnClose");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }
    
        // A cloth of the mall's jacket tab bought comes into the bag where the server puts it; used from the bag (opened
        // by the mall's bag button), it goes onto the body: the worn column holds it at its position, the bag no longer,
        // and the body wears it over what it covers.
        [Fact]
        public void ABoughtClothComesIntoTheBagAndWearingItDressesTheBody()
        {
            Assert.True(Until(() => NewPlayer.MainPlayer != null && MallGoodsData.IsGoodsLoaded));
            NewPlayer player = NewPlayer.MainPlayer;
            Sex_Type sex = player.RoleAttr.IsBoy ? Sex_Type.Male : Sex_Type.Female;
            // One the role has not yet, else (earlier classes bought them) one more of one it has.
            List<MallGood> jackets = MallGoodsData.GetGoodsListByTypeArray(new[] { GoodsType.JACKET }, GoodsCoinCategory.ALL)
                .FindAll(g => g.m_ItemInfo.m_SexNeed == sex || g.m_ItemInfo.m_SexNeed == Sex_Type.None);
            MallGood good = jackets.Find(g => player.RoleItem.GetItemByType(g.m_nType) == null) ?? jackets[0];
            List<CItemBase> had = player.RoleItem.GetItemList(Item_Column.ItemBagColumn_ClothCapsule);
            GoodsBill bill = new GoodsBill();
            bill.Add(good);
            MallUtil.OnBuy(bill, 0);
            CItemBase bought = null;
            Assert.True(Until(() => (bought = player.RoleItem.GetItemList(Item_Column.ItemBagColumn_ClothCapsule).Find(i => i.ItemInfo.m_nType == good.m_nType && !had.Exists(h => h.m_nIndex == i.m_nIndex))) != null));
            Assert.Equal((ushort)Item_Column.ItemBagColumn_ClothCapsule, bought.m_nColumn);
            Assert.Same(bought, player.RoleItem.GetItemByPos(Item_Column.ItemBagColumn_ClothCapsule, bought.m_nIndex));

            if (!UIMgr.IsUIShowing(UIFlag.UI_Mall)) Harness.Run("send map_of_World OnShopClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall)));
            Harness.Run("click UI_Mall/m_BtnItemBag");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ItemBag)));
            // Its tile on the bag's jacket page (the cloths of the role's teaching style and of earlier classes fill
            // the first page of all) shows its name; chosen, the bag names it too.
            Harness.Run("click UI_ItemBag/m_Filters/JACKET");
            Assert.True(Until(() => Harness.Run("tree UI_ItemBag/m_ItemGrid").Contains("m_NameLabel label=\"" + good.m_ItemInfo.m_strName + "\"")));
            Harness.Player.Find("UI_ItemBag").GetComponent<ItemBagControl>().OnClickItem(bought);
            Assert.Contains("m_ItemName label=\"" + good.m_ItemInfo.m_strName + "\"", Harness.Run("tree UI_ItemBag"));
            Harness.Run("click UI_ItemBag/m_BtnUse");
            ItemCloth_Type pos = (ItemCloth_Type)good.m_ItemInfo.GetClothPos();
            Assert.True(Until(() => player.RoleItem.GetItemByPos(Item_Column.ItemPlayerColumn_ClothCapsule, (ushort)pos) != null));
            Assert.Equal(good.m_nType, player.RoleItem.GetCurrentEquip(pos).ItemInfo.m_nType);
            Assert.True(Until(() => ((CEquipItem)player.RoleItem.GetItemByPos(Item_Column.ItemBagColumn_ClothCapsule, bought.m_nIndex)).IsEquiped));

            // Back through the mall into the world.
            Harness.Run("click UI_ItemBag/m_BtnClose");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall)));
            Harness.Run("click UI_Mall/m_BtnClose");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));

            // Back in the world the body wears it, and nothing at the positions it covers.
            string body = Harness.Run("tree " + player.name + "/Body");
            Assert.Contains(good.m_ItemInfo.m_strIcon + ".clh", body);
            foreach (ItemCloth_Type covered in good.m_ItemInfo.ExcludeItems)
            {
                CEquipItem under = player.RoleItem.GetCurrentEquip(covered);
                if (covered != pos && under != null) Assert.DoesNotContain(under.ItemInfo.m_strIcon + ".clh", body);
            }
        }
    
        // Goods of one kind that are not worn pile up in one bag slot as the server counts them, and the bag's use
        // button takes one off the pile.
        [Fact]
        public void BoughtPropsPileUpInOneSlotAndUsingOneTakesOneOff()
        {
            Assert.True(Until(() => NewPlayer.MainPlayer != null && MallGoodsData.IsGoodsLoaded));
            PlayerItem items = NewPlayer.MainPlayer.RoleItem;
            MallGood good = MallGoodsData.GetGoodsListByTypeArray(new[] { GoodsType.PROPS }, GoodsCoinCategory.ALL)
                .Find(g => !g.m_ItemInfo.IsEquip());
            Assert.NotNull(good);
            uint nHad = items.GetItemTotalCount(good.m_nType);
            GoodsBill bill = new GoodsBill();
            bill.Add(good);
            MallUtil.OnBuy(bill, 0);
            Assert.True(Until(() => items.GetItemTotalCount(good.m_nType) > nHad));
            uint nOne = items.GetItemTotalCount(good.m_nType) - nHad;
            MallUtil.OnBuy(bill, 0);
            Assert.True(Until(() => items.GetItemTotalCount(good.m_nType) == nHad + 2 * nOne));
            CItemBase pile = items.GetItemByType(good.m_nType);
            Assert.Single(items.GetItemList((Item_Column)pile.m_nColumn), i => i.ItemInfo.m_nType == good.m_nType);

            Harness.Run("send map_of_World OnShopClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall)));
            Harness.Run("click UI_Mall/m_BtnItemBag");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ItemBag)));
            // The hair tab leaves the pile out, the props tab shows it again.
            string tile = "m_NameLabel label=\"" + good.m_ItemInfo.m_strName + "\"";
            Harness.Run("click UI_ItemBag/m_Filters/PROPS");
            Assert.True(Until(() => Harness.Run("tree UI_ItemBag/m_ItemGrid").Contains(tile)));
            Harness.Run("click UI_ItemBag/m_Filters/HAIR");
            Assert.True(Until(() => !Harness.Run("tree UI_ItemBag/m_ItemGrid").Contains(tile)));
            Harness.Run("click UI_ItemBag/m_Filters/PROPS");
            Assert.True(Until(() => Harness.Run("tree UI_ItemBag/m_ItemGrid").Contains(tile)));
            Harness.Player.Find("UI_ItemBag").GetComponent<ItemBagControl>().OnClickItem(pile);
            Harness.Run("click UI_ItemBag/m_BtnUse");
            Assert.True(Until(() => items.GetItemTotalCount(good.m_nType) == nHad + 2 * nOne - 1));

            Harness.Run("click UI_ItemBag/m_BtnClose");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall)));
            Harness.Run("click UI_Mall/m_BtnClose");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // The change-constellation window (the info card's sign opens it): its date button asks the phone's date picker
        // (no device: the activity's call does nothing); the picker's answers, played by send, show as the birthday and
        // its sign; confirmed, the server keeps it and the role's sign is the one the window showed (Pisces, numbered as
        // the game does).
        [Fact]
        public void ABirthdayPickedOnThePhoneChangesTheRolesSign()
        {
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            int nLog = Harness.Log.Count;
            Harness.Run("click UI_World/m_PersonalBoard/m_BoardBtn");
            Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_Constellation");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ChangeConstellation)));
            Harness.Run("click UI_ChangeConstellation/m_BtnChangeDate");
            Harness.Run("send UI_ChangeConstellation GetAndroidMsgDay 7");
            Harness.Run("send UI_ChangeConstellation GetAndroidMsgMonth 3");
            Harness.Run("send UI_ChangeConstellation GetAndroidMsgYear 1995");
            Assert.Contains("m_LabelMonth label=\"03\"", Harness.Run("tree UI_ChangeConstellation"));
            string strSign = Harness.Player.Find("UI_ChangeConstellation/m_IconCons").GetComponent<UISprite>().spriteName;
            Harness.Run("click UI_ChangeConstellation/m_BtnOK");
            Harness.Run("click TipsBoxControl/m_YesButton");
            PlayerAttr attr = NewPlayer.MainPlayer.RoleAttr;
            Assert.True(Until(() => attr.Birthday == "19950307"));
            Assert.Equal(1, attr.Constellation);
            Assert.Equal("xingzuo_" + (attr.Constellation + 2), strSign);
            Assert.Equal("19950307", Harness.Server.World.FindRole(attr.RoleID).m_strBirthday);
            Harness.Run("click TipsBoxControl/m_OkButton");
            NoExceptionSince(nLog);
        }

        // The photo button takes a photo; the end of the capture effect (an event the game adds to its clip) opens the
        // community sharing screen with it, which its close button closes; twice.
        [Fact]
        public void APhotoOpensTheCommunitySharingScreen()
        {
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            int nLog = Harness.Log.Count;
            for (int i = 0; i < 2; i++)
            {
                Harness.Run("click PhotoCaptureControl/m_PhotoIcon");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_CommunitySharing)));
                Harness.Run("click UI_CommunitySharing/m_BtnClose");
                Assert.False(UIMgr.IsUIShowing(UIFlag.UI_CommunitySharing));
            }
            NoExceptionSince(nLog);
        }

        // The mission window (the info card's quest button) lists the quests the server sent at world entry, a row's check
        // box lighting its name; a photo finishes "Meet the Guide", whose reward the window's button takes; a second tap
        // of a double tap is refused with the game's tip.
        [Fact]
        public void TheMissionListShowsItsQuestsAndAFinishedOnesRewardIsTaken()
        {
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            Harness.Run("click UI_World/m_PersonalBoard/m_BoardBtn");
            Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_BtnQuest");
            Assert.True(Until(() => Harness.Run("tree UI_Quest/m_ItemList").Contains("m_txtName label=\"First Steps\"")));
            // The main tab's two rows: a row's check box lights its name and dims the other's.
            foreach (int id in new[] { 4, 1 })
            {
                Harness.Run("click UI_Quest/m_ItemList/m_selfGrid/" + id + "/m_CheckBoxEx");
                Assert.Equal(UnityEngine.Color.white, Harness.Player.Find("UI_Quest/m_ItemList/m_selfGrid/" + id + "/m_txtName").GetComponent<UILabel>().color);
                Assert.NotEqual(UnityEngine.Color.white, Harness.Player.Find("UI_Quest/m_ItemList/m_selfGrid/" + (5 - id) + "/m_txtName").GetComponent<UILabel>().color);
            }
            Harness.Run("click PhotoCaptureControl/m_PhotoIcon");
            Assert.True(Until(() => QuestData.GetQuestByID(3) != null && QuestData.GetQuestByID(3).m_nState == 4));
            Harness.Run("click UI_CommunitySharing/m_BtnClose");
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            Harness.Run("click UI_Quest/m_KindGroup/m_KindNodes1");
            Harness.Run("click UI_Quest/m_ItemList/m_selfGrid/3");
            // A double tap: the second comes before the server's answer turns the button off.
            int nFrames = Harness.Player.FramesPerCommand;
            Harness.Player.FramesPerCommand = 0;
            Harness.Run("click UI_Quest/m_DataPart/m_btnReward");
            Harness.Player.FramesPerCommand = nFrames;
            Harness.Run("click UI_Quest/m_DataPart/m_btnReward");
            Assert.True(Until(() => QuestData.GetQuestByID(3) != null && QuestData.GetQuestByID(3).m_nState == 5));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 300));
            Assert.True(Until(() => Harness.Player.Find("TipsBoxControl") != null));
            Assert.Contains("You took this reward already.", Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_Quest/m_BtnClose");
        }

        // The sign-in window shows the round's seven days; a tap on today's signs it (the award's tip), after which it
        // shows signed, and so it does when the window opens again, the next day not yet to sign; a tap on it signs
        // nothing.
        [Fact]
        public void TodaysSignInIsTakenAndTheNextDayShowsNext()
        {
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            int nLog = Harness.Log.Count;
            const string day = "UI_Signin/m_ItemList/m_ItemsGrid/m_Preb(Clone)";
            Harness.Run("click UI_World/m_BtnSignin");
            Assert.True(Until(() => Harness.Player.Find(day + "[6]") != null));
            Assert.NotNull(Harness.Player.Find(day + "/m_Signin"));
            Harness.Run("click " + day);
            Assert.True(Until(() => Harness.Player.Find("TipsBoxControl") != null));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.NotNull(Harness.Player.Find(day + "/m_Signed"));
            UIMgr.HideUI(UIFlag.UI_Signin);

            Harness.Run("click UI_World/m_BtnSignin");
            Assert.True(Until(() => Harness.Player.Find(day + "[6]") != null));
            Assert.NotNull(Harness.Player.Find(day + "/m_Signed"));
            Assert.Equal(SigninState.NotYet, SigninData.m_DailyStates[1]);
            int nChecks = Harness.ServerLog.FindAll(l => l.EndsWith("<- GameMsg_C2S_Check")).Count;
            Harness.Run("click " + day + "[2]");
            Harness.Run("wait 1");
            Assert.Equal(nChecks, Harness.ServerLog.FindAll(l => l.EndsWith("<- GameMsg_C2S_Check")).Count);
            Assert.Null(Harness.Player.Find(day + "[1]/m_Signed"));
            // The help button shows the round's rules, and its close hides them.
            Harness.Run("click UI_Signin/m_BtnHelp");
            Assert.Contains("m_lblHelpText label=\"" + SigninData.m_HelpText + "\"", Harness.Run("tree UI_Signin/m_HelpContent"));
            Assert.NotEmpty(SigninData.m_HelpText);
            Harness.Run("click UI_Signin/m_HelpContent/m_BtnCloseHelp");
            Assert.Null(Harness.Player.Find("UI_Signin/m_HelpContent"));
            UIMgr.HideUI(UIFlag.UI_Signin);
            NoExceptionSince(nLog);
        }

        // A day of the seven-day quests is chosen by tapping it: its checkbox alone is on and the window shows its
        // quest; its reward, a later day's, takes no tap, and its claim is refused with the game's tip.
        [Fact]
        public void AFresherQuestDayIsChosenByTappingIt()
        {
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            const string days = "UI_FresherQuest/mFresherQuestList/m_SelfGrid/m_ItemPrefab(Clone)";
            Harness.Run("click UI_World/m_BtnFresherQuest");
            Assert.True(Until(() => Harness.Player.Find(days + "[6]") != null));
            Harness.Run("click " + days + "[1]");
            string tree = Harness.Run("tree UI_FresherQuest/mFresherQuestList");
            Assert.Contains("m_ItemPrefab(Clone)[1] checkbox=on", tree);
            Assert.Contains("m_ItemPrefab(Clone) checkbox=off", tree);
            Assert.Contains("m_TargetTxtLabel label=\"Day 2: finish 2 songs.\"", Harness.Run("tree UI_FresherQuest"));
            Assert.Contains("takes no tap", Harness.Run("click UI_FresherQuest/m_BtnGetReward"));
            MainLogic.SendMsg(new GameMsg_C2S_GetFresherQuestReward { m_nQuestID = 2 });
            Assert.True(Until(() => Harness.Run("tree TipsBoxControl").Contains("That day has not come yet.")));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_FresherQuest/m_BtnClose");
        }

        // In the pet room an incubating egg is sped up (the tip's Yes); the server's answer plays the egg's animation,
        // whose clip is a blank one (the egg art is missing), with no exception; the hatched egg is opened.
        [Fact]
        public void AnEggSpedUpInThePetRoomThrowsNothing()
        {
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            GameServer.Role role = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleID);
            lock (Harness.Server.Lock)
            {
                CItemBase egg = Harness.Server.World.GiveItem(role, 34001, 1, -1);
                GameServer.Areas.ItemsArea.SendSlot(Harness.Server.SessionOf(role.m_nRoleID), (Item_Column)egg.m_nColumn, egg.m_nIndex, egg, 0);
            }
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemByType(34001) != null));
            MainLogic.SendMsg(new PrideLor.Client.Network.Pet.GameMsg_C2S_PetStartIncubation { m_nIndex = role.FindItem(34001).m_nIndex });
            Assert.True(Until(() => role.Get<GameServer.Areas.PetHouse>().m_nEgg == 34001));
            int nLog = Harness.Log.Count;
            Harness.Run("send map_of_World OnPetsClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_PetRoom)));
            PetScene scene = CSceneBehaviour.Current.GetComponent<PetScene>();
            Assert.True(Until(() => scene.IsIncubating));
            Harness.Run("send " + scene.name + " OnClickHatchSpeedUp");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Until(() => Harness.Run("tree TipsBoxControl").Contains("m_OkButton")));
            Harness.Run("click TipsBoxControl/m_OkButton");
            NoExceptionSince(nLog);
            int nPets = role.Get<GameServer.Areas.PetHouse>().m_Pets.Count;
            Harness.Run("send " + scene.name + " OnClickOpenEgg");
            Assert.True(Until(() => role.Get<GameServer.Areas.PetHouse>().m_Pets.Count == nPets + 1));
            Harness.Run("click UI_PetRoom/m_BtnBack");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // Recharging is on: the mall's recharge button opens the first recharge's window, whose details show the
        // tiers (the open one from its lower bound); a payment goes to the platform's billing, which answers unpaid: no M-coins come.
        [Fact]
        public void TheRechargeScreensShowTheirTiersAndAPaymentStaysUnpaid()
        {
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            Harness.Run("send map_of_World OnShopClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall)));
            uint nPt = NewPlayer.MainPlayer.RoleAttr.Pt;
            Harness.Run("click UI_Mall/m_RechargeBtn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_FirstRecharge)));
            Harness.Run("click UI_FirstRecharge/m_BtnDetail");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ReCharge)));
            Assert.Equal(2, PrideLor.Client.Logic.Charge.ChargeData.FirstChargeRewardRuleList.Count);
            // The last tier, with no upper bound, shows from its lower bound.
            string open = SystemTips.GetTipsContent("Recharge_Reward_Range") + SystemTips.GetTipsContent("Recharge_RewardRuleRange", string.Empty, "300" + SystemTips.GetTipsContent("Goods_Mcoin"));
            Assert.True(Until(() => Harness.Run("tree UI_ReCharge/m_RewardRuleList/m_SimpleGride/m_RuleItemPrefab(Clone)[1]").Contains("m_RangeDesLabel label=\"" + open + "\"")));
            int nLog = Harness.Log.Count;
            Harness.Run("click UI_ReCharge/m_BtnRecharge");
            Assert.Contains("PlatformSDK: Recharge not available", Harness.Log.GetRange(nLog, Harness.Log.Count - nLog));
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_FirstRecharge));
            Harness.Run("wait 1");
            Assert.Equal(nPt, NewPlayer.MainPlayer.RoleAttr.Pt);
            Harness.Run("click UI_Mall/m_BtnClose");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // The pet room's guide, which the board's my-pet button asks for first, played by tap from the room's first word
        // to its end (the egg's tips box, a kitty egg hatched free, my pets), which the server keeps for the next login
        // and which lets the board's my-pet button through; then a puppy egg, too high for the incubator (the game's tip), hatches after the incubator's level-up.
        [Fact]
        public void ThePetGuideIsPlayedToItsEndAndAHigherEggHatchesAfterALevelUp()
        {
            Assert.True(EnterWorld("Guide" + Environment.ProcessId));
            GameServer.Role role = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleID);
            GameServer.Areas.PetHouse house = role.Get<GameServer.Areas.PetHouse>();
            byte nStep = house.m_nGuideStep;
            ushort nLevel = house.m_nIncubatorLevel;
            uint nPt = role.m_nPt, nMoney = role.m_nMoney;
            lock (Harness.Server.Lock)
            {
                GameServer.Session session = Harness.Server.SessionOf(role.m_nRoleID);
                house.m_nGuideStep = 0;
                house.m_nIncubatorLevel = 1;
                house.m_nGrids = house.m_Pets.Count + 2;
                foreach (uint nEgg in new uint[] { 34001, 34002 })
                {
                    CItemBase egg = Harness.Server.World.GiveItem(role, nEgg, 1, -1);
                    GameServer.Areas.ItemsArea.SendSlot(session, (Item_Column)egg.m_nColumn, egg.m_nIndex, egg, 0);
                }
                role.m_nPt += 2000;
                session.Send(new GameMsg_S2C_RefreshPt { nPt = role.m_nPt, m_nMCoinCount = GameServer.Areas.RoleArea.RechargedPt });
            }
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemByType(34002) != null));
            PetGuideData.CleanPetGuideData();
            int nLog = Harness.Log.Count;
            // The board's pet button first asks for the guide, and its Yes leads to the pet room.
            Harness.OpenBoard();
            Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_BtnFriendPet");
            Assert.Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("PetGuide_NotFinish"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Until(() => Harness.Player.Find("UI_PetRoom/m_helpBtnDock/UI_PetGuide") != null));
            string scene = CSceneBehaviour.Current.name;
            foreach (string step in new string[] { "click UI_PetRoom/m_BtnHelp", "click UI_PetGuide", "click UI_PetRoom/m_ScaleNode/m_BtnCloseHelp",
                "click TipsBoxControl/m_OkButton", "click UI_PetRoom/m_centerGuideDock/UI_PetGuide", "send " + scene + " OnClickHatch",
                "send " + scene + " FinishAnimationHatch", "click UI_PetHatchEgg/m_hatchEggList/m_Grid/m_EggPrefab(Clone)", "wait 0.5",
                "send " + scene + " OnClickHatchBeginHatch", "click TipsBoxControl/m_YesButton", "click UI_PetGuide", "click UI_PetGuide",
                "send " + scene + " OnClickHatchSpeedUp", "click TipsBoxControl/m_YesButton", "click TipsBoxControl/m_OkButton",
                "send " + scene + " OnClickOpenEgg", "click UI_PetHatchEgg/m_arrOpenEggNodes0/m_BtnSureGetPet", "click UI_PetHatchEgg/m_BtnClose",
                "send " + scene + " FinishReturnRoom", "send " + scene + " OnClickPetSystem", "send " + scene + " FinishAnimationPetSystem",
                "click UI_PetSystem/m_PetInfoListControl/m_PetInfoList/m_PetGrid/m_CellPrefab(Clone)/m_SimpleGrid/m_GoInfoPrefab(Clone)",
                "click UI_PetSystem/m_BtnCarry", "click TipsBoxControl/m_OkButton", "click UI_PetSystem/m_BtnClose", "send " + scene + " FinishReturnRoom" })
            {
                Harness.Run(step);
            }
            Assert.Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("PetGuide_Other1"), Harness.Run("tree UI_PetGuide"));
            Harness.Run("click UI_PetGuide");
            Harness.Run("click UI_PetGuide");
            Assert.True(Until(() => PetGuideData.CheckPetGuideFinish() && house.m_nGuideStep == (byte)PetGuideData.PetGuideStep.MAX));
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_PetGuide));
            PrideLor.Client.Network.Login.GameMsg_S2C_CreateRoleSuc login = new PrideLor.Client.Network.Login.GameMsg_S2C_CreateRoleSuc();
            lock (Harness.Server.Lock)
            {
                login.m_PacketBuffers = Harness.Server.MakeLoginPackets(role);
            }
            PetGuideData.CleanPetGuideData();
            PetData.SerializePetCommonInfo(login);
            Assert.True(PetGuideData.CheckPetGuideFinish());

            Harness.Run("send " + scene + " OnClickHatch");
            Harness.Run("send " + scene + " FinishAnimationHatch");
            Harness.Run("click UI_PetHatchEgg/m_hatchEggList/m_Grid/m_EggPrefab(Clone)");
            Harness.Run("wait 0.5");
            Harness.Run("send " + scene + " OnClickHatchBeginHatch");
            Assert.Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_BeginHatch_LevelLow"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("send " + scene + " OnClickHatchLevelUp");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Until(() => house.m_nIncubatorLevel == 2 && Harness.Run("tree TipsBoxControl").Contains("m_OkButton")));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("send " + scene + " OnClickHatchBeginHatch");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Until(() => house.m_nEgg == 34002));
            NoExceptionSince(nLog);

            Harness.Run("click UI_PetHatchEgg/m_BtnClose");
            Harness.Run("send " + scene + " FinishReturnRoom");
            Harness.Run("click UI_PetRoom/m_BtnBack");
            Assert.True(Until(() => InWorld() && UIMgr.IsUIShowing(UIFlag.UI_World)));
            Harness.OpenBoard();
            Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_BtnFriendPet");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_PetSystem)));
            Harness.Run("click UI_PetSystem/m_BtnClose");
            lock (Harness.Server.Lock)
            {
                house.m_nGuideStep = nStep;
                house.m_nIncubatorLevel = nLevel;
                house.m_nEgg = 0;
                role.m_nPt = nPt;
                role.m_nMoney = nMoney;
                Harness.Server.SessionOf(role.m_nRoleID).Send(new GameMsg_S2C_RefreshPt { nPt = nPt, m_nMCoinCount = GameServer.Areas.RoleArea.RechargedPt });
                Harness.Server.SessionOf(role.m_nRoleID).Send(new GameMsg_S2C_RefreshMoney { nMoney = nMoney });
            }
        }
}
}
