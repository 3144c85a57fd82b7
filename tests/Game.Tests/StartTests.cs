// The start as examples/Player runs it: the scene table, "StartMenu", the frame loop and the remote's keys.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	/// <summary>
	/// Records scene names in the order they were loaded, one entry per change.
	/// </summary>
	readonly List<string> scenes = new List<string>();

	// Loads the start menu and runs frames until its scripts have started, noting each scene loaded.
	StartMenu Start()
	{
		// Loads through Application.LoadLevel and runs 5 frames, recording the scene on each.
		Application.LoadLevel("StartMenu");
		Frames(5);
		return Find<StartMenu>();
	}

	void Frames(int n)
	{
		for (int i = 0; i < n; i++) { EngineHost.Frame(); Note(); }
	}

	bool Reach(string scene, int maxFrames = 300)
	{
		return RunUntil(() => { Note(); return Application.loadedLevelName == scene; }, maxFrames);
	}

	void Note()
	{
		// Appends only when the loaded scene differs from the last entry. Many frames on one scene
		// therefore add it once, giving sequences like StartMenu, Loading, normal01.
		if (scenes.Count == 0 || scenes[scenes.Count - 1] != Application.loadedLevelName) scenes.Add(Application.loadedLevelName);
	}

	// A new run of the program on the same save folder, without booting: the start menu loads the save itself.
	void NewRun()
	{
		// Resets the engine and statics and points the persistent path at the same SaveDir, so the
		// next start opens the save the test left behind.
		EngineHost.Reset();
		ResetStatics();
		EngineHost.PersistentDataPath = SaveDir;
	}

	[Fact]
	public void J4_J7_FirstStart_TheVisitorKeyGoesThroughLoadingToTheTutorialLevel()
	{
		Start();
		// The start menu waits for the key.
		Frames(60);
		Assert.Equal("StartMenu", Application.loadedLevelName);
		Assert.Equal(5, Global.savedata.account.heart);
		Assert.NotEmpty(Global.foodielocation.levels);
		EngineHost.Press(GameManager.DPAD_CENTER);
		Assert.True(Reach("normal01"));
		Assert.Equal(new[] { "StartMenu", "Loading", "normal01" }, scenes);
		// The tutorial level is level 0, and without Boot the internal network flag is still set.
		Assert.Equal(0, GameManager.currentLevel);
		Assert.True(GameManager.IsInternalNetworkPlatform);
	}

	[Theory]
	[InlineData("tutorial done")]
	[InlineData("two levels saved")]
	public void J7_J10_LaterStartsGoToTheMainMenu_ShowingTheSavesDiamondsAndHearts(string past)
	{
		GameManager.IsInternalNetworkPlatform = true;
		Boot();
		Global.savedata.updateMoney(0, 77);
		Global.savedata.UseHeart();
		// Either the intro preference or two cleared levels must send later starts to MainMenu.
		// PlayerPrefs.Save keeps the preference across NewRun.
		if (past == "tutorial done") PlayerPrefs.SetInt(SystemInfo.deviceUniqueIdentifier + "FirstEnterFight", 1);
		else { Global.savedata.InputScore(1, 100, 3); Global.savedata.InputScore(2, 100, 3); }
		PlayerPrefs.Save();
		NewRun();

		Start();
		EngineHost.Press(GameManager.DPAD_CENTER);
		Assert.True(Reach("MainMenu"));
		Frames(3);
		Assert.Equal(new[] { "StartMenu", "Loading", "MainMenu" }, scenes);
		AccountUI bar = GameObject.FindWithTag("Account").GetComponent<AccountUI>();
		Assert.Equal("77", bar.rLabel.text);
		// 77 diamonds are added and one of 5 hearts is used, so the bar shows 4 and a running
		// mm:ss recovery timer.
		Assert.Equal("4", bar.heartaddition.text);
		Assert.Matches("^\\d\\d:\\d\\d$", bar.timecounting.text);
	}

	[Fact]
	public void J6_AStartOnANewDayResetsTheDailyCounts()
	{
		GameManager.IsInternalNetworkPlatform = true;
		Boot();
		Global.savedata.updateChallengeCount(-2, -2, -3);
		// All three counts are zeroed and the stored login time is moved to the previous day, so
		// the next start treats it as a new day.
		BootTests.Exec("UPDATE Account SET LoginTime=(?)", System.DateTime.Now.AddDays(-1).ToString());
		NewRun();

		Start();
		EngineHost.Press(GameManager.DPAD_CENTER);
		Assert.True(Reach("normal01"));
		Assert.Equal(2, Global.savedata.account.infinitecount);
		Assert.Equal(2, Global.savedata.account.infinitecount2p);
		// The counts return to 2, 2 and 3. The database and its login time are read directly to
		// confirm they were written.
		Assert.Equal(3, Global.savedata.account.pvpnetcount);
		Assert.Equal("2", BootTests.Scalar("SELECT InfiniteCount FROM Account", "InfiniteCount"));
		Assert.Equal(System.DateTime.Now.Date, System.DateTime.Parse(BootTests.Scalar("SELECT LoginTime FROM Account", "LoginTime")).Date);
	}

	[Fact]
	public void J9_LoadingShowsATipAndAPicture_WaitsForItsIntro_AndWithNoNameLoadsTheStartMenu()
	{
		Boot();
		Global.LoadName = string.Empty;
		Load("Loading");
		Loading loading = Find<Loading>();
		Assert.StartsWith("小贴士", loading.teachLabel.text);
		Assert.Matches("^loading_0[1-5]$", loading.pic.spriteName);
		Assert.Equal(loading.pic.spriteName, loading.fillSprite.spriteName);
		// A 1000-second tween keeps Loading in place through 120 frames. Disabling the tween lets
		// it move on to StartMenu within 60 frames, and the load name it then holds is StartMenu.
		loading.tween01.duration = 1000f;
		loading.tween01.enabled = true;
		Frames(120);
		Assert.Equal("Loading", Application.loadedLevelName);
		loading.tween01.enabled = false;
		Assert.True(Reach("StartMenu", 60));
		Assert.Equal("StartMenu", Global.LoadName);
	}
}
