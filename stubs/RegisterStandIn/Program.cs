// Stand-in for the fiscal cash register: command line entry point.
using System;
using System.Threading;

namespace RegisterStandIn
{
    /// <summary>
    /// mono RegisterStandIn.exe PORT [--fiscal-id "ST 10000001"] [--stdin]
    /// Listens on 127.0.0.1:PORT until killed; with --stdin it also stops when stdin closes.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: RegisterStandIn.exe PORT [--fiscal-id \"ST 10000001\"] [--stdin]");
                return 2;
            }
            string fiscalId = RegisterServer.DefaultFiscalId;
            bool watchStdin = false;
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--stdin") watchStdin = true;
                else if (args[i] == "--fiscal-id" && i + 1 < args.Length) fiscalId = args[++i];
            }
            RegisterServer server = new RegisterServer(fiscalId);
            server.Start(port);
            Console.WriteLine("Register stand-in {0} listening on 127.0.0.1:{1}", fiscalId, server.Port);
            if (watchStdin)
            {
                while (Console.In.ReadLine() != null) { }
                server.Stop();
                return 0;
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
