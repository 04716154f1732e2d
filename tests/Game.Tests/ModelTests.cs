// The player model, items and the screen framework: the rules the jobs rest on.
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
}
