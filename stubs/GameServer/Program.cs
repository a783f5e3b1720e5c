// Plain stand-in for the game's server: `GameServer PORT` serves http://127.0.0.1:PORT/ until it is
// killed.
using System;
using System.Threading;

var server = GameServer.Server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
server.Log = Console.WriteLine;
Console.WriteLine("[server] listening on " + server.Url);
Thread.Sleep(Timeout.Infinite);
