// Stand-in for the game's leaderboard server: HTTP on loopback, scores kept in memory per level.
//   GET scores?level=L&page=P        that page's ranked lines, "rank. name score", best first
//   GET add?level=L&name=N&score=S   stores a score, answers with its rank
//   GET played?level=L               counts a round played
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class LeaderboardServer
{
	public const int pageSize = 10;
	public readonly string address;
	public readonly Dictionary<int, int> played = new Dictionary<int, int>();
	readonly Dictionary<int, List<KeyValuePair<string, int>>> scores = new Dictionary<int, List<KeyValuePair<string, int>>>();
	readonly HttpListener listener = new HttpListener();

	public LeaderboardServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		address = "http://" + IPAddress.Loopback + ":" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(address);
		listener.Start();
		new Thread(serve) { IsBackground = true }.Start();
	}

	public void stop() { listener.Close(); }

	void serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			string body;
			try
			{
				lock (scores)
					body = answer(context.Request.Url.AbsolutePath, context.Request.QueryString);
			}
			catch (Exception e)
			{
				context.Response.StatusCode = 400;
				body = e.Message;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	string answer(string path, System.Collections.Specialized.NameValueCollection query)
	{
		int level = int.Parse(query["level"]);
		List<KeyValuePair<string, int>> list;
		if (!scores.TryGetValue(level, out list))
			scores[level] = list = new List<KeyValuePair<string, int>>();
		if (path == "/played")
		{
			played[level] = (played.ContainsKey(level) ? played[level] : 0) + 1;
			return "OK";
		}
		if (path == "/add")
		{
			KeyValuePair<string, int> entry = new KeyValuePair<string, int>(query["name"], int.Parse(query["score"]));
			int rank = list.FindAll(s => s.Value >= entry.Value).Count;
			list.Insert(rank, entry);
			return "Score sent: rank " + (rank + 1);
		}
		if (path != "/scores")
			throw new ArgumentException("unknown request " + path);
		StringBuilder text = new StringBuilder();
		int first = int.Parse(query["page"]) * pageSize;
		for (int n = first; n < first + pageSize && n < list.Count; n++)
			text.Append(n + 1).Append(". ").Append(list[n].Key).Append(' ').Append(list[n].Value).Append('\n');
		return text.ToString();
	}
}
