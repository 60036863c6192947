// Stand-in for the fiscal cash register: command line entry point.
using System;
using System.Threading;

namespace RegisterStandIn
{
    /// <summary>
    /// mono RegisterStandIn.exe PORT
    /// Listens on 127.0.0.1:PORT until killed.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: RegisterStandIn.exe PORT");
                return 2;
            }
            RegisterServer server = new RegisterServer();
            server.Start(port);
            Console.WriteLine("Register stand-in {0} listening on 127.0.0.1:{1}", server.FiscalId, server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
