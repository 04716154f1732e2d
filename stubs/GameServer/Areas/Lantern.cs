// Stand-in for the game server, magic lantern: stages built from the song table. The main plot has a zone for each
// three songs with a classic stage file at each song level, Easy first; the themed plot a zone per other mode with such
// files, its songs at each level; a zone's last stage is its boss. A stage opens when the one before is won, a main
// zone when the last stage of the zone before is. Entering a stage starts its dance in a room of the rooms area; its
// marks against three targets give the stars (one at least wins), the crystals it needs are used then, and a first win
// brings the stage's item and gold, star dust and (themed) a piece. Crystals come back one by one; star dust rubs the
// lantern for a reward; the stars won open star boxes; pieces are exchanged for a cloth with gold; a skip item passes a
// stage with all its stars. Stories (the lantern NPCs of MagicLamp.bytes, read with the game's LanternDataInfoMgr) are
// told once each. Crystals are bought with gold by the trades below (a trade adds its crystals, even past the most);
// the lantern's help props, shown before a stage, are the first two expendable items. The lantern's ranking is the
// world's roles by their stars.
using System;
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Lantern;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Music;
using PrideLor.Client.Network.Room;

namespace GameServer.Areas
{
    public sealed class LanternState
    {
        public int m_nStarDust;
        public short m_nCrystals = LanternArea.MaxCrystals;
        public DateTime m_NextCrystal;      // when the next crystal comes back, while below the most
        public readonly Dictionary<int, byte> m_Stars = new Dictionary<int, byte>();   // best stars by stage key
        public readonly HashSet<int> m_Told = new HashSet<int>();                      // stories told, by key
        public readonly HashSet<byte> m_StarBoxes = new HashSet<byte>();
        public readonly Dictionary<uint, uint> m_Pieces = new Dictionary<uint, uint>();

        public ushort Stars
        {
            get
            {
                int n = 0;
                foreach (byte nStars in m_Stars.Values)
                {
                    n += nStars;
                }
                return (ushort)n;
            }
        }
    }

    public sealed class LanternArea : IArea
    {
        public const short MaxCrystals = 10;
        const int CrystalSeconds = 600;
        const int StarDustDemanded = 30;
        const int StarDustPerStar = 10;
        const int TargetMark = 500;         // the targets: this many marks a level, twice and three times as many
        const int StarsPerBox = 5;
        const int MainZoneSongs = 3;        // a main zone's songs
        const uint PieceDemanded = 3;
        const int PieceGold = 500;
        const byte PayGold = 2;             // LanternPieceInfo.m_MoneyType: 1 M-coins, 2 gold, 3 bound M-coins
        const int StoryDust = 1 << 24;      // story keys beside the stage keys
        const string StarDustName = "Star Dust";    // the game shows it in its tips and as the dust story's line
        // The crystal trades: so many crystals for so much gold.
        static readonly LanternCrystalTradeInfo[] Trades =
        {
            new LanternCrystalTradeInfo { m_TradeIndex = 1, m_CrystalCount = 5, m_Price = 500 },
            new LanternCrystalTradeInfo { m_TradeIndex = 2, m_CrystalCount = 10, m_Price = 900 },
        };

        public sealed class Zone
        {
            public bool m_bMain;
            public byte m_nIndex;
            public string m_strName;
            public readonly List<Stage> m_Stages = new List<Stage>();
        }

        public sealed class Stage
        {
            public Zone m_Zone;
            public byte m_nIndex;
            public CMusicInfo m_Music;
            public byte m_nMode;
            public byte m_nLevel;
            public RewardItemElem m_Item;
            public int m_nMoney;
            public int m_nPiece = -1;

            public int Key { get { return (m_Zone.m_bMain ? 1 << 16 : 0) | m_Zone.m_nIndex << 8 | m_nIndex; } }
            public short Crystals { get { return (short)(Last ? 2 : 1); } }
            public bool Last { get { return m_nIndex == m_Zone.m_Stages.Count; } }
        }

        Server m_Server;
        readonly List<Zone> m_Main = new List<Zone>();
        readonly List<Zone> m_Themed = new List<Zone>();
        readonly List<LanternStarRewardInfo> m_Boxes = new List<LanternStarRewardInfo>();
        readonly List<LanternPieceInfo> m_PieceTable = new List<LanternPieceInfo>();
        readonly List<byte> m_Npcs = new List<byte>();
        CItemInfo m_SkipItem;
        RewardItemElem m_RubReward;
        readonly List<uint> m_HelpProps = new List<uint>();

