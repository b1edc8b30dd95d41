using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game's server stand-in in the test, and the player started as on the phone, in its own process.</summary>
	sealed class PlayerRun : IDisposable
	{
		/// <summary>
		/// A fresh folder per run keeps parallel tests from sharing files.
		/// </summary>
		public readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		public readonly GameServer.Server Server;

		public PlayerRun()
		{
			Server = GameServer.Server.Start(Data, 0, 0);
		}

		/// <summary>Starts the player, types a_commands, quits; returns what it printed.</summary>
		public string Play(params string[] a_commands)
		{
			// A separate process per Play, so no static game state carries over between runs.
			var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			};
			start.Environment["PLAYER_DATA"] = Data;
			// Points the game's domain lookup at this run's server.
			start.Environment["GAME_DOMAIN_SERVER"] = "http://127.0.0.1:" + Server.HttpPort + "/domain.php";
			using (Process player = Process.Start(start))
			{
				// stderr is drained and dropped so a full pipe cannot stall the player.
				player.ErrorDataReceived += (a_sender, a_line) => { };
				player.BeginErrorReadLine();
				foreach (string command in a_commands) player.StandardInput.WriteLine(command);
				player.StandardInput.WriteLine("quit");
				// Read to the end before waiting. The "quit" above ends the player, and it is
				// killed if it takes over two minutes.
				string output = player.StandardOutput.ReadToEnd();
				if (!player.WaitForExit(120000)) player.Kill();
				return output;
			}
		}

		/// <summary>Plays a_commands; the game threw nothing and each object typed was there.</summary>
		public string PlayCleanly(params string[] a_commands)
		{
			string output = Play(a_commands);
			Assert.DoesNotContain("error in the game", output);
			// Printed when a typed path matches no active object.
			Assert.DoesNotContain("no active object", output);
			return output;
		}

		public void Dispose()
		{
			Server.Stop();
		}
	}
}
