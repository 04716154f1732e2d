// Stand-in for the Unity engine: Application (paths into the data folder, level loading, quitting, the log
// callback), Time advancing with the player's frames, Screen, Debug to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string s_DataPath = "Game_Data";
        internal static string s_PersistentDataPath = ".";
        internal static string s_LoadedLevelName = "";
        internal static bool s_bQuit;
        static readonly List<LogCallback> s_LogCallbacks = new List<LogCallback>();

        /// <summary>
        /// A fixed relative folder name here, and persistentDataPath is the current directory;
        /// Unity gives full paths that the player works out at startup.
        /// </summary>
        public static string dataPath { get { return s_DataPath; } }
        public static string persistentDataPath { get { return s_PersistentDataPath; } }
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the host; Unity reports the platform the
        /// player is really running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void LoadLevel(string name) { Scene.s_PendingLevel = name; }

        // The player ends after this frame; what PlayerPrefs holds is written, as the engine does on quitting.
        public static void Quit()
        {
            s_bQuit = true;
            PlayerPrefs.Save();
        }

        // No browser here: the address is written to the log.
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static void RegisterLogCallback(LogCallback handler)
        {
            s_LogCallbacks.Clear();
            if (handler != null) s_LogCallbacks.Add(handler);
        }

        internal static void CallLogCallbacks(string condition, string stackTrace, LogType type)
        {
            foreach (LogCallback cb in s_LogCallbacks.ToArray())
            {
                try { cb(condition, stackTrace, type); }
                catch (Exception) { }
            }
        }
    }

    public sealed class Time
    {
        internal static float s_fTime;
        internal static float s_fDeltaTime;
        internal static float s_fRealTime;
        internal static int s_nFrameCount;
        static float s_fTimeScale = 1f;

        public static float time { get { return s_fTime; } }
        public static float deltaTime { get { return s_fDeltaTime; } }
        public static float realtimeSinceStartup { get { return s_fRealTime; } }
        public static int frameCount { get { return s_nFrameCount; } }
        public static float timeScale { get { return s_fTimeScale; } set { s_fTimeScale = Math.Max(0f, value); } }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Always 960 by 640 in this stub; Unity reports the current screen or window resolution.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
        public static bool showCursor { get; set; } = true;
    }

    public sealed class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to point the editor at the object the
        /// message is about.
        /// </summary>
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
        public static void LogException(Exception exception, Object context) { Write(exception, LogType.Exception); }

        static void Write(object message, LogType type)
        {
            Exception e = message as Exception;
            string text = e != null ? e.GetType().FullName + ": " + e.Message : message == null ? "Null" : message.ToString();
            string stack = e != null ? e.ToString() : "";
            StandIn.Engine.Write(text, stack, type);
            Application.CallLogCallbacks(text, stack, type);
        }
    }
}

namespace UnityEngine
{
    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}
