// Stand-in for the engine player: points the engine at the data folder, loads the first scene and runs the game's
// frames; takes the commands tree, click, send, type, key, wait and quit. The console program, the server stand-in
// and the tests drive the game through this class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

namespace UnityPlayer
{
    public sealed class Player
    {
        // Frames run after each command, enough for the game to answer (half a second).
        public int FramesPerCommand = 15;

        // Keeps frames at their steady rate in real time (the console player); off, frames run at once.
        public bool RealTime;

        readonly List<string> m_Log = new List<string>();
        readonly object m_LogLock = new object();
        StringBuilder m_Out;

        public static Player Current { get; private set; }

        // Every line the game has logged, errors and exceptions marked as the console shows them.
        public List<string> Log
        {
            get { lock (m_LogLock) return new List<string>(m_Log); }
        }

        public bool Quit { get { return Engine.QuitRequested; } }

        // Starts the game: the data folder (holding config/, res/, ...), a folder for what the game keeps between
        // runs, and the first scene (LogoMoive, which loads GameStart).
        public static Player Start(string dataFolder, string persistentFolder, bool echo, string firstScene = "LogoMoive")
        {
            if (Current != null) throw new InvalidOperationException("The player runs once in a process.");
            Player p = new Player();
            Current = p;
            Engine.EchoToConsole = echo;
            Engine.Logged += p.OnLogged;
            Assembly.Load("Game");
            Widgets.Init();
            Engine.Init(dataFolder, persistentFolder);
            Engine.LoadLevel(firstScene);
            p.RunFrames(p.FramesPerCommand);
            return p;
        }

        void OnLogged(string text, string stack, LogType type)
        {
            string line = type == LogType.Log ? text : type.ToString().ToUpperInvariant() + ": " + text;
            if (type == LogType.Exception && stack.Length > 0) line += "\n" + stack;
            lock (m_LogLock)
            {
                m_Log.Add(line);
                if (m_Out != null) m_Out.AppendLine(line);
            }
        }

        public void RunFrames(int count)
        {
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
            {
                DateTime start = DateTime.UtcNow;
                Engine.Frame();
                if (RealTime)
                {
                    int rest = (int)(Engine.FrameTime * 1000f - (DateTime.UtcNow - start).TotalMilliseconds);
                    if (rest > 0) Thread.Sleep(rest);
                }
            }
        }

        // Runs one command line and the frames after it; answers what the command printed and, when the
        // engine does not echo the log itself, what the game logged meanwhile.
        public string Run(string line)
        {
            StringBuilder output = new StringBuilder();
            lock (m_LogLock) m_Out = Engine.EchoToConsole ? null : output;
            try
            {
                Execute(line.Trim(), output);
            }
            catch (Exception e)
            {
                output.AppendLine("error: " + e.Message);
            }
            finally
            {
                lock (m_LogLock) m_Out = null;
            }
            lock (m_LogLock) return output.ToString();
        }

        void Execute(string line, StringBuilder output)
        {
            List<string> args = Split(line);
            if (args.Count == 0) return;
            string cmd = args[0];
            switch (cmd)
            {
                case "tree":
                    {
                        string tree = Tree(args.Count > 1 ? args[1] : null);
                        output.Append(tree);
                        return;
                    }
                case "click":
                    Need(args, 2, "click PATH");
                    Click(Require(args[1]));
                    break;
                case "send":
                    Need(args, 3, "send PATH METHOD [ARG]");
                    Send(Require(args[1]), args[2], args.Count > 3 ? ParseArg(args[3]) : null);
                    break;
                case "touch":
                    Need(args, 2, "touch Began|Moved|Stationary|Ended|none [X Y]");
                    Touch(args);
                    return;
                case "type":
                    Need(args, 3, "type PATH TEXT");
                    Type(Require(args[1]), Rest(line, 2));
                    break;
                case "key":
                    Need(args, 2, "key NAME");
                    Key((KeyCode)Enum.Parse(typeof(KeyCode), args[1], true));
                    break;
                case "wait":
                    Need(args, 2, "wait SECONDS");
                    RunFrames(Math.Max(1, (int)Math.Ceiling(float.Parse(args[1], CultureInfo.InvariantCulture) / Engine.FrameTime)));
                    return;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    output.AppendLine("error: unknown command " + cmd + " (tree, click, send, type, key, wait, quit)");
                    return;
            }
            RunFrames(FramesPerCommand);
        }

        static void Need(List<string> args, int count, string usage)
        {
            if (args.Count < count) throw new ArgumentException("usage: " + usage);
        }

