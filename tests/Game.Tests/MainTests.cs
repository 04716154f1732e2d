// MainGame and MainLogic: from the login screen against the server stand-in (in this process, on the harness's
// own loopback address), a new account logs in, creates its role and comes into the world scene.
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MainTests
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

        static void Run(string command)
        {
            string output = Harness.Run(command);
            Assert.DoesNotContain("error:", output);
        }

        [Fact]
        public void NewAccountCreatesItsRoleAndEntersTheWorld()
        {
            _ = Harness.Server;
            int logStart = Harness.Log.Count;
            // The login window is up when the start screen's tests have pressed the start button already.
            if (!UIMgr.IsUIShowing(UIFlag.UI_OwnLogin))
            {
                Run("send LoginUI OnClickStart");
            }
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_OwnLogin)));
            string name = "New" + Environment.ProcessId;
            Run("send UI_OwnLogin OnRegBtnClick");
            Run("type UI_OwnLogin/m_RegisterUI/m_InputAccount " + name);
            Run("type UI_OwnLogin/m_RegisterUI/m_InputPwd abc123");
            Run("type UI_OwnLogin/m_RegisterUI/m_InputConfirm abc123");
            Run("send UI_OwnLogin/m_RegisterUI OnNextBtnClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_CreateRole)));

            Run("type UI_CreateRole/m_InputNickName " + name);
            Run("send UI_CreateRole OnClickCreateBtn");
            Assert.True(Until(() => UnityEngine.StandIn.Engine.LoadedLevel == "map_of_World" && UIMgr.IsUIShowing(UIFlag.UI_World)));
            Assert.Equal(name, NewPlayer.MainPlayer.RoleAttr.RoleName);
            Assert.Null(GameObject.Find("LoginUI"));
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION") || l.StartsWith("ERROR"));
        }
    }
}