        public void Register(Server server)
        {
            m_Server = server;
            Build(server.World);
            server.On<GameMsg_C2S_RequestLanternBaseInfo>(OnBaseInfo);
            server.On<GameMsg_C2S_RequestMainStageList>((session, msg) =>
            {
                GameMsg_S2C_RequestMainStageListRes res = new GameMsg_S2C_RequestMainStageListRes();
                res.m_MainPicNameList = Pictures(session.Role.Get<LanternState>());
                res.m_MainStageList = Briefs(session.Role.Get<LanternState>(), m_Main);
                session.Send(res);
            });
            server.On<GameMsg_C2S_RequestThemedStageList>((session, msg) =>
            {
                GameMsg_S2C_RequestThemedStageListRes res = new GameMsg_S2C_RequestThemedStageListRes();
                res.m_ThemedStageList = Briefs(session.Role.Get<LanternState>(), m_Themed);
                session.Send(res);
            });
            server.On<GameMsg_C2S_RequestInstanceZoneInfo>((session, msg) =>
            {
                Zone zone = FindZone(msg.m_IsMainStage, msg.m_ZoneIndex);
                if (zone == null || !Open(session.Role.Get<LanternState>(), zone))
                {
                    session.Send(new GameMsg_S2C_SendInstanceZoneInfoFail { m_strError = "LanternZone_NotOpen" });
                    return;
                }
                session.Send(new GameMsg_S2C_SendInstanceZoneInfo { m_ZoneInfo = ZoneInfo(session.Role.Get<LanternState>(), zone) });
            });
            server.On<GameMsg_C2S_RequestZoneStageInfo>(OnStageInfo);
            server.On<GameMsg_C2S_RequestLanternStory>(OnStory);
            server.On<GameMsg_C2S_RequestEnterStage>(OnEnterStage);
            server.On<GameMsg_C2S_RequestSkipStage>(OnSkipStage);
            server.On<GameMsg_C2S_RequestRubLantern>(OnRub);
            server.On<GameMsg_C2S_RequestStarReward>(OnStarReward);
            server.On<GameMsg_C2S_ExchangePieceReward>(OnExchangePiece);
            server.On<GameMsg_C2S_RequestBuyCrystal>(OnBuyCrystal);
        }

        /// <summary>
        /// The zones, stages and rewards from the song and item tables; the story NPCs from the lantern table.
        /// </summary>
        void Build(World world)
        {
            List<CItemInfo> expendables = world.Items.List.FindAll(info => info.IsExpandable() && info.m_anType[1] == CItemInfo.Expendable_Normal);
            List<CItemInfo> cloths = world.Items.List.FindAll(info => info.IsCloth() && info.m_SexNeed == Sex_Type.None);
            m_SkipItem = expendables.Count > 0 ? expendables[0] : null;
            m_RubReward = expendables.Count > 1 ? Reward(expendables[expendables.Count - 1]) : null;
            for (int i = 0; i < 2 && i < expendables.Count; i++)
            {
                m_HelpProps.Add(expendables[i].m_nType);
            }
            for (byte nMode = (byte)SongMode.Taiko; nMode < (byte)SongMode.Max; nMode++)
            {
                List<CMusicInfo> songs = world.Musics.List.FindAll(music => File.Exists(Path.Combine(world.DataFolder, "res", "Music", music.m_strMusicSource + "_" + (SongMode)nMode + ".txt")));
                bool bMain = nMode == (byte)SongMode.Tradition;
                List<Zone> plot = bMain ? m_Main : m_Themed;
                Zone zone = null;
                for (byte nLevel = (byte)SongLevel.Easy; nLevel <= (byte)SongLevel.Hard; nLevel++)
                {
                    for (int i = 0; i < songs.Count; i++)
                    {
                        if (zone == null || bMain && i % MainZoneSongs == 0)
                        {
                            zone = new Zone { m_bMain = bMain, m_nIndex = (byte)(plot.Count + 1), m_strName = bMain ? (SongLevel)nLevel + " Road " + (i / MainZoneSongs + 1) : (SongMode)nMode + " Land" };
                            plot.Add(zone);
                        }
                        Stage stage = new Stage { m_Zone = zone, m_nIndex = (byte)(zone.m_Stages.Count + 1), m_Music = songs[i], m_nMode = nMode, m_nLevel = nLevel };
                        stage.m_nMoney = 100 * nLevel * stage.m_nIndex;
                        stage.m_Item = expendables.Count > 0 ? Reward(expendables[(stage.m_nIndex - 1) % expendables.Count]) : null;
                        stage.m_nPiece = bMain || cloths.Count == 0 ? -1 : (zone.m_nIndex + stage.m_nIndex) % cloths.Count;
                        zone.m_Stages.Add(stage);
                    }
                }
            }
            // A star box for each five stars of the main plot, a cloth in it.
            int nMainStars = 0;
            m_Main.ForEach(zone => nMainStars += 3 * zone.m_Stages.Count);
            for (int i = 0; i < nMainStars / StarsPerBox && cloths.Count > 0; i++)
            {
                LanternStarRewardInfo box = new LanternStarRewardInfo { m_RewardIndex = (byte)(i + 1), m_StarDemanded = (ushort)((i + 1) * StarsPerBox), m_Money = 500 * (i + 1) };
                box.m_Reward.Add(Reward(cloths[i % cloths.Count]));
                m_Boxes.Add(box);
            }
            // A piece for each cloth: enough of it and some gold make the cloth.
            for (int i = 0; i < cloths.Count; i++)
            {
                LanternPieceInfo piece = new LanternPieceInfo { m_PieceIndex = (uint)i, m_PieceName = cloths[i].m_strName, m_PieceIconName = cloths[i].m_strIcon, m_PieceAtlasName = cloths[i].m_strAtlas };
                piece.m_PieceDemanded = PieceDemanded;
                piece.m_MoneyType = PayGold;
                piece.m_MoneyCount = PieceGold;
                piece.m_ListRewardItem.Add(Reward(cloths[i]));
                m_PieceTable.Add(piece);
            }
            LanternDataInfoMgr npcs = new LanternDataInfoMgr();
            XQFileStream file = new XQFileStream();
            if (file.Open(world.StaticDir + "MagicLamp.bytes") && npcs.LoadLanternDataInfo(file))
            {
                for (byte nID = 1; nID < byte.MaxValue && npcs.GetLanternNpcInfoByID(nID) != null; nID++)
                {
                    m_Npcs.Add(nID);
                }
            }
        }

