// Stand-in for Unity's WWW and WWWForm: real HTTP through System.Net.Http, and file:// URLs read from the
// disk. A request starts when made;
// isDone waits for its answer, so a run does not depend on the machine's speed. HTTPS is trusted for
// loopback hosts only (the game server stand-in makes its own certificate), by .NET's own web client too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public void AddField(string a_name, string a_value) { _fields.Add(new KeyValuePair<string, string>(a_name, a_value ?? "")); }
		public void AddField(string a_name, int a_value) { AddField(a_name, a_value.ToString()); }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				var body = new StringBuilder();
				foreach (var f in _fields)
				{
					if (body.Length > 0) body.Append('&');
					body.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
				}
				return Encoding.UTF8.GetBytes(body.ToString());
			}
		}
	}

	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient(new HttpClientHandler
		{
			ServerCertificateCustomValidationCallback = (a_request, a_cert, a_chain, a_errors) =>
				a_errors == SslPolicyErrors.None || IsLoopback(a_request.RequestUri.Host),
		}) { Timeout = TimeSpan.FromSeconds(30) };

		static WWW()
		{
			// the platform's web client (WebClient, which the crash report posts with) trusts the same hosts
			ServicePointManager.ServerCertificateValidationCallback = (a_sender, a_cert, a_chain, a_errors) =>
				a_errors == SslPolicyErrors.None || (a_sender is HttpWebRequest request && IsLoopback(request.RequestUri.Host));
		}

		/// <summary>Requests whose answer the game has not read yet (one answered but unread for 60 frames is let go).</summary>
		static readonly List<WWW> s_unread = new List<WWW>();

		readonly Task _task;
		byte[] _bytes = new byte[0];
		string _error;
		int _answered_frame = -1;
		Dictionary<string, string> _headers = new Dictionary<string, string>();

		public string url { get; }
		public ThreadPriority threadPriority { get; set; }

		public WWW(string a_url) : this(a_url, null, null) { }

		public WWW(string a_url, WWWForm a_form) : this(a_url, a_form.data, a_form.headers) { }

		public WWW(string a_url, byte[] a_post_data) : this(a_url, a_post_data, null) { }

		public WWW(string a_url, byte[] a_post_data, Dictionary<string, string> a_headers)
		{
			url = a_url;
			s_unread.Add(this);
			_task = Send(a_post_data, a_headers);
		}

		static bool IsLoopback(string a_host)
		{
			return a_host == "localhost" || (IPAddress.TryParse(a_host.Trim('[', ']'), out IPAddress ip) && IPAddress.IsLoopback(ip));
		}

		async Task Send(byte[] a_post_data, Dictionary<string, string> a_headers)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					_bytes = await File.ReadAllBytesAsync(new Uri(url).LocalPath).ConfigureAwait(false);
					return;
				}
				var request = new HttpRequestMessage(a_post_data == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (a_post_data != null)
				{
					request.Content = new ByteArrayContent(a_post_data);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (a_headers != null)
				{
					foreach (var h in a_headers)
					{
						if (h.Key == "Content-Type") continue;
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					foreach (var h in response.Headers) _headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					foreach (var h in response.Content.Headers) _headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_error = e.InnerException?.Message ?? e.Message;
			}
		}

		public bool isDone
		{
			get
			{
				_task.Wait();
				s_unread.Remove(this);
				return true;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }
		/// <summary>
		/// Because isDone waits for the answer, progress only ever gives 1, whereas Unity reports a
		/// fraction while the download runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? _error : null; } }
		public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? _headers : new Dictionary<string, string>(); } }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public AssetBundle assetBundle
		{
			// The bundle is an empty AssetBundle named after the file in the URL and built without
			// the downloaded bytes, unlike Unity, which loads the bundle from them.
			get { return isDone && _error == null ? new AssetBundle { name = Path.GetFileName(new Uri(url).AbsolutePath) } : null; }
		}

		/// <summary>
		/// This is always a blank 4 by 4 texture named after the URL, whatever was downloaded,
		/// unlike Unity, which decodes the downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(4, 4) { name = url }; } }

		public void Dispose() { s_unread.Remove(this); }

		internal static bool AnyUnread()
		{
			foreach (WWW w in s_unread.ToArray())
			{
				if (!w._task.IsCompleted) continue;
				if (w._answered_frame < 0) w._answered_frame = Time.frameCount;
				else if (Time.frameCount - w._answered_frame > 60) s_unread.Remove(w);
			}
			return s_unread.Count > 0;
		}

		public static string EscapeURL(string a_text) { return EscapeURL(a_text, Encoding.UTF8); }

		/// <summary>Form encoding: a space becomes '+', other reserved characters %XX.</summary>
		public static string EscapeURL(string a_text, Encoding a_encoding)
		{
			var sb = new StringBuilder();
			foreach (byte b in a_encoding.GetBytes(a_text ?? ""))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		public static string UnEscapeURL(string a_text) { return WebUtility.UrlDecode(a_text); }

		/// <summary>
		/// The version and hash are ignored and nothing is cached, so each call starts a fresh
		/// request, unlike Unity, which serves a matching cached copy.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string a_url, int a_version) { return new WWW(a_url); }
		public static WWW LoadFromCacheOrDownload(string a_url, Hash128 a_hash) { return new WWW(a_url); }
	}
}
