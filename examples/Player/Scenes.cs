// The host's scene table: which of the game's components each scene holds (scenes themselves are not written).
using System;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("StartMenu", typeof(StartMenu), typeof(StartServer));
		EngineHost.RegisterScene("Loading", typeof(Loading));
		EngineHost.RegisterScene("MainMenu", typeof(MainMenu));
		// Every other name is a level scene: normal0X, Boss0X, testUp/testDown, Infinite, 2PInfinite, LoaclFight, AiFlght, tryrole0X.
		EngineHost.SceneFallback = name => new Type[] { typeof(GameControl), typeof(UIControl) };
	}
}
