// Stand-in for the Unity engine (UnityEngine): the frame loop, time, coroutines, input, screen and
// scene loading. The host (the example or a test) runs frames with Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> toDestroy = new List<Object> ();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo> ();
		internal static int frameCount;

		internal static IEnumerable<GameObject> LiveObjects () {
			return objects.Where (go => go.Alive && go.activeInHierarchy).ToArray ();
		}

		static MonoBehaviour[] Behaviours () {
			return LiveObjects ().SelectMany (go => go.components.OfType<MonoBehaviour> ()).ToArray ();
		}

		static bool Runs (MonoBehaviour behaviour) {
			return behaviour.Alive && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Runs one frame: Awake and Start, FixedUpdate, Update, coroutines, LateUpdate, destroys, a
		/// scene load, then lets keys go and moves time on.
		/// </summary>
		public static void Frame () {
			Wake ();
			if (Time.timeScale > 0f) {
				// FixedUpdate runs exactly once per frame here, and not at all while timeScale is
				// 0. Unity instead runs it as many times as fixedDeltaTime steps fit into the
				// elapsed time, which may be zero or several.
				Send ("FixedUpdate");
				Wake ();
			}
			Send ("Update");
			RunCoroutines ();
			Send ("LateUpdate");
			DestroyPending ();
			SceneManager.LoadPending ();
			Input.Release ();
			Time.Advance ();
			frameCount++;
		}

		/// <summary>
		/// Destroys every object, kept ones too, and sets time and input back.
		/// </summary>
		public static void Reset () {
			foreach (GameObject go in objects.ToArray ()) {
				DestroyNow (go);
			}
			objects.Clear ();
			kept.Clear ();
			toDestroy.Clear ();
			coroutines.Clear ();
			SceneManager.Clear ();
			Input.Release ();
			Input.mousePosition = Vector3.zero;
			Time.Reset ();
		}

		static void Wake () {
			MonoBehaviour[] behaviours = Behaviours ();
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.awoken && behaviour.Alive && behaviour.gameObject.activeInHierarchy) {
					behaviour.awoken = true;
					Invoke (behaviour, "Awake", null);
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (behaviour.awoken && !behaviour.started && Runs (behaviour)) {
					behaviour.started = true;
					Invoke (behaviour, "Start", null);
				}
			}
		}

		static void Send (string message) {
			foreach (MonoBehaviour behaviour in Behaviours ()) {
				if (behaviour.started && Runs (behaviour)) {
					Invoke (behaviour, message, null);
				}
			}
		}

		internal static void Invoke (MonoBehaviour behaviour, string message, object value) {
			MethodInfo method = FindMessage (behaviour.GetType (), message);
			if (method == null) {
				return;
			}
			object[] arguments = method.GetParameters ().Length == 0 ? null : new object[] { value };
			try {
				method.Invoke (behaviour, arguments);
			} catch (TargetInvocationException e) {
				// The script's own exception is rethrown, so it ends the host's Frame call. Unity
				// logs an exception from a script message and carries on with the other scripts.
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		static MethodInfo FindMessage (Type type, string message) {
			string key = type.FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue (key, out method)) {
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == message && m.GetParameters ().Length <= 1);
				}
				messages [key] = method;
			}
			return method;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			Coroutine coroutine = new Coroutine (owner, routine);
			coroutine.Step ();
			if (!coroutine.done) {
				coroutines.Add (coroutine);
			}
			return coroutine;
		}

		static void RunCoroutines () {
			foreach (Coroutine coroutine in coroutines.ToArray ()) {
				if (!coroutine.owner.Alive || !coroutine.owner.gameObject.activeInHierarchy) {
					coroutine.done = true;
				} else if (coroutine.Ready ()) {
					coroutine.Step ();
				}
			}
			coroutines.RemoveAll (c => c.done);
		}

		static void DestroyPending () {
			Object[] pending = toDestroy.ToArray ();
			toDestroy.Clear ();
			foreach (Object obj in pending) {
				if (obj is GameObject) {
					DestroyNow ((GameObject)obj);
				} else if (obj is Component && !(obj is Transform)) {
					obj.destroyed = true;
					((Component)obj).gameObject.components.Remove ((Component)obj);
				}
			}
		}

		internal static void DestroyNow (GameObject go) {
			foreach (Transform child in go.transform) {
				DestroyNow (child.gameObject);
			}
			go.transform.SetParent (null);
			foreach (Component component in go.components) {
				component.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove (go);
		}

		/// <summary>
		/// Scene load: every object whose root is not kept by DontDestroyOnLoad is destroyed.
		/// </summary>
		internal static void UnloadScene () {
			foreach (GameObject go in objects.ToArray ()) {
				if (go.Alive && !kept.Contains (go.transform.root.gameObject)) {
					DestroyNow (go);
				}
			}
		}
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		int resumeFrame;
		double scaledUntil;
		double realUntil;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready () {
			return Engine.frameCount >= resumeFrame && Time.scaledTime >= scaledUntil - 1e-6 && Time.realTime >= realUntil - 1e-6;
		}

		internal void Step () {
			if (!routine.MoveNext ()) {
				done = true;
				return;
			}
			resumeFrame = Engine.frameCount + 1;
			scaledUntil = 0;
			realUntil = 0;
			if (routine.Current is WaitForSeconds) {
				scaledUntil = Time.scaledTime + ((WaitForSeconds)routine.Current).seconds;
			}
			if (routine.Current is WaitForSecondsRealtime) {
				realUntil = Time.realTime + ((WaitForSecondsRealtime)routine.Current).seconds;
			}
		}
	}

	/// <summary>
	/// Counts scaled time.
	/// </summary>
	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Counts unscaled time.
	/// </summary>
	public sealed class WaitForSecondsRealtime {
		internal readonly float seconds;

		public WaitForSecondsRealtime (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Each frame is 0.02 s of unscaled time and 0.02 s x timeScale of scaled time.
	/// </summary>
	public static class Time {
		const float Step = 0.02f;
		internal static double scaledTime;
		internal static double realTime;
		static double levelStart;

		public static float timeScale { get; set; } = 1f;

		public static float deltaTime {
			// This value is also returned inside FixedUpdate. Unity returns fixedDeltaTime there,
			// so the two differ whenever timeScale is not 1.
			get { return Step * timeScale; }
		}

		public static float unscaledDeltaTime {
			get { return Step; }
		}

		public static float fixedDeltaTime {
			get { return Step; }
		}

		public static float realtimeSinceStartup {
			get { return (float)realTime; }
		}

		public static float timeSinceLevelLoad {
			get { return (float)(scaledTime - levelStart); }
		}

		internal static void Advance () {
			realTime += Step;
			scaledTime += Step * timeScale;
		}

		internal static void LevelLoaded () {
			levelStart = scaledTime;
		}

		internal static void Reset () {
			timeScale = 1f;
			scaledTime = 0;
			realTime = 0;
			levelStart = 0;
		}
	}

	public static class Input {
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode> ();

		public static Vector3 mousePosition { get; set; }

		/// <summary>
		/// Host: holds the key down for the next frame.
		/// </summary>
		public static void Press (KeyCode key) {
			pressed.Add (key);
		}

		public static bool GetKeyDown (KeyCode key) {
			return pressed.Contains (key);
		}

		public static bool GetMouseButtonDown (int button) {
			// Only button 0 can report a press, set by the host pressing KeyCode.Mouse0, and other
			// buttons always give false. Unity reads the real mouse instead.
			return button == 0 && pressed.Contains (KeyCode.Mouse0);
		}

		internal static void Release () {
			pressed.Clear ();
		}
	}

	public static class Screen {
		public static int width {
			// The screen size is fixed here, whereas Unity reports the size of the actual screen
			// or window.
			get { return 1080; }
		}

		public static int height {
			get { return 1920; }
		}
	}

	public static class Application {
		/// <summary>
		/// The value is only stored and changes nothing, since each frame is a fixed 0.02 s step
		/// whatever the target.
		/// </summary>
		public static int targetFrameRate { get; set; }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}
}

namespace UnityEngine.SceneManagement {

	public enum LoadSceneMode {
		Single,
		Additive
	}

	public struct Scene {
		public string name { get; internal set; }
	}

	/// <summary>
	/// A load takes effect at the end of the frame; the host builds the scene's objects on sceneLoaded.
	/// </summary>
	public static class SceneManager {
		static string active = "";
		static string pending;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene (string sceneName) {
			pending = sceneName;
		}

		public static Scene GetActiveScene () {
			return new Scene { name = active };
		}

		internal static void LoadPending () {
			if (pending == null) {
				return;
			}
			active = pending;
			pending = null;
			Engine.UnloadScene ();
			Time.LevelLoaded ();
			if (sceneLoaded != null) {
				sceneLoaded (GetActiveScene (), LoadSceneMode.Single);
			}
		}

		internal static void Clear () {
			active = "";
			pending = null;
		}
	}
}
