// The host's scene table (see Scenes.cs): what the main menu scene file would hold.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;

// Main menu (listed before MainMenu, so it runs before MainMenu.Awake, as loaded scene data would): the account bar
// found by its tag; each panel's focus grid (one line a panel: buttons named after the method their click calls, the
// closing one also the panel's back button), the main panel's grid on MainMenu's own object, which Awake takes by
// GetComponent; the level, endless, battle-item and daily-reward buttons the code reads by name; the row prefabs'
// claim buttons; the ready panel's hero and stars; the shop's stat bars, equip window and hero carousel (one skeleton
// per hero); the music prefab. The engine stand-in's blank grids and carousel go before they wake.
public class MenuScreen : MonoBehaviour
{
	MainMenu m;

	void Awake()
	{
		m = (MainMenu)FindObjectOfType(typeof(MainMenu));
		AccountUI account = (AccountUI)FindObjectOfType(typeof(AccountUI));
		account.gameObject.tag = "Account";
		Scenes.Button(account.transform, m, "OpenBuyHeart");
		foreach (Component blank in new Component[] { m.controlTV, m.lastcontrolTV, m.controlTVInReadyPanel, m.rolemoveUI }) DestroyImmediate(blank.gameObject);
		m.userNameInput.transform.parent = m.creatNamePanel.transform;
		m.cdkeyInput.transform.parent = m.CdkeyPanel.transform;
		Panel(m.creatNamePanel, 1, "TryRandomName", "TryCreatName").backBtn = Scenes.Button(m.creatNamePanel.transform, m, "NoteShowCreatName").gameObject;
		Panel(m.firstLoginControlPanel, 1, "OpenChooseLevel");
		Panel(m.quitGamePanel, 1, "QuitGame", "backtoStart", "CloseQuitGamePanel");
		Panel(m.activePanel, 1, "BuyAllRole", "CloseActivePanel");

		// Story levels (not the try levels, 10000 + the hero id): LevelUpDown pages sections of 20 cells, up to the one
		// that holds the level after the last (where the list opens once all are cleared), filled up with empty cells.
		LevelUpDown pages = m.ChooselevelPanel.GetComponent<LevelUpDown>();
		int levels = Global.foodielocation.levels.Count(l => l.id > 0 && l.id < 10000);
		pages.buttonsFather = new Transform[levels / 20 + 1];
		for (int s = 0; s < pages.buttonsFather.Length; s++)
		{
			pages.buttonsFather[s] = new GameObject("section" + s).transform;
			pages.buttonsFather[s].parent = m.ChooselevelPanel.transform;
			for (int i = s * 20 + 1; i <= s * 20 + 20; i++)
				if (i > levels) new GameObject("empty").transform.parent = pages.buttonsFather[s];
				else Scenes.Button(Scenes.Part(i.ToString()), pages.buttonsFather[s], null, null).canEndToEnd = false;
		}
		pages.biglevels = pages.buttonsFather.Select(t => t.gameObject).ToArray();
		m.levelBtns = pages.buttonsFather.SelectMany(t => t.GetComponentsInChildren<TVBtn>(true)).Select(b => b.GetComponent<levelButton>()).ToArray();
		foreach (levelButton b in m.levelBtns) b.stars = Stars();
		Panel(m.ChooselevelPanel, 20, pages.buttonsFather[0].Cast<Transform>().Select(t => t.GetComponent<TVBtn>()).ToArray()).backBtn = Scenes.Button(m.ChooselevelPanel.transform, m, "CloseChooseLevel").gameObject;

		// Ready panel: the buy-hero button first, the three battle items (their buy buttons on the buy panel), start last.
		m.levelstars = Stars();
		m.buyRoleBtnInReadyPanel.transform.parent = m.readyPanel.transform;
		List<object> ready = new List<object> { Scenes.Button(m.buyRoleBtnInReadyPanel.transform, m, "BuyRole") }, buy = new List<object>();
		for (int i = 1; i <= 3; i++)
		{
			GameObject go = Scenes.Part("BattleItem" + i);
			go.transform.parent = m.readyPanel.transform;
			BattleItem item = go.GetComponent<BattleItem>();
			item.id = i;
			item.buyBtn = Scenes.Button(m.buyPropPanel.transform, item, "Buy").GetComponent<UIButton>();
			buy.Add(item.buyBtn.GetComponent<TVBtn>());
			ready.Add(Scenes.Button(go, null, null, null));
		}
		ready.AddRange(new object[] { null, "CloseReadyPanel", "EnterGame" });
		m.controlTVInReadyPanel = Panel(m.readyPanel, 1, ready.ToArray());
		m.controlTVInReadyPanel.YInit = 6;
		m.controlTVInReadyPanel.backBtn = m.controlTVInReadyPanel.buttons[5].gameObject;
		buy.Add("CloseBuyPropPanel");
		Panel(m.buyPropPanel, 1, buy.ToArray());
		m.readyPanelHeros = new GameObject[] { (GameObject)Resources.Load("MainMenu/readyHero") };

		// Endless and duels: the 1P and 2P buttons are named by the level they start; the QR sits on the 2P ready panel.
		GameObject p1 = Scenes.Part("1"), p2 = Scenes.Part("2");
		TVBtn b1 = Scenes.Button(p1, null, null, null), b2 = Scenes.Button(p2, null, null, null);
		p1.GetComponent<UIButton>();
		m.challengeBtns = new[] { p1.GetComponent<ChallengeBtn>() };
		p2.GetComponent<Infinite2pBtn>();
		p1.transform.parent = p2.transform.parent = m.ChallengePanel.transform;
		Panel(m.ChallengePanel, 1, b1, b2, "OpenPlayersSortPanel", "CloseChallenge");
		Panel(m.infinitereadyPanel, 1, "EnterGameNoHeart", "CloseInfiniteReadyPanel");
		m.barcodecam.transform.parent = m.infinitereadyPanel2p.transform;
		Panel(m.barcodecam.gameObject, 1, "EnterGameNoHeart", "CloseInfiniteReadyPanel");
		Panel(m.BuyPower, 1, "BuyInfinite", "CloseBuyInfinite");
		Panel(m.pvpChoosePanel, 1, "OpenNetPVPReadyPanel", "OpenLocalPVPReadyPanel", "OpenPlayersSortPanel", "ClosePVPChoosePanel");
		Panel(m.pvpReadyPanel, 1, "AIpvpReady", "EnterGameNoHeart", "ClosePVPReadyPanel");
		Panel(m.playersSortPanel, 1, "ClosePlayersSortPanel");

		// Shop: the carousel (its buy area is on while the shop is), the weapon and hero entries (made by Awake, put in at
		// Start), the detail page's actions.
		m.shopmanager.weaponsliders = new ShopSlider[] { Slider(), Slider(), Slider() };
		m.shopmanager.rolesliders = new ShopSlider[] { Slider(), Slider(), Slider() };
		m.shopmanager.equipwindow = ((GameObject)Resources.Load("MainMenu/EquipWindow")).GetComponent<EquipWindow>();
		GameObject carousel = Scenes.Part("RoleCarousel");
		carousel.SetActive(false);
		RoleMoveUI r = m.rolemoveUI = carousel.GetComponent<RoleMoveUI>();
		r.dataassets = Enumerable.Range(0, 5).Select(i => ScriptableObject.CreateInstance<SkeletonDataAsset>()).ToArray();
		r.enterBuyRolePanel = m.enterBuyRolePanel;
		r.roleShopPanel.SetActive(true);
		foreach (GameObject go in new[] { carousel, r.roleShopPanel, m.enterBuyRolePanel }) go.transform.parent = m.Shop.transform;
		carousel.SetActive(true);
		Panel(r.roleShopPanel, 1, r, "Buy", "Try", m, "CloseShop");
		Panel(m.enterBuyRolePanel, 1, r, "Buy", m, "CloseEnterBuyRolePanel");
		Scenes.Button(m.WeaponShop, null, null, null);
		Scenes.Button(m.RoleShop, null, null, null);
		Panel(m.Shop, 1, new object[] { r, "Buy", "Try" }.Concat(new object[Global.foodielocation.weapons.Count + Global.foodielocation.roles.Count])
			.Concat(new object[] { m.shopmanager, "Buy", "Equip", "UpdateLevel", "QuickUpdateLevel", m, "CloseShop" }).ToArray());

		// Recharge, the pack offered for a shortfall, hearts.
		RechargeUI packs = m.reCharge.GetComponent<RechargeUI>(), offer = m.SelectRechargePanel.GetComponent<RechargeUI>();
		Panel(m.reCharge, 1, packs, "Buy4RMB", "Buy12RMB", "Buy20RMB", "Buy30RMB", "Buy48RMB", "Buy98RMB", m, "CloseRecharge");
		Panel(m.enterRechargePanel, 1, packs, "OnPayShiBoYun", m, "CloseEnterRechargePanel");
		offer.autoSelectRecharge = true;
		offer.buyBtn = Scenes.Button(m.SelectRechargePanel.transform, offer, "Buy4RMB").GetComponent<UIButton>();
		Panel(m.SelectRechargePanel, 1, offer.buyBtn.GetComponent<TVBtn>(), "CloseSelectRechargePanel");
		BuyHeartUI hearts = m.buyHeartPanel.GetComponent<BuyHeartUI>();
		hearts.secondBuyPanel.transform.parent = m.buyHeartPanel.transform;
		Panel(m.buyHeartPanel, 1, hearts, "Buy1Heart", "Buy5Heart", m, "CloseBuyHeart");
		Panel(hearts.secondBuyPanel, 1, hearts, "Buy", "Close");

		// CD key (the bind button first: ResetCdkPanel empties that cell), daily reward days day1..day7 (DailyRewardUI
		// reads the day from the name and the grid from its grandparent), achievements (on screen, slid in; InitAchieveList
		// fills its 21 cells).
		m.bindingaccountBtn.SetActive(true);
		Panel(m.CdkeyPanel, 1, Scenes.Button(m.bindingaccountBtn, m.CdkeyPanel.transform, m, "BindingAccount"), "TryCdkey", "CloseCdkeyPanel");
		Panel(m.getCdkeyGiftPanel, 1, "CloseGetCdkeyGiftPanel");
		Transform days = new GameObject("days").transform;
		days.parent = m.dailyRewardPanel.transform;
		List<object> week = new List<object>();
		for (int i = 1; i <= 7; i++)
		{
			GameObject day = Scenes.Part("day" + i);
			day.transform.parent = days;
			UIButton click = day.GetComponent<UIButton>();
			click.onClick[0].target = day.GetComponent<DailyRewardUI>();
			click.onClick[0].methodName = "TakeReward";
			week.Add(Scenes.Button(day, null, null, null));
		}
		week.Add("CloseDailyRewardPanel");
		Panel(m.dailyRewardPanel, 4, week.ToArray());
		AchievementUI row = m.AchieveObj.GetComponent<AchievementUI>();
		row.takeBtn = Scenes.Button(m.AchieveObj.transform, row, "takeReward");
		MissionUI mission = m.MissionObj.GetComponent<MissionUI>();
		mission.takeRewadBtn = Scenes.Button(m.MissionObj.transform, mission, "takeReward").gameObject;
		Panel(m.AchievementPanel, 1, new object[21]).backBtn = Scenes.Button(m.AchievementPanel.transform, m, "CloseAchievement").gameObject;
		m.AchievementPanel.SetActive(true);

		Scenes.MusicPrefab(m.musicObj);
		// The menu's own grid sits on its object; it is built last, as adding it wakes the menu.
		Panel(m.gameObject, 1, "OpenChooseLevel", "OpenChallenge", "OpenPVPChoosePanel", "OpenShop", "OpenAchivement", "OpenRecharge", "MusicPlayOrStopBtn", "OpenCdkeyPanel");
	}

