// Stands in for the Unity engine: the host's loop that runs the scripts of one scene, frame by frame,
// with game time, Invoke, coroutines, trigger messages, input and level loading.
// It renders nothing and reads no devices: the host sets the input, and a new level starts empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		static readonly List<Timer> timers = new List<Timer>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static double time;
		static int frame;

		class Timer {
			public MonoBehaviour owner;
			public double due;
			public int frame;
			public string method;
			public IEnumerator routine;
		}

		public static void Reset() {
			scene.Clear();
			destroying.Clear();
			timers.Clear();
			touching.Clear();
			time = 0;
			frame = 0;
			Time.timeScale = 1;
			Input.Reset();
			Application.loadedLevel = 0;
			Application.levelToLoad = -1;
		}

		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++)
				Frame();
		}

		public static void Prefab(GameObject go) {
			foreach (GameObject g in Tree(go))
				scene.Remove(g);
		}

		static void Frame() {
			frame++;
			time += Time.deltaTime;
			// In this stub Awake and Start run at the first stepped frame where the object is
			// active. Unity instead calls Awake as soon as a component is added to, or
			// instantiated on, an active object.
			foreach (MonoBehaviour mb in Scripts().Where(s => !s.awoken))
				if (mb.gameObject.activeInHierarchy) {
					mb.awoken = true;
					Call(mb, "Awake");
				}
			foreach (MonoBehaviour mb in Scripts().Where(s => !s.started))
				if (mb.gameObject.activeInHierarchy) {
					mb.started = true;
					Call(mb, "Start");
				}
			// FixedUpdate runs exactly once per stepped frame here, while Unity may run it zero or
			// several times per rendered frame.
			Each("FixedUpdate");
			Triggers();
			Each("Update");
			RunTimers();
			Each("OnGUI");
			EndFrame();
		}

		internal static IEnumerable<GameObject> Active() => scene.Where(g => g.activeInHierarchy).ToList();

		static List<MonoBehaviour> Scripts() => Active().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

		static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject))).ToList();

		static void Each(string method) {
			foreach (MonoBehaviour mb in Scripts())
				if (mb.started && mb && mb.gameObject.activeInHierarchy)
					Call(mb, method);
		}

		internal static bool Call(MonoBehaviour mb, string method, params object[] args) {
			MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			return m != null;
		}

		internal static bool Send(GameObject go, string method, params object[] args) {
			bool received = false;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				received |= Call(mb, method, args);
			return received;
		}

		internal static void Later(MonoBehaviour owner, double delay, string method, IEnumerator routine) {
			timers.Add(new Timer { owner = owner, due = time + delay, frame = frame, method = method, routine = routine });
		}

		internal static bool Invoking(MonoBehaviour owner, string method) => timers.Any(t => t.owner == owner && t.method == method);

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext())
				Later(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, null, routine);
		}

		internal static void Stop(MonoBehaviour owner) => timers.RemoveAll(t => t.owner == owner && t.routine != null);

		static void RunTimers() {
			foreach (Timer t in timers.ToList()) {
				if (!t.owner || (t.routine != null && !t.owner.gameObject.activeInHierarchy))
					timers.Remove(t);
				else if (t.frame < frame && time + 1e-6 >= t.due) {
					timers.Remove(t);
					if (t.routine != null)
						Resume(t.owner, t.routine);
					else
						Call(t.owner, t.method);
				}
			}
		}

		static void Triggers() {
			List<BoxCollider> colliders = Active().SelectMany(g => g.GetComponents<BoxCollider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].gameObject != colliders[j].gameObject && (colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
						now.Add((colliders[i], colliders[j]));
			foreach (var pair in now)
				Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
				Touch(pair, "OnTriggerExit");
			touching = now;
		}

		static void Touch((Collider a, Collider b) pair, string message) {
			if (pair.a.gameObject.activeInHierarchy)
				Send(pair.a.gameObject, message, pair.b);
			if (pair.b.gameObject.activeInHierarchy)
				Send(pair.b.gameObject, message, pair.a);
		}

		static void EndFrame() {
			destroying.ForEach(Kill);
			destroying.Clear();
			if (Application.levelToLoad >= 0) {
				scene.ToList().ForEach(Kill);
				Application.loadedLevel = Application.levelToLoad;
				Application.levelToLoad = -1;
			}
			Input.EndFrame();
		}

		static void Kill(GameObject go) {
			foreach (GameObject g in Tree(go)) {
				scene.Remove(g);
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			go.transform.parent?.children.Remove(go.transform);
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime => Engine.FrameTime * timeScale;
	}

	public static class Input {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool clicked;
		public static Vector3 mousePosition { get; private set; }

		public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		/// <summary>
		/// In this stub only button 0 can report a press, while Unity reports the other mouse
		/// buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && clicked;

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static void Click(Vector3 screenPoint) {
			mousePosition = screenPoint;
			clicked = true;
		}

		internal static void Reset() {
			axes.Clear();
			mousePosition = Vector3.zero;
			clicked = false;
		}

		internal static void EndFrame() {
			clicked = false;
		}
	}

	public static class Application {
		internal static int levelToLoad = -1;
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) {
			levelToLoad = index;
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
}
