// Stand-in for the Unity engine's built-in components (Camera, Animator, Animation, AudioSource,
// textures and GUI, colliders and Physics, NavMeshAgent, UI Image): plain replacements that keep
// the state the scripts set, with ray, trigger and agent motion done in a simple way: every collider
// is an axis-aligned box around its object, and an agent walks straight to its destination.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main => EngineHost.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

		/// <summary>Perspective projection; x and y in pixels from the bottom left, z the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / 2f / (p.z * (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2));
			return new Vector3(Screen.width / 2f + p.x * scale, Screen.height / 2f + p.y * scale, p.z);
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() => isPlaying = true;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		/// <summary>Stand-in's record of the last clip started by PlayOneShot.</summary>
		public AudioClip lastOneShot { get; private set; }
		public bool isPlaying { get; private set; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; isPlaying = true; }
		public void Stop() => isPlaying = false;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public static class GUI
	{
		/// <summary>Stand-in's record of this frame's draws.</summary>
		public static readonly List<(Rect position, Texture image)> draws = new List<(Rect, Texture)>();
		public static void DrawTexture(Rect position, Texture image) => draws.Add((position, image));
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Vector3 boundsCenter => transform.position;
		internal virtual Vector3 boundsSize => new Vector3(1, 1, 1);
		internal Vector3 min => boundsCenter - boundsSize / 2;
		internal Vector3 max => boundsCenter + boundsSize / 2;
		internal bool live => !destroyed && enabled && gameObject.activeInHierarchy;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 boundsCenter => transform.position + center;
		internal override Vector3 boundsSize => size;
	}

	public class CharacterController : Collider
	{
		public float height = 2f, radius = 0.5f;
		internal override Vector3 boundsSize => new Vector3(radius * 2, height, radius * 2);
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		/// <summary>The nearest live collider that the ray enters, triggers included as in Unity.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = default;
			var d = direction.normalized;
			float best = float.MaxValue;
			foreach (var c in EngineHost.Live<Collider>().Where(c => c.enabled))
			{
				float near = 0, far = float.MaxValue;
				Vector3 lo = c.min, hi = c.max;
				if (!Slab(origin.x, d.x, lo.x, hi.x, ref near, ref far) || !Slab(origin.y, d.y, lo.y, hi.y, ref near, ref far)
					|| !Slab(origin.z, d.z, lo.z, hi.z, ref near, ref far) || near <= 0 || near >= best) continue;
				best = near;
				hitInfo = new RaycastHit { collider = c, point = origin + d * near, distance = near };
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float near, ref float far)
		{
			if (System.Math.Abs(d) < 1e-8f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			near = System.Math.Max(near, System.Math.Min(t1, t2));
			far = System.Math.Min(far, System.Math.Max(t1, t2));
			return near <= far;
		}

		static readonly Dictionary<Collider, HashSet<Collider>> touching = new Dictionary<Collider, HashSet<Collider>>();

		/// <summary>A trigger that starts to overlap another live collider gets OnTriggerEnter(other).</summary>
		internal static void CheckTriggers()
		{
			var live = EngineHost.Live<Collider>().Where(c => c.enabled).ToList();
			foreach (var key in touching.Keys.Where(k => !live.Contains(k)).ToList()) touching.Remove(key);
			foreach (var trigger in live.Where(c => c.isTrigger))
			{
				var now = live.Where(o => o != trigger && Overlap(trigger, o)).ToList();
				var before = touching.TryGetValue(trigger, out var set) ? set : new HashSet<Collider>();
				touching[trigger] = new HashSet<Collider>(now);
				foreach (var other in now.Where(o => !before.Contains(o)))
					if (trigger.live && other.live) trigger.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool Overlap(Collider a, Collider b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, acceleration = 8f;
		public bool updatePosition = true;
		public Vector3 destination { get; private set; }
		bool hasPath;

		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled) return false;
			destination = target;
			return hasPath = true;
		}

		/// <summary>Each frame an enabled agent whose position updates walks straight on at speed.</summary>
		internal void Move(float deltaTime)
		{
			if (!enabled || !updatePosition || !hasPath) return;
			var to = destination - transform.position;
			if (to.magnitude < 1e-4f) return;
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * deltaTime);
			var flat = new Vector3(to.x, 0, to.z);
			if (flat != Vector3.zero) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
