// Shared test base: a fresh engine, fresh game statics and an empty save folder for every test.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string SaveDir;

	protected GameTest()
	{
		EngineHost.Reset();
		ResetStatics();
		SaveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineHost.PersistentDataPath = SaveDir;
		EngineHost.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		EngineHost.Log = s => { };
		GSDKUnityLib.GSDK.InternalNetworkPlatform = true;
		GSDKUnityLib.GSDK.TestAnswersPaid = false;
		UnityEngine.Random.seed = 1;
		Scenes.Register();
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}

	/// <summary>Puts every static field of the game's own types back to its first value, as a new start of the program would.</summary>
	protected static void ResetStatics()
	{
		foreach (Type t in typeof(Global).Assembly.GetTypes())
		{
			if (t.IsEnum || t.ContainsGenericParameters || t == typeof(StartServer) || t == typeof(TcpHelper)) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null) continue;
			// The runtime runs a static constructor once; calling it again from IL runs the field initialisers anew.
			DynamicMethod again = new DynamicMethod("again", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = again.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			again.Invoke(null, null);
		}
	}

	/// <summary>Loads both databases as the game's boot does (CheckInfo: static tables, save, login).</summary>
	protected static void Boot()
	{
		Global.CheckInfo();
	}

	/// <summary>Starts the program again on the same save folder and reads the save back from SaveData.db.</summary>
	protected void Restart()
	{
		EngineHost.Reset();
		ResetStatics();
		EngineHost.PersistentDataPath = SaveDir;
		Boot();
	}

	/// <summary>Runs frames until done() holds, sleeping a little between frames so replies from other threads can arrive.</summary>
	protected static bool RunUntil(Func<bool> done, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (done()) return true;
			EngineHost.Frame();
			Thread.Sleep(2);
		}
		return done();
	}

	/// <summary>Loads a scene through the engine as Application.LoadLevel does and runs one frame so it is built.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		EngineHost.Frame();
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}
}
