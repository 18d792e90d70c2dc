// Stand-in for the Unity engine's player loop and its static services (Time, Input, Application,
// Debug, Screen, PlayerPrefs, coroutines): a plain replacement that lets the game's scripts run in a
// console program. EngineHost is the host's side: it registers and loads scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float step = 0.02f;
		public static TextWriter output = Console.Out;
		public static readonly List<string> errors = new List<string>();
		public static int frameCount { get; private set; }
		public static int sceneIndex { get; private set; } = -1;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static int pendingLoad = -1;

		public static void RegisterScene(int index, Action build) => scenes[index] = build;

		/// <summary>Everything the host holds goes, kept objects too, and the clock starts again.</summary>
		public static void Reset()
		{
			foreach (var o in objects) o.destroyed = true;
			objects.Clear(); coroutines.Clear(); doomed.Clear(); errors.Clear();
			Input.Clear(); PlayerPrefs.DeleteAll();
			Time.timeScale = 1; Time.time = 0; frameCount = 0; pendingLoad = -1; sceneIndex = -1;
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the scene.</summary>
		public static void LoadScene(int index)
		{
			if (!scenes.TryGetValue(index, out var build)) { Debug.LogError("Scene " + index + " is not registered"); return; }
			foreach (var o in objects.Where(o => !o.transform.root.gameObject.kept).ToList()) Kill(o);
			sceneIndex = index;
			int first = objects.Count;
			building = true;
			try { build(); } finally { building = false; }
			foreach (var o in objects.Skip(first).ToList())
				if (o && o.activeInHierarchy) o.components.ToList().ForEach(Awake);
		}

		internal static void RequestLoad(int index) => pendingLoad = index;

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / step); i > 0; i--) Frame();
		}

		/// <summary>
		/// Only Start, Update and OnGUI are called, OnGUI once per frame; unlike Unity, FixedUpdate
		/// and LateUpdate never run and OnGUI gets no separate layout and repaint calls.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			// Every frame lasts the fixed step rather than Unity's measured frame time: with step
			// 0.02 and timeScale 0.5, deltaTime is 0.01 while unscaledDeltaTime stays 0.02.
			Time.unscaledDeltaTime = step;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			foreach (var b in Live<MonoBehaviour>())
				if (!b.started && b.enabled) { b.started = true; Call(b, "Start"); }
			Physics.CheckTriggers();
			foreach (var b in Live<MonoBehaviour>())
				if (b.started && b.enabled) Call(b, "Update");
			// Only null, WaitForSeconds and WaitForEndOfFrame ever resume a coroutine here; one
			// that yields anything else, such as another Coroutine or a number, stays suspended,
			// whereas Unity waits for the nested coroutine or one frame.
			Resume(c => c.stepFrame < frameCount && (c.wait == null || (c.wait is WaitForSeconds && Time.time >= c.resumeAt)));
			// Agents move after the scripts and their coroutines, as in Unity's frame.
			foreach (var agent in Live<AI.NavMeshAgent>()) agent.Move(Time.deltaTime);
			GUI.draws.Clear();
			foreach (var b in Live<MonoBehaviour>())
				if (b.started && b.enabled) Call(b, "OnGUI");
			Resume(c => c.wait is WaitForEndOfFrame);
			foreach (var d in doomed.Where(d => Time.time >= d.time).ToList()) { doomed.Remove(d); Kill(d.obj); }
			if (pendingLoad >= 0) { int index = pendingLoad; pendingLoad = -1; LoadScene(index); }
		}

		/// <summary>Enabled or not, the components of active, living objects.</summary>
		internal static List<T> Live<T>() =>
			objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.components).Where(c => !c.destroyed).OfType<T>().ToList();

		internal static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		static void Call(Component c, string name)
		{
			if (!c || !c.gameObject.activeInHierarchy) return;
			var m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return;
			var result = Invoke(c, m, null);
			if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
		}

		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
			return methodCache[(type, name)] = list.ToArray();
		}

		/// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + " in " + m.DeclaringType.Name + "." + m.Name + " of " + (target as Component)?.name + ": " + e.InnerException.Message);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return null; }
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.stepFrame = frameCount;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.GetType().Name + " in coroutine of " + co.owner.GetType().Name + ": " + e.Message); more = false; }
			if (!more) { co.done = true; return; }
			co.wait = co.routine.Current;
			if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
		}

		static void Resume(Func<Coroutine, bool> due)
		{
			coroutines.RemoveAll(c => c.done || !c.owner || !c.owner.gameObject.activeInHierarchy);
			foreach (var co in coroutines.ToList())
				if (!co.done && co.owner && co.owner.gameObject.activeInHierarchy && due(co)) Step(co);
		}

		/// <summary>An object that becomes active gets its Awake now; one that goes inactive loses its coroutines.</summary>
		internal static void ActivityChanged(GameObject go)
		{
			var all = Subtree(go.transform).Select(t => t.gameObject).ToList();
			if (go.activeInHierarchy)
			{
				if (!building) foreach (var o in all.Where(o => o.activeInHierarchy)) o.components.ToList().ForEach(Awake);
			}
			else coroutines.RemoveAll(c => all.Contains(c.owner.gameObject));
		}

		static IEnumerable<Transform> Subtree(Transform t) => new[] { t }.Concat(t.children.SelectMany(Subtree));

		internal static void Destroy(Object obj, float t)
		{
			if (obj) doomed.Add((obj, Time.time + t));
		}

		/// <summary>As in Unity, a component that had its Awake gets OnDestroy when it goes.</summary>
		static void OnDestroy(Component c)
		{
			var m = Methods(c.GetType(), "OnDestroy").FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null && c.awoken) Invoke(c, m, null);
		}

		static void Kill(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (var t in Subtree(go.transform).ToList()) { t.gameObject.components.ToList().ForEach(OnDestroy); t.gameObject.destroyed = true; t.gameObject.components.ForEach(c => c.destroyed = true); objects.Remove(t.gameObject); }
				go.transform.parent = null;
			}
			else if (obj is Component c) { OnDestroy(c); c.destroyed = true; c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
			coroutines.RemoveAll(co => !co.owner);
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal int stepFrame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>Scaled time since the start.</summary>
		public static float time { get; internal set; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// An axis never set gives 0 here, unlike Unity, which throws for an axis missing from its
		/// input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

		/// <summary>Host side: the key is down in the next frame only.</summary>
		public static void PressKey(KeyCode key) => pressed.Add(key);
		/// <summary>Host side: the axis holds this value until set again.</summary>
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		internal static void NextFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }
		internal static void Clear() { pressed.Clear(); down.Clear(); axes.Clear(); }
	}

	public static class Application
	{
		public static int loadedLevel => EngineHost.sceneIndex;
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) => EngineHost.RequestLoad(index);
		/// <summary>
		/// Only logs the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => EngineHost.output.WriteLine(message);
		public static void LogError(object message)
		{
			EngineHost.errors.Add(message?.ToString());
			EngineHost.output.WriteLine("Error: " + message);
		}
	}

	public enum ScreenOrientation { AutoRotation, LandscapeLeft }

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes here, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static ScreenOrientation orientation { get; set; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory only, unlike Unity, which stores PlayerPrefs on disk so they last between
		/// runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}
}
