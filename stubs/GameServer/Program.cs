// Plain stand-in for the game's server: `GameServer PORT [DATA_FOLDER]` serves http://127.0.0.1:PORT/
// from the content in DATA_FOLDER (the data/ copied beside it unless told) until it is killed.
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 0;
			Server server = args.Length > 1 ? Server.Start(port, args[1]) : Server.Start(port);
			server.Log = Console.WriteLine;
			Console.WriteLine("[server] listening on " + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
