// Stand-in for the Unity engine's host side (not a Unity API): scene table, frame loop, key input and paths for the start program and tests.
using System;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string persistent, streaming;

		public static void RegisterScene(string name, params Type[] components) { Runtime.scenes[name] = components; }
		public static Func<string, Type[]> SceneFallback;

		public static void Frame() { Runtime.Frame(); }
		public static void Run(int frames) { for (int i = 0; i < frames; i++) Runtime.Frame(); }
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Runtime.Frame();
			}
			return done();
		}

		public static void Press(KeyCode key) { lock (Input.held) Input.pressed.Add(key); }
		public static void Hold(KeyCode key, bool down) { lock (Input.held) { if (down) Input.held.Add(key); else Input.held.Remove(key); } }

		public static void Reset() { Runtime.Reset(); }

		// True once the game called Application.Quit.
		public static bool QuitRequested { get { return Runtime.quit; } }

		public static string PersistentDataPath
		{
			get { if (persistent == null) PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData"); return persistent; }
			set { persistent = value; Directory.CreateDirectory(value); PlayerPrefs.Forget(); }
		}
		public static string StreamingAssetsPath
		{
			get { if (streaming == null) StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); return streaming; }
			set { streaming = value; Directory.CreateDirectory(value); }
		}

		public static Action<string> Log = Console.WriteLine;
		internal static void Write(string line) { Action<string> log = Log; if (log != null) log(line); }
	}
}

// Namespaces the scripts import but take no type from (a namespace exists in an assembly only through a type).
namespace UnityEngine.UI { sealed class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms { sealed class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms.Impl { sealed class NamespaceMarker { } }
