// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that keeps rows of save data in memory and answers the requests the client's ServerUrl addresses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// GameServerHost.Start builds a GameServer and starts it. A background thread then takes each
/// request, and under one lock routes it by the last path segment to a handler and logs the reply
/// for Answered. Handlers check the MD5 token, then read or change in-memory tables of string rows,
/// each table created on first use. set_save_date updates every row matching Where, or appends Data
/// as a new row when none matches, and stamps LastSubmitTime on matching accounts. Unknown paths
/// get 404, a handler exception aborts the response, and all state lasts only as long as the
/// process.
/// </summary>
public static class GameServerHost
{
	public const int DefaultPort = 5080;
	public const string DefaultKey = "local-game-key";

	/// <summary>Starts listening on http://127.0.0.1:port/; dispose the result to stop.</summary>
	public static IDisposable Start(int port, string key)
	{
		GameServer server = new GameServer(port, key);
		server.Start();
		return server;
	}
}

/// <summary>
/// Endpoints (query parameters, token = lowercase hex MD5 of the UTF-8 text):
///   get_save_date  TableName, Where(json), time, token=MD5(TableName+Where+time+key)   -> {"status":1,"data":[rows]}
///   set_save_date  TableName, Where, Data(json), time, token=MD5(TableName+Where+Data+time+key) -> {"status":1}
///   createrole     AccountName, time, token=MD5(AccountName+time+key)   -> {"status":1,"data":{"accountID":"n"}}, -2 if the name exists
///   get_notice_data                                                     -> {"status":true,"data":[{"title","content"}]}
///   get_rank       AccountID, GameID, time, token=MD5(AccountID+GameID+time+key) -> {"status":true,"data":[{Rank,AccountID,NickName,Score}...]}
///   static_cd_key  id, code                                             -> {"status":true,"data":diamonds} or {"status":false}
///   statistic_user_info  tag, online, aid, uid, uuid                    -> {"status":true}
/// A wrong token gives status 0 (false for get_rank).
/// </summary>
public sealed class GameServer : IDisposable
{
	// Shown rows of a ranking; the player's own row follows, with Rank 10 when beyond them.
	private const int RankRows = 9;
	private static readonly string[] AccountKeys = { "AccountID", "AccountName", "NickName", "LastSubmitTime" };
	private static readonly Dictionary<string, int> CdKeys = new Dictionary<string, int> { { "GIFT100", 100 }, { "GIFT500", 500 } };
	private const string NoticeTitle = "公告";
	private const string NoticeContent = "欢迎进入游戏！祝您游戏愉快。";

	private readonly HttpListener listener = new HttpListener();
	private readonly string key;
	private readonly object gate = new object();
	private readonly Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();
	private readonly HashSet<string> usedCdKeys = new HashSet<string>();
	private readonly List<string> answered = new List<string>();
	private int nextAccountID = 1;
	private Thread thread;

