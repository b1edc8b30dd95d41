// The start of the game on this machine: `dotnet run --project stubs/Player [commands-file]`.
// Settings: PLAYER_DATA (data folder, default .player), GAME_SERVER_PORT / GAME_SERVER_HTTPS_PORT (the server
// stand-in's ports, default 8080 / 8443), GAME_DOMAIN_SERVER (a domain server already running: no stand-in is started).
using System;
using System.IO;

namespace Player
{
	static class Program
	{
		static int Main(string[] a_args)
		{
			string data = Environment.GetEnvironmentVariable("PLAYER_DATA") ?? ".player";
			TextReader input = a_args.Length > 0 ? new StreamReader(a_args[0]) : Console.In;
			using (var player = new Player(data))
			{
				for (string line; (line = input.ReadLine()) != null;)
				{
					if (line.Trim() == "quit") break;
					if (a_args.Length > 0) Console.WriteLine("> " + line);
					Console.Write(player.Run(line));
				}
			}
			// the app ends with its threads (a master data load that failed waits forever)
			Environment.Exit(0);
			return 0;
		}
	}
}