        static RewardItemElem Reward(CItemInfo info)
        {
            return new RewardItemElem { m_nItemID = info.m_nType, m_nCount = 1, m_nMatune = info.IsCloth() ? info.m_nMatune : -1 };
        }

        Zone FindZone(bool bMain, byte nZone)
        {
            List<Zone> plot = bMain ? m_Main : m_Themed;
            return nZone >= 1 && nZone <= plot.Count ? plot[nZone - 1] : null;
        }

        Stage FindStage(bool bMain, byte nZone, byte nStage)
        {
            Zone zone = FindZone(bMain, nZone);
            return zone != null && nStage >= 1 && nStage <= zone.m_Stages.Count ? zone.m_Stages[nStage - 1] : null;
        }

        static bool Won(LanternState state, Stage stage)
        {
            byte nStars;
            return state.m_Stars.TryGetValue(stage.Key, out nStars) && nStars > 0;
        }

        bool Open(LanternState state, Zone zone)
        {
            return !zone.m_bMain || zone.m_nIndex == 1 || Won(state, m_Main[zone.m_nIndex - 2].m_Stages[m_Main[zone.m_nIndex - 2].m_Stages.Count - 1]);
        }

        bool Open(LanternState state, Stage stage)
        {
            return Open(state, stage.m_Zone) && (stage.m_nIndex == 1 || Won(state, stage.m_Zone.m_Stages[stage.m_nIndex - 2]));
        }

        /// <summary>
        /// The last stage open in the zone (0: none).
        /// </summary>
        byte CurStage(LanternState state, Zone zone)
        {
            byte nCur = 0;
            foreach (Stage stage in zone.m_Stages)
            {
                nCur = Open(state, stage) ? stage.m_nIndex : nCur;
            }
            return nCur;
        }

        /// <summary>
        /// The furthest main zone open and its furthest stage open.
        /// </summary>
        Stage Best(LanternState state)
        {
            Stage best = null;
            foreach (Zone zone in m_Main)
            {
                byte nCur = CurStage(state, zone);
                best = nCur > 0 ? zone.m_Stages[nCur - 1] : best;
            }
            return best;
        }

        /// <summary>
        /// The crystals come back one each while, up to the most.
        /// </summary>
        static void Recover(LanternState state)
        {
            DateTime now = DateTime.UtcNow;
            while (state.m_nCrystals < MaxCrystals && now >= state.m_NextCrystal)
            {
                state.m_nCrystals++;
                state.m_NextCrystal = state.m_NextCrystal.AddSeconds(CrystalSeconds);
            }
        }

        static float Countdown(LanternState state)
        {
            return state.m_nCrystals < MaxCrystals ? (float)(state.m_NextCrystal - DateTime.UtcNow).TotalSeconds : 0f;
        }

