using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Level scenes are built by the scene table (GameControl + UIControl). The scene file itself is not written:
// Enter() puts in, as blank placeholders, what it would hold and the code finds by tag or name (Player,
// Player2P, SpecialPosP1/P2, door, MainGame, bro, rope, Point), the hero skeletons, the sizes of its arrays,
// the serialized map type, the TV controller on the UI object, and panels that start hidden.
public abstract class LevelSceneTest : GameTest
{
	protected GameControl gc;
	protected UIControl ui;
	protected GameObject player, player2p;

	protected LevelSceneTest()
	{
		Boot();
		PlayerPrefs.SetInt("Lead1", 1);
		PlayerPrefs.SetInt("Lead2", 1);
		// The menu's music object (StartMenu's musicObj) carries the Music script.
		music = Placeholder("music").GetComponent<Music>();
		music.music = Enumerable.Range(1, 4).Select(i => (AudioClip)Resources.Load("Music/scene" + i, typeof(AudioClip))).ToArray();
		EngineHost.Frame();
	}
	protected Music music;

	protected static GameObject Placeholder(string name)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Scene/" + name));
		go.name = name;
		return go;
	}
	static void Tagged(string name, string tag)
	{
		GameObject go = Placeholder(name);
		go.tag = tag;
		UnityEngine.Object.DontDestroyOnLoad(go);
	}
	// The hero object is in the scene from its start (UIControl.Awake may look it up); its scripts wake after the scene's.
	static GameObject Hero(string tag, JoyControl controller)
	{
		GameObject p = GameObject.FindWithTag(tag);
		p.SetActive(false);
		p.GetComponent<Shoot>().shootPosGroup = Enumerable.Range(0, 5).Select(i => Placeholder(tag + "shootpos" + i).transform).ToArray();
		PlayerAnimation pa = p.GetComponent<PlayerAnimation>();
		pa.controller = controller;
		pa.roleSkeletons = new SkeletonAnimation[5];
		for (int i = 0; i < 5; i++) pa.roleSkeletons[i] = Placeholder(tag + "hero" + i).GetComponent<SkeletonAnimation>();
		p.SetActive(true);
		return p;
	}

	// As MainMenu.EnterGame/EnterGameNoHeart: mode, level, map type and Global.LoadName, then the Loading scene.
	protected void Enter(GameMode mode, int level, MapType map, string scene)
	{
		foreach (string n in new[] { "SpecialPosP1", "SpecialPosP2", "Point", "Point2" }) Tagged(n, n);
		foreach (string n in new[] { "door", "MainGame", "bro", "rope" }) Tagged(n, "Untagged");
		bool two = mode == GameMode.INFINITE2P || mode == GameMode.LOCALFLGHT || mode == GameMode.AIFLGHT;
		Tagged("Player", "Player");
		if (two) Tagged("Player2P", "Player2P");
		GameManager.gamemode = mode;
		GameManager.currentLevel = level;
		GameManager.maptype = map;
		Global.LoadName = scene;
		Load("Loading");
		Assert.True(RunUntil(() => Find<GameControl>() != null, 200));
		gc = Find<GameControl>();
		ui = Find<UIControl>();
		gc.maptype = GameManager.maptype = map;
		ControlUITV tv = ui.gameObject.AddComponent<ControlUITV>();
		tv.enabled = false;
		tv.buttons = new[] { Placeholder("button").GetComponent<TVBtn>() };
		tv.XCount = tv.YCount = 1;
		tv.enabled = true;
		ui.fonts = new[] { Placeholder("font1").GetComponent<UIFont>(), Placeholder("font2").GetComponent<UIFont>() };
		player = Hero("Player", JoyControl.P1);
		if (two) player2p = Hero("Player2P", JoyControl.P2);
		ui.leadfoolish = new[] { Placeholder("lead1"), Placeholder("lead2"), Placeholder("lead3") };
		ui.levelProgress.bigCounts = new[] { Placeholder("big1").GetComponent<UISprite>(), Placeholder("big2").GetComponent<UISprite>() };
		gc.downModemonsterQueue = new[] { Placeholder("q1").transform, Placeholder("q2").transform, Placeholder("q3").transform };
		gc.Scenes = new[] { Placeholder("scene1"), Placeholder("scene2"), Placeholder("scene3"), Placeholder("scene4") };
		foreach (winGamePanel w in new[] { ui.winGame, ui.loseGame })
		{
			w.missions = new[] { Placeholder("m1").GetComponent<GameMissionUI>(), Placeholder("m2").GetComponent<GameMissionUI>(), Placeholder("m3").GetComponent<GameMissionUI>() };
			w.stars = new[] { Placeholder("s1"), Placeholder("s2"), Placeholder("s3") };
		}
		ui.accountUI.hearts = Enumerable.Range(0, 5).Select(i => Placeholder("heart" + i).GetComponent<UISprite>()).ToArray();
		ui.bossHP.bossHp = true;
		ui.bossHP.isplayer = JoyControl.P1;
		foreach (Component c in new Component[] { ui.winGame, ui.loseGame, ui.infiniteGamePanel, ui.pvpGamePanel, ui.pveNetGamePanel, ui.bossHP })
			c.gameObject.SetActive(false);
		EngineHost.Frame();
	}

	// The ready-go countdown's end (its tween event) calls Readygo.Go.
	protected void Go()
	{
		ui.startgame();
		GameObject.Find("readygo(Clone)").GetComponent<Readygo>().Go();
	}

	// No server reply is awaited in a level: frames run without the base's pause between them.
	protected static new bool RunUntil(Func<bool> done, int maxFrames)
	{
		return EngineHost.RunUntil(done, maxFrames);
	}

	protected static int Spawned { get { return GameControl.monsters.Count; } }

	// Each monster is scored (a point ball flies to the score) and falls dead, as a shot monster does.
	protected void KillAll(int points)
	{
		foreach (MonsterFather m in GameControl.monsters.ToArray())
		{
			if (points > 0) gc.InitPoint(Vector2.zero, Vector2.zero, Color.white, points, false, JoyControl.P1);
			m.Dead(DeadType.EXPLOSE);
		}
	}

	protected PlayerAttribute Hp { get { return player.GetComponent<PlayerAttribute>(); } }
}

