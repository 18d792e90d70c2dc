// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): a plain replacement so the game's scripts run without the
// engine. Only what the scripts, the plug-in stand-ins and the example call is here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// As in Unity, a destroyed object is false and compares equal to null.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => (!a && !b) || (a && ReferenceEquals(a, b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static void Destroy(Object obj, float t = 0f) => EngineHost.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true, kept;
		public Transform transform { get; }
		public string tag = "Untagged";

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// An undefined tag just gives false here, unlike Unity, which reports an error for a tag
		/// not in its tag list.
		/// </summary>
		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			selfActive = value;
			if (was != activeInHierarchy) EngineHost.ActivityChanged(this);
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)System.Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			if (!EngineHost.building && activeInHierarchy) EngineHost.Awake(c);
			return c;
		}

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (var t = transform; t != null; t = t.parent)
				received |= t.gameObject.Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Calls every method of that name, public or not, on this object's components. A method
		// without parameters takes a message with a value too. Inactive objects get nothing.
		bool Deliver(string methodName, object value)
		{
			if (!this || !activeInHierarchy) return false;
			bool received = false;
			foreach (var c in components.ToArray())
			{
				if (c.destroyed) continue;
				foreach (var m in EngineHost.Methods(c.GetType(), methodName))
				{
					var ps = m.GetParameters();
					if (ps.Length > 1 || (ps.Length == 1 && value == null)) continue;
					received = true;
					EngineHost.Invoke(c, m, ps.Length == 1 ? new[] { value } : null);
					break;
				}
			}
			return received;
		}

		public static GameObject Find(string name) =>
			EngineHost.objects.FirstOrDefault(o => o && o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		internal bool awoken, started;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled calls no OnEnable or OnDisable here, unlike Unity.
		/// </summary>
		public bool enabled { get; set; } = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

		public Coroutine StartCoroutine(string methodName)
		{
			// With no parameterless method of that name, First throws here, where Unity logs that
			// the coroutine couldn't be started.
			var m = EngineHost.Methods(GetType(), methodName).First(x => x.GetParameters().Length == 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		// Stops the coroutine started with this very enumerator; a new one matches nothing.
		public void StopCoroutine(IEnumerator routine) =>
			EngineHost.coroutines.Where(c => c.owner == this && c.routine == routine).ToList().ForEach(c => c.done = true);

		public static void print(object message) => Debug.Log(message);
	}

	/// <summary>World position and rotation; the parent serves the hierarchy and activity only.</summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform root => parent == null ? this : parent.root;
		public Vector3 forward => rotation * Vector3.forward;
		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		public void RotateAroundLocal(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
}
