// The start: the player loads the logo scene, which loads GameStart, which sets the game up and enters it.
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class EngineTests
    {
        [Fact]
        public void StartRunsFromTheLogoThroughGameStart()
        {
            Harness.Run("wait 1");
            Assert.Contains("----- Enter Game -----", Harness.Log);
            Assert.Equal("GameStart", Engine.LoadedLevel);
            Assert.DoesNotContain(Harness.Log, l => l.StartsWith("EXCEPTION"));
            Assert.Contains("GameStart", Harness.Run("tree").Split('\n').Select(l => l.Trim()));
        }
    }
}