public class LevelTests : LevelSceneTest
{
	[Fact]
	public void J39_LevelSpawnsTheDataOrderOnItsLanesAtItsTimes()
	{
		// Level 1: lanes 1@4@7@3@6@2@5, times 2@4@..@14 → spawn at time - lane/2 - 1: 0.5, 1, 1.5, 5.5, 6, 10, 10.5 s.
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		EngineHost.Run(60 * 2);
		Assert.Equal(3, Spawned);
		EngineHost.Run(60 * 9);
		Assert.Equal(7, Spawned);
		float[] laneX = { 1.58f, 4.58f, 7.58f, 3.58f, 6.58f, 2.58f, 5.58f };
		foreach (MonsterFather m in GameControl.monsters)
		{
			Assert.Equal(laneX[m.Initnum - 1], m.needPos[0].x, 3);
			Assert.Equal(3, m.hp);
		}
		levelInfo info = Global.foodielocation.getlevelInfo(1);
		Assert.Equal(info.balloonorder.Split('@').OrderBy(s => s), GameControl.monsters.Select(m => m.balloonName).OrderBy(s => s));
	}

	[Fact]
	public void J40_BagItemsAreUsedAtTheStartOfADownLevel()
	{
		for (int id = 1; id <= 3; id++) Global.savedata.putItemIntoBag(id, 1);
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Assert.Equal(5, gc.doorHp);
		Assert.NotNull(GameObject.Find("EnergyFeeder(Clone)"));
		Assert.NotNull(GameObject.Find("landmine(Clone)"));
		Restart();
		for (int id = 1; id <= 3; id++) Assert.Equal(0, Global.savedata.SearchIteminBag(id).count);
	}

