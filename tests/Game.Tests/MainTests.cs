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
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class MainTests
    {
        static void Run(string command)
        {
            RunOk(command);
        }

        // The way in, once in the process: a new account registered in the login window creates its role and comes
        // into the world scene, with nothing logged as an exception or error on the way; the new role's name.
        static readonly Lazy<string> s_InWorld = new Lazy<string>(() =>
        {
            int logStart = Harness.Log.Count;
            string name = "New" + Environment.ProcessId;
            Assert.True(EnterWorld(name, true));
            Assert.Equal("map_of_World", UnityEngine.StandIn.Engine.LoadedLevel);
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION") || l.StartsWith("ERROR"));
            return name;
        });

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
