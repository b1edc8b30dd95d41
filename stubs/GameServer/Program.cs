// Stands in for the game's servers, run alone: `dotnet run --project stubs/GameServer [DATA_FOLDER]`.
// Settings: GAME_SERVER_PORT (domain server, HTTP, default 8080), GAME_SERVER_HTTPS_PORT (API and assets, default 8443),
// GAME_SERVER_CLOCK (the time the server's clock starts at, e.g. 2026-12-16 12:00; default: the machine's clock);
// the user's state goes to DATA_FOLDER/server/user.json (default: .player).
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static void Main(string[] a_args)
		{
			string data_folder = a_args.Length > 0 ? a_args[0] : ".player";
			Server server = Server.Start(data_folder, Port("GAME_SERVER_PORT", 8080), Port("GAME_SERVER_HTTPS_PORT", 8443));
			Console.WriteLine("domain server: http://127.0.0.1:" + server.HttpPort + "/domain.php");
			Console.WriteLine("game API and assets: https://127.0.0.1:" + server.HttpsPort + "/");
			Console.WriteLine("Ctrl+C stops.");
			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (a_sender, a_event) => { a_event.Cancel = true; stop.Set(); };
			stop.Wait();
			server.Stop();
		}

		static int Port(string a_setting, int a_default)
		{
			return int.TryParse(Environment.GetEnvironmentVariable(a_setting), out int port) ? port : a_default;
		}
	}
}