        void OnBaseInfo(Session session, GameMsg_C2S_RequestLanternBaseInfo msg)
        {
            LanternState state = session.Role.Get<LanternState>();
            Recover(state);
            GameMsg_S2C_GetLanternBaseInfoResult res = new GameMsg_S2C_GetLanternBaseInfoResult();
            res.m_StarCount = state.Stars;
            res.m_StarDustCount = state.m_nStarDust;
            res.m_StarDustDemanded = StarDustDemanded;
            res.m_StarDustName = StarDustName;
            res.m_StarDustStroy = state.m_Told.Contains(StoryDust) ? string.Empty : "Lantern_StarDustStory";
            res.m_CurCrystalCount = state.m_nCrystals;
            res.m_MaxCrystalCount = MaxCrystals;
            res.m_CrystalCountdown = Countdown(state);
            Stage best = Best(state);
            if (best != null)
            {
                res.m_MyBestZone = best.m_Zone.m_nIndex;
                res.m_MyBestStage = best.m_nIndex;
                res.m_MyBestZoneName = best.m_Zone.m_strName;
                res.m_MyBestStageName = best.m_Music.m_strMusicName;
            }
            // The ranking board: the role's place among the world's roles, and its friends' in that order.
            List<Role> ranked = Ranked();
            res.m_MyRank = (ushort)(ranked.IndexOf(session.Role) + 1);
            FriendBook book = session.Role.Get<FriendBook>();
            for (int i = 0; i < ranked.Count; i++)
            {
                if (book.m_Friends.ContainsKey(ranked[i].m_nRoleID))
                {
                    Stage friendBest = Best(ranked[i].Get<LanternState>());
                    LanternFriendRank rank = new LanternFriendRank { m_FriendID = ranked[i].m_nRoleID, m_FriendName = ranked[i].m_strRoleName, m_FriendRank = (ushort)(i + 1) };
                    rank.m_FriendStar = ranked[i].Get<LanternState>().Stars;
                    rank.m_FriendBestZone = friendBest != null ? friendBest.m_Zone.m_strName : string.Empty;
                    rank.m_FriendBestStage = friendBest != null ? friendBest.m_Music.m_strMusicName : string.Empty;
                    res.m_FriendRankList.Add(rank);
                }
            }
            // The lantern's news board shows the help as sent.
            res.m_strHelpTitle = "The Magic Lantern";
            res.m_strHelpContent = "Win a stage's dance to open the next; its marks against three targets give up to three stars. A stage uses crystals, which come back one by one. "
                + "A first win brings the stage's item, gold and star dust: star dust rubs the lantern for a reward, stars open the star boxes, and the themed zones' pieces trade for a cloth.";
            foreach (LanternStarRewardInfo box in m_Boxes)
            {
                res.m_StarRewardList.Add(new LanternStarRewardInfo { m_RewardIndex = box.m_RewardIndex, m_HasGained = state.m_StarBoxes.Contains(box.m_RewardIndex), m_StarDemanded = box.m_StarDemanded, m_Reward = box.m_Reward, m_Money = box.m_Money });
            }
            foreach (LanternPieceInfo piece in m_PieceTable)
            {
                uint nHeld;
                state.m_Pieces.TryGetValue(piece.m_PieceIndex, out nHeld);
                res.m_ListPiece.Add(new LanternPieceInfo { m_PieceIndex = piece.m_PieceIndex, m_PieceName = piece.m_PieceName, m_PieceIconName = piece.m_PieceIconName, m_PieceAtlasName = piece.m_PieceAtlasName, m_PieceDemanded = piece.m_PieceDemanded, m_PieceCount = nHeld, m_MoneyType = piece.m_MoneyType, m_MoneyCount = piece.m_MoneyCount, m_ListRewardItem = piece.m_ListRewardItem });
            }
            res.m_ListTotlePicName = Pictures(state);
            res.m_StageHelpPropList.AddRange(m_HelpProps);
            res.m_CrystalTradeList.AddRange(Trades);
            session.Send(res);
        }

        /// <summary>
        /// The world's roles by their stars, most first (a tie by role id).
        /// </summary>
        List<Role> Ranked()
        {
            List<Role> roles = new List<Role>(m_Server.World.Roles);
            roles.Sort((a, b) => a.Get<LanternState>().Stars != b.Get<LanternState>().Stars ? b.Get<LanternState>().Stars.CompareTo(a.Get<LanternState>().Stars) : a.m_nRoleID.CompareTo(b.m_nRoleID));
            return roles;
        }

        /// <summary>
        /// A trade's crystals for its gold; an unknown trade or too little gold fails.
        /// </summary>
        void OnBuyCrystal(Session session, GameMsg_C2S_RequestBuyCrystal msg)
        {
            Role role = session.Role;
            LanternState state = role.Get<LanternState>();
            LanternCrystalTradeInfo trade = Array.Find(Trades, t => t.m_TradeIndex == msg.m_TradeIndex);
            if (trade == null || role.m_nMoney < trade.m_Price)
            {
                session.Send(new GameMsg_S2C_BuyCrystalFail());
                return;
            }
            Recover(state);
            role.m_nMoney -= trade.m_Price;
            session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            state.m_nCrystals += trade.m_CrystalCount;
            session.Send(new GameMsg_S2C_BuyCrystalSuc { m_CurCrystal = state.m_nCrystals });
        }

