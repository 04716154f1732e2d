// Stand-in for the game server, world area: the login packets of the world's own settings: the song boards
// ("MusicBoard": new songs from the song table, the most danced one hot), the world's music player list ("BGM":
// every song of the table), the world's rules ("SystemSetting": the functions offered, the guide song, the new
// role's cloths), the VIP levels' privileges and daily rewards ("VIP") and the festival's dates
// ("AllActivitiesConfig": the festival area's days).
using System;
using System.Collections.Generic;
using PrideLor.Client.Network.Music;
using PrideLor.Client.Network.VIP;

namespace GameServer.Areas
{
    public sealed class WorldArea : IArea
    {
        const byte BoardNone = 0;
        const byte BoardHot = 1;
        const byte BoardNew = 2;

        public void Register(Server server)
        {
            World world = server.World;
            server.LoginPackets += (role, packets) =>
            {
                packets["MusicBoard"] = RoleArea.Packet(DataOut =>
                {
                    ushort nHot = 0;
                    int nMost = 0;
                    foreach (KeyValuePair<ushort, int> plays in world.SongPlays)
                    {
                        if (plays.Value > nMost)
                        {
                            nMost = plays.Value;
                            nHot = plays.Key;
                        }
                    }
                    DataOut.PutUShort((ushort)world.Musics.List.Count);
                    foreach (CMusicInfo music in world.Musics.List)
                    {
                        DataOut.PutUShort(music.m_nMusicID);
                        DataOut.PutByte(music.m_nMusicID == nHot ? BoardHot : music.m_bIsNew ? BoardNew : BoardNone);
                    }
                });
                packets["BGM"] = RoleArea.Packet(DataOut =>
                {
                    DataOut.PutUShort((ushort)world.Musics.List.Count);
                    foreach (CMusicInfo music in world.Musics.List)
                    {
                        DataOut.PutUShort(music.m_nMusicID);
                    }
                });
                packets["SystemSetting"] = RoleArea.Packet(DataOut => WriteSystemSetting(DataOut, world));
                packets["VIP"] = RoleArea.Packet(DataOut =>
                {
                    DataOut.PutUShort(VIPLevels);
                    for (ushort nLevel = 1; nLevel <= VIPLevels; nLevel++)
                    {
                        VIPPrivilege(nLevel).doEncode(DataOut);
                    }
                });
                packets["AllActivitiesConfig"] = RoleArea.Packet(DataOut =>
                {
                    FestivalArea festival = server.Area<FestivalArea>();
                    DataOut.PutUInt(Seconds(DateTime.UtcNow));
                    DataOut.PutUInt(Seconds(festival.m_Start));
                    DataOut.PutUInt(Seconds(festival.m_End));
                });
            };
        }

        public const ushort VIPLevels = 3;

        // What a VIP may take each day besides its bound M-coins: pet food, as many as its level.
        static readonly uint[] s_VIPDailyItems = { 34101, 34103 };

        /// <summary>
        /// A VIP level's privileges (its daily reward: the bound M-coins and the daily items).
        /// </summary>
        public static CVIPPrivilegeInfo VIPPrivilege(ushort nLevel)
        {
            CVIPPrivilegeInfo info = new CVIPPrivilegeInfo();
            info.m_nLevel = nLevel;
            info.m_nExpRateBonus = 10 * nLevel;
            info.m_bSpeakerFontEffe = nLevel >= 2;
            info.m_bCanKickRoomPlayer = nLevel >= 2;
            info.m_bExclusiveRoomAction = nLevel >= 3;
            info.m_bEnterRoomSoundEffe = nLevel >= 3;
            info.m_bVIPOnlineAnnounce = nLevel >= 3;
            info.m_nMaxFriendCount = 100 + 50 * nLevel;
            info.m_nMoney = 500 * nLevel;
            info.m_nBindMB = 10 * nLevel;
            foreach (uint nItem in s_VIPDailyItems)
            {
                info.m_DailyRewards.Add(new PrideLor.Client.Network.RewardItemElem { m_nItemID = nItem, m_nCount = nLevel, m_nMatune = -1 });
            }
            return info;
        }

