// Jobs that go through the TV platform SDK stand-in: platform login, recharge, hearts, revive.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest
{
	// Texts of the notices shown under a panel (Notice prefab instances parented to it).
	internal static string[] Notices(Component under)
	{
		return under.GetComponentsInChildren<Notice>(true).Select(n => n.note.text).ToArray();
	}

	static StartMenu StartMenu()
	{
		Load("StartMenu");
		return Find<StartMenu>();
	}

	[Fact]
	public void J5_FailedPlatformLoginFallsBackToTheVisitorPath()
	{
		Boot();
		StartMenu menu = StartMenu();
		menu.PlatformLoginBtn();
		Assert.Contains("登录失败", Notices(menu));
		Assert.False(menu.loadingPanel.activeSelf);
		Assert.False(Global.isBiading);
		// Input is given back: the visitor button leaves the start menu.
		menu.VisitorLoginBtn();
		Assert.True(RunUntil(() => Application.loadedLevelName == "Loading", 60));
	}

}

// Recharge and hearts are bought from panels of the main menu (its scene content: MainMenuTest).
public class PaymentTests : MainMenuTest
{
	static string[] Notices(Component under)
	{
		return PlatformTests.Notices(under);
	}

	[Fact]
	public void J26_RechargeNotPaidLeavesDiamondsAndTellsThePlayer()
	{
		MainMenu menu = Menu();
		Global.savedata.updateMoney(0, 5);
		menu.OpenRecharge();
		RechargeUI ui = menu.reCharge.GetComponent<RechargeUI>();
		ui.Buy12RMB();
		// The panel is unlocked again after the answer: a second order is sent, not refused.
		ui.Buy4RMB();
		Assert.Equal(new[] { "支付失败", "支付失败" }, Notices(ui));
		Restart();
		Assert.Equal(5, Global.savedata.account.rmb);
	}

	[Fact]
	public void J26_PaidRechargeAddsThePacksDiamonds()
	{
		MainMenu menu = Menu();
		menu.OpenRecharge();
		RechargeUI ui = menu.reCharge.GetComponent<RechargeUI>();
		GSDKUnityLib.GSDK.TestAnswersPaid = true;
		ui.Buy20RMB();
		Assert.Contains("充值成功！", Notices(ui));
		Restart();
		Assert.Equal(200, Global.savedata.account.rmb);
	}

	// The select-recharge panel (opened by a purchase that is short of diamonds) offers the smallest pack covering the shortfall.
	[Theory]
	[InlineData(60, 20, "Buy4RMB", "确认使用￥4 兑换40个钻石?")]
	[InlineData(60, 0, "Buy12RMB", "确认使用￥10 兑换100个钻石?")]
	[InlineData(101, 0, "Buy20RMB", "确认使用￥18 兑换200个钻石?")]
	[InlineData(200, 0, "Buy20RMB", "确认使用￥18 兑换所有4名英雄？")]
	[InlineData(300, 0, "Buy30RMB", "确认使用￥30 兑换300个钻石?")]
	[InlineData(400, 0, "Buy48RMB", "确认使用￥35 兑换400个钻石?")]
	[InlineData(800, 0, "Buy98RMB", "确认使用￥68 兑换800个钻石?")]
	[InlineData(801, 0, "Buy12RMB", "确认使用￥10 兑换100个钻石?")]
	public void J26_SelectRechargePicksTheSmallestPackCoveringTheShortfall(int price, int rmb, string method, string message)
	{
		MainMenu menu = Menu();
		Global.savedata.updateMoney(0, rmb);
		RechargeUI panel = menu.SelectRechargePanel.GetComponent<RechargeUI>();
		menu.OpenSelectRechargePanel(price, null);
		Assert.Equal(method, panel.buyBtn.onClick[0].methodName);
		Assert.Equal(message, panel.showBuyMessageLabel.text);
	}

	[Fact]
	public void J26_PaidSelectRechargeRunsThePurchaseItWasOpenedFor()
	{
		MainMenu menu = Menu();
		RechargeUI panel = menu.SelectRechargePanel.GetComponent<RechargeUI>();
		bool bought = false;
		menu.OpenSelectRechargePanel(60, () => bought = true);
		panel.buyBtn.SendMessage("OnClick");
		Assert.False(bought);
		Assert.Equal(0, Global.savedata.account.rmb);
		GSDKUnityLib.GSDK.TestAnswersPaid = true;
		panel.buyBtn.SendMessage("OnClick");
		Assert.True(bought);
		Assert.Equal(100, Global.savedata.account.rmb);
	}

