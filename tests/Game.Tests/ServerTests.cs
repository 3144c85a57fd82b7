/*
 * Runs the game flows that need the server against a GameServer started on a free loopback port
 * for each test, with ServerUrl pointed at it. Results are checked in two ways: through game
 * state, and by reading or writing the server's tables directly with get_save_date and
 * set_save_date, signing each call the way another client would. NewStart restarts the program and
 * then points ServerUrl at the port again. Wait allows up to 3000 frames for round trips, and
 * Dispose stops the server before the base cleanup.
 */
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
	/// <summary>
	/// The same key is given to the server and to ServerUrl.key, and it ends every token string
	/// signed in this class.
	/// </summary>
	const string Key = "test-key";
	static readonly HttpClient http = new HttpClient();
	readonly GameServer server;
	readonly string baseUrl;

	public ServerTests()
	{
		// Port 0 lets the system choose a free port. The listener is stopped so that
		// GameServerHost can bind the port it reported.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = (GameServer)GameServerHost.Start(port, Key);
		baseUrl = "http://127.0.0.1:" + port + "/";
		PointAtServer();
		// Turned off so the game sends its requests. The last test turns it back on to show that
		// nothing is sent.
		GSDKUnityLib.GSDK.InternalNetworkPlatform = false;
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

	static StartMenu LoadStartMenu()
	{
		Load("StartMenu");
		return Find<StartMenu>();
	}

	// The visitor button once the start menu takes input, then frames until it has gone to Loading.
	static StartMenu VisitorLogin()
	{
		StartMenu menu = LoadStartMenu();
		// The button is pressed on every frame until the loading panel shows, because the menu
		// ignores input until it is ready.
		Assert.True(Wait(() => { menu.VisitorLoginBtn(); return menu.loadingPanel.activeSelf; }));
		Assert.True(Wait(() => Application.loadedLevelName == "Loading"));
		return menu;
	}

	// A start through the visitor login to the main menu, the intro level already played.
	MainMenu EnterMainMenu()
	{
		// Marks the intro fight as played so the login ends on MainMenu. Without this preference,
		// J54 shows the same login landing in normal01.
		PlayerPrefs.SetInt(SystemInfo.deviceUniqueIdentifier + "FirstEnterFight", 1);
		VisitorLogin();
		Assert.True(Wait(() => Application.loadedLevelName == "MainMenu"));
		EngineHost.Frame();
		return Find<MainMenu>();
	}

	static bool Noticed(string text)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Notice)).Any(n => ((Notice)n).note.text == text);
	}

	// Frames until cond holds, long enough for a few server round trips.
	static bool Wait(Func<bool> cond)
	{
		return RunUntil(cond, 3000);
	}

	// ---- the server as another client sees it ----
	static string Md5(string s)
	{
		// The MD5 of the UTF-8 bytes, written as lowercase two-digit hex.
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
		// The token is the MD5 of table, where-JSON, time and key joined in that order, with time
		// fixed at "1". Each returned row becomes a name-to-string map, and JSON null stays null.
		JsonElement r = Call(baseUrl + "get_save_date?TableName=" + table + "&Where=" + Uri.EscapeDataString(w) + "&time=" + time + "&token=" + Md5(table + w + time + Key));
		return r.GetProperty("data").EnumerateArray().Select(row => row.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.Null ? null : p.Value.ToString())).ToList();
	}

	int Write(string table, Dictionary<string, string> where, Dictionary<string, string> data)
	{
		string w = Json(where), d = Json(data), time = "1";
		// The data JSON sits between where and time in the signed string. The status of the answer
		// is returned, and a successful write here answers 1.
		return Call(baseUrl + "set_save_date?TableName=" + table + "&Where=" + Uri.EscapeDataString(w) + "&Data=" + Uri.EscapeDataString(d) + "&time=" + time + "&token=" + Md5(table + w + d + time + Key)).GetProperty("status").GetInt32();
	}

	static Dictionary<string, string> D(params string[] kv)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		// Reads the arguments as key/value pairs. A repeated key keeps its last value, and an odd
		// count throws when the missing value is indexed.
		for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
		return d;
	}

	Dictionary<string, string> Account()
	{
		// Single throws unless the server holds exactly one account row with this id.
		return Rows("account", D("AccountID", ServerUrl.accountID)).Single();
	}

	// ---- jobs ----
	[Fact]
	public void J2_J3_StartMenuShowsTheServerNoticeAndTheUpgradeCheckLetsItGoOn()
	{
		StartMenu menu = LoadStartMenu();
		Assert.True(Wait(() => menu.titleLabel.text == "公告"));
		Assert.Equal("欢迎进入游戏！祝您游戏愉快。", menu.noteLabel.text);
		// An empty errorQuit means the upgrade check let the start go on. Its text is shown as the
		// failure message.
		Assert.True(string.IsNullOrEmpty(menu.errorQuit.text), menu.errorQuit.text);
	}

	[Fact]
	public void J2_WithoutTheServerTheStartMenuAsksForANetwork()
	{
		// With the server stopped, the menu must show its network error. The centre key then asks
		// the engine to quit.
		server.Dispose();
		StartMenu menu = LoadStartMenu();
		Assert.True(Wait(() => menu.errorQuit.text == "请在联网状态下进入游戏！"));
		Assert.True(menu.errorQuit.transform.parent.gameObject.activeSelf);
		EngineHost.Press(GameManager.DPAD_CENTER);
		EngineHost.Frame();
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void J38_TheRemoteMovesTheFocusOnTheLoginPanelAndPressesTheFocusedButton()
	{
		StartMenu menu = LoadStartMenu();
		ControlUITV login = menu.Login1.GetComponent<ControlUITV>();
		Assert.True(Wait(() => menu.controlTV == login && menu.titleLabel.text == "公告"));
		// Right moves the focus from the visitor button to the platform button, and Left moves it
		// back.
		EngineHost.Press(KeyCode.RightArrow);
		EngineHost.Frame();
		Assert.Equal("PlatformLoginBtn", login.nowBtn.name);
		EngineHost.Press(KeyCode.LeftArrow);
		EngineHost.Frame();
		Assert.Equal("VisitorLoginBtn", login.nowBtn.name);
		// Pressed again until the menu takes input (it waits for the account's first upload); a key held down is no new press.
		Assert.True(Wait(() => { EngineHost.Press(GameManager.DPAD_CENTER); EngineHost.Frame(); return menu.loadingPanel.activeSelf; }));
		Assert.True(Wait(() => Application.loadedLevelName == "Loading"));
	}

	[Fact]
	public void J4_FirstVisitorStartCreatesTheAccountAndUploadsTheSave()
	{
		// Booting first creates the save, so an achievement whose name and target contain & and +
		// exists before the first upload. It must come back unchanged in a server query.
		Boot();
		// A stored name and target holding characters that a query string reserves.
		Global.savedata.InputAchieveInfo("KILL&WIN", "1+2", 3);
		VisitorLogin();
		Dictionary<string, string> account = Account();
		Assert.Equal(account["AccountID"], ServerUrl.accountID);
		Assert.Equal(Global.savedata.account.coin.ToString(), account["Coin"]);
		Assert.Equal(Global.savedata.roles.Count, Rows("rolebag", D("AccountID", ServerUrl.accountID)).Count);
		Assert.Equal(Global.savedata.weapons.Count, Rows("weaponbag", D("AccountID", ServerUrl.accountID)).Count);
		Assert.Equal("3", Rows("achieveprogress", D("Name", "KILL&WIN", "TargetID", "1+2")).Single()["Count"]);
		NewStart();
		// After the upload, the restarted save has accountversion 1.
		Assert.Equal(1, Global.savedata.account.accountversion);
	}

	[Fact]
	public void J4_AWrongTokenIsRefusedAndThePlayerStaysOnTheStartMenu()
	{
		ServerUrl.key = "not-the-server-key";
		StartMenu menu = LoadStartMenu();
		// Keeps pressing until the server has answered get_save_date twice, then allows 30 more
		// frames before checking.
		Assert.True(Wait(() => { menu.VisitorLoginBtn(); return server.Answered().Count(a => a.StartsWith("get_save_date")) >= 2; }));
		RunUntil(() => false, 30);
		Assert.Contains(server.Answered(), a => a == "get_save_date {\"status\":0}");
		Assert.Empty(Rows("account", D()));
		Assert.Equal("StartMenu", Application.loadedLevelName);
	}

	[Fact]
	public void J4_LaterStartSyncsNewerLocalDataUp()
	{
		VisitorLogin();
		string id = ServerUrl.accountID;
		NewStart();
		// Played while away from the server: a change the server has not seen, saved later than its last submit.
		Global.savedata.updateMoney(321, 0);
		Global.savedata.buyWeapon(2);
		Global.savedata.InputAchieveInfo("KILL&WIN", "1+2", 3);
		int coin = Global.savedata.account.coin;
		// The stored last-save time is set 1000 ahead of now in ConvertDateTimeInt's units, so the
		// local save counts as newer and is uploaded at the next login.
		PlayerPrefs.SetInt("LastSaveTime" + id, ServerUrl.ConvertDateTimeInt(DateTime.Now) + 1000);
		VisitorLogin();
		Assert.Equal(coin.ToString(), Account()["Coin"]);
		// The owned weapon ids 1 and 2 are compared after sorting.
		Assert.Equal(new[] { "1", "2" }, Rows("weaponbag", D("AccountID", id)).Select(r => r["GameID"]).OrderBy(g => g));
		Assert.Equal("3", Rows("achieveprogress", D("AccountID", id, "Name", "KILL&WIN")).Single()["Count"]);
	}

	[Fact]
	public void J4_LaterStartDownloadsNewerServerData()
	{
		VisitorLogin();
		string id = ServerUrl.accountID;
		// Another device played on: more coins and a cleared level.
		Assert.Equal(1, Write("account", D("AccountID", id), D("Coin", "777")));
		Assert.Equal(1, Write("level", D("AccountID", id, "GameID", "4"), D("AccountID", id, "GameID", "4", "Score", "900", "Stars", "3")));
		NewStart();
		VisitorLogin();
		// The extra restart makes the assertions read the save as stored, not the objects left by
		// the login.
		NewStart();
		Assert.Equal(777, Global.savedata.account.coin);
		Assert.Equal(3, Global.savedata.getLevel(4).stars);
	}

	[Fact]
	public void J11_NicknameReachesTheServer()
	{
		MainMenu menu = EnterMainMenu();
		menu.userNameInput.value = "小猪ab";
		menu.TryCreatName();
		Assert.True(Wait(() => Account()["NickName"] == "小猪ab"));
	}

	[Fact]
	public void J22_LeaderboardListsStoredScoresWithThePlayersRank()
	{
		EnterMainMenu();
		string id = ServerUrl.accountID;
		// Two other accounts score 5000 and 1000 in game 1. The player's 3000 ranks between them,
		// at 2.
		Write("challenge", D("ID", "0"), D("AccountID", "90", "GameID", "1", "Score", "5000"));
		Write("challenge", D("ID", "0"), D("AccountID", "91", "GameID", "1", "Score", "1000"));
		GameManager.gamemode = GameMode.INFINITE;
		Global.savedata.InputInfiniteScore(1, 3000);
		Assert.True(Wait(() => Rows("challenge", D("AccountID", id, "GameID", "1")).Any(r => r["Score"] == "3000")));
		// The menu is loaded again after the player's row is on the server, so its rank request
		// includes that row.
		Load("MainMenu");
		MainMenu menu = Find<MainMenu>();
		Assert.True(Wait(() => menu.singleRank.Count == 4));
		Assert.Equal(new[] { "90", id, "91", id }, menu.singleRank.Values.Select(r => r.accountID));
		// The three sorted entries are followed by a fourth for the player, which repeats rank 2.
		// The fourth grid row shows that rank.
		Assert.Equal(new[] { 1, 2, 3, 2 }, menu.singleRank.Values.Select(r => r.rank));
		Assert.Equal(3000, menu.singleRank[3].score);
		Assert.Equal(4, menu.singleSortGrid.childCount);
		Assert.Equal("2", menu.singleSortGrid.GetChild(3).GetComponent<playerSortUI>().sortLabel.text);
	}

	[Fact]
	public void J32_CdKeyAddsDiamondsAndAWrongOneIsRefused()
	{
		MainMenu menu = EnterMainMenu();
		int rmb = Global.savedata.account.rmb;
		menu.cdkeyInput.value = "GIFT100";
		menu.TryCdkey();
		Assert.True(Wait(() => Global.savedata.account.rmb == rmb + 100));
		// One valid key raises diamonds by 100. A wrong key raises the notice and leaves the count
		// at that total.
		Assert.Equal("100", menu.giftJewelNumber.text);
		menu.cdkeyInput.value = "NOSUCHKEY";
		menu.TryCdkey();
		Assert.True(Wait(() => Noticed("激活码不正确！")));
		Assert.Equal(rmb + 100, Global.savedata.account.rmb);
	}

	[Fact]
	public void J33_BindingRenamesTheVisitorAccountOnTheServer()
	{
		MainMenu menu = EnterMainMenu();
		// The platform sign-in always fails here, so BindingAccount stops at its notice.
		menu.BindingAccount();
		Assert.True(Noticed("登录失败"));
		// Binding is finished directly with a platform id. The server account's name must become
		// that id, and Global.isBiading must be set.
		menu.SubmitVisitorChangePlatform("platform-uid-7");
		Assert.True(Wait(() => Account()["AccountName"] == "platform-uid-7"));
		Assert.True(Wait(() => Noticed("帐号绑定成功")));
		Assert.True(Global.isBiading);
	}

	[Fact]
	public void J54_NetworkDuelResultFetchesTheRank()
	{
		VisitorLogin();
		// Without the intro preference, a first login goes to the normal01 tutorial before the
		// duel scene is loaded.
		Assert.True(Wait(() => Application.loadedLevelName == "normal01"));
		GameManager.gamemode = GameMode.AIFLGHT;
		// The first DOWN-map tutorial (which stops the clock) was seen in an earlier game.
		PlayerPrefs.SetInt("Lead1", 1);
		Load("AiFlght");
		UIControl ui = Find<UIControl>();
		GameManager.flghtGameResult = FlghtGameResult.P1WIN;
		ui.pveNetGamePanel.upSprite.SetActive(true); // the rank-up arrow, shown in the panel's prefab
		ui.StartCoroutine(ui.FlghtGameOver());
		Assert.True(Wait(() => server.Answered().Any(a => a.StartsWith("get_rank {\"status\":true"))));
		EngineHost.Run(10);
		Assert.True(ui.pveNetGamePanel.upSprite.activeSelf); // rank 1 from none before
		// After the ranking answer and 10 more frames, the duel's challenge row (GameID 3) on the
		// server holds a score of 2.
		Assert.Equal("2", Rows("challenge", D("AccountID", ServerUrl.accountID, "GameID", "3")).Single()["Score"]);
	}

	[Fact]
	public void OnAnInternalNetworkPlatformNoRequestIsSent()
	{
		// With the platform flag on, every action that would contact the server is run, along with
		// 300 frames. The server must record no answers at all.
		GSDKUnityLib.GSDK.InternalNetworkPlatform = true;
		PlayerPrefs.SetInt(SystemInfo.deviceUniqueIdentifier + "FirstEnterFight", 1);
		StartMenu start = LoadStartMenu();
		start.VisitorLoginBtn();
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenu"));
		EngineHost.Frame();
		MainMenu menu = Find<MainMenu>();
		ServerUrl.accountID = "1"; // only the platform check holds the requests back
		menu.userNameInput.value = "name";
		menu.TryCreatName();
		menu.cdkeyInput.value = "GIFT100";
		menu.TryCdkey();
		menu.BindingAccount();
		menu.SubmitVisitorChangePlatform("platform-uid-7");
		Global.savedata.updateMoney(10, 10);
		GameManager.gamemode = GameMode.AIFLGHT;
		Load("AiFlght");
		UIControl ui = Find<UIControl>();
		GameManager.flghtGameResult = FlghtGameResult.P1WIN;
		ui.StartCoroutine(ui.FlghtGameOver());
		RunUntil(() => false, 300);
		Assert.Empty(server.Answered());
	}
}
