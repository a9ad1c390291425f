// Stand-in for the Unity engine, not Unity's code: the player loop. Its public members are the
// host's side (scene builders by build index, one frame, a key press); the rest runs the scenes:
// scene loads, Awake/OnEnable/Start/Update/OnDisable and coroutines on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		/// <summary>One builder per build index; it makes the scene's objects as a saved scene holds them.</summary>
		public static Action[] scenes;
		public static bool quit { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int pendingScene = -1;
		internal static AsyncOperation pendingLoad;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool building;
		static int frame;
		static double now;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double resumeAt;
		}

		/// <summary>The key counts as pressed down in the next frame.</summary>
		public static void Press(KeyCode key) { pressed.Add(key); }

		public static void Frame()
		{
			if (pendingScene >= 0) LoadPendingScene();
			frame++;
			keysDown = pressed;
			pressed = new HashSet<KeyCode>();
			Time.deltaTime = FrameTime * Time.timeScale;
			now += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Live())
				if (behaviour.live && !behaviour.started) {
					behaviour.started = true;
					Invoke(behaviour, Find(behaviour.GetType(), "Start"), null);
				}
			foreach (MonoBehaviour behaviour in Live())
				if (behaviour.live && behaviour.started) Invoke(behaviour, Find(behaviour.GetType(), "Update"), null);
			foreach (Routine routine in routines.ToList())
				if (routines.Contains(routine) && routine.frame < frame && now >= routine.resumeAt) Step(routine);
		}

		static List<MonoBehaviour> Live()
		{
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.live).ToList();
		}

		static void LoadPendingScene()
		{
			int index = pendingScene;
			pendingScene = -1;
			foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Object.Destroy(root);
			building = true;
			scenes[index]();
			building = false;
			Console.WriteLine("Scene " + index + " loaded");
			if (pendingLoad != null) pendingLoad.isDone = true;
			pendingLoad = null;
			foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList()) Sync(root);
		}

		/// <summary>
		/// Brings the object's subtree up to date after a change of activity or of an enabled flag:
		/// Awake once when first active, OnEnable/OnDisable as a behaviour goes live or stops, and
		/// an inactive object's coroutines end.
		/// </summary>
		internal static void Sync(GameObject gameObject)
		{
			if (building) return;
			foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>()) {
				if (gameObject.activeInHierarchy && !behaviour.awoken) {
					behaviour.awoken = true;
					Invoke(behaviour, Find(behaviour.GetType(), "Awake"), null);
				}
				bool live = gameObject.activeInHierarchy && behaviour.enabled;
				if (live != behaviour.live) {
					behaviour.live = live;
					Invoke(behaviour, Find(behaviour.GetType(), live ? "OnEnable" : "OnDisable"), null);
				}
				if (!gameObject.activeInHierarchy) StopCoroutines(behaviour);
			}
			foreach (Transform child in gameObject.transform.children.ToList()) Sync(child.gameObject);
		}

		internal static void Remove(GameObject gameObject)
		{
			objects.Remove(gameObject);
			foreach (Transform child in gameObject.transform.children) Remove(child.gameObject);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Step(new Routine { owner = owner, body = body });
		}

		internal static void StopCoroutines(Component owner)
		{
			routines.RemoveAll(r => r.owner == owner);
		}

		/// <summary>Runs the coroutine to its next yield; null waits a frame, WaitForSeconds scaled time.</summary>
		static void Step(Routine routine)
		{
			routines.Remove(routine);
			try {
				if (!routine.body.MoveNext() || !routine.owner.gameObject.activeInHierarchy) return;
			} catch (Exception e) {
				Debug.LogError(e.GetType().Name + ": " + e.Message);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.frame = frame;
			routine.resumeAt = now + (wait == null ? 0 : wait.seconds);
			routines.Add(routine);
		}

		internal static MethodInfo Find(Type type, string methodName)
		{
			MethodInfo method;
			if (!methods.TryGetValue(type.FullName + "." + methodName, out method))
				methods[type.FullName + "." + methodName] = method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
			return method;
		}

		/// <summary>An exception in a script is logged and the run goes on, as in Unity.</summary>
		internal static void Invoke(object target, MethodInfo method, object value)
		{
			if (method == null) return;
			try {
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}
}
