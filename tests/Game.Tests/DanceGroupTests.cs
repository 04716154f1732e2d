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
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class DanceGroupTests
    {

        // Another role of the game's server: a plain client that makes its account and role and sends requests.
        sealed class Other : OtherRole
        {
            public Other() : base(NextName("Dancer"), Sex_Type.Male)
            {
            }

            public uint GroupID { get { return Harness.Server.World.FindRole(Name).Get<GroupMembership>().m_nGroupID; } }
        }

        static uint MyID { get { return NewPlayer.MainPlayer.RoleAttr.RoleID; } }

        // The founder of the group the game's role joined, and the group; another group, which the role applied to from
        // the group hall before (the hall's rows as it showed them, the withdrawal, the refused nameless group).
        static Other s_Founder;
        static Other s_OtherFounder;
        static string s_HallRows, s_HallRefusal;
        static bool s_Applied, s_Withdrawn;
        static readonly Lazy<bool> s_Joined = new Lazy<bool>(() =>
        {
            Assert.True(EnterWorld("Groups" + Environment.ProcessId));
            Assert.False(MyDanceGroupData.HasDanceGroup);
            s_Founder = new Other();
            s_Founder.Send(new GameMsg_C2S_CreateDanceGroup { m_strGroupName = "Steps" + Environment.ProcessId, m_nGroupLogo = 1, m_GroupIntro = "We dance." });
            Assert.True(Pump(() => s_Founder.GroupID != 0));
            s_OtherFounder = new Other();
            s_OtherFounder.Send(new GameMsg_C2S_CreateDanceGroup { m_strGroupName = "Moves" + Environment.ProcessId });
            Assert.True(Pump(() => s_OtherFounder.GroupID != 0));
            InTheHall();
            s_Founder.Send(new GameMsg_C2S_InviteDanceGroupMember { m_nRoleID = MyID });

            // The invitation lands in the message box; opening it asks, and yes accepts.
            MsgBoxInfo invitation = null;
            Assert.True(Pump(() => (invitation = MsgBoxData.GetMsgBoxList().Find(i => i.m_WndData is TipInfo && ((TipInfo)i.m_WndData).type == TipMsgType.DanceGroupInvitationAlert)) != null));
            invitation.m_Target.SendMessage(invitation.m_FunctionName, invitation.m_WndData);
            Harness.Run("click TipsBoxControl/m_YesButton");
            return Pump(() => MyDanceGroupData.m_DanceGroupMemberList.Count == 2);
        });

        // The hall from the world's group building, at the page of the newest groups; the role applies to the other
        // group, withdraws it, and tries a group with no name.
        static void InTheHall()
        {
            Harness.Run("send map_of_World OnFirmClick");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_DanceGroupHall) && Harness.Run("tree UI_DanceGroupHall").Contains("m_Group0")));
            string name = "Moves" + Environment.ProcessId;
            for (int i = 0; i < 10 && !Harness.Run("tree UI_DanceGroupHall/m_GroupGrid").Contains(name); i++)
            {
                Harness.Run("click UI_DanceGroupHall/m_NextBtn");
                Harness.Run("wait 0.3");
            }
            s_HallRows = Harness.Run("tree UI_DanceGroupHall/m_GroupGrid");
            Harness.Run("click " + HallRow(name) + "/m_ApplyBtn");
            s_Applied = Pump(() => Harness.Run("tree " + HallRow(name)).Contains("m_CancelBtn") && Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroupHall_ApplyResult_0")));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click " + HallRow(name) + "/m_CancelBtn");
            s_Withdrawn = Pump(() => Harness.Run("tree " + HallRow(name)).Contains("m_ApplyBtn") && Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroupHall_CancelResult_0")));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_DanceGroupHall/m_CreateBtn");
            Harness.Run("click UI_DanceGroupHall/m_CreatePanel/m_ConfirmBtn");
            Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroupHall_CreateResult_2")));
            s_HallRefusal = Harness.Run("tree TipsBoxControl");
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_DanceGroupHall/m_CreatePanel/m_CloseBtn");
            Harness.Run("click UI_DanceGroupHall/m_BackBtn");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // The hall's row of the group of that name.
        static string HallRow(string name)
        {
            foreach (Transform row in Harness.Player.Find("UI_DanceGroupHall/m_GroupGrid").transform)
            {
                DanceGroupHallUI_GroupItem item = row.GetComponent<DanceGroupHallUI_GroupItem>();
                if (row.gameObject.activeSelf && item != null && item.GroupInfo != null && item.GroupInfo.m_strGroupName == name)
                {
                    return "UI_DanceGroupHall/m_GroupGrid/" + row.name;
                }
            }
            return "UI_DanceGroupHall/m_GroupGrid/none";
        }

        [Fact]
        public void TheHallListsTheGroupsAndTakesAndWithdrawsAnApplication()
        {
            Assert.True(s_Joined.Value);
            Assert.Contains("label=\"Moves" + Environment.ProcessId + "\"", s_HallRows);
            Assert.Contains("label=\"" + s_OtherFounder.Name + "\"", s_HallRows);
            Assert.True(s_Applied);
            Assert.True(s_Withdrawn);
            Assert.Contains(SystemTips.GetTipsContent("DanceGroupHall_CreateResult_2"), s_HallRefusal);
        }

        // Then the founder hands the lead to the game's role.
        static readonly Lazy<bool> s_Leading = new Lazy<bool>(() =>
        {
            Assert.True(s_Joined.Value);
            s_Founder.Send(new GameMsg_C2S_ChangeDanceGroupLeader { m_nNewLeaderID = MyID });
            return Pump(() => MyDanceGroupData.m_MyPosition == (ushort)PositionLev.Leader && MyDanceGroupData.m_MyGroupInfo.m_nLeaderRoleID == MyID);
        });

        // The group window open on the page of that tab (its page m_PAGE, tapped on m_PAGETab); answers the page.
        static T Page<T>(string strPage) where T : Component
        {
            if (!UIMgr.IsUIShowing(UIFlag.UI_MyDanceGroup))
            {
                // The personal board's card (open while its medal button shows) holds the group button.
                Harness.OpenBoard();
                Harness.RunOk("click UI_World/m_PersonalBoard/m_Infomation/m_BtnMyDanceGroup");
            }
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_MyDanceGroup)));
            Harness.RunOk("click UI_MyDanceGroup/m_" + strPage + "Tab");
            return (T)Field(Harness.Player.Find("UI_MyDanceGroup").GetComponent<MyDanceGroupUI_Control>(), "m_" + strPage);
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
            byte nPos;
            ushort nBadge, nEffect;
            Assert.Equal(Harness.Server.Area<DanceGroupArea>().Title(Harness.Server.World.FindRole(s_Founder.RoleID), out nPos, out nBadge, out nEffect), MyDanceGroupData.m_MyGroupInfo.m_strGroupName);
            Assert.Contains(MyDanceGroupData.m_DanceGroupMemberList, m => m.m_nRoleId == s_Founder.RoleID);
            Assert.Contains(MyDanceGroupData.m_DanceGroupMemberList, m => m.m_nRoleId == MyID);
            Assert.Equal(s_Founder.GroupID, Harness.Server.World.FindRole(MyID).Get<GroupMembership>().m_nGroupID);
            // The member page's rows show both.
            Page<MyDanceGroupUI_Member>("Member");
            string rows = Harness.Run("tree UI_MyDanceGroup/m_Member");
            Assert.Contains("label=\"" + s_Founder.Name + "\"", rows);
            Assert.Contains("label=\"" + NewPlayer.MainPlayer.RoleAttr.RoleName + "\"", rows);
            // A member's row tapped offers the friend options; adding asks the relation to the founder.
            Harness.Run("click " + MemberRow("UI_MyDanceGroup/m_Member/m_MemberList/m_DragPanel/m_MemberGrid", "m_ItemPreb", s_Founder.Name));
            Harness.Run("click UI_MyDanceGroup/m_Member/m_OptionList/OptionAdd");
            Assert.True(Pump(() => Harness.Run("tree UI_Friend_Apply").Contains("targetName label=\"" + s_Founder.Name + "\"")));
            UIMgr.HideUI(UIFlag.UI_Friend_Apply);
        }

        // A role that accepted the leader's invitation (sent as the amusement park's option list sends it).
        static Other Invited()
        {
            Other other = new Other();
            MainLogic.RequestAddToDanceGroup(other.RoleID);
            Harness.Run("wait 0.3");
            other.Send(new GameMsg_C2S_AcceptDanceGroupMemberInvitation { m_DanceGroupId = MyDanceGroupData.m_MyGroupId, m_InviterName = NewPlayer.MainPlayer.RoleAttr.RoleName });
            Assert.True(Pump(() => MyDanceGroupData.m_DanceGroupMemberList.Exists(m => m.m_nRoleId == other.RoleID)));
            return other;
        }

        const string ControlGrid = "UI_MyDanceGroup/m_MemberControl/m_MemberList/m_DragPanel/m_MemberGrid";

        // The path of the row of a member list's grid (a copy of its row template) that shows the name; a draggable
        // list is dragged up a row at a time (by its first row) until the row shows.
        static string MemberRow(string grid, string strTemplate, string name, bool bDrag = true)
        {
            for (int i = 0; i < 40; i++)
            {
                int n = 0;
                foreach (Transform t in Harness.Player.Find(grid).transform)
                {
                    if (t.name != strTemplate + "(Clone)" || !t.gameObject.activeSelf) continue;
                    string path = grid + "/" + t.name + (n > 0 ? "[" + n + "]" : "");
                    n++;
                    if (Array.Exists(t.GetComponentsInChildren<UILabel>(), l => l.text == name)) return path;
                }
                if (n == 0 || !bDrag) break;
                Harness.Run("send " + grid + "/" + strTemplate + "(Clone) OnDrag 0,80");
            }
            return grid + "/none";
        }

        [Fact]
        public void TheLeaderInvitesARoleWhoJoinsTheGroup()
        {
            Assert.True(s_Leading.Value);
            using (Other other = Invited())
            {
                Assert.Equal(MyDanceGroupData.m_MyGroupId, other.GroupID);
                Assert.Equal((byte)PositionLev.JuniorMem, MyDanceGroupData.m_DanceGroupMemberList.Find(m => m.m_nRoleId == other.RoleID).m_nPosition);
            }
        }

        const string InfoGrid = "UI_MyDanceGroup/m_ChangeInfo/m_DragPanel/m_GoGrid";

        // The briefing page's announcement, the change-info page's title of a position (one another position has is
        // refused) and the group's profile reach the group, each typed into its input tapped first.
        [Fact]
        public void TheLeaderChangesTheAnnouncementAndThePositionNames()
        {
            Assert.True(s_Leading.Value);
            Page<MyDanceGroupUI_Manage_Briefing>("Briefing");
            Harness.RunOk("click UI_MyDanceGroup/m_Briefing/m_InputBriefing");
            Harness.RunOk("type UI_MyDanceGroup/m_Briefing/m_InputBriefing Practice at nine");
            Harness.RunOk("click UI_MyDanceGroup/m_Briefing/m_ChangeBtn");
            Assert.True(Pump(() => MyDanceGroupData.m_MyGroupInfo.m_strAnnouncement == "Practice at nine"));

            Page<MyDanceGroupUI_Manage_ChangeInfo>("ChangeInfo");
            Harness.RunOk("click " + InfoGrid + "/m_GoGroup1/m_PosTitleItem3");
            Harness.RunOk("type " + InfoGrid + "/m_GoGroup1/m_NewTitle " + MyDanceGroupData.GetPositionTitle((int)PositionLev.JuniorMem));
            Harness.RunOk("click " + InfoGrid + "/m_GoGroup1/m_ChangePosTitleBtn");
            Assert.Contains(SystemTips.GetTipsContent("DanceGroup_SamePosTitle"), Harness.Run("tree TipsBoxControl"));
            Harness.RunOk("click TipsBoxControl/m_OkButton");
            Harness.RunOk("type " + InfoGrid + "/m_GoGroup1/m_NewTitle Captain");
            Harness.RunOk("click " + InfoGrid + "/m_GoGroup1/m_ChangePosTitleBtn");
            Assert.True(Pump(() => MyDanceGroupData.GetPositionTitle((int)PositionLev.ViceLeader) == "Captain"));
            Harness.RunOk("click " + InfoGrid + "/m_GoGroup2/m_GroupIntro");
            Harness.RunOk("type " + InfoGrid + "/m_GoGroup2/m_GroupIntro Dancing every night");
            Harness.RunOk("click " + InfoGrid + "/m_GoGroup2/m_ChangeIntroBtn");
            Assert.True(Pump(() => MyDanceGroupData.m_MyGroupInfo.m_strProfile == "Dancing every night"));
        }

        // The member control page: a member's row, the change of position, then putting another member out.
        [Fact]
        public void TheLeaderChangesAMembersPositionAndPutsAMemberOut()
        {
            Assert.True(s_Leading.Value);
            using (Other other = Invited())
            {
                // The member's row tapped (the list scrolled to it).
                Page<MyDanceGroupUI_Manage_MemberControl>("MemberControl");
                Harness.Run("click " + MemberRow(ControlGrid, "m_ItemPreb", other.Name));
                Harness.Run("click UI_MyDanceGroup/m_MemberControl/m_OptionList/m_ChangeBtn");
                Harness.Run("click UI_MyDanceGroup/m_MemberControl/m_ChangePos/m_OperaterBtn");
                Harness.Run("click UI_MyDanceGroup/m_MemberControl/m_ChangePos/m_ConfirmBtn");
                Assert.True(Pump(() => MyDanceGroupData.m_DanceGroupMemberList.Find(m => m.m_nRoleId == other.RoleID).m_nPosition == (byte)PositionLev.Operater));

                Harness.Run("click " + MemberRow(ControlGrid, "m_ItemPreb", other.Name));
                Harness.Run("click UI_MyDanceGroup/m_MemberControl/m_OptionList/m_KickBtn");
                Harness.Run("click UI_MyDanceGroup/m_MemberControl/m_KickOut/m_ConfirmBtn");
                Assert.True(Pump(() => !MyDanceGroupData.m_DanceGroupMemberList.Exists(m => m.m_nRoleId == other.RoleID)));
                Assert.Equal(0u, other.GroupID);
            }
        }

        // The change-info page renames the group (a name no other group has); the role's title takes the new name.
        [Fact]
        public void TheLeaderRenamesTheGroup()
        {
            Assert.True(s_Leading.Value);
            Page<MyDanceGroupUI_Manage_ChangeInfo>("ChangeInfo");
            string name = "Beats" + Environment.ProcessId;
            // The name's button is on once the name typed (Enter ends the input) is a new one.
            Harness.RunOk("click " + InfoGrid + "/m_GoGroup3/m_ChangeName");
            Harness.RunOk("type " + InfoGrid + "/m_GoGroup3/m_ChangeName " + name + "\\n");
            Harness.RunOk("click " + InfoGrid + "/m_GoGroup3/m_ChangeNameBtn");
            Assert.True(Pump(() => MyDanceGroupData.m_MyGroupInfo.m_strGroupName == name && NewPlayer.MainPlayer.RoleAttr.DanceGroup == name));
        }

        // A member's info card (the member control page's view) names the member's group (its group link asks for
        // the group's card, which AGroupsCardAndTheCeremonyEntry reads on the wire).
        [Fact]
        public void AMembersInfoCardNamesItsGroup()
        {
            Assert.True(s_Leading.Value);
            // The card opens through the handler the lobby registers once it has been up (the group window has none).
            if (UIMgr.IsUIShowing(UIFlag.UI_MyDanceGroup)) Harness.RunOk("click UI_MyDanceGroup/m_CloseBtn");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            Harness.RunOk("click UI_World/m_ShortCutBoard/m_BtnLobby");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)));
            Harness.RunOk("click UI_Lobby/m_BackBtn");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            Page<MyDanceGroupUI_Manage_MemberControl>("MemberControl");
            Harness.Run("click " + MemberRow(ControlGrid, "m_ItemPreb", s_Founder.Name));
            Harness.Run("click UI_MyDanceGroup/m_MemberControl/m_OptionList/m_ViewBtn");
            Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_InfoCard)));
            InfocardUI_Infomation card = (InfocardUI_Infomation)Field(Harness.Player.Find("UI_InfoCard").GetComponent<InfocardUI_Control>(), "m_Infomation");
            Assert.Equal(MyDanceGroupData.m_MyGroupInfo.m_strGroupName, ((UILabel)Field(card, "m_DanceGroup")).text);
            UIMgr.HideUI(UIFlag.UI_InfoCard);
        }

        // The change-leader page hands the lead to the founder (after the yes); the founder hands it back.
        [Fact]
        public void TheLeaderHandsTheLeadToAMember()
        {
            Assert.True(s_Leading.Value);
            // The founder's contribution reaches what a leader needs (the page lists such members only).
            lock (Harness.Server.Lock)
            {
                Harness.Server.World.GiveItem(s_Founder.Role, 31012, 100, -1);
            }
            s_Founder.Send(new GameMsg_C2S_RequestContribute { m_nResACount = 100 });
            Assert.True(Pump(() => MyDanceGroupData.m_DanceGroupMemberList.Find(m => m.m_nRoleId == s_Founder.RoleID).m_nContribution >= PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.m_DanceGroupMinContri));
            Page<MyDanceGroupUI_Manage_ChangeLeader>("ChangeLeader");
            Harness.Run("click " + MemberRow("UI_MyDanceGroup/m_ChangeLeader/m_ChangeLeaderList/m_LeaderGrid", "m_Preb", s_Founder.Name, false));
            Harness.RunOk("click UI_MyDanceGroup/m_ChangeLeader/m_ChangeBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => MyDanceGroupData.m_MyGroupInfo.m_nLeaderRoleID == s_Founder.RoleID && MyDanceGroupData.m_MyPosition != (ushort)PositionLev.Leader));
            Harness.Run("click TipsBoxControl/m_OkButton");

            s_Founder.Send(new GameMsg_C2S_ChangeDanceGroupLeader { m_nNewLeaderID = MyID });
            Assert.True(Pump(() => MyDanceGroupData.m_MyPosition == (ushort)PositionLev.Leader));
        }

        // Dismissing starts the seven days' count on the dismiss page; cancelling stops it.
        [Fact]
        public void TheLeaderDismissesTheGroupAndCancelsIt()
        {
            Assert.True(s_Leading.Value);
            MyDanceGroupUI_Manage_Dismiss page = Page<MyDanceGroupUI_Manage_Dismiss>("Dismiss");
            Harness.RunOk("click UI_MyDanceGroup/m_Dismiss/m_DismissBtn");
            Assert.True(Pump(() => (bool)Field(page, "m_IsDismiss")));
            Assert.True(((UIImageButton)Field(page, "m_CancelBtn")).gameObject.activeSelf);

            Harness.RunOk("click UI_MyDanceGroup/m_Dismiss/m_CancelBtn");
            Assert.True(Pump(() => (bool)Field(page, "m_IsCancelDismiss")));
            Assert.NotEqual(0u, MyDanceGroupData.m_MyGroupId);
        }

        // Two roles apply; on the application page the leader marks one's row and allows it (the role is a member and
        // its row goes), then marks the other's, whose role withdrew meanwhile, and is told it is no longer there.
        [Fact]
        public void AnApplicationIsAllowedFromTheApplicationPage()
        {
            Assert.True(s_Leading.Value);
            using (Other other = new Other())
            using (Other late = new Other())
            {
                other.Send(new GameMsg_C2S_RequestEnterDanceGroup { m_nGroupID = MyDanceGroupData.m_MyGroupId });
                late.Send(new GameMsg_C2S_RequestEnterDanceGroup { m_nGroupID = MyDanceGroupData.m_MyGroupId });
                Assert.True(Pump(() => MyDanceGroupData.m_ApplyMemberList.Exists(a => a.m_nRoleID == late.RoleID) && MyDanceGroupData.m_ApplyMemberList.Exists(a => a.m_nRoleID == other.RoleID)));
                Page<MyDanceGroupUI_Member>("Member");
                Harness.Run("click UI_MyDanceGroup/m_ApplicationTab");
                Harness.Run("click " + ApplyRow(other.Name) + "/m_CheckBox");
                Harness.Run("click UI_MyDanceGroup/m_Application/m_AllowBtn");
                Assert.True(Pump(() => MyDanceGroupData.m_DanceGroupMemberList.Exists(m => m.m_nRoleId == other.RoleID)));
                Assert.Equal(MyDanceGroupData.m_MyGroupId, other.GroupID);
                Assert.True(Pump(() => !Harness.Run("tree UI_MyDanceGroup/m_Application").Contains("label=\"" + other.Name + "\"")));

                late.Send(new GameMsg_C2S_CancelRequestEnterDanceGroup { m_nGroupID = MyDanceGroupData.m_MyGroupId });
                Assert.True(Pump(() => !MyDanceGroupData.m_ApplyMemberList.Exists(a => a.m_nRoleID == late.RoleID)));
                Harness.Run("click " + ApplyRow(late.Name) + "/m_CheckBox");
                Harness.Run("click UI_MyDanceGroup/m_Application/m_AllowBtn");
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroup_ReplyApplyResult_2"))));
                Harness.Run("click TipsBoxControl/m_OkButton");
                Assert.False(MyDanceGroupData.m_DanceGroupMemberList.Exists(m => m.m_nRoleId == late.RoleID));
            }
        }

        // The application page's row of that role.
        static string ApplyRow(string name)
        {
            string path = "UI_MyDanceGroup/m_Application/m_ApplyGrid/m_OverlappedGrid/m_CellPrefab(Clone)/m_ApplyItemPrefab(Clone)";
            int n = 0;
            foreach (MyDanceGroupUI_Manage_ApplyItem row in Harness.Player.Find(path).transform.parent.GetComponentsInChildren<MyDanceGroupUI_Manage_ApplyItem>())
            {
                if (row.m_ApplyInfo.m_strRoleName == name)
                {
                    return path + "[" + n + "]";
                }
                n++;
            }
            return path + "[none]";
        }

        // The record page shows the day's log: who joined; the day chosen from its list of days (yesterday's log is
        // empty, today's has the row again).
        [Fact]
        public void TheRecordPageShowsWhoJoinedToday()
        {
            Assert.True(s_Joined.Value);
            MyDanceGroupData.m_firstDayRecords.Clear();
            Page<MyDanceGroupUI_Record>("Record");
            Assert.True(Pump(() => new List<DanceGroupRecordInfo>(MyDanceGroupData.m_firstDayRecords.Values).Exists(r => r.m_nRoleId == MyID && r.m_strContent.Contains("joined"))));
            string joined = "label=\"" + NewPlayer.MainPlayer.RoleAttr.RoleName + " joined the group.\"";
            Assert.True(Pump(() => Harness.Run("tree UI_MyDanceGroup/m_Record/m_recrodList").Contains(joined)));
            Harness.RunOk("click UI_MyDanceGroup/m_Record/m_changBtn");
            Harness.RunOk("click UI_MyDanceGroup/m_Record/m_pageItemList/m_DragGrid/m_Prefab(Clone)[1]");
            Assert.Contains("label=\"" + SystemTips.GetTipsContent("DanceGroup_Record_Yestoday") + "\"", Harness.Run("tree UI_MyDanceGroup/m_Record/m_changeBtnName"));
            Assert.DoesNotContain(joined, Harness.Run("tree UI_MyDanceGroup/m_Record/m_recrodList"));
            Harness.RunOk("click UI_MyDanceGroup/m_Record/m_pageItemList/m_DragGrid/m_Prefab(Clone)");
            Assert.Contains(joined, Harness.Run("tree UI_MyDanceGroup/m_Record/m_recrodList"));
        }

        // The shop lists its goods (the item table's expendables) and refuses one beyond the role's contribution (none
        // yet). The upgrade page's button is off while the resources are short, and its gift, with none of the resource
        // items in the bag, is refused. The founder gives the group's lamps and bricks, the role its bag's banners (from
        // the page's gift): the page tells its contribution and draws the full counts, and its button raises the group a
        // level. The contribution then buys the shop's first good.
        [Fact]
        public void TheMembersGiftsRaiseTheGroupALevelAndBuyInItsShop()
        {
            Assert.True(s_Leading.Value);
            Page<MyDanceGroupUI_Shop>("Shop");
            string exchange = "click UI_MyDanceGroup/m_Shop/m_manageShop/m_shopGrid/m_ItemPreb(Clone)/m_exchangeBtn";
            Assert.True(Pump(() => Harness.Run("tree UI_MyDanceGroup/m_Shop").Contains("label=\"Rename Card\"")));
            Harness.Run(exchange);
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroup_ShopContributionLack"))));
            Harness.Run("click TipsBoxControl/m_OkButton");

            Page<MyDanceGroupUI_Upgrade>("Upgrade");
            MyDanceGroupInfo info = MyDanceGroupData.m_MyGroupInfo;
            ushort nLevel = info.m_nLevel;
            Assert.Contains("error: m_UpgradeBtn is disabled", Harness.Run("click UI_MyDanceGroup/m_Upgrade/m_UpgradeBtn"));
            Harness.Run("click UI_MyDanceGroup/m_Upgrade/m_ContributeBtn");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroup_ContributeResult_2"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            uint[] counts = { info.m_nResAMax - info.m_nResA, info.m_nResBMax - info.m_nResB, info.m_nResCMax - info.m_nResC };
            lock (Harness.Server.Lock)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (counts[i] > 0) Harness.Server.World.GiveItem(s_Founder.Role, 31012 + (uint)i, (ushort)counts[i], -1);
                }
                CItemBase banners = Harness.Server.World.GiveItem(Harness.Server.World.FindRole(MyID), 31014, (ushort)counts[2], -1);
                ItemsArea.SendSlot(Harness.Server.SessionOf(MyID), (Item_Column)banners.m_nColumn, banners.m_nIndex, banners, 0);
            }
            s_Founder.Send(new GameMsg_C2S_RequestContribute { m_nResACount = counts[0], m_nResBCount = counts[1] });
            Assert.True(Pump(() => MyDanceGroupData.m_MyGroupInfo.m_nResB >= info.m_nResBMax && NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(31014) == counts[2]));
            uint nContribution = MyDanceGroupData.m_MyContribution + counts[2];
            Harness.Run("click UI_MyDanceGroup/m_Upgrade/m_ContributeBtn");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroup_ContributeResult_0", string.Empty, nContribution.ToString()))));
            Assert.Contains("m_ResCCount label=\"" + info.m_nResCMax + "/" + info.m_nResCMax + "\"", Harness.Run("tree UI_MyDanceGroup/m_Upgrade"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.RunOk("click UI_MyDanceGroup/m_Upgrade/m_UpgradeBtn");
            Assert.True(Pump(() => MyDanceGroupData.m_MyGroupInfo.m_nLevel == nLevel + 1));

            Page<MyDanceGroupUI_Shop>("Shop");
            Assert.True(Pump(() => Harness.Run("tree UI_MyDanceGroup/m_Shop").Contains("label=\"Rename Card\"")));
            Harness.RunOk(exchange);
            // The first good needs 10.
            Assert.True(Pump(() => Harness.Run("tree UI_MyDanceGroup/m_Shop/m_contributionLabel").Contains("label=\"" + (nContribution - 10) + "\"")));
        }

        // A locked badge of the logo's chooser is unlocked by its tap and yes (the row tapped twice asks again after the
        // success, and that yes is told it is unlocked already), then a tap picks it and it is saved for the group.
        [Fact]
        public void TheLeaderUnlocksAndSavesANewBadge()
        {
            Assert.True(s_Leading.Value);
            Page<MyDanceGroupUI_Manage_ChangeInfo>("ChangeInfo");
            string chooser = "UI_MyDanceGroup/m_ChangeInfo/m_ChangeTuanhui";
            string logo = "UI_MyDanceGroup/m_ChangeInfo/m_DragPanel/m_GoGrid/m_GoGroup0/";
            Harness.RunOk("click " + logo + "m_GroupLogo");
            Harness.RunOk("click " + chooser + "/m_BadgeTab");
            Assert.True(Pump(() => Harness.Run("tree " + chooser).Contains("label=\"Heart Badge\"")), Harness.Run("tree " + chooser));
            string row = MemberRow(chooser + "/m_DragPanel/m_Grid", "m_ItemPreb", "Heart Badge");
            Harness.RunOk("click " + row);
            Harness.RunOk("click " + row);
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroup_Tuanhui_UnlockSuc"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.RunOk("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroup_Tuanhui_Error_3"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.RunOk("click " + row);
            Harness.RunOk("click " + chooser + "/m_ConfirmBtn");
            Harness.RunOk("click " + logo + "m_ChangeLogoBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Pump(() => MyDanceGroupData.m_MyGroupInfo.m_nBadge == 2));
            Harness.Run("click TipsBoxControl/m_OkButton");
        }

        // On the wire: a client's own group (made by it), its id.
        static uint Found(ServerTests.Client client)
        {
            client.Send(new GameMsg_C2S_CreateDanceGroup { m_strGroupName = "Crew " + client.Name });
            return client.Expect<GameMsg_S2C_EnterDanceGroupSuccess>().m_nGroupID;
        }

        static void Give(ServerTests.Client client, uint nType, ushort nCount)
        {
            lock (ServerTests.s_Server.Value.Lock)
            {
                ServerTests.s_Server.Value.World.GiveItem(ServerTests.s_Server.Value.World.FindRole(client.RoleID), nType, nCount, -1);
            }
        }

        // Resource items given count to the member's contribution, which buys goods up to it, each at most five times.
        [Fact]
        public void ContributionBuysTheShopsGoods()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            {
                Found(a);
                Give(a, 31012, 15);
                a.Send(new GameMsg_C2S_RequestContribute { m_nResACount = 15 });
                Assert.Equal(0, a.Expect<GameMsg_S2C_RequestContributeResult>().m_nResult);
                a.Send(new GameMsg_C2S_DanceGroupShopGetInfo());
                DanceGroupShopItemInfo first = a.Expect<GameMsg_S2C_DanceGroupShopGetInfoResult>().m_shopItemList[1];

                a.Send(new GameMsg_C2S_DanceGroupShopExchange { m_nIndex = 1 });
                Assert.Equal(first.m_itemId, a.Expect<GameMsg_S2C_RefreshItem>().nItemType);
                GameMsg_S2C_DanceGroupShopExchangeResult res = a.Expect<GameMsg_S2C_DanceGroupShopExchangeResult>();
                Assert.Equal(0, res.m_nErrorCode);
                Assert.Equal(15u - first.m_nNeedContributionValue, res.m_nContribution);
                Assert.Equal(1, res.m_nUseCount);

                a.Send(new GameMsg_C2S_DanceGroupShopExchange { m_nIndex = 1 });
                Assert.Equal(4, a.Expect<GameMsg_S2C_DanceGroupShopExchangeResult>().m_nErrorCode);
                a.Send(new GameMsg_C2S_RequestContribute { m_nResBCount = 1 });
                Assert.Equal(2, a.Expect<GameMsg_S2C_RequestContributeResult>().m_nResult);
            }
        }

        // The group rises a level once each resource reaches its maximum, spending it; short of that it stays.
        [Fact]
        public void TheGroupRisesALevelWhenItsResourcesAreFull()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Female))
            {
                Found(a);
                a.Send(new GameMsg_C2S_RequestUpgradeGroup());
                Assert.Equal(2, a.Expect<GameMsg_S2C_RequestUpgradeGroupResult>().m_nResult);
                foreach (uint nType in new uint[] { 31012, 31013, 31014 }) Give(a, nType, 100);
                a.Send(new GameMsg_C2S_RequestContribute { m_nResACount = 100, m_nResBCount = 100, m_nResCCount = 100 });
                Assert.Equal(0, a.Expect<GameMsg_S2C_RequestContributeResult>().m_nResult);
                a.Send(new GameMsg_C2S_RequestUpgradeGroup());
                GameMsg_S2C_RequestUpgradeGroupResult res = a.Expect<GameMsg_S2C_RequestUpgradeGroupResult>();
                Assert.Equal(0, res.m_nResult);
                Assert.Equal(2, res.m_nCurLevel);
                Assert.Equal(200u, res.m_nNewMaxResA);
                MyDanceGroupInfo info = a.Expect<GameMsg_S2C_UpdateDanceGroupBaseInfo>().m_MyGroupInfo;
                Assert.Equal(0u, info.m_nResA);
            }
        }

        // Inviting needs a group and an officer's position; accepting needs the invitation; a junior puts nobody out.
        [Fact]
        public void OnlyOfficersInviteAndOnlyTheInvitedJoin()
        {
            using (ServerTests.Client lead = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client junior = new ServerTests.Client(Sex_Type.Female))
            using (ServerTests.Client stranger = new ServerTests.Client(Sex_Type.Female))
            {
                junior.Send(new GameMsg_C2S_InviteDanceGroupMember { m_nRoleID = stranger.RoleID });
                Assert.Equal((ushort)EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_NoInGroup, junior.Expect<GameMsg_S2C_InviteDanceGroupMemberResult>().m_nError);
                uint nGroupID = Found(lead);
                stranger.Send(new GameMsg_C2S_AcceptDanceGroupMemberInvitation { m_DanceGroupId = nGroupID });
                Assert.Equal((ushort)EAcceptDanceGroupMemberResult.EAcceptDanceGroupMemberResult_GroupNotExist, stranger.Expect<GameMsg_S2C_AcceptDanceGroupMemberInvitationResult>().m_nError);

                lead.Send(new GameMsg_C2S_InviteDanceGroupMember { m_nRoleID = junior.RoleID });
                Assert.Equal(nGroupID, junior.Expect<GameMsg_S2C_BeInvitedAsDanceGroupMember>().m_DanceGroupId);
                junior.Send(new GameMsg_C2S_AcceptDanceGroupMemberInvitation { m_DanceGroupId = nGroupID });
                Assert.Equal(2, junior.Expect<GameMsg_S2C_SendDanceGroupInfo>().m_DanceGroupMemberList.Count);
                Assert.Equal(junior.RoleID, lead.Expect<GameMsg_S2C_AddDanceGroupMember>().m_MemberInfo.m_nRoleId);

                junior.Send(new GameMsg_C2S_InviteDanceGroupMember { m_nRoleID = stranger.RoleID });
                Assert.Equal((ushort)EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_NoAuthority, junior.Expect<GameMsg_S2C_InviteDanceGroupMemberResult>().m_nError);
                junior.Send(new GameMsg_C2S_KickOutDanceGroupMember { m_nTargetRoleID = lead.RoleID });
                Assert.Equal(1, junior.Expect<GameMsg_S2C_KickOutDanceGroupMemberResult>().m_nResult);
                lead.Send(new GameMsg_C2S_InviteDanceGroupMember { m_nRoleID = junior.RoleID });
                Assert.Equal((ushort)EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_InviteeHasGroup, lead.Expect<GameMsg_S2C_InviteDanceGroupMemberResult>().m_nError);
            }
        }

        // A group's card (an info card's group link) shows its name and members; the ceremony cannot be entered
        // while the group holds none, and a role's ceremony introduction is kept.
        [Fact]
        public void AGroupsCardAndTheCeremonyEntry()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client b = new ServerTests.Client(Sex_Type.Male))
            {
                b.Send(new GameMsg_C2S_RequestEnterCeremony());
                Assert.Equal((byte)CeremonyErrorTypr.ECeremonyErrType_NotMember, b.Expect<GameMsg_S2C_EnterCeremonyRes>().m_nErrorType);
                uint nGroupID = Found(a);
                b.Send(new GameMsg_C2S_GetDanceGroupInfo { m_nGroupID = nGroupID });
                Assert.Equal(0, b.Expect<GameMsg_S2C_GetDanceGroupInfoResult>().m_nResult);
                DanceGroupInfo card = b.Expect<GameMsg_S2C_SendSimpleDanceGroupInfo>().m_GroupInfo;
                Assert.Equal("Crew " + a.Name, card.m_strGroupName);
                Assert.Equal(a.RoleID, card.m_nLeaderRoleID);
                Assert.Equal(1, card.m_nMemberCount);
                b.Send(new GameMsg_C2S_GetDanceGroupInfo { m_nGroupID = 999999 });
                Assert.Equal(1, b.Expect<GameMsg_S2C_GetDanceGroupInfoResult>().m_nResult);

                a.Send(new GameMsg_C2S_SaveCeremonyIntruduction { m_strIntruduction = "Hello, group" });
                a.Expect<GameMsg_S2C_SaveCeremonyIntruductionRes>();
                Assert.Equal("Hello, group", ServerTests.s_Server.Value.World.FindRole(a.RoleID).Get<GroupMembership>().m_strCeremonyIntro);
                a.Send(new GameMsg_C2S_RequestEnterCeremony());
                Assert.Equal((byte)CeremonyErrorTypr.ECeremonyErrType_StateErr, a.Expect<GameMsg_S2C_EnterCeremonyRes>().m_nErrorType);
            }
        }

        // The ceremony's clock shortened for a test (seconds to its start and to its end), given back after.
        sealed class CeremonyClock : IDisposable
        {
            readonly int m_nPrepare = DanceGroupArea.PrepareSeconds, m_nShow = DanceGroupArea.ShowSeconds;

            public CeremonyClock(int nPrepare, int nShow)
            {
                DanceGroupArea.PrepareSeconds = nPrepare;
                DanceGroupArea.ShowSeconds = nShow;
            }

            public void Dispose()
            {
                DanceGroupArea.PrepareSeconds = m_nPrepare;
                DanceGroupArea.ShowSeconds = m_nShow;
            }
        }

        // The leader takes the ceremony's notice from the message box and opens it; in the hall the newcomer who came in
        // shows on the guest list, whose row asks for its card, and the leader's introduction is saved; the ceremony
        // starts in its hall with the newcomers as rookies and ends, sending the leader back to the world.
        [Fact]
        public void TheLeaderHoldsTheCeremonyFromItsNotice()
        {
            Assert.True(s_Leading.Value);
            using (new CeremonyClock(8, 3))
            using (Other newcomer = Invited())
            {
                MsgBoxInfo notice = null;
                Assert.True(Pump(() => DanceGroupCeremonyData.m_nMyGroupCeremonyState == (byte)eDanceGroupCeremonyState.DCS_START
                    && (notice = MsgBoxData.GetMsgBoxList().Find(i => i.m_WndData is TipInfo && ((TipInfo)i.m_WndData).type == TipMsgType.CeremonyNotice)) != null));
                // What the message box's item does when tapped.
                notice.m_Target.SendMessage(notice.m_FunctionName, notice.m_WndData);
                Harness.Run("click TipsBoxControl/m_YesButton");
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_DanceGroupCeremonyRoom)));
                newcomer.Send(new GameMsg_C2S_RequestEnterCeremony());
                string row = "UI_DanceGroupCeremonyRoom/m_GuestList/m_SimpleGrid/m_GoGuestPrefab(Clone)";
                Assert.True(Pump(() => Harness.Run("tree " + row).Contains("label=\"" + newcomer.Name + "\"")));
                int nAsked = Harness.ServerLog.FindAll(l => l.EndsWith("<- GameMsg_C2S_AskPlayerInfo")).Count;
                Harness.RunOk("click " + row);
                Assert.True(Pump(() => Harness.ServerLog.FindAll(l => l.EndsWith("<- GameMsg_C2S_AskPlayerInfo")).Count > nAsked));
                Harness.RunOk("click UI_DanceGroupCeremonyRoom/m_Intruduction/m_InputIntruduction");
                Harness.RunOk("type UI_DanceGroupCeremonyRoom/m_Intruduction/m_InputIntruduction I lead the steps.");
                Harness.RunOk("click UI_DanceGroupCeremonyRoom/m_Intruduction/m_BtnSave");
                Assert.True(Pump(() => Harness.Server.World.FindRole(MyID).Get<GroupMembership>().m_strCeremonyIntro == "I lead the steps."));
                Assert.True(Pump(() => UIMgr.IsUIShowing(UIFlag.UI_DanceGroupCeremony)));
                Assert.Contains("label=\"" + newcomer.Name + "\"", Harness.Run("tree UI_DanceGroupCeremony"));
                Assert.True(Pump(() => InWorld() && UIMgr.IsUIShowing(UIFlag.UI_World) && !DanceGroupCeremonyData.m_bHasRoom));
                Assert.True(Pump(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Ceremony_QuitType_DestroyRoom"))));
                Harness.Run("click TipsBoxControl/m_OkButton");
            }
        }

        // A member's joining announces the ceremony; another member is refused until the leader opens it, then comes
        // in as a rookie; the ceremony starts with its rookies and ends, sending everyone in it back.
        [Fact]
        public void TheLeaderHoldsTheCeremonyOfTheNewcomers()
        {
            using (new CeremonyClock(2, 1))
            using (ServerTests.Client lead = new ServerTests.Client(Sex_Type.Female))
            using (ServerTests.Client rookie = new ServerTests.Client(Sex_Type.Male))
            {
                uint nGroupID = Found(lead);
                lead.Send(new GameMsg_C2S_InviteDanceGroupMember { m_nRoleID = rookie.RoleID });
                rookie.Expect<GameMsg_S2C_BeInvitedAsDanceGroupMember>();
                rookie.Send(new GameMsg_C2S_AcceptDanceGroupMemberInvitation { m_DanceGroupId = nGroupID });
                Assert.Equal((byte)eDanceGroupCeremonyState.DCS_START, lead.Expect<GameMsg_S2C_SyncCeremonyState>().m_nCeremonyState);
                Assert.Equal((byte)eDanceGroupCeremonyState.DCS_START, rookie.Expect<GameMsg_S2C_SyncCeremonyState>().m_nCeremonyState);

                rookie.Send(new GameMsg_C2S_RequestEnterCeremony());
                Assert.Equal((byte)CeremonyErrorTypr.ECeremonyErrType_NotOpen, rookie.Expect<GameMsg_S2C_EnterCeremonyRes>().m_nErrorType);
                lead.Send(new GameMsg_C2S_RequestEnterCeremony());
                CeremonyRoomInfo room = lead.Expect<GameMsg_S2C_EnterCeremonyRes>().m_CeremonyRoomInfo;
                Assert.Equal((byte)CeremonyPlayerType.Applicant, room.m_ListCeremonyPlayers.Find(p => p.m_nPlayerID == lead.RoleID).m_nPlayerType);
                rookie.Send(new GameMsg_C2S_RequestEnterCeremony());
                Assert.Equal(0, rookie.Expect<GameMsg_S2C_EnterCeremonyRes>().m_nErrorType);
                CeremonyPlayerShowInfo guest = lead.Expect<GameMsg_S2C_OtherPlayerEnterCeremony>().m_PlayerInfo;
                Assert.Equal((byte)CeremonyPlayerType.Rookie, guest.m_nPlayerType);
                Assert.Equal(1, guest.m_nRookieIndex);

                List<CeremonyRookieInfo> rookies = lead.Expect<GameMsg_S2C_StartCeremonyRes>().m_ListRookieInfos;
                Assert.Equal(rookie.RoleID, Assert.Single(rookies).m_nRoleID);
                rookie.Send(new GameMsg_C2S_RequestEnterCeremony());
                Assert.Equal((byte)CeremonyErrorTypr.ECeremonyErrType_Running, rookie.Expect<GameMsg_S2C_EnterCeremonyRes>().m_nErrorType);
                Assert.Equal((byte)CeremonyQuitType.DestroyRoom, rookie.Expect<GameMsg_S2C_QuitCeremonyRes>().m_nQuitType);
                Assert.Equal((byte)eDanceGroupCeremonyState.DCS_OVER, lead.Expect<GameMsg_S2C_SyncCeremonyState>(m => m.m_nCeremonyState != (byte)eDanceGroupCeremonyState.DCS_BEGIN).m_nCeremonyState);
            }
        }
    }
}
