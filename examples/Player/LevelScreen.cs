// The host's scene table (see Scenes.cs): what the level scene file would hold.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;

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
