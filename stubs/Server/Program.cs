// Stand-in for the app's HTTP/JSON server (stubs/Server): command-line host.
// Usage: dotnet run --project stubs/Server -- [port]   (default 8099)
// Prints the base URL on one line, then serves until Ctrl+C, SIGTERM or end of standard input.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ArServerStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 8099;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: Server [port]");
                return 2;
            }
            using var server = new ArServer();
            using var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
            Console.WriteLine(server.Start(port));
            new Thread(() =>
            {
                try { while (Console.In.Read() != -1) { } } catch { }
                stop.Set();
            }) { IsBackground = true }.Start();
            stop.Wait();
            return 0;
        }
    }
}
