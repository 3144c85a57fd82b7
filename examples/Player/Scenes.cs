// The host's scene table: which of the game's components each scene holds (scenes themselves are not written), and the
// pieces the screens' wires are made of (StartScreen, MenuScreen and LevelScreen hold what each scene file would).
using System;
using System.Collections.Generic;
using System.Linq;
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

	// A focus grid of columns × rows cells, row-major, holding the given buttons (a missing one leaves its cell empty;
	// the grid's slider art is not here).
	public static ControlUITV Grid(ControlUITV c, int columns, int rows, params TVBtn[] cells)
	{
		c.buttons = new TVBtn[columns * rows];
		cells.CopyTo(c.buttons, 0);
		c.XCount = columns;
		c.YCount = rows;
		c.dragSlider = c.barSlider = null;
		return c;
	}

	// A panel's focus grid, added while the panel is off so that it first wakes with its buttons: a row-major grid of that
	// many columns whose cells are buttons (TVBtn), methods of the target named last before them (a button named after the
	// method, whose click calls it) or null (an empty cell).
	public static ControlUITV Panel(GameObject panel, int columns, params object[] cells)
	{
		bool on = panel.activeSelf;
		panel.SetActive(false);
		MonoBehaviour target = null;
		List<TVBtn> buttons = new List<TVBtn>();
		foreach (object o in cells)
		{
			if (o is MonoBehaviour && !(o is TVBtn)) target = (MonoBehaviour)o;
			else buttons.Add(o is string ? Button(panel.transform, target, (string)o) : (TVBtn)o);
		}
		ControlUITV c = Grid(panel.AddComponent<ControlUITV>(), columns, (buttons.Count + columns - 1) / columns, buttons.ToArray());
		panel.SetActive(on);
		return c;
	}

	// A TV button as the scene builds it: a "choose" highlight child and a collider (the grid moves only onto enabled ones); with a method, the button is named after it and its
	// UIButton's click calls target.method.
	public static TVBtn Button(Transform parent, MonoBehaviour target = null, string method = null)
	{
		return Button(new GameObject("btn"), parent, target, method);
	}

	// The same, made of an object the scene holds.
	public static TVBtn Button(GameObject go, Transform parent, MonoBehaviour target, string method)
	{
		go.tag = "staticButton";
		if (method != null)
		{
			go.name = method;
			UIButton b = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
			b.onClick[0].target = target;
			b.onClick[0].methodName = method;
		}
		new GameObject("choose").transform.parent = go.transform;
		new GameObject("Cy_choose ring").transform.parent = go.transform.FindChild("choose");
		go.transform.FindChild("choose/Cy_choose ring").gameObject.AddComponent<ParticleSystem>();
		go.AddComponent<BoxCollider>();
		// Awake before it joins a panel that is off, so that the grid's first highlight is not switched off by it.
		TVBtn btn = go.AddComponent<TVBtn>();
		if (parent != null) go.transform.parent = parent;
		return btn;
	}
}