        public const uint RedEnvelopeValue = 10;

        // The game's functions this world offers (FunctionSwitch values): all but the iOS hiding, same-sex weddings
        // and the ranking's relations. Voice is on: it records and plays through the platform's speech stand-in.
        // Recharging is on: its screens show the tiers, and a payment goes to the platform's billing, which answers
        // unpaid.
        static readonly ushort[] s_FunctionsOn = { 1, 2, 3, 5, 6, 7, 8, 9, 10, 11, 12, 14, 16, 17, 18, 19 };

        /// <summary>
        /// The world's settings (SystemManager.LoadSystemSetInfo's order): function switches, the couple and
        /// group rules, the guide song, the new role's choice of cloths for each sex.
        /// </summary>
        static void WriteSystemSetting(PrideLor.Client.Network.NetWriteBuffer DataOut, World world)
        {
            DataOut.PutUShort((ushort)(PrideLor.Client.Common.FunctionSwitch.Max - 1));
            for (ushort nKey = 1; nKey < (ushort)PrideLor.Client.Common.FunctionSwitch.Max; nKey++)
            {
                DataOut.PutUShort(nKey);
                DataOut.PutBool(Array.IndexOf(s_FunctionsOn, nKey) >= 0);
            }
            DataOut.PutBool(true);                  // first recharge
            DataOut.PutBool(true);                  // recharge
            DataOut.PutUInt(100);                   // contribution a group member needs
            DataOut.PutUShort(1);                   // level for a couple
            DataOut.PutInt(0);                      // intimacy for a wedding
            DataOut.PutInt(0);                      // studio activity (0: the studio is open, WorldScene.OnStudioClick)
            DataOut.PutBool(true);                  // invitations
            DataOut.PutString(world.Musics.List.Count > 0 ? world.Musics.List[0].m_strMusicSource : string.Empty);
            DataOut.PutByte(2);                     // flying
            DataOut.PutUShort(0);                   // loading adverts
            DataOut.PutInt(LiveRoomArea.RequiredLevel);   // level to go live
            DataOut.PutUInt(LiveRoomArea.VoteCard);       // vote card
            DataOut.PutUShort(0);                   // heart beat effects
            DataOut.PutUInt(0);                     // encounter photo card
            DataOut.PutUShort(60);                  // seconds between position updates
            DataOut.PutString("Come and dance with me!");
            DataOut.PutInt(SocialArea.ShareReward); // bound M-coins for a share
            DataOut.PutInt((int)RedEnvelopeValue);  // M-coins a red envelope for a couple is worth
            foreach (PrideLor.Client.Common.Sex_Type sex in new[] { PrideLor.Client.Common.Sex_Type.Male, PrideLor.Client.Common.Sex_Type.Female })
            {
                List<uint> set = FresherSet(world, sex);
                DataOut.PutUShort(1);
                DataOut.PutUShort((ushort)set.Count);
                foreach (uint nType in set)
                {
                    DataOut.PutUInt(nType);
                }
            }
            DataOut.PutUShort(0);                   // trial cloth use
            DataOut.PutUShort(0);                   // trial cloth kinds
            DataOut.PutUInt(0);                     // trial card
        }

        /// <summary>
        /// The one fresher cloth set of a sex: every forever cloth it may wear, one a position.
        /// </summary>
        public static List<uint> FresherSet(World world, PrideLor.Client.Common.Sex_Type sex)
        {
            List<uint> set = new List<uint>();
            List<byte> positions = new List<byte>();
            foreach (PrideLor.Client.Data.Item.CItemInfo info in world.Items.List)
            {
                if (info.IsCloth() && info.m_nMatune == -1 && (info.m_SexNeed == PrideLor.Client.Common.Sex_Type.None || info.m_SexNeed == sex) && !positions.Contains(info.GetClothPos()))
                {
                    positions.Add(info.GetClothPos());
                    set.Add(info.m_nType);
                }
            }
            return set;
        }

        /// <summary>
        /// Seconds from 1970, as the game's clock counts them.
        /// </summary>
        public static uint Seconds(DateTime time)
        {
            return (uint)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
