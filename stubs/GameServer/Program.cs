// Stand-in for the game's server: runs GameServer.Server on 127.0.0.1 until Ctrl+C or SIGTERM.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            using (var server = new Server(port))
            {
                Console.WriteLine("game server stand-in on " + server.BaseUrl);
                var done = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); }))
                {
                    done.WaitOne();
                }
            }
            return 0;
        }
    }
}