	[Fact]
	public void J41_WinScoresStarsAndCoinsWithTheHerosBonus()
	{
		Global.savedata.updateRole(1, 2); // hero 1 at level 2: AddCoin 5
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		Assert.True(RunUntil(() => Spawned == 7, 60 * 12));
		KillAll(305);
		Assert.True(RunUntil(() => Global.savedata.getLevel(1).id != 0, 60 * 30));
		Assert.Equal(GameResult.WIN, GameManager.gameresult);
		Assert.True(ui.winGame.gameObject.activeSelf);
		Restart();
		// 2135 points: round(213 × 105 / 100) = 224 coins; mission 2 (3 balloons) not done, mission 3 (lose ≤ 2 hp) done.
		Assert.Equal(2135, Global.savedata.getLevel(1).score);
		Assert.Equal(2, Global.savedata.getLevel(1).stars);
		Assert.Equal(224, Global.savedata.account.coin);
	}

	[Fact]
	public void J41_DeathWithTheReviveDeclinedSpendsAHeart()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		EngineHost.Run(30);
		Hp.hp = 0;
		Assert.True(RunUntil(() => Time.timeScale == 0, 120));
		Assert.True(ui.singleReliveHaveItemPanel.activeSelf);
		// The revive countdown runs out: No() declines, then LoseGame.
		Assert.True(RunUntil(() => GameManager.gameresult == GameResult.LOSE && Global.savedata.account.heart == 4, 60 * 10));
		Assert.True(ui.tryrolePanel.activeSelf);
		Restart();
		Assert.Equal(4, Global.savedata.account.heart);
	}

	[Fact]
	public void J42_BossSpawnsWithItsSkillsAndItsDeathIsScored()
	{
		// The boss prefab carries its script; the state that lets BossModeUpdate spawn it (NULL) is set by nothing written.
		((GameObject)Resources.Load("Prefabs/boss_fish01")).GetComponent<FishBoss>().monstername = MonsterName.boss_fish01;
		Enter(GameMode.NORMAL, 10, MapType.BOSS, "Boss01");
		GameManager.gameproduce = GameProduce.NULL;
		EngineHost.Run(3);
		FishBoss boss = Find<FishBoss>();
		Assert.NotNull(boss);
		Assert.True(ui.bossHP.gameObject.activeSelf);
		Assert.Equal(60, boss.hp);
		Assert.Equal(8f, boss.getSkillCD("Beam").cdTime);
		Assert.Equal(5f, boss.getSkillCD("strike").cdTime);
		GameManager.gameproduce = GameProduce.GAMING; // as the boss's entrance ends (FishBoss.cs:108, animation-driven)
		gc.InitPoint(Vector2.zero, Vector2.zero, Color.white, 2000, false, JoyControl.P1);
		boss.state = RoleState.DEAD;
		GameManager.bossdeadeffectover = true;
		Assert.True(RunUntil(() => Global.savedata.getLevel(10).id != 0, 60 * 30));
		Restart();
		Assert.Equal(2000, Global.savedata.getLevel(10).score);
		Assert.Equal(200, Global.savedata.account.coin);
	}

	[Fact]
	public void J43_RestartSpendsAHeartNextLevelOpensTheReadyPanel()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		GameControl first = gc;
		ui.reloadingame();
		Assert.True(RunUntil(() => Find<GameControl>() != null && Find<GameControl>() != first, 120));
		Assert.Equal("normal01", Application.loadedLevelName);
		Assert.Equal(4, Global.savedata.account.heart);

		ui = Find<UIControl>();
		Global.savedata.account.heart = 0;
		ui.reloadingame();
		Assert.True(ui.buyHeart.activeSelf);

		GameManager.maxLevel = 20; // set by the menu's level buttons
		ui.gonextLevel();
		Assert.Equal(2, GameManager.currentLevel);
		Assert.True(GameManager.backtobattleprepare && GameManager.backtochoooseLevel);
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenu", 300));
		Restart();
		Assert.Equal(4, Global.savedata.account.heart);
	}
}
