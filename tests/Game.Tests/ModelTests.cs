// The player model, items and the screen framework: the rules the jobs rest on.
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using UnityPlayer;
using Xunit;

namespace Game.Tests
{
    public class ModelTests
    {
        static readonly string s_DataDir = Player.FindDataFolder() + "/";

        static NetReadBuffer Packet(System.Action<NetWriteBuffer> write)
        {
            NetWriteBuffer w = new NetWriteBuffer();
            write(w);
            return new NetReadBuffer(w.GetBytes());
        }

        [Fact]
        public void AnItemFromTheServerIsOfItsTablesKind()
        {
            Assert.True(StaticDataLoader.LoadClientData(s_DataDir + "res/StaticData/"));

            // A cloth comes as a CEquipItem with its worn flag and its cloth effect.
            CItemBase suit = CItemBase.CreateItem(11701);
            suit.doDecode(Packet(w => { w.PutUShort(1); w.PutInt(-1); w.PutBool(true); w.PutUInt(7); }));
            CEquipItem equip = Assert.IsType<CEquipItem>(suit);
            Assert.True(equip.IsEquiped);
            Assert.Equal(7u, equip.m_EffectId);
            Assert.Equal(17, equip.GetClothPos());
            Assert.True(suit.IsValid());

            // Anything else is a plain item with its count; none left is no longer valid.
            CItemBase card = CItemBase.CreateItem(31020);
            card.doDecode(Packet(w => { w.PutUShort(0); w.PutInt(-1); }));
            Assert.IsNotType<CEquipItem>(card);
            Assert.Equal(0, card.Count);
            Assert.False(card.IsValid());

            // A type the item table lacks makes no item.
            Assert.Null(CItemBase.CreateItem(99999));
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
}
