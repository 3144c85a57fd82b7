using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Level scenes are built by the scene table (examples/Player: LevelScreen, GameControl, UIControl). The tests enter
// them as the menu does and drive them.
public abstract class LevelSceneTest : GameTest
{
	protected GameControl gc;
	protected UIControl ui;
	protected GameObject player;
	protected Music music;

	protected LevelSceneTest()
	{
		Boot();
		PlayerPrefs.SetInt("Lead1", 1);
		PlayerPrefs.SetInt("Lead2", 1);
		// The music object the start menu leaves (an instance of its musicObj prefab).
		music = ((GameObject)UnityEngine.Object.Instantiate(Scenes.MusicPrefab((GameObject)Resources.Load("Scene/music")))).GetComponent<Music>();
		EngineHost.Frame();
	}

	// As MainMenu.EnterGame/EnterGameNoHeart: mode, level, map type and Global.LoadName, then the Loading scene.
	protected void Enter(GameMode mode, int level, MapType map, string scene)
	{
		GameManager.gamemode = mode;
		GameManager.currentLevel = level;
		GameManager.maptype = map;
		Global.LoadName = scene;
		Load("Loading");
		Entered();
	}

	// The level scene that Loading leads to, once it is built.
	protected void Entered()
	{
		Assert.True(RunUntil(() => Find<GameControl>() != null, 300));
		gc = Find<GameControl>();
		ui = Find<UIControl>();
		player = GameObject.FindWithTag("Player");
		EngineHost.Frame();
	}

	// The hero's start shows the ready-go countdown, whose tween's end (Readygo.Go) starts the round.
	protected void Go()
	{
		Assert.True(RunUntil(() => GameManager.gameproduce == GameProduce.GAMING, 300));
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

	[Theory]
	[InlineData(MapType.DOWN, "normal01", 0)]
	[InlineData(MapType.UP, "testUp", 1)]  // items are for DOWN maps only
	public void J40_BagItemsAreUsedAtTheStartOfADownLevel(MapType map, string scene, int left)
	{
		for (int id = 1; id <= 3; id++) Global.savedata.putItemIntoBag(id, 1);
		Enter(GameMode.NORMAL, 1, map, scene);
		Assert.Equal(left == 0 ? 5 : 3, gc.doorHp);
		Assert.Equal(left == 0, GameObject.Find("EnergyFeeder(Clone)") != null);
		Assert.Equal(left == 0, GameObject.Find("landmine(Clone)") != null);
		Restart();
		for (int id = 1; id <= 3; id++) Assert.Equal(left, Global.savedata.SearchIteminBag(id).count);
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
		EngineHost.Frame(); // the panel's Start gives the DOWN map's main mission
		Assert.Equal("抵御敌人的进攻", ui.winGame.missions[0].note.text);
		Restart();
		// 2135 points: round(213 × 105 / 100) = 224 coins; mission 2 (3 balloons) not done, mission 3 (lose ≤ 2 hp) done.
		Assert.Equal(2135, Global.savedata.getLevel(1).score);
		Assert.Equal(2, Global.savedata.getLevel(1).stars);
		Assert.Equal(224, Global.savedata.account.coin);
	}

	[Fact]
	public void J41_DeathWithTheReviveDeclinedSpendsAHeart()
	{
		Global.savedata.buyRole(2); // the offer passes the owned second hero for the third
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
	public void J41_TheGateFallingWithTheReviveDeclinedEndsAsALoss()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		Assert.True(RunUntil(() => Spawned == 3, 60 * 3));
		// The three monsters reach the gate (GOD there, as a monster that arrived).
		foreach (MonsterFather m in GameControl.monsters) { m.state = RoleState.GOD; gc.AddDangerMonster(m); }
		Assert.True(RunUntil(() => Time.timeScale == 0, 120));
		Assert.True(ui.singleReliveHaveItemPanel.activeSelf);
		// The revive countdown runs out; the gate falls and LoseGame ends the story level.
		Assert.True(RunUntil(() => Global.savedata.account.heart == 4, 60 * 10));
		Assert.True(ui.tryrolePanel.activeSelf);
		Assert.False(ui.tryRoleOverPanel.activeSelf);
		// The offer names the next hero not owned (only the first is).
		EngineHost.Frame();
		TryRolePanel offer = ui.tryrolePanel.GetComponent<TryRolePanel>();
		Assert.Equal("猴赛雷想加入您的队伍。我一定会把对方打得落花流水！", offer.roleHelpLabel.text);
		Assert.Equal("猴赛雷", offer.leadhero.roleNameLabel.text);
		Restart();
		Assert.Equal(4, Global.savedata.account.heart);
	}

	[Fact]
	public void J42_BossSpawnsWithItsSkillsAndItsDeathIsScored()
	{
		// The boss prefab carries its script. A boss map has no ready-go: the boss comes before the round starts.
		((GameObject)Resources.Load("Prefabs/boss_fish01")).GetComponent<FishBoss>().monstername = MonsterName.boss_fish01;
		Enter(GameMode.NORMAL, 10, MapType.BOSS, "Boss01");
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
