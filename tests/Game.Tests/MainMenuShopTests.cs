/*
 * Main-menu tests open the menu through MainMenuTest and drive it by direct calls or the remote's
 * keys. They cover the shops, event panel, hearts, daily reward, missions, achievements, music,
 * quit dialog, first-login guide and notices. Balances are topped up to exact prices, so a zero
 * total after Restart shows each step was charged once. Ok moves a grid's focus and presses the
 * centre key, and Balance reads whichever balance a reward id pays into.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuShopTests : MainMenuTest
{
	[Fact]
	public void J23_CarouselBuysTheHeroShown()
	{
		MainMenu m = Menu();
		m.OpenShop();
		Wait(0.4f);
		Assert.True(m.Shop.activeSelf);
		RoleMoveUI carousel = m.rolemoveUI;
		EngineHost.Frame();
		Role monkey = Global.foodielocation.getRoleInfo(2);
		// Giving exactly the monkey's price means rmb at 0 after Restart shows one purchase,
		// though Buy is called twice.
		Global.savedata.updateMoney(0, monkey.rPrice);

		carousel.TryMoveToRight();
		// Moving right shows hero 2, the monkey, and the label then holds its price.
		Assert.Equal(monkey.rPrice.ToString(), carousel.priceLabel.text);
		carousel.Buy();
		// The second Buy finds the hero owned and only posts the owned note.
		carousel.Buy();

		Assert.Contains("已拥有！", Notes());
		Restart();
		Assert.Equal(2, Global.savedata.getRole(2).id);
		Assert.Equal(0, Global.savedata.account.rmb);
	}

	[Fact]
	public void J24_WeaponShopBuysEquipsAndUpgrades()
	{
		MainMenu m = Menu();
		EngineHost.Frame();
		weaponInfo gun = Global.foodielocation.getWeaponInfo(2);
		int gold = Global.foodielocation.getWeaponupdateInfo(2, 1).costgold, jewels = Global.foodielocation.getWeaponupdateInfo(2, 2).costjewel;
		// Coins cover the gun and the level-1 upgrade's gold, and diamonds cover the level-2
		// upgrade's jewels. The sum ending at 0 shows each was paid.
		Global.savedata.updateMoney(gun.cPrice + gold, jewels);
		WeaponShop entry = m.WeaponList.GetComponentsInChildren<WeaponShop>().Single(w => w.weaponinfo.id == 2);

		entry.SendMessage("OnClick");
		m.shopmanager.Buy();
		m.shopmanager.Equip();
		m.shopmanager.UpdateLevel();
		m.shopmanager.QuickUpdateLevel();

		Assert.Equal(gun.maxlevel.ToString(), m.shopmanager.weaponnowlevelLabel.text);
		Assert.Equal("已装备", m.shopmanager.weaponequipstateLabel.text);
		Restart();
		Assert.Equal(gun.maxlevel, Global.savedata.getWeapon(2).level);
		Assert.Equal(2, Global.savedata.account.weapon);
		Assert.Equal(0, Global.savedata.account.coin + Global.savedata.account.rmb);
	}

	[Fact]
	public void J24_HeroShopBuysAndEquips()
	{
		MainMenu m = Menu();
		EngineHost.Frame();
		Role panda = Global.foodielocation.getRoleInfo(3);
		Global.savedata.updateMoney(0, panda.rPrice);
		RoleShop entry = m.RoleList.GetComponentsInChildren<RoleShop>().Single(r => r.roleinfo.id == 3);

		entry.SendMessage("OnClick");
		m.shopmanager.Buy();
		m.shopmanager.Equip();

		// The bought hero's list entry turns its lock sprite off.
		Assert.False(entry.lockSprite.enabled);
		Restart();
		Assert.Equal(3, Global.savedata.getRole(3).id);
		Assert.Equal(3, Global.savedata.account.role);
		Assert.Equal(0, Global.savedata.account.rmb);
	}

	// The event window opens only on platform "le" between 2016-04-14 and 2016-04-17 (server time).
	[Theory]
	[InlineData("le", 15, true)]
	[InlineData("le", 18, false)]
	[InlineData("mi", 15, false)]
	public void J25_BuyAllHeroesWindowOnlyInTheEvent(string platform, int day, bool shown)
	{
		Global.platformStr = platform;
		// Day 15 lies inside the event window and day 18 after it. Platform mi keeps the panel
		// hidden on either day.
		ServerUrl.serverTime = ServerUrl.ConvertDateTimeInt(new DateTime(2016, 4, day));
		MainMenu m = Menu();
		Assert.Equal(shown, m.activePanel.activeSelf);
	}

	[Fact]
	public void J25_BuyAllHeroesFor200Diamonds()
	{
		Global.platformStr = "le";
		ServerUrl.serverTime = ServerUrl.ConvertDateTimeInt(new DateTime(2016, 4, 15));
		MainMenu m = Menu();
		Global.savedata.updateMoney(0, 210);

		m.BuyAllRole();

		Assert.Contains("您已获得所有英雄！", Notes());
		Assert.False(m.activePanel.activeSelf);
		Restart();
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Enumerable.Range(1, 5).Select(i => Global.savedata.getRole(i).id));
		// 210 less the 200 price leaves 10.
		Assert.Equal(10, Global.savedata.account.rmb);
	}

	[Fact]
	public void J28_AHeartComesBackEvery15Minutes()
	{
		Menu();
		Global.savedata.UseHeart();
		Global.savedata.UseHeart();
		// The round trip through ToString drops fractions of a second, so the restored time
		// compares equal as a string below.
		DateTime used = DateTime.Parse(DateTime.Now.AddMinutes(-16).ToString());
		Global.savedata.account.lastheartusetime = used.ToString();
		Load("MainMenu"); // the menu's account bar shows them as it opens
		AccountUI bar = GameObject.FindWithTag("Account").GetComponent<AccountUI>();

		EngineHost.Run(2);

		Assert.Equal("4", bar.heartaddition.text);
		// Two hearts used leave 3. After 16 minutes one has come back, the clock moves to used +
		// 15, and the next is due at used + 30. That is about 14 minutes away, shown as 13:58 or
		// 13:59.
		Assert.Matches("^13:5[89]$", bar.timecounting.text);
		Restart();
		Assert.Equal(4, Global.savedata.account.heart);
		Assert.Equal(used.AddMinutes(15).ToString(), Global.savedata.account.lastheartusetime);
	}

	[Fact]
	public void J28_NoCountdownWithFiveHearts()
	{
		Menu();
		Global.savedata.account.lastheartusetime = DateTime.Now.ToString();
		Load("MainMenu"); // the menu's account bar shows them as it opens
		AccountUI bar = GameObject.FindWithTag("Account").GetComponent<AccountUI>();

		EngineHost.Run(2);

		Assert.Equal("5", bar.heartaddition.text);
		Assert.Equal("已满", bar.timecounting.text);
	}

	[Fact]
	public void J29_PrepaidBuildOffersTheDailyRewardOncePerDay()
	{
		Prepaid();
		MainMenu m = Menu();
		Assert.True(m.dailyRewardPanel.activeSelf);
		// Focus starts on the first day's button.
		Assert.Equal("day1", m.controlTV.nowBtn.name);
		int jewels = int.Parse(Global.foodielocation.getDailyrewardInfo(1).rewarditem);

		Ok();
		// The first Ok takes day 1's reward, and the second, on the same day, is refused with the
		// note checked below.
		Ok();
		Wait(1);

		Assert.Contains("无法领取", Notes());
		Assert.False(m.dailyRewardPanel.activeSelf);
		m.OpenDailyRewardPanel(); // again the same day: the next day's reward waits for tomorrow
		Ok();
		Restart();
		Prepaid();
		Load("MainMenu");
		Assert.False(Find<MainMenu>().dailyRewardPanel.activeSelf);
		Assert.Equal(jewels, Global.savedata.account.rmb);
		Assert.Equal(2, Global.savedata.account.dailyreward);
		Assert.Equal(DateTime.Today, DateTime.Parse(Global.savedata.account.takerewardtime).Date);
	}

	[Fact]
	public void J29_ClosingTheDailyRewardGivesTheKeysBackToTheLevelList()
	{
		Prepaid();
		GameManager.backtochoooseLevel = true; // back from a story level
		MainMenu m = Menu();
		Assert.True(m.dailyRewardPanel.activeSelf);
		m.CloseDailyRewardPanel();
		Assert.Same(m.ChooselevelPanel.GetComponent<ControlUITV>(), m.controlTV);
	}

	// The start scene as the prepaid build's start program sets it up.
	static void Prepaid()
	{
		// The variable is cleared in finally so later tests load the start scene without it.
		Environment.SetEnvironmentVariable("GAME_PREPAID", "1");
		try { Load("StartMenu"); }
		finally { Environment.SetEnvironmentVariable("GAME_PREPAID", null); }
	}

	[Fact]
	public void J30_OkOnADailyMissionPaysOnlyWhenItIsDone()
	{
		MainMenu m = Menu();
		MissionUI[] rows = UnityEngine.Object.FindObjectsOfType(typeof(MissionUI)).Cast<MissionUI>().ToArray();
		MissionUI done = rows[0], open = rows[1];
		Achievement mission = done.achieveInfo;
		// Progress at the target count makes the first row's mission done, and the second row
		// stays open.
		Global.savedata.dailyprogress.Add(new Achieveprogress { name = mission.name, targetID = mission.targetid, count = mission.targetcount });
		m.OpenAchivement();
		Assert.True(done.takeRewadBtn.activeSelf);
		Assert.True(m.prompt.enabled);
		int before = Balance(mission.rewardid);
		ControlUITV list = m.AchievementPanel.GetComponent<ControlUITV>();

		// Ok on the open mission pays nothing. On the done one it pays once, and the repeat pays
		// nothing more.
		Ok(list, open.takeRewadBtn);
		Ok(list, done.takeRewadBtn);
		Ok(list, done.takeRewadBtn);

		Assert.False(done.takeRewadBtn.activeSelf);
		Restart();
		Assert.True(Global.savedata.isCompleteMission(mission.id));
		Assert.False(Global.savedata.isCompleteMission(open.achieveInfo.id));
		Assert.Equal(before + mission.rewardcount, Balance(mission.rewardid));
	}

	[Fact]
	public void J31_AchievementListOpensByOkAndItsRewardIsTakenOnce()
	{
		MainMenu m = Menu();
		AchievementUI row = UnityEngine.Object.FindObjectsOfType(typeof(AchievementUI)).Cast<AchievementUI>().First();
		Achievement a = row.achieveInfo;
		Global.savedata.achieveprogress.Add(new Achieveprogress { name = a.name, targetID = a.targetid, count = a.targetcount });
		int before = Balance(a.rewardid);

		Ok(m.controlTV, m.controlTV.buttons.Single(b => b.name == "OpenAchivement").gameObject);
		Assert.True(row.canTakeReward);
		Assert.False(Global.savedata.HaveTakeAchievement(a.id));
		ControlUITV list = m.AchievementPanel.GetComponent<ControlUITV>();
		Ok(list, row.takeBtn.gameObject);
		// A second take gets only the already-taken note, so the balance rises by one reward.
		Ok(list, row.takeBtn.gameObject);

		Assert.Contains("您已经领取过奖励了！", Notes());
		Restart();
		Assert.True(Global.savedata.HaveTakeAchievement(a.id));
		Assert.Equal(before + a.rewardcount, Balance(a.rewardid));
	}

	// The remote's ok on that button of the grid, or on the focused one (and the frame it is let go).
	static void Ok(ControlUITV grid = null, GameObject button = null)
	{
		if (grid != null)
		{
			// The grid is row-major: index i sits at row i / XCount and column i % XCount. With
			// XCount 3, index 4 is row 1, column 1.
			int i = Array.IndexOf(grid.buttons, button.GetComponent<TVBtn>());
			grid.setPos(i / grid.XCount, i % grid.XCount);
		}
		EngineHost.Press(GameManager.DPAD_CENTER);
		// Two frames let the press register and the key be released.
		EngineHost.Run(2);
	}

	[Fact]
	public void J34_MusicButtonTurnsMusicOffAndOn()
	{
		MainMenu m = Menu();
		AudioSource audio = ((Music)UnityEngine.Object.FindObjectOfType(typeof(Music))).GetComponent<AudioSource>();

		m.MusicPlayOrStopBtn();
		Assert.Equal("mclose", PlayerPrefs.GetString("musicOpen"));
		Assert.Equal(0f, audio.volume);
		Assert.Equal("开启音乐", m.opencloseMusic.text);

		m.MusicPlayOrStopBtn();
		Assert.Equal("mopen", PlayerPrefs.GetString("musicOpen"));
		Assert.Equal(1f, audio.volume);
		Assert.Equal("关闭音乐", m.opencloseMusic.text);
	}

	[Fact]
	public void J35_EscapeOnTheMainPanelAsksToQuit()
	{
		MainMenu m = Menu();
		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(m.quitGamePanel.activeSelf);

		EngineHost.Press(GameManager.DPAD_CENTER); // the dialog's focused button
		EngineHost.Frame();
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void J36_FirstLoginGuideFollowsTheNewNickname()
	{
		MainMenu m = Menu(false);
		m.TryCreatName();
		Assert.True(m.firstLoginControlPanel.activeSelf);
		Assert.True(m.chooseFirstLoginPanel.activeSelf);
		Assert.True(m.jiantouSprite.activeSelf);
	}

	[Fact]
	public void J37_NoticesStackUpwards()
	{
		MainMenu m = Menu();
		m.Notice("one");
		Notice first = (Notice)UnityEngine.Object.FindObjectOfType(typeof(Notice));
		m.Notice("two");

		Assert.Equal(new[] { "one", "two" }, Notes().OrderBy(s => s));
		TweenPosition push = first.GetComponents<TweenPosition>().Last();
		// The second notice pushes the first up by 100 through a new tween from its current place.
		Assert.Equal(push.from.y + 100, push.to.y);
	}

	static int Balance(int rewardid)
	{
		// A reward id of -1 pays coins, and any other id of 0 or below pays diamonds. A positive
		// id is a bag item, and its count is read.
		if (rewardid == -1) return Global.savedata.account.coin;
		if (rewardid <= 0) return Global.savedata.account.rmb;
		return Global.savedata.SearchIteminBag(rewardid).count;
	}
}
