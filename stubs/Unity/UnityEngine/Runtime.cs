// Stand-in for the Unity engine's player loop: object registry, life-cycle messages, coroutines, deferred destroy, scene loading, placeholders.
#pragma warning disable SYSLIB0050 // the NotSerialized/Serializable flags are what Unity serialization follows
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Runtime
	{
		/// <summary>
		/// Every frame lasts exactly this long and the fixed step is the same length, unlike Unity,
		/// whose frame time varies and whose default fixed step is 0.02 s.
		/// </summary>
		internal const float Step = 1f / 60f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static string pendingScene;
		static AsyncOperation pendingOp;
		static double fixedClock;
		internal static bool quit;
		internal static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> AllObjects() { return new List<GameObject>(objects); }

		// ---- messages ----
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo m;
			lock (methods)
			{
				if (methods.TryGetValue(key, out m)) return m;
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition) { m = mi; break; }
				methods[key] = m;
			}
			return m;
		}

		// Calls a message method (private ones too); an IEnumerator result runs as a coroutine. False if there is none.
		internal static bool Message(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = null;
			object[] args = null;
			if (withArg && arg != null)
			{
				m = FindMethod(mb.GetType(), name, 1);
				if (m != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) m = null;
				if (m != null) args = new object[] { arg };
			}
			else if (withArg)
			{
				m = FindMethod(mb.GetType(), name, 1);
				if (m != null && m.GetParameters()[0].ParameterType.IsValueType) m = null;
				if (m != null) args = new object[] { null };
			}
			if (m == null) m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, args);
				IEnumerator e = r as IEnumerator;
				if (e != null && !mb.destroyed && mb.gameObject.activeInHierarchy) Start(mb, e, null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return true;
		}
		static void Call(MonoBehaviour mb, string name) { Message(mb, name, null, false); }

		// ---- life cycle ----
		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			Transform t = go.transform;
			for (int i = 0; i < t.childCount; i++) Subtree(t.GetChildRaw(i).gameObject, list);
		}
		static List<MonoBehaviour> Behaviours(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in go.components) if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		// The object (or its parent chain) became active, or got new components: Awake, then OnEnable, of what is now live.
		internal static void Activated(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(root, all);
			foreach (GameObject go in all)
			{
				foreach (MonoBehaviour mb in Behaviours(go))
				{
					if (mb.destroyed || !go.activeInHierarchy) continue;
					if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
					if (mb.enabled && !mb.live && !mb.destroyed && go.activeInHierarchy) Enable(mb);
				}
			}
		}
		internal static void Enable(MonoBehaviour mb)
		{
			mb.live = true;
			if (!mb.started && !mb.startQueued) { mb.startQueued = true; startQueue.Add(mb); }
			Call(mb, "OnEnable");
		}
		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.live) return;
			mb.live = false;
			Call(mb, "OnDisable");
		}
		internal static void Deactivated(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(root, all);
			foreach (GameObject go in all)
				foreach (MonoBehaviour mb in Behaviours(go))
				{
					Stop(mb, null, null);
					Disable(mb);
				}
		}

		// ---- destroy ----
		internal static void PostDestroy(Object obj, float delay) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Subtree(go, all);
				foreach (GameObject g in all)
					foreach (MonoBehaviour mb in Behaviours(g)) { Stop(mb, null, null); Disable(mb); }
				foreach (GameObject g in all)
					foreach (MonoBehaviour mb in Behaviours(g)) if (mb.awoken) { mb.awoken = false; Call(mb, "OnDestroy"); }
				go.transform.DetachRaw();
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					Stop(mb, null, null);
					Disable(mb);
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				comp.destroyed = true;
				if (comp.gameObject != null) comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}
		static void RunDestroys(bool all)
		{
			List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
			for (int i = doomed.Count - 1; i >= 0; i--)
				if (all || doomed[i].Value <= Time.time + 1e-6f) { due.Insert(0, doomed[i]); doomed.RemoveAt(i); }
			foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
		}

		// ---- coroutines ----
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { routine = routine, owner = owner, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		/// <summary>
		/// The only argument is ignored, so with a null name every coroutine of the owner stops,
		/// unlike Unity's StopCoroutine(Coroutine), which stops just that one.
		/// </summary>
		internal static void Stop(MonoBehaviour owner, string name, Coroutine only)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (name == null || co.methodName == name)) co.done = true;
		}
		static void Advance(Coroutine co)
		{
			if (co.done) return;
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (co.done) return;
			if (!more) { Finish(co); return; }
			object w = co.routine.Current;
			co.wait = w;
			co.readyFrame = Time.frames + 1;
			if (w is WaitForSeconds) co.resumeTime = Time.t + ((WaitForSeconds)w).seconds;
			else if (w is IEnumerator)
			{
				Coroutine child = Start(co.owner, (IEnumerator)w, null);
				co.wait = child;
				co.child = child;
				child.parent = co;
				if (child.done) { co.wait = null; co.readyFrame = Time.frames; Advance(co); }
			}
			else if (w is Coroutine)
			{
				co.child = (Coroutine)w;
				if (co.child.done) { co.wait = null; Advance(co); }
				else co.child.parent = co;
			}
		}
		static void Finish(Coroutine co)
		{
			co.done = true;
			Coroutine p = co.parent;
			if (p != null && !p.done && p.child == co) { p.child = null; p.wait = null; Advance(p); }
		}
		enum Phase { Fixed, Update, EndOfFrame }
		static void StepCoroutines(Phase phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				object w = co.wait;
				bool go;
				if (w is WaitForFixedUpdate) go = phase == Phase.Fixed;
				else if (w is WaitForEndOfFrame) go = phase == Phase.EndOfFrame;
				else if (phase != Phase.Update) go = false;
				else if (w is WaitForSeconds) go = Time.frames >= co.readyFrame && Time.t >= co.resumeTime - 1e-5f;
				else if (w is Coroutine) go = ((Coroutine)w).done;
				else if (w is WWW) go = Time.frames >= co.readyFrame && ((WWW)w).isDone;
				else if (w is AsyncOperation) go = Time.frames >= co.readyFrame && ((AsyncOperation)w).isDone;
				else go = Time.frames >= co.readyFrame;
				if (go) { co.child = null; Advance(co); }
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- frame ----
		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.live && mb.started) list.Add(mb);
				}
			return list;
		}
		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.live && !mb.destroyed && FindMethod(mb.GetType(), message, 0) != null) Call(mb, message);
		}
		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				List<MonoBehaviour> batch = new List<MonoBehaviour>(startQueue);
				startQueue.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.startQueued = false;
					if (mb.destroyed || mb.started) continue;
					if (!mb.live) continue; // queued again when enabled
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		internal static void Frame()
		{
			if (pendingScene != null && (pendingOp == null || pendingOp.allowSceneActivation && pendingOp.progressValue >= 0.9f)) LoadNow();
			Time.frames++;
			Time.dt = Step * Time.timeScale;
			Time.t += Time.dt;
			Time.unscaled += Step;
			Input.NextFrame();
			// Progress grows by a fixed 0.3 per frame and halts at 0.9 until activation is
			// allowed, so an async load takes three frames whatever the scene; Unity's progress
			// follows the real loading work.
			if (pendingOp != null && pendingOp.progressValue < 0.9f) pendingOp.progressValue = Math.Min(0.9f, pendingOp.progressValue + 0.3f);

			RunStarts();
			// Fixed steps follow scaled time (none while paused); inside them deltaTime is the fixed step, as in Unity.
			fixedClock += Time.dt;
			float frameDt = Time.dt;
			while (fixedClock >= Step - 1e-6)
			{
				fixedClock -= Step;
				Time.dt = Step;
				Broadcast("FixedUpdate");
				StepCoroutines(Phase.Fixed);
			}
			Time.dt = frameDt;
			RunStarts();
			Broadcast("Update");
			StepCoroutines(Phase.Update);
			Broadcast("LateUpdate");
			GuiEvents();
			StepCoroutines(Phase.EndOfFrame);
			RunDestroys(false);
			if (pendingScene != null && (pendingOp == null || pendingOp.allowSceneActivation && pendingOp.progressValue >= 0.9f)) LoadNow();
		}

		// OnGUI receives each key pressed this frame as a KeyDown event.
		static void GuiEvents()
		{
			// OnGUI runs once for each key pressed this frame and never for Layout or Repaint
			// events, unlike Unity, which calls it for those events every frame even without
			// input.
			foreach (KeyCode k in new List<KeyCode>(Input.Downs()))
			{
				Event.current = new Event { type = EventType.KeyDown, keyCode = k };
				Broadcast("OnGUI");
			}
			Event.current = new Event { type = EventType.Repaint };
		}

		// ---- scenes ----
		internal static void PostLoad(string name, AsyncOperation op)
		{
			pendingScene = name;
			pendingOp = op;
		}
		static void LoadNow()
		{
			string name = pendingScene;
			AsyncOperation op = pendingOp;
			pendingScene = null;
			pendingOp = null;
			foreach (GameObject go in AllObjects())
				if (!go.destroyed && go.transform.parentRaw == null && !go.dontDestroyOnLoad) DestroyNow(go);
			Application.levelName = name;
			Type[] types;
			if (!scenes.TryGetValue(name, out types))
				types = EngineHost.SceneFallback != null ? EngineHost.SceneFallback(name) : null;
			List<GameObject> made = new List<GameObject>();
			if (types != null)
			{
				List<Component> comps = new List<Component>();
				foreach (Type t in types)
				{
					// Each script type listed for the scene gets a GameObject of its own, named
					// and tagged with the type's name, where Unity builds a scene from its saved
					// contents.
					GameObject go = new GameObject(t.Name);
					go.SetActiveRaw(false);
					go.tag = t.Name;
					comps.Add(go.AddRaw(t));
					made.Add(go);
				}
				// All scene objects are active (found by Find/FindWithTag) before the first Awake, as in Unity.
				foreach (GameObject go in made) go.SetActiveRaw(true);
				sceneBlanks = new List<GameObject>();
				foreach (Component c in comps) Fill(c, 0);
			}
			// The scene's own objects wake first, so its table can put real content where a blank stands (the blank then never
			// wakes); the blanks' content still starts first, as it did when it woke first.
			List<GameObject> blanks = sceneBlanks ?? new List<GameObject>();
			sceneBlanks = null;
			int sceneStarts = startQueue.Count;
			foreach (GameObject go in made) Activated(go);
			int blankStarts = startQueue.Count;
			foreach (GameObject go in blanks) if (!go.destroyed && go.activeInHierarchy) Activated(go);
			List<MonoBehaviour> early = startQueue.GetRange(blankStarts, startQueue.Count - blankStarts);
			startQueue.RemoveRange(blankStarts, early.Count);
			startQueue.InsertRange(sceneStarts, early);
			if (op != null) { op.progressValue = 1f; op.done = true; }
		}

		// ---- placeholders ----
		internal static Type Concrete(Type type)
		{
			if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(Transform)) return null;
			if (type == typeof(Renderer)) return typeof(SpriteRenderer);
			if (type == typeof(Collider)) return typeof(BoxCollider);
			if (type == typeof(Collider2D)) return typeof(BoxCollider2D);
			if (type == typeof(Joint2D)) return typeof(DistanceJoint2D);
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			return type;
		}

		// Fills the null serialized engine-object fields of a game component with blank placeholders (what the scene or prefab would have set).
		internal static void Fill(Component c, int depth)
		{
			if (depth > 2) return;
			bool keep = c.gameObject != null && c.transform.root.gameObject.dontDestroyOnLoad;
			// A placeholder's parts are its children, as a prefab's are: each clone of it gets its own.
			Transform parent = c.gameObject != null && c.gameObject.placeholder ? c.transform : null;
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					Type ft = f.FieldType;
					object have = f.GetValue(c);
					// An array the script sizes itself (new Transform[3]) is the scene's array in Unity: its empty slots get placeholders.
					if (have is Array && typeof(Object).IsAssignableFrom(ft.GetElementType()))
					{
						Array arr = (Array)have;
						for (int i = 0; i < arr.Length; i++)
							if (arr.GetValue(i) == null) arr.SetValue(Blank(ft.GetElementType(), f.Name + i, depth, keep, parent), i);
					}
					if (have != null) continue;
					object v = null;
					if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType())) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0])) v = Activator.CreateInstance(ft);
					else if (typeof(Object).IsAssignableFrom(ft)) v = Blank(ft, f.Name, depth, keep, parent);
					if (v != null) f.SetValue(c, v);
				}
		}
		// Blank components whose Awake asks for more blanks nest; past this depth a field stays null.
		internal const int MaxNesting = 4;
		internal static int blankNesting;
		static List<GameObject> sceneBlanks;
		static Component Existing(Type ft, bool placeholdersToo)
		{
			foreach (GameObject go in objects)
				if ((placeholdersToo || !go.placeholder) && !go.destroyed)
					foreach (Component c in go.components)
						if (ft.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		static GameObject Placeholder(string name, bool keep, bool active, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.placeholder = true;
			go.sceneContent = parent == null;
			go.dontDestroyOnLoad = keep && parent == null;
			if (parent != null) go.transform.AttachRaw(parent);
			go.SetActiveRaw(active);
			return go;
		}
		// GameObject fields (panels, prefabs) get inactive placeholders; Transform and component fields active ones.
		static Object Blank(Type ft, string name, int depth, bool keep, Transform parent)
		{
			if (ft == typeof(GameObject) || ft == typeof(Object)) return Placeholder(name, keep, false, parent);
			if (ft == typeof(Transform)) return Placeholder(name, keep, true, parent).transform;
			if (typeof(Component).IsAssignableFrom(ft))
			{
				// A game script the scene really holds (from the scene table or made by the code) is the one referenced.
				// Only the scene's own components get new blank game scripts; a blank's game-script fields
				// take one that exists (blank or not) or stay null, so blanks do not breed blanks.
				if (ft.Assembly != typeof(Object).Assembly)
				{
					Component existing = Existing(ft, false) ?? (depth > 0 ? Existing(ft, true) : null);
					if (existing != null || depth > 0) return existing;
				}
				Type t = Concrete(ft);
				if (t == null || blankNesting >= MaxNesting) return null;
				blankNesting++;
				try
				{
					GameObject go = Placeholder(name, keep, false, parent);
					Component comp = go.AddRaw(t);
					Fill(comp, depth + 1);
					if (sceneBlanks != null) { go.SetActiveRaw(true); sceneBlanks.Add(go); }
					else go.SetActive(true);
					return comp;
				}
				finally { blankNesting--; }
			}
			if (ft.IsAbstract || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			Object asset = (Object)Activator.CreateInstance(ft, true);
			asset.name = name;
			return asset;
		}

		internal static void Reset()
		{
			// Everything goes without messages, so no game code runs between tests.
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			startQueue.Clear();
			coroutines.Clear();
			doomed.Clear();
			pendingScene = null;
			pendingOp = null;
			fixedClock = 0;
			blankNesting = 0;
			sceneBlanks = null;
			quit = false;
			Application.levelName = "";
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			Event.current = null;
		}
	}
}
