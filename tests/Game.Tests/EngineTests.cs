// The start: the player loads the logo scene, which loads GameStart, which sets the game up and enters it; then
// the login screen driven through the player's commands.
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class EngineTests
    {
        [Fact]
        public void StartRunsFromTheLogoThroughGameStart()
        {
            Assert.Contains("----- Enter Game -----", Harness.StartLog);
            Assert.Equal("GameStart", Harness.StartLevel);
            Assert.DoesNotContain(Harness.StartLog, l => l.StartsWith("EXCEPTION"));
            Assert.Contains("GameStart", Harness.Run("tree").Split('\n').Select(l => l.Trim()));
        }

        // A tap on the server list's second item picks that server, a tap on the title starts the login; the typed
        // account and password and a tap on the remember box reach the login window, whose login button sends
        // them to the server stand-in; the tips box shows the server's answer (no such account) until its OK.
        [Fact]
        public void LoginScreenTakesTheTypedAccountAndSendsTheLogin()
        {
            _ = Harness.Server;
            Harness.Run("send LoginUI OnClickChooseServer");
            Harness.Run("click LoginUI/m_ServerInfoCtrl/m_ServerInfoList/m_ItemsGrid/m_Preb(Clone)[1]");
            Assert.Contains("m_LabelServerName label=\"Local 2\"", Harness.Run("tree LoginUI"));
            Harness.Run("click LoginUI/m_Collider");
            Harness.Run("wait 1");
            Harness.Run("type UI_OwnLogin/m_InputAccount nobody");
            Harness.Run("type UI_OwnLogin/m_InputPwd secret1");
            Harness.Run("click UI_OwnLogin/m_RadioRemember");
            string tree = Harness.Run("tree UI_OwnLogin");
            Assert.Contains("m_InputAccount input=\"nobody\"", tree);
            Assert.Contains("m_RadioRemember checkbox=on", tree);
            Harness.Run("click UI_OwnLogin/m_BtnLogin");
            Harness.Run("wait 1");
            Assert.Contains(Harness.ServerLog, l => l.EndsWith("<- GameMsg_C2S_Login"));
            Assert.Contains("There is no such account.", Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.Null(Harness.Player.Find("TipsBoxControl"));
        }
    }
}