        // The words of a command; a word in double quotes may hold spaces.
        static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                if (i >= line.Length) break;
                StringBuilder w = new StringBuilder();
                if (line[i] == '"')
                {
                    i++;
                    while (i < line.Length && line[i] != '"') w.Append(line[i++]);
                    i++;
                }
                else
                {
                    while (i < line.Length && !char.IsWhiteSpace(line[i])) w.Append(line[i++]);
                }
                words.Add(w.ToString());
            }
            return words;
        }

        // The rest of the line after the given number of words, unquoted.
        static string Rest(string line, int words)
        {
            int i = 0;
            for (int n = 0; n < words; n++)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                if (i < line.Length && line[i] == '"')
                {
                    i = line.IndexOf('"', i + 1);
                    i = i < 0 ? line.Length : i + 1;
                }
                else
                {
                    while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                }
            }
            string rest = line.Substring(Math.Min(i, line.Length)).Trim();
            if (rest.Length >= 2 && rest[0] == '"' && rest[rest.Length - 1] == '"') rest = rest.Substring(1, rest.Length - 2);
            return rest;
        }

        // A bool, an int, a float or a Vector2 ("x,y"), else the text itself.
        public static object ParseArg(string s)
        {
            bool b;
            int i;
            float f;
            if (bool.TryParse(s, out b)) return b;
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
            string[] xy = s.Split(',');
            float x, y;
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return new Vector2(x, y);
            return s;
        }

        // Objects

        // The active object at PATH (names from a root, "/" between them; NAME[N] is the N-th active one of that
        // name among its siblings, from 0, as tree shows it), or null.
        public GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            int n = 0;
            string name = Name(parts[0], out n);
            foreach (GameObject root in Engine.Roots)
            {
                if (root.name != name || !root.activeInHierarchy) continue;
                if (n-- > 0) continue;
                return FindUnder(root.transform, parts, 1);
            }
            return null;
        }

        static string Name(string part, out int index)
        {
            index = 0;
            int at = part.LastIndexOf('[');
            if (at > 0 && part.EndsWith("]") && int.TryParse(part.Substring(at + 1, part.Length - at - 2), out index)) return part.Substring(0, at);
            return part;
        }

        static GameObject FindUnder(Transform t, string[] parts, int at)
        {
            if (at == parts.Length) return t.gameObject;
            int n;
            string name = Name(parts[at], out n);
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.name != name || !c.gameObject.activeSelf) continue;
                if (n-- > 0) continue;
                return FindUnder(c, parts, at + 1);
            }
            return null;
        }

        GameObject Require(string path)
        {
            GameObject go = Find(path);
            if (go == null) throw new ArgumentException("no active object at " + path);
            return go;
        }

        // The active objects under PATH (all roots without one), one a line, indented by depth, with the text of
        // each label and input, each sprite's name, the state of each button and checkbox and the state of each
        // PlayMaker machine.
        public string Tree(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(path))
            {
                List<Transform> roots = new List<Transform>();
                foreach (GameObject root in Engine.Roots)
                    if (root.activeInHierarchy) roots.Add(root.transform);
                PrintAll(roots, 0, sb);
            }
            else
            {
                Print(Require(path).transform, "", 0, sb);
            }
            return sb.ToString();
        }

        // Siblings of one name are told apart by their index, NAME[N], from the second one on.
        static void PrintAll(List<Transform> list, int depth, StringBuilder sb)
        {
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (Transform t in list)
            {
                int n;
                seen.TryGetValue(t.name, out n);
                seen[t.name] = n + 1;
                Print(t, n > 0 ? "[" + n + "]" : "", depth, sb);
            }
        }

        static void Print(Transform t, string index, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name).Append(index).Append(Widgets.Describe(t.gameObject)).Append('\n');
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.gameObject.activeSelf) children.Add(c);
            }
            PrintAll(children, depth + 1, sb);
        }

        // What a tap does: the object is pressed, released and clicked, as NGUI's event camera tells it. The
        // camera hits no disabled collider, so such an object takes no tap.
        void Click(GameObject go)
        {
            foreach (Collider c in go.GetComponents<Collider>())
                if (!c.enabled) throw new ArgumentException(go.name + " is disabled: it takes no tap");
            Widgets.Notify(go, "OnPress", true);
            Widgets.Notify(go, "OnPress", false);
            Widgets.Notify(go, "OnClick", null);
        }

        // SendMessage; a press, a drag or a click goes as NGUI's event camera sends it.
        static void Send(GameObject go, string method, object arg)
        {
            if (method == "OnPress" || method == "OnDrag" || method == "OnClick") Widgets.Notify(go, method, arg);
            else go.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
        }

        // Reports one touch (finger 0) down in the given phase at X Y on the screen until the next touch command;
        // "none" lifts it.
        static void Touch(List<string> args)
        {
            if (args[1] == "none")
            {
                Engine.SetTouch(null, Vector2.zero);
                return;
            }
            TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), args[1], true);
            Vector2 pos = args.Count > 3
                ? new Vector2(float.Parse(args[2], CultureInfo.InvariantCulture), float.Parse(args[3], CultureInfo.InvariantCulture))
                : new Vector2(Screen.width / 2f, Screen.height / 2f);
            Engine.SetTouch(phase, pos);
        }

        // Presses the key for one frame, as the keyboard (or the phone's back key) does.
        void Key(KeyCode key)
        {
            Engine.SetKeyDown(key);
            try { RunFrames(1); }
            finally { Engine.SetKeyDown(KeyCode.None); }
        }

        // Puts TEXT into the input; a TEXT ending in \n is then submitted, as the Enter key does.
        void Type(GameObject go, string text)
        {
            bool submit = text.EndsWith("\\n");
            if (submit) text = text.Substring(0, text.Length - 2);
            if (!Widgets.SetInput(go, text)) throw new ArgumentException("no input at " + go.name);
            if (submit) Widgets.Notify(go, "OnInput", "\n");
        }

        // Runs the console player: frames at their steady rate, and the commands of standard input, one a line,
        // until quit or the end of input.
        public void Console(TextReader input, TextWriter output)
        {
            RealTime = true;
            System.Collections.Concurrent.BlockingCollection<string> lines = new System.Collections.Concurrent.BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string l;
                while ((l = input.ReadLine()) != null) lines.Add(l);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();
            while (!Engine.QuitRequested && !lines.IsCompleted)
            {
                string line;
                if (!lines.TryTake(out line))
                {
                    RunFrames(1);
                    continue;
                }
                string answer = Run(line);
                if (answer.Length > 0) output.Write(answer);
                output.Flush();
            }
        }

        // Finds the data folder: the folder named data beside or above the working folder or the program.
        public static string FindDataFolder()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string data = Path.Combine(d.FullName, "data");
                    if (Directory.Exists(Path.Combine(data, "config"))) return data;
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "data");
        }
    }
}
