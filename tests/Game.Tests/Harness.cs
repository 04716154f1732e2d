// The test harness: one player runs the game in this process (the engine's state is one per process, as in the
// engine), started from the first scene on the repository's data folder; the tests drive it with the player's
// commands and read its log and tree. The game runs on a copy of the data folder whose server list points at a
// loopback address of this process's own, where the server stand-in runs in-process once a test needs it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;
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

        // Runs a command line that must not fail (the player answers "error: ..." when it does).
        public static void RunOk(string command)
        {
            Assert.DoesNotContain("error:", Run(command));
        }

        // Runs frames (in real time, so that the server's answers come in between them) until the condition holds;
        // false once the seconds have passed.
        public static bool Until(Func<bool> done, double seconds = 40)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.UtcNow > end) return false;
                Run("wait 0.1");
            }
            return true;
        }

        // The same, asserted (with a longer wait, as a match's or a scene's load takes): fails with what was awaited
        // and the last lines the game logged.
        public static void Until(Func<bool> done, string what)
        {
            if (!Until(done, 90))
            {
                // The missing art's sprite lines left out, as they would hide what the game said.
                List<string> log = Log.FindAll(line => !line.Contains(" not exist in atlas"));
                List<string> server = ServerLog;
                Assert.Fail(what + "\n" + string.Join("\n", log.GetRange(Math.Max(0, log.Count - 40), Math.Min(40, log.Count)))
                    + "\n" + string.Join("\n", server.GetRange(Math.Max(0, server.Count - 20), Math.Min(20, server.Count))));
            }
        }

        // Until, under the name some test classes wait with.
        public static bool Pump(Func<bool> done) { return Until(done); }

        // The world's personal board opened on its info card, unless the card shows already (its medal button is the
        // card's own).
        public static void OpenBoard()
        {
            if (Player.Find("UI_World/m_PersonalBoard/m_btnMedalCenter") == null) Run("click UI_World/m_PersonalBoard/m_BoardBtn");
        }

        // The game's role in the world scene.
        public static bool InWorld()
        {
            return NewPlayer.MainPlayer != null && CSceneBehaviour.Current != null && CSceneBehaviour.Current.GetComponent<WorldScene>() != null;
        }

        // The game in the world with the world's window up: as an earlier test left it (back to the world as the game
        // goes back, when it was left in another scene or window); else, with no role yet, from the start screen's login
        // window: logged in with an account and a role of that name that a wire client made (password secret1), or
        // (register) registered there as a new account that creates its role of that name in the create-role window and
        // plays its teaching.
        public static bool EnterWorld(string name, bool register = false)
        {
            _ = Server;
            if (NewPlayer.MainPlayer == null)
            {
                if (!register)
                {
                    using (OtherRole maker = new OtherRole(name, Sex_Type.Female))
                    {
                        // The maker finishes the new role's teaching, so that the login goes straight to the world.
                        maker.Send(new PrideLor.Client.Network.Guide.GameMsg_C2S_CompleteDanceAni());
                        maker.Send(new GameMsg_C2S_PlayerLogout());
                        Until(() => Server.SessionOf(maker.RoleID) == null, "the maker still logged in");
                    }
                }
                // The login window is up when the start screen's tests have pressed the start button already.
                if (!UIMgr.IsUIShowing(UIFlag.UI_OwnLogin) && Player.Find("LoginUI") != null)
                {
                    RunOk("click LoginUI/m_Collider");
                }
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_OwnLogin), "no login window");
                if (register)
                {
                    RunOk("click UI_OwnLogin/m_BtnReg");
                    RunOk("type UI_OwnLogin/m_RegisterUI/m_InputAccount " + name);
                    RunOk("type UI_OwnLogin/m_RegisterUI/m_InputPwd abc123");
                    RunOk("type UI_OwnLogin/m_RegisterUI/m_InputConfirm abc123");
                    RunOk("click UI_OwnLogin/m_RegisterUI/m_BtnNext");
                    Until(() => UIMgr.IsUIShowing(UIFlag.UI_CreateRole), "no create-role window");
                    RunOk("type UI_CreateRole/m_InputNickName " + name);
                    RunOk("click UI_CreateRole/m_BtnCreate");
                    // The new role's teaching, its scene machine's steps played: a style chosen, the welcome's end; then
                    // the osu guide that follows it skipped.
                    Until(() => UIMgr.IsUIShowing(UIFlag.UI_NoviceTeaching) && Run("tree NoviceTeach/NoviceTeachCtrlFsm").Contains("fsm=start_welcome"), "no teaching");
                    RunOk("send UI_NoviceTeaching OnSelectStyle 1");
                    Until(() => Run("tree NoviceTeach/NoviceTeachCtrlFsm").Contains("fsm=finish_cloth"), "the style not tried on");
                    RunOk("send UI_NoviceTeaching OnWelcomEndEvent");
                    Until(() => UIMgr.IsUIShowing(UIFlag.UI_GuideOsu), "no osu guide after the teaching");
                    RunOk("click UI_GuideOsu/m_BtnSkip");
                }
                else
                {
                    RunOk("type UI_OwnLogin/m_InputAccount " + name);
                    RunOk("type UI_OwnLogin/m_InputPwd secret1");
                    RunOk("click UI_OwnLogin/m_BtnLogin");
                }
            }
            else if (!InWorld() || !UIMgr.IsUIShowing(UIFlag.UI_World))
            {
                MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_World, null));
            }
            Until(() => InWorld() && UIMgr.IsUIShowing(UIFlag.UI_World), "not in the world");
            return true;
        }

        // The row of the grid whose tree shows the label's text (NAME[N] among its active siblings of one name).
        public static string RowWith(string strGrid, string strText)
        {
            int nSame = 0;
            string strLast = null;
            foreach (UnityEngine.Transform row in Player.Find(strGrid).transform)
            {
                if (!row.gameObject.activeSelf)
                {
                    continue;
                }
                nSame = row.name == strLast ? nSame + 1 : 0;
                strLast = row.name;
                string path = strGrid + "/" + row.name + (nSame > 0 ? "[" + nSame + "]" : "");
                if (Run("tree " + path).Contains("label=\"" + strText + "\""))
                {
                    return path;
                }
            }
            return strGrid + "/none";
        }

        // Nothing the game logged since then was an exception.
        public static void NoExceptionSince(int nLog)
        {
            List<string> log = Log;
            Assert.DoesNotContain(log.GetRange(nLog, log.Count - nLog), l => l.StartsWith("EXCEPTION"));
        }

        // A message framed as the wire carries it (its length, then its id and body), sent on the connection.
        public static void Send(TcpClient client, GameMsgBase msg)
        {
            NetWriteBuffer body = new NetWriteBuffer();
            msg.encodeMessage(body);
            byte[] frame = new byte[4 + body.Length];
            BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
            Buffer.BlockCopy(body.GetBytes(), 0, frame, 4, body.Length);
            client.GetStream().Write(frame, 0, frame.Length);
        }

        // Another role: a plain client on the wire (of the harness's server, or another) that makes its account and
        // role, comes into the world, sends what it is given and reads the answers with the game's message classes.
        public class OtherRole : IDisposable
        {
            static int s_nNext;
            readonly TcpClient m_Tcp = new TcpClient();
            readonly BlockingCollection<GameMsgBase> m_In = new BlockingCollection<GameMsgBase>();
            readonly List<ushort> m_Got = new List<ushort>();
            public readonly string Name;
            public readonly uint RoleID;
            public readonly GameServer.Role Role;

            public OtherRole(string name, Sex_Type sex = Sex_Type.Male, GameServer.Server server = null, string password = null)
            {
                server = server ?? Server;
                m_Tcp.Connect(server.EndPoints[0]);
                new Thread(Read) { IsBackground = true }.Start();
                Name = name;
                Send(new GameMsg_C2S_CreateAccount { m_strAccount = name, m_arPwd = password ?? XQMD5.getMd5Hash("secret1") });
                Send(new GameMsg_C2S_CreateRole { m_strName = name, m_nSex = sex, m_strYear = "2000", m_strMon = "05", m_strDay = "05" });
                Expect<GameMsg_S2C_CreateRoleSuc>();
                Role = server.World.FindRole(name);
                RoleID = Role.m_nRoleID;
            }

            // A name no other role of the process has: the prefix and a number.
            public static string NextName(string prefix)
            {
                return prefix + Interlocked.Increment(ref s_nNext) + "_" + Environment.ProcessId;
            }

            public void Send(GameMsgBase msg)
            {
                Harness.Send(m_Tcp, msg);
            }

            void Read()
            {
                try
                {
                    byte[] head = new byte[4];
                    while (true)
                    {
                        ReadFull(head);
                        byte[] payload = new byte[BitConverter.ToInt32(head, 0)];
                        ReadFull(payload);
                        NetReadBuffer DataIn = new NetReadBuffer(payload);
                        ushort nType = DataIn.GetUShort();
                        lock (m_Got) m_Got.Add(nType);
                        GameMsgBase msg = MsgFactory.CreateMsg(nType);
                        if (msg != null)
                        {
                            msg.decodeMessage(DataIn);
                            m_In.Add(msg);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            void ReadFull(byte[] buffer)
            {
                for (int n = 0; n < buffer.Length;)
                {
                    int nRead = m_Tcp.GetStream().Read(buffer, n, buffer.Length - n);
                    if (nRead <= 0) throw new IOException("closed");
                    n += nRead;
                }
            }

            // The next message of that type (others before it are passed over), while frames run (at most 20 s).
            public T Expect<T>(Func<T, bool> match = null) where T : GameMsgBase
            {
                DateTime end = DateTime.UtcNow.AddSeconds(20);
                while (DateTime.UtcNow < end)
                {
                    GameMsgBase msg;
                    if (m_In.TryTake(out msg, 50))
                    {
                        T t = msg as T;
                        if (t != null && (match == null || match(t)))
                        {
                            return t;
                        }
                    }
                    else
                    {
                        Run("wait 0.05");
                    }
                }
                throw new TimeoutException("no " + typeof(T).Name);
            }

            // How many messages of that type it has been sent.
            public int Got<T>() where T : GameMsgBase, new()
            {
                ushort id = new T().MsgType;
                lock (m_Got) return m_Got.FindAll(i => i == id).Count;
            }

            public void Dispose() { m_Tcp.Close(); }
        }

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