        /// <summary>
        /// A picture for each main zone passed to its end.
        /// </summary>
        List<LanternPictureInfo> Pictures(LanternState state)
        {
            List<LanternPictureInfo> list = new List<LanternPictureInfo>();
            foreach (Zone zone in m_Main)
            {
                if (Won(state, zone.m_Stages[zone.m_Stages.Count - 1]))
                {
                    list.Add(new LanternPictureInfo { m_PictureAtlasName = "LanternPicture", m_PictureSpriteName = "zone_" + zone.m_nIndex });
                }
            }
            return list;
        }

        List<LanternInstanceZoneBriefInfo> Briefs(LanternState state, List<Zone> plot)
        {
            List<LanternInstanceZoneBriefInfo> list = new List<LanternInstanceZoneBriefInfo>();
            DateTime now = DateTime.UtcNow;
            foreach (Zone zone in plot)
            {
                LanternInstanceZoneBriefInfo brief = new LanternInstanceZoneBriefInfo();
                brief.m_ZoneIndex = zone.m_nIndex;
                brief.m_ZoneName = zone.m_strName;
                brief.m_HasActivated = Open(state, zone);
                // A main zone tells its story on the first visit; a themed zone is open until the week's end.
                brief.m_HasStory = zone.m_bMain && brief.m_HasActivated && !state.m_Told.Contains(zone.m_Stages[0].Key);
                if (!zone.m_bMain)
                {
                    brief.m_ZoneState = 1;
                    brief.m_ZoneRemindTime = (float)(now.Date.AddDays(7 - (int)now.DayOfWeek) - now).TotalSeconds;
                }
                list.Add(brief);
            }
            return list;
        }

        LanternInstanceZoneCompleteInfo ZoneInfo(LanternState state, Zone zone)
        {
            LanternInstanceZoneCompleteInfo info = new LanternInstanceZoneCompleteInfo();
            info.m_ZoneIndex = zone.m_nIndex;
            info.m_ZoneName = zone.m_strName;
            info.m_ZoneMapName = "zone_map_" + zone.m_nIndex;
            info.m_ZoneMapAtlas = "LanternZoneMap";
            info.m_CurStageIndex = CurStage(state, zone);
            foreach (Stage stage in zone.m_Stages)
            {
                byte nStars;
                state.m_Stars.TryGetValue(stage.Key, out nStars);
                info.m_StageList.Add(new LanternZoneStageBriefInfo
                {
                    m_StageIndex = stage.m_nIndex,
                    m_StageName = stage.m_Music.m_strMusicName,
                    m_IsBossStage = stage.Last,
                    m_IsActived = Open(state, stage),
                    m_StarGained = nStars,
                    // Along the map, up and down.
                    m_Pos_x = 120f * (stage.m_nIndex - 1),
                    m_Pos_y = stage.m_nIndex % 2 == 0 ? 60f : -60f,
                });
            }
            return info;
        }

        /// <summary>
        /// The stage's targets: its marks against a level's target, twice and three times as much.
        /// </summary>
        static uint[] Targets(Stage stage)
        {
            uint nTarget = (uint)(TargetMark * stage.m_nLevel);
            return new uint[] { nTarget, 2 * nTarget, 3 * nTarget };
        }

        void OnStageInfo(Session session, GameMsg_C2S_RequestZoneStageInfo msg)
        {
            LanternState state = session.Role.Get<LanternState>();
            Stage stage = FindStage(msg.m_IsMainStage, msg.m_ZoneIndex, msg.m_StageIndex);
            if (stage == null || !Open(state, stage))
            {
                session.Send(new GameMsg_S2C_SendZoneStageInfoFail { m_strError = "LanternZone_NotOpen" });
                return;
            }
            LanternZoneStageCompleteInfo info = new LanternZoneStageCompleteInfo();
            info.m_StageIndex = stage.m_nIndex;
            info.m_IsBossStage = stage.Last;
            state.m_Stars.TryGetValue(stage.Key, out info.m_StarGained);
            info.m_CrystalNeed = stage.Crystals;
            info.m_SceneID = 1;
            info.m_SongID = stage.m_Music.m_nMusicID;
            info.m_SongName = stage.m_Music.m_strMusicName;
            info.m_SongMode = stage.m_nMode;
            info.m_SongLevel = stage.m_nLevel;
            foreach (uint nTarget in Targets(stage))
            {
                info.m_TargetInfo.Add("Mark " + nTarget);
            }
            info.m_SkipItemID = m_SkipItem != null ? m_SkipItem.m_nType : 0;
            info.m_SkipItemNeed = 1;
            if (stage.m_Item != null)
            {
                info.m_RewardList.Add(stage.m_Item);
            }
            if (stage.m_nPiece >= 0)
            {
                info.m_PieceRewardList.Add(new LanternPieceRewardInfo { m_PieceIndex = (uint)stage.m_nPiece, m_PieceCount = 1 });
            }
            info.m_Money = stage.m_nMoney;
            session.Send(new GameMsg_S2C_SendZoneStageInfo { m_StageInfo = info });
        }

