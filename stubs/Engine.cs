// Stands in for the Unity engine's runtime (4.x API): levels, frames, messages, input, physics, the camera,
// the application and saved preferences, with only what the game calls and what its host needs to build a
// level and drive frames. Nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { Escape, Menu }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	// The host's side: it registers a builder per level index and runs the frames.
	public static class Engine {
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> destroyed = new List<Object>();
		internal static int pendingLevel = -1;
		static List<Routine> routines = new List<Routine>();
		static List<Tuple<SphereCollider, SphereCollider>> touching = new List<Tuple<SphereCollider, SphereCollider>>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
		}

		// Takes the object and its children out of the scene: a prefab gets no Awake, Update or messages.
		public static void Prefab(GameObject prefab) { TakeOut(prefab.transform); }

		static void TakeOut(Transform root) {
			foreach (Transform t in root.Tree()) {
				scene.Remove(t.gameObject);
				t.gameObject.inScene = false;
			}
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
		}

		public static void Frame() {
			Routine[] running = routines.ToArray();
			ForEachBehaviour(b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
			ForEachBehaviour(b => { if (b.started) Call(b, "Update"); });
			foreach (Routine r in running) {
				r.wait -= Time.deltaTime;
				if (!r.owner.gameObject.inScene || r.wait <= 1e-4f && !Step(r)) routines.Remove(r);
			}
			ForEachBehaviour(b => { if (b.started) Call(b, "LateUpdate"); });
			// Trigger messages come after LateUpdate here; in Unity they come from the physics
			// step ahead of Update.
			CheckTriggers();
			foreach (Object obj in destroyed.ToArray()) Remove(obj);
			destroyed.Clear();
			Input.EndFrame();
			if (pendingLevel >= 0) Load();
		}

		public static void SendToAll(string message, object value) {
			foreach (GameObject g in scene.ToArray()) g.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		// Statics survive; every object of the old level goes.
		static void Load() {
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in scene) g.inScene = false;
			scene.Clear();
			routines.Clear();
			touching.Clear();
			Application.loadedLevel = level;
			levels[level]();
			foreach (GameObject g in scene.Where(g => g.transform.parent == null).ToArray()) Awake(g);
		}

		internal static void Awake(GameObject root) {
			foreach (Behaviour b in root.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken)) {
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		static void ForEachBehaviour(Action<MonoBehaviour> action) {
			foreach (GameObject g in scene.ToArray())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
					if (b.enabled && g.inScene) action(b);
		}

		// A method of any access, given the value where it takes one. A script's exception is written out
		// and the frame goes on, as in the engine.
		internal static void Call(Component target, string method, object value = null) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			if (Step(r)) routines.Add(r);
		}

		static bool Step(Routine r) {
			if (!r.body.MoveNext()) return false;
			WaitForSeconds w = r.body.Current as WaitForSeconds;
			r.wait = w == null ? 0 : w.seconds;
			return true;
		}

		internal static IEnumerable<SphereCollider> Colliders() {
			return scene.SelectMany(g => g.components.OfType<SphereCollider>());
		}

		/// <summary>
		/// Only sphere colliders are tested, by the distance between centres, and no Rigidbody is
		/// needed, whereas Unity sends trigger messages only when one of the pair has a Rigidbody.
		/// </summary>
		static void CheckTriggers() {
			SphereCollider[] all = Colliders().ToArray();
			var now = new List<Tuple<SphereCollider, SphereCollider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					SphereCollider a = all[i], b = all[j];
					float reach = a.radius + b.radius;
					if ((a.isTrigger || b.isTrigger) && (a.transform.position - b.transform.position).n.LengthSquared() < reach * reach)
						now.Add(Tuple.Create(a, b));
				}
			foreach (var pair in now.Except(touching)) {
				Trigger(pair.Item1, pair.Item2, "OnTriggerEnter");
				Trigger(pair.Item2, pair.Item1, "OnTriggerEnter");
			}
			foreach (var pair in touching.Except(now).Where(p => p.Item1.gameObject.inScene && p.Item2.gameObject.inScene)) {
				Trigger(pair.Item1, pair.Item2, "OnTriggerExit");
				Trigger(pair.Item2, pair.Item1, "OnTriggerExit");
			}
			touching = now;
		}

		static void Trigger(Collider to, Collider other, string message) {
			if (to.gameObject.inScene) to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		// Destroying an object destroys its children.
		static void Remove(Object obj) {
			Component component = obj as Component;
			if (component != null && !(component is Transform)) {
				component.gameObject.components.Remove(component);
				return;
			}
			Transform root = component != null ? (Transform)component : ((GameObject)obj).transform;
			if (root.parent != null) root.parent.children.Remove(root);
			TakeOut(root);
		}
	}

	public static class Time {
		/// <summary>
		/// Fixed at 1/30 s, so Engine.Run(1) is exactly 30 frames; in Unity deltaTime is measured
		/// each frame.
		/// </summary>
		public static float deltaTime { get { return 1 / 30f; } }
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host: one finger (or the mouse), keys, the Horizontal axis and the device's tilt.
	public static class Input {
		public static Vector3 mousePosition, acceleration;
		public static float horizontal;
		static bool buttonDown, buttonUp;
		static Touch? finger;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static void Press(KeyCode key) { keys.Add(key); }

		public static void Press(Vector2 position) {
			mousePosition = position;
			buttonDown = true;
			finger = new Touch { position = position, phase = TouchPhase.Began };
		}

		public static void Release() {
			buttonUp = true;
			if (finger.HasValue) finger = new Touch { position = finger.Value.position, phase = TouchPhase.Ended };
		}

		// The one-frame flags last exactly one frame.
		internal static void EndFrame() {
			keys.Clear();
			buttonDown = buttonUp = false;
			if (finger.HasValue)
				finger = finger.Value.phase == TouchPhase.Ended ? (Touch?)null : new Touch { position = finger.Value.position, phase = TouchPhase.Stationary };
		}

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
		public static bool GetMouseButton(int button) { return button == 0 && finger.HasValue && finger.Value.phase != TouchPhase.Ended; }
		public static int touchCount { get { return finger.HasValue ? 1 : 0; } }
		/// <summary>
		/// The index is ignored: any index returns the one finger, and with touchCount 0 reading
		/// Value throws InvalidOperationException; Unity throws for an index out of range.
		/// </summary>
		public static Touch GetTouch(int index) { return finger.Value; }
		/// <summary>
		/// Names other than Horizontal give 0 here, where Unity reports an axis that is not set up
		/// as an error.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0; }
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int loadedLevel = -1;
		// Set when the game asks to quit, so that the host ends.
		public static bool quitRequested;
		public static bool isEditor {
			get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; }
		}
		/// <summary>
		/// Sets the flag on every platform, editor included; Unity ignores Quit in the editor.
		/// </summary>
		public static void Quit() { quitRequested = true; }
		// There is no browser here.
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
		// Carried out at the end of the frame.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
	}

	public static class Screen {
		/// <summary>
		/// A fixed 800 by 480 screen; Unity reads these values from the display.
		/// </summary>
		public static int width = 800, height = 480, sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}

	// Kept in a file as key=value lines; the host may point it elsewhere.
	public static class PlayerPrefs {
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		public static string path { get { return file; } set { file = value; values = null; } }

		static Dictionary<string, int> Values {
			get {
				if (values == null)
					values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		/// <summary>
		/// Only Save writes the file; Unity also saves preferences when the application quits.
		/// </summary>
		public static void Save() { File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value)); }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = Vector3.From(System.Numerics.Vector3.Normalize(direction.n));
		}
	}

	public struct RaycastHit {
		public Collider collider;
		// The Rigidbody on the hit object or a parent.
		public Rigidbody rigidbody {
			get {
				Transform t = collider.transform;
				while (t != null && t.GetComponent<Rigidbody>() == null) t = t.parent;
				return t == null ? null : t.GetComponent<Rigidbody>();
			}
		}
	}

	public static class Physics {
		// The nearest collider on the ray.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity) {
			hit = new RaycastHit();
			foreach (SphereCollider c in Engine.Colliders()) {
				System.Numerics.Vector3 toCentre = (c.transform.position - ray.origin).n;
				float along = System.Numerics.Vector3.Dot(toCentre, ray.direction.n);
				float half = c.radius * c.radius - (toCentre.LengthSquared() - along * along);
				if (half < 0) continue;
				float distance = along - Mathf.Sqrt(half);
				if (distance < 0) distance = along + Mathf.Sqrt(half);
				if (distance < 0 || distance > maxDistance) continue;
				maxDistance = distance;
				hit.collider = c;
			}
			return hit.collider != null;
		}
	}

	// A perspective projection from the transform, fieldOfView (vertical, in degrees) and the screen's size.
	public class Camera : Behaviour {
		public float fieldOfView = 60;

		public static Camera main {
			get { return Engine.scene.Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		float HalfHeight { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * HalfHeight * Aspect, (2 * position.y / Screen.height - 1) * HalfHeight, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (local.z * HalfHeight * Aspect) + 1) * Screen.width / 2, (local.y / (local.z * HalfHeight) + 1) * Screen.height / 2, local.z);
		}
	}
}
