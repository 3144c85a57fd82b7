// The host's scene table (see Scenes.cs): what the start scene file would hold.
using System;
using UnityEngine;

// Start screen: the login panel's focus grid (Login1: the visitor and platform buttons); the first panel's grid on
// StartMenu's own object (Awake takes it by GetComponent) holds the visitor button too; the error panel's grid (the parent of
// errorQuit) holds the quit button; the remote's focus grid on ankeySprite holds the enter key's button, whose click calls
// StartMenu.VisitorLoginBtn (src switches that entry to PlatformLoginBtn on Cyber); the music prefab; the prepaid build's
// switch, set by the start program's GAME_PREPAID setting ("1" or "true").
public class StartScreen : MonoBehaviour
{
	void Awake()
	{
		StartMenu menu = (StartMenu)FindObjectOfType(typeof(StartMenu));
		string prepaid = Environment.GetEnvironmentVariable("GAME_PREPAID");
		menu.ShowPrepaidVersion = prepaid == "1" || string.Equals(prepaid, "true", StringComparison.OrdinalIgnoreCase);
		// The blank grids go before they wake; adding the grid to the active object would wake the menu first.
		DestroyImmediate(menu.controlTV.gameObject);
		DestroyImmediate(menu.lastcontrolTV.gameObject);
		TVBtn visitor = Scenes.Panel(menu.Login1, 2, menu, "VisitorLoginBtn", "PlatformLoginBtn").buttons[0];
		GameObject error = menu.errorQuit.transform.parent.gameObject;
		error.SetActive(false);
		Scenes.Panel(error, 1, menu, "QuitGame");
		menu.gameObject.SetActive(false);
		Scenes.Grid(menu.gameObject.AddComponent<ControlUITV>(), 1, 1, visitor);
		menu.enterKeyBtn.onClick[0].target = menu;
		menu.enterKeyBtn.onClick[0].methodName = "VisitorLoginBtn";
		Scenes.Grid(menu.ankeySprite.AddComponent<ControlUITV>(), 1, 1, menu.enterKeyBtn.gameObject.AddComponent<TVBtn>());
		Scenes.MusicPrefab(menu.musicObj);
		menu.gameObject.SetActive(true);
	}
}
