using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Downloads the account's save from the server into SaveData.db and reloads it. Column names are
/// those UploadLocalDataToServer sends, mapped back to the local ones (server GameID is local ID,
/// '=' in the account's times is a space locally).
/// </summary>
public class CheckNetSaveData
{
	public List<string> checkProgress = new List<string>();

	// server table, local table, then per column: server name, local name, "i" (integer) or "s"
	private static string[][] tables = new string[][] {
		new string[] { "account", "Account", "Coin", "Coin", "i", "Rmb", "Rmb", "i", "Weapon", "Weapon", "i", "Role", "Role", "i",
			"LoginTime", "LoginTime", "s", "DailyMission", "DailyMission", "s", "DailyReward", "DailyReward", "i", "VIP", "VIP", "i",
			"TakeRewardTime", "TakeRewardTime", "s", "Heart", "Heart", "i", "LastHeartUseTime", "LastHeartUseTime", "s",
			"InfiniteCount", "InfiniteCount", "i", "InfiniteCount2p", "InfiniteCount2p", "i" },
		new string[] { "weaponbag", "WeaponBag", "GameID", "ID", "i", "Level", "Level", "i" },
		new string[] { "itembag", "ItemBag", "GameID", "ID", "i", "Count", "Count", "i" },
		new string[] { "level", "Level", "GameID", "ID", "i", "Score", "Score", "i", "Stars", "Stars", "i" },
		new string[] { "challenge", "Challenge", "GameID", "ID", "i", "Score", "Score", "i" },
		new string[] { "rolebag", "RoleBag", "GameID", "ID", "i", "Level", "Level", "i" },
		new string[] { "achieveprogress", "AchieveProgress", "Name", "Name", "s", "TargetID", "TargetID", "s", "Count", "Count", "i" },
		new string[] { "achievebag", "AchieveBag", "GameID", "ID", "i", "Time", "Time", "s" },
		new string[] { "dailymissionprogress", "DailyMissionProgress", "Name", "Name", "s", "TargetID", "TargetID", "s", "Count", "Count", "i" },
		new string[] { "dailymissionbag", "DailyMissionBag", "GameID", "ID", "i", "Time", "Time", "s" }
	};

	private int lastSubmitTime;

	public void GetAndLoadSveverSaveData()
	{
		string accountid = ServerUrl.accountID;
		string time = (ServerUrl.ConvertDateTimeInt(DateTime.Now) + ServerUrl.delideltaTime).ToString();
		Dictionary<string, string> where = new Dictionary<string, string>();
		where.Add("AccountID", accountid);
		JsonData whereData = JsonMapper.ToJson(where);
		lastSubmitTime = ServerUrl.ConvertDateTimeInt(DateTime.Now) + ServerUrl.delideltaTime;
		foreach (string[] table in tables) {
			string[] spec = table;
			checkProgress.Add(spec[0]);
			string token = ServerUrl.GetMD5Hash(spec[0] + whereData.ToString() + time + ServerUrl.key);
			string url = ServerUrl.base_url + ServerUrl.get_save_date + "TableName=" + spec[0] + "&Where=" + Uri.EscapeDataString(whereData.ToString()) + "&time=" + time + "&token=" + token;
			testHttp.GetInstance().Get(url, delegate(string doc) {
				JsonData json = JsonMapper.ToObject(doc);
				if ((int)json["status"] == 1) {
					WriteTable(spec, json["data"]);
					Debug.Log("获取表数据成功--" + spec[0]);
				} else {
					Debug.Log("获取表数据失败--" + spec[0]);
				}
				checkProgress.Remove(spec[0]);
				if (checkProgress.Count == 0) {
					// The local save now matches the server as of its last submit.
					PlayerPrefs.SetInt("LastSaveTime" + accountid, lastSubmitTime);
					Global.foodielocation.dailymissionsfilter.Clear();
					Global.InitSaveData();
				}
			});
		}
	}

	/// <summary>
	/// The account row is updated with the columns the server holds. Any other table is replaced
	/// by the downloaded rows, one per key; a table the server holds no rows of keeps the local
	/// rows (e.g. the starting weapon, which only the first upload sends). Items used up are not
	/// stored.
	/// </summary>
	private void WriteTable(string[] spec, JsonData rows)
	{
		if (rows == null || !rows.IsArray || rows.Count == 0)
			return;
		Global.db.Open(Global.saveData);
		SQLiteQuery q;
		if (spec[0] == "account") {
			JsonData row = rows[0];
			if (row.ContainsKey("LastSubmitTime") && row["LastSubmitTime"] != null)
				lastSubmitTime = Convert.ToInt32(row["LastSubmitTime"].ToString());
			List<int> columns = new List<int>();
			string sql = string.Empty;
			for (int c = 2; c < spec.Length; c += 3) {
				if (!row.ContainsKey(spec[c]) || row[spec[c]] == null)
					continue;
				columns.Add(c);
				sql += (sql == string.Empty ? "" : ",") + spec[c + 1] + "=(?)";
			}
			if (columns.Count > 0) {
				q = new SQLiteQuery(Global.db, "UPDATE Account SET " + sql);
				foreach (int c in columns)
					Bind(q, spec, c, row);
				q.Step();
				q.Release();
			}
		} else {
			Dictionary<string, JsonData> byKey = new Dictionary<string, JsonData>();
			List<string> order = new List<string>();
			for (int i = 0; i < rows.Count; i++) {
				// A row's key is its GameID, or its Name and TargetID.
				string key = string.Empty;
				for (int c = 2; c < spec.Length; c += 3) {
					if (spec[c] == "GameID" || spec[c] == "Name" || spec[c] == "TargetID")
						key += Text(rows[i], spec[c]) + "|";
				}
				if (!byKey.ContainsKey(key))
					order.Add(key);
				byKey[key] = rows[i];
			}
			q = new SQLiteQuery(Global.db, "DELETE FROM " + spec[1]);
			q.Step();
			q.Release();
			string names = string.Empty;
			string marks = string.Empty;
			for (int c = 2; c < spec.Length; c += 3) {
				names += (names == string.Empty ? "" : ",") + spec[c + 1];
				marks += (marks == string.Empty ? "" : ",") + "?";
			}
			foreach (string key in order) {
				JsonData row = byKey[key];
				if (spec[0] == "itembag" && Number(row, "Count") <= 0)
					continue;
				q = new SQLiteQuery(Global.db, "INSERT INTO " + spec[1] + "(" + names + ") VALUES(" + marks + ")");
				for (int c = 2; c < spec.Length; c += 3)
					Bind(q, spec, c, row);
				q.Step();
				q.Release();
			}
		}
		Global.db.Close();
	}

	private static void Bind(SQLiteQuery q, string[] spec, int c, JsonData row)
	{
		if (spec[c + 2] == "i") {
			q.Bind(Number(row, spec[c]));
		} else if (spec[0] == "account" && spec[c].EndsWith("Time")) {
			q.Bind(Text(row, spec[c]).Replace('=', ' '));
		} else {
			q.Bind(Text(row, spec[c]));
		}
	}

	private static string Text(JsonData row, string name)
	{
		if (!row.ContainsKey(name) || row[name] == null)
			return string.Empty;
		return row[name].ToString();
	}

	private static int Number(JsonData row, string name)
	{
		int value;
		int.TryParse(Text(row, name), out value);
		return value;
	}
}
