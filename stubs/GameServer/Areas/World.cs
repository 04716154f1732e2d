// Stand-in for the game server, world area: the login packets of the world's own settings: the song boards
// ("MusicBoard": new songs from the song table, the most danced one hot), the world's music player list ("BGM":
// every song of the table) and the festival's dates ("AllActivitiesConfig": the Christmas days of this season).
using System;
using System.Collections.Generic;
using PrideLor.Client.Network.Music;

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
                packets["AllActivitiesConfig"] = RoleArea.Packet(DataOut =>
                {
                    // From 20 December to 3 January of the season now or next.
                    DateTime now = DateTime.UtcNow;
                    int nYear = now.Month == 1 ? now.Year - 1 : now.Year;
                    DateTime start = new DateTime(nYear, 12, 20, 0, 0, 0, DateTimeKind.Utc);
                    DataOut.PutUInt(Seconds(now));
                    DataOut.PutUInt(Seconds(start));
                    DataOut.PutUInt(Seconds(start.AddDays(14)));
                });
            };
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
