// Stand-in for the game's server: the console program. Listens on 127.0.0.1 at every port of the
// game's server list (Resources/ip.txt), or at the port given with --port, and answers from the
// reply files given, or from every file in replies/ in name order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            List<int> ports = new List<int>();
            List<string> files = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port")
                {
                    ports.Add(int.Parse(args[++i]));
                }
                else
                {
                    files.Add(args[i]);
                }
            }
            if (files.Count == 0)
            {
                files.AddRange(Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "replies"), "*.txt"));
                files.Sort(StringComparer.Ordinal);
            }
            if (ports.Count == 0)
            {
                ports.AddRange(ListedPorts(Path.Combine(AppContext.BaseDirectory, "Resources", "ip.txt")));
            }
            StandInServer server = new StandInServer(ReplyBook.FromFiles(files), Console.Out);
            foreach (int port in ports)
            {
                server.Listen(port);
                Console.WriteLine("game server stand-in listening on 127.0.0.1:" + port);
            }
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>The ports of the server list, read the way the game reads it (key=value pairs).</summary>
        public static List<int> ListedPorts(string ipFile)
        {
            List<int> ports = new List<int>();
            foreach (string line in File.ReadAllLines(ipFile))
            {
                foreach (string field in line.Split(' '))
                {
                    if (field.StartsWith("port=") && !line.Contains("//"))
                    {
                        ports.Add(int.Parse(field.Substring(5)));
                    }
                }
            }
            return ports;
        }
    }
}
