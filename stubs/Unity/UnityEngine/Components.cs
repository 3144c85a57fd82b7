// Stand-in for the Unity engine's built-in components and assets (audio, rendering, physics, particles): they hold state, do nothing visible.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// These built-in components keep the values written to them but do no audio, drawing,
	/// animation or physics.
	/// </summary>
	public class AudioClip : Object { }
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)System.Activator.CreateInstance(typeof(T), true); }
	}
	public class Sprite : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		[NonSerialized] bool playing;
		/// <summary>
		/// isPlaying stays true after Play until Stop or Pause, because no clip ever ends here,
		/// unlike Unity.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip clip) { }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		[NonSerialized] Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		public Material sharedMaterial { get { return material; } set { mat = value; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Length) points[index] = position; }
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// Every scene has its main camera; one is made when the scene (not written here) lacks it.
				GameObject go = GameObject.FindWithTag("MainCamera");
				Camera cam = go == null ? null : go.GetComponent<Camera>();
				if (cam == null)
				{
					go = new GameObject("Main Camera");
					go.tag = "MainCamera";
					cam = go.AddComponent<Camera>();
				}
				return cam;
			}
		}
		/// <summary>
		/// Returns the point unchanged, unlike Unity, which maps it through the camera's
		/// projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
	}

	public struct AnimatorStateInfo
	{
		// No animation states run here: the current state is never a named one.
		public bool IsName(string name) { return false; }
	}
	public class Animator : Behaviour
	{
		// No animation plays here: a parameter set changes nothing.
		public void SetBool(string name, bool value) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}

	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider { }
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		/// <summary>
		/// Gives bounds of zero size at the transform's position, unlike Unity, which gives the
		/// collider's extent.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider2D : Collider2D { }
	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}
	public class DistanceJoint2D : Joint2D
	{
		public float distance = 1f;
	}

	public class Collision { }
	public class Collision2D
	{
		public Transform transform { get { return null; } }
	}
	public struct RaycastHit
	{
		public Transform transform { get { return null; } }
	}
	public struct RaycastHit2D
	{
		public Transform transform { get { return null; } }
		public static implicit operator bool(RaycastHit2D hit) { return false; }
	}
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
	}
	public static class Physics2D
	{
		/// <summary>
		/// Never hits: the result converts to false, unlike Unity, which reports colliders on the
		/// line.
		/// </summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return new RaycastHit2D(); }
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return new RaycastHit2D(); }
	}
	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
