// Stand-in for the Unity engine's static services: Time, Input, Application, Screen, Debug, PlayerPrefs, Resources, device identity, Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal float progressValue;
		internal bool done;
		public bool allowSceneActivation = true;
		public float progress { get { return progressValue; } }
		public bool isDone { get { return done; } }
	}

	public static class Time
	{
		internal static float dt, t, unscaled;
		internal static int frames;
		static float scale = 1f;
		public static float deltaTime { get { return dt; } }
		public static float time { get { return t; } }
		public static float unscaledDeltaTime { get { return frames > 0 ? Runtime.Step : 0f; } }
		/// <summary>
		/// This grows by the fixed step each frame rather than by wall-clock time as in Unity, so
		/// it matches time only while timeScale is 1.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaled; } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
		internal static void Reset() { dt = 0; t = 0; unscaled = 0; frames = 0; scale = 1f; }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { EngineHost.Write("Error: " + message); }
		public static void LogException(Exception e) { EngineHost.Write("Exception: " + e); }
	}

	public static class Screen
	{
		/// <summary>
		/// Always 1280, where Unity gives the real window or screen width.
		/// </summary>
		public static int width { get { return 1280; } }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The same fixed identifier on every machine, where Unity gives one per device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
	}

	public struct NetworkPlayer
	{
		public string ipAddress
		{
			get
			{
				try
				{
					foreach (System.Net.NetworkInformation.NetworkInterface ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
					{
						if (ni.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up) continue;
						foreach (System.Net.NetworkInformation.UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses)
							if (a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a.Address))
								return a.Address.ToString();
					}
				}
				catch (Exception) { }
				return "127.0.0.1";
			}
		}
	}
	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public static class Application
	{
		internal static string levelName = "";
		public static string loadedLevelName { get { return levelName; } }
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }
		public static void Quit() { Runtime.quit = true; }
		public static void LoadLevel(string name) { Runtime.PostLoad(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Runtime.PostLoad(name, op);
			return op;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void Reset() { cache.Clear(); }
		// Nothing is packed here: each path gives a blank placeholder (an inactive prefab GameObject, or a blank asset of the asked type).
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		/// <summary>
		/// Every path gives an object and never null, unlike Unity, which returns null when nothing
		/// is packed at that path.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
			{
				GameObject go = new GameObject(last);
				go.placeholder = true;
				go.dontDestroyOnLoad = true;
				go.SetActive(false);
				o = go;
			}
			else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				GameObject go = (GameObject)Load(path, typeof(GameObject));
				o = go.GetComponent(systemTypeInstance);
			}
			else
			{
				o = (Object)Activator.CreateInstance(systemTypeInstance, true);
				o.name = last;
			}
			cache[key] = o;
			return o;
		}
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values != null && loadedFrom == path) return values;
				values = new Dictionary<string, string>();
				loadedFrom = path;
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}
		static void Set(string key, string value)
		{
			// Each Set rewrites the whole file at once, where Unity writes preferences to disk on
			// Save or on quit.
			Values[key] = value;
			Save();
		}
		internal static void Forget() { values = null; loadedFrom = null; }
		// Values are kept as "i:" or "s:" plus the text; a value read as another type gives the default, as Unity does.
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		static string Get(string key, char kind)
		{
			string v;
			if (key == null || !Values.TryGetValue(key, out v) || v.Length < 2 || v[0] != kind) return null;
			return v.Substring(2);
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v = Get(key, 's'); return v ?? defaultValue; }
		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values) b.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(FilePath, b.ToString(), Encoding.UTF8);
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// Nothing reaches Java: the class name and arguments are ignored, and calls give the
		/// type's default except the one storage-path call below.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { }
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(fieldName);
			return default(T);
		}
		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName == "GetInternalStoragePath" && typeof(T) == typeof(string)) return (T)(object)Application.persistentDataPath;
			return default(T);
		}
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
