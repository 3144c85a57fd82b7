/*
 * Drives the MainMenu scene through its panels on a local save and checks three things: panel
 * state, Notice texts, and the values the save still holds after Restart. MainMenuTest sets
 * GameManager.IsInternalNetworkPlatform when it is constructed and again after every Restart. Only
 * the ranking test clears that flag before its menu opens. Menu prepares the nickname preference
 * before Boot, so the scene starts either on the name panel or past it. Wait converts seconds into
 * a frame count for EngineHost.Run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class MainMenuTest : GameTest
{
	/// <summary>
	/// Set before any test calls Boot, so the first start already runs with the flag on.
	/// </summary>
	protected MainMenuTest()
	{
		GameManager.IsInternalNetworkPlatform = true;
	}

	// The menu as StartMenu leaves it: save loaded, a nickname already made unless asked otherwise.
	protected MainMenu Menu(bool named = true)
	{
		// The key is GameManager.uuid followed by "nickname". It is written before Boot so the
		// menu reads it on start. With named false it stays unset, and the create-name panel
		// opens.
		if (named) PlayerPrefs.SetString(GameManager.uuid + "nickname", "tester");
		Boot();
		Load("MainMenu");
		return Find<MainMenu>();
	}

	/// <summary>
	/// Hides the base Restart. The flag is set again afterwards, so the reloaded program runs under
	/// the same platform choice as the first start.
	/// </summary>
	protected new void Restart()
	{
		base.Restart();
		GameManager.IsInternalNetworkPlatform = true;
	}

	protected static string[] Notes()
	{
		// Gathers the text of every Notice in the scene. The order is whatever FindObjectsOfType
		// returns, so callers only test membership.
		return UnityEngine.Object.FindObjectsOfType(typeof(Notice)).Cast<Notice>().Select(n => n.note.text).ToArray();
	}

	protected static void Wait(float seconds)
	{
		// Counts 60 frames per second, truncates, and adds two. For example, Wait(0.4f) runs 26
		// frames, Wait(1) runs 62 and Wait(15) runs 902.
		EngineHost.Run((int)(seconds * 60) + 2);
	}
}

public class MainMenuTests : MainMenuTest
{
	[Fact]
	public void J11_NicknameFromTheRandomTableIsSaved()
	{
		MainMenu m = Menu(false);
		Assert.True(m.creatNamePanel.activeSelf);
		string offered = m.userNameInput.value;
		var names = Global.foodielocation.randomNamesList;
		// Passes if the offered name equals some entry's first part joined to any entry's last
		// part, so the two halves may come from different rows of randomNamesList.
		Assert.Contains(names, a => names.Any(b => offered == a.first + b.last));

		m.TryCreatName();

		Assert.False(m.creatNamePanel.activeSelf);
		Assert.Equal(offered, Global.savedata.account.nickname);
		Assert.Contains("昵称创建成功", Notes());
		// The nickname preference is read after Restart, which shows it was written through and
		// not only held in memory.
		Restart();
		Assert.Equal(offered, PlayerPrefs.GetString(GameManager.uuid + "nickname"));
	}

	[Theory]
	[InlineData("abcdefghijk", "昵称超出限制长度！")]
	[InlineData("一二三四五六七", "汉字必须在6个字符内！")]
	[InlineData("", "昵称不能为空！")]
	public void J11_NicknameLengthRule(string name, string refusal)
	{
		MainMenu m = Menu(false);
		m.userNameInput.value = name;
		m.TryCreatName();
		Assert.Equal(refusal, m.limitMessageLabel.text);
		// A refused name must leave the nickname preference unwritten.
		Assert.Equal("", PlayerPrefs.GetString(GameManager.uuid + "nickname"));
	}

	[Fact]
	public void J12_StoryLevelButtonsOpenOnlyUnlockedLevels()
	{
		MainMenu m = Menu();
		m.OpenChooseLevel();
		Wait(0.4f);
		Assert.True(m.ChooselevelPanel.activeSelf);
		Assert.Equal(GameMode.NORMAL, GameManager.gamemode);
		// A limit of 1 means only the first story level is open, so levelBtns[1] (level 2) must
		// not open the ready panel while levelBtns[0] does.
		Assert.Equal(1, m.limit);

		m.levelBtns[1].SendMessage("OnClick");
		Assert.False(m.readyPanel.activeSelf);
		m.levelBtns[0].SendMessage("OnClick");
		Assert.True(m.readyPanel.activeSelf);
	}

	[Fact]
	public void J13_ReadyPanelShowsTheLevelAndOffersTheNextHero()
	{
		MainMenu m = Menu();
		m.OpenReadyPanel(1);
		levelInfo li = Global.foodielocation.getlevelInfo(1);
		gameMission m2 = Global.foodielocation.getGamemission(li.mission2);
		Assert.Equal("第1关", m.levelLabel.text);
		// Only the start of the label is compared with the mission's note1.
		Assert.StartsWith(m2.note1, m.mission2note.text);
		Assert.Equal(m2.image, m.mission2icon.spriteName);
		Assert.Equal(Global.foodielocation.getTalkInfo(1).dialog, m.talkLabel.text);
		Assert.Equal(1, GameManager.currentLevel);
		Assert.Equal(MapType.DOWN, GameManager.maptype);
		// On a fresh save role 2 is not yet owned, so the button that buys the next hero is
		// visible.
		Assert.True(m.buyRoleBtnInReadyPanel.activeSelf);
	}

	[Fact]
	public void J14_EnterStoryLevelNeedsAHeart()
	{
		MainMenu m = Menu();
		m.OpenChooseLevel();
		m.OpenReadyPanel(1);
		// With no hearts, EnterGame must raise the notice and open the heart shop while the scene
		// stays MainMenu.
		Global.savedata.account.heart = 0;
		m.EnterGame();
		Wait(1);
		Assert.Contains("爱心不足！", Notes());
		Assert.True(m.buyHeartPanel.activeSelf);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Global.savedata.account.heart = 1;
		m.EnterGame();
		// The load name is "normal0" followed by the level's scene value from the level table.
		Assert.Equal("normal0" + Global.foodielocation.getlevelInfo(1).scene, Global.LoadName);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Loading", 60));
		// The heart count is still 1 once the Loading scene is reached.
		Assert.Equal(1, Global.savedata.account.heart);
	}

	[Fact]
	public void J15_BuyTheNextHeroFromTheReadyPanel()
	{
		MainMenu m = Menu();
		m.OpenReadyPanel(1);
		int price = Global.foodielocation.getRoleInfo(2).rPrice;
		// The second argument of updateMoney is diamonds. Giving price plus 5 means a successful
		// purchase leaves exactly 5.
		Global.savedata.updateMoney(0, price + 5);

		m.BuyRole();

		Assert.False(m.buyRoleBtnInReadyPanel.activeSelf);
		Restart();
		Assert.Equal(2, Global.savedata.getRole(2).id);
		Assert.Equal(5, Global.savedata.account.rmb);
	}

	[Fact]
	public void J16_BattleItemIsBoughtIntoTheBag()
	{
		MainMenu m = Menu();
		m.OpenReadyPanel(1);
		// Single throws unless exactly one BattleItem under the ready panel has id 1.
		BattleItem item = m.readyPanel.GetComponentsInChildren<BattleItem>().Single(b => b.id == 1);
		EngineHost.Frame();
		// Coins are set to the item's coin price plus 50, so one purchase leaves 50.
		Global.savedata.updateMoney(Global.foodielocation.getItemInfo(1).cPrice + 50, 0);

		item.SendMessage("OnClick");
		Assert.True(m.buyPropPanel.activeSelf);
		item.buyBtn.SendMessage("OnClick");

		Assert.Equal("1", item.countLabel.text);
		Assert.Contains("购买成功！", Notes());
		Restart();
		Assert.Equal(1, Global.savedata.SearchIteminBag(1).count);
		Assert.Equal(50, Global.savedata.account.coin);
	}

	[Fact]
	public void J17_EndlessAttemptIsSpentOnEntry()
	{
		MainMenu m = Menu();
		m.OpenChallenge();
		Assert.Equal(GameMode.INFINITE, GameManager.gamemode);
		m.OpenInfiniteReadyPanel(1);
		Assert.Equal("Infinite", Global.LoadName);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Loading", 60));
		Restart();
		// A save starts with 2 endless attempts. Entering spends one, so 1 remains after the
		// restart.
		Assert.Equal(1, Global.savedata.account.infinitecount);
	}

	[Fact]
	public void J17_ChallengeOpensBeforeTheServerSendsTheRanks()
	{
		GameManager.IsInternalNetworkPlatform = false;
		// The ranking request goes to a loopback port where nothing answers. The panel must
		// already be active 8 frames later, without waiting for ranks.
		ServerUrl.get_rank = "http://127.0.0.1:1/get_rank?"; // no answer comes
		MainMenu m = Menu();
		m.OpenChallenge();
		Wait(0.1f);
		Assert.True(m.ChallengePanel.activeSelf);
	}

	[Theory]
	[InlineData(GameMode.INFINITE, 2, 0, 0)]
	[InlineData(GameMode.INFINITE2P, 0, 2, 0)]
	[InlineData(GameMode.AIFLGHT, 0, 0, 3)]
	public void J19_NoAttemptsLeftOffersMoreFor20Diamonds(GameMode mode, int p1, int p2, int pvp)
	{
		MainMenu m = Menu();
		// Starting counts of 2, 2 and 3 drop to zero for all three modes, so every ready panel
		// opens the BuyPower offer instead of starting.
		Global.savedata.updateChallengeCount(-2, -2, -3);
		Global.savedata.updateMoney(0, 25);
		if (mode == GameMode.INFINITE) m.OpenInfiniteReadyPanel(1);
		else if (mode == GameMode.INFINITE2P) m.OpenInfinite2PReadyPanel(1);
		else m.OpenNetPVPReadyPanel();
		Assert.True(m.BuyPower.activeSelf);

		m.BuyInfinite();

		Assert.False(m.BuyPower.activeSelf);
		Restart();
		// The purchase refills only the chosen mode to its full count (2, 2 or 3) and costs 20 of
		// the 25 diamonds, leaving 5.
		Assert.Equal(new[] { p1, p2, pvp, 5 }, new[] { Global.savedata.account.infinitecount, Global.savedata.account.infinitecount2p, Global.savedata.account.pvpnetcount, Global.savedata.account.rmb });
	}

	[Fact]
	public void J19_ShortOfDiamondsOffersRechargeAndBuysNothing()
	{
		MainMenu m = Menu();
		Global.savedata.updateChallengeCount(-2, 0, 0);
		// 19 diamonds is one short of the 20 needed, so BuyInfinite closes the offer, opens
		// recharge for 20, and changes neither the count nor the diamonds.
		Global.savedata.updateMoney(0, 19);
		m.OpenInfiniteReadyPanel(1);

		m.BuyInfinite();

		Assert.False(m.BuyPower.activeSelf);
		Assert.True(m.SelectRechargePanel.activeSelf);
		Assert.Equal(20, m.SelectRechargePanel.GetComponent<RechargeUI>().payPrice);
		Restart();
		Assert.Equal(0, Global.savedata.account.infinitecount);
		Assert.Equal(19, Global.savedata.account.rmb);
	}

	[Fact]
	public void J21_DuelMatchFindsARobotAndSpendsAnAttempt()
	{
		MainMenu m = Menu();
		m.OpenPVPChoosePanel();
		m.OpenNetPVPReadyPanel();
		Assert.True(m.pvpReadyPanel.activeSelf);
		// Matching is allowed up to 1000 frames. Reaching Loading with the AiFlght load name and a
		// robot nickname means a robot was found.
		Assert.True(RunUntil(() => Application.loadedLevelName == "Loading", 1000));
		Assert.Equal("AiFlght", Global.LoadName);
		Assert.False(string.IsNullOrEmpty(GameManager.pvpAINickName));
		Restart();
		// Network duel attempts start at 3, so the entry leaves 2.
		Assert.Equal(2, Global.savedata.account.pvpnetcount);
	}

	[Fact]
	public void J21_ClosingTheReadyPanelCancelsTheSearch()
	{
		MainMenu m = Menu();
		m.OpenPVPChoosePanel();
		m.OpenNetPVPReadyPanel();
		Wait(1);
		m.ClosePVPReadyPanel();
		// After the panel closes, 902 further frames pass without the match loading.
		Wait(15);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	// The band row picked by the player's integral decides the robot's rank and scene through cumulative odds.
	[Theory]
	[InlineData(30, 1)]
	[InlineData(31, 2)]
	[InlineData(90, 3)]
	[InlineData(120, 4)]
	[InlineData(121, 5)]
	public void J21_RobotRankAndSceneFollowTheOddsOfTheIntegralBand(int integral, int band)
	{
		// The integrals sit on both sides of the band edges these cases define: 30 and 31, then
		// 90, then 120 and 121.
		MainMenu m = Menu();
		FoodieLocation fl = Global.foodielocation;
		for (int i = 0; i < fl.aiRankOdds.Count; i++)
		{
			AIRankOdds r = fl.aiRankOdds[i];
			// In the chosen band row, odds one to three are 0 and four is 100, so every cumulative
			// draw lands on rank 4. Every other row gives rank 1 its full 100. Picking the wrong
			// row would therefore give rank 1 and fail the assertion.
			r.oneOdd = r.twoOdd = r.threeOdd = r.id == band ? 0 : 100;
			r.fourOdd = 100;
			fl.aiRankOdds[i] = r;
		}
		for (int i = 0; i < fl.aiSceneOdds.Count; i++)
		{
			AISceneOdd s = fl.aiSceneOdds[i];
			// The scene odds work the same way: the chosen band can only yield scene 3, and every
			// other row yields scene 1.
			s.oneScene = s.twoScene = s.id == band ? 0 : 100;
			s.threeScene = 100;
			fl.aiSceneOdds[i] = s;
		}
		GameManager.aiPlayerIntegral = integral;

		m.OpenNetPVPReadyPanel();

		Assert.Equal(4, GameManager.pvpCurrentAIRank);
		Assert.Equal(3, GameManager.pvpCurrentScene);
		// The robot's role is only checked to be within 1 to 5.
		Assert.InRange(GameManager.pvpCurrentRoleID, 1, 5);
	}

	// A one-column grid whose Up also steps left (which fails at the left edge), of buttons that neither wrap nor have a
	// pop of their own on their highlight.
	[Fact]
	public void J38_UpMovesTheHighlightOnAGridWhereUpIsLeftTooAndHeldReturnConfirmsOnce()
	{
		string log = "";
		// Collects engine log output, so any exception raised while moving the highlight shows up
		// in the assertion below.
		EngineHost.Log = s => log += s;
		TVBtn[] cells = new TVBtn[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = new GameObject("btn" + i);
			new GameObject("choose").transform.parent = go.transform;
			// Each cell gets a choose child with a particle ring under it, and a collider, before
			// its TVBtn is added.
			new GameObject("Cy_choose ring").AddComponent<ParticleSystem>().transform.parent = go.transform.FindChild("choose");
			go.AddComponent<BoxCollider>();
			cells[i] = go.AddComponent<TVBtn>();
			cells[i].canEndToEnd = false;
		}
		ControlUITV grid = Scenes.Panel(new GameObject("grid"), 1, cells[0], cells[1]);
		grid.leftrightequalupdown = true;
		// Starting on the second cell, Up must land on the first even though the grid treats Up as
		// a left step too.
		grid.setPos(1, 0);
		EngineHost.Press(KeyCode.UpArrow);
		EngineHost.Frame();
		Assert.Same(cells[0], grid.nowBtn);
		Assert.DoesNotContain("Exception", log);
		// Return is held down across two frames. It counts as an enter on the first frame only.
		EngineHost.Hold(KeyCode.Return, true);
		EngineHost.Frame();
		Assert.True(GameManager.isKeyEnter());
		EngineHost.Frame();
		Assert.False(GameManager.isKeyEnter());
	}
}
