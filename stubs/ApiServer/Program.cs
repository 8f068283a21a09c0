// Stand-in of the app's HTTP API server: starts it on 127.0.0.1 (port from the first argument, else from UBLOCKLY_API, else 8765).
using System;
using System.IO;
using System.Threading;

namespace ApiServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8765;
            var api = Environment.GetEnvironmentVariable("UBLOCKLY_API");
            if (args.Length > 0) port = int.Parse(args[0]);
            else if (!string.IsNullOrEmpty(api) && Uri.TryCreate(api, UriKind.Absolute, out var u)) port = u.Port;
            string data = args.Length > 1 ? args[1] : Server.DataFile;

            var server = new Server(data);
            server.Start(port);
            Console.WriteLine("ApiServer (stand-in of the app's API server) on http://127.0.0.1:" + port + "/zhima/, data " + Path.GetFileName(data));
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
