// MainGame and MainLogic: from the login screen against the server stand-in (in this process, on the harness's
// own loopback address), a new account logs in, creates its role and comes into the world scene; then the logic
// modules' answers as the server sends them while another role (a plain client on the wire) deals with this one.
using System;
using System.Net.Sockets;
using PrideLor.Client.Common;
using PrideLor.Client.Logic.Mail;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Mail;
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

        // The way in, once in the process: the new role's name.
        static readonly Lazy<string> s_InWorld = new Lazy<string>(EnterWorld);

        static string EnterWorld()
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
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION") || l.StartsWith("ERROR"));
            return name;
        }

        [Fact]
        public void NewAccountCreatesItsRoleAndEntersTheWorld()
        {
            string name = s_InWorld.Value;
            Assert.Equal(name, NewPlayer.MainPlayer.RoleAttr.RoleName);
            Assert.Null(GameObject.Find("LoginUI"));
        }

        // A line said in the lobby's chat goes to the server and comes back into the chat window as the role's.
        [Fact]
        public void ALineSaidInTheLobbyComesBackIntoTheChat()
        {
            string name = s_InWorld.Value;
            Run("send map_of_World OnHallClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)));
            Run("send UI_Lobby/chatUI_HSCtrl OnClick");
            Run("type UI_Chat/m_TxtInput Hello lobby");
            Run("send UI_Chat OnSendBtnSubmit");
            Assert.True(Until(() => ChatData.GetChatsCurrent().Exists(c => c.Txt == "Hello lobby" && c.SendRoleName == name)));
            // Back to the world, where the other tests start.
            Run("send UI_Chat OnSubBackBtn");
            Run("send UI_Lobby OnBackBtnClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // Another role: a plain client that makes its account and role and sends what it is given.
        sealed class OtherRole : IDisposable
        {
            readonly TcpClient m_Tcp = new TcpClient();
            public readonly uint RoleID;

            public OtherRole(string name)
            {
                m_Tcp.Connect(Harness.Server.EndPoints[0]);
                Send(new GameMsg_C2S_CreateAccount { m_strAccount = name, m_arPwd = XQMD5.getMd5Hash("secret1") });
                Send(new GameMsg_C2S_CreateRole { m_strName = name, m_nSex = Sex_Type.Male, m_strYear = "2000", m_strMon = "05", m_strDay = "05" });
                Assert.True(Until(() => Harness.Server.World.FindRole(name) != null));
                RoleID = Harness.Server.World.FindRole(name).m_nRoleID;
            }

            public void Send(GameMsgBase msg)
            {
                NetWriteBuffer body = new NetWriteBuffer();
                msg.encodeMessage(body);
                byte[] frame = new byte[4 + body.Length];
                BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
                Buffer.BlockCopy(body.GetBytes(), 0, frame, 4, body.Length);
                m_Tcp.GetStream().Write(frame, 0, frame.Length);
            }

            public void Dispose() { m_Tcp.Close(); }
        }

        // The request lands in the message box; accepting it from there makes the two friends.
        [Fact]
        public void AFriendRequestFromAnotherRoleIsAcceptedFromTheMessageBox()
        {
            _ = s_InWorld.Value;
            using (OtherRole other = new OtherRole("Fan" + Environment.ProcessId))
            {
                other.Send(new GameMsg_C2S_FriendApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_callBy = 1, m_callTo = 2, m_bInsertMsgBox = true });
                MsgBoxInfo request = null;
                Assert.True(Until(() => (request = MsgBoxData.GetMsgBoxList().Find(i => i.m_UIFlag == UIFlag.UI_Friend_Accept)) != null));
                Assert.Equal(other.RoleID, ((FriendUIAcceptData)request.m_WndData).m_nRoleId);

                // What the message box's item does when tapped.
                UIMgr.ShowUISync(request.m_UIFlag, request.m_WndData, UIFlag.UI_MsgBox);
                Run("send UI_Friend_Accept OnClickAccept");
                Assert.True(Until(() => FriendData.IsInFriendList(other.RoleID)));
            }
        }

        // A mail from another role raises the count of unread mails that the screens show.
        [Fact]
        public void AMailFromAnotherRoleCountsAsUnread()
        {
            string name = s_InWorld.Value;
            using (OtherRole other = new OtherRole("Pen" + Environment.ProcessId))
            {
                int before = MailData.NewMailCount;
                other.Send(new GameMsg_C2S_SendMail { strReceiverName = name, strTitle = "Hi", strContent = "Welcome" });
                Assert.True(Until(() => MailData.NewMailCount == before + 1));
            }
        }
    }
}
