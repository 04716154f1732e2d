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
            Harness.Run("click LoginUI/m_LabelServerName");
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

        // The create-role window opens on the girl; a tap on the boy's select button chooses the boy (his button takes
        // no more taps, the girl's does), the random-name button draws another name, the girl's button goes back. Its
        // birthday button asks the phone's date picker (no device: the activity's call does nothing); the picker's
        // answers, played by send, show as the birthday the create button sends. Without a nickname the window says so
        // and sends nothing. Hidden, the window is kept: shown again, it loads its music and parts anew and is ready.
        [Fact]
        public void TheCreateRoleWindowTakesTheSexANameAndThePhonesBirthday()
        {
            int nLog = Harness.Log.Count;
            UIMgr.ShowUISync(UIFlag.UI_CreateRole, null);
            Assert.True(Harness.Until(() => Harness.Player.Find("UI_CreateRole").GetComponent<CreateRoleControl>().ReadyShow));
            Assert.Contains("m_BtnSelect button=off", Harness.Run("tree UI_CreateRole/m_FemaleRole"));
            Harness.Run("click UI_CreateRole/m_MaleRole/m_BtnSelect");
            Assert.Contains("m_BtnSelect button=off", Harness.Run("tree UI_CreateRole/m_MaleRole"));
            Assert.Contains("m_BtnSelect button=on", Harness.Run("tree UI_CreateRole/m_FemaleRole"));
            string name = Harness.Player.Find("UI_CreateRole/m_InputNickName").GetComponent<UIInput>().text;
            Harness.Run("click UI_CreateRole/m_BtnRandomName");
            Assert.NotEqual(name, Harness.Player.Find("UI_CreateRole/m_InputNickName").GetComponent<UIInput>().text);
            Harness.Run("click UI_CreateRole/m_FemaleRole/m_BtnSelect");
            Assert.Contains("m_BtnSelect button=on", Harness.Run("tree UI_CreateRole/m_MaleRole"));

            Harness.Run("click UI_CreateRole/m_BtnBirthday");
            Harness.Run("send UI_CreateRole GetAndroidMsgDay 7");
            Harness.Run("send UI_CreateRole GetAndroidMsgMonth 3");
            Harness.Run("send UI_CreateRole GetAndroidMsgYear 1995");
            string tree = Harness.Run("tree UI_CreateRole");
            Assert.Contains("m_LabelYear label=\"1995\"", tree);
            Assert.Contains("m_LabelMonth label=\"03\"", tree);
            Assert.Contains("m_LabelDay label=\"07\"", tree);
            Harness.Run("type UI_CreateRole/m_InputNickName \"\"");
            Harness.Run("click UI_CreateRole/m_BtnCreate");
            Assert.Contains("Enter a nickname.", Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            CreateRoleControl wnd = Harness.Player.Find("UI_CreateRole").GetComponent<CreateRoleControl>();
            UIMgr.HideUI(UIFlag.UI_CreateRole);
            UIMgr.ShowUISync(UIFlag.UI_CreateRole, null);
            Assert.Same(wnd, Harness.Player.Find("UI_CreateRole").GetComponent<CreateRoleControl>());
            Assert.True(Harness.Until(() => wnd.ReadyShow, 10));
            Assert.Contains("m_BtnSelect button=off", Harness.Run("tree UI_CreateRole/m_FemaleRole"));
            UIMgr.HideUI(UIFlag.UI_CreateRole);
            Assert.DoesNotContain(Harness.Log.GetRange(nLog, Harness.Log.Count - nLog), l => l.StartsWith("EXCEPTION"));
        }
    }
}