	// The entries and mission rows that MainMenu.Awake made take their cells: the shop's after the carousel's two, the
	// daily missions' the achievement grid's free ones.
	void Start()
	{
		ControlUITV shop = m.Shop.GetComponent<ControlUITV>(), achievements = m.AchievementPanel.GetComponent<ControlUITV>();
		m.shopmanager.weaponsInit.Select(e => e.GetComponent<TVBtn>()).Concat(m.shopmanager.rolesInit.Select(e => e.GetComponent<TVBtn>())).ToArray().CopyTo(shop.buttons, 2);
		int free = Array.IndexOf(achievements.buttons, null);
		foreach (MissionUI row in FindObjectsOfType(typeof(MissionUI)))
			if (free >= 0 && free < achievements.buttons.Length) achievements.buttons[free++] = row.takeRewadBtn.GetComponent<TVBtn>();
	}

	// Scenes.Panel with MainMenu as the first target: the grid reads keys while the menu marks it the current one (it is
	// off until ChangeTVControl switches to it; the menu's own grid is on), and a last cell that closes the panel is its
	// back button too.
	ControlUITV Panel(GameObject panel, int columns, params object[] cells)
	{
		ControlUITV c = Scenes.Panel(panel, columns, new object[] { m }.Concat(cells).ToArray());
		c.main = m;
		c.enabled = panel == m.gameObject;
		TVBtn last = c.buttons.Last();
		if (last != null && last.name.StartsWith("Close")) c.backBtn = last.gameObject;
		return c;
	}

	static UISprite[] Stars()
	{
		return Enumerable.Range(0, 3).Select(i => new GameObject("star").AddComponent<UISprite>()).ToArray();
	}

	static ShopSlider Slider()
	{
		return ((GameObject)Resources.Load("MainMenu/slider")).GetComponent<ShopSlider>();
	}
}
