// Stand-in for the Unity engine: what the engine player drives (not an engine API). The player, the server
// stand-in and the tests start the engine on the data folder, load the first scene and run frames through this.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        // The length of one frame in seconds: the player runs at a steady 30 frames a second.
        public const float FrameTime = 1f / 30f;

        // Every line the game logs, with its stack for an exception.
        public static event Action<string, string, LogType> Logged;

        // Writes the game's log to the console as well.
        public static bool EchoToConsole = true;

        public static bool QuitRequested { get { return Application.s_bQuit; } }

        public static string LoadedLevel { get { return Application.s_LoadedLevelName; } }

        // Points Application's paths at the data folder (dataPath is DATA/Game_Data, so the app folder is DATA/).
        public static void Init(string dataFolder, string persistentFolder)
        {
            string data = Path.GetFullPath(dataFolder).TrimEnd('/');
            Application.s_DataPath = data + "/Game_Data";
            Application.s_PersistentDataPath = Path.GetFullPath(persistentFolder).TrimEnd('/');
            Directory.CreateDirectory(Application.s_PersistentDataPath);
        }

        // Loads a scene at once (the first scene of the player).
        public static void LoadLevel(string name)
        {
            Scene.s_PendingLevel = name;
            Scene.LoadLevelNow();
        }

        // Runs one frame: Start for new scripts, Update, coroutines, LateUpdate, end of frame, destruction,
        // a level load asked for during the frame.
        public static void Frame()
        {
            Time.s_nFrameCount++;
            Time.s_fDeltaTime = FrameTime * Time.timeScale;
            Time.s_fTime += Time.s_fDeltaTime;
            Time.s_fRealTime += FrameTime;
            Scene.RunFrame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        // Runs frames for the given number of seconds of game time.
        public static void Wait(float seconds)
        {
            Frames(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime)));
        }

        // Reports one touch (finger 0) in the given phase at the given screen position; null lifts it.
        public static void SetTouch(TouchPhase? phase, Vector2 position)
        {
            Input.s_Touches = phase == null ? new Touch[0]
                : new Touch[] { new Touch { fingerId = 0, phase = phase.Value, position = position } };
        }

        // Reports the key down for the frames until the next call; None lifts it.
        public static void SetKeyDown(KeyCode key) { Input.s_KeyDown = key; }

        // Kinds of component that a prefab's field points at as an asset (a font, an atlas): a blank for such a
        // field is one shared object kept outside the scene, not a part of the object.
        public static void ShareBlanksOf(Type type) { Blanks.s_SharedTypes.Add(type); }

        // The scene's root objects, in the order they were made.
        public static IList<GameObject> Roots { get { return Scene.s_Roots.AsReadOnly(); } }

        internal static void Write(string text, string stack, LogType type)
        {
            if (EchoToConsole)
            {
                string line = type == LogType.Log ? text : type.ToString().ToUpperInvariant() + ": " + text;
                Console.Out.WriteLine(line);
                if (type == LogType.Exception && stack.Length > 0) Console.Out.WriteLine(stack);
            }
            Action<string, string, LogType> h = Logged;
            if (h != null) h(text, stack, type);
        }
    }
}
