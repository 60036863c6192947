using System;
using System.IO;
using IntegrationCore;

namespace UnmanagedHost
{
    /// <summary>
    /// Example host: plays the native point-of-sale program's part. Reads lines "COMMAND XML"
    /// (COMMAND a number or an UnmanagedCmd name) from a file or standard input, calls
    /// UnmanagedApi.OnUnmanagedCall for each and prints the answer. Empty lines and lines starting
    /// with # are skipped.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;

                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space);
                string xml = space < 0 ? "" : line.Substring(space + 1);
                UnmanagedCmd cmd = (UnmanagedCmd)Enum.Parse(typeof(UnmanagedCmd), command);

                Console.WriteLine("> " + cmd);
                Console.WriteLine(UnmanagedApi.OnUnmanagedCall((int)cmd, xml));
            }
        }
    }
}
