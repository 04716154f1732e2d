// Stand-in for the game server: the console program. `dotnet run --project stubs/GameServer` listens where the
// data folder's server list says (127.0.0.1) and logs each message it gets and sends; it ends on a `quit` line on
// standard input or when killed (at the end of standard input it goes on serving). Option: --data DIR (the data folder; found beside
// or above the working folder by default). The game masters (who open live rooms) are the accounts that the data folder's
// config/GameMasters.txt names, one a line (Server.IsMaster).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            string data = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
            }
            Server server = Server.Start(data ?? FindDataFolder());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    server.Stop();
                    return 0;
                }
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // The data folder: `data` (holding config/) in the working folder or one above it, or beside the program.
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
