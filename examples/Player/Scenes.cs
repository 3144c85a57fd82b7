// The host's scene table: which of the game's components each scene holds (scenes themselves are not written),
// plus the wires of the start, menu and level screens that the code takes from the scene file.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("StartMenu", typeof(UIRoot), typeof(StartScreen), typeof(StartMenu), typeof(StartServer));
		EngineHost.RegisterScene("Loading", typeof(UIRoot), typeof(Loading));
		EngineHost.RegisterScene("MainMenu", typeof(UIRoot), typeof(MenuScreen), typeof(MainMenu), typeof(AccountUI));
		// Every other name is a level scene: normal0X, Boss0X, testUp/testDown, Infinite, 2PInfinite, LoaclFight, AiFlght, tryrole0X.
		EngineHost.SceneFallback = name => new Type[] { typeof(UIRoot), typeof(LevelScreen), typeof(GameControl), typeof(UIControl) };
	}

	// The music prefab (the start and main menus' musicObj): found by its tag, it carries an AudioSource and the
	// Music script with the four scenes' clips.
	public static GameObject MusicPrefab(GameObject prefab)
	{
		prefab.tag = "Music";
		prefab.AddComponent<AudioSource>();
		prefab.AddComponent<Music>().music = Enumerable.Range(1, 4).Select(i => (AudioClip)Resources.Load("Music/scene" + i, typeof(AudioClip))).ToArray();
		return prefab;
	}

	// A piece of scene content that is not here: a blank placeholder of that name.
	public static GameObject Part(string name)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Scene/" + name));
		go.name = name;
		return go;
	}

	// A focus grid of columns × rows buttons (its slider art is not here).
	public static ControlUITV Grid(ControlUITV c, int columns, int rows)
	{
		c.buttons = new TVBtn[columns * rows];
		c.XCount = columns;
		c.YCount = rows;
		c.dragSlider = c.barSlider = null;
		return c;
	}

	// A TV button as the scene builds it: a "choose" highlight child.
	public static TVBtn Button(Transform parent)
	{
		GameObject go = new GameObject("btn");
		go.tag = "staticButton";
		new GameObject("choose").transform.parent = go.transform;
		new GameObject("Cy_choose ring").transform.parent = go.transform.FindChild("choose");
		go.transform.FindChild("choose/Cy_choose ring").gameObject.AddComponent<ParticleSystem>();
		if (parent != null) go.transform.parent = parent;
		return go.AddComponent<TVBtn>();
	}
}

// Start screen: the first panel's focus grid on StartMenu's own object (Awake takes it by GetComponent; the notice reply
// focuses it) holds the visitor button; the remote's focus grid on ankeySprite holds the enter key's button, whose click
// calls StartMenu.VisitorLoginBtn (src switches that entry to PlatformLoginBtn on Cyber); the music prefab.
public class StartScreen : MonoBehaviour
{
	void Awake()
	{
		StartMenu menu = (StartMenu)FindObjectOfType(typeof(StartMenu));
		// The grid's empty stand-ins go; adding the grid to the active object would wake the menu first.
		DestroyImmediate(menu.controlTV.gameObject);
		DestroyImmediate(menu.lastcontrolTV.gameObject);
		menu.gameObject.SetActive(false);
		Scenes.Grid(menu.gameObject.AddComponent<ControlUITV>(), 1, 1).buttons[0] = menu.btnVisitorSprite.gameObject.GetComponent<TVBtn>();
		menu.enterKeyBtn.onClick[0].target = menu;
		menu.enterKeyBtn.onClick[0].methodName = "VisitorLoginBtn";
		Scenes.Grid(menu.ankeySprite.AddComponent<ControlUITV>(), 1, 1).buttons[0] = menu.enterKeyBtn.gameObject.AddComponent<TVBtn>();
		Scenes.MusicPrefab(menu.musicObj);
		menu.gameObject.SetActive(true);
	}
}

