// The data folder read through the game's own loaders, and the reader rules the tables rest on.
using System.IO;
using System.Linq;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Music;
using UnityPlayer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test reads the game's data through its own loaders or readers, and several check the
    /// shared Harness.Log, a list of log lines that keeps growing across tests. Those tests first
    /// note its length and then look only at the lines they added.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// Found once, when the class is first used; the trailing slash lets every path below be
        /// built by plain concatenation.
        /// </summary>
        static readonly string s_DataDir = Player.FindDataFolder() + "/";
        static readonly string s_StaDir = s_DataDir + "res/StaticData/";

        [Fact]
        public void EveryShippedTableLoadsWithItsRecords()
        {
            // The required data is loaded before the client data, and every assertion below reads
            // the static managers these two loads fill, so both must succeed first.
            Assert.True(Harness.LoadRequiredData());
            Assert.True(Harness.LoadClientData());

            Assert.Equal("Studio Card", ItemDataMgr.GetByID(31020).m_strName);
            Assert.Equal("M-Coin", ItemDataMgr.GetByNumType(ItemNumerical_Type.MCoin).m_strName);
            CItemInfo suit = ItemDataMgr.GetByID(11701);
            Assert.True(suit.IsCloth());
            Assert.Equal((byte)ItemCloth_Type.ItemCloth_Type_Suit, suit.GetClothPos());
            // Assert.Equal compares the arrays element by element, so the order of the excluded
            // slots counts as well as their members.
            Assert.Equal(new[] { ItemCloth_Type.ItemCloth_Type_Body, ItemCloth_Type.ItemCloth_Type_Leg }, suit.ExcludeItems);
            Assert.True(ItemDataMgr.GetByID(20001).IsWeddingRing());
            Assert.True(ItemDataMgr.GetByID(34001).IsPetEggExpandable());
            GeneInfo food = (GeneInfo)ItemDataMgr.GetByID(34101).m_aGeneMap[(ushort)20];
            Assert.Equal(80, food.m_nParam2);

            Assert.Equal("City Lights", CMusicInfoManager.MusicDataMgr.GetMusicByID(101).m_strMusicName);
            var songs = new System.Collections.Generic.List<CMusicEX>();
            // The list starts empty and is passed by ref for the call to fill, so the count of 4
            // is only what this call put in for that mode and level.
            CMusicInfoManager.MusicDataMgr.GetMusicExList((byte)SongMode.Osu, (byte)SongLevel.Hard, ref songs);
            Assert.Equal(4, songs.Count);
            Assert.True(CMusicInfoManager.MusicDataMgr.CheckIsGuideMusic((byte)SongMode.Taiko, 100));
            Assert.Equal(3, SceneDataMgr.GetAllScene().Count);
            Assert.Equal("Beach Stage", SceneDataMgr.GetSceneByID(2).m_strSceneName);
            Assert.Equal("Osu", ModelDataMgr.GetModelByID((byte)SongMode.Osu).m_strModelName);

            Assert.Equal(3, EffectInfoMgr.GetTuanhuiBadgeInfoList().Count);
            Assert.Equal("fx_ring_silver", EffectInfoMgr.GetWeddingRingEffectInfoByItemId(20001).m_RingEffectName);
            PrideLor.Client.Data.ClothEffect.ClothEffectStaticDataMgr clothEffects = EffectInfoMgr.m_ClothEffectStaticDataMgr;
            // Chains three lookups: item 33001 gives its cloth effect, whose effect ID gives its
            // level-up record, whose next level is effect 3.
            Assert.Equal(3u, clothEffects.GetLevelUpInfo(clothEffects.GetClothEffectInfoByItemId(33001).m_EffectID).m_NextLevelEffectId);
            Assert.Equal(4u, clothEffects.GetSuitCount(1));
            Assert.Equal(2, clothEffects.GetClothEffectCombinationalEffectInfo(3)[0].m_ListCombinationaMember.Count);
            Assert.Equal(11701u, clothEffects.GetClothEffectColorInfo(1).m_GirlCloth.m_ItemSuit);
            Assert.Equal(32003u, EffectInfoMgr.GetChatHornInfoByType(1).m_HornItemID);
            // A type with no horn record gives null rather than throwing.
            Assert.Null(EffectInfoMgr.GetChatHornInfoByType(0));
            Assert.Equal(3, AmusementMgr.GetAmusementPoseTotalCount());
            Assert.Equal("fx_wedding_hearts", EffectInfoMgr.GetWeddingSceneEffectInfoByBlessValue(499).m_EffectName);
            Assert.Equal(120f, ExpDataMgr.GetExpByLev(2));
            Assert.Equal(4, ChatMotionMgr.GetMotionIDs().Count);
            Assert.Equal(1500u, CoupleIntiMgr.GetTotleIntimacyByLev(3));
            Assert.Equal(2, WeddingRoomMgr.GetAllWeddingRoomType().Count);
            Assert.Equal(2, CoupleAnimationMgr.GetCoupleAnimation(true).Count);
            Assert.Equal(2, StudioInfoMgr.GetThemeListBGInfo(StudioType.Lover).Count);
            Assert.Equal("hug_girl", StudioInfoMgr.GetGroupActionNameByPos(3, 1));
            Assert.Equal(3, StudioInfoMgr.GetSingleActionList().Count);
            Assert.Equal("Lily", LanternMgr.GetLanternNpcInfoByID(1).m_NpcName);
            Assert.Equal(4, PetMgr.PetTopQuality);
            Assert.Equal("Water", PetMgr.GetPetAttributeName(2));
            Assert.Equal(4, PetMgr.DataMgr.IncubatorMaxLevel);
            Assert.Equal("trans_bear_boy", TransformAniDataMgr.GetTransAniById(2).ManAniName);

            Assert.True(RoleNameMgr.HasData);
            Assert.Equal("Version 1.0.0", SystemTips.GetTipsContent("GameVersion", new string[] { "", "1.0.0" }));
            // The tip is drawn at random, so only that some text comes back is checked.
            Assert.False(string.IsNullOrEmpty(LoadingTipsMgr.GetTipRandom()));
            Assert.Equal(" #dance#", ShareContentMgr.GetContent(SharePlatform.SinaWeibo));
        }

        [Fact]
        public void TheStartAndEveryTableLoadWithoutAnError()
        {
            Assert.True(Harness.LoadRequiredData());
            Assert.True(Harness.LoadClientData());
            // List.IndexOf needs an exact line and returns -1 when it is absent; the check below
            // keeps Take from running on a negative count.
            int nEnter = Harness.Log.IndexOf("----- Enter Game -----");
            Assert.True(nEnter >= 0);
            // The one error left is the Android bridge's: with no device, the game's Java font plug-in is not found.
            Assert.DoesNotContain(Harness.Log.Take(nEnter), l => IsProblem(l) && l != "ERROR: Init font method failed");
            // The whole log is searched, but only for problems naming a data path.
            // Read-past-the-end errors on files under the temp folder are left out, because the
            // file stream test writes them into the same shared log on purpose, and test order is
            // not fixed.
            Assert.DoesNotContain(Harness.Log, l => IsProblem(l) && !l.StartsWith("ERROR: XQFileStream read past the end of " + Path.GetTempPath())
                && (l.Contains("/res/") || l.Contains("/config/") || l.Contains("StaticData")));
        }

        /// <summary>
        /// A line counts as a problem only when it begins with one of these exact prefixes; a word
        /// such as "error" elsewhere in the line does not count.
        /// </summary>
        static bool IsProblem(string line)
        {
            return line.StartsWith("ERROR") || line.StartsWith("WARNING") || line.StartsWith("EXCEPTION");
        }

        [Fact]
        public void QuestsTheServerSendsLoadAndRewardItemsThatExist()
        {
            Assert.True(Harness.LoadClientData());
            // The quest table is read straight from its file as bytes and handed to the loader,
            // not through the data folder load.
            Assert.True(QuestNewMgr.LoadQuest(File.ReadAllBytes(s_StaDir + "questnew.bytes")));
            Assert.Equal(2, QuestNewMgr.Header.Group.Count);
            CQuestDocNew first = QuestNewMgr.GetQuestByID(1);
            Assert.Equal("First Steps", first.BaseInfo.Name);
            Assert.Equal(QuestType.Guide, QuestNewMgr.GetQuestByID(3).BaseInfo.QuestType);
            for (ushort id = 1; id <= 3; ++id)
            {
                QuestRewardItem items = QuestNewMgr.GetQuestByID(id).GetReward(Quest_Reward_Type.Quest_Reward_Item) as QuestRewardItem;
                // A quest with no item reward gives null through the as cast and is skipped.
                if (items == null) continue;
                // The keys are item IDs; each male and female reward must resolve in the item
                // table loaded above.
                foreach (uint itemID in items.MaleItem.Keys) Assert.NotNull(ItemDataMgr.GetByID(itemID));
                foreach (uint itemID in items.FemaleItem.Keys) Assert.NotNull(ItemDataMgr.GetByID(itemID));
            }
            // Each reward kind reports the type it is made and stored under, the VIP ones their own.
            for (Quest_Reward_Type t = Quest_Reward_Type.Quest_Reward_Exp; t < Quest_Reward_Type.Quest_Reward_MAX; ++t)
            {
                // Runs over every reward type from Exp up to, but not including, MAX.
                Assert.Equal(t, IQuestReward.Create(t).RewardType);
            }

            Assert.True(FresherQuestMgr.LoadQuest(File.ReadAllBytes(s_StaDir + "fresherquest.bytes")));
            CFresherQuestDoc day3 = FresherQuestMgr.GetByID(3);
            Assert.Equal(3, day3.m_nDay);
            // Only the first item of the first reward is checked; an empty list would throw here.
            Assert.NotNull(ItemDataMgr.GetByID(day3.m_listReward[0].m_ListRewardItems[0].m_nItemID));
        }

        // The tips the server stand-in answers with (error keys the game's windows look up) and the names the game
        // looks up as tips are in the table, not shown raw.
        [Fact]
        public void TheTipsTheServerAnswersWithAreInTheTable()
        {
            Assert.True(Harness.LoadRequiredData());
            // Only lines logged after this point are searched below.
            int nLogStart = Harness.Log.Count;
            foreach (string strKey in new[] { "Fri_FindNoPlayer", "Wedding_NoCouple", "OnlineReward_TimeNotReach", "FresherQuest_NotDone",
                "FresherQuest_NotToday", "FresherQuest_NotFound", "ItemError_1", "ItemError_2", "Chat_XiaoLaba", "Chat_DaLaba", "Gold" })
            {
                // The result is thrown away; the only thing checked is that no "no tip" line was
                // logged.
                SystemTips.GetTipsContent(strKey);
            }
            Assert.DoesNotContain(Harness.Log.Skip(nLogStart), l => l.Contains("no tip"));
            Assert.Equal("You have too little Gold.", SystemTips.GetTipsContent("ItemError_55", string.Empty, "Gold"));
        }

        [Fact]
        public void ServerListPointsAtThisMachine()
        {
            ServerSetting.InitServerSetting(s_DataDir + "config/");
            Assert.StartsWith("127.", ServerSetting.ServerIP); // the running game's: the harness's own loopback address
            Assert.Equal(7750, ServerSetting.ServerPort);

            CParserServerInfo info = new CParserServerInfo();
            // A root that is not a JSON object would reach Parse as null through the as cast.
            info.Parse(PrideLor.Client.Common.Json.Json.Parse(File.ReadAllText(s_DataDir + "config/ServerList.json")) as PrideLor.Client.Common.Json.JsonNode_Object);
            Assert.Equal(2, info.GetServerList().Count);
            // Every listed server must point at the loopback address.
            Assert.All(info.GetServerList(), s => Assert.Equal("127.0.0.1", s.m_ServerIp));
            Assert.Equal(8887, info.UploadIPInfo.m_Port);
        }

        [Fact]
        public void FileStreamReadsWhatItWritesAndZerosPastTheEnd()
        {
            int nLogStart = Harness.Log.Count;
            // A GUID in the name keeps runs that happen at the same time from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), "xqfs-" + System.Guid.NewGuid() + ".bytes");
            XQFileStream w = new XQFileStream();
            Assert.True(w.OpenOverWrite(path));
            // 65535, the largest ushort, checks that the value comes back unsigned; -7 below
            // checks a negative int.
            w.WriteUShort(65535);
            w.WriteInt(-7);
            // Written with WriteString2 and read back with ReadString, so the two must agree on
            // layout; the é checks that non-ASCII text survives.
            w.WriteString2("Hé llo");
            w.WriteBool(true);
            // Save comes before Close so the written values reach the file.
            w.Save();
            w.Close();

            XQFileStream r = new XQFileStream();
            Assert.True(r.Open(path));
            Assert.Equal(65535, r.ReadUShort());
            Assert.Equal(-7, r.ReadInt());
            Assert.Equal("Hé llo", r.ReadString());
            Assert.True(r.ReadBoolEx());
            // Nothing is left to read, so the read gives 0 and logs the read-past-the-end line
            // checked next.
            Assert.Equal(0u, r.ReadUInt());
            Assert.Contains(Harness.Log.Skip(nLogStart), l => l.Contains("XQFileStream read past the end of " + path));
            File.Delete(path);
            // Once the file is deleted, Open reports failure by returning false.
            Assert.False(new XQFileStream().Open(path));
        }

        [Fact]
        public void IniKeysIgnoreCaseAndMissingOnesTakeTheDefault()
        {
            string path = Path.Combine(Path.GetTempPath(), "xqini-" + System.Guid.NewGuid() + ".ini");
            // The file has a ; comment, spaces around one equals sign, and a port that is not a
            // number.
            File.WriteAllText(path, "; comment\n[Server]\nServerIp = 127.0.0.1\nServerPort=abc\n");
            XQIni ini = new XQIni();
            Assert.True(ini.LoadIni(path, false, false));
            // The section and key are asked for in lower case, and the spaces around the value are
            // gone.
            Assert.Equal("127.0.0.1", ini.GetString("server", "serverip", "x"));
            // "abc" does not parse as an int, so the default 9 comes back.
            Assert.Equal(9, ini.GetInt("Server", "ServerPort", 9));
            // A key given in another case overwrites the same entry rather than adding a second
            // one.
            ini.SetString("Server", "serverIp", "10.0.0.1");
            Assert.Equal("10.0.0.1", ini.GetString("Server", "ServerIp", "x"));
            File.Delete(path);
        }

        [Fact]
        public void MessengerReachesListenersAndReportsABroadcastNobodyHears()
        {
            int nLogStart = Harness.Log.Count;
            int got = 0;
            Callback<int> onAdd = n => got += n;
            Messenger<int>.AddListener("DataTests_Add", onAdd);
            Messenger<int>.Broadcast("DataTests_Add", 3);
            // Once the handler is removed, the 4 below never reaches it; DONT_REQUIRE_LISTENER
            // lets that broadcast go out with no listener and log no complaint.
            Messenger<int>.RemoveListener("DataTests_Add", onAdd);
            Messenger<int>.Broadcast("DataTests_Add", 4, MessengerMode.DONT_REQUIRE_LISTENER);
            // Only the first broadcast's 3 was added, not 3 + 4 = 7.
            Assert.Equal(3, got);

            // The default mode wants a listener, so broadcasting with none logs the line checked
            // next.
            Messenger.Broadcast("DataTests_Nobody");
            Assert.Contains(Harness.Log.Skip(nLogStart), l => l.Contains("\"DataTests_Nobody\" but no listener"));
        }

        [Fact]
        public void ChatDenyWordsAreMaskedWhateverTheirCase()
        {
            Assert.True(Harness.LoadRequiredData());
            // The denied words are matched in any case and masked one star per letter: "Cheat"
            // becomes five stars and "scam" four, while the punctuation stays.
            Assert.Equal("no ***** here, ****!", PrideLor.Client.Data.Chat.CChatDenyMgr.FilterChatDeny("no Cheat here, scam!"));
        }
    }
}
