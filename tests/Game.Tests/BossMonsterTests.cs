using System.Linq;
using UnityEngine;
using Xunit;

// Bosses, monsters, balloons and obstacles in a level. Their prefabs carry their scripts; what the
// stand-in does not run (collisions, Spine events, physics) the tests do as the engine would.
public class BossMonsterTests : LevelSceneTest
{
	// A boss prefab with its script, as a level or a boss's own skill instantiates it; InitBoss loads the attributes.
	static T Spawn<T>(string prefab, MonsterName name) where T : MonsterFather
	{
		GameObject p = (GameObject)Resources.Load("Prefabs/" + prefab);
		p.GetComponent<T>().monstername = name;
		T boss = ((GameObject)Object.Instantiate(p)).GetComponent<T>();
		boss.LoadAttribute(1);
		EngineHost.Frame();
		return boss;
	}

	[Fact]
	public void J42_CatBossSinksAfterDefeatAndIsRemovedBelowTheScreen()
	{
		((GameObject)Resources.Load("Prefabs/boss_cat01")).GetComponent<BossCat>().monstername = MonsterName.boss_cat01;
		Enter(GameMode.NORMAL, 20, MapType.BOSS, "Boss02");
		EngineHost.Run(3);
		BossCat boss = Find<BossCat>();
		boss.path = MovePath.Move2;
		boss.hp = 0;
		EngineHost.Run(30);
		Assert.Equal(RoleState.DEAD, boss.state);
		boss.transform.position = new Vector3(0.5f, -7.5f); // sunk under its low gravity
		EngineHost.Frame();
		Assert.True(boss == null);
	}

	[Fact]
	public void J42_FishBossChargesAheadWhenThePlayerIsBehindItAndSwimsBack()
	{
		((GameObject)Resources.Load("Prefabs/boss_fish01")).GetComponent<FishBoss>().monstername = MonsterName.boss_fish01;
		Enter(GameMode.NORMAL, 10, MapType.BOSS, "Boss01");
		EngineHost.Run(3);
		FishBoss boss = Find<FishBoss>();
		boss.skillsorderList.Add("strike");
		boss.path = MovePath.Move2;
		player.transform.position = new Vector3(-9f, 0f);
		// No tooth is hit: after 3 s it charges to x 18, then swims back and walks in (Move3).
		Assert.True(RunUntil(() => boss.path == MovePath.Move3, 60 * 15));
	}

	[Fact]
	public void J42_JokerSkillsKeepTheirCooldown()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		BossJoker boss = Spawn<BossJoker>("boss_joker01", MonsterName.boss_joker01);
		boss.path = MovePath.Move3; // on the wolf stack: a bomb each time its 6 s cooldown ends
		EngineHost.Run(60 * 10);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == "Balloon_bomb02(Clone)"));
	}

	[Fact]
	public void J42_JokerRopeWolvesKeepRunningWhileItMoves()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		BossJoker boss = Spawn<BossJoker>("boss_joker01", MonsterName.boss_joker01);
		boss.jokerpath = JokerPath.FORM3;
		boss.path = MovePath.Move1;
		EngineHost.Frame();
		SkeletonAnimation wolf = new GameObject("wolf").AddComponent<SkeletonAnimation>();
		Find<JokerRope>().wolfbrothers = new[] { wolf };
		EngineHost.Frame();
		Spine.TrackEntry run = wolf.state.GetCurrent(0);
		Assert.Equal("run_03", run.animation.name);
		EngineHost.Run(10);
		Assert.Same(run, wolf.state.GetCurrent(0));
	}

	[Fact]
	public void J42_AngryDragonIsUntouchableWhileItCastsItsFireball()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		DragonBoss boss = Spawn<DragonBoss>("boss_dragon01", MonsterName.boss_dragon01);
		boss.skillsorderList.Add("fireball*1*1*n");
		boss.angerskillsorderList.Add("fireball*1*1*n");
		boss.needPos.Add(Vector2.zero);
		boss.path = MovePath.Move2;
		boss.hp = boss.maxHp / 4;
		Assert.True(RunUntil(() => boss.currentAnimation == "skill_sprfire01_nu", 60));
		EngineHost.Frame();
		Assert.Equal(RoleState.GOD, boss.state);
	}

	[Fact]
	public void J41_ANonLethalBlastIsNoOneShotKill()
	{
		// Level 8: mission 2 a combo of 3, mission 3 one monster downed by a single shot (KILLBYONE).
		Enter(GameMode.NORMAL, 8, MapType.DOWN, "normal01");
		Go();
		Assert.True(RunUntil(() => Spawned == 14, 60 * 30));
		MonsterFather m = GameControl.monsters[0];
		m.path = MovePath.Move2;
		int hp = m.hp;
		GameManager.Boom(m.transform.position, 0.1f, 1, JoyControl.P1); // hit, not downed
		Assert.Equal(hp - 1, m.hp);
		KillAll(100);
		Assert.True(RunUntil(() => Global.savedata.getLevel(8).id != 0, 60 * 30));
		Restart();
		Assert.Equal(1, Global.savedata.getLevel(8).stars);
	}

	[Fact]
	public void J41_MonsterThrowsItsBombWithTheForceOfTheThrowPoint()
	{
		((GameObject)Resources.Load("Prefabs/Bullet/bomb01")).GetComponent<MonsterWeapon>().Force = new Vector2(1f, 0f);
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		Assert.True(RunUntil(() => Spawned == 1, 60 * 3));
		MonsterFather m = GameControl.monsters[0];
		float x = player.transform.position.x;
		m.shootPos.position = new Vector3(x, 0f);
		m.head.position = new Vector3(x + 5f, 0f);
		m.Attack("bomb01", m.head); // its "attack03" animation event
		Assert.Equal(1f, GameObject.Find("bomb01(Clone)").GetComponent<MonsterWeapon>().Force.x, 3);
	}

	[Fact]
	public void J41_CatBalloonTurnsGreenOnceAndBurstsGreen()
	{
		((GameObject)Resources.Load("Prefabs/Balloon_cat01")).GetComponent<Balloon>().bname = BalloonName.Balloon_cat01;
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Balloon b = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Balloon_cat01"))).GetComponent<Balloon>();
		EngineHost.Frame();
		for (int i = 0; i < 3; i++) b.ShootBalloon(1, 1, null, JoyControl.P1); // hp 3
		Assert.Equal("po_green", b.skeletonAnim.state.GetCurrent(0).animation.name);
	}

	[Fact]
	public void J41_ObstacleWithoutAHealthBarIsRemovedAndScored()
	{
		Enter(GameMode.NORMAL, 1, MapType.DOWN, "normal01");
		Go();
		GameObject box = new GameObject("box");
		Obstacle o = box.AddComponent<Obstacle>();
		o.id = 1; // hp 3, 50 points
		o.gamecontrol = gc;
		o.pointPos = box.transform;
		GameControl.obstacles.Add(o);
		EngineHost.Frame();
		o.LoseHp(3);
		EngineHost.Frame();
		Assert.True(o == null);
		Assert.Empty(GameControl.obstacles);
		Assert.True(RunUntil(() => gc.totalPoint == 50, 60 * 5));
	}
}