// Main menu (listed before MainMenu, so it runs before MainMenu.Awake, as loaded scene data would): the account bar
// found by its tag; the TV-control grids and buttons the menu drives directly (achievements, daily reward, ready panel,
// and the main panel's grid on MainMenu's own object, which Awake takes by GetComponent); the ready panel's hero;
// the shop's stat bars, equip window and hero carousel (one skeleton per hero); the music prefab.
public class MenuScreen : MonoBehaviour
{
	void Awake()
	{
		MainMenu m = (MainMenu)FindObjectOfType(typeof(MainMenu));
		((AccountUI)FindObjectOfType(typeof(AccountUI))).gameObject.tag = "Account";
		Scenes.Grid(m.AchievementPanel.GetComponent<ControlUITV>(), 1, 21);
		Scenes.Grid(m.dailyRewardPanel.GetComponent<ControlUITV>(), 4, 2);
		Scenes.Grid(m.controlTVInReadyPanel, 1, 7).YInit = 6;
		for (int i = 0; i < 7; i++) m.controlTVInReadyPanel.buttons[i] = Scenes.Button(null);
		Scenes.Button(m.buyRoleBtnInReadyPanel.transform);
		m.readyPanelHeros = new GameObject[] { (GameObject)Resources.Load("MainMenu/readyHero") };
		m.shopmanager.weaponsliders = new ShopSlider[] { Slider(), Slider(), Slider() };
		m.shopmanager.rolesliders = new ShopSlider[] { Slider(), Slider(), Slider() };
		m.shopmanager.equipwindow = ((GameObject)Resources.Load("MainMenu/EquipWindow")).GetComponent<EquipWindow>();
		GameObject carousel = Scenes.Part("RoleCarousel");
		carousel.SetActive(false);
		m.rolemoveUI = carousel.GetComponent<RoleMoveUI>();
		m.rolemoveUI.dataassets = Enumerable.Range(0, 5).Select(i => ScriptableObject.CreateInstance<SkeletonDataAsset>()).ToArray();
		carousel.transform.parent = m.Shop.transform;
		carousel.SetActive(true);
		Scenes.MusicPrefab(m.musicObj);
		// The menu's own grid sits on its object; adding it to the active object would wake the menu first.
		m.gameObject.SetActive(false);
		Scenes.Grid(m.gameObject.AddComponent<ControlUITV>(), 1, 8).main = m;
		m.gameObject.SetActive(true);
	}

	static ShopSlider Slider()
	{
		return ((GameObject)Resources.Load("MainMenu/slider")).GetComponent<ShopSlider>();
	}
}

// Level scene (listed before GameControl and UIControl, so what their Awake and Start find by tag or name exists):
// the heroes (Player; Player2P in the two-player scenes 2PInfinite, LoaclFight, AiFlght) with their five hero skeletons
// and shoot positions, SpecialPosP1/P2, Point/Point2, door, MainGame, bro, rope; the serialized map type (the one the
// menu chose for the level); the sizes of the scene's arrays; the TV controller on the UI object; the panels that start hidden.
public class LevelScreen : MonoBehaviour
{
	void Awake()
	{
		GameControl gc = (GameControl)FindObjectOfType(typeof(GameControl));
		UIControl ui = (UIControl)FindObjectOfType(typeof(UIControl));
		foreach (string n in new[] { "SpecialPosP1", "SpecialPosP2", "Point", "Point2" }) Scenes.Part(n).tag = n;
		foreach (string n in new[] { "door", "MainGame", "bro", "rope" }) Scenes.Part(n);
		Hero("Player", JoyControl.P1);
		if (new[] { "2PInfinite", "LoaclFight", "AiFlght" }.Contains(Application.loadedLevelName)) Hero("Player2P", JoyControl.P2);
		gc.maptype = GameManager.maptype;
		gc.downModemonsterQueue = new[] { Scenes.Part("q1").transform, Scenes.Part("q2").transform, Scenes.Part("q3").transform };
		gc.Scenes = new[] { Scenes.Part("scene1"), Scenes.Part("scene2"), Scenes.Part("scene3"), Scenes.Part("scene4") };
		ui.fonts = new[] { Scenes.Part("font1").GetComponent<UIFont>(), Scenes.Part("font2").GetComponent<UIFont>() };
		ui.leadfoolish = new[] { Scenes.Part("lead1"), Scenes.Part("lead2"), Scenes.Part("lead3") };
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
		// The UI object's own focus grid (UIControl.Start takes it by GetComponent); added while the object is off, so its
		// first refresh sees its button.
		ui.gameObject.SetActive(false);
		ControlUITV tv = ui.gameObject.AddComponent<ControlUITV>();
		tv.buttons = new[] { Scenes.Part("button").GetComponent<TVBtn>() };
		tv.XCount = tv.YCount = 1;
		ui.gameObject.SetActive(true);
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
		pa.roleSkeletons = Enumerable.Range(0, 5).Select(i => Scenes.Part(tag + "hero" + i).GetComponent<SkeletonAnimation>()).ToArray();
		p.SetActive(true);
	}
}
