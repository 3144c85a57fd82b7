// The host's scene table (see Scenes.cs): what the level scene file would hold.
using System.Linq;
using Spine.Unity;
using UnityEngine;

// Level scene (listed before GameControl and UIControl, so what their Awake and Start find by tag or name exists):
// the heroes (Player; Player2P in the two-player scenes 2PInfinite, LoaclFight, AiFlght) with their five hero skeletons,
// shoot positions and move limits, SpecialPosP1/P2, Point/Point2, door, MainGame with level 0's intro, bro, rope; the
// duel robot in AiFlght; the scene's map type; the sizes of the scene's arrays; the HUD's three item buttons; the TV
// controller on the UI object; the panels that start hidden, each with the focus grid of its buttons (the pause menu
// with its missions, the try-hero offer with its hero); the ready-go and weapon-offer prefabs.
public class LevelScreen : MonoBehaviour
{
	void Awake()
	{
		GameControl gc = (GameControl)FindObjectOfType(typeof(GameControl));
		UIControl ui = (UIControl)FindObjectOfType(typeof(UIControl));
		foreach (string n in new[] { "SpecialPosP1", "SpecialPosP2", "Point", "Point2" }) Scenes.Part(n).tag = n;
		foreach (string n in new[] { "door", "bro", "rope" }) Scenes.Part(n);
		Intro(Scenes.Part("MainGame").transform);
		Hero("Player", JoyControl.P1);
		if (new[] { "2PInfinite", "LoaclFight", "AiFlght" }.Contains(Application.loadedLevelName)) Hero("Player2P", JoyControl.P2);
		// The duel robot steers the second hero (its shots wait on physics hits, which are not written).
		if (Application.loadedLevelName == "AiFlght") Scenes.Part("AI").GetComponent<AIContrl>().player = GameObject.FindWithTag("Player2P").transform;
		// The map each scene file is made for, as the menu picks the scenes: testUp for UP levels, Boss0X for boss levels;
		// normal0X, testDown, the endless, duel and try scenes are DOWN maps (the try levels 1000X are "Down").
		string scene = Application.loadedLevelName;
		gc.maptype = scene == "testUp" ? MapType.UP : scene.StartsWith("Boss") ? MapType.BOSS : MapType.DOWN;
		gc.downModemonsterQueue = new[] { Scenes.Part("q1").transform, Scenes.Part("q2").transform, Scenes.Part("q3").transform };
		gc.Scenes = new[] { Scenes.Part("scene1"), Scenes.Part("scene2"), Scenes.Part("scene3"), Scenes.Part("scene4") };
		ui.fonts = new[] { Scenes.Part("font1").GetComponent<UIFont>(), Scenes.Part("font2").GetComponent<UIFont>() };
		// The three tutorials start hidden; a key press closes them (UIControl.Update), their grid holds no button.
		ui.leadfoolish = new[] { Scenes.Part("lead1"), Scenes.Part("lead2"), Scenes.Part("lead3") };
		foreach (GameObject lead in ui.leadfoolish)
		{
			lead.SetActive(false);
			Scenes.Grid(lead.AddComponent<ControlUITV>(), 1, 1);
		}
		ui.levelProgress.bigCounts = new[] { Scenes.Part("big1").GetComponent<UISprite>(), Scenes.Part("big2").GetComponent<UISprite>() };
		foreach (winGamePanel w in new[] { ui.winGame, ui.loseGame })
		{
			w.missions = new[] { Scenes.Part("m1").GetComponent<GameMissionUI>(), Scenes.Part("m2").GetComponent<GameMissionUI>(), Scenes.Part("m3").GetComponent<GameMissionUI>() };
			w.stars = new[] { Scenes.Part("s1"), Scenes.Part("s2"), Scenes.Part("s3") };
		}
		ui.accountUI.hearts = Enumerable.Range(0, 5).Select(i => Scenes.Part("heart" + i).GetComponent<UISprite>()).ToArray();
		ui.bossHP.bossHp = true;
		ui.bossHP.isplayer = JoyControl.P1;
		foreach (Component c in new Component[] { ui.winGame, ui.loseGame, ui.infiniteGamePanel, ui.pvpGamePanel, ui.pveNetGamePanel, ui.bossHP })
			c.gameObject.SetActive(false);
		// The HUD's item buttons (UseItem: bag items 1..3).
		for (int id = 1; id <= 3; id++) Scenes.Part("item" + id).GetComponent<UseItem>().id = id;
		Panels(ui);
		ReadyGo((GameObject)Resources.Load("Prefabs/UI/readygo"));
		// The UI object's own focus grid (UIControl.Start takes it by GetComponent).
		Scenes.Panel(ui.gameObject, 1, Scenes.Part("button").GetComponent<TVBtn>());
	}

