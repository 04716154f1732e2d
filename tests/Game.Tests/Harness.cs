// The test harness: one player runs the game in this process (the engine's state is one per process, as in the
// engine), started from the first scene on the repository's data folder; the tests drive it with the player's
// commands and read its log and tree. The game runs on a copy of the data folder whose server list points at a
// loopback address of this process's own, where the server stand-in runs in-process once a test needs it.
using System;
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Data.StaticData;
using UnityPlayer;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Game.Tests.GamePathOrder", "Game.Tests")]

namespace Game.Tests
{
    public static class Harness
    {
        static Player s_Player;
        static string s_DataFolder;
        static List<string> s_StartLog;
        static string s_StartLevel;

        // What the game logged while the player started, and the level it was in then.
        public static List<string> StartLog { get { _ = Player; return new List<string>(s_StartLog); } }
        public static string StartLevel { get { _ = Player; return s_StartLevel; } }
        static readonly object s_Lock = new object();

        // The running player, started on first use.
        public static Player Player
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_Player == null)
                    {
                        string persistent = Path.Combine(Path.GetTempPath(), "GameTests-" + Environment.ProcessId);
                        s_DataFolder = CopyData(persistent + "-data");
                        AppDomain.CurrentDomain.ProcessExit += (o, e) =>
                        {
                            try { Directory.Delete(s_DataFolder, true); Directory.Delete(persistent, true); }
                            catch (IOException) { }
                        };
                        s_Player = Player.Start(s_DataFolder, persistent, false);
                        // Frames at their steady rate in real time, so that the server's answers come in between them.
                        s_Player.RealTime = true;
                        s_Player.Run("wait 1");
                        s_StartLog = s_Player.Log;
                        s_StartLevel = UnityEngine.StandIn.Engine.LoadedLevel;
                    }
                    return s_Player;
                }
            }
        }

        // The player starts when the test assembly loads, so that the log holds everything the game says.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void StartFirst()
        {
            _ = Player;
        }

        // The data folder copied, its server list on an address of this process (127.x.y.z from the process id),
        // so that test runs side by side each reach their own server.
        static string CopyData(string to)
        {
            string from = Player.FindDataFolder();
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(from, to), true);
            int pid = Environment.ProcessId;
            string ip = "127." + ((pid >> 16) & 255) + "." + ((pid >> 8) & 255) + "." + (pid & 255 | 1);
            string list = Path.Combine(to, "config", "ServerList.json");
            File.WriteAllText(list, File.ReadAllText(list).Replace("127.0.0.1", ip));
            return to;
        }

        static GameServer.Server s_Server;
        static readonly List<string> s_ServerLog = new List<string>();

        // The server stand-in on the player's data folder, started on first use.
        public static GameServer.Server Server
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_Server == null)
                    {
                        GameServer.Server.Log = line => { lock (s_ServerLog) s_ServerLog.Add(line); };
                        s_Server = GameServer.Server.Start(s_DataFolder);
                    }
                    return s_Server;
                }
            }
        }

        // What the server has logged, one message a line ("server: #1 <- GameMsg_C2S_Login").
        public static List<string> ServerLog
        {
            get { lock (s_ServerLog) return new List<string>(s_ServerLog); }
        }

        // Runs a command line and the frames after it; answers its output and what the game logged meanwhile.
        public static string Run(string command) { return Player.Run(command); }

        public static List<string> Log { get { return Player.Log; } }

        static readonly Lazy<bool> s_Required = new Lazy<bool>(() => StaticDataLoader.LoadRequiredData(StaticDataDir));
        static readonly Lazy<bool> s_Client = new Lazy<bool>(() => StaticDataLoader.LoadClientData(StaticDataDir));

        public static string StaticDataDir { get { return Player.FindDataFolder() + "/res/StaticData/"; } }

        // The game loads its static tables once in a process (a second load adds every record again), so the
        // tests that need them share one load.
        public static bool LoadRequiredData() { return s_Required.Value; }
        public static bool LoadClientData() { return s_Client.Value; }
    }

    // One game runs in the process, so the tests follow its path: the start and the login screen first
    // (EngineTests, ModelTests), then the way into the world, then the rest; the matches, which leave the role in a room, last.
    public sealed class GamePathOrder : ITestCollectionOrderer
    {
        static readonly string[] s_First = { "EngineTests", "ModelTests", "MainTests" };

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            List<ITestCollection> list = new List<ITestCollection>(testCollections);
            list.Sort((a, b) =>
            {
                int c = Rank(a).CompareTo(Rank(b));
                return c != 0 ? c : string.CompareOrdinal(a.DisplayName, b.DisplayName);
            });
            return list;
        }

        static int Rank(ITestCollection c)
        {
            for (int i = 0; i < s_First.Length; i++)
                if (c.DisplayName.EndsWith("." + s_First[i])) return i;
            return c.DisplayName.EndsWith(".MatchTests") ? s_First.Length + 1 : s_First.Length;
        }
    }
}
