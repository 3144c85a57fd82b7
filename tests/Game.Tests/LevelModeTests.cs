/*
 * Level-mode tests enter a game scene through the LevelSceneTest base and drive it frame by frame
 * with EngineHost. They cover endless mode's weighted spawns, five-level blocks, attempts and
 * saved score, the hero trial, the local and robot duels, and the duel scenery and music. Values
 * meant to last are checked after Restart, so they must have reached the save, not only memory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelModeTests : LevelSceneTest
{
	[Fact]
	public void J51_EndlessSpawnsByWeightRunsInBlocksOfFiveAndSavesTheScoreAtTheEnd()
	{
		Global.savedata.updateRole(1, 2); // AddCoin 5
		Enter(GameMode.INFINITE, 1, MapType.DOWN, "Infinite");
		int block = GameManager.currentLevel;
		// Endless levels come in blocks of five ids whose first id is 1 modulo 5, such as 6 to 10.
		// Entry lands on a block's first level.
		Assert.Equal(1, block % 5);
		Go();
		EngineHost.Run(60 * 9); // before the group window (10..40 s): single spawns by weight
		NewInfiniteLevel info = Global.foodielocation.getinfinitelevelInfo(block);
		// monsterorder holds entries split by '@', and each begins with the monster name before
		// its first '*'.
		string[] names = info.monsterorder.Split('@').Select(e => e.Split('*')[0]).ToArray();
		Assert.InRange(Spawned, 2, 5);
		Assert.All(GameControl.monsters, m => Assert.Contains(m.name.Replace("(Clone)", ""), names));
		for (int i = 1; i <= 4; i++)
		{
			gc.UpdateinfiniteModeLevel();
			Assert.Equal(block + i, GameManager.currentLevel);
		}
		gc.UpdateinfiniteModeLevel(); // the block's last wave: a random other block
		Assert.Equal(1, GameManager.currentLevel % 5);
		Assert.NotEqual(block, GameManager.currentLevel);

		// 1234 is P1's score, which the Restart below finds as the endless challenge's saved
		// score.
		gc.InitPoint(Vector2.zero, Vector2.zero, Color.white, 1234, false, JoyControl.P1);
		EngineHost.Run(60);
		Hp.hp = 0;
		Assert.True(RunUntil(() => ui.tryrolePanel.activeSelf, 60 * 10)); // revive lapsed, then the try-hero offer
		ui.dontgototryrole();
		Assert.True(RunUntil(() => ui.infiniteGamePanel.gameObject.activeSelf, 60 * 5));
		// The label shows coins after the hero's bonus: 123 × 1.05 is 129.15, which rounds to 129.
		Assert.Equal("129", ui.infiniteGamePanel.coinLabel.text);
		Restart();
		Assert.Equal(1234, Global.savedata.getchallengedata(1).score);
		Assert.Equal(129, Global.savedata.account.coin); // round(123 × 1.05)
	}

	[Fact]
	public void J51_ANewWaveTakesOnlyItsOwnWeightsAndEnergyDrops()
	{
		Enter(GameMode.INFINITE, 1, MapType.DOWN, "Infinite");
		int block = GameManager.currentLevel;
		List<NewInfiniteLevel> rows = Global.foodielocation.newinfinitelevels;
		string first = rows.Find(r => r.id == block).monsterorder.Split('*')[0];
		// The next two waves: only the block's first monster, on half the roll; an energy drop on a 50th monster.
		for (int i = 0; i < rows.Count; i++)
		{
			if (rows[i].id != block + 1 && rows[i].id != block + 2) continue;
			NewInfiniteLevel row = rows[i];
			row.monsterorder = first + "*50*20";
			row.monsterenergy = "50*1";
			rows[i] = row;
		}
		Go();
		// One step first puts the game on block + 1, the first of the two edited waves, before
		// anything spawns.
		gc.UpdateinfiniteModeLevel();
		EngineHost.Run(60 * 9);
		Assert.InRange(Spawned, 2, 5);
		Assert.All(GameControl.monsters, m => Assert.Equal(first, m.name.Replace("(Clone)", "")));
		gc.UpdateinfiniteModeLevel(); // the 50th monster of the last wave never came
		Assert.Equal(block + 2, GameManager.currentLevel);
	}

	[Fact]
	public void J51_EndlessRestartSpendsAnAttemptOrOffersToBuyMore()
	{
		Enter(GameMode.INFINITE, 1, MapType.DOWN, "Infinite");
		int attempts = Global.savedata.account.infinitecount;
		Assert.True(attempts > 0);
		ui.reloadingame();
		// A restart spends its attempt at once, before the scene reloads.
		Assert.Equal(attempts - 1, Global.savedata.account.infinitecount);
		GameControl first = gc;
		Assert.True(RunUntil(() => Find<GameControl>() != null && Find<GameControl>() != first, 120));
		Assert.Equal("Infinite", Application.loadedLevelName);
		// The reload built a new GameControl and UIControl, so the fields are pointed at the new
		// ones.
		gc = Find<GameControl>();
		ui = Find<UIControl>();
		// Taking attempts - 1 away empties the count: with 2 at entry, 1 is left and becomes 0.
		// The next restart then finds none and opens the purchase panel instead of reloading.
		Global.savedata.updateChallengeCount(-(attempts - 1), 0, 0);
		ui.reloadingame();
		Assert.True(ui.buyPowerPanel.activeSelf);
		EngineHost.Run(60);
		Assert.Same(gc, Find<GameControl>());
		Restart();
		Assert.Equal(0, Global.savedata.account.infinitecount);
	}

	[Fact]
	public void J52_TryingAHeroScoresNothingAndOffersToBuyIt()
	{
		Global.savedata.updateMoney(0, 100);
		GameManager.tryroleid = 2;
		Enter(GameMode.TRY, 1, MapType.GRASS, "tryrole01"); // the shop's Try sets no map type: the scene holds it
		Go();
		Assert.Equal(10000, Hp.maxhp);
		Assert.True(RunUntil(() => Spawned == 10, 60 * 25));
		KillAll(100);
		Assert.True(RunUntil(() => ui.tryRoleOverPanel.activeSelf, 60 * 10));
		Assert.Equal(0, gc.totalPoint);
		ui.tryRoleOverPanel.GetComponent<TryRoleGameOver>().Buy();
		Assert.True(GameManager.backtoshop);
		Restart();
		Assert.Equal(2, Global.savedata.getRole(2).id);
		// The hero was bought from the trial's end panel: 100 diamonds less its price leaves 40,
		// so the price is 60.
		Assert.Equal(40, Global.savedata.account.rmb);
	}

	[Fact]
	public void J53_LocalDuelTimeUpComparesTheScores()
	{
		GameManager.pvpCurrentScene = 1;
		Enter(GameMode.LOCALFLGHT, 1, MapType.DOWN, "LoaclFight");
		Go();
		gc.AddPointP1(300);
		gc.AddPointP2(500);
		Assert.True(RunUntil(() => ui.pvpGamePanel.gameObject.activeSelf, 60 * 95));
		Assert.Equal(FlghtGameResult.P2WIN, GameManager.flghtGameResult);
		Assert.Equal("300", ui.pvpGamePanel.p1SocreLabel.text);
		Assert.Equal("500", ui.pvpGamePanel.P2ScoreLabel.text);
	}

	[Theory]
	[InlineData(500, 300, 5, 8, 8)]  // second straight win: +3
	[InlineData(300, 500, 0, 0, 0)]  // loss: -1, kept at 0
	public void J54_AiDuelResultAddsToTheIntegral(int p1, int p2, int before, int saved, int after)
	{
		GameManager.pvpNetWinNumber = 1;
		GameManager.aiPlayerIntegral = before;
		GameManager.pvpCurrentScene = 1;
		Enter(GameMode.AIFLGHT, 1, MapType.DOWN, "AiFlght");
		Go();
		// The robot (AIContrl) steers the second hero.
		Transform robot = GameObject.FindWithTag("Player2P").transform;
		float y = robot.position.y;
		// The robot counts as steering once the second hero's y differs from where it stood at the
		// start.
		Assert.True(RunUntil(() => robot.position.y != y, 60 * 10));
		gc.AddPointP1(p1);
		gc.AddPointP2(p2);
		Assert.True(RunUntil(() => ui.pveNetGamePanel.gameObject.activeSelf || ui.tryrolePanel.activeSelf, 60 * 95));
		if (p1 < p2) ui.dontgototryrole(); // the loser declines the try-hero offer
		Assert.True(ui.pveNetGamePanel.gameObject.activeSelf);
		Assert.Equal(after, GameManager.aiPlayerIntegral);
		Restart();
		Assert.Equal(saved, Global.savedata.getchallengedata(3).score);
	}

	[Fact]
	public void J56_DuelSceneShowsItsSceneryAndPlaysItsMusic()
	{
		GameManager.pvpCurrentScene = 3;
		Enter(GameMode.LOCALFLGHT, 1, MapType.DOWN, "LoaclFight");
		EngineHost.Run(5);
		Assert.Equal(3, GameManager.Sceneindex);
		// Scene 3 is the third entry of gc.Scenes, index 2, and the only one active.
		Assert.Equal(new[] { false, false, true, false }, gc.Scenes.Select(s => s.activeSelf).ToArray());
		Assert.Equal("scene3", music.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void J56_SceneryScrollsItsTextureBySecondsNotFrames()
	{
		GameObject scenery = new GameObject("scenery");
		Material mat = scenery.AddComponent<Renderer>().material;
		scenery.AddComponent<UvTexture>();
		// One frame runs first so the new UvTexture has started before OnBecameVisible reaches it.
		EngineHost.Frame();
		scenery.SendMessage("OnBecameVisible");
		EngineHost.Run(60);
		// 60 frames are one second, so an offset of 0.5 on each axis means half a unit per second.
		// It is checked to two decimals.
		Assert.Equal(-0.5f, mat.mainTextureOffset.x, 2);
		Assert.Equal(0.5f, mat.mainTextureOffset.y, 2);
	}
}
