// Stand-in for the Unity engine's UnityEngine.Object: fake null, name, Instantiate, Destroy, DontDestroyOnLoad.
#pragma warning disable SYSLIB0050 // the NotSerialized/Serializable flags are what Unity serialization follows
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName;

		/// <summary>
		/// Reading the name of a destroyed object still returns it here, whereas Unity throws a
		/// MissingReferenceException.
		/// </summary>
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { Object other = o as Object; return (o == null || other != (object)null) && this == other; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return (IsNull(this) ? "null" : name) + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Runtime.PostDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Runtime.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Runtime.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				// A type that a GameObject fits, such as Object itself, gives only the active
				// GameObjects here and none of their components, while Unity returns the
				// components as well.
				if (type.IsAssignableFrom(typeof(GameObject))) { found.Add(go); continue; }
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	// Deep copy of a GameObject with its components and children (Instantiate).
	static class Cloner
	{
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, asset, new Dictionary<object, object>(), 0);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEq.Instance);
			GameObject root = Build(srcGo, map, null);
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component && !(kv.Key is Transform))
					CopyFields(kv.Key, kv.Value, map, 0);
			root.name = srcGo.name + "(Clone)";
			Transform t = root.transform;
			if (place) { t.position = position; t.rotation = rotation; }
			else { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
			Runtime.Activated(root);
			if (original is Component) return (Object)map[original];
			return root;
		}

		static GameObject Build(GameObject src, Dictionary<object, object> map, Transform parent)
		{
			GameObject go = new GameObject(src.name, false);
			// A placeholder prefab (kept inactive, out of the scene) gives active clones, as a real prefab would.
			go.SetActiveRaw(src.activeSelf || (parent == null && src.placeholder));
			go.tag = src.tag; go.layer = src.layer; go.placeholder = src.placeholder;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.CopyLocal(st);
			if (parent != null) t.AttachRaw(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = go.AddRaw(c.GetType());
				map[c] = copy;
			}
			for (int i = 0; i < st.childCount; i++) Build(st.GetChildRaw(i).gameObject, map, t);
			return go;
		}

		// Engine (and library stand-in) types keep all their state; game scripts copy what Unity serializes.
		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (engineType) return true;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType, 0);
		}
		static bool Serializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (depth > 1) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], depth + 1);
			if (t.Assembly == typeof(Object).Assembly) return true;
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, engine)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			if (depth > 6) return v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (a.Rank == 1)
					for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v) l.Add(CopyValue(o, map, depth + 1));
				return l;
			}
			Type vt = v.GetType();
			if (vt.IsValueType) return v;
			if ((vt.Attributes & TypeAttributes.Serializable) != 0 || vt.Assembly == typeof(Object).Assembly)
			{
				if (vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return v;
				object c = Activator.CreateInstance(vt, true);
				CopyFields(v, c, map, depth + 1);
				return c;
			}
			return v;
		}
	}

	sealed class ReferenceEq : IEqualityComparer<object>
	{
		internal static readonly ReferenceEq Instance = new ReferenceEq();
		public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
		public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
	}
}
