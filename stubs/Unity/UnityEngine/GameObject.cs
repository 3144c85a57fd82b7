// Stand-in for the Unity engine's GameObject: components, active state, tag, layer, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] Transform trans;
		[NonSerialized] bool active = true;
		[NonSerialized] internal bool dontDestroyOnLoad;
		// Stands for content that isn't here (scene field, Resources.Load prefab): gives blank components on demand.
		[NonSerialized] internal bool placeholder;
		// A placeholder for a scene object (a serialized field): it gets a parent when asked for one.
		[NonSerialized] internal bool sceneContent;
		string tagName = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			trans = new Transform();
			trans.Attach(this);
			components.Add(trans);
			Runtime.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return trans; } }
		/// <summary>
		/// Any string is taken as a tag here, while Unity throws when the tag being set is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool CompareTag(string t) { return tagName == t; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				// A destroyed object reads as inactive here, and GetComponent gives null for it,
				// while Unity throws a MissingReferenceException when a destroyed object is used.
				if (destroyed) return false;
				for (Transform t = trans; t != null; t = t.parentRaw)
					if (!t.gameObject.active) return false;
				return true;
			}
		}
		internal void SetActiveRaw(bool v) { active = v; }
		public void SetActive(bool value)
		{
			if (destroyed || value == active) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (was == now) return;
			if (now) Runtime.Activated(this); else Runtime.Deactivated(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>
		/// RequireComponent attributes are not followed here, while Unity also adds the components
		/// that the type requires.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component c = AddRaw(type);
			if (activeInHierarchy) Runtime.Activated(this);
			return c;
		}
		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			if (destroyed) return null;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return placeholder ? Blank(type) : null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		// A placeholder gives a blank component of the asked type, as the missing content would have carried it.
		internal Component Blank(Type type)
		{
			Type t = Runtime.Concrete(type);
			if (t == null || Runtime.blankNesting >= Runtime.MaxNesting) return null;
			Runtime.blankNesting++;
			try
			{
				Component c = AddRaw(t);
				Runtime.Fill(c, 1);
				if (activeInHierarchy) Runtime.Activated(this);
				return c;
			}
			finally { Runtime.blankNesting--; }
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			Component found = FindInChildren(type);
			if (found == null && placeholder) return GetComponent(type);
			return found;
		}
		Component FindInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			for (int i = 0; i < trans.childCount; i++)
			{
				Component f = trans.GetChildRaw(i).gameObject.FindInChildren(type);
				if (f != null) return f;
			}
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			for (int i = 0; i < trans.childCount; i++) trans.GetChildRaw(i).gameObject.Collect(list, includeInactive);
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// As in Unity, an inactive object gets no message.
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Runtime.Message((MonoBehaviour)c, methodName, value, true)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.Split('/');
			foreach (GameObject go in Runtime.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					if (parts[i] == "" && i == 0) { ok = t.parentRaw == null; break; }
					t = t.parentRaw;
					ok = t != null && t.gameObject.name == parts[i];
				}
				if (ok) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Runtime.AllObjects())
				if (go.activeInHierarchy && go.tagName == tag) return go;
			return null;
		}
	}
}