        /// <summary>
        /// A story is told once: the star dust's, a main zone's on the first visit, and after a zone's last stage is
        /// first won (the stage end says there is one). Each lantern NPC says a line of the place, then the role.
        /// </summary>
        void OnStory(Session session, GameMsg_C2S_RequestLanternStory msg)
        {
            LanternState state = session.Role.Get<LanternState>();
            int nKey = -1;
            string strPlace = null;
            if (msg.m_StoryType == (byte)LanternStoryType.LST_RESTORESTARDUST)
            {
                nKey = StoryDust;
                strPlace = StarDustName;
            }
            else
            {
                Zone zone = FindZone(msg.m_IsMainStage, msg.m_ZoneID);
                Stage stage = msg.m_StoryType == (byte)LanternStoryType.LST_PASSZONE ? (zone != null ? zone.m_Stages[0] : null)
                    : msg.m_StoryType == (byte)LanternStoryType.LST_AFTERSTAGE ? FindStage(msg.m_IsMainStage, msg.m_ZoneID, msg.m_StageID) : null;
                if (stage != null && (msg.m_StoryType == (byte)LanternStoryType.LST_PASSZONE ? zone.m_bMain && Open(state, zone) : stage.Last && Won(state, stage)))
                {
                    nKey = msg.m_StoryType == (byte)LanternStoryType.LST_PASSZONE ? stage.Key : stage.Key | StoryDust << 1;
                    strPlace = msg.m_StoryType == (byte)LanternStoryType.LST_PASSZONE ? zone.m_strName : stage.m_Music.m_strMusicName;
                }
            }
            if (nKey < 0 || !state.m_Told.Add(nKey))
            {
                session.Send(new GameMsg_S2C_RequestLanternStoryFail { m_StoryType = msg.m_StoryType, m_strError = "Lantern_NoStory" });
                return;
            }
            GameMsg_S2C_RequestLanternStoryRes res = new GameMsg_S2C_RequestLanternStoryRes { m_StoryType = msg.m_StoryType, m_ZoneID = msg.m_ZoneID, m_StageID = msg.m_StageID };
            res.m_NpcList.AddRange(m_Npcs);
            foreach (byte nNpc in m_Npcs)
            {
                res.m_LineList.Add(new LanternStroyInfo { m_NpcID = nNpc, m_StroyLine = strPlace });
            }
            res.m_LineList.Add(new LanternStroyInfo { m_NpcID = 0, m_StroyLine = strPlace });
            session.Send(res);
        }

        void OnEnterStage(Session session, GameMsg_C2S_RequestEnterStage msg)
        {
            LanternState state = session.Role.Get<LanternState>();
            Recover(state);
            Stage stage = FindStage(msg.m_IsMainStage, msg.m_ZoneIndex, msg.m_StageIndex);
            RoomsArea rooms = m_Server.Area<RoomsArea>();
            if (stage == null || !Open(state, stage) || rooms.RoomOf(session) != null)
            {
                session.Send(new GameMsg_S2C_EnterStageFail { m_ErrorType = (uint)EnterStageFailType.FT_NOTFINISHPREVIOUSSTAGE, m_strError = "LanternZone_NotOpen" });
                return;
            }
            if (state.m_nCrystals < stage.Crystals)
            {
                session.Send(new GameMsg_S2C_EnterStageFail { m_ErrorType = (uint)LanternErrorType.CRYSTAL_NOT_ENOUGH, m_strError = "LanternCrystal_Lack" });
                return;
            }
            DanceRoom played = rooms.Play((byte)CreateRoomType.Lantern, stage.m_Music, stage.m_nMode, stage.m_nLevel, (room, dancer, file) =>
            {
                GameMsg_S2C_EnterStageSuc suc = new GameMsg_S2C_EnterStageSuc { m_CurCrystalCount = state.m_nCrystals, m_StarDustCount = state.m_nStarDust, m_strCheckKey = room.m_strCheckKey, m_szStage = file };
                suc.m_RoomInfo.m_RoomType = room.m_nType;
                suc.m_RoomInfo.m_SceneID = room.m_nScene;
                suc.m_RoomInfo.m_SongID = room.m_nPlayMusic;
                suc.m_RoomInfo.m_Mode = room.m_nMode;
                suc.m_RoomInfo.m_Level = room.m_nLevel;
                suc.m_RoomInfo.m_SelfRoomType = (byte)RoleRoomType.Dancer;
                suc.m_RoomInfo.m_IsHost = room.m_Host == dancer;
                suc.m_RoomInfo.m_Dancer.Add(rooms.PlayerInfo(room, dancer));
                return suc;
            }, room => End(session, state, stage, room.m_Seats[0]), session);
            if (played == null)
            {
                session.Send(new GameMsg_S2C_EnterStageFail { m_strError = "LanternZone_NotOpen" });
            }
        }

