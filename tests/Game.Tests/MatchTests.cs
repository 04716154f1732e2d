// The dance matches: each mode played from a room of the server stand-in to its result, each mode's stage as the
// data folder ships it, and the rating rules its scoring rests on.
using System;
using System.IO;
using System.Text;
using System.Threading;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Room;
using UnityPlayer;
using Xunit;
using static Game.Tests.Harness;
using Player = UnityPlayer.Player;

namespace Game.Tests
{
    public class MatchTests
    {
        static readonly string s_MusicDir = Player.FindDataFolder() + "/res/Music/";

        // The role of this process, logged in, as host of a room of its own.
        static void EnterRoom()
        {
            _ = Harness.Server;
            if (RoomData.IsHost)
            {
                return;
            }
            if (NewPlayer.MainPlayer == null)
            {
                Harness.EnterWorld("Dancer" + Environment.ProcessId);
            }
            // What the lobby's create-room dialog sends.
            MainLogic.SendMsg(new GameMsg_C2S_CreateRoom { m_strRoomName = "Match", m_nRoomType = (byte)CreateRoomType.Normal });
            Until(() => RoomData.IsHost && Harness.Player.Find("UI_Room") != null, "no room");
        }

        // Chooses the mode and a song in the room's song window, starts, taps what the match shows at those paths
        // all along, and finds the result as the server counted the marks the match reported, back in the room.
        static void Play(SongMode mode, params string[] taps)
        {
            EnterRoom();
            Harness.Run("send UI_Room OnClickChooseMusicBtn");
            Harness.Run("send UI_MusicChoose OnChooseMode " + (int)mode);
            Harness.Player.Find("UI_MusicChoose").GetComponent<MusicChooseUI_Control>().mTempSong = 100;
            Harness.Run("send UI_MusicChoose OnClickConfirmBtn");
            Until(() => RoomData.PlaySongMode == mode && RoomData.PlayMusic == 100, "song not changed");
            Harness.Run("send UI_Room OnClickStartBtn");
            Until(() => Harness.Player.Find(CMatchBase.GetMatchUIFlag(mode).ToString()) != null, "no match");
            // The match keeps its own clock: its frames need not wait for real time.
            Harness.Player.RealTime = false;
            try
            {
                string match = CMatchBase.GetMatchUIFlag(mode).ToString();
                for (int i = 0; i < 200 && Harness.Player.Find("UI_Score") == null && Harness.Player.Find(match) != null; ++i)
                {
                    Thread.Sleep(5);
                    foreach (string tap in taps)
                    {
                        // A touch or a message to an object, else a tap on the object at that path, while it shows.
                        bool send = tap.StartsWith("send ");
                        string path = send ? tap.Split(' ')[1] : tap;
                        Harness.Run(tap.StartsWith("touch ") ? tap : Harness.Player.Find(path) == null ? "wait 0.1" : send ? tap : "click " + tap);
                    }
                }
            }
            finally
            {
                Harness.Player.RealTime = true;
            }
            if (mode == SongMode.HeartBeat)
            {
                // The winner's effect is a machine of the stage's art (not here), which tells the scene when it ends.
                Until(() => RoomData.Me.MarkInfo.Place > 0, "no end");
                Harness.Run("send " + CSceneBehaviour.Current.gameObject.name + " HeartBeatWinEffectFinish");
            }
            Until(() => Harness.Player.Find("UI_Score") != null, "no result");
            RoomMarkInfo mark = RoomData.Me.MarkInfo;
            Assert.Equal(1, mark.Place);
            if (mode != SongMode.HeartBeat)
            {
                Assert.Contains("label=\"" + RoomData.Me.RoleName + "\"", Harness.Run("tree UI_Score"));
            }
            Assert.True(mark.Perfect + mark.Cool + mark.Good + mark.Bad + mark.Miss > 0);

            // The result closes back into the room.
            Harness.Run("send UI_Score OnClickCloseBtn");
            Until(() => Harness.Player.Find("UI_Room") != null, "not back in the room");
        }

        [Fact]
        public void AClassicMatchIsPlayedFromTheRoomToItsResult()
        {
            Play(SongMode.Tradition, "UI_Tranditional/m_Ani/m_DrumBeatBtn");
        }

