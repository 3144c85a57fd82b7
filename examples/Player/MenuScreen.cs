// The host's scene table (see Scenes.cs): what the main menu scene file would hold.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;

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
