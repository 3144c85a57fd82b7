// Stand-in for the Unity engine's Transform: parent/children, local and world position, rotation, scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentRaw;
		[NonSerialized] readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal void CopyLocal(Transform t) { localPos = t.localPos; localRot = t.localRot; localScl = t.localScl; }
		internal void AttachRaw(Transform p) { parentRaw = p; p.children.Add(this); }
		internal void DetachRaw() { if (parentRaw != null) parentRaw.children.Remove(this); parentRaw = null; }
		internal Transform GetChildRaw(int i) { return children[i]; }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value.Safe(); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentRaw == null ? localPos : parentRaw.TransformPoint(localPos); }
			set { localPos = parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentRaw == null ? localRot : parentRaw.rotation * localRot; }
			set { localRot = parentRaw == null ? value.Safe() : (Quaternion.Inverse(parentRaw.rotation) * value.Safe()).Safe(); }
		}
		public Vector3 lossyScale { get { return parentRaw == null ? localScl : Vector3.Scale(parentRaw.lossyScale, localScl); } }


		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent
		{
			get
			{
				// A scene object standing in for missing content sat somewhere in the scene: its parent is made on demand.
				GameObject go = gameObject;
				if (parentRaw == null && go.sceneContent)
				{
					GameObject p = new GameObject("parent of " + go.name);
					p.placeholder = true;
					p.sceneContent = true;
					p.dontDestroyOnLoad = go.dontDestroyOnLoad;
					go.dontDestroyOnLoad = false;
					AttachRaw(p.transform);
				}
				go.sceneContent = false;
				// A root scene-content object so never reports a null parent, where a Unity root
				// object's parent is null.
				return parentRaw;
			}
			set { SetParent(value, true); }
		}
		public Transform root { get { Transform t = this; while (t.parentRaw != null) t = t.parentRaw; return t; } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			gameObject.sceneContent = false;
			if (p == parentRaw) return;
			for (Transform t = p; t != null; t = t.parentRaw) if (t == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			GameObject go = gameObject;
			bool was = go.activeInHierarchy;
			DetachRaw();
			if (p != null) AttachRaw(p);
			if (worldPositionStays)
			{
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				position = wp;
			}
			bool now = go.activeInHierarchy;
			if (was != now) { if (now) Runtime.Activated(go); else Runtime.Deactivated(go); }
		}
		public void SetAsLastSibling()
		{
			if (parentRaw == null) return;
			parentRaw.children.Remove(this);
			parentRaw.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index)
		{
			// On a placeholder, an index past the last child makes placeholder children up to that
			// index, where Unity throws for an index out of range.
			if (index >= children.Count && gameObject.placeholder)
				while (children.Count <= index) MakeChild("child" + children.Count);
			return children[index];
		}
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		public Transform FindChild(string name) { return Find(name); }
		// Direct child by name, or a path "a/b". A placeholder makes the missing children on demand.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
				if (next == null)
				{
					if (!t.gameObject.placeholder) return null;
					next = t.MakeChild(part);
				}
				t = next;
			}
			return t;
		}
		Transform MakeChild(string name)
		{
			GameObject go = new GameObject(name);
			go.placeholder = true;
			go.transform.AttachRaw(this);
			return go.transform;
		}

		// Both move in the object's own axes (Unity's Space.Self).
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRot * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
