/*
 * Level-play tests enter a story, endless or test scene through LevelSceneTest and play it by held
 * keys, direct UI calls and sent messages. They cover hero movement and its limits, confusion,
 * hero switching, skills and items, the bullet brother, paid revives, pause and quit, the
 * lead-hero trial, the post-win weapon offer, the first run's intro and the debug buttons.
 * EngineHost runs 60 frames per second of game time, so frame counts below are seconds × 60, and
 * what must last is checked after Restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelPlayTests : LevelSceneTest
{
	[Fact]
	public void J44_UpMovesTheHeroShootFiresRightSwitchesToAnOwnedHero()
	{
		Global.savedata.buyRole(3);
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		EngineHost.Hold(KeyCode.UpArrow, true);
		EngineHost.Run(30);
		EngineHost.Hold(KeyCode.UpArrow, false);
		// 30 frames are 0.5 s, so 1.6 × 0.5 gives 0.8, with a margin either side.
		Assert.InRange(player.transform.position.y, 0.7f, 0.9f); // 1.6 units/s for 0.5 s
		// Held on, it stops at the scene's move limits: y 3 at the top, -3 at the bottom.
		EngineHost.Hold(KeyCode.UpArrow, true);
		// 120 frames up would add 3.2 to 0.8, and 240 frames down could cover 6.4. Both pass the
		// limits, so only the clamps give the exact 3 and -3.
		EngineHost.Run(120);
		EngineHost.Hold(KeyCode.UpArrow, false);
		Assert.Equal(3f, player.transform.position.y);
		EngineHost.Hold(KeyCode.DownArrow, true);
		EngineHost.Run(240);
		EngineHost.Hold(KeyCode.DownArrow, false);
		Assert.Equal(-3f, player.transform.position.y);
		EngineHost.Hold(KeyCode.JoystickButton0, true);
		EngineHost.Run(60);
		EngineHost.Hold(KeyCode.JoystickButton0, false);
		Assert.Equal("shoot", player.GetComponent<PlayerAnimation>().currentAnimation);
		// Hero 3 is owned and hero 2 is not. The switch therefore goes from 1 to 3, skipping 2,
		// and then wraps back to 1.
		ui.ChooserightRole();
		Assert.Equal(3, GameManager.nowRoleIDP1);
		ui.ChooserightRole();
		Assert.Equal(1, GameManager.nowRoleIDP1);
	}

	[Fact]
	public void J44_ConfusedUpAfterDownMovesTheHeroDown()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		player.GetComponent<PlayerEventRecieve>().Confused();
		EngineHost.Hold(KeyCode.DownArrow, true);
		EngineHost.Run(30);
		EngineHost.Hold(KeyCode.DownArrow, false);
		float y = player.transform.position.y;
		// With confusion the keys are inverted. Up must undo that climb and go more than 0.5 below
		// it.
		Assert.True(y > 0.5f); // inverted: down moves up
		EngineHost.Hold(KeyCode.UpArrow, true);
		EngineHost.Run(30);
		EngineHost.Hold(KeyCode.UpArrow, false);
		Assert.True(player.transform.position.y < y - 0.5f);
	}

	[Fact]
	public void J44_InALocalDuelAHeroSwitchPassesOverTheOtherPlayersHero()
	{
		Global.savedata.buyRole(2);
		Global.savedata.buyRole(3);
		GameManager.pvpCurrentScene = 1;
		Enter(GameMode.LOCALFLGHT, 1, MapType.DOWN, "LoaclFight");
		Go();
		// Player 2 switches first and takes hero 2. Player 1's switch from hero 1 then passes over
		// 2 and lands on 3.
		GameObject.FindWithTag("Player2P").GetComponent<PlayerAnimation>().chooserightRole();
		Assert.Equal(2, GameManager.nowRoleIDP2);
		ui.ChooserightRole();
		Assert.Equal(3, GameManager.nowRoleIDP1);
	}

	[Fact]
	public void J44_APlayer2StarHittingARewardStrikesAsPlayer2()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		WeaponInit star = new GameObject("star").AddComponent<WeaponInit>();
		star.wt = WeaponType.STAR;
		star.canShoot = true;
		star.controller = JoyControl.P2;
		GameObject reward = new GameObject("reward");
		reward.tag = "Reward";
		// The trigger message is sent by hand, not through physics. The thunder bullet it makes
		// must carry the star's controller, P2.
		star.SendMessage("OnTriggerEnter2D", reward.AddComponent<BoxCollider2D>());
		Assert.Equal(JoyControl.P2, GameObject.Find("ThunderBullet(Clone)").GetComponent<WeaponInit>().controller);
	}

	[Fact]
	public void J45_ChainedBalloonHitsChargeTheSkillsAndTheRedSkillBlowsUpTheNearest()
	{
		// Two of items 2 and 3: the DOWN level's start spends one of each (J40), the HUD's item buttons hold the other.
		Global.savedata.putItemIntoBag(2, 2);
		Global.savedata.putItemIntoBag(3, 2);
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		Assert.True(RunUntil(() => Spawned == 3, 60 * 3));
		// Eleven chained hits fill the red gauge to exactly 100.
		for (int i = 0; i < 11; i++) gc.ShootCombo(true, Vector2.zero, JoyControl.P1);
		EngineHost.Frame();
		Assert.Equal(100f, gc.combo.redComboProgress);
		Assert.True(gc.FullEnergy(Color.red));
		Assert.True(ui.fullpowerRed.activeSelf);
		foreach (MonsterFather m in GameControl.monsters) m.path = MovePath.Move2; // walking in the lanes
		ui.RedSkillClick();
		EngineHost.Run(60);
		Assert.All(GameControl.monsters, m => Assert.True(m.hp < 0));
		// In-game items: the blue one fires (monsters in the lanes) and is spent; the yellow one has no queued monster and is kept.
		foreach (int id in new[] { 2, 3 }) GameObject.Find("item" + id).SendMessage("OnClick");
		Assert.True(GameManager.SpeedDown);
		Restart();
		// Progress 3 equals the three monsters spawned and then blown up by the red skill.
		Assert.Equal(3, Global.savedata.getAchieveProgress("ITEMKILL", "1"));
		// Item 2 was bought twice, spent once at the start and once in play, so none is left. Item
		// 3 was bought twice, spent once at the start and kept once.
		Assert.Equal(0, Global.savedata.SearchIteminBag(2).count);
		Assert.Equal(1, Global.savedata.SearchIteminBag(3).count);
	}

	[Fact]
	public void J45_TheBulletBrotherFiresItsSpecialBulletWhenItsCooldownRunsOut()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		GameObject slider = new GameObject("weaponSlider");
		slider.tag = "weaponSlider";
		slider.AddComponent<UISlider>();
		pigbrotherAnimation brother = new GameObject("brother").AddComponent<pigbrotherAnimation>();
		brother.type = BrotherType.BULLET;
		brother.controller = JoyControl.P1;
		brother.skeletonAnimation = brother.gameObject.AddComponent<SkeletonAnimation>();
		brother.initBPos = brother.transform;
		// There is no special bullet 9 s in and one at 11 s, so it fired in between, at the 10 s
		// cooldown.
		EngineHost.Run(60 * 9);
		Assert.Null(GameObject.Find("SpecialBullet01(Clone)"));
		EngineHost.Run(60 * 2); // weapon 1's BulletSpecialCD: 10 s
		Assert.NotNull(GameObject.Find("SpecialBullet01(Clone)"));
	}

	[Theory]
	[InlineData(GameMode.NORMAL, "normal01", 40)] // story DOWN map: the "super" revive with a golden door
	[InlineData(GameMode.INFINITE, "Infinite", 20)]
	public void J46_PrepaidReviveCostsDiamonds(GameMode mode, string scene, int price)
	{
		GameManager.showDailyLogin = true;
		Global.savedata.updateMoney(0, 45);
		// 45 diamonds leave 5 after the 40-diamond revive and 25 after the 20-diamond one.
		Enter(mode, 1, MapType.DOWN, scene);
		// Item 3 is added after entry. Only the story DOWN revive uses it up; the endless one
		// leaves it in the bag.
		Global.savedata.putItemIntoBag(3, 1);
		Go();
		EngineHost.Run(30);
		Hp.hp = 0;
		GameObject panel = price == 40 ? ui.singleReliveHaveItemPanel : ui.singlerelivePanel;
		Assert.True(RunUntil(() => panel.activeSelf, 120));
		// Time stops while the revive offer is up and runs again after Yes.
		Assert.Equal(0f, Time.timeScale);
		ui.Yes();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Hp.maxhp, Hp.hp);
		Assert.Equal(1, Hp.relivecount);
		Assert.Equal(price == 40 ? 5 : 3, gc.doorHp);
		EngineHost.Run(30);
		Assert.NotEqual(RoleState.DEAD, GameManager.playerState);
		Restart();
		Assert.Equal(45 - price, Global.savedata.account.rmb);
		Assert.Equal(price == 40 ? 0 : 1, Global.savedata.SearchIteminBag(3).count);
	}

	[Fact]
	public void J47_EscapePausesContinueResumesQuitSpendsAHeart()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(ui.pauseMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// A further frame lets the pause panel fill its texts before they are read.
		EngineHost.Frame();
		// The pause menu shows the level's goal and mirrors the HUD's two missions.
		PausePanelUI missions = ui.pauseMenu.GetComponent<PausePanelUI>();
		// The first line is the level's fixed goal text, and the other two must match the HUD's
		// mission notes.
		Assert.Equal(new[] { "抵御敌人的进攻", ui.missionUI2.note.text, ui.missionUI3.note.text }, missions.missions.Select(m => m.note.text).ToArray());
		ui.Continue();
		Assert.False(ui.pauseMenu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		EngineHost.Run(2);
		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal(0f, Time.timeScale);
		ui.BacktomainIngame();
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenu", 300));
		Restart();
		// Quitting to the menu from a level costs one of the five hearts.
		Assert.Equal(4, Global.savedata.account.heart);
	}

	[Fact]
	public void J48_LeadHeroTrialPausesAtTheWarningAndLendsTheHero()
	{
		// Level 5: LeadWeapon 2 (not owned), warning before monster 9.
		Enter(GameMode.NORMAL, 5, MapType.DOWN, "normal01");
		Go();
		Assert.True(RunUntil(() => ui.leadWeaponPanel.activeSelf, 60 * 25));
		// Level 5 warns before monster 9, so eight are out when the panel stops time.
		Assert.Equal(8, Spawned);
		Assert.Equal(0f, Time.timeScale);
		ui.ClickTryHeroBtn(); // too soon after the pause: ignored
		Assert.Equal(0f, Time.timeScale);
		// 100 frames later the same click is taken and lends hero 2, which stays unowned: getRole
		// gives id 0 for a hero not bought.
		EngineHost.Run(100);
		ui.ClickTryHeroBtn();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(ui.leadWeaponPanel.activeSelf);
		Assert.True(ui.GetComponent<ControlUITV>().enabled);
		Assert.Equal(2, GameManager.nowRoleIDP1);
		Assert.Equal(0, Global.savedata.getRole(2).id);
	}

	[Fact]
	public void J49_WinOffersTheLevelsWeaponAndBuyingEquipsIt()
	{
		// Level 8: PropWeapon 2 (price 2000 coins).
		Global.savedata.updateMoney(3000, 0);
		Enter(GameMode.NORMAL, 8, MapType.DOWN, "normal01");
		Go();
		Assert.True(RunUntil(() => Spawned == 14, 60 * 30));
		KillAll(100);
		Assert.True(RunUntil(() => Find<PropWeapon>() != null, 60 * 30));
		PropWeapon offer = Find<PropWeapon>();
		Assert.Equal(2, offer.weaponID);
		EngineHost.Frame();
		offer.Buy();
		Restart();
		Assert.Equal(2, Global.savedata.getWeapon(2).id);
		Assert.Equal(2, Global.savedata.account.weapon);
		// 3000 coins less the 2000 price, plus the 140 earned in the level, gives 1140.
		Assert.Equal(3000 - 2000 + 140, Global.savedata.account.coin);
	}

	[Fact]
	public void J50_FirstRunWaitsForTheIntroThenWinningOffersTheMonkey()
	{
		Global.savedata.updateMoney(0, 100);
		// A fresh save's start: the start menu's visitor key, then Loading, then normal01.
		Application.LoadLevel("StartMenu");
		EngineHost.Run(5);
		// The d-pad centre presses the start menu's focused visitor key.
		EngineHost.Press(GameManager.DPAD_CENTER);
		Entered();
		Assert.Equal("normal01", Application.loadedLevelName);
		// Spawning is held off while the intro plays.
		Assert.False(ui.isCanNormalModeUpdate);
		// The intro cutscene (SosPigBrother) holds the level for about 40 s, then its end starts the spawns.
		EngineHost.Run(60 * 35);
		Assert.Equal(0, Spawned);
		Assert.NotNull(Find<SosPigBrother>());
		// The first four spawns come only after the intro ends and its object is gone.
		Assert.True(RunUntil(() => Spawned == 4, 60 * 20));
		Assert.Null(Find<SosPigBrother>());
		KillAll(100);
		Assert.True(RunUntil(() => ui.BuyMonkeyRolePanel.activeSelf, 60 * 30));
		Assert.Equal(1, PlayerPrefs.GetInt(GameManager.uuid + "FirstEnterFight", 0));
		ui.BuyMonkey();
		Assert.Equal("MainMenu", Global.LoadName);
		Restart();
		Assert.Equal(2, Global.savedata.getRole(2).id);
		// The monkey costs 60 diamonds here: 100 less 60 leaves 40.
		Assert.Equal(40, Global.savedata.account.rmb);
	}

	[Fact]
	public void J57_DebugButtonsChargeTheSkillsSetTheirLevelsAndSwitchTheTestMap()
	{
		Enter(GameMode.NORMAL, 1, MapType.UP, "testUp");
		ui.GetEnergy();
		Assert.True(gc.FullEnergy(Color.red) && gc.FullEnergy(Color.blue) && gc.FullEnergy(Color.yellow));
		for (int i = 0; i < 5; i++) { ui.SetUpRedSkill(); ui.SetDownBlueSkill(); }
		ui.SetUpYellowSkill();
		// Five red ups give level 5, five blue downs leave level 1, and one yellow up gives level
		// 2.
		Assert.Equal(new[] { 5, 1, 2 }, new[] { Global.savedata.skills.redSkillLevel, Global.savedata.skills.blueSkillLevel, Global.savedata.skills.yellowSkillLevel });
		ui.GotoNextScene();
		Assert.True(RunUntil(() => Application.loadedLevelName == "testDown" && Find<GameControl>() != null, 200));
		Assert.Equal(MapType.DOWN, GameManager.maptype);
		// A test scene's DebugLevel forces the level and mode, then takes the level's scenery.
		GameObject debug = new GameObject("DebugLevel");
		// The object stays inactive while level and gamemode are set, so both are in place before
		// the component first runs on activation.
		debug.SetActive(false);
		DebugLevel d = debug.AddComponent<DebugLevel>();
		d.level = 12;
		d.gamemode = GameMode.TRY;
		debug.SetActive(true);
		EngineHost.Frame();
		Assert.Equal(12, GameManager.currentLevel);
		Assert.Equal(GameMode.TRY, GameManager.gamemode);
		Assert.Equal(2, GameManager.Sceneindex); // level 12's scenery
	}
}
