// Stand-in for the game's servers: the lobby and battle servers (TCP, one JSON object with its packet_id a line) and the web/pay server (HTTP), on the loopback address only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	/// <summary>Marks a method that answers one request: void M(Session from, JObject request).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class PacketAttribute : Attribute
	{
		public readonly int Id;
		public PacketAttribute(int id) { Id = id; }
	}

	/// <summary>Marks a method that answers one HTTP path: string M(Dictionary&lt;string,string&gt; form).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class HttpAttribute : Attribute
	{
		public readonly string Path;
		public HttpAttribute(string path) { Path = path; }
	}

	/// <summary>One client connection (lobby or battle).</summary>
	public class Session
	{
		public readonly GameServer Server;
		public readonly bool Battle;
		public Account Account;
		readonly TcpClient client;
		readonly StreamWriter writer;

		public Session(GameServer server, TcpClient client, bool battle)
		{
			Server = server;
			Battle = battle;
			this.client = client;
			writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
		}

		/// <summary>Sends one reply: the packet's fields and its packet_id.</summary>
		public void Send(int packetId, object fields)
		{
			JObject packet = fields == null ? new JObject() : JObject.FromObject(fields);
			packet["packet_id"] = packetId;
			lock (writer)
			{
				try { writer.WriteLine(packet.ToString(Formatting.None)); }
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
		}
	}

	public partial class GameServer
	{
		public string Host = "127.0.0.1";
		public int LobbyPort, BattlePort, WebPort;
		/// <summary>Writes what the server does; Console by default.</summary>
		public Action<string> Log = Console.WriteLine;
		/// <summary>The data sheets the server reads card, pack and reward values from.</summary>
		public string DataSheetPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "DataSheet");

		readonly Dictionary<int, MethodInfo> packets = new Dictionary<int, MethodInfo>();
		readonly Dictionary<string, MethodInfo> pages = new Dictionary<string, MethodInfo>();
		readonly List<TcpListener> listeners = new List<TcpListener>();
		HttpListener http;
		/// <summary>Every request is answered under this lock, one at a time.</summary>
		public readonly object Gate = new object();
		/// <summary>The open connections (lobby and battle), under Gate.</summary>
		public readonly List<Session> Sessions = new List<Session>();

		public GameServer()
		{
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				var p = m.GetCustomAttribute<PacketAttribute>();
				if (p != null) packets.Add(p.Id, m);
				var h = m.GetCustomAttribute<HttpAttribute>();
				if (h != null) pages.Add(h.Path, m);
			}
		}

		/// <summary>Listens on the loopback ports (0 = a free one, written back to the field).</summary>
		public void Start()
		{
			LobbyPort = Listen(LobbyPort, false);
			BattlePort = Listen(BattlePort, true);
			if (WebPort == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				WebPort = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			http = new HttpListener();
			http.Prefixes.Add("http://" + Host + ":" + WebPort + "/");
			http.Start();
			new Thread(ServeHttp) { IsBackground = true }.Start();
			Log("game server stand-in: lobby " + LobbyPort + ", battle " + BattlePort + ", web " + WebPort + " on " + Host);
		}

		public void Stop()
		{
			foreach (TcpListener l in listeners) l.Stop();
			if (http != null) http.Close();
		}

		int Listen(int port, bool battle)
		{
			var listener = new TcpListener(IPAddress.Parse(Host), port);
			listener.Start();
			listeners.Add(listener);
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						TcpClient client = listener.AcceptTcpClient();
						new Thread(() => Serve(new Session(this, client, battle), client)) { IsBackground = true }.Start();
					}
				}
				catch (SocketException) { }
				catch (ObjectDisposedException) { }
				// Stop() ends the listener: AcceptTcpClient then says it isn't listening
				catch (InvalidOperationException) { }
			}) { IsBackground = true }.Start();
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		void Serve(Session session, TcpClient client)
		{
			lock (Gate) Sessions.Add(session);
			try
			{
				var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					JObject request = JObject.Parse(line);
					int id = (int)request["packet_id"];
					MethodInfo handler;
					lock (Gate)
					{
						if (packets.TryGetValue(id, out handler))
							Call(handler, session, request);
						else
							Log("game server stand-in: no answer for packet " + id);
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			catch (InvalidOperationException) { }
			lock (Gate) Closed(session);
		}

		static void Call(MethodInfo handler, params object[] args)
		{
			try { handler.Invoke(handler.IsStatic ? null : ((Session)args[0]).Server, args); }
			catch (TargetInvocationException e) { ((Session)args[0]).Server.Log("game server stand-in: " + e.InnerException); }
		}

		/// <summary>A connection ended: the parts that keep per-connection state hook in here.</summary>
		public event Action<Session> SessionClosed;

		void Closed(Session session)
		{
			Sessions.Remove(session);
			if (SessionClosed != null) SessionClosed(session);
		}

		void ServeHttp()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = http.GetContext(); }
				catch (Exception) { return; }
				var form = new Dictionary<string, string>();
				foreach (string key in context.Request.QueryString.AllKeys)
					if (key != null) form[key] = context.Request.QueryString[key];
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0) form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
				MethodInfo page;
				string answer = null;
				lock (Gate)
				{
					if (pages.TryGetValue(context.Request.Url.AbsolutePath, out page))
						answer = (string)page.Invoke(this, new object[] { form });
				}
				byte[] bytes = Encoding.UTF8.GetBytes(answer ?? string.Empty);
				context.Response.StatusCode = answer == null ? 404 : 200;
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}
	}
}
