// Stands in for the game's ranking server: answers ipcheck.json, InsertData.php and GetRank.php.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class RankServer
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<int, string[]> players = new Dictionary<int, string[]>();
	int maxUid;

	public string BaseAddress { get; }

	public RankServer(int port)
	{
		BaseAddress = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(BaseAddress + "/");
	}

	public void Start()
	{
		listener.Start();
		new Thread(Loop) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void Loop()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try
			{
				ctx = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		HttpListenerRequest req = ctx.Request;
		string path = req.Url.AbsolutePath;
		string text = null;
		if (req.HttpMethod == "GET" && path == "/ipcheck.json")
		{
			text = BaseAddress;
		}
		else if (req.HttpMethod == "POST" && (path == "/Accountingknight/InsertData.php" || path == "/Accountingknight/GetRank.php"))
		{
			string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
			text = Post(body, path.EndsWith("GetRank.php"));
		}
		try
		{
			if (text == null)
			{
				ctx.Response.StatusCode = 404;
			}
			else
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				ctx.Response.ContentType = "text/plain; charset=utf-8";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			ctx.Response.Close();
		}
		catch (Exception)
		{
		}
	}

	string Post(string body, bool rank)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
			{
				form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}
		string datas;
		form.TryGetValue("datas", out datas);
		string[] f = (datas ?? "").Split('#');
		if (f.Length != 10 || f.Where((s, i) => i != 1 && !int.TryParse(s, out _)).Any())
		{
			return "-1";
		}
		string uidText;
		int uid;
		form.TryGetValue("uid", out uidText);
		int.TryParse(uidText, out uid);
		lock (players)
		{
			if (uid <= 0)
			{
				uid = maxUid + 1;
			}
			maxUid = Math.Max(maxUid, uid);
			f[0] = uid.ToString();
			players[uid] = f;
			if (!rank)
			{
				return f[0];
			}
			StringBuilder sb = new StringBuilder(f[0] + "#");
			foreach (string[] p in players.Values.OrderByDescending(p => int.Parse(p[3])).ThenByDescending(p => int.Parse(p[2])))
			{
				sb.Append(string.Join("|", p)).Append('#');
			}
			return sb.ToString();
		}
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		string arg = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("RANK_PORT");
		int port;
		if (!int.TryParse(arg, out port))
		{
			port = 5080;
		}
		RankServer server = new RankServer(port);
		server.Start();
		Console.WriteLine("RankServer listening on " + server.BaseAddress);
		ManualResetEvent quit = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) =>
		{
			e.Cancel = true;
			quit.Set();
		};
		quit.WaitOne();
		server.Stop();
	}
}
