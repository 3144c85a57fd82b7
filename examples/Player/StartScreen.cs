// The host's scene table (see Scenes.cs): what the start scene file would hold.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;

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