	public GameServer(int port, string key)
	{
		this.key = key;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public void Start()
	{
		listener.Start();
		thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start();
	}

	public void Dispose()
	{
		listener.Close();
	}

	/// <summary>Every request answered so far, as the endpoint name, a space and the reply body.</summary>
	public string[] Answered()
	{
		lock (gate) {
			return answered.ToArray();
		}
	}

	private void Serve()
	{
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				return;
			}
			try {
				string body;
				lock (gate) {
					body = Answer(context.Request.RawUrl);
					answered.Add(context.Request.Url.AbsolutePath.Trim('/') + " " + body);
				}
				if (body == null) {
					context.Response.StatusCode = 404;
					context.Response.Close();
					continue;
				}
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				try { context.Response.Abort(); } catch (Exception) { }
			}
		}
	}

	private string Answer(string rawUrl)
	{
		int q = rawUrl.IndexOf('?');
		string path = (q < 0 ? rawUrl : rawUrl.Substring(0, q)).TrimEnd('/');
		string name = path.Substring(path.LastIndexOf('/') + 1);
		Dictionary<string, string> p = ParseQuery(q < 0 ? "" : rawUrl.Substring(q + 1));
		Console.WriteLine(name + " " + string.Join("&", p.Select(kv => kv.Key + "=" + kv.Value)));
		switch (name) {
			case "get_save_date": return GetSaveData(p);
			case "set_save_date": return SetSaveData(p);
			case "createrole": return CreateRole(p);
			case "get_notice_data": return Json(new Dictionary<string, object> { { "status", true }, { "data", new[] { new Dictionary<string, string> { { "title", NoticeTitle }, { "content", NoticeContent } } } } });
			case "get_rank": return GetRank(p);
			case "static_cd_key": return CdKey(p);
			case "statistic_user_info": return Json(new Dictionary<string, object> { { "status", true } });
			default: return null;
		}
	}

	private string GetSaveData(Dictionary<string, string> p)
	{
		Dictionary<string, string> where;
		if (!Signed(p, "TableName", "Where", "time") || (where = ParseObject(Param(p, "Where"))) == null)
			return Status(0);
		List<Dictionary<string, string>> found = Rows(Param(p, "TableName")).Where(r => Matches(r, where)).ToList();
		return Json(new Dictionary<string, object> { { "status", 1 }, { "data", found } });
	}

	private string SetSaveData(Dictionary<string, string> p)
	{
		Dictionary<string, string> where, data;
		if (!Signed(p, "TableName", "Where", "Data", "time") || (where = ParseObject(Param(p, "Where"))) == null || (data = ParseObject(Param(p, "Data"))) == null)
			return Status(0);
		string table = Param(p, "TableName");
		List<Dictionary<string, string>> rows = Rows(table);
		List<Dictionary<string, string>> found = rows.Where(r => Matches(r, where)).ToList();
		foreach (Dictionary<string, string> row in found) {
			foreach (KeyValuePair<string, string> kv in data)
				row[kv.Key] = kv.Value;
		}
		if (found.Count == 0) {
			Dictionary<string, string> row = new Dictionary<string, string>(data);
			if (table == "account")
				AddAccountKeys(row);
			rows.Add(row);
		}
		string accountID;
		if (where.TryGetValue("AccountID", out accountID) || data.TryGetValue("AccountID", out accountID)) {
			foreach (Dictionary<string, string> account in Rows("account").Where(r => r["AccountID"] == accountID))
				account["LastSubmitTime"] = Now().ToString();
		}
		return Status(1);
	}

	private string CreateRole(Dictionary<string, string> p)
	{
		if (!Signed(p, "AccountName", "time"))
			return Status(0);
		string accountName = Param(p, "AccountName");
		List<Dictionary<string, string>> accounts = Rows("account");
		if (accounts.Any(r => r["AccountName"] == accountName))
			return Status(-2);
		Dictionary<string, string> row = new Dictionary<string, string>();
		row["AccountID"] = (nextAccountID++).ToString();
		row["AccountName"] = accountName;
		AddAccountKeys(row);
		row["LastSubmitTime"] = Now().ToString();
		accounts.Add(row);
		return Json(new Dictionary<string, object> { { "status", 1 }, { "data", new Dictionary<string, string> { { "accountID", row["AccountID"] } } } });
	}

	private string GetRank(Dictionary<string, string> p)
	{
		if (!Signed(p, "AccountID", "GameID", "time"))
			return Json(new Dictionary<string, object> { { "status", false } });
		string accountID = Param(p, "AccountID");
		string gameID = Param(p, "GameID");
		// The latest score row of each account, best first.
		Dictionary<string, int> scores = new Dictionary<string, int>();
		List<string> order = new List<string>();
		foreach (Dictionary<string, string> row in Rows("challenge")) {
			string id, game, score;
			int value;
			if (!row.TryGetValue("AccountID", out id) || id == null || !row.TryGetValue("GameID", out game) || game != gameID)
				continue;
			row.TryGetValue("Score", out score);
			int.TryParse(score, out value);
			if (!scores.ContainsKey(id))
				order.Add(id);
			scores[id] = value;
		}
		List<string> ranked = order.OrderByDescending(id => scores[id]).ToList();
		List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
		for (int i = 0; i < ranked.Count && i < RankRows; i++)
			data.Add(RankRow(i + 1, ranked[i], scores[ranked[i]]));
		int own = ranked.IndexOf(accountID) + 1;
		data.Add(RankRow(own > 0 && own <= RankRows ? own : RankRows + 1, accountID, own > 0 ? scores[accountID] : 0));
		return Json(new Dictionary<string, object> { { "status", true }, { "data", data } });
	}

	private Dictionary<string, object> RankRow(int rank, string accountID, int score)
	{
		Dictionary<string, string> account = Rows("account").FirstOrDefault(r => r["AccountID"] == accountID);
		string nickName = account == null ? null : account["NickName"];
		return new Dictionary<string, object> { { "Rank", rank }, { "AccountID", accountID ?? "" }, { "NickName", nickName ?? "" }, { "Score", score } };
	}

	private string CdKey(Dictionary<string, string> p)
	{
		string code = Param(p, "code") ?? "";
		string id = Param(p, "id") ?? "";
		int diamonds;
		if (!CdKeys.TryGetValue(code, out diamonds) || !usedCdKeys.Add(id + "|" + code))
			return Json(new Dictionary<string, object> { { "status", false } });
		return Json(new Dictionary<string, object> { { "status", true }, { "data", diamonds } });
	}

	private bool Signed(Dictionary<string, string> p, params string[] names)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string n in names) {
			if (!p.ContainsKey(n))
				return false;
			sb.Append(p[n]);
		}
		sb.Append(key);
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(sb.ToString()));
		return string.Concat(hash.Select(b => b.ToString("x2"))) == Param(p, "token");
	}

	private List<Dictionary<string, string>> Rows(string table)
	{
		List<Dictionary<string, string>> rows;
		if (!tables.TryGetValue(table, out rows)) {
			rows = new List<Dictionary<string, string>>();
			tables[table] = rows;
		}
		return rows;
	}

	private static void AddAccountKeys(Dictionary<string, string> row)
	{
		foreach (string k in AccountKeys) {
			if (!row.ContainsKey(k))
				row[k] = null;
		}
	}

	private static bool Matches(Dictionary<string, string> row, Dictionary<string, string> where)
	{
		foreach (KeyValuePair<string, string> kv in where) {
			string value;
			if (!row.TryGetValue(kv.Key, out value) || value != kv.Value)
				return false;
		}
		return true;
	}

	private static Dictionary<string, string> ParseQuery(string query)
	{
		Dictionary<string, string> p = new Dictionary<string, string>();
		foreach (string part in query.Split('&')) {
			if (part.Length == 0)
				continue;
			int eq = part.IndexOf('=');
			string n = Unescape(eq < 0 ? part : part.Substring(0, eq));
			p[n] = eq < 0 ? "" : Unescape(part.Substring(eq + 1));
		}
		return p;
	}

	// '+' is a space, as WWW.EscapeURL writes it.
	private static string Unescape(string text)
	{
		return Uri.UnescapeDataString(text.Replace('+', ' '));
	}

	// A JSON object whose values become text (numbers as written, null stays null).
	private static Dictionary<string, string> ParseObject(string json)
	{
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
					return null;
				Dictionary<string, string> result = new Dictionary<string, string>();
				foreach (JsonProperty prop in doc.RootElement.EnumerateObject()) {
					JsonValueKind kind = prop.Value.ValueKind;
					result[prop.Name] = kind == JsonValueKind.String ? prop.Value.GetString() : kind == JsonValueKind.Null ? null : prop.Value.GetRawText();
				}
				return result;
			}
		} catch (Exception) {
			return null;
		}
	}

	private static string Param(Dictionary<string, string> p, string name)
	{
		string value;
		return p.TryGetValue(name, out value) ? value : null;
	}

	private static long Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	private static string Status(int status)
	{
		return Json(new Dictionary<string, object> { { "status", status } });
	}

	private static string Json(object value)
	{
		return JsonSerializer.Serialize(value);
	}
}
