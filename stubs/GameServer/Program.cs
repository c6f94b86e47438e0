// Stands in for the game's matchmaking and PvP server: runs GameServer on loopback until the process is stopped.
using System;
using System.Threading;
using BravoNor.Multiplayer.Config;

namespace BravoNor.StandIn
{
    /// <summary>
    /// Usage: GameServer [port]; the port may also come from GAME_SERVER_PORT; the default is the client's (8780).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = string.IsNullOrEmpty(setting) ? new Uri(MultiplayerUrlFactory.DefaultBaseUrl).Port : int.Parse(setting);
            var server = new GameServer();
            server.Start(port);
            Console.WriteLine("Stand-in game server on http://127.0.0.1:{0}/ (Ctrl+C stops it)", port);
            using (var stop = new ManualResetEventSlim())
            {
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            server.Stop();
        }
    }
}