        /// <summary>
        /// The stage's end from the dancer's marks: stars by the targets reached (one wins), the crystals used, and on
        /// a win experience, star dust, the stage's piece and, the first time, its item and gold.
        /// </summary>
        void End(Session session, LanternState state, Stage stage, DanceRoom.Seat seat)
        {
            Role role = session.Role;
            GameMsg_S2C_LanternStageEnd end = new GameMsg_S2C_LanternStageEnd();
            foreach (uint nTarget in Targets(stage))
            {
                bool bReached = seat.m_nMark >= nTarget;
                end.m_Star += (byte)(bReached ? 1 : 0);
                end.m_TargetInfo.Add(new LanternTargetInfo { m_IsAchieve = bReached, m_TargetDes = "Mark", m_ScoreAchieve = seat.m_nMark.ToString(), m_ScoreRequest = nTarget.ToString() });
            }
            end.m_IsSuc = end.m_Star > 0;
            end.m_PlayerScore.Add(new LanternStageEndInfo { m_Pos = (int)TeamPosType.TT_POS_FIRST, m_Score = seat.m_nMark, m_Name = role.m_strRoleName });
            Recover(state);
            if (state.m_nCrystals >= MaxCrystals)
            {
                state.m_NextCrystal = DateTime.UtcNow.AddSeconds(CrystalSeconds);
            }
            state.m_nCrystals -= stage.Crystals;
            if (end.m_IsSuc)
            {
                bool bFirst = !Won(state, stage);
                byte nBest;
                state.m_Stars.TryGetValue(stage.Key, out nBest);
                state.m_Stars[stage.Key] = Math.Max(nBest, end.m_Star);
                end.m_Exp = seat.m_nMark / 10;
                role.m_nExp += end.m_Exp;
                session.Send(new GameMsg_S2C_RefreshExp { nExp = role.m_nExp });
                state.m_nStarDust += end.m_Star * StarDustPerStar;
                if (stage.m_nPiece >= 0)
                {
                    uint nHeld;
                    state.m_Pieces.TryGetValue((uint)stage.m_nPiece, out nHeld);
                    state.m_Pieces[(uint)stage.m_nPiece] = nHeld + 1;
                    end.m_PieceRewardList.Add(new LanternPieceRewardInfo { m_PieceIndex = (uint)stage.m_nPiece, m_PieceCount = 1 });
                }
                if (bFirst)
                {
                    end.m_Money = stage.m_nMoney;
                    if (stage.m_Item != null)
                    {
                        end.m_RewardList.Add(stage.m_Item);
                    }
                    Give(session, end.m_Money, end.m_RewardList);
                    end.m_HasEndStroy = stage.Last;
                }
            }
            session.Send(end);
            session.Send(new GameMsg_S2C_CrystalRecover { m_CurCrystal = state.m_nCrystals, m_Countdown = Countdown(state) });
            if (end.m_IsSuc)
            {
                // The zone as it is now (the stage's stars, the next stage open), for the zone shown after the result.
                session.Send(new GameMsg_S2C_SendInstanceZoneInfo { m_ZoneInfo = ZoneInfo(state, stage.m_Zone) });
            }
        }

        /// <summary>
        /// Gold and items into the role's purse and bag, each told.
        /// </summary>
        void Give(Session session, int nMoney, List<RewardItemElem> items)
        {
            Role role = session.Role;
            if (nMoney > 0)
            {
                role.m_nMoney += (uint)nMoney;
                session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            }
            foreach (RewardItemElem reward in items)
            {
                CItemBase item = m_Server.World.GiveItem(role, reward.m_nItemID, reward.m_nCount, reward.m_nMatune);
                if (item != null)
                {
                    ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                }
            }
        }

