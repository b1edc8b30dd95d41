// Stands in for the game's servers on loopback: the domain server over HTTP (/domain.php), and over HTTPS,
// with a certificate made at start, the game API (/web/**.php) and the asset server (/asset/...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public sealed class Server
	{
		/// <summary>The folder the asset server's files go under.</summary>
		const string ASSET_FOLDER = "asset/";

		readonly WebApplication _app;
		readonly UserStore _store;
		readonly GameApi _api;
		readonly AssetServer _assets;
		readonly List<string> _requests = new List<string>();
		readonly object _lock = new object();

		public int HttpPort { get; private set; }
		public int HttpsPort { get; private set; }

		/// <summary>The game API paths asked so far, in order ("web/user/create_user.php", ...).</summary>
		public IReadOnlyList<string> Requests
		{
			get { lock (_lock) return _requests.ToList(); }
		}

		/// <summary>The folder of the server's data (master tables, starting user, ...): GameServerData beside the program.</summary>
		public static string DataDir
		{
			get { return Path.Combine(AppContext.BaseDirectory, "GameServerData"); }
		}

		/// <summary>The server's time, as the game API writes it.</summary>
		public static string Now()
		{
			return Time.ToString("yyyy-MM-dd HH:mm:ss");
		}

		/// <summary>The game's time while an answer is made: the clock moved by the server's ClockOffset.</summary>
		public static DateTime Time
		{
			get { return DateTime.Now + t_clock_offset; }
		}

		[ThreadStatic] static TimeSpan t_clock_offset;

		/// <summary>How far the game's time is moved from the clock (a test's, or the setting GAME_SERVER_CLOCK's: the time the clock starts at).</summary>
		public TimeSpan ClockOffset { get; set; }

		/// <summary>
		/// Starts the servers on loopback: a_http_port for the domain server, a_https_port for the rest
		/// (0: a free port; HttpPort/HttpsPort tell the ports). The user's state is kept in a_data_folder/server/.
		/// </summary>
		public static Server Start(string a_data_folder, int a_http_port, int a_https_port)
		{
			var server = new Server(a_data_folder, a_http_port, a_https_port);
			if (DateTime.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_CLOCK"), out DateTime clock)) server.ClockOffset = clock - DateTime.Now;
			server._app.StartAsync().GetAwaiter().GetResult();
			var addresses = server._app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses;
			server.HttpPort = new Uri(addresses.First(a => a.StartsWith("http:"))).Port;
			server.HttpsPort = new Uri(addresses.First(a => a.StartsWith("https:"))).Port;
			return server;
		}

		Server(string a_data_folder, int a_http_port, int a_https_port)
		{
			var master = new Master(DataDir);
			_assets = new AssetServer(DataDir);
			_store = new UserStore(a_data_folder);
			_api = new GameApi(master, _store, _assets);
			X509Certificate2 cert = MakeCertificate();
			WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
			builder.Logging.ClearProviders();
			builder.WebHost.ConfigureKestrel(a_options =>
			{
				a_options.Listen(IPAddress.Loopback, a_http_port);
				a_options.Listen(IPAddress.Loopback, a_https_port, a_listen => a_listen.UseHttps(cert));
			});
			_app = builder.Build();
			_app.Run(Handle);
		}

		public void Stop()
		{
			_app.StopAsync().GetAwaiter().GetResult();
			((IDisposable)_app).Dispose();
		}

		/// <summary>A copy of the user's state (null when no user was made).</summary>
		public JsonObject ReadUser()
		{
			lock (_lock) return _store.Load();
		}

		/// <summary>Changes the user's state (e.g. a test setting up an interrupted match: league_state 1).</summary>
		public void EditUser(Action<JsonObject> a_edit)
		{
			lock (_lock)
			{
				JsonObject user = _store.Load();
				a_edit(user);
				_store.Save(user);
			}
		}

		async Task Handle(HttpContext a_context)
		{
			string path = a_context.Request.Path.Value.TrimStart('/');
			var form = new Dictionary<string, string>();
			foreach (var q in a_context.Request.Query) form[q.Key] = q.Value.ToString();
			if (a_context.Request.HasFormContentType)
			{
				foreach (var f in await a_context.Request.ReadFormAsync()) form[f.Key] = f.Value.ToString();
			}
			if (path == "domain.php")
			{
				await WriteJson(a_context, Domain());
			}
			else if (path.StartsWith(ASSET_FOLDER))
			{
				byte[] bytes = _assets.Get(path.Substring(ASSET_FOLDER.Length));
				if (bytes == null)
				{
					Console.Error.WriteLine("GameServer: no asset " + path);
					a_context.Response.StatusCode = 404;
					return;
				}
				await a_context.Response.Body.WriteAsync(bytes);
			}
			else if (path.StartsWith("web/") && path.EndsWith(".php"))
			{
				JsonObject answer = null;
				string page;
				lock (_lock)
				{
					_requests.Add(path);
					t_clock_offset = ClockOffset;
					page = _api.Page(path);
					if (page == null) answer = _api.Answer(path, form);
					t_clock_offset = TimeSpan.Zero;
				}
				if (page == null)
				{
					if (answer == null) a_context.Response.StatusCode = 404;
					else await WriteJson(a_context, answer);
					return;
				}
				a_context.Response.ContentType = "text/html; charset=utf-8";
				await a_context.Response.Body.WriteAsync(Encoding.UTF8.GetBytes(page));
			}
			else
			{
				Console.Error.WriteLine("GameServer: no page " + path);
				a_context.Response.StatusCode = 404;
			}
		}

		/// <summary>Every domain points at this server's HTTPS port.</summary>
		JsonObject Domain()
		{
			string host = "127.0.0.1:" + HttpsPort;
			return new JsonObject
			{
				["res_code"] = 0,
				["web_domain"] = host,
				["asset_domain"] = host,
				["page_domain"] = host,
				["web_folder"] = "",
				["asset_folder"] = ASSET_FOLDER,
			};
		}

		static Task WriteJson(HttpContext a_context, JsonObject a_answer)
		{
			a_context.Response.ContentType = "application/json; charset=utf-8";
			return a_context.Response.Body.WriteAsync(Encoding.UTF8.GetBytes(a_answer.ToJsonString())).AsTask();
		}

		/// <summary>A self-signed certificate for 127.0.0.1 and localhost.</summary>
		static X509Certificate2 MakeCertificate()
		{
			using (RSA rsa = RSA.Create(2048))
			{
				var request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				var names = new SubjectAlternativeNameBuilder();
				names.AddIpAddress(IPAddress.Loopback);
				names.AddDnsName("localhost");
				request.CertificateExtensions.Add(names.Build());
				using (X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1)))
				{
					return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
				}
			}
		}
	}
}
