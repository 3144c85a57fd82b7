using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Mirrors each change of the local save to the server: one set_save_date request per change, in
/// the tables and columns SyncLocalDataToServer uses, with the row's natural key as Where (the
/// server updates the matching rows or inserts Data). The time of the last local change is kept in
/// PlayerPrefs "LastSaveTime"+accountID, which StartMenu compares with the server's LastSubmitTime.
/// </summary>
public class SetNetSaveData
{
	public StartMenu startmenu;

	public void LoginInfo(string loginTime)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("LoginTime", loginTime);
		SubmitAccount(data);
	}

	public void SubmitRandomName(string time, string name)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("NickName", name);
		SubmitTableData("account", AccountWhere(), data, time, null);
	}

	/// <summary>
	/// A newly created account starts with the default role 1 (the role of the bundled save): it is
	/// the account's role and the first row of its role bag. StartMenu waits for the reply.
	/// </summary>
	public void SubmitDefaultRoleID()
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("Role", "1");
		SubmitAccount(data);
		if (ServerUrl.accountID == null)
			return;
		if (startmenu != null)
			startmenu.startLoading.Add("SubmitDefaultRoleID");
		StartMenu menu = startmenu;
		SubmitTableData("rolebag", GameIDWhere(1), GameIDData(1, "Level", "1"), Now(), delegate {
			if (menu != null)
				menu.startLoading.Remove("SubmitDefaultRoleID");
		});
	}

	public void UpdateNetMoneyData(int coin, int rmb)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("Coin", coin.ToString());
		data.Add("Rmb", rmb.ToString());
		SubmitAccount(data);
	}

	public void UpdateNetChallengeCount(int infinitecount, int infinitecount2p, int pvpnetcount)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("InfiniteCount", infinitecount.ToString());
		data.Add("InfiniteCount2p", infinitecount2p.ToString());
		data.Add("VIP", pvpnetcount.ToString());
		SubmitAccount(data);
	}

	public void InsertBuyWeapon(int id)
	{
		SubmitTableData("weaponbag", GameIDWhere(id), GameIDData(id, "Level", "1"), Now(), null);
	}

	public void InsertBuyRole(int id)
	{
		SubmitTableData("rolebag", GameIDWhere(id), GameIDData(id, "Level", "1"), Now(), null);
	}

	public void UpdateBuyRole(int id, int level)
	{
		SubmitTableData("rolebag", GameIDWhere(id), GameIDData(id, "Level", level.ToString()), Now(), null);
	}

	public void UpdateUseRole(int id)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("Role", id.ToString());
		SubmitAccount(data);
	}

	/// <summary>
	/// count is what was added; the server gets the new total the bag now holds.
	/// </summary>
	public void UpdateGetPutItemIntoBag(bool isInsert, int id, int count)
	{
		int total = count;
		if (!isInsert)
			total = Global.savedata.SearchIteminBag(id).count;
		SubmitTableData("itembag", GameIDWhere(id), GameIDData(id, "Count", total.ToString()), Now(), null);
	}

	/// <summary>
	/// A used-up item keeps its server row with a count of 0 or less.
	/// </summary>
	public void UpdateRemoveItemInBag(int id, int count)
	{
		SubmitTableData("itembag", GameIDWhere(id), GameIDData(id, "Count", count.ToString()), Now(), null);
	}

	public void InsertFinishAchieve(int id)
	{
		SubmitTableData("achievebag", GameIDWhere(id), GameIDData(id, "Time", DateTime.Now + ""), Now(), null);
	}

	public void InsertFinishMission(int id)
	{
		SubmitTableData("dailymissionbag", GameIDWhere(id), GameIDData(id, "Time", DateTime.Now + ""), Now(), null);
	}

	public void UpdateInputAchieveInfo(bool isInsert, string name, string targetID, int count)
	{
		Dictionary<string, string> where = new Dictionary<string, string>();
		where.Add("AccountID", ServerUrl.accountID);
		where.Add("Name", name);
		where.Add("TargetID", targetID);
		Dictionary<string, string> data = new Dictionary<string, string>(where);
		data.Add("Count", count.ToString());
		SubmitTableData("achieveprogress", where, data, Now(), null);
	}

	public void UpdateInfiniteScore(bool isInsert, int id, int score)
	{
		SubmitTableData("challenge", GameIDWhere(id), GameIDData(id, "Score", score.ToString()), Now(), null);
	}

	public void UpdateInputScore(bool isInsert, int id, int score, int stars)
	{
		Dictionary<string, string> data = GameIDData(id, "Score", score.ToString());
		data.Add("Stars", stars.ToString());
		SubmitTableData("level", GameIDWhere(id), data, Now(), null);
	}

	public void UpdateTakeDailyReward(string time)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("DailyReward", Global.savedata.account.dailyreward.ToString());
		data.Add("TakeRewardTime", time.Replace(' ', '='));
		SubmitAccount(data);
	}

	public void UpdateRecoverHeart(int heart, string lastHeartUseTime)
	{
		SubmitHeart(heart, lastHeartUseTime);
	}

	public void UpdateUseHeart(int heart, string lastHeartUseTime)
	{
		SubmitHeart(heart, lastHeartUseTime);
	}

	private void SubmitHeart(int heart, string lastHeartUseTime)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("Heart", heart.ToString());
		data.Add("LastHeartUseTime", lastHeartUseTime);
		SubmitAccount(data);
	}

	private void SubmitAccount(Dictionary<string, string> data)
	{
		SubmitTableData("account", AccountWhere(), data, Now(), null);
	}

	private static string Now()
	{
		return (ServerUrl.ConvertDateTimeInt(DateTime.Now) + ServerUrl.delideltaTime).ToString();
	}

	private static Dictionary<string, string> AccountWhere()
	{
		Dictionary<string, string> where = new Dictionary<string, string>();
		where.Add("AccountID", ServerUrl.accountID);
		return where;
	}

	private static Dictionary<string, string> GameIDWhere(int id)
	{
		Dictionary<string, string> where = AccountWhere();
		where.Add("GameID", id.ToString());
		return where;
	}

	private static Dictionary<string, string> GameIDData(int id, string column, string value)
	{
		Dictionary<string, string> data = GameIDWhere(id);
		data.Add(column, value);
		return data;
	}

	/// <summary>
	/// One set_save_date request, as SyncLocalDataToServer.SyncTableData sends it. Nothing is sent
	/// before the server has given the account id.
	/// </summary>
	private void SubmitTableData(string table, Dictionary<string, string> where, Dictionary<string, string> data, string time, Action done)
	{
		if (ServerUrl.accountID == null)
			return;
		PlayerPrefs.SetInt("LastSaveTime" + ServerUrl.accountID, Convert.ToInt32(time));
		JsonData whereData = JsonMapper.ToJson(where);
		JsonData myData = JsonMapper.ToJson(data);
		string str = table + whereData.ToString() + myData.ToString() + time + ServerUrl.key;
		string token = ServerUrl.GetMD5Hash(str);
		string url = ServerUrl.base_url + ServerUrl.set_save_date + "TableName=" + table + "&Where=" + Uri.EscapeDataString(whereData.ToString()) + "&Data=" + Uri.EscapeDataString(myData.ToString()) + "&time=" + time + "&token=" + token;
		testHttp.GetInstance().Get(url, delegate(string doc) {
			JsonData dataObject = JsonMapper.ToObject(doc);
			int status = (int)(dataObject["status"]);
			if (status == 1) {
				Debug.Log("上传表数据成功--" + table);
			} else {
				Debug.Log(dataObject.ToJson());
				Debug.Log("上传表数据失败--" + table);
			}
			if (done != null)
				done();
		});
	}
}
