using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The jobs that talk to the game server, run against the server stand-in on a free loopback port.
public class ServerTests : GameTest
{
	const string Key = "test-key";
	static readonly HttpClient http = new HttpClient();
	readonly GameServer server;
	readonly string baseUrl;

	public ServerTests()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = (GameServer)GameServerHost.Start(port, Key);
		baseUrl = "http://127.0.0.1:" + port + "/";
		PointAtServer();
		GSDKUnityLib.GSDK.InternalNetworkPlatform = false;
		EngineHost.Log = s => Console.WriteLine(s);
	}

	public override void Dispose()
	{
		server.Dispose();
		base.Dispose();
	}

	void PointAtServer()
	{
		ServerUrl.base_url = baseUrl;
		ServerUrl.get_rank = baseUrl + "get_rank?";
		ServerUrl.statistic_user_info = baseUrl + "statistic_user_info?";
		ServerUrl.static_cd_key = baseUrl + "static_cd_key?";
		ServerUrl.key = Key;
	}

	// A new program start on the same save folder and server.
	void NewStart()
	{
		Restart();
		PointAtServer();
	}

	// The start menu. The scene (not written) gives its login panel's focus grid a button; the notice reply focuses it.
	static StartMenu LoadStartMenu()
	{
		Load("StartMenu");
		StartMenu menu = Find<StartMenu>();
		ControlUITV login = menu.Login1.GetComponent<ControlUITV>();
		login.buttons = new TVBtn[] { menu.btnVisitorSprite.gameObject.GetComponent<TVBtn>() };
		login.XCount = login.YCount = 1;
		login.dragSlider = login.barSlider = null;
		login.refresh();
		return menu;
	}

	// The visitor button once the start menu takes input, then frames until it has gone to Loading.
	static StartMenu VisitorLogin()
	{
		StartMenu menu = LoadStartMenu();
		Assert.True(Wait(() => { menu.VisitorLoginBtn(); return menu.loadingPanel.activeSelf; }));
		Assert.True(Wait(() => Application.loadedLevelName == "Loading"));
		return menu;
	}

	// Frames until cond holds, long enough for a few server round trips.
	static bool Wait(Func<bool> cond)
	{
		return RunUntil(cond, 3000);
	}

	// ---- the server as another client sees it ----
	static string Md5(string s)
	{
		return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
	}

	static string Json(Dictionary<string, string> d)
	{
		return JsonSerializer.Serialize(d);
	}

	JsonElement Call(string url)
	{
		return JsonDocument.Parse(http.GetStringAsync(url).Result).RootElement;
	}

	List<Dictionary<string, string>> Rows(string table, Dictionary<string, string> where)
	{
		string w = Json(where), time = "1";
		JsonElement r = Call(baseUrl + "get_save_date?TableName=" + table + "&Where=" + Uri.EscapeDataString(w) + "&time=" + time + "&token=" + Md5(table + w + time + Key));
		return r.GetProperty("data").EnumerateArray().Select(row => row.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.Null ? null : p.Value.ToString())).ToList();
	}

	int Write(string table, Dictionary<string, string> where, Dictionary<string, string> data, string key = Key)
	{
		string w = Json(where), d = Json(data), time = "1";
		return Call(baseUrl + "set_save_date?TableName=" + table + "&Where=" + Uri.EscapeDataString(w) + "&Data=" + Uri.EscapeDataString(d) + "&time=" + time + "&token=" + Md5(table + w + d + time + key)).GetProperty("status").GetInt32();
	}

	static Dictionary<string, string> D(params string[] kv)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
		return d;
	}

	Dictionary<string, string> Account()
	{
		return Rows("account", D("AccountName", PlayerPrefs.GetString("UserIDNEW"))).Single();
	}

	// ---- jobs ----
	[Fact]
	public void J2_StartMenuShowsTheServerNotice()
	{
		StartMenu menu = LoadStartMenu();
		Assert.True(Wait(() => menu.titleLabel.text == "公告"));
		Assert.Equal("欢迎进入游戏！祝您游戏愉快。", menu.noteLabel.text);
	}

	[Fact]
	public void J4_FirstVisitorStartCreatesTheAccountAndUploadsTheSave()
	{
		VisitorLogin();
		Dictionary<string, string> account = Account();
		Assert.Equal(account["AccountID"], ServerUrl.accountID);
		Assert.Equal(Global.savedata.account.coin.ToString(), account["Coin"]);
		Assert.NotEmpty(Rows("rolebag", D("AccountID", ServerUrl.accountID)));
		NewStart();
		Assert.Equal(1, Global.savedata.account.accountversion);
	}
}
