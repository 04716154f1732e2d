// The chat window opened from the lobby's chat panel, driven by taps on its own objects against the server stand-in;
// the other role is a plain client on the wire, in the same place (the world).
using System;
using GameServer.Areas;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Chat;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class ChatTests
    {
        static readonly Lazy<bool> s_InWorld = new Lazy<bool>(() => EnterWorld("Talker" + Environment.ProcessId));

        const string Lines = "UI_Chat/bigWindowRecord";

        // The chat window, opened by the lobby's chat panel (the role holding no speaker).
        static void OpenChat()
        {
            Assert.True(s_InWorld.Value);
            GameServer.Role me = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleID);
            lock (Harness.Server.Lock)
            {
                foreach (uint nType in new uint[] { 32001, 32002 })
                {
                    ActivitiesArea.Take(Harness.Server.SessionOf(me.m_nRoleID), nType, ActivitiesArea.Held(me, nType));
                }
            }
            RunOk("click UI_World/m_ShortCutBoard/m_BtnLobby");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby), "no lobby");
            RunOk("click UI_Lobby/chatUI_HSCtrl");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Chat), "no chat window");
        }

        static void CloseChat()
        {
            RunOk("click UI_Chat/m_BtnClose");
            RunOk("click UI_Lobby/m_ShortCutBoard/m_BtnWorld");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
        }

        static GameMsg_C2S_Chat Line(byte nChannel, string text)
        {
            GameMsg_C2S_Chat msg = new GameMsg_C2S_Chat();
            msg.SetInfo(ref msg, 0, 0, 0, nChannel, text, false, 0);
            return msg;
        }

        // The path of the window's row (a copy of its chatItemPrefab) whose label shows that text (broken where the
        // line wraps), if shown.
        static string Row(string text)
        {
            int n = 0;
            foreach (UnityEngine.Transform t in Harness.Player.Find(Lines).transform)
            {
                if (t.name != "chatItemPrefab(Clone)" || !t.gameObject.activeSelf) continue;
                string path = Lines + "/chatItemPrefab(Clone)" + (n > 0 ? "[" + n + "]" : "");
                n++;
                if (t.GetComponent<ChatUI_ContentItem>().ContentLabel.text.Replace("\n", "").Contains(text)) return path;
            }
            return null;
        }

        // The objects under the path show the text (a line's label breaks it where the line wraps).
        static bool Shows(string path, string text)
        {
            return Run("tree " + path).Replace("\r", "").Replace("\n", "").Contains(text);
        }

        // A speaker asked for by the line's send (the role holds none): the box's buy opens the cart, which buys one.
        static void BuySpeaker(string tip, uint nType)
        {
            Until(() => Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent(tip)), "no speaker asked for");
            RunOk("click TipsBoxControl/m_YesButton");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_MallCart), "no cart");
            RunOk("click UI_MallCart/m_BtnPay");
            RunOk("click TipsBoxControl/m_YesButton");
            Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(nType) == 1, "the speaker not bought");
            RunOk("click TipsBoxControl/m_OkButton");
        }

        // An empty line's send tells at once that it needs a text; a line sent by the button reaches the other role, and
        // the last-line button brings it back; a small and a big horn line each take the speaker that their send asked
        // to buy (the line is not said without it) and reach it too; the horn tab shows the horn lines, the other role's
        // too, and no other line.
        [Fact]
        public void LinesAndHornLinesReachTheOtherRoleAndTheHornTabShowsTheHornLines()
        {
            using (OtherRole pal = new OtherRole(OtherRole.NextName("Ear")))
            {
                OpenChat();
                int nLog = Harness.Log.Count;
                // The window goes on in the channel and tab of the last line said; this one is said in the current
                // scene, seen on the complex tab.
                RunOk("click UI_Chat/pFSMChannelBtn/m_BtnCurrent");
                RunOk("click UI_Chat/m_ScreenTabs/complexCheckBox");
                RunOk("click UI_Chat/m_BtnSend");
                Assert.NotNull(Row(SystemTips.GetTipsContent("Chat_EmptyChat")));
                RunOk("type UI_Chat/m_TxtInput Hello pal");
                RunOk("click UI_Chat/m_BtnSend");
                pal.Expect<GameMsg_S2C_Chat>(c => c.m_nChannel == (byte)ChatChannel.Current && c.m_strText == "Hello pal");
                RunOk("click UI_Chat/m_BtnLastChat");
                Assert.Contains("input=\"Hello pal\"", Run("tree UI_Chat/m_TxtInput"));

                RunOk("click UI_Chat/pFSMChannelBtn/m_BtnSmallHorn");
                RunOk("type UI_Chat/m_TxtInput Small news\\n");
                BuySpeaker("Chat_HasNoSmallSpeaker", 32001);
                Assert.Equal(1, pal.Got<GameMsg_S2C_Chat>());
                RunOk("type UI_Chat/m_TxtInput Small news");
                RunOk("click UI_Chat/m_BtnSend");
                pal.Expect<GameMsg_S2C_Chat>(c => c.m_nChannel == (byte)ChatChannel.Global && c.m_strText == "Small news");
                Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001) == 0, "the small speaker not used");

                RunOk("click UI_Chat/pFSMChannelBtn/m_BtnBigHorn");
                RunOk("type UI_Chat/m_TxtInput Big news\\n");
                BuySpeaker("Chat_HasNoBigSpeaker", 32002);
                RunOk("type UI_Chat/m_TxtInput Big news\\n");
                pal.Expect<GameMsg_S2C_Chat>(c => c.m_nChannel == (byte)ChatChannel.World && c.m_strText == "Big news");
                Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32002) == 0, "the big speaker not used");

                pal.Send(Line((byte)ChatChannel.World, "Pal shouts"));
                RunOk("click UI_Chat/m_ScreenTabs/m_HornCheckBox");
                Until(() => Row("Pal shouts") != null, "the other role's horn line not on the horn tab");
                Assert.NotNull(Row("Small news"));
                Assert.NotNull(Row("Big news"));
                Assert.Null(Row("Hello pal"));
                RunOk("click UI_Chat/m_ScreenTabs/complexCheckBox");
                Assert.NotNull(Row("Hello pal"));
                NoExceptionSince(nLog);
                CloseChat();
            }
        }

        // The other role's line shows its emote; tapped, it offers its options (a tap on their block closes them); the
        // private one turns the input to a whisper to that role, which it alone gets (a third role does not), which the
        // window shows as said to it, and after which the chat mates' tab lists that role, whose row offers its options.
        [Fact]
        public void AnotherRolesLineTappedTurnsTheInputToAWhisperToIt()
        {
            using (OtherRole pal = new OtherRole(OtherRole.NextName("Whisper")))
            using (OtherRole third = new OtherRole(OtherRole.NextName("Third")))
            {
                OpenChat();
                int nLog = Harness.Log.Count;
                pal.Send(Line((byte)ChatChannel.Current, "Psst #1#"));
                string row = null;
                Until(() => (row = Row("Psst")) != null, "the other role's line not shown");
                Assert.Contains("sprite=motion_smile", Run("tree " + row));
                RunOk("click " + row);
                RunOk("click UI_Chat/optionChat/block");
                Assert.Null(Harness.Player.Find("UI_Chat/optionChat"));
                RunOk("click " + row);
                RunOk("click UI_Chat/optionChat/OptionPrivate");
                Assert.Contains("channelLabel label=\"" + SystemTips.GetTipsContent("Chat_SiLiao") + "\"", Run("tree UI_Chat"));
                RunOk("type UI_Chat/m_TxtInput Just you\\n");
                pal.Expect<GameMsg_S2C_Chat>(c => c.m_nChannel == (byte)ChatChannel.Private && c.m_strText == "Just you");
                Until(() => Row("To " + pal.Name) != null, "the whisper not shown");
                Assert.Equal(1, third.Got<GameMsg_S2C_Chat>());
                RunOk("click UI_Chat/m_ChatPlayerCheckBox");
                string mate = null;
                Until(() => !(mate = RowWith("UI_Chat/chatUI_PlayerList", pal.Name)).EndsWith("/none"), "the role talked with not listed");
                RunOk("click " + mate);
                RunOk("click UI_Chat/optionSocial/block");
                Assert.Null(Harness.Player.Find("UI_Chat/optionSocial"));
                NoExceptionSince(nLog);
                CloseChat();
            }
        }

        // The horn repeat panel starts stopped (play, no pause, cancel off); shown by the auto button, it asks for a line first; with a line and a count it asks for a
        // big speaker (bought in the cart) and refuses a count above the speakers held; it asks and starts the repeat, its
        // pause holds it; started again, it shouts the line to the other role till the count is down, and its cancel
        // asks and ends it.
        [Fact]
        public void TheHornRepeatPanelStartsHoldsAndEndsARepeat()
        {
            const string Brush = "UI_Chat/m_BrushCtrl";
            using (OtherRole pal = new OtherRole(OtherRole.NextName("Crowd")))
            {
                OpenChat();
                int nLog = Harness.Log.Count;
                string panel = Run("tree " + Brush);
                Assert.DoesNotContain("m_BtnPause", panel);
                Assert.Matches("m_BtnPlay button=on(.|\n)*m_CancelBtn button=off", panel);
                RunOk("click UI_Chat/m_SelectFsm");
                RunOk("click " + Brush + "/m_BtnPlay");
                Assert.Contains(SystemTips.GetTipsContent("AutoChat_EmptyContent"), Run("tree TipsBoxControl"));
                RunOk("click TipsBoxControl/m_OkButton");
                RunOk("type " + Brush + "/m_InputChatContent Dance with me");
                RunOk("type " + Brush + "/m_InputChatCount 2");
                RunOk("click " + Brush + "/m_BtnPlay");
                BuySpeaker("Chat_HasNoBigSpeaker", 32002);
                RunOk("click " + Brush + "/m_BtnPlay");
                RunOk("click TipsBoxControl/m_YesButton");
                Assert.Contains(SystemTips.GetTipsContent("AutoChat_HornNotEnough", string.Empty, "2"), Run("tree TipsBoxControl"));
                RunOk("click TipsBoxControl/m_OkButton");
                RunOk("click " + Brush + "/m_BtnPlay");
                Assert.Contains(SystemTips.GetTipsContent("AutoChat_ConfirmTips", string.Empty, "Dance with me", "1"), Run("tree TipsBoxControl"));
                RunOk("click TipsBoxControl/m_YesButton");
                Assert.DoesNotContain("m_BtnPlay", Run("tree " + Brush));
                RunOk("click " + Brush + "/m_BtnPause");
                Assert.Matches("m_BtnPlay button=on(.|\n)*m_CancelBtn button=on", Run("tree " + Brush));
                RunOk("click " + Brush + "/m_BtnPlay");
                RunOk("click TipsBoxControl/m_YesButton");
                string line = SystemTips.GetTipsContent("AutoChat_Content", string.Empty, "Dance with me", "1");
                pal.Expect<GameMsg_S2C_Chat>(c => c.m_nChannel == (byte)ChatChannel.World && c.m_strText == line);
                Until(() => Shows(Brush, "m_BtnPlay button=on") && Shows(Brush, "m_HornNumber label=\"0\""), "the count not down");
                RunOk("click " + Brush + "/m_CancelBtn");
                Assert.Contains(SystemTips.GetTipsContent("AutoChat_ConfirmCancel"), Run("tree TipsBoxControl"));
                RunOk("click TipsBoxControl/m_YesButton");
                Assert.Contains("m_InputChatContent input=\"\"", Run("tree " + Brush));
                NoExceptionSince(nLog);
                CloseChat();
            }
        }

        // In the park's room, where voice is allowed, the voice button turns the input into the record button: a tap is
        // too short and refused; a press held three seconds records a clip through the device, whose line reaches the
        // other role in the room and shows in the window, whose play button plays it to its end.
        [Fact]
        public void AVoiceLineRecordedInTheParkReachesTheRoomAndPlaysToItsEnd()
        {
            Assert.True(s_InWorld.Value);
            RunOk("send map_of_World OnAmusementClick");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementHall), "no hall");
            RunOk("click UI_AmusementHall/m_CreateBtn");
            RunOk("click UI_AmusementHall/m_CreatePanel/m_CreateOkBtn");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && !AmusementData.m_IsCreatingRoom, "not in the room");
            using (OtherRole pal = new OtherRole(OtherRole.NextName("Listener")))
            {
                pal.Send(new GameMsg_C2S_TryEnterAmusementRoom { m_RoomId = AmusementData.m_RoomId });
                Until(() => AmusementData.GetAmusementPlayerById(pal.RoleID) != null, "the other role not in");
                int nLog = Harness.Log.Count;
                RunOk("click UI_AmusementRoom/chatUI_HSCtrl");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_Chat), "no chat window");
                RunOk("click UI_Chat/pFSMChannelBtn/m_BtnCurrent");
                RunOk("click UI_Chat/m_ScreenTabs/complexCheckBox");
                RunOk("click UI_Chat/m_BtnVoice");
                RunOk("click UI_Chat/m_VoiceRecord");
                Until(() => Harness.Log.Contains(SystemTips.GetTipsContent("Chat_TooShortVoice")), "the tap not refused");
                RunOk("send UI_Chat/m_VoiceRecord OnPress true");
                RunOk("wait 3");
                RunOk("send UI_Chat/m_VoiceRecord OnPress false");
                pal.Expect<GameMsg_S2C_Chat>(c => c.m_bIsVoice && c.m_strText.StartsWith("@12345@") && c.m_strText.EndsWith("&voiceSecond=3"));
                string row = null;
                Until(() => (row = Row("3''")) != null, "the voice line not shown");
                RunOk("click " + row + "/m_Voice/m_VoiceBg");
                Assert.Contains("m_VocieAnimation", Run("tree " + row));
                Until(() => Harness.Log.Contains(SystemTips.GetTipsContent("Chat_PlayVoiceEnd")), "the clip not played to its end");
                NoExceptionSince(nLog);
                RunOk("click UI_Chat/m_BtnClose");
                RunOk("click UI_AmusementRoom/m_BackBtn");
                RunOk("click TipsBoxControl/m_YesButton");
                Until(() => AmusementData.m_RoomId == 0 && InWorld() && UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            }
        }

        // The lobby's chat panel shows the lines that came while the chat window was up, once it is closed, and those
        // that come after (the horn lines in its horn list, in their style's frame).
        [Fact]
        public void TheLobbysChatPanelShowsTheLinesThatCome()
        {
            using (OtherRole pal = new OtherRole(OtherRole.NextName("Voice")))
            {
                OpenChat();
                pal.Send(Line((byte)ChatChannel.Current, "While open"));
                Until(() => Row("While open") != null, "the line not in the window");
                RunOk("click UI_Chat/m_BtnClose");
                Assert.True(Shows("UI_Lobby/chatUI_HSCtrl/smallChatRecord", "While open"));
                int nLog = Harness.Log.Count;
                pal.Send(Line((byte)ChatChannel.Current, "While closed"));
                pal.Send(new GameMsg_C2S_Chat { m_nChannel = (byte)ChatChannel.World, m_strText = "Loud", m_nHornType = 1 });
                Until(() => Shows("UI_Lobby/chatUI_HSCtrl/smallChatRecord", "While closed"), "the line not in the panel");
                Until(() => Shows("UI_Lobby/chatUI_HSCtrl/hornChatRecord", "Loud"), "the horn line not in the panel");
                Assert.DoesNotContain(Harness.Log.GetRange(nLog, Harness.Log.Count - nLog), l => l.Contains("not exist in atlas"));
                RunOk("click UI_Lobby/m_ShortCutBoard/m_BtnWorld");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            }
        }
    }
}
