// The dance group: the game's role joins a group that another role (a plain client of the in-process server) made,
// through the invitation in its message box, is handed the lead, and runs the group from the group window's pages;
// then the server's rules on the wire (ServerTests' server and clients).
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using GameServer.Areas;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.DanceGroupCeremony;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Login;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DanceGroupTests
    {
        static bool Pump(Func<bool> done)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            while (!done())
            {
                if (DateTime.UtcNow > end) return false;
                Harness.Run("wait 0.1");
            }
            return true;
        }

        static bool InWorld()
        {
            return NewPlayer.MainPlayer != null && CSceneBehaviour.Current != null && CSceneBehaviour.Current.GetComponent<WorldScene>() != null;
        }

        // Another role of the game's server: a plain client that makes its account and role and sends requests.
        sealed class Other : IDisposable
        {
            static int s_nNext;
            readonly TcpClient m_Tcp = new TcpClient();
            public readonly string Name = "Dancer" + (++s_nNext) + "_" + Environment.ProcessId;
            public readonly uint RoleID;

            public Other()
            {
                m_Tcp.Connect(Harness.Server.EndPoints[0]);
                Send(new GameMsg_C2S_CreateAccount { m_strAccount = Name, m_arPwd = XQMD5.getMd5Hash("secret1") });
                Send(new GameMsg_C2S_CreateRole { m_strName = Name, m_nSex = Sex_Type.Male, m_strYear = "2000", m_strMon = "05", m_strDay = "05" });
                Assert.True(Pump(() => Harness.Server.World.FindRole(Name) != null && Harness.Server.SessionOf(Harness.Server.World.FindRole(Name).m_nRoleID) != null));
                RoleID = Harness.Server.World.FindRole(Name).m_nRoleID;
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

            public uint GroupID { get { return Harness.Server.World.FindRole(Name).Get<GroupMembership>().m_nGroupID; } }

            public void Dispose() { m_Tcp.Close(); }
        }

        static uint MyID { get { return NewPlayer.MainPlayer.RoleAttr.RoleID; } }

        // The game in the world with a role of its own (as an earlier test left it, else logged in now).
        static void EnterWorld()
        {
            if (InWorld())
            {
                return;
            }
            string name = "Groups" + Environment.ProcessId;
            using (TcpClient maker = new TcpClient())
            {
                maker.Connect(Harness.Server.EndPoints[0]);
                NetWriteBuffer body = new NetWriteBuffer();
                foreach (GameMsgBase msg in new GameMsgBase[] { new GameMsg_C2S_CreateAccount { m_strAccount = name, m_arPwd = XQMD5.getMd5Hash("secret1") },
                    new GameMsg_C2S_CreateRole { m_strName = name, m_nSex = Sex_Type.Female, m_strYear = "2000", m_strMon = "05", m_strDay = "05" } })
                {
                    body = new NetWriteBuffer();
                    msg.encodeMessage(body);
                    maker.GetStream().Write(BitConverter.GetBytes(body.Length), 0, 4);
                    maker.GetStream().Write(body.GetBytes(), 0, body.Length);
                }
                Pump(() => Harness.Server.World.FindRole(name) != null);
            }
            Pump(() => Harness.Server.SessionOf(Harness.Server.World.FindRole(name).m_nRoleID) == null);
            if (!UIMgr.IsUIShowing(UIFlag.UI_OwnLogin) && Harness.Player.Find("LoginUI") != null)
            {
                Harness.Run("send LoginUI OnClickStart");
            }
            Pump(() => UIMgr.IsUIShowing(UIFlag.UI_OwnLogin));
            Harness.Run("type UI_OwnLogin/m_InputAccount " + name);
            Harness.Run("type UI_OwnLogin/m_InputPwd secret1");
            Harness.Run("send UI_OwnLogin OnLoginBtnClick");
            Assert.True(Pump(InWorld));
        }

        // The founder of the group the game's role joined, and the group.
        static Other s_Founder;
        static readonly Lazy<bool> s_Joined = new Lazy<bool>(() =>
        {
            EnterWorld();
            Assert.False(MyDanceGroupData.HasDanceGroup);
            s_Founder = new Other();
            s_Founder.Send(new GameMsg_C2S_CreateDanceGroup { m_strGroupName = "Steps" + Environment.ProcessId, m_nGroupLogo = 1, m_GroupIntro = "We dance." });
            Assert.True(Pump(() => s_Founder.GroupID != 0));
            s_Founder.Send(new GameMsg_C2S_InviteDanceGroupMember { m_nRoleID = MyID });

            // The invitation lands in the message box; opening it asks, and yes accepts.
            MsgBoxInfo invitation = null;
            Assert.True(Pump(() => (invitation = MsgBoxData.GetMsgBoxList().Find(i => i.m_WndData is TipInfo && ((TipInfo)i.m_WndData).type == TipMsgType.DanceGroupInvitationAlert)) != null));
            invitation.m_Target.SendMessage(invitation.m_FunctionName, invitation.m_WndData);
            Harness.Run("click TipsBoxControl/m_YesButton");
            return Pump(() => MyDanceGroupData.m_DanceGroupMemberList.Count == 2);
        });

        // Then the founder hands the lead to the game's role.
        static readonly Lazy<bool> s_Leading = new Lazy<bool>(() =>
        {
            Assert.True(s_Joined.Value);
            s_Founder.Send(new GameMsg_C2S_ChangeDanceGroupLeader { m_nNewLeaderID = MyID });
            return Pump(() => MyDanceGroupData.m_MyPosition == (ushort)PositionLev.Leader && MyDanceGroupData.m_MyGroupInfo.m_nLeaderRoleID == MyID);
        });

        // The group window open on the page of that tab; answers the page (the window's field of that name).
        static T Page<T>(string strTab, string strField) where T : Component
        {
            if (!UIMgr.IsUIShowing(UIFlag.UI_MyDanceGroup))
            {
                UIMgr.ShowUISync(UIFlag.UI_MyDanceGroup, null);
            }
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_MyDanceGroup)));
            GameObject window = Harness.Player.Find("UI_MyDanceGroup");
            window.SendMessage(strTab);
            return (T)Field(window.GetComponent<MyDanceGroupUI_Control>(), strField);
        }

        static object Field(object target, string strName)
        {
            return target.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        [Fact]
        public void AnInvitationIsAcceptedFromTheMessageBoxAndTheMembersSeeEachOther()
        {
            Assert.True(s_Joined.Value);
            Assert.Equal(s_Founder.GroupID, MyDanceGroupData.m_MyGroupId);
            Assert.Equal("Steps" + Environment.ProcessId, MyDanceGroupData.m_MyGroupInfo.m_strGroupName);
            Assert.Contains(MyDanceGroupData.m_DanceGroupMemberList, m => m.m_nRoleId == s_Founder.RoleID && m.m_nPosition == (byte)PositionLev.Leader);
            Assert.Contains(MyDanceGroupData.m_DanceGroupMemberList, m => m.m_nRoleId == MyID);
            Assert.Equal(s_Founder.GroupID, Harness.Server.World.FindRole(MyID).Get<GroupMembership>().m_nGroupID);
        }
    }
}
