// Stand-in for the engine player: the console program. `dotnet run --project stubs/UnityPlayer` starts the game
// on the data folder and reads commands on standard input (tree, click, send, type, wait, quit).
// Options: --data DIR (the data folder; found beside or above the working folder by default),
// --persistent DIR (what the game keeps between runs; ~/.config/unity3d/UnityPlayer by default),
// --frames N (the frames run after each command; 15, half a second, by default).
using System;
using System.IO;

namespace UnityPlayer
{
    static class Program
    {
        static int Main(string[] args)
        {
            string data = null, persistent = null, frames = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--persistent") persistent = args[i + 1];
                else if (args[i] == "--frames") frames = args[i + 1];
            }
            data = data ?? Player.FindDataFolder();
            persistent = persistent ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "UnityPlayer");
            Player player = Player.Start(data, persistent, true);
            if (frames != null) player.FramesPerCommand = int.Parse(frames);
            player.Console(Console.In, Console.Out);
            return 0;
        }
    }
}
