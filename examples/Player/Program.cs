// The start: does the engine host's part (scene table, frame loop, keys) and prints what the game shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public static class Program
{
	static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> {
		{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
		{ "ok", GameManager.DPAD_CENTER }, { "back", KeyCode.Escape },
	};

	public static void Main(string[] args)
	{
		Scenes.Register();
		// An exception is shown with the game's frames only, and once: a script that throws every frame would flood the screen.
		HashSet<string> thrown = new HashSet<string>();
		EngineHost.Log = s => {
			if (s.StartsWith("Exception: ")) s = string.Join("\n", Array.FindAll(s.Split('\n'), l => !l.Contains("at System.") && !l.Contains("InvokeStub_")));
			if (!s.StartsWith("Exception: ") || thrown.Add(s)) Console.WriteLine(s);
		};
		ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
		bool inputClosed = false;
		new Thread(() => { string line; while ((line = Console.ReadLine()) != null) typed.Enqueue(line.Trim()); inputClosed = true; }) { IsBackground = true }.Start();
		Console.WriteLine("Keys: " + string.Join(", ", keys.Keys) + "; text WORDS fills the text box shown; quit ends the program.");

		Application.LoadLevel("StartMenu");
		string scene = null;
		Dictionary<UILabel, string> labels = new Dictionary<UILabel, string>();
		HashSet<GameObject> shown = new HashSet<GameObject>();
		HashSet<TVBtn> focused = new HashSet<TVBtn>();
		int idle = 0, wait = 30;
		while (!EngineHost.QuitRequested)
		{
			// One typed line every half second of game time, and a second after a scene shows, so the game reacts to each before the next.
			string line;
			if (--wait <= 0 && scene != "Loading" && typed.TryDequeue(out line))
			{
				wait = 30;
				KeyCode key;
				if (line == "quit") return;
				if (keys.TryGetValue(line, out key)) EngineHost.Press(key);
				else if (line.StartsWith("text ")) Type(line.Substring(5));
				else if (line.Length > 0) Console.WriteLine("? " + line);
			}
			EngineHost.Frame();
			if (Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				wait = 60;
				Console.WriteLine("[scene] " + scene);
				labels.Clear();
				shown.Clear();
				focused.Clear();
			}
			Report(labels, shown, focused);
			if (inputClosed && typed.IsEmpty && ++idle > 600) return;
			Thread.Sleep(16);
		}
	}

	// The TV's on-screen keyboard: the words go into the text box that is shown.
	static void Type(string words)
	{
		foreach (UIInput input in UnityEngine.Object.FindObjectsOfType(typeof(UIInput)))
			if (input.gameObject.activeInHierarchy) { input.value = words; Console.WriteLine("[text] " + input.name + ": " + words); }
	}

	// Prints label texts that changed, panels that were opened and buttons that took the highlight since the last frame.
	static void Report(Dictionary<UILabel, string> labels, HashSet<GameObject> shown, HashSet<TVBtn> focused)
	{
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			string old;
			if (!string.IsNullOrEmpty(label.text) && (!labels.TryGetValue(label, out old) || old != label.text))
				Console.WriteLine("[label] " + label.name + ": " + label.text);
			labels[label] = label.text;
		}
		UnityEngine.Object[] tvButtons = UnityEngine.Object.FindObjectsOfType(typeof(TVBtn));
		HashSet<GameObject> buttons = new HashSet<GameObject>(Array.ConvertAll(tvButtons, b => ((TVBtn)b).gameObject));
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			if (go.name.EndsWith("Panel") && go.activeInHierarchy && !buttons.Contains(go)) { if (shown.Add(go)) Console.WriteLine("[panel] " + go.name + " opened"); }
			else shown.Remove(go);
		}
		foreach (TVBtn btn in tvButtons)
		{
			Transform choose = btn.transform.FindChild("choose");
			if (btn.gameObject.activeInHierarchy && choose != null && choose.gameObject.activeSelf) { if (focused.Add(btn)) Console.WriteLine("[focus] " + btn.name); }
			else focused.Remove(btn);
		}
	}
}