	// A hero: its scripts (blank until asked for) get their hero skeletons, shoot positions and controller before they wake.
	static void Hero(string tag, JoyControl controller)
	{
		GameObject p = Scenes.Part(tag);
		p.tag = tag;
		p.SetActive(false);
		p.GetComponent<Shoot>().shootPosGroup = Enumerable.Range(0, 5).Select(i => Scenes.Part(tag + "shootpos" + i).transform).ToArray();
		PlayerAnimation pa = p.GetComponent<PlayerAnimation>();
		pa.controller = controller;
		pa.roleSkeletons = Skeletons(tag + "hero", 5);
		// The move limits are scene objects of their own, at fixed heights (not parts of the hero that move with it).
		PlayerEventRecieve move = p.GetComponent<PlayerEventRecieve>();
		move.LimitUp = Scenes.Part(tag + "LimitUp").transform;
		move.LimitUp.position = new Vector3(0, 3);
		move.LimitDown = Scenes.Part(tag + "LimitDown").transform;
		move.LimitDown.position = new Vector3(0, -3);
		p.SetActive(true);
	}

	// Level 0's intro, MainGame's sosPigBrother (UIControl keeps it on a first run): its arrays as the code reads them. Each
	// wolf starts 2 units left of the one before, so that the last one arrives last (its arrival ends the wolves' walk).
	static void Intro(Transform mainGame)
	{
		GameObject intro = Scenes.Part("sosPigBrother");
		intro.SetActive(false);
		intro.transform.parent = mainGame;
		SosPigBrother s = intro.GetComponent<SosPigBrother>();
		s.wolfs = Skeletons("wolf", 5);
		for (int i = 0; i < s.wolfs.Length; i++) s.wolfs[i].transform.position = new Vector3(-2 * i, 0);
		s.pigs = Skeletons("pig", 5);
		s.wolfsdeads = Skeletons("wolfsdead", 4);
		intro.SetActive(true);
	}