        [Theory]
        [InlineData(SongMode.Taiko, "UI_TaiGu/m_Animation/m_BeatBtn0", "UI_TaiGu/m_Animation/m_BeatBtn1")]
        [InlineData(SongMode.Osu, "UI_Osu/m_Ani/m_OperatorParent/EOSU_OPERATOR_TYPE_CLICK", "")]
        [InlineData(SongMode.Rhythm, "touch Began", "send UI_Rhythm/m_Animation OnPress_Blocking", "touch Ended", "send UI_Rhythm/m_Animation OnRelease_Blocking")]
        [InlineData(SongMode.HeartBeat, "UI_HeartBeat/m_TraAni/m_DrumBeatBtn", "UI_HeartBeat/m_TGAni/m_BeatBtn0")]
        [InlineData(SongMode.Audition, "UI_Audition/m_Animation/m_DrumBeat0", "")]
        [InlineData(SongMode.Rainbow, "UI_Rainbow/m_Animation/m_BeatBtn0", "UI_Rainbow/m_Animation/m_BeatBtn1")]
        [InlineData(SongMode.SuperOsu, "UI_SuperOsu/m_Ani/m_OperatorParent/CLICK", "")]
        public void EachModeIsPlayedFromTheRoomToItsResult(SongMode mode, params string[] taps)
        {
            Play(mode, taps);
        }

        // The role out of its room, in the world.
        static void EnterWorld()
        {
            EnterRoom();
            Harness.Run("send UI_Room DoLeaveRoom");
            Until(() => !RoomData.IsHost && Harness.Player.Find("map_of_World") != null, "not back in the world");
        }

        // From the world into the pet room: its scene and window load.
        [Fact]
        public void ThePetRoomLoadsFromTheWorld()
        {
            EnterWorld();
            Harness.Run("send map_of_World OnPetsClick");
            Until(() => Harness.Player.Find("pet_room") != null && Harness.Player.Find("UI_PetRoom") != null, "no pet room");
        }

        // The settings' guide page starts a mode's guide: the guide scene and the guide's match window load and run.
        [Theory]
        [InlineData(SongMode.Tradition, "UI_Guide")]
        [InlineData(SongMode.Osu, "UI_GuideOsu")]
        [InlineData(SongMode.Rainbow, "UI_GuideRainbow")]
        public void EachGuideStartsFromTheSettings(SongMode mode, string window)
        {
            EnterWorld();
            UIMgr.ShowUISync(UIFlag.UI_AllGameSetting);
            Harness.Run("send UI_AllGameSetting OnClickGuideTab");
            Harness.Run("send UI_AllGameSetting/m_ViewGuide ViewGuide " + mode);
            Until(() => Harness.Player.Find("Stage_guide") != null && Harness.Player.Find(window) != null, "no guide");
            Harness.Run("wait 5");
        }

        static T Stage<T>(string file) where T : CMatchStageInfo, new()
        {
            T info = new T();
            info.LoadStageInfo(File.ReadAllBytes(s_MusicDir + file));
            return info;
        }

        static T Stage<T>(T info, string text) where T : CMatchStageInfo
        {
            info.LoadStageInfo(Encoding.UTF8.GetBytes(text));
            return info;
        }

        [Fact]
        public void EverySongsStageLoadsForEveryModeAtTheSongsSpeed()
        {
            foreach (string song in new[] { "warmup", "citylights", "summerrain", "nightdrive", "paperhearts" })
            {
                CTranditionalStageInfo classic = Stage<CTranditionalStageInfo>(song + "_Tradition.txt");
                Assert.Equal(8, classic.RoundInfoMap.Count);
                Assert.Single(classic.ShowTimeList);
                Assert.Equal(8, Stage<AuditionStageInfo>(song + "_Audition.txt").RoundInfoMap.Count);
                Assert.Equal(8, Stage<CRhythmStageInfo>(song + "_Rhythm.txt").RoundInfoList.Count);
                Assert.Equal(8, Stage<CRainbowStageInfo>(song + "_Rainbow.txt").RoundInfoList.Count);
                Assert.Equal(8, Stage<CTaiguStageInfo>(song + "_Taiko.txt").RoundInfoList.Count);
                Assert.Equal(8, Stage<CHeartBeatStageInfo>(song + "_HeartBeat.txt").RoundInfoMap.Count);
            }

            // warmup is 100 BPM: a beat of 0.6 s, a round of four beats, the first round two rounds in.
            CTranditionalStageInfo warmup = Stage<CTranditionalStageInfo>("warmup_Tradition.txt");
            Assert.Equal(2.4f, warmup.RoundTime, 3);
            Assert.Equal(4.8f, warmup.mOffset, 3);
            Assert.Equal(4.8f + 2.4f * 10, warmup.mMatchTime, 3);
        }

