// Wedding rooms, the ceremony, divorce and the couple's extras, from the game's own screens against the server
// stand-in (the harness's, in this process), with other roles as plain clients on the wire.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Network.Divorce;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Wedding;
using GameServer.Areas;
using PrideLor.Client.Network.Mail;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class WeddingTests
    {
        // Another role: a plain client on the harness's server that makes its account and role.
        sealed class Other : OtherRole
        {
            public Other(Sex_Type sex) : base(NextName("Wed"), sex)
            {
            }
        }

        // The game's role, logged in and in the world.
        static GameServer.Role EnterWorld()
        {
            Harness.EnterWorld("Groom" + Environment.ProcessId);
            return Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleID);
        }

        // Hands the role an item in the server's world (what a purchase would have done).
        static void Give(GameServer.Role role, uint nType)
        {
            lock (Harness.Server.Lock)
            {
                Harness.Server.World.GiveItem(role, nType, 1, -1);
            }
        }

        // Once in the process: the game's role becomes the couple of another role, creates its wedding room from the
        // hall, a guest and the partner come in, the ceremony marries them and the room is left for the world.
        sealed class Wedding
        {
            public Other Partner;
            public Other Guest;
            public bool GuestSeen;
            public bool CeremonyShown;
            public bool BackInWorld;
            public bool Married;
        }

        static readonly Lazy<Wedding> s_Wedding = new Lazy<Wedding>(Wed);

        // What the game logged since then, with no exception in it.
        static void NoException(int nLogStart)
        {
            NoExceptionSince(nLogStart);
        }

        // The lobby's message box (its button, the lasting MsgBoxUI_BoxCtrl, takes a tap in the lobby), the nth row
        // (from the newest) of that name opened: what the message asks shows.
        static void OpenMessage(string name, int n)
        {
            if (!UIMgr.IsUIShowing(UIFlag.UI_Lobby))
            {
                Harness.Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby), "no lobby");
            }
            Harness.Run("click MsgBoxUI_BoxCtrl");
            string grid = "UI_MsgBox/m_Normal/m_MsgBoxList/m_DraggablePanel/m_ItemGrid";
            Until(() => Harness.Run("tree " + grid).Contains("\"" + name + "\""), "no message of " + name);
            int nRow = 0;
            foreach (UnityEngine.Transform row in Harness.Player.Find(grid).transform)
            {
                if (row.name != "m_ItemPreb(Clone)" || !row.gameObject.activeSelf) continue;
                string path = grid + "/m_ItemPreb(Clone)" + (nRow > 0 ? "[" + nRow + "]" : "");
                nRow++;
                if (row.Find("m_txtContent").GetComponent<UILabel>().text == name && n-- == 0)
                {
                    Harness.Run("click " + path);
                    Harness.Run("click UI_MsgBox/m_Normal/m_MsgBoxList/m_MsgBoxOptionList/m_OptionOpenObj");
                    return;
                }
            }
            Assert.Fail("no such message of " + name);
        }

        static Wedding Wed()
        {
            GameServer.Role me = EnterWorld();
            int nLogStart = Harness.Log.Count;
            Wedding wedding = new Wedding();
            wedding.Partner = new Other(me.IsBoy ? Sex_Type.Female : Sex_Type.Male);
            // The partner asks (with a love letter) on the wire: no screen reaches the asking window (the park's love
            // seats are not written, and the game hides their button). The request, opened from the lobby's message
            // box, is refused with the second reason, which the partner gets.
            Give(wedding.Partner.Role, 31017);
            wedding.Partner.Send(new GameMsg_C2S_SendCoupleApply { m_TargetId = me.m_nRoleID });
            wedding.Partner.Expect<GameMsg_S2C_SendCoupleApplySuc>();
            OpenMessage(wedding.Partner.Name, 0);
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Couple_Accept), "no couple request");
            Harness.Run("click UI_Couple_Accept/m_BtnRefuse");
            Harness.Run("click UI_Couple_Accept/m_RefuseCon/refuseLabel1");
            Harness.Run("click UI_Couple_Accept/m_RefuseCon/m_BtnRefuseOk");
            Assert.Equal(CoupleData.GetRefuseReason(2), wedding.Partner.Expect<GameMsg_S2C_GetCoupleReply>().m_Reason);
            // Asked again, the role agrees; the older request, opened then, is gone.
            Give(wedding.Partner.Role, 31017);
            wedding.Partner.Send(new GameMsg_C2S_SendCoupleApply { m_TargetId = me.m_nRoleID });
            wedding.Partner.Expect<GameMsg_S2C_SendCoupleApplySuc>();
            Until(() => MsgBoxData.GetMsgBoxList().FindAll(i => i.m_strTxt == wedding.Partner.Name).Count == 2, "no second request");
            OpenMessage(wedding.Partner.Name, 0);
            Harness.Run("click UI_Couple_Accept/m_BtnAgree");
            Until(() => CoupleData.m_HasCouple, "no couple");
            Harness.Run("click TipsBoxControl/m_OkButton");
            OpenMessage(wedding.Partner.Name, 1);
            Harness.Run("click UI_Couple_Accept/m_BtnAgree");
            Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Couple_NoApply")), "no tip");
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_Couple_Accept/m_BtnIgnore");
            Harness.Run("click UI_Lobby/m_ShortCutBoard/m_BtnWorld");
            Until(() => InWorld() && UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");

            // The hall's create panel: a style, a name, no password.
            Give(me, 31018);
            Harness.Run("send map_of_World OnWeddingClick");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_WeddingHall), "no hall");
            // The rooms' "my room" before the couple has one: the server's refusal shows.
            Harness.Run("click UI_WeddingHall/m_EnterHallBtn");
            Harness.Run("click UI_WeddingHall/m_WeddingUI/m_BtnMyRoom");
            Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Wedding_NoOwnRoom")), "no tip of no room");
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_WeddingHall/m_WeddingUI/m_BtnClose");
            Harness.Run("click UI_WeddingHall/m_CreateRoom");
            Harness.Run("click UI_WeddingHall/m_RoomCreateUI/m_TypeList/m_TypeGrid/m_ItemPreb(Clone)");
            Harness.Run("type UI_WeddingHall/m_RoomCreateUI/m_RoomName Our day");
            Harness.Run("click UI_WeddingHall/m_RoomCreateUI/m_BtnCreate");
            Until(() => MyWeddingRoomData.m_WeddingRoomId != 0 && Harness.Player.Find("Stage_wedding_outdoor") != null && UIMgr.IsUIShowing(UIFlag.UI_WeddingRoom), "not in the wedding room");
            uint nRoomID = MyWeddingRoomData.m_WeddingRoomId;

            // The room's window locks it with a password.
            Harness.Run("click UI_WeddingRoom/m_PasswordBtn");
            Harness.Run("type UI_WeddingRoom/m_ChangePwd/m_RoomPwd rose");
            Harness.Run("click UI_WeddingRoom/m_ChangePwd/m_BtnConfirm");
            Until(() => MyWeddingRoomData.m_bHasPwd && MyWeddingRoomData.m_WeddingRoomPwd == "rose", "no password");
            // The room's red envelope button opens the couple's envelopes; no count is refused.
            Harness.Run("click UI_WeddingRoom/m_BtnRedEnvelope");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_SendRedEnvelope), "no red envelope window");
            Harness.Run("click UI_SendRedEnvelope/m_BtnSend");
            Assert.Contains(SystemTips.GetTipsContent("RedEnvelopeCount_Null"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_SendRedEnvelope/m_BtnClose");

            // A guest finds it locked in the hall's list, comes in with the password and sees the groom; the game sees the guest.
            wedding.Guest = new Other(Sex_Type.Female);
            wedding.Guest.Send(new GameMsg_C2S_RequestWeddingRoomList());
            Assert.Contains(wedding.Guest.Expect<GameMsg_S2C_RequestWeddingRoomListRes>().m_RoomList, r => r.m_nRoomID == nRoomID && r.m_strRoomName == "Our day" && r.m_bHasPwd);
            wedding.Guest.Send(new GameMsg_C2S_TryEnterWeddingRoom { m_nRoomID = nRoomID, m_strRoomPwd = "rose" });
            wedding.GuestSeen = wedding.Guest.Expect<GameMsg_S2C_EnterWeddingRoomSuc>().m_RoomInfo.m_Players.Exists(p => p.m_RoleId == me.m_nRoleID);
            Until(() => MyWeddingRoomData.GetWeddingGuestById(wedding.Guest.RoleID) != null, "the guest is not seen");

            // The partner comes into the couple's own room: the ceremony starts for everyone in it.
            wedding.Partner.Send(new GameMsg_C2S_RequestEnterMyOwnWeddingRoom());
            wedding.Partner.Expect<GameMsg_S2C_EnterWeddingRoomSuc>();
            Until(() => Harness.Player.Find("Stage_wedding_Indoor") != null && CoupleData.m_MyCoupleInfo.m_HasMarried, "no ceremony");
            wedding.CeremonyShown = wedding.Guest.Expect<GameMsg_S2C_NotifyWeddingStart>().m_GroomId == (me.IsBoy ? me.m_nRoleID : wedding.Partner.RoleID);
            // The ceremony's machine, at its end, tells the scene, which takes the ceremony's photo.
            Until(() => Harness.Run("tree Stage_wedding_Indoor/NameFSM").Contains("fsm=start"), "no ceremony's machine");
            Harness.Run("send Stage_wedding_Indoor OnWeddingEndEvent");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_CommunitySharing), "no photo");
            Harness.Run("click UI_CommunitySharing/m_BtnClose");

            // When it is over the room is no longer valid: its tip's OK leaves it for the world.
            string notValid = SystemTips.GetTipsContent("Wedding_RoomNotValid");
            Until(() => Harness.Run("tree TipsBoxControl").Contains(notValid), "the room stays valid");
            Harness.Run("click TipsBoxControl/m_OkButton");
            Until(() => MyWeddingRoomData.m_WeddingRoomId == 0 && UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            wedding.BackInWorld = true;
            // The info card shows the partner; its couple buttons open the partner's card, the couple's days and the divorce.
            string card = "UI_World/m_PersonalBoard/m_Infomation/";
            Harness.Run("click UI_World/m_PersonalBoard/m_BoardBtn");
            Assert.Contains("m_CoupleName label=\"" + wedding.Partner.Name + "\"", Harness.Run("tree " + card + "m_CoupleName"));
            foreach (string[] btn in new[] { new[] { "m_BtnCoupleName", "UI_InfoCard" }, new[] { "m_BtnCoupleDate", "UI_Couple_Info" }, new[] { "m_BtnCoupleSeparate", "UI_Divorce" } })
            {
                Harness.Run("click " + card + btn[0]);
                UIFlag flag = (UIFlag)Enum.Parse(typeof(UIFlag), btn[1]);
                Until(() => UIMgr.IsUIShowing(flag), "no " + btn[1]);
                UIMgr.HideUI(flag);
            }
            wedding.Married = me.Get<CoupleState>().m_bMarried && wedding.Partner.Role.Get<CoupleState>().m_bMarried;
            NoException(nLogStart);
            return wedding;
        }

        [Fact]
        public void ACoupleCreatesItsRoomInTheHallAndIsMarriedThere()
        {
            Wedding wedding = s_Wedding.Value;
            Assert.True(wedding.GuestSeen);
            Assert.True(wedding.CeremonyShown);
            Assert.True(wedding.BackInWorld);
            Assert.True(wedding.Married);
        }

        // A press held on a print pad until its print fills (its tween's end): the game asks to confirm.
        static void HoldPrint(string pad, string question)
        {
            Harness.Run("send " + pad + " OnPress true");
            Until(() => Harness.Run("tree TipsBoxControl").Contains(question), "the print not signed");
            Harness.Run("send " + pad + " OnPress false");
        }

        // The married role files from its divorce window by its print (a parting letter bought after the game says it
        // takes one), and takes it back from the detail; the partner files, and the game's role, from the divorce
        // notice, agrees by its print: both are single. It says a word, gives the ex two gifts of the mall's list (the
        // first at its second price) and plays the divorce's animation (its machine's steps) back to the world.
        [Fact]
        public void AMarriedRoleFilesForDivorceAndThePartnerAgrees()
        {
            Wedding wedding = s_Wedding.Value;
            GameServer.Role me = EnterWorld();
            int nLogStart = Harness.Log.Count;
            string card = "UI_World/m_PersonalBoard/m_Infomation/";
            if (Harness.Player.Find(card + "m_BtnCoupleSeparate") == null)
            {
                Harness.Run("click UI_World/m_PersonalBoard/m_BoardBtn");
            }
            Harness.Run("click " + card + "m_BtnCoupleSeparate");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Divorce), "no divorce window");
            string sign = SystemTips.GetTipsContent("Divorce_RequestDivorce_1", string.Empty, "Parting Letter");
            HoldPrint("UI_Divorce/m_Fingerprint", sign);
            Harness.Run("click TipsBoxControl/m_YesButton");
            Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Divorce_RequestDivorceNoItem", string.Empty, "Parting Letter")), "no tip");
            Harness.Run("click TipsBoxControl/m_NoButton");
            Give(me, 31019);
            HoldPrint("UI_Divorce/m_Fingerprint", sign);
            Harness.Run("click TipsBoxControl/m_YesButton");
            Until(() => DivorceData.m_DivorceState == 1 && DivorceData.m_DivorceeID == me.m_nRoleID, "no divorce filed");
            wedding.Partner.Expect<GameMsg_S2C_ReciveDivorceAction>(m => m.m_ActInfo.m_ActionType == (int)DivorceActionType.DA_RequestDivorce);
            Harness.Run("click UI_Divorce/m_Envelope/m_BtnOpen");
            Harness.Run("click UI_Divorce/m_DetailInfo/m_RemarryBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Until(() => DivorceData.m_DivorceState == 0, "the divorce not taken back");
            Harness.Run("click UI_Divorce/m_BtnClose");

            Give(wedding.Partner.Role, 31019);
            wedding.Partner.Send(new GameMsg_C2S_RequestDivorce { m_TargetId = me.m_nRoleID });
            wedding.Partner.Expect<GameMsg_S2C_RequestDivorceSuc>();
            wedding.Partner.Send(new GameMsg_C2S_DivorceChat { m_ChatContent = "So be it" });
            Until(() => Harness.Player.Find("DivorceUI_Notice/m_NoticePanel/m_BtnDivorce") != null && DivorceData.m_SubDivorceActList.Exists(a => a.m_Content == "So be it"), "no notice");
            Harness.Run("click DivorceUI_Notice/m_NoticePanel/m_BtnDivorce");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Divorce), "no divorce window");
            Harness.Run("click UI_Divorce/m_Envelope/m_BtnOpen");
            HoldPrint("UI_Divorce/m_DetailInfo/" + (me.IsBoy ? "m_MaleFinger" : "m_FemaleFinger"), SystemTips.GetTipsContent("Divorce_AgreeDivorce"));
            Harness.Run("click TipsBoxControl/m_YesButton");
            Until(() => !CoupleData.m_HasCouple && DivorceData.m_DivorceState == 2 && DivorceData.m_MaleHasSign && DivorceData.m_FemaleHasSign, "not divorced");
            Assert.Null(wedding.Partner.Role.Get<CoupleState>().m_Partner);

            Harness.Run("type UI_Divorce/m_DetailInfo/m_DivorceChatInput Take care");
            Harness.Run("click UI_Divorce/m_DetailInfo/m_BtnSendChat");
            Until(() => DivorceData.m_SubDivorceActList.Exists(a => a.m_Content == "Take care"), "no word");
            string gifts = "UI_Divorce/m_GiftInfo/m_GiftList/m_GiftGrid/m_GiftPrefab(Clone)";
            foreach (string row in new[] { gifts, gifts + "[1]" })
            {
                Harness.Run("click UI_Divorce/m_DetailInfo/m_BtnGift");
                Until(() => Harness.Player.Find(row) != null, "no gifts");
                Harness.Run("click " + row + "/m_CheckBox");
                Harness.Run("click UI_Divorce/m_GiftInfo/m_BtnSend");
                Until(() => Harness.Player.Find("UI_Divorce/m_GiftSend/m_BtnSend") != null, "no gift to send");
                if (row == gifts)
                {
                    Harness.Run("click UI_Divorce/m_GiftSend/m_ExpTypes1");
                }
                Harness.Run("click UI_Divorce/m_GiftSend/m_BtnSend");
                Until(() => Harness.Player.Find("UI_Divorce/m_GiftSend") == null, "the gift not sent");
            }
            Until(() => DivorceData.m_SubDivorceActList.FindAll(a => a.m_SenderID == me.m_nRoleID && a.m_GiftInfo.m_nItemID != 0).Count == 2, "no gifts");
            Assert.Contains(DivorceData.m_SubDivorceActList, a => a.m_SenderID == me.m_nRoleID && a.m_GiftInfo.m_nCount == 5);

            // The divorce's animation plays the two in its scene, an action a step of its machine, then the world.
            Harness.Run("click UI_Divorce/m_DetailInfo/m_BtnPlay");
            Until(() => Harness.Player.Find("Divorce/DivorceCtrlFSM") != null && UIMgr.IsUIShowing(UIFlag.UI_DivorceAnimation), "no divorce animation");
            Assert.Equal(wedding.Partner.RoleID, (DivorceData.m_MalePlayer.m_Info.m_nRoleID == me.m_nRoleID ? DivorceData.m_FemalePlayer : DivorceData.m_MalePlayer).m_Info.m_nRoleID);
            Assert.Contains("fsm=RequestDivorce", Harness.Run("tree Divorce/DivorceCtrlFSM"));
            for (int i = 0; i < DivorceData.m_AllDivorceActList.Count && Harness.Player.Find("Divorce") != null; i++)
            {
                Harness.Run("send Divorce CheckNextDivorceAction");
            }
            Until(() => InWorld() && UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            NoException(nLogStart);
        }

        // Red envelopes from the game's window for another couple (their room's button, the game's role a guest there):
        // the M-coins leave the sender and the two share them. A friend's wish fulfilled: the goods reach it by mail and
        // leave its wish list.
        [Fact]
        public void RedEnvelopesAndAFulfilledWishReachTheirRoles()
        {
            GameServer.Role me = EnterWorld();
            using (Other boy = new Other(Sex_Type.Male))
            using (Other girl = new Other(Sex_Type.Female))
            {
                Give(boy.Role, 31017);
                boy.Send(new GameMsg_C2S_SendCoupleApply { m_TargetId = girl.RoleID });
                girl.Expect<GameMsg_S2C_GetCoupleApply>();
                girl.Send(new GameMsg_C2S_AcceptCoupleApply { m_RoleId = boy.RoleID });
                girl.Expect<GameMsg_S2C_AcceptCoupleRequestSuc>();

                lock (Harness.Server.Lock)
                {
                    me.m_nPt = 100;
                    Harness.Server.SessionOf(me.m_nRoleID).Send(new GameMsg_S2C_RefreshPt { nPt = me.m_nPt, m_nMCoinCount = RoleArea.RechargedPt });
                }
                Until(() => NewPlayer.MainPlayer.RoleAttr.Pt == 100, "no M-coins");
                uint nBoyPt = boy.Role.m_nPt;
                // The game's role comes into the couple's room from the hall's list; the room's button opens the envelopes.
                Give(boy.Role, 31018);
                boy.Send(new GameMsg_C2S_RequestCreateWeddingRoom { m_strRoomName = "Envelopes", m_strRoomPwd = string.Empty, m_nWeddingType = 2 });
                boy.Expect<GameMsg_S2C_EnterWeddingRoomSuc>();
                Harness.Run("send map_of_World OnWeddingClick");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_WeddingHall), "no hall");
                Harness.Run("click UI_WeddingHall/m_EnterHallBtn");
                string room = null;
                Until(() => (room = RoomRow("Envelopes")) != null, "the room is not listed");
                Harness.Run("click " + room);
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_WeddingRoom), "not in the room");
                Harness.Run("click UI_WeddingRoom/m_BtnRedEnvelope");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_SendRedEnvelope), "no red envelope window");
                Harness.Run("type UI_SendRedEnvelope/m_input 3");
                Harness.Run("click UI_SendRedEnvelope/m_BtnSend");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Until(() => NewPlayer.MainPlayer.RoleAttr.Pt == 70, "the envelopes are not paid");
                Assert.Equal(nBoyPt + 15, boy.Expect<GameMsg_S2C_RefreshPt>().nPt);
                Assert.Equal(30u, girl.Expect<GameMsg_S2C_GetCoupleRedEnvelopeGiftInfoResult>().m_nRedEnvelopeValue);
                Harness.Run("click UI_WeddingRoom/m_BtnClose");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Until(() => MyWeddingRoomData.m_WeddingRoomId == 0 && UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");

                girl.Send(new GameMsg_C2S_MallDesire { nTypeID = 31017 });
                girl.Expect<GameMsg_S2C_MallDesireResult>();
                GameMsg_C2S_SendFriendDesire wish = new GameMsg_C2S_SendFriendDesire { m_nFriendRoleID = girl.RoleID, m_strInfo = "For you" };
                wish.AddGood(new PeddleGood { m_nType = 31017, m_nSelIndex = 0, m_nPayType = 3 });
                boy.Send(wish);
                Assert.Equal(31017u, boy.Expect<GameMsg_S2C_SendFriendDesireSec>().m_nItemID);
                Assert.Empty(girl.Role.Column(Item_Column.ItemBagColumn_Desire));
                Assert.Contains(girl.Role.Get<MailBox>().m_Mails, m => m.m_mapItems.Contains(31017u));
            }
        }

        // The role's own wish list (the card's wish button): a wish's buy puts it into the cart and hides its button; the
        // cart closed unpaid and the list shown again, the wish's row has its buy button back.
        [Fact]
        public void AWishLeftUnboughtInTheCartCanBeBoughtAgainFromTheWishList()
        {
            EnterWorld();
            int nLogStart = Harness.Log.Count;
            MainLogic.SendMsg(new GameMsg_C2S_MallDesire { nTypeID = 10102 });
            Until(() => NewPlayer.MainPlayer.RoleItem.GetItemList(Item_Column.ItemBagColumn_Desire).Exists(i => i != null && i.m_ItemInfo.m_nType == 10102), "no wish");
            Harness.Run("click TipsBoxControl/m_OkButton");
            string row = null;
            for (int i = 0; i < 2; i++)
            {
                OpenBoard();
                Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_btnWish");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_MyWish) && !(row = RowWith("UI_MyWish/m_WishList/m_WishGrid", "Long Curls")).EndsWith("/none"), "no wish's row");
                Assert.NotNull(Harness.Player.Find(row + "/m_BuyBtn"));
                Harness.Run("send " + row + " OnClickBuyBtn");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_MallCart), "no cart");
                Harness.Run("click UI_MallCart/m_BtnClose");
                Harness.Run("click UI_MyWish/m_BtnClose");
                Until(() => !UIMgr.IsUIShowing(UIFlag.UI_MyWish), "the wish list stays");
            }
            NoException(nLogStart);
        }

        // A guest finds a couple's locked room in the hall's list, is asked its password and comes in, sees the groom
        // there, and leaves by the room's back button for the world.
        [Fact]
        public void AGuestEntersALockedRoomFromTheHallsListAndLeavesIt()
        {
            GameServer.Role me = EnterWorld();
            int nLogStart = Harness.Log.Count;
            using (Other groom = new Other(Sex_Type.Male))
            using (Other bride = new Other(Sex_Type.Female))
            {
                Give(groom.Role, 31017);
                groom.Send(new GameMsg_C2S_SendCoupleApply { m_TargetId = bride.RoleID });
                bride.Expect<GameMsg_S2C_GetCoupleApply>();
                bride.Send(new GameMsg_C2S_AcceptCoupleApply { m_RoleId = groom.RoleID });
                bride.Expect<GameMsg_S2C_AcceptCoupleRequestSuc>();
                Give(groom.Role, 31018);
                groom.Send(new GameMsg_C2S_RequestCreateWeddingRoom { m_strRoomName = "Garden", m_strRoomPwd = "lily", m_nWeddingType = 2 });
                uint nRoomID = groom.Expect<GameMsg_S2C_EnterWeddingRoomSuc>().m_RoomInfo.m_nRoomID;

                Harness.Run("send map_of_World OnWeddingClick");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_WeddingHall), "no hall");
                // The couple's row of the weddings' record: its options bless them once (again, the game says so).
                string row = null;
                Until(() => (row = RecordRow(groom.Name)) != null, "the couple not in the record");
                foreach (string tip in new[] { "Blessing_Success", "Wedding_AlreadyBlessed" })
                {
                    Harness.Run("click " + row);
                    Harness.Run("click UI_WeddingHall/m_WeddingStatusList/m_optionList/m_BtnBless");
                    Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent(tip)), "no tip " + tip);
                    Harness.Run("click TipsBoxControl/m_OkButton");
                }
                Harness.Run("click UI_WeddingHall/m_EnterHallBtn");
                string room = null;
                Until(() => (room = RoomRow("Garden")) != null, "the room is not listed");
                Harness.Run("click " + room);
                Until(() => Harness.Player.Find("UI_WeddingHall/m_WeddingUI/m_PwdPanel") != null, "no password asked");
                Harness.Run("click TipsBoxControl/m_OkButton");
                Harness.Run("type UI_WeddingHall/m_WeddingUI/m_PwdPanel/m_PwdInput lily");
                Harness.Run("click UI_WeddingHall/m_WeddingUI/m_PwdPanel/m_BtnConfirm");
                Until(() => MyWeddingRoomData.m_WeddingRoomId == nRoomID && Harness.Player.Find("Stage_wedding_outdoor") != null && UIMgr.IsUIShowing(UIFlag.UI_WeddingRoom), "not in the room");
                Assert.Equal(MyWeddingRoomData.WeddingPlayerType.Groom, (MyWeddingRoomData.WeddingPlayerType)MyWeddingRoomData.GetWeddingGuestById(groom.RoleID).m_PlayerType);
                Assert.Equal(me.m_nRoleID, groom.Expect<GameMsg_S2C_EnterWeddingPlayer>().m_PlayerInfo.m_RoleId);

                Harness.Run("click UI_WeddingRoom/m_BtnClose");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Until(() => MyWeddingRoomData.m_WeddingRoomId == 0 && UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
                Assert.Equal(me.m_nRoleID, groom.Expect<GameMsg_S2C_QuitWeddingPlayer>().m_QuitPlayerId);
                NoException(nLogStart);
            }
        }

        // The path of the record's row of the couple whose groom has that name, if shown.
        static string RecordRow(string groom)
        {
            string grid = "UI_WeddingHall/m_WeddingStatusList/m_simpleGrid";
            int n = 0;
            foreach (WeddingHallUI_WeddingStatusItem item in Harness.Player.Find(grid).GetComponentsInChildren<WeddingHallUI_WeddingStatusItem>())
            {
                if (item.transform.Find("m_LabGroom").GetComponent<UILabel>().text == groom)
                {
                    return grid + "/m_itemPreb(Clone)" + (n > 0 ? "[" + n + "]" : "");
                }
                n++;
            }
            return null;
        }

        // The path of the hall's listed room of that name, if shown (the rooms take the left and the right template by
        // turns).
        static string RoomRow(string name)
        {
            string grid = "UI_WeddingHall/m_WeddingUI/m_RoomList/m_RoomGrid/m_CellPrefab(Clone)/m_SimpleGrid";
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (WeddingHallUI_WeddingRoomItem item in Harness.Player.Find(grid)?.GetComponentsInChildren<WeddingHallUI_WeddingRoomItem>() ?? new WeddingHallUI_WeddingRoomItem[0])
            {
                int n;
                seen.TryGetValue(item.name, out n);
                seen[item.name] = n + 1;
                if (item.transform.Find("m_RoomName").GetComponent<UILabel>().text == name)
                {
                    return grid + "/" + item.name + (n > 0 ? "[" + n + "]" : "");
                }
            }
            return null;
        }

        // The rules on the wire, on the server of ServerTests.
        static void GiveOnWire(ServerTests.Client client, uint nType)
        {
            GameServer.Server server = ServerTests.s_Server.Value;
            lock (server.Lock)
            {
                server.World.GiveItem(server.World.FindRole(client.RoleID), nType, 1, -1);
            }
        }

        // A couple, its room created by the man with a wedding card (pass: its password).
        static uint CoupleWithRoom(ServerTests.Client man, ServerTests.Client woman, string pass)
        {
            GiveOnWire(man, 31017);
            man.Send(new GameMsg_C2S_SendCoupleApply { m_TargetId = woman.RoleID });
            woman.Expect<GameMsg_S2C_GetCoupleApply>();
            woman.Send(new GameMsg_C2S_AcceptCoupleApply { m_RoleId = man.RoleID });
            woman.Expect<GameMsg_S2C_AcceptCoupleRequestSuc>();
            // Without a wedding card the creator is told how many it takes.
            man.Send(new GameMsg_C2S_RequestCreateWeddingRoom { m_strRoomName = "Ours", m_strRoomPwd = pass, m_nWeddingType = 1 });
            GameMsg_S2C_RequestCreateWeddingRoomFail fail = man.Expect<GameMsg_S2C_RequestCreateWeddingRoomFail>();
            Assert.Equal(5, fail.m_ErrorType);
            Assert.Equal(1, fail.m_ItemNum);
            GiveOnWire(man, 31018);
            man.Send(new GameMsg_C2S_RequestCreateWeddingRoom { m_strRoomName = "Ours", m_strRoomPwd = pass, m_nWeddingType = 1 });
            return man.Expect<GameMsg_S2C_EnterWeddingRoomSuc>().m_RoomInfo.m_nRoomID;
        }

        [Fact]
        public void AWeddingRoomIsTheCouplesOnlyOneAndALockedOneTakesItsPassword()
        {
            using (ServerTests.Client man = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client woman = new ServerTests.Client(Sex_Type.Female))
            using (ServerTests.Client guest = new ServerTests.Client(Sex_Type.Female))
            {
                man.Send(new GameMsg_C2S_RequestCreateWeddingRoom { m_strRoomName = "Ours", m_nWeddingType = 1 });
                Assert.Equal("Wedding_NoCouple", man.Expect<GameMsg_S2C_RequestCreateWeddingRoomFail>().m_strError);
                uint nRoomID = CoupleWithRoom(man, woman, "key");
                woman.Send(new GameMsg_C2S_RequestCreateWeddingRoom { m_strRoomName = "Again", m_nWeddingType = 1 });
                Assert.Equal(4, woman.Expect<GameMsg_S2C_RequestCreateWeddingRoomFail>().m_ErrorType);

                guest.Send(new GameMsg_C2S_TryEnterWeddingRoom { m_nRoomID = nRoomID, m_strRoomPwd = "kez" });
                Assert.Equal("Wedding_WrongPwd", guest.Expect<GameMsg_S2C_TryEnterWeddingRoomFail>().m_strError);
                guest.Send(new GameMsg_C2S_TryEnterWeddingRoom { m_nRoomID = nRoomID, m_strRoomPwd = "key" });
                Assert.Equal((byte)6, guest.Expect<GameMsg_S2C_EnterWeddingRoomSuc>().m_RoomInfo.m_nSelfPlayerType);
                Assert.Equal(guest.RoleID, man.Expect<GameMsg_S2C_EnterWeddingPlayer>().m_PlayerInfo.m_RoleId);
            }
        }

        // Filing takes a parting letter; only the filer takes the divorce back (the two stay married) or forces it
        // with another letter; the divorce is over once one of the two has a new couple.
        [Fact]
        public void FilingADivorceTakesAPartingLetterAndOnlyTheFilerTakesItBackOrForcesIt()
        {
            using (ServerTests.Client man = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client woman = new ServerTests.Client(Sex_Type.Female))
            using (ServerTests.Client friend = new ServerTests.Client(Sex_Type.Male))
            {
                friend.Send(new GameMsg_C2S_FriendApplication { m_nRoleID = man.RoleID });
                man.Expect<GameMsg_S2C_FriendApplication>();
                man.Send(new GameMsg_C2S_AcceptApplication { m_nRoleID = friend.RoleID });
                CoupleWithRoom(man, woman, string.Empty);
                woman.Send(new GameMsg_C2S_RequestEnterMyOwnWeddingRoom());
                man.Expect<GameMsg_S2C_NotifyWeddingStart>();
                // The groom's friend, elsewhere, hears of the ceremony.
                Assert.Equal(man.Name, friend.Expect<GameMsg_S2C_BlessingNotify>().m_FirstPeople);

                man.Send(new GameMsg_C2S_RequestDivorce { m_TargetId = woman.RoleID });
                Assert.Equal((byte)4, man.Expect<GameMsg_S2C_RequestDivorceFail>().m_ErrorType);
                GiveOnWire(man, 31019);
                man.Send(new GameMsg_C2S_RequestDivorce { m_TargetId = woman.RoleID });
                man.Expect<GameMsg_S2C_RequestDivorceSuc>();
                woman.Send(new GameMsg_C2S_RequestCancelDivorce());
                Assert.Equal((byte)1, woman.Expect<GameMsg_S2C_RequestCancelDivorceFail>().m_ErrorType);
                man.Send(new GameMsg_C2S_RequestCancelDivorce());
                man.Expect<GameMsg_S2C_RequestCancelDivorceSuc>();
                Assert.Equal((int)DivorceActionType.DA_CancelDivorce, woman.Expect<GameMsg_S2C_ReciveDivorceAction>(m => m.m_ActInfo.m_ActionType != (int)DivorceActionType.DA_RequestDivorce).m_ActInfo.m_ActionType);
                GameServer.Role role = ServerTests.s_Server.Value.World.FindRole(man.RoleID);
                // Read once the server's handler, which tells the other before it clears the case, is done.
                lock (ServerTests.s_Server.Value.Lock)
                {
                    Assert.True(role.Get<CoupleState>().m_bMarried);
                    Assert.Null(role.Get<CoupleState>().m_Divorce);
                }

                // Forcing it takes another letter; then the other is told it is divorced.
                GiveOnWire(man, 31019);
                man.Send(new GameMsg_C2S_RequestDivorce { m_TargetId = woman.RoleID });
                man.Expect<GameMsg_S2C_RequestDivorceSuc>();
                man.Send(new GameMsg_C2S_RequestCompulsoryDivorce());
                Assert.Equal((byte)5, man.Expect<GameMsg_S2C_RequestCompulsoryDivorceFail>().m_ErrorType);
                GiveOnWire(man, 31019);
                man.Send(new GameMsg_C2S_RequestCompulsoryDivorce());
                man.Expect<GameMsg_S2C_RequestCompulsoryDivorceSuc>();
                Assert.Equal(man.RoleID, woman.Expect<GameMsg_S2C_NotifyBeDivorced>().m_RoleId);
                Assert.Null(role.Get<CoupleState>().m_Partner);

                // Once she has a new couple, the divorce is over for both.
                GiveOnWire(woman, 31017);
                woman.Send(new GameMsg_C2S_SendCoupleApply { m_TargetId = friend.RoleID });
                friend.Expect<GameMsg_S2C_GetCoupleApply>();
                friend.Send(new GameMsg_C2S_AcceptCoupleApply { m_RoleId = woman.RoleID });
                man.Expect<GameMsg_S2C_DivorceHaveNewCouple>();
                woman.Expect<GameMsg_S2C_DivorceHaveNewCouple>();
                Assert.Null(role.Get<CoupleState>().m_Divorce);
            }
        }
    }
}
