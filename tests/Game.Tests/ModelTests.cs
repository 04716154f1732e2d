// The player model, items and the screen framework: the rules the jobs rest on.
using System;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Loader;
using UnityPlayer;
using Xunit;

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
            if (Harness.Player.Find("LoginUI") != null) Harness.Run("send LoginUI OnClickStart");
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
        // Runs frames, letting the server's answers come in, until the condition holds (or 20 s have passed).
        static bool Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Harness.Run("wait 0.1");
            }
            return done();
        }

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
            Harness.Run("send UI_Mall OnClick_Return");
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
            MallGood good = MallGoodsData.GetGoodsListByTypeArray(new[] { GoodsType.JACKET }, GoodsCoinCategory.ALL)
                .Find(g => (g.m_ItemInfo.m_SexNeed == sex || g.m_ItemInfo.m_SexNeed == Sex_Type.None) && player.RoleItem.GetItemByType(g.m_nType) == null);
            Assert.NotNull(good);
            GoodsBill bill = new GoodsBill();
            bill.Add(good);
            MallUtil.OnBuy(bill, 0);
            Assert.True(Until(() => player.RoleItem.GetItemByType(good.m_nType) != null));
            CItemBase bought = player.RoleItem.GetItemByType(good.m_nType);
            Assert.Equal((ushort)Item_Column.ItemBagColumn_ClothCapsule, bought.m_nColumn);
            Assert.Same(bought, player.RoleItem.GetItemByPos(Item_Column.ItemBagColumn_ClothCapsule, bought.m_nIndex));

            if (!UIMgr.IsUIShowing(UIFlag.UI_Mall)) Harness.Run("send map_of_World OnShopClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall)));
            Harness.Run("send UI_Mall OnClick_ItemBag");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ItemBag)));
            // Its tile on the bag's page shows its name; chosen, the bag names it too.
            Assert.True(Until(() => Harness.Run("tree UI_ItemBag/m_ItemGrid").Contains("m_NameLabel label=\"" + good.m_ItemInfo.m_strName + "\"")));
            Harness.Player.Find("UI_ItemBag").GetComponent<ItemBagControl>().OnClickItem(bought);
            Assert.Contains("m_ItemName label=\"" + good.m_ItemInfo.m_strName + "\"", Harness.Run("tree UI_ItemBag"));
            Harness.Run("send UI_ItemBag OnClickUseBtn");
            ItemCloth_Type pos = (ItemCloth_Type)good.m_ItemInfo.GetClothPos();
            Assert.True(Until(() => player.RoleItem.GetItemByPos(Item_Column.ItemPlayerColumn_ClothCapsule, (ushort)pos) != null));
            Assert.Equal(good.m_nType, player.RoleItem.GetCurrentEquip(pos).ItemInfo.m_nType);
            Assert.True(Until(() => ((CEquipItem)player.RoleItem.GetItemByPos(Item_Column.ItemBagColumn_ClothCapsule, bought.m_nIndex)).IsEquiped));

            // Back through the mall into the world.
            Harness.Run("send UI_ItemBag OnClickCloseBtn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall)));
            Harness.Run("send UI_Mall OnClick_Return");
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
            Harness.Run("send UI_Mall OnClick_ItemBag");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ItemBag)));
            Harness.Player.Find("UI_ItemBag").GetComponent<ItemBagControl>().OnClickItem(pile);
            Harness.Run("send UI_ItemBag OnClickUseBtn");
            Assert.True(Until(() => items.GetItemTotalCount(good.m_nType) == nHad + 2 * nOne - 1));

            Harness.Run("send UI_ItemBag OnClickCloseBtn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall)));
            Harness.Run("send UI_Mall OnClick_Return");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }
}
}
