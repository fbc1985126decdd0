// Stand-in for the game's room relay server: runs Server on 127.0.0.1 until Ctrl+C.
// Usage: dotnet run --project stubs/RelayServer -- [port] [sid cipherKey cipherNonce macKey]
using System;
using System.Threading;
using Care.Library;

namespace RelayServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            Crypto crypto = args.Length >= 5
                ? new Crypto(new Guid(args[1]), Convert.FromBase64String(args[2]), Convert.FromBase64String(args[3]), Convert.FromBase64String(args[4]))
                : null;
            using (var server = new Server(port, crypto))
            {
                server.Start();
                Console.WriteLine("relay listening on 127.0.0.1:" + server.Port + " (tcp and udp)");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }
}