        /// <summary>
        /// One skip item passes an open stage with all its stars (its first-win rewards are not given).
        /// </summary>
        void OnSkipStage(Session session, GameMsg_C2S_RequestSkipStage msg)
        {
            LanternState state = session.Role.Get<LanternState>();
            Stage stage = FindStage(msg.m_IsMainStage, msg.m_ZoneIndex, msg.m_StageIndex);
            CItemBase item = m_SkipItem != null ? session.Role.FindItem(m_SkipItem.m_nType) : null;
            if (stage == null || !Open(state, stage))
            {
                session.Send(new GameMsg_S2C_SkipStageFail { m_strError = "LanternZone_NotOpen" });
                return;
            }
            if (item == null)
            {
                session.Send(new GameMsg_S2C_SkipStageFail { m_strError = "LanternStage_NoSkipItem" });
                return;
            }
            ItemsArea.UseUp(session, item);
            state.m_Stars[stage.Key] = (byte)Targets(stage).Length;
            GameMsg_S2C_SkipStageSuc suc = new GameMsg_S2C_SkipStageSuc { m_AllStar = state.Stars, m_CurStar = state.m_Stars[stage.Key] };
            Stage next = !stage.Last ? stage.m_Zone.m_Stages[stage.m_nIndex] : stage.m_Zone.m_bMain ? FindStage(true, (byte)(stage.m_Zone.m_nIndex + 1), 1) : null;
            if (next != null)
            {
                suc.m_NewActivedZone = next.m_Zone.m_nIndex;
                suc.m_NewActivedStage = next.m_nIndex;
            }
            session.Send(suc);
        }

        void OnRub(Session session, GameMsg_C2S_RequestRubLantern msg)
        {
            LanternState state = session.Role.Get<LanternState>();
            if (state.m_nStarDust < StarDustDemanded)
            {
                session.Send(new GameMsg_S2C_RubLanternFail { m_strError = "LanternDust_Lack" });
                return;
            }
            state.m_nStarDust -= StarDustDemanded;
            GameMsg_S2C_RubLanternSuc suc = new GameMsg_S2C_RubLanternSuc { m_StarDustRemain = state.m_nStarDust, m_Money = 10 * StarDustDemanded };
            if (m_RubReward != null)
            {
                suc.m_RewardList.Add(m_RubReward);
            }
            Give(session, suc.m_Money, suc.m_RewardList);
            session.Send(suc);
        }

        void OnStarReward(Session session, GameMsg_C2S_RequestStarReward msg)
        {
            LanternState state = session.Role.Get<LanternState>();
            LanternStarRewardInfo box = m_Boxes.Find(b => b.m_RewardIndex == msg.m_RewardIndex);
            if (box == null || state.m_StarBoxes.Contains(box.m_RewardIndex) || state.Stars < box.m_StarDemanded)
            {
                session.Send(new GameMsg_S2C_GetStarRewardFail { m_strError = box != null && state.m_StarBoxes.Contains(box.m_RewardIndex) ? "LanternStar_RewardGained" : "LanternStar_Lack" });
                return;
            }
            state.m_StarBoxes.Add(box.m_RewardIndex);
            Give(session, box.m_Money, box.m_Reward);
            session.Send(new GameMsg_S2C_GetStarRewardSuc { m_RewardIndex = box.m_RewardIndex, m_Money = box.m_Money, m_RewardList = box.m_Reward });
        }

        // GameMsg_S2C_ExchangePieceRewardFail codes (the tips Lantern_ExchangePieceError_<code>).
        const byte ErrNoPiece = 1;
        const byte ErrShortOfPieces = 2;
        const byte ErrShortOfMoney = 3;

        void OnExchangePiece(Session session, GameMsg_C2S_ExchangePieceReward msg)
        {
            LanternState state = session.Role.Get<LanternState>();
            Role role = session.Role;
            LanternPieceInfo piece = m_PieceTable.Find(p => p.m_PieceIndex == msg.m_RewardIndex);
            uint nHeld;
            state.m_Pieces.TryGetValue(msg.m_RewardIndex, out nHeld);
            byte nError = piece == null ? ErrNoPiece : nHeld < piece.m_PieceDemanded ? ErrShortOfPieces : role.m_nMoney < piece.m_MoneyCount ? ErrShortOfMoney : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_ExchangePieceRewardFail { m_nErrorType = nError });
                return;
            }
            state.m_Pieces[piece.m_PieceIndex] = nHeld - piece.m_PieceDemanded;
            role.m_nMoney -= (uint)piece.m_MoneyCount;
            session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            Give(session, 0, piece.m_ListRewardItem);
            session.Send(new GameMsg_S2C_ExchangePieceRewardSuc { m_RewardIndex = piece.m_PieceIndex, m_PieceCount = state.m_Pieces[piece.m_PieceIndex], m_RewardList = piece.m_ListRewardItem });
        }
    }
}
