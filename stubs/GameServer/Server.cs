// Plain stand-in for the game's server: HTTP on 127.0.0.1 only. POST <path> runs the command of
// that path (Commands.Table) for the player named by the form field pid; GET pak/<resource_key>.pak
// serves a package, GET web/<name> a web page. Players live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	// One request: the sender's form fields and player.
	public class Call
	{
		public Server Server;
		public Player Player;
		public Dictionary<string, string> Form;

		public string this[string key]
		{
			get { Form.TryGetValue(key, out string v); return v; }
		}
	}

	public class Server
	{
		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
		public Content Content { get; private set; }
		public readonly Dictionary<int, Player> Players = new Dictionary<int, Player>();
		public Action<string> Log = s => { };

		HttpListener m_listener;
		Thread m_thread;
		int m_lastPlayerId;

		public static Server Start(int port)
		{
			return Start(port, Path.Combine(AppContext.BaseDirectory, "data"));
		}

		public static Server Start(int port, string dataDir)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			var server = new Server { Port = port, Content = new Content(dataDir) };
			server.m_listener = new HttpListener();
			server.m_listener.Prefixes.Add(server.Url);
			server.m_listener.Start();
			server.m_thread = new Thread(server.Run) { IsBackground = true, Name = "GameServer" };
			server.m_thread.Start();
			return server;
		}

		public void Stop()
		{
			m_listener.Stop();
			m_listener.Close();
			m_thread.Join();
		}

		public Player NewPlayer()
		{
			lock (Players)
			{
				var p = new Player(++m_lastPlayerId, Content.NewPlayer);
				Players[p.Id] = p;
				return p;
			}
		}

		// A pid this server has not seen (it was restarted) gets a fresh player under that id.
		public Player GetPlayer(int id)
		{
			lock (Players)
			{
				if (!Players.TryGetValue(id, out Player p))
				{
					p = new Player(id, Content.NewPlayer);
					Players[id] = p;
					// int.MaxValue is the client's "no player saved" (AL_SaveLoadManager.load_int).
					if (id != int.MaxValue) m_lastPlayerId = Math.Max(m_lastPlayerId, id);
				}
				return p;
			}
		}

		void Run()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = m_listener.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				try
				{
					Handle(ctx);
					ctx.Response.Close();
				}
				catch (Exception e)
				{
					Log("[server] " + ctx.Request.Url.AbsolutePath + ": " + e.Message);
					if (!(e is ObjectDisposedException))
					{
						ctx.Response.StatusCode = 500;
						ctx.Response.Close();
					}
				}
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
			if (path.StartsWith("pak/") && path.EndsWith(".pak")
				&& Content.Packages.TryGetValue(path.Substring(4, path.Length - 8), out Package package))
			{
				Log("[server] GET " + path);
				ctx.Response.ContentType = "application/octet-stream";
				ctx.Response.ContentLength64 = package.Pak.Length;
				ctx.Response.OutputStream.Write(package.Pak, 0, package.Pak.Length);
				return;
			}
			if (path.StartsWith("avatar/"))	// the avatar image a reply's result.url names (Player.AvatarUrl)
			{
				Log("[server] GET " + path);
				byte[] image = File.ReadAllBytes(Path.Combine(Content.Dir, "avator_image.png"));
				ctx.Response.ContentType = "image/png";
				ctx.Response.ContentLength64 = image.Length;
				ctx.Response.OutputStream.Write(image, 0, image.Length);
				return;
			}
			if (path.StartsWith("web/") && !Commands.Table.ContainsKey(path))	// a page the game shows: data/web/<name>.html, its links the game's link commands
			{
				string file = Path.Combine(Content.Dir, "web", path.Substring(4) + ".html");
				Log("[server] GET " + path + (File.Exists(file) ? "" : " (no such page)"));
				if (!File.Exists(file))
				{
					ctx.Response.StatusCode = 404;
					return;
				}
				byte[] html = File.ReadAllBytes(file);
				ctx.Response.ContentType = "text/html; charset=utf-8";
				ctx.Response.ContentLength64 = html.Length;
				ctx.Response.OutputStream.Write(html, 0, html.Length);
				return;
			}
			if (!Commands.Table.TryGetValue(path, out Func<Call, string> command))
			{
				Log("[server] no such path: " + ctx.Request.HttpMethod + " " + path);
				ctx.Response.StatusCode = 404;
				return;
			}
			var call = new Call { Server = this, Form = ReadForm(ctx.Request) };
			if (int.TryParse(call["pid"], out int pid) && pid > 0)
			{
				call.Player = GetPlayer(pid);
			}
			string reply;
			lock (this)
			{
				reply = command(call);
			}
			Log("[server] " + path + " pid=" + call["pid"] + " -> " + (reply.Length > 300 ? reply.Substring(0, 300) + "..." : reply));
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		// The query string and an application/x-www-form-urlencoded body (how WWWForm posts).
		static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			var form = new Dictionary<string, string>();
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			foreach (string text in new[] { request.Url.Query.TrimStart('?'), body })
			{
				foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = pair.IndexOf('=');
					string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
					form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
			}
			// The web view sends the common fields (pid, ...) as request headers (AL_WebViewMove.changeHttpHeader).
			foreach (string key in new[] { "pid", "appver", "main_revision", "hkey", "update_count" })
			{
				if (!form.ContainsKey(key) && request.Headers[key] != null) form[key] = request.Headers[key].Split(',')[0].Trim();	// sent twice: "1, 1"
			}
			return form;
		}
	}
}
