// Plain stand-in for the game's server (Config.ServerName, http://ads-center.example), not the real server.
// Usage: dotnet run --project stubs/AdsCenter -- [port] [data.json]
// Listens on 127.0.0.1:port (default 8123) and logs each request line until killed;
// point the game at it with http_proxy=http://127.0.0.1:port.
using System;
using System.Net.Sockets;
using System.Threading;

namespace AdsCenter
{
    internal static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8123;
            if (args.Length > 0 && !int.TryParse(args[0], out port)) {
                Console.Error.WriteLine("usage: AdsCenter [port] [data.json]");
                return 2;
            }
            string dataFile = args.Length > 1 ? args[1] : null;

            Server server;
            try {
                server = Server.Start(port, dataFile, line => Console.WriteLine(line));
            } catch (SocketException e) {
                Console.Error.WriteLine("AdsCenter: cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                return 1;
            }
            Console.WriteLine("AdsCenter stand-in listening on 127.0.0.1:" + server.Port
                + " (data: " + server.DataFile + "); use http_proxy=http://127.0.0.1:" + server.Port);

            var done = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
            done.Wait();
            server.Stop();
            return 0;
        }
    }
}
