// The host's scene table: which of the game's components each scene holds (scenes themselves are not written),
// plus the few wires of the start and menu screens that the code takes from the scene file.
using System;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("StartMenu", typeof(UIRoot), typeof(StartScreen), typeof(StartMenu), typeof(StartServer));
		EngineHost.RegisterScene("Loading", typeof(UIRoot), typeof(Loading));
		EngineHost.RegisterScene("MainMenu", typeof(UIRoot), typeof(MenuScreen), typeof(MainMenu), typeof(AccountUI));
		// Every other name is a level scene: normal0X, Boss0X, testUp/testDown, Infinite, 2PInfinite, LoaclFight, AiFlght, tryrole0X.
		EngineHost.SceneFallback = name => new Type[] { typeof(UIRoot), typeof(GameControl), typeof(UIControl) };
	}
}

// Start screen: the remote's focus grid on ankeySprite holds the enter key's button, whose click calls
// StartMenu.VisitorLoginBtn (src switches that entry to PlatformLoginBtn on Cyber).
public class StartScreen : MonoBehaviour
{
	void Awake()
	{
		StartMenu menu = (StartMenu)FindObjectOfType(typeof(StartMenu));
		// The grid on StartMenu's own object is not here (Awake takes it by GetComponent): drop the empty stand-ins of it.
		DestroyImmediate(menu.controlTV.gameObject);
		DestroyImmediate(menu.lastcontrolTV.gameObject);
		menu.enterKeyBtn.onClick[0].target = menu;
		menu.enterKeyBtn.onClick[0].methodName = "VisitorLoginBtn";
		ControlUITV grid = menu.ankeySprite.AddComponent<ControlUITV>();
		grid.buttons = new TVBtn[] { menu.enterKeyBtn.gameObject.AddComponent<TVBtn>() };
		grid.XCount = grid.YCount = 1;
	}
}

// Main menu: the account bar is found by its tag; the achievement panel holds the focus list that
// MainMenu.InitAchieveList fills (its slider art is not here); MainMenu's own object holds the main panel's
// focus grid (Awake takes it by GetComponent; its buttons are not here).
public class MenuScreen : MonoBehaviour
{
	void Awake()
	{
		MainMenu menu = (MainMenu)FindObjectOfType(typeof(MainMenu));
		((AccountUI)FindObjectOfType(typeof(AccountUI))).gameObject.tag = "Account";
		menu.AchievementPanel.AddComponent<ControlUITV>();
		menu.gameObject.AddComponent<ControlUITV>().main = menu;
	}
}
