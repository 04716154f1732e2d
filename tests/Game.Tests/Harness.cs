// The test harness: one player runs the game in this process (the engine's state is one per process, as in the
// engine), started from the first scene on the repository's data folder; the tests drive it with the player's
// commands and read its log and tree.
using System;
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Data.StaticData;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Harness
    {
        static Player s_Player;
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
                        s_Player = Player.Start(Player.FindDataFolder(), persistent, false);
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
}
