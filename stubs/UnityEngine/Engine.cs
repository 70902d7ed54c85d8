// Stands in for the engine's player loop and scene manager (frames, coroutines, destroys, scene loads), with Time, Input, Screen, Application and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	// The host's side of the engine: it builds scenes and runs frames of 1/60 s.
	public static class Engine {
		public static Action<int> BuildScene;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static int levelToLoad = -1;
		static List<Routine> routines = new List<Routine>();
		static List<(Object obj, double time)> doomed = new List<(Object, double)>();
		static int frame;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double until;
			public bool endOfFrame, dead;
		}

		// a fresh world: no objects, time 0, the fixed random seed
		public static void Reset() {
			scene.Clear(); routines.Clear(); doomed.Clear();
			frame = 0; levelToLoad = -1;
			Time.now = Time.fixedNow = Time.levelStart = 0;
			Input.Touch(Vector3.zero, false);
			Input.BeginFrame(); Input.BeginFrame();
			Random.Reset();
			Directory.CreateDirectory(Application.persistentDataPath);
		}

		// prefabs live outside the scene: not updated, not found, kept across loads
		public static void MakePrefab(GameObject go) {
			go.prefab = true;
			scene.Remove(go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		public static void LoadLevel(int level) {
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null && !go.keep) Kill(go);
			scene.RemoveAll(g => g.destroyed);
			Console.WriteLine("[scene] " + level);
			Application.loadedLevel = level;
			Time.levelStart = Time.now;
			int first = scene.Count;
			BuildScene(level);
			foreach (GameObject go in scene.GetRange(first, scene.Count - first))
				if (go.activeInHierarchy) Wake(go, true);
		}

		public static void Step() {
			frame++;
			Time.now += 1 / 60.0;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Scripts(false)) {
				mb.started = true;
				mb.Call("Start");
			}
			Time.deltaTime = Time.fixedDeltaTime;
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6) {
				Time.fixedNow += Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Scripts(true)) Call(mb, "FixedUpdate");
				Physics.Step();
			}
			// Every frame lasts exactly 1/60 s here, where Unity measures the real frame time.
			Time.deltaTime = 1 / 60f;
			foreach (MonoBehaviour mb in Scripts(true)) Call(mb, "Update");
			Resume(false);
			foreach (MonoBehaviour mb in Scripts(true)) Call(mb, "LateUpdate");
			Resume(true);
			foreach (var d in doomed.Where(d => d.time <= Time.now + 1e-6).ToList()) {
				doomed.Remove(d);
				Kill(d.obj);
			}
			scene.RemoveAll(g => g.destroyed);
			if (levelToLoad >= 0) {
				int level = levelToLoad;
				levelToLoad = -1;
				LoadLevel(level);
			}
		}

		internal static IEnumerable<GameObject> Live() => scene.Where(g => !g.destroyed && g.activeInHierarchy);

		static List<MonoBehaviour> Scripts(bool started) =>
			Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.enabled && mb.started == started).ToList();

		// an earlier script of the same pass may have switched this one off
		static void Call(MonoBehaviour mb, string method) {
			if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) mb.Call(method);
		}

		internal static void Message(GameObject go, string method, object arg) {
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) mb.Call(method, arg);
		}

		internal static void ActiveChanged(GameObject go, bool on) {
			Wake(go, on);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, on);
		}

		// Awake and OnEnable when an object becomes active; OnDisable and its coroutines stop when it goes
		static void Wake(GameObject go, bool on) {
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) {
				if (on && !mb.awoken) {
					mb.awoken = true;
					mb.Call("Awake");
				}
				if (mb.enabled) Enable(mb, on);
				if (!on) routines.ForEach(r => r.dead |= r.owner == mb);
			}
			if (on) foreach (ParticleSystem ps in go.components.OfType<ParticleSystem>()) ps.Play();
		}

		internal static void Enable(MonoBehaviour mb, bool on) {
			if (on && mb.awoken && !mb.live) {
				mb.live = true;
				mb.Call("OnEnable");
			} else if (!on && mb.live) {
				mb.live = false;
				mb.Call("OnDisable");
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Advance(r);
		}

		// runs a coroutine up to its next yield and notes what it waits for
		static void Advance(Routine r) {
			bool more = false;
			try {
				more = r.body.MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine(e);
			}
			r.dead |= !more;
			object wait = more ? r.body.Current : null;
			r.frame = frame;
			r.endOfFrame = wait is WaitForEndOfFrame;
			r.until = wait is WaitForSeconds w ? Time.now + w.seconds : 0;
		}

		static void Resume(bool endOfFrame) {
			foreach (Routine r in routines.ToArray()) {
				if (r.dead || r.endOfFrame != endOfFrame) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) r.dead = true;
				else if (endOfFrame || (r.frame < frame && Time.now >= r.until - 1e-6)) Advance(r);
			}
			routines.RemoveAll(r => r.dead);
		}

		internal static void Destroy(Object obj, float t) {
			if (!ReferenceEquals(obj, null)) doomed.Add((obj, Time.now + t));
		}

		static void Kill(Object obj) {
			if (obj.destroyed) return;
			obj.destroyed = true;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
				go.transform.parent = null;
				go.components.ForEach(c => c.destroyed = true);
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
			}
		}

		// copies the whole tree with its components; fields that point into the tree point into the copy
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original as GameObject ?? ((Component)original).gameObject, map);
			copy.name += "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (var pair in map.Where(p => p.Key is MonoBehaviour))
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
			if (copy.activeInHierarchy) ActiveChanged(copy, true);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name, source.transform.GetType());
			copy.tag = source.tag;
			copy.activeSelfValue = source.activeSelfValue;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1)) {
				Component cc = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.Copy();
				cc.gameObject = copy;
				if (c is MonoBehaviour) ((Behaviour)cc).enabled = ((Behaviour)c).enabled;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		static object Map(object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			// Arrays are cloned with their elements unchanged, unlike Unity, which points
			// references into the copied tree at the copies.
			if (value is Array a) return a.Clone();
			if (value is IList list) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Time {
		internal static double now, fixedNow, levelStart;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 s, where Unity lets this be set.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float time => (float)now;
		public static float timeSinceLevelLoad => (float)(now - levelStart);
	}

	public static class Input {
		static bool pressed, held, wasHeld;
		public static Vector3 mousePosition { get; private set; }

		// the host's touch: where it is and whether the finger is down
		public static void Touch(Vector3 position, bool down) {
			mousePosition = position;
			pressed = down;
		}
		internal static void BeginFrame() {
			wasHeld = held;
			held = pressed;
		}
		/// <summary>
		/// The button number is ignored here and in the two methods below, while Unity tells the
		/// buttons apart.
		/// </summary>
		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonDown(int button) => held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => !held && wasHeld;
	}

	public static class Screen {
		/// <summary>
		/// A fixed portrait size, where Unity reports the real display.
		/// </summary>
		public static int width = 1080, height = 1920;
	}

	public static class Application {
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "weed-field-game");
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) => Engine.levelToLoad = index;
		/// <summary>
		/// Prints the link instead of opening it.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
	}

	// kept as key=value lines in a file, so a setting survives a restart
	public static class PlayerPrefs {
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, int> Load() => File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out int value) ? value : defaultValue;

		/// <summary>
		/// Writes the file on every SetInt, while Unity keeps changes in memory until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) {
			var prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}
}
