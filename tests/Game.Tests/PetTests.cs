// The pets' care and the role's cloths from the game's own windows against the server stand-in: the role in the world
// hatches its pets through the game's messages, then the feeding, quality, upgrade and skill windows send their
// requests and take the answers (the library comes through MainLogic's handlers); the bag wears and takes off a cloth,
// and the cloth effect window levels an effect up and puts a seal's effect on a cloth; the security questions are set
// from their window, the role switches lines from the ceremony notice, the star-sign answers reach the server; on the
// wire (ServerTests' clients), a heart beat match's partners pick each other and a pet's mood reaches the room.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using GameServer;
using GameServer.Areas;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Room;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class PetTests
    {
        // The game in the world (as an earlier test left it, else logged in now with a role made on the wire).
        static readonly Lazy<bool> s_InWorld = new Lazy<bool>(() => EnterWorld("Pets" + Environment.ProcessId));

        static Role ServerRole { get { return Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleID); } }

        // What the test hands the role on the server (items, money), told to the game as the server tells it.
        static void Give(uint nType, int nCount)
        {
            uint nHeld = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(nType);
            lock (Harness.Server.Lock)
            {
                Session session = Harness.Server.SessionOf(ServerRole.m_nRoleID);
                CItemBase item = Harness.Server.World.GiveItem(ServerRole, nType, (ushort)nCount, -1);
                ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                ServerRole.m_nMoney += 20000;
                ServerRole.m_nPt += 5000;
                ServerRole.m_nPtBind += 1000;
                session.Send(new GameMsg_S2C_RefreshMoney { nMoney = ServerRole.m_nMoney });
                session.Send(new GameMsg_S2C_RefreshPt { nPt = ServerRole.m_nPt, m_nMCoinCount = RoleArea.RechargedPt });
                session.Send(new GameMsg_S2C_RefreshPtBind { nPtBind = ServerRole.m_nPtBind });
            }
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(nType) >= nHeld + nCount));
        }

        // The role's gold, M-coins and bound M-coins set on the server and told to the game.
        static void Purse(uint nMoney, uint nPt, uint nPtBind)
        {
            lock (Harness.Server.Lock)
            {
                Session session = Harness.Server.SessionOf(ServerRole.m_nRoleID);
                ServerRole.m_nMoney = nMoney;
                ServerRole.m_nPt = nPt;
                ServerRole.m_nPtBind = nPtBind;
                session.Send(new GameMsg_S2C_RefreshMoney { nMoney = nMoney });
                session.Send(new GameMsg_S2C_RefreshPt { nPt = nPt, m_nMCoinCount = RoleArea.RechargedPt });
                session.Send(new GameMsg_S2C_RefreshPtBind { nPtBind = nPtBind });
            }
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney && NewPlayer.MainPlayer.RoleAttr.Pt == nPt && NewPlayer.MainPlayer.RoleAttr.PtBind == nPtBind));
        }

        static string Trace()
        {
            List<string> log = Harness.ServerLog;
            return string.Join("\n", log.GetRange(Math.Max(0, log.Count - 15), Math.Min(15, log.Count))) + "\n" + string.Join("\n", Harness.Log.FindAll(l => l.StartsWith("EXCEPTION")));
        }

        // A window's part as its prefab wired it (a private serialized field).
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        static uint Held(uint nType) { return NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(nType); }

        // A pet hatched from the egg through the game's incubator messages, then carried.
        static PetBaseInfo Hatch(uint nEgg)
        {
            Assert.True(s_InWorld.Value);
            Give(nEgg, 1);
            PetHouse house = ServerRole.Get<PetHouse>();
            if (house.m_Pets.Count >= house.m_nGrids)
            {
                MainLogic.SendMsg(new GameMsg_C2S_RequestUnlockPetGrid { m_nRequestCount = 1 });
                Assert.True(Pump(() => house.m_Pets.Count < house.m_nGrids));
            }
            if (PetData.GetEggInfo(nEgg).m_nNeedIncubationLevel > house.m_nIncubatorLevel)
            {
                MainLogic.SendMsg(new GameMsg_C2S_PetIncubatorLevelUp());
            }
            int nPets = house.m_Pets.Count;
            MainLogic.SendMsg(new GameMsg_C2S_PetStartIncubation { m_nIndex = ServerRole.FindItem(nEgg).m_nIndex });
            Assert.True(Pump(() => house.m_nEgg == nEgg), Trace());
            MainLogic.SendMsg(new GameMsg_C2S_PetIncubationSpeedUp());
            MainLogic.SendMsg(new GameMsg_C2S_PetOpenEgg());
            Assert.True(Pump(() => house.m_Pets.Count > nPets));
            return Carry(house.m_Pets[nPets].m_nPetID);
        }

        static PetBaseInfo Carry(uint nPetID)
        {
            MainLogic.SendMsg(new GameMsg_C2S_RequestChangeCarryPet { m_nNewPetID = nPetID, m_nSceneID = (byte)NewPlayer.MainPlayer.CurrentStyle });
            Assert.True(Pump(() => PetData.CurrentCarryPetID == nPetID));
            return PetData.m_PetInfoCurrentCarry;
        }

        static readonly Lazy<uint> s_Kitty = new Lazy<uint>(() => Hatch(34001).m_nPetID);

        // Feeds the carried pet up to its level cap through the game's feeding message.
        static void FeedToTheCap()
        {
            PetBaseInfo pet = PetData.m_PetInfoCurrentCarry;
            int nFood = (pet.m_nPetMaxLevel * (pet.m_nPetMaxLevel + 1) / 2) * 100 / 50 + 1;
            Give(34101, nFood);
            MainLogic.SendMsg(new GameMsg_C2S_RequestFeeding { m_nFeedPetID = pet.m_nPetID, m_nFeedItemID = 34101, m_nFeedItemCount = nFood });
            Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.m_nPetLevel == PetData.m_PetInfoCurrentCarry.m_nPetMaxLevel));
        }

        // The world's window up (a line switch just before may still be bringing it up; a window opened meanwhile does
        // not show).
        static void WorldUp()
        {
            Assert.True(Pump(() => InWorld() && UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // A device of the pet room tapped from the world (OnClickFeeding, ...): the camera's move to it ends and its
        // window opens.
        static GameObject RoomWindow(string device, UIFlag flag)
        {
            WorldUp();
            Harness.Run("send map_of_World OnPetsClick");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_PetRoom)), Trace());
            Harness.Run("send pet_room OnClick" + device);
            Harness.Run("send pet_room FinishAnimation" + device);
            Assert.True(Pump(() => UIMgr.IsUIShowing(flag)), Trace());
            return Harness.Player.Find(flag.ToString());
        }

        // The pet room's window closed (if still up), the move back to the room, and the room's back to the world.
        static void BackToWorld(UIFlag flag)
        {
            if (UIMgr.IsUIShowing(flag)) Harness.Run("click " + flag + "/m_BtnClose");
            Harness.Run("send pet_room FinishReturnRoom");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_PetRoom)));
            Harness.Run("click UI_PetRoom/m_BtnBack");
            WorldUp();
        }

        // The feeding window: an exp food chosen from the Exp tab's list (its count 1), then tapped again for a count of
        // 2, leaves the bag and the pet grows a level (the kitty is no water pet, so each fish snack gives the food's
        // plain exp).
        [Fact]
        public void FeedingFromTheWindowTakesTheFoodAndTheKittyGrows()
        {
            PetBaseInfo pet = Carry(s_Kitty.Value);
            ushort nLevel = pet.m_nPetLevel;
            Give(34101, 2);
            uint nHeld = Held(34101);
            RoomWindow("Feeding", UIFlag.UI_PetFeeding);
            Assert.True(Pump(() => Harness.Run("tree UI_PetFeeding/m_FeedingList").Contains("label=\"Fish Snack\"")));
            Harness.Run("click UI_PetFeeding/m_FeedingList/m_FeedGrid/m_CellPrefab(Clone)/m_SimpleGrid/m_GoItemPrefab(Clone)");
            Harness.Run("click UI_PetFeeding/m_PetInputNumControl/m_BtnConfirm");
            Assert.Contains("label=\"x1\"", Harness.Run("tree UI_PetFeeding/m_LabelCurItemCount"));
            Harness.Run("click UI_PetFeeding/m_ItemChoosed");
            Harness.Run("type UI_PetFeeding/m_PetInputNumControl/m_InputNum 2");
            Harness.Run("click UI_PetFeeding/m_PetInputNumControl/m_BtnConfirm");
            Harness.Run("click UI_PetFeeding/m_BtnFeeding");
            Assert.True(Pump(() => Held(34101) == nHeld - 2));
            Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.m_nPetLevel == nLevel + 1));
            BackToWorld(UIFlag.UI_PetFeeding);
        }

        // Endurance food on a pet whose endurance is full is refused and stays in the bag.
        [Fact]
        public void AFullPetIsNotGivenEnduranceFood()
        {
            PetBaseInfo pet = Carry(s_Kitty.Value);
            Assert.Equal(pet.m_nPetMaxEndurance, pet.m_nPetCurEndurance);
            Give(34103, 1);
            uint nHeld = Held(34103);
            MainLogic.SendMsg(new GameMsg_C2S_RequestFeeding { m_nFeedPetID = pet.m_nPetID, m_nFeedItemID = 34103, m_nFeedItemCount = 1 });
            Harness.Run("wait 0.5");
            Assert.Equal(nHeld, Held(34103));
        }

        // The quality window asks for the stones and gold of the pet's next quality; at the level cap the kitty
        // rises a quality for them. Without the stones it is refused.
        [Fact]
        public void AKittyAtItsCapRisesAQualityFromTheWindow()
        {
            PetBaseInfo pet = Hatch(34001);
            FeedToTheCap();
            MainLogic.SendMsg(new GameMsg_C2S_RequestImproveQuality { m_nImprovePetID = pet.m_nPetID });
            Harness.Run("wait 0.5");
            Assert.Equal(1, PetData.m_PetInfoCurrentCarry.m_nPetQuality);

            Give(34201, 1);
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            GameObject wnd = RoomWindow("Quality", UIFlag.UI_PetImproveQuality);
            Assert.True(Pump(() => Harness.Run("tree UI_PetImproveQuality").Contains("m_BtnImprove button=on")));
            wnd.SendMessage("DoImprove");
            Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.m_nPetQuality == 2));
            Assert.Equal(0u, Held(34201));
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney - 1000));
            BackToWorld(UIFlag.UI_PetImproveQuality);
        }
        // The upgrade window: a puppy of the top quality at its cap goes up a stage for the crystal, the bound
        // M-coins and the two charms that make it certain.
        [Fact]
        public void ATopQualityPuppyIsUpgradedFromTheWindow()
        {
            PetBaseInfo pet = Hatch(34002);
            for (byte nQuality = 1; nQuality < 4; nQuality++)
            {
                FeedToTheCap();
                Give(34201, nQuality);
                MainLogic.SendMsg(new GameMsg_C2S_RequestImproveQuality { m_nImprovePetID = pet.m_nPetID });
                Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.m_nPetQuality == nQuality + 1));
            }
            FeedToTheCap();
            Give(34202, 1);
            Give(34203, 2);
            uint nBound = NewPlayer.MainPlayer.RoleAttr.PtBind;
            GameObject wnd = RoomWindow("Upgrade", UIFlag.UI_PetUpgrade);
            Assert.True(Pump(() => Harness.Run("tree UI_PetUpgrade").Contains("m_BtnUpgrade button=on")));
            wnd.SendMessage("RequestUseItem", 2);
            wnd.SendMessage("DoUpgrade");
            Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.m_nPetUpgradeProgress == 1));
            Assert.Equal(0u, Held(34202) + Held(34203));
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.PtBind == nBound - 50));
            BackToWorld(UIFlag.UI_PetUpgrade);
        }

        // The skill window: the dance tab's skill and the fight tab's, each tapped in its list, are trained a level for
        // their gold; without the gold the game asks whether to try anyway (no). The rule's button shows the rule.
        [Fact]
        public void TheSkillWindowTrainsADanceAndAFightSkill()
        {
            PetBaseInfo pet = Hatch(34001);
            RoomWindow("Skill", UIFlag.UI_PetSkillTraining);
            const string page = "UI_PetSkillTraining/m_SkillTrainingControl/";
            foreach (List<PetSkillInfo> skills in new List<PetSkillInfo>[] { pet.m_listDanceSkill, pet.m_listFightSkill })
            {
                Harness.Run("click " + page + (skills == pet.m_listDanceSkill ? "m_CheckboxDanceSkill" : "m_CheckboxFightSkill"));
                Assert.True(Pump(() => Harness.Run("tree " + page + "m_SkillListControl").Contains("label=\"" + skills[0].m_strSkillName + "\"")));
                Harness.Run("click " + page + "m_SkillListControl/m_SimpleGrid/m_GoSkillPrefab(Clone)");
                uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
                Harness.Run("click " + page + "m_BtnTraining");
                Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.GetSkillInfoByID(skills[0].m_nSkillID).m_nSkillCurLevel == 2), Trace());
                Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney - 200));
                Harness.Run("click TipsBoxControl/m_OkButton");
            }
            Purse(100, 0, 0);
            Harness.Run("click " + page + "m_BtnTraining");
            Assert.Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_NotEnoughGlodCoin", string.Empty, "300"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_NoButton");
            Purse(20000, 5000, 1000);
            Harness.Run("click UI_PetSkillTraining/m_BtnRule");
            Assert.Contains("Training raises a skill a level", Harness.Run("tree UI_PetSkillTraining/m_SkillRule"));
            Harness.Run("click UI_PetSkillTraining/m_SkillRule/m_BtnClose");
            Harness.Run("click UI_PetSkillTraining/m_BtnClose");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_PetSkillTraining));
            BackToWorld(UIFlag.UI_PetSkillTraining);
        }

        // The skill window: a dance skill one level below its top (level 4 of 5) may still be trained; the button is on
        // and a click takes it to the top, where the window shows level 5.
        [Fact]
        public void ASkillOneLevelBelowItsTopIsTrainedToTheTop()
        {
            PetBaseInfo pet = Hatch(34001);
            ushort nSkillID = pet.m_listDanceSkill[0].m_nSkillID;
            lock (Harness.Server.Lock)
            {
                PetSkillInfo skill = ServerRole.Get<PetHouse>().m_Pets.Find(p => p.m_nPetID == pet.m_nPetID).GetSkillInfoByID(nSkillID);
                skill.m_nSkillCurLevel = (ushort)(skill.m_nSkillMaxLevel - 1);
                skill.m_nUpdateMoneyCount = 200u * skill.m_nSkillCurLevel;
            }
            Carry(pet.m_nPetID);
            Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.GetSkillInfoByID(nSkillID).m_nSkillCurLevel == 4));
            RoomWindow("Skill", UIFlag.UI_PetSkillTraining);
            const string page = "UI_PetSkillTraining/m_SkillTrainingControl/";
            Harness.Run("click " + page + "m_CheckboxDanceSkill");
            Assert.True(Pump(() => Harness.Run("tree " + page + "m_SkillListControl").Contains("label=\"" + pet.m_listDanceSkill[0].m_strSkillName + "\"")));
            Harness.Run("click " + page + "m_SkillListControl/m_SimpleGrid/m_GoSkillPrefab(Clone)");
            Assert.True(Pump(() => Harness.Run("tree " + page + "m_LabelCurLevel").Contains("label=\"Level 4\"")));
            Assert.Contains("m_BtnTraining button=on", Harness.Run("tree " + page + "m_BtnTraining"));
            Harness.Run("click " + page + "m_BtnTraining");
            Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.GetSkillInfoByID(nSkillID).m_nSkillCurLevel == 5), Trace());
            Assert.True(Pump(() => Harness.Run("tree " + page + "m_LabelCurLevel").Contains("label=\"Level 5\"")));
            Harness.Run("click TipsBoxControl/m_OkButton");
            BackToWorld(UIFlag.UI_PetSkillTraining);
        }

        // The skill window's reset: the skill tapped is locked and stays, the other is swapped for one the pet had not
        // learned.
        [Fact]
        public void AResetKeepsTheLockedSkillAndSwapsTheOther()
        {
            Carry(s_Kitty.Value);
            RoomWindow("Skill", UIFlag.UI_PetSkillTraining);
            Harness.Run("click UI_PetSkillTraining/m_CheckboxSkillReset");
            const string list = "UI_PetSkillTraining/m_SkillResetControl/m_SkillListControl/m_SimpleGrid/";
            Assert.True(Pump(() => Harness.Player.Find(list + "m_GoSkillPrefab(Clone)[1]") != null));
            List<PetSkillInfo> before = PetData.m_PetInfoCurrentCarry.GetAllLearnedSkillList();
            Harness.Run("click " + list + "m_GoSkillPrefab(Clone)");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Harness.Run("click UI_PetSkillTraining/m_SkillResetControl/m_BtnReset");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.GetAllLearnedSkillList()[1].m_nSkillID != before[1].m_nSkillID), Trace());
            Assert.Equal(before[0].m_nSkillID, PetData.m_PetInfoCurrentCarry.GetAllLearnedSkillList()[0].m_nSkillID);
            Harness.Run("click TipsBoxControl/m_OkButton");
            BackToWorld(UIFlag.UI_PetSkillTraining);
        }

        // The library through MainLogic's handlers: every pet kind, the kitty met among its attribute's.
        [Fact]
        public void TheLibraryListsEveryKindAndTheKittyMet()
        {
            PetBaseInfo kitty = Carry(s_Kitty.Value);
            MainLogic.SendMsg(new GameMsg_C2S_GetPetLibraryTypeList { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID });
            Assert.True(Pump(() => PetData.GetLibraryPetList(kitty.m_nPetAttribute).Exists(p => p != null && p.m_nPetTypeID == kitty.m_nPetTypeID)));
            Assert.True(PetData.CheckHasLibraryIDList());
        }

        // The pet chooser of the quality, upgrade and skill windows lists the pets a page at a time; a pet tapped is
        // chosen and the chooser closes.
        [Theory]
        [InlineData("UI_PetImproveQuality", "Quality")]
        [InlineData("UI_PetUpgrade", "Upgrade")]
        [InlineData("UI_PetSkillTraining", "Skill")]
        public void ThePetChooserListsThePetsAndTakesOne(string window, string device)
        {
            Carry(s_Kitty.Value);
            int nLog = Harness.Log.Count;
            RoomWindow(device, (UIFlag)Enum.Parse(typeof(UIFlag), window));
            Harness.Run("click " + window + "/m_BtnChoosePet");
            string list = window + "/m_PetListControl/m_PetInfoList/m_PetGrid/m_CellPrefab(Clone)/m_SimpleGrid";
            Assert.True(Pump(() => Harness.Run("tree " + list).Contains("label=\"Kitty\"")), Trace());
            Harness.Run("click " + list + "/m_GoInfoPrefab(Clone)");
            Assert.True(Pump(() => Harness.Player.Find(window + "/m_PetListControl") == null));
            List<string> log = Harness.Log;
            Assert.DoesNotContain(log.GetRange(nLog, log.Count - nLog), l => l.Contains("has no UIOverlappedCell"));
            BackToWorld((UIFlag)Enum.Parse(typeof(UIFlag), window));
        }

        // The pet window (as the pet room's device opens it): a pet tapped in its list is shown and carried; carried,
        // its button unloads it. The library page lists the kinds of an attribute, the kitty's among them.
        [Fact]
        public void ThePetWindowCarriesAPetFromItsListAndShowsTheLibrary()
        {
            uint nKitty = s_Kitty.Value;
            PetBaseInfo puppy = Hatch(34002);
            RoomWindow("PetSystem", UIFlag.UI_PetSystem);
            string list = "UI_PetSystem/m_PetInfoListControl/m_PetInfoList/m_PetGrid/m_CellPrefab(Clone)/m_SimpleGrid/";
            Assert.True(Pump(() => Harness.Run("tree " + list).Contains("label=\"Kitty\"")));
            int n = 0;
            while (Harness.Player.Find(list + "m_GoInfoPrefab(Clone)[" + n + "]").GetComponent<Pet_PetInfoItem>().InfoItemPetID != nKitty) n++;
            Harness.Run("click " + list + "m_GoInfoPrefab(Clone)[" + n + "]");
            Assert.True(Pump(() => Harness.Run("tree UI_PetSystem/m_LabelCarryBtnWord").Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_Carry"))));
            Harness.Run("click UI_PetSystem/m_BtnCarry");
            // The list's first kitty (earlier tests hatched kitties too) is carried.
            ushort nKittyType = ServerRole.Get<PetHouse>().m_Pets.Find(p => p.m_nPetID == nKitty).m_nPetTypeID;
            Assert.True(Pump(() => PetData.m_PetInfoCurrentCarry.m_nPetTypeID == nKittyType && Harness.Run("tree TipsBoxControl").Contains("Your pet is with you now.")));
            Assert.NotEqual(puppy.m_nPetID, PetData.CurrentCarryPetID);
            Harness.Run("click TipsBoxControl/m_OkButton");

            Harness.Run("click UI_PetSystem/m_BtnLibrary");
            Harness.Run("click UI_PetSystem/m_PetLibrary/m_LibraryTabs" + (PetData.m_PetInfoCurrentCarry.m_nPetAttribute - 1));
            Assert.True(Pump(() => Harness.Run("tree UI_PetSystem/m_PetLibrary/m_PetLibraryList").Contains("label=\"Kitty\"")));
            Harness.Run("click UI_PetSystem/m_BtnClose");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_PetSystem));
            BackToWorld(UIFlag.UI_PetSystem);
        }

        // The pet window's list shows the pets and the empty places, no blank template; its unlock place opens the box,
        // which asks for a number when confirmed at 0, and unlocks two more places for their gold, which the page shows.
        [Fact]
        public void ThePetListUnlocksTwoMorePlaces()
        {
            uint nKitty = Carry(s_Kitty.Value).m_nPetID;
            WorldUp();
            PetHouse house = ServerRole.Get<PetHouse>();
            List<PetBaseInfo> pets;
            int nGrids;
            lock (Harness.Server.Lock)
            {
                // One page: the kitty and at most three more pets (earlier tests hatched others), one empty place.
                pets = new List<PetBaseInfo>(house.m_Pets);
                nGrids = house.m_nGrids;
                house.m_Pets.Clear();
                house.m_Pets.AddRange(pets.FindAll(p => p.m_nPetID == nKitty || pets.IndexOf(p) < 3));
                house.m_nGrids = house.m_Pets.Count + 1;
            }
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            RoomWindow("PetSystem", UIFlag.UI_PetSystem);
            const string box = "UI_PetSystem/m_PetInfoListControl/m_UnlockGrid/";
            string page = "UI_PetSystem/m_PetInfoListControl/m_PetInfoList/m_PetGrid/m_CellPrefab(Clone)/m_SimpleGrid";
            Assert.True(Pump(() => Harness.Player.Find(page + "/m_GoUnlockGrid") != null));
            string tree = Harness.Run("tree " + page);
            Assert.Equal(house.m_Pets.Count, Regex.Matches(tree, @"m_GoInfoPrefab\(Clone\)").Count);
            Assert.Equal(house.m_Pets.Count, Regex.Matches(tree, "m_GoInfoPrefab").Count);
            Assert.Single(Regex.Matches(tree, "m_GoEmptyGrid"));
            Harness.Run("click " + page + "/m_GoUnlockGrid");
            Harness.Run("click " + box + "m_BtnConfirm");
            Assert.Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_InputNum_NumTips"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click " + box + "m_BtnAdd");
            Harness.Run("click " + box + "m_BtnAdd");
            Harness.Run("click " + box + "m_BtnConfirm");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => Regex.Matches(Harness.Run("tree " + page), "m_GoEmptyGrid").Count == 3), Trace());
            Assert.Equal(house.m_Pets.Count + 3, house.m_nGrids);
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney - 2000));
            Assert.Null(Harness.Player.Find(box));
            BackToWorld(UIFlag.UI_PetSystem);
            lock (Harness.Server.Lock)
            {
                house.m_Pets.Clear();
                house.m_Pets.AddRange(pets);
                house.m_nGrids = Math.Max(nGrids, pets.Count + 1);
            }
        }

        // In the pet room the incubator's window lists the two eggs; the one chosen stands in the incubator and the
        // remove button takes it out again; a puppy egg, too high for the incubator, is refused with the game's tip.
        [Fact]
        public void TheHatchWindowTakesAChosenEggOutAgain()
        {
            Give(34001, 1);
            Give(34002, 1);
            WorldUp();
            PetHouse house = ServerRole.Get<PetHouse>();
            ushort nLevel = house.m_nIncubatorLevel;
            lock (Harness.Server.Lock) house.m_nIncubatorLevel = 1;
            Harness.Run("send map_of_World OnPetsClick");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_PetRoom)), Trace());
            Harness.Run("send pet_room OnClickHatch");
            Harness.Run("send pet_room FinishAnimationHatch");
            Assert.True(Pump(() => Harness.Run("tree UI_PetHatchEgg/m_hatchEggList").Contains("label=\"Kitty Egg\"")));
            Assert.Contains("label=\"Puppy Egg\"", Harness.Run("tree UI_PetHatchEgg/m_hatchEggList"));
            string egg = "UI_PetHatchEgg/m_hatchEggList/m_Grid/m_EggPrefab(Clone)[0]";
            if (!Harness.Run("tree " + egg).Contains("Puppy Egg")) egg = egg.Replace("[0]", "[1]");
            Harness.Run("click " + egg);
            Assert.True(Pump(() => Harness.Run("tree pet_room/PetEggPos").Contains("egg_puppy")));
            Harness.Run("click UI_PetHatchEgg/m_BtnRemoveEgg");
            Assert.True(Pump(() => !Harness.Run("tree pet_room/PetEggPos").Contains("egg_")));
            Harness.Run("click " + egg);
            Assert.True(Pump(() => Harness.Run("tree pet_room/PetEggPos").Contains("egg_puppy")));
            Harness.Run("send pet_room OnClickHatchBeginHatch");
            Assert.Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_BeginHatch_LevelLow"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_PetHatchEgg/m_BtnClose");
            Harness.Run("send pet_room FinishReturnRoom");
            Harness.Run("click UI_PetRoom/m_BtnBack");
            Assert.True(Pump(() => InWorld() && UIMgr.IsUIShowing(UIFlag.UI_World)));
            lock (Harness.Server.Lock) house.m_nIncubatorLevel = nLevel;
        }

        // The pet mall: an egg's tile chosen in a bundle of five shows its price in gold, which is what it is bought
        // for; without the gold the mall asks for a recharge.
        [Fact]
        public void ThePetMallSellsEggsInBundles()
        {
            Assert.True(s_InWorld.Value);
            uint nEggs = Held(34001);
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            RoomWindow("Mall", UIFlag.UI_PetMall);
            Assert.True(Pump(() => Harness.Run("tree UI_PetMall/m_GoodsGrid/m_GoodsPrefab(Clone)").Contains("label=\"Kitty Egg\"")));
            Harness.Run("click UI_PetMall/m_GoodsGrid/m_GoodsPrefab(Clone)");
            Harness.Run("click UI_PetMall/m_InputNumCtrl/m_checkBoxCount1");
            string price = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_MallPay") + PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Goods_Pay_Show_Glod", string.Empty, "250");
            Assert.Contains("m_txtPay label=\"" + price + "\"", Harness.Run("tree UI_PetMall/m_InputNumCtrl"));
            Harness.Run("click UI_PetMall/m_InputNumCtrl/m_BtnOK");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => Held(34001) == nEggs + 5 && NewPlayer.MainPlayer.RoleAttr.Money == nMoney - 250), Trace());
            Harness.Run("click TipsBoxControl/m_OkButton");

            Purse(0, 0, 0);
            Harness.Run("click UI_PetMall/m_GoodsGrid/m_GoodsPrefab(Clone)");
            Harness.Run("click UI_PetMall/m_InputNumCtrl/m_BtnOK");
            Assert.Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Goods_AskForCharge"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_NoButton");
            Purse(20000, 5000, 1000);
            BackToWorld(UIFlag.UI_PetMall);
        }

        // Into the pet room from the world: the pet guide's bubble points at the room's help button; back to the world.
        [Fact]
        public void ThePetGuideShowsOnEnteringThePetRoom()
        {
            Assert.True(s_InWorld.Value);
            PetGuideData.CleanPetGuideData();
            Harness.Run("send map_of_World OnPetsClick");
            Assert.True(Pump(() => Harness.Player.Find("UI_PetRoom/m_helpBtnDock/UI_PetGuide") != null), Trace());
            Assert.Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("PetGuide_NormalClick"), Harness.Run("tree UI_PetRoom/m_helpBtnDock/UI_PetGuide"));
            Harness.Run("click UI_PetRoom/m_BtnBack");
            Assert.True(Pump(() => InWorld() && Harness.Player.Find("map_of_World") != null));
        }

        // The speed-up costs what the game's tip shows: the egg's price times the figure PetScene makes of the time
        // left (a kitty egg sped up at once: 9 whole minutes, 90 gold); nothing while the guide is at the egg's shaking.
        [Fact]
        public void AnEggsSpeedUpCostsThePriceTheTipShows()
        {
            Server server = ServerTests.s_Server.Value;
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Female))
            {
                Role role = server.World.FindRole(a.Name);
                foreach (byte nGuideStep in new byte[] { 0, (byte)PetGuideData.PetGuideStep.ClickSpeedUp })
                {
                    ushort nIndex;
                    lock (server.Lock)
                    {
                        role.m_nPt = 5000;
                        role.Get<PetHouse>().m_nGuideStep = nGuideStep;
                        nIndex = server.World.GiveItem(role, 34001, 1, -1).m_nIndex;
                    }
                    a.Send(new GameMsg_C2S_PetStartIncubation { m_nIndex = nIndex });
                    Assert.Equal(0, a.Expect<GameMsg_S2C_PetStartIncubationRes>().m_nErrorCode);
                    uint nMoney = role.m_nMoney;
                    a.Send(new GameMsg_C2S_PetIncubationSpeedUp());
                    Assert.Equal(0, a.Expect<GameMsg_S2C_PetIncubationSpeedUpRes>().m_nErrorCode);
                    Assert.Equal(nMoney - (nGuideStep == 0 ? 90u : 0u), role.m_nMoney);
                    a.Send(new GameMsg_C2S_PetOpenEgg());
                    a.Expect<GameMsg_S2C_PetOpenEggRes>();
                }
            }
        }

        // A new role is dressed in default cloths of its own, which the mall does not sell.
        [Fact]
        public void ANewRolesDefaultClothsAreNotTheMallsGoods()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            {
                PrideLor.Client.Network.Mall.GameMsg_S2C_AllMallGoodsInfo goods = a.Expect<PrideLor.Client.Network.Mall.GameMsg_S2C_AllMallGoodsInfo>();
                Role role = ServerTests.s_Server.Value.World.FindRole(a.Name);
                ICollection<CItemBase> cloths = role.Column(Item_Column.ItemPlayerColumn_DefaultCloth).Values;
                Assert.Equal(4, cloths.Count);
                foreach (CItemBase cloth in cloths)
                {
                    Assert.True(RoleArea.IsDefaultCloth(cloth.m_ItemInfo));
                    Assert.False(goods.aGoodMap.ContainsKey(cloth.m_ItemInfo.m_nType));
                }
            }
        }

        // The level-up page levels the bought blouse up (no copy of it among the default cloths), the success window
        // names its new effect, and the suit's handbook and colours' progress reach the role.
        [Fact]
        public void TheLevelUpPageRaisesTheBoughtClothAndShowsItsSuccess()
        {
            Assert.True(s_InWorld.Value);
            // The page takes the first blouse the role holds: those it has already (bought in the mall, maybe worn) are
            // put aside.
            List<CItemBase> own;
            lock (Harness.Server.Lock)
            {
                own = new List<CItemBase>(ServerRole.Column(Item_Column.ItemBagColumn_ClothCapsule).Values).FindAll(i => i.m_ItemInfo.m_nType == 10202);
                SortedDictionary<ushort, CItemBase> worn = ServerRole.Column(Item_Column.ItemPlayerColumn_ClothCapsule);
                foreach (CItemBase item in new List<CItemBase>(worn.Values).FindAll(i => i.m_ItemInfo.m_nType == 10202))
                {
                    ushort nPos = new List<ushort>(worn.Keys).Find(k => worn[k] == item);
                    worn.Remove(nPos);
                    ItemsArea.SendSlot(Harness.Server.SessionOf(ServerRole.m_nRoleID), Item_Column.ItemPlayerColumn_ClothCapsule, nPos, null, 10202);
                }
            }
            own.ForEach(i => SetBagCloth(i.m_nIndex, null));
            Assert.True(Pump(() => Held(10202) == 0));
            ushort nIndex = GiveCloth(10202);
            Give(33001, 1);
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetClothEffectHandbookcProgress(1) != null));
            Harness.Run("send map_of_World OnClothEffectClick");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_ClothEffect)));
            foreach (string path in new string[] { "m_MainUI/m_BtnLevelUp", "m_LevelUpCtrl/m_BtnPickItem", "m_PickUpUI/m_ChkGroup/m_ArrayChk1",
                "m_PickUpUI/m_GoodsGrid/m_PageGrid/m_ItemArray0/m_ItemPrefab(Clone)", "m_PickUpUI/m_BtnConfirm", "m_LevelUpCtrl/m_BtnLevelUp" })
            {
                Harness.Run("click UI_ClothEffect/" + path);
            }
            Assert.True(Pump(() => BagCloth(nIndex).m_EffectId == 3 && UIMgr.IsUIShowing(UIFlag.UI_ClothEffectSuc)), Trace());
            Assert.Contains("label=\"Starlight Body II\"", Harness.Run("tree UI_ClothEffectSuc"));
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleItem.GetClothEffectSevenColorProgress(1).GetProgress(ClothEffectSevenColorType.Orange) == 25));
            Harness.Run("click UI_ClothEffectSuc/m_BtnConfirm");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_ClothEffectSuc));
            Harness.Run("click UI_ClothEffect/m_LevelUpCtrl/m_BtnClose");
            Harness.Run("click UI_ClothEffect/m_MainUI/m_BtnClose");
            Assert.True(Pump(() => !UIMgr.IsUIShowing(UIFlag.UI_ClothEffect)));
            SetBagCloth(nIndex, null);
            own.ForEach(i => SetBagCloth(i.m_nIndex, i));
        }

        // The level-up page's pick offers the seals (the item data names each one's effect).
        [Fact]
        public void TheLevelUpPageOffersTheSeals()
        {
            Give(33002, 1);
            Assert.Contains(new ClothEffectLevelUpSeed(NewPlayer.MainPlayer.RoleItem).GetSealList(), i => i.ItemInfo.m_nType == 33002);
        }

        // Once the role holds every effect of a suit its handbook is full, and a level-up costs the table's
        // discounted price; before, the full one.
        [Fact]
        public void AFullHandbookLevelsUpAtTheDiscountedPrice()
        {
            Server server = ServerTests.s_Server.Value;
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Female))
            {
                Role role = server.World.FindRole(a.Name);
                Func<uint, CItemBase> give = nType =>
                {
                    lock (server.Lock)
                    {
                        CItemBase item = server.World.GiveItem(role, nType, 5, -1);
                        ItemsArea.SendSlot(server.SessionOf(role.m_nRoleID), (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                        return item;
                    }
                };
                CItemBase body = give(10201), suit = give(11701), other = give(11701);
                give(33001);
                give(33002);
                foreach (KeyValuePair<CItemBase, uint> step in new[] { new KeyValuePair<CItemBase, uint>(body, 2000), new KeyValuePair<CItemBase, uint>(suit, 3000) })
                {
                    uint nMoney = role.m_nMoney;
                    a.Send(new PrideLor.Client.Network.Player.GameMsg_C2S_LevelUpEffect { m_nColumn = step.Key.m_nColumn, m_nSlot = step.Key.m_nIndex });
                    a.Expect<PrideLor.Client.Network.Player.GameMsg_S2C_LevelUpEffectResult>();
                    Assert.Equal(nMoney - step.Value, role.m_nMoney);
                }
                give(10202);
                Assert.Equal(4u, a.Expect<PrideLor.Client.Network.Player.GameMsg_S2C_RefreshClothEffectHandbookProgress>(m => m.m_Progress.m_CompleteCount == 4).m_Progress.m_CompleteCount);
                a.Send(new PrideLor.Client.Network.Player.GameMsg_C2S_LevelUpEffect { m_nColumn = other.m_nColumn, m_nSlot = other.m_nIndex });
                a.Expect<PrideLor.Client.Network.Player.GameMsg_S2C_LevelUpEffectResult>();
                Assert.Equal(20000u - 2000 - 3000 - 1500, role.m_nMoney);
            }
        }

        // The VIP window (the level the login told, the levels' privileges); the day's VIP reward is refused to a role
        // that is no VIP, given once to a VIP (bound M-coins and pet food), and refused again that day.
        [Fact]
        public void TheVIPWindowGivesTheDailyRewardToAVIPOnceADay()
        {
            Assert.True(s_InWorld.Value);
            WorldUp();
            Harness.OpenBoard();
            Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_btnVIP");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_VIP)));
            Assert.Contains("label=\"" + PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("VIP_Symbol", string.Empty, "0") + "\"", Harness.Run("tree UI_VIP/m_LabelLevel"));
            Assert.True(Pump(() => Harness.Run("tree UI_VIP/m_InfoList").Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("VIP_Privilege_Title", string.Empty, "1"))));
            Harness.Run("click UI_VIP/m_BtnDailyReward");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains("Today's VIP reward is for VIPs, once a day.")));
            Harness.Run("click TipsBoxControl/m_OkButton");

            lock (Harness.Server.Lock) ServerRole.m_nVIPLevel = 2;
            uint nBound = NewPlayer.MainPlayer.RoleAttr.PtBind, nFood = Held(34103);
            Harness.Run("click UI_VIP/m_BtnDailyReward");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains("You took today's VIP reward.")));
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.PtBind == nBound + 20 && Held(34103) == nFood + 2));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_VIP/m_BtnDailyReward");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains("Today's VIP reward is for VIPs, once a day.")));
            Harness.Run("click TipsBoxControl/m_OkButton");
            lock (Harness.Server.Lock) ServerRole.m_nVIPLevel = 0;
            Harness.Run("click UI_VIP/m_BtnClose");
        }

        // The reward window with the VIP's extra (as a finished quest opens it): everyone's reward and the VIP's; the
        // VIP's extra asked for again by a role that is no VIP is refused.
        [Fact]
        public void TheRewardWindowShowsTheVIPsExtraAndRefusesItToOthers()
        {
            Assert.True(s_InWorld.Value);
            RewardItemAndMoney normal = new RewardItemAndMoney { m_nMoney = 500 };
            normal.m_ListRewardItems.Add(new RewardItemElem { m_nItemID = 34101, m_nCount = 2 });
            RewardItemAndMoney vip = new RewardItemAndMoney { m_nRewardType = 1, m_nBindMoney = 10 };
            vip.m_ListRewardItems.Add(new RewardItemElem { m_nItemID = 34103, m_nCount = 1 });
            RewardWithVipWndParam param = new RewardWithVipWndParam("Quest done", "Well done", 6);
            param.SetReward(new List<RewardItemAndMoney> { normal, vip });
            UIMgr.ShowUISync(UIFlag.UI_RewardWithVip, param);
            Harness.Run("wait 0.3");
            string tree = Harness.Run("tree UI_RewardWithVip");
            Assert.Contains("label=\"Fish Snack\"", tree);
            Assert.Contains("label=\"Spring Water\"", tree);
            Harness.Run("click UI_RewardWithVip/m_GoVipReward/m_BtnVipExtra");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("VipExtraReward_Error_1"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_RewardWithVip/m_BtnConfirm");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_RewardWithVip));
        }

        // A cloth given to the role's bag: its index in the bag.
        static ushort GiveCloth(uint nType)
        {
            ushort nIndex;
            lock (Harness.Server.Lock)
            {
                CItemBase item = Harness.Server.World.GiveItem(ServerRole, nType, 1, -1);
                ItemsArea.SendSlot(Harness.Server.SessionOf(ServerRole.m_nRoleID), (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                nIndex = item.m_nIndex;
            }
            Assert.True(Pump(() => BagCloth(nIndex) != null));
            return nIndex;
        }

        static CEquipItem BagCloth(ushort nIndex)
        {
            return (CEquipItem)NewPlayer.MainPlayer.RoleItem.GetItemByPos(Item_Column.ItemBagColumn_ClothCapsule, nIndex);
        }

        // A slot of the role's cloth bag set on the server (null: emptied) and told to the game.
        static void SetBagCloth(ushort nIndex, CItemBase item)
        {
            lock (Harness.Server.Lock)
            {
                SortedDictionary<ushort, CItemBase> column = ServerRole.Column(Item_Column.ItemBagColumn_ClothCapsule);
                CItemBase former;
                column.TryGetValue(nIndex, out former);
                if (item == null) column.Remove(nIndex); else column[nIndex] = item;
                ItemsArea.SendSlot(Harness.Server.SessionOf(ServerRole.m_nRoleID), Item_Column.ItemBagColumn_ClothCapsule, nIndex, item, former != null ? former.m_ItemInfo.m_nType : 0);
            }
        }

        // The bag wears a cloth chosen in it, and the same cloth, still in its bag slot, chosen again comes off.
        [Fact]
        public void AWornClothIsTakenOffFromTheBag()
        {
            Assert.True(s_InWorld.Value);
            ushort nIndex = GiveCloth(11701);
            WorldUp();
            Harness.OpenBoard();
            Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_BtnBag");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_ItemBag)));
            ItemBagControl bag = Harness.Player.Find("UI_ItemBag").GetComponent<ItemBagControl>();
            bag.OnClickItem(BagCloth(nIndex));
            Harness.Run("click UI_ItemBag/m_BtnUse");
            Assert.True(Pump(() => BagCloth(nIndex).IsEquiped && NewPlayer.MainPlayer.RoleItem.GetCurrentEquip(ItemCloth_Type.ItemCloth_Type_Suit) != null));

            bag.OnClickItem(BagCloth(nIndex));
            Harness.Run("click UI_ItemBag/m_BtnUse");
            Assert.True(Pump(() => !BagCloth(nIndex).IsEquiped && NewPlayer.MainPlayer.RoleItem.GetCurrentEquip(ItemCloth_Type.ItemCloth_Type_Suit) == null));
            Harness.Run("click UI_ItemBag/m_BtnClose");
        }

        static GameObject ClothEffectWindow()
        {
            Give(33002, 1);
            WorldUp();
            Harness.Run("send map_of_World OnClothEffectClick");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_ClothEffect)));
            return Harness.Player.Find("UI_ClothEffect");
        }

        // The level-up page: the suit's effect goes to the next of the level-up table for the table's gold and seal.
        [Fact]
        public void TheLevelUpPageRaisesTheSuitsEffect()
        {
            Assert.True(s_InWorld.Value);
            ushort nIndex = GiveCloth(11701);
            GameObject wnd = ClothEffectWindow();
            uint nSeals = Held(33002);
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            ClothEffect_LevelUpCtrl levelUp = Field<ClothEffect_LevelUpCtrl>(wnd.GetComponent<UIClothEffect_Ctrl>(), "m_LevelUpCtrl");
            levelUp.Show();
            Harness.Run("wait 0.2");
            MainLogic.SendMsg(new PrideLor.Client.Network.Player.GameMsg_C2S_LevelUpEffect { m_nColumn = (ushort)Item_Column.ItemBagColumn_ClothCapsule, m_nSlot = nIndex });
            Assert.True(Pump(() => BagCloth(nIndex).m_EffectId == 4));
            Assert.True(Pump(() => Held(33002) == nSeals - 1 && NewPlayer.MainPlayer.RoleAttr.Money == nMoney - 3000));

            // At the top level there is no next effect: refused.
            MainLogic.SendMsg(new PrideLor.Client.Network.Player.GameMsg_C2S_LevelUpEffect { m_nColumn = (ushort)Item_Column.ItemBagColumn_ClothCapsule, m_nSlot = nIndex });
            Harness.Run("wait 0.5");
            Assert.Equal(4u, BagCloth(nIndex).m_EffectId);
            Harness.Run("click UI_ClothEffect/m_LevelUpCtrl/m_BtnClose");
            Harness.Run("click UI_ClothEffect/m_MainUI/m_BtnClose");
            Assert.True(Pump(() => !UIMgr.IsUIShowing(UIFlag.UI_ClothEffect)));
        }

        // The replace page: the cloth and the seal picked by tap (the suits' tab checked alone), the seal's effect goes
        // on the cloth and the seal is used; a seal of another part's effect is refused with the game's tip.
        [Fact]
        public void TheReplacePagePutsTheSealsEffectOnTheCloth()
        {
            Assert.True(s_InWorld.Value);
            ushort nIndex = GiveCloth(11701);
            Give(33001, 1);
            Give(33002, 1);
            MainLogic.SendMsg(new PrideLor.Client.Network.Player.GameMsg_C2S_LevelUpEffect { m_nColumn = (ushort)Item_Column.ItemBagColumn_ClothCapsule, m_nSlot = nIndex });
            Assert.True(Pump(() => BagCloth(nIndex).m_EffectId == 4));
            ClothEffectWindow();
            uint nSeals = Held(33002);
            string pick = "UI_ClothEffect/m_PickUpUI/";
            // The tile of the pick page's goods that shows the name.
            Func<string, string> tile = name =>
            {
                for (int i = 0; i < 8; i++)
                {
                    string path = pick + "m_GoodsGrid/m_PageGrid/m_ItemArray" + i + "/m_ItemPrefab(Clone)";
                    if (Harness.Player.Find(path) != null && Harness.Run("tree " + path).Contains("label=\"" + name + "\"")) return path;
                }
                return pick + "none";
            };
            Harness.Run("click UI_ClothEffect/m_MainUI/m_BtnReplace");
            Harness.Run("click UI_ClothEffect/m_ReplaceCtrl/m_BtnPickCloth");
            Harness.Run("click " + pick + "m_ChkGroup/m_ArrayChk4");
            Assert.Contains("m_ArrayChk0 checkbox=off", Harness.Run("tree " + pick + "m_ChkGroup"));
            Assert.Contains("m_ArrayChk4 checkbox=on", Harness.Run("tree " + pick + "m_ChkGroup"));
            Assert.True(Pump(() => Harness.Player.Find(tile("Stage Suit")) != null));
            Harness.Run("click " + tile("Stage Suit"));
            Harness.Run("click " + pick + "m_BtnConfirm");
            foreach (string seal in new string[] { "Effect Seal", "Suit Seal" })
            {
                Harness.Run("click UI_ClothEffect/m_ReplaceCtrl/m_BtnPickSeal");
                Assert.True(Pump(() => Harness.Player.Find(tile(seal)) != null));
                Harness.Run("click " + tile(seal));
                Harness.Run("click " + pick + "m_BtnConfirm");
                Harness.Run("click UI_ClothEffect/m_ReplaceCtrl/m_ReplaceBtn");
                string tip = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(seal == "Suit Seal" ? "ClothEffect_ReplaceSuc" : "ClothEffect_ReplaceFail");
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(tip)), Trace());
                Harness.Run("click TipsBoxControl/m_OkButton");
            }
            CItemBase cloth = NewPlayer.MainPlayer.RoleItem.GetItemByType(11701);
            Assert.True(Pump(() => ((CEquipItem)NewPlayer.MainPlayer.RoleItem.GetItemByPos((Item_Column)cloth.m_nColumn, cloth.m_nIndex)).m_EffectId == 2), Trace());
            Assert.True(Pump(() => Held(33002) == nSeals - 1));
            Harness.Run("click UI_ClothEffect/m_ReplaceCtrl/m_BtnClose");
            Harness.Run("click UI_ClothEffect/m_MainUI/m_BtnClose");
            Assert.True(Pump(() => !UIMgr.IsUIShowing(UIFlag.UI_ClothEffect)));
        }

        // Answers the security questions' window by tap: the first question and two more chosen from the list, each
        // answered; the third sends them.
        static void AnswerTheQuiz()
        {
            WorldUp();
            Harness.Run("click UI_World/m_BtnSecurityQuiz");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_SecurityQuiz)));
            for (int nQuiz = 1; nQuiz <= 3; nQuiz++)
            {
                if (nQuiz > 1)
                {
                    Harness.Run("click UI_SecurityQuiz/m_SecurityQuizList/m_ElemPreb(Clone)[1]");
                }
                Harness.Run("type UI_SecurityQuiz/m_AnswerLabel Answer " + nQuiz);
                Harness.Run("click UI_SecurityQuiz/m_BtnNext");
            }
        }

        // The security questions set from their window bring the reward's gold, once only.
        [Fact]
        public void TheSecurityQuestionsAreSetOnceForTheirReward()
        {
            Assert.True(s_InWorld.Value);
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            AnswerTheQuiz();
            Assert.True(Pump(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 500 && UIMgr.IsUIShowing(UIFlag.UI_Reward)), Trace());
            UIMgr.HideUI(UIFlag.UI_Reward);
            UIMgr.HideUI(UIFlag.UI_SecurityQuiz);

            AnswerTheQuiz();
            Harness.Run("wait 0.5");
            Assert.Equal(nMoney + 500, NewPlayer.MainPlayer.RoleAttr.Money);
            UIMgr.HideUI(UIFlag.UI_SecurityQuiz);
        }

        // The ceremony notice's switch to another line of the server list: the role comes into the world again there.
        [Fact]
        public void TheRoleSwitchesToAnotherLineAndComesBackIntoTheWorld()
        {
            Assert.True(s_InWorld.Value);
            int nLine = NewPlayer.MainPlayer.RoleAttr.CurLineID == 1 ? 2 : 1;
            DanceGroupCeremonyData.m_nMyGroupCeremonyLineID = nLine;
            ((MainLogic)UnityEngine.Object.FindObjectsOfType(typeof(MainLogic))[0]).gameObject.SendMessage("DoSwitchLine");
            Assert.True(Pump(() => InWorld() && NewPlayer.MainPlayer.RoleAttr.CurLineID == nLine), Trace());
            Assert.Equal("Local " + nLine, NewPlayer.MainPlayer.RoleAttr.CurLineName);
        }

        // The star-sign match's three answers, as the question panel sends them, are kept on the server.
        [Fact]
        public void TheStarSignAnswersReachTheServer()
        {
            Assert.True(s_InWorld.Value);
            PrideLor.Client.Network.Constellation.GameMsg_C2S_SendAnswer answers = new PrideLor.Client.Network.Constellation.GameMsg_C2S_SendAnswer();
            answers.answers = new ushort[] { 2, 0, 1 };
            MainLogic.SendMsg(answers);
            Assert.True(Pump(() => ServerRole.Get<RoleArea.RoleSettings>().m_Answers != null));
            Assert.Equal(new ushort[] { 2, 0, 1 }, ServerRole.Get<RoleArea.RoleSettings>().m_Answers);
        }

        // Two roles of a quick heart beat match: in its select phase each picks the other, the room sees both picks,
        // and at its close the two make one team; a pick outside the phase is refused.
        [Fact]
        public void HeartBeatDancersPickEachOtherAndMakeATeam()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client b = new ServerTests.Client(Sex_Type.Female))
            {
                a.Send(new GameMsg_C2S_ApplyMatch { m_nMode = (byte)SongMode.HeartBeat });
                b.Send(new GameMsg_C2S_ApplyMatch { m_nMode = (byte)SongMode.HeartBeat });
                a.Expect<GameMsg_S2C_PrepareMatch>();
                b.Expect<GameMsg_S2C_PrepareMatch>();
                a.Send(new GameMsg_C2S_SelectPartner { m_PartnerID = b.RoleID });
                a.Expect<GameMsg_S2C_SelectPartnerFail>();
                a.Send(new GameMsg_C2S_LoadingStartRoomProgress { m_nRate = 100 });
                b.Send(new GameMsg_C2S_LoadingStartRoomProgress { m_nRate = 100 });
                // The select phase of the song's stage opens some seconds in.
                GameMsg_S2C_BeginToSelectPartner begin = null;
                for (int i = 0; i < 6 && begin == null; i++)
                {
                    try { begin = a.Expect<GameMsg_S2C_BeginToSelectPartner>(); } catch (TimeoutException) { }
                }
                Assert.NotNull(begin);
                a.Send(new GameMsg_C2S_SelectPartner { m_PartnerID = b.RoleID });
                Assert.Equal(a.RoleID, b.Expect<GameMsg_S2C_SelectPartner>().m_SelectorID);
                b.Send(new GameMsg_C2S_SelectPartner { m_PartnerID = a.RoleID });
                Assert.Equal(b.RoleID, a.Expect<GameMsg_S2C_SelectPartner>(m => m.m_SelectorID == b.RoleID).m_SelectorID);
                HeartBeatTeamInfo team = Assert.Single(a.Expect<GameMsg_S2C_EndToSelectPartner>().m_HBTeamInfo);
                Assert.True(team.m_SelectEachOther);
                Assert.Equal(2, team.m_TeamMember.Count);
                Assert.Contains(a.RoleID, team.m_TeamMember);
                Assert.Contains(b.RoleID, team.m_TeamMember);
            }
        }

        // A pet's mood in a dance, as its stage style reports it, reaches the other dancer of the room.
        [Fact]
        public void APetsDanceMoodReachesTheOtherDancer()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client b = new ServerTests.Client(Sex_Type.Female))
            {
                a.Send(new GameMsg_C2S_ApplyMatch { m_nMode = (byte)SongMode.Osu });
                b.Send(new GameMsg_C2S_ApplyMatch { m_nMode = (byte)SongMode.Osu });
                b.Expect<GameMsg_S2C_PrepareMatch>();
                a.Send(new GameMsg_C2S_ReportPetDanceEmotion { m_nPetEmotionType = 2 });
                GameMsg_S2C_SyncPetDanceEmotion mood = b.Expect<GameMsg_S2C_SyncPetDanceEmotion>();
                Assert.Equal(a.RoleID, mood.m_nRoleID);
                Assert.Equal(2, mood.m_nPetEmotionType);
            }
        }

        // A dancer gone from the room to the mall's fitting shows changing to the room, and waiting once back.
        [Fact]
        public void ADancerInTheMallShowsChangingToTheRoom()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client b = new ServerTests.Client(Sex_Type.Female))
            {
                a.Send(new GameMsg_C2S_CreateRoom { m_strRoomName = "fitting" });
                uint nRoom = a.Expect<GameMsg_S2C_CreateRoomSuc>().m_RoomInfo.m_nRoomID;
                b.Send(new GameMsg_C2S_EnterRoom { m_nRoomID = nRoom });
                b.Expect<GameMsg_S2C_CreateRoomSuc>();
                b.Send(new GameMsg_C2S_InEquip { m_nRoomType = 1 });
                Assert.Equal((byte)RoleRoomState.Equip, a.Expect<GameMsg_S2C_ChangeRoleRoomStateSuc>().m_nRoleRoomState);
                b.Send(new GameMsg_C2S_OutEquip { m_nRoomType = 1 });
                Assert.Equal((byte)RoleRoomState.Wait, a.Expect<GameMsg_S2C_ChangeRoleRoomStateSuc>().m_nRoleRoomState);
            }
        }
    }
}
