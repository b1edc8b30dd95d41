/*
 * Serves HTTP on a loopback port that the system picks when a TcpListener is started on port 0;
 * that listener is stopped and the URL is handed to the HttpListener. A background task handles
 * one request at a time. It parses the body as a URL-encoded form and writes back, as UTF-8, the
 * text the callback returns for the path and form. Dispose closes the listener and ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Game.Tests
{
	/// <summary>An HTTP endpoint on a free loopback port answering each request with a_answer(path, form).</summary>
	sealed class Loopback : IDisposable
	{
		readonly HttpListener _listener = new HttpListener();
		public string Url { get; }

		public Loopback(Func<string, Dictionary<string, string>, string> a_answer)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add(Url);
			_listener.Start();
			Task.Run(async () =>
			{
				while (_listener.IsListening)
				{
					HttpListenerContext context;
					// Once Dispose has closed the listener, the pending wait throws; returning
					// here ends the task quietly.
					try { context = await _listener.GetContextAsync(); } catch { return; }
					string body = new StreamReader(context.Request.InputStream).ReadToEnd();
					var form = new Dictionary<string, string>();
					foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
					{
						string[] kv = pair.Split('=');
						// A pair without '=' gets an empty value and a repeated key keeps its last
						// value: "a=1&b&a=2" gives a as "2" and b as "".
						form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
					}
					byte[] answer = System.Text.Encoding.UTF8.GetBytes(a_answer(context.Request.Url.AbsolutePath, form));
					context.Response.OutputStream.Write(answer, 0, answer.Length);
					context.Response.Close();
				}
			});
		}

		public void Dispose() { _listener.Close(); }
	}
}