	static SkeletonAnimation[] Skeletons(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => Scenes.Part(name + i).GetComponent<SkeletonAnimation>()).ToArray();
	}

	// The panels the level UI shows with buttons or focuses (UIControl.ChangeTVControl): one focus grid each, whose
	// buttons call what they are named after. The lose panel is one object under both names (loseGame, loseGamePanel).
	static void Panels(UIControl ui)
	{
		ui.loseGamePanel = ui.loseGame.gameObject;
		// The pause menu also restarts (its buy-heart and buy-attempts panels return to it).
		Scenes.Panel(ui.pauseMenu, 1, ui, "Continue", "reloadingame", "BacktomainIngame");
		// Its missions: the goal and the HUD's two, mirrored when it opens.
		PausePanelUI missions = ui.pauseMenu.AddComponent<PausePanelUI>();
		missions.missions = Enumerable.Range(1, 3).Select(i => Scenes.Part("pausemission" + i).GetComponent<GameMissionUI>()).ToArray();
		foreach (GameMissionUI m in missions.missions) m.transform.parent = ui.pauseMenu.transform;
		missions.missionsTemp = new[] { ui.missionUI2, ui.missionUI3 };
		foreach (GameObject pause in new[] { ui.pauseinTry, ui.pausePVPNetPanel }) Scenes.Panel(pause, 1, ui, "Continue", "BacktomainIngame");
		foreach (GameObject relive in new[] { ui.singlerelivePanel, ui.doublerelivePanel, ui.p1relivePanel, ui.singleReliveHaveItemPanel }) Scenes.Panel(relive, 2, ui, "Yes", "No");
		// Cyber's QR-code revive: its confirm pays (Yes opened it).
		Scenes.Panel(ui.enterRelivePanel, 2, ui, "onPayRelive", "No");
		RechargeUI jewel = ui.buyJewel.GetComponent<RechargeUI>();
		Scenes.Panel(ui.buyJewel, 3, jewel, "Buy4RMB", "Buy12RMB", "Buy20RMB", "Buy30RMB", "Buy48RMB", "Buy98RMB", "CloseRechargePanel");
		Scenes.Panel(ui.enterRechargePanel, 2, jewel, "OnPayShiBoYun", "CloseEnterRechargePanel");
		// The recharge offered for a price: its buy button's method is picked by RechargeUI.SelectRecharge.
		RechargeUI select = ui.SelectRechargePanel.GetComponent<RechargeUI>();
		select.autoSelectRecharge = true;
		select.buyBtn = Scenes.Panel(ui.SelectRechargePanel, 2, select, "Buy12RMB", ui, "CloseSelectRechargePanel").buttons[0].GetComponent<UIButton>();
		BuyHeartUI heart = ui.buyHeart.GetComponent<BuyHeartUI>();
		Scenes.Panel(ui.buyHeart, 3, heart, "Buy1Heart", "Buy5Heart", ui, "CloseBuyHeart");
		Scenes.Panel(heart.secondBuyPanel, 2, heart, "Buy", "Close");
		Scenes.Panel(ui.buyPowerPanel, 2, ui, "BuyInfinite", "CloseBuyInfinite");
		Scenes.Panel(ui.winGame.gameObject, 4, ui, "gonextLevel", "reloadingame", "Backtomain", "BacktoShop");
		Scenes.Panel(ui.loseGame.gameObject, 3, ui, "Backtomain", "reloadingame", "BacktoShopNottoChooseLevel");
		Scenes.Panel(ui.tryrolePanel, 2, ui, "GotoTryRole", "dontgototryrole");
		// The try-hero offer shows the next hero not owned, and its words.
		LeadHero lead = ui.tryrolePanel.GetComponent<LeadHero>();
		lead.heros = Enumerable.Range(0, 5).Select(i => Scenes.Part("tryhero" + i)).ToArray();
		ui.tryrolePanel.GetComponent<TryRolePanel>().leadhero = lead;
		Scenes.Panel(ui.infiniteGamePanel.gameObject, 2, ui, "reloadInfiniteMode", "Backtomain");
		Scenes.Panel(ui.pvpGamePanel.gameObject, 2, ui, "reloadPvpFlghtMode", "Backtomain");
		Scenes.Panel(ui.pveNetGamePanel.gameObject, 2, ui, "reloadInfiniteMode", "Backtomain");
		Scenes.Panel(ui.tryRoleOverPanel, 2, ui.tryRoleOverPanel.GetComponent<TryRoleGameOver>(), "Buy", ui, "BacktoShop");
		Scenes.Panel(ui.leadWeaponPanel, 1, ui, "ClickTryHeroBtn");
		Scenes.Panel(ui.BuyMonkeyRolePanel, 2, ui, "BuyMonkey", "BacktomainFirstGame");
		// The weapon offer (a prefab put on the UI after a level): buy, or close it.
		GameObject offer = ui.propWeaponObj;
		Scenes.Panel(offer, 2, offer.GetComponent<PropWeapon>(), "Buy", offer.GetComponent<DestroySelf>(), "Destroy");
	}

	// The ready-go prefab (Resources keeps it across scenes): Readygo enables its scale and alpha tweens; the scale tween's
	// end calls Readygo.Go, which starts the round.
	static void ReadyGo(GameObject prefab)
	{
		if (prefab.GetComponents<Readygo>().Length > 0) return;
		Readygo r = prefab.GetComponent<Readygo>();
		TweenScale scale = prefab.AddComponent<TweenScale>();
		scale.from = Vector3.one * 2;
		TweenAlpha alpha = prefab.AddComponent<TweenAlpha>();
		alpha.from = 0;
		scale.duration = alpha.duration = 1.5f;
		scale.enabled = alpha.enabled = false;
		scale.onFinished.Add(new EventDelegate { target = r, methodName = "Go" });
		r.scale = new[] { scale };
		r.alpha = new[] { alpha };
	}
}