        [Fact]
        public void AClassicRowReadsColumnByColumnWithChainsAndDoubleBalls()
        {
            // Column 0: top tap; column 1: a chain opened at the bottom (8) and closed at the top of
            // column 2 (9); column 4: a double tap at the bottom.
            CTranditionalStageInfo info = Stage(new CTranditionalStageInfo(),
                "BPM:120\nOFFSET:2000\n#31:100900\n#32:080020\n#PATEND\n@SHOWTIME:1:3\n@SHOWTIME:0:2\n");
            TranditionalRoundInfo round = info.GetRoundInfoByIndex(3);
            Assert.Equal(3, round.BallList.Count);
            Assert.Equal(new[] { 0, 0 }, round.BallList[0][0].Position);
            Assert.Equal(2, round.BallList[1].Length);
            Assert.Equal(new[] { 1, 1 }, round.BallList[1][0].Position);
            Assert.Equal(new[] { 3, 0 }, round.BallList[1][1].Position);
            Assert.True(round.BallList[2][0].Double);
            Assert.Null(info.GetRoundInfoByIndex(1));
            Assert.Equal(0.5f, info.BeatTime, 3);
            // A show time must start after round 0 and end after it starts.
            Assert.Single(info.ShowTimeList);
        }

        [Fact]
        public void AClassicRoundIsRatedByTheDrumsOffsetAndARunOfPerfectsRaisesTheMark()
        {
            TranditionalResult result = new TranditionalResult();
            result.InitResult(1.3f);

            // Within 3/13 of the range either side is Perfect: 3 balls are worth 800, the first
            // Perfect adds half of it.
            result.AddRoundCheck(-0.29f, 3);
            Assert.Equal((int)BeatResultRank.Perfect, result.LatestRoundRank.Value);
            Assert.Equal(1200, result.LatestRoundMark.Value);
            result.AddRoundCheck(0.2f, 3);
            Assert.Equal(2, result.ContinuousPCount.Value);
            Assert.Equal(1600, result.LatestRoundMark.Value);

            // Cool ends the run; past the range is a Miss worth nothing, as is a round not done.
            result.AddRoundCheck(0.6f, 3);
            Assert.Equal((int)BeatResultRank.Cool, result.LatestRoundRank.Value);
            Assert.Equal(0, result.ContinuousPCount.Value);
            Assert.Equal(560, result.LatestRoundMark.Value);
            result.AddRoundCheck(1.31f, 3);
            Assert.Equal((int)BeatResultRank.Miss, result.LatestRoundRank.Value);
            result.AddRoundMiss(1);
            Assert.Equal(0, result.LatestRoundMark.Value);
        }

        [Fact]
        public void OsuBeatsMarkByRankAndComboAndBadBreaksTheCombo()
        {
            // Both osu modes rate a beat alike: Bad 250 and the combo broken; Good, Cool and
            // Perfect from the table, one row up for every ten in the combo.
            COsuResult osu = new COsuResult();
            CSuperOsuResult super = new CSuperOsuResult();
            osu.InitOsuResult();
            super.InitOsuResult();
            BeatResultRank[] ranks = { BeatResultRank.Perfect, BeatResultRank.Good, BeatResultRank.Bad, BeatResultRank.Miss, BeatResultRank.Cool };
            int[] marks = { 500, 300, 250, 0, 400 };
            for (int i = 0; i < ranks.Length; ++i)
            {
                osu.AddRank(ranks[i]);
                super.AddRank(ranks[i]);
                Assert.Equal(marks[i], osu.LatestBeatMark.Value);
                Assert.Equal(marks[i], super.LatestBeatMark.Value);
            }
            Assert.Equal(1, osu.ComboCount.Value);
            Assert.Equal(1450, osu.LatestRoundMark.Value);

            for (int i = 0; i < 9; ++i)
            {
                osu.AddRank(BeatResultRank.Perfect);
            }
            Assert.Equal(10, osu.ComboCount.Value);
            Assert.Equal(550, osu.LatestBeatMark.Value);
            osu.StartNewRound();
            Assert.Equal(0, osu.LatestRoundMark.Value);
            Assert.Equal(10, osu.ComboCount.Value);
        }
    }
}
