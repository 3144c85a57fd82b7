/*
 * Boot tests start the game from the shipped databases through the GameTest base and check what a
 * start does to the save. Exec and Scalar edit or read save rows between starts, each opening and
 * closing Global.db itself, so the next Restart sees the change.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void J1_BootFillsEveryListFromTheShippedDatabases()
	{
		Boot();
		// Every public list field of FoodieLocation is found by reflection, so a list field added
		// later is checked too. A field still null after boot fails with a NullReferenceException,
		// not with the field's message.
		foreach (FieldInfo f in typeof(FoodieLocation).GetFields())
		{
			// dailymissionsfilter holds the missions picked into Account.DailyMission, "null" in the shipped save.
			if (typeof(IList).IsAssignableFrom(f.FieldType) && f.Name != "dailymissionsfilter")
				Assert.True(((IList)f.GetValue(Global.foodielocation)).Count > 0, f.Name + " is empty");
		}
		// A fresh save owns one hero and one weapon, both id 1, and holds five hearts.
		Assert.Equal(5, Global.foodielocation.roles.Count);
		Assert.Equal(1, Global.savedata.account.role);
		Assert.Equal(1, Global.savedata.account.weapon);
		Assert.Equal(5, Global.savedata.account.heart);
		Assert.Single(Global.savedata.weapons);
		Assert.Single(Global.savedata.roles);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveDir, "SaveData.db")));
	}

	[Fact]
	public void J1_TheSaveIsCopiedOnlyWhenAbsent_ASecondStartKeepsThePlayersChanges()
	{
		GameManager.IsInternalNetworkPlatform = true;
		Boot();
		// 120 is the coin amount and 42 the rmb amount, as the asserts after Restart read them
		// back.
		Global.savedata.updateMoney(120, 42);
		Global.savedata.buyRole(2);
		Restart();
		Assert.Equal(120, Global.savedata.account.coin);
		Assert.Equal(42, Global.savedata.account.rmb);
		Assert.Equal(2, Global.savedata.roles.Count);
		// A second CheckInfo in the same run does not load the tables again.
		int weapons = Global.foodielocation.weapons.Count;
		Global.CheckInfo();
		Assert.Equal(weapons, Global.foodielocation.weapons.Count);
	}

	[Theory]
	[InlineData("yesterday", true)]
	[InlineData("unreadable", true)]
	[InlineData("today", false)]
	public void J6_AStoredLoginOfYesterdayResetsTheDailyListsAndCounts_TodaysDoesNot(string login, bool resets)
	{
		GameManager.IsInternalNetworkPlatform = true;
		Boot();
		// Without a reset the counts stay where these deltas left them: 0, 1 and 0 below. A reset
		// puts them back to 2, 2 and 3.
		Global.savedata.updateChallengeCount(-2, -1, -3);
		Global.savedata.InputCoinAchieve(30);
		Global.savedata.FinishMission(4);
		// The "unreadable" case stores the text null, which is no date, and the start treats it
		// like a past day.
		Exec("UPDATE Account SET LoginTime=(?)", login == "yesterday" ? DateTime.Now.AddDays(-1).ToString() : login == "today" ? DateTime.Now.ToString() : "null");
		Restart();
		Assert.Equal(resets ? 2 : 0, Global.savedata.account.infinitecount);
		Assert.Equal(resets ? 2 : 1, Global.savedata.account.infinitecount2p);
		Assert.Equal(resets ? 3 : 0, Global.savedata.account.pvpnetcount);
		Assert.Equal(resets ? 0 : 30, Global.savedata.getDailyProgress("GETCOIN", "1"));
		Assert.Equal(!resets, Global.savedata.isCompleteMission(4));
		// Achievements are not daily.
		Assert.Equal(30, Global.savedata.getAchieveProgress("GETCOIN", "1"));
		DateTime stored;
		// Whatever login was stored, the start writes back a time with today's date.
		Assert.True(DateTime.TryParse(Scalar("SELECT LoginTime FROM Account", "LoginTime"), out stored));
		Assert.Equal(DateTime.Now.Date, stored.Date);
		// The reset counts are in the save: a start on the same day finds them.
		Restart();
		Assert.Equal(resets ? 2 : 0, Global.savedata.account.infinitecount);
		Assert.Equal(resets ? 3 : 0, Global.savedata.account.pvpnetcount);
	}

	[Fact]
	public void J30_TheDaysMissionPickIsKeptUntilTheNextDay()
	{
		GameManager.IsInternalNetworkPlatform = true;
		PlayerPrefs.SetString(GameManager.uuid + "nickname", "tester");
		Boot();
		Load("MainMenu");
		string pick = Global.savedata.account.dailymission;
		Assert.Equal(pick, Scalar("SELECT DailyMission FROM Account", "DailyMission"));
		Assert.Equal(pick, Shown());
		// A pick no draw gives (one mission thrice) is kept the same day and replaced the next.
		pick = string.Join(",", Enumerable.Repeat(pick.Split(',')[0], 3));
		Exec("UPDATE Account SET DailyMission=(?)", pick);
		Restart();
		Load("MainMenu");
		Assert.Equal(pick, Shown());
		// Moving the login to yesterday makes the next start a new day.
		Exec("UPDATE Account SET LoginTime=(?)", DateTime.Now.AddDays(-1).ToString());
		Restart();
		Load("MainMenu");
		Assert.NotEqual(pick, Shown());
		Assert.Equal(Shown(), Scalar("SELECT DailyMission FROM Account", "DailyMission"));
	}

	/// <summary>
	/// Joins the ids of the shown missions with commas, the same form as Account.DailyMission, so
	/// the two compare as strings.
	/// </summary>
	static string Shown()
	{
		return string.Join(",", Global.foodielocation.dailymissionsfilter.ConvertAll(a => a.id.ToString()));
	}

	/// <summary>
	/// Opens the save database and binds the one ? parameter. It runs a single step, then releases
	/// the query before closing, so nothing is left open when the game next reads the save.
	/// </summary>
	internal static void Exec(string sql, string value)
	{
		Global.db.Open(Global.saveData);
		SQLiteQuery q = new SQLiteQuery(Global.db, sql);
		q.Bind(value);
		q.Step();
		q.Release();
		Global.db.Close();
	}

	/// <summary>
	/// Steps once and reads the column from the first row only.
	/// </summary>
	internal static string Scalar(string sql, string column)
	{
		Global.db.Open(Global.saveData);
		SQLiteQuery q = new SQLiteQuery(Global.db, sql);
		q.Step();
		string v = q.GetString(column);
		q.Release();
		Global.db.Close();
		return v;
	}
}
