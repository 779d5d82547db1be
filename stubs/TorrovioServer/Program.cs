// Stand-in for the Torrovio server: starts TorrovioServer on 127.0.0.1 until Enter is pressed or
// the process is stopped.
//   --port N                 port to listen on (8080)
//   --operator name:password an operator account; may be repeated (operator:password)
//   --heartbeat N            heartbeat interval in the profiles, seconds (10)
//   --polling N              work polling interval in the robot profile, seconds (5)
//   --no-endpoint-details    RM/details answers 404
using System;
using System.Collections.Generic;
using System.Threading;

namespace TorrovioServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 8080, heartbeat = 10, polling = 5;
            bool endpointDetails = true;
            var operators = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--heartbeat": heartbeat = int.Parse(args[++i]); break;
                    case "--polling": polling = int.Parse(args[++i]); break;
                    case "--no-endpoint-details": endpointDetails = false; break;
                    case "--operator":
                        string[] account = args[++i].Split(new[] { ':' }, 2);
                        operators[account[0]] = account[1];
                        break;
                    default:
                        Console.Error.WriteLine("Unknown option " + args[i]);
                        Environment.Exit(2);
                        break;
                }
            }
            if (operators.Count == 0)
            {
                operators["operator"] = "password";
            }

            using (var server = new TorrovioServer(port, operators, heartbeat, polling, endpointDetails))
            {
                server.Start();
                Console.WriteLine($"Torrovio server stand-in listening on http://127.0.0.1:{port}/");
                if (Console.IsInputRedirected)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
                Console.ReadLine();
            }
        }
    }
}