	[Fact]
	public void J26_ConfirmedRechargeClosesBackToTheDuelPanel()
	{
		Global.platformStr = "Cyber"; // its packs are confirmed on a panel of their own
		MainMenu menu = Menu();
		menu.OpenPVPChoosePanel();
		menu.OpenRecharge();
		EngineHost.Frame();
		menu.reCharge.GetComponent<RechargeUI>().Buy4RMB();
		Assert.True(menu.enterRechargePanel.activeSelf);
		menu.CloseEnterRechargePanel();
		menu.CloseRecharge();
		Assert.Same(menu.pvpChoosePanel.GetComponent<ControlUITV>(), menu.controlTV);
	}

	[Fact]
	public void J27_BuyingHeartsNotPaidLeavesHeartsAndTellsThePlayer()
	{
		MainMenu menu = Menu();
		int hearts = Global.savedata.account.heart;
		menu.OpenBuyHeart();
		BuyHeartUI ui = menu.buyHeartPanel.GetComponent<BuyHeartUI>();
		ui.Buy1Heart();
		Assert.True(ui.secondBuyPanel.activeSelf);
		Assert.Equal("你将花费1元购买1点体力", ui.secondBuyLabel.text);
		ui.Buy();
		Assert.False(ui.secondBuyPanel.activeSelf);
		Assert.Contains("支付失败", Notices(ui));
		Restart();
		Assert.Equal(hearts, Global.savedata.account.heart);
	}

	[Fact]
	public void J27_PaidHeartsAreAdded()
	{
		MainMenu menu = Menu();
		int hearts = Global.savedata.account.heart;
		menu.OpenBuyHeart();
		BuyHeartUI ui = menu.buyHeartPanel.GetComponent<BuyHeartUI>();
		GSDKUnityLib.GSDK.TestAnswersPaid = true;
		ui.Buy5Heart();
		Assert.Equal("你将花费3元购买5点体力", ui.secondBuyLabel.text);
		ui.Buy();
		Assert.Contains("购买成功", Notices(ui));
		Restart();
		Assert.Equal(hearts + 5, Global.savedata.account.heart);
	}

	// Prepaid builds (the start menu's ShowPrepaidVersion) buy hearts with diamonds instead of the SDK.
	[Fact]
	public void J27_PrepaidBuildBuysHeartsWithDiamonds()
	{
		MainMenu menu = Menu();
		GameManager.showDailyLogin = true;
		int hearts = Global.savedata.account.heart;
		menu.OpenBuyHeart();
		BuyHeartUI ui = menu.buyHeartPanel.GetComponent<BuyHeartUI>();
		Global.savedata.updateMoney(0, 38);
		ui.Buy5Heart();
		ui.Buy1Heart();
		ui.Buy5Heart();
		Assert.Equal(new[] { "购买成功", "购买成功", "钻石不足！" }, Notices(ui));
		Assert.False(ui.secondBuyPanel.activeSelf);
		Restart();
		Assert.Equal(hearts + 6, Global.savedata.account.heart);
		Assert.Equal(0, Global.savedata.account.rmb);
	}
}

public class ReviveTests : LevelSceneTest
{
	PlayerAttribute hero;

	// Story level 1 (a DOWN map) entered as MainMenu.EnterGame does; the hero then dies and the relive panel opens (PlayerAttribute's death).
	void EnterLevelAndDie()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		EngineHost.Run(2);
		hero = Hp;
		Assert.Same(player, GameManager.playerObj);
		Global.savedata.putItemIntoBag(3, 1);
		hero.hp = 0;
		ui.ShowRelive();
		Assert.True(ui.singleReliveHaveItemPanel.activeSelf);
	}

	[Fact]
	public void J46_ReviveNotPaidDoesNotRevive()
	{
		EnterLevelAndDie();
		ui.Yes();
		Assert.Contains("支付失败", PlatformTests.Notices(ui));
		Assert.Equal(0, hero.hp);
		Assert.True(GameManager.deadeffectover);
		Assert.False(ui.singleReliveHaveItemPanel.activeSelf);
		Assert.Null(GameObject.Find("landmine(Clone)"));
		Restart();
		Assert.Equal(1, Global.savedata.SearchIteminBag(3).count);
	}

	[Fact]
	public void J46_PaidReviveRevivesWithTheDownMapGifts()
	{
		EnterLevelAndDie();
		GSDKUnityLib.GSDK.TestAnswersPaid = true;
		ui.Yes();
		Assert.Equal(hero.maxhp, hero.hp);
		Assert.Equal(1, hero.relivecount);
		Assert.False(GameManager.deadeffectover);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(ui.singleReliveHaveItemPanel.activeSelf);
		// A DOWN story map: a landmine, the door back to 5 hp and golden, one bag item 3 used.
		Assert.NotNull(GameObject.Find("landmine(Clone)"));
		Assert.Equal(5, gc.doorHp);
		GameObject door = GameObject.Find("door");
		Assert.Same(door.GetComponent<FrontDoor>().goldendoor, door.GetComponent<SpriteRenderer>().sprite);
		Restart();
		Assert.Equal(0, Global.savedata.SearchIteminBag(3).count);
	}
}
