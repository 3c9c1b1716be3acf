// The host side of the engine stand-in (not Unity's API): it registers scenes, resources and
// prefabs, runs frames of fixed length as fast as it can, delivers Unity's messages, coroutines and
// invokes, loads scenes, and plays the user (clicks, keys, touches, axes, application pause).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		/// <summary>
		/// Each frame advances game time by exactly this much times Time.timeScale, however long
		/// the frame takes to run, while Unity measures the real time that has passed.
		/// </summary>
		public const float frameTime = 1f / 30f;
		const float fixedStep = 0.02f;

		// settings, as the device and the build give them
		public static string dataPath;
		public static RuntimePlatform platform;
		public static SystemLanguage language;
		public static NetworkReachability reachability;
		public static string pingAddress;
		public static int screenWidth, screenHeight;

		public static bool quit;
		public static readonly List<string> log = new List<string>();
		public static readonly List<string> errors = new List<string>();
		public static readonly List<string> openedUrls = new List<string>();
		internal static event Action resetting;

		class Scene { public string name; public Action build; }
		class Invocation { public MonoBehaviour owner; public string method; public double time; public float rate; public bool cancelled; }

		static readonly List<Scene> scenes = new List<Scene>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		internal static List<Touch> touches = new List<Touch>();
		static List<Touch> nextTouches = new List<Touch>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		static int buildDepth;
		internal static bool buildingAsset;
		internal static double now;
		static double fixedTime;
		internal static int frameCount;
		internal static int loadedLevel;
		static int levelToLoad = -1;
		static bool loadAdditive;

		static Host() { Reset(null); }

		static string Setting(string name, string fallback) {
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		/// <summary>Starts everything afresh: no objects, scenes or resources, time 0, default settings.</summary>
		public static void Reset(string persistentDataPath) {
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			scenes.Clear(); resources.Clear(); placeholders.Clear(); layers.Clear();
			touches.Clear(); nextTouches.Clear(); keys.Clear(); nextKeys.Clear(); axes.Clear();
			log.Clear(); errors.Clear(); openedUrls.Clear();
			dataPath = persistentDataPath ?? Setting("UNITY_PERSISTENT_DATA_PATH",
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "player-data"));
			platform = RuntimePlatform.Android;
			// The system language comes from LC_ALL or LANG, not from the device: the leading
			// two-letter code picks a culture, and the first word of its English name is parsed as
			// a SystemLanguage, so de_DE.UTF-8 gives de, then German, then SystemLanguage.German;
			// an empty setting or an unmatched code gives English.
			language = LanguageOf(Setting("LC_ALL", Setting("LANG", "")));
			reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			pingAddress = Setting("UNITY_PING_ADDRESS", "127.0.0.1");
			screenWidth = 800; screenHeight = 480;
			quit = false; now = fixedTime = 0; frameCount = 0; loadedLevel = 0; levelToLoad = -1; buildDepth = 0; buildingAsset = false;
			Time.timeScale = 1f; Time.deltaTime = frameTime;
			layers["Default"] = 0; layers["TransparentFX"] = 1; layers["Ignore Raycast"] = 2; layers["Water"] = 4; layers["UI"] = 5;
			PlayerPrefs.Forget();
			Physics.Reset();
			if (resetting != null)
				resetting();
		}

		static SystemLanguage LanguageOf(string locale) {
			string code = locale.Split('_', '.', '-')[0];
			try {
				SystemLanguage result;
				if (code.Length == 2 && Enum.TryParse(System.Globalization.CultureInfo.GetCultureInfo(code).EnglishName.Split(' ')[0], out result))
					return result;
			} catch (System.Globalization.CultureNotFoundException) { }
			return SystemLanguage.English;
		}

		// ---------- registration ----------

		public static void AddScene(string name, Action build) { scenes.Add(new Scene { name = name, build = build }); }

		public static void AddResource(string path, Object asset) { resources[path] = asset; }

		public static void AddLayer(string name, int index) { layers[name] = index; }

		/// <summary>Builds a prefab: an asset that never gets messages and takes no part in frames.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build) {
			bool was = buildingAsset;
			buildingAsset = true;
			try {
				GameObject go = new GameObject(name);
				build(go);
				return go;
			} finally {
				buildingAsset = was;
			}
		}

		internal static int sceneCount { get { return scenes.Count; } }

		internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].name : null; }

		internal static Object Load(string path, Type type) {
			Object found;
			if (resources.TryGetValue(path, out found) && (type == null || type.IsInstanceOfType(found)))
				return found;
			if (type == null || !(typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type)
					|| typeof(AudioClip).IsAssignableFrom(type) || typeof(Material).IsAssignableFrom(type)))
				return null;
			// art that is not here comes back as a blank placeholder, one per path
			string key = type.Name + ":" + path;
			if (!placeholders.TryGetValue(key, out found)) {
				found = (Object)Activator.CreateInstance(type);
				found.name = path;
				placeholders[key] = found;
			}
			return found;
		}

		internal static Object[] LoadAll(string path, Type type) {
			List<Object> found = new List<Object>();
			foreach (KeyValuePair<string, Object> r in resources)
				if (r.Key.StartsWith(path) && type.IsInstanceOfType(r.Value))
					found.Add(r.Value);
			return found.ToArray();
		}

		// ---------- playing the user and the device ----------

		public static void Start(int scene) { LoadScene(scene, false, false); }

		/// <summary>The live objects of that name in the scene, as the user would see them.</summary>
		public static List<GameObject> FindAll(string name) {
			return objects.FindAll(go => !go.destroyed && go.name == name);
		}

		public static GameObject Find(string name) {
			return objects.Find(go => !go.destroyed && go.name == name);
		}

		/// <summary>
		/// Only OnMouseUp is sent to the target, with no camera, collider or OnMouseDown involved,
		/// whereas Unity sends OnMouseDown first and needs a collider under the pointer.
		/// </summary>
		public static void Click(GameObject target) { target.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver); }

		public static void PressKey(KeyCode key) { nextKeys.Add(key); }

		public static void Touch(Vector2 position, TouchPhase phase) { nextTouches.Add(new Touch { position = position, phase = phase }); }

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static void PauseApplication(bool pause) { Broadcast("OnApplicationPause", pause); }

		internal static void Quit() {
			Broadcast("OnApplicationQuit", null);
			// After this, Frame and RunFrames do nothing and every object stays in place; unlike
			// Unity, nothing ends the process.
			quit = true;
		}

		public static void RunFrames(int count) {
			for (int i = 0; i < count && !quit; i++)
				Frame();
		}

		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / frameTime - 0.001)); }

		// ---------- frames ----------

		public static void Frame() {
			if (quit)
				return;
			keys = nextKeys; nextKeys = new HashSet<KeyCode>();
			touches = nextTouches; nextTouches = new List<Touch>();
			frameCount++;
			float delta = frameTime * Time.timeScale;
			now += delta;
			RunStarts();
			while (fixedTime + fixedStep <= now + 1e-7) {
				fixedTime += fixedStep;
				Time.deltaTime = fixedStep;
				Broadcast("FixedUpdate", null, true);
				Physics.Step(fixedStep);
			}
			Time.deltaTime = delta;
			Broadcast("Update", null, true);
			RunInvokes();
			RunCoroutines();
			RunDestroys();
			if (levelToLoad >= 0) {
				int level = levelToLoad;
				levelToLoad = -1;
				LoadScene(level, loadAdditive, !loadAdditive);
			}
		}

		static void RunStarts() {
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.awoken && !b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) {
						b.started = any = true;
						Send(b, "Start", null);
					}
			}
		}

		static void Broadcast(string message, object value, bool startedOnly = false) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy && (!startedOnly || (b.started && b.enabled)))
					Send(b, message, value);
		}

		// ---------- messages ----------

		static MethodInfo Method(Type type, string name) {
			MethodInfo found;
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		internal static bool Send(MonoBehaviour target, string message, object value) {
			MethodInfo m = Method(target.GetType(), message);
			if (m == null)
				return false;
			try {
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
				// A message method that returns an IEnumerator starts a coroutine here, Update and
				// FixedUpdate included; Unity does not run Update or FixedUpdate as coroutines.
				if (result is IEnumerator)
					StartCoroutine(target, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// ---------- lifecycle ----------

		internal static void Register(GameObject go) {
			if (!go.asset)
				objects.Add(go);
		}

		internal static void Added(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.gameObject.asset)
				return;
			behaviours.Add(b);
			if (buildDepth > 0)
				pendingAwake.Add(b);
			else
				Wake(b);
		}

		static void Wake(MonoBehaviour b) {
			if (b.destroyed || !b.gameObject.activeInHierarchy)
				return;
			if (!b.awoken) {
				b.awoken = true;
				Send(b, "Awake", null);
			}
			if (b.enabled && !b.enableSent && !b.destroyed) {
				b.enableSent = true;
				Send(b, "OnEnable", null);
			}
		}

		static void Disable(MonoBehaviour b) {
			StopCoroutines(b);
			SendDisable(b);
		}

		static void SendDisable(MonoBehaviour b) {
			if (!b.enableSent)
				return;
			b.enableSent = false;
			Send(b, "OnDisable", null);
		}

		static void WakePending() {
			MonoBehaviour[] pending = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour b in pending)
				Wake(b);
		}

		internal static void EnabledChanged(MonoBehaviour b) {
			if (!b.awoken || b.destroyed || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				Wake(b);
			else
				SendDisable(b);
		}

		internal static void ActiveChanged(Transform t, bool active, bool root = true) {
			if (!root && !t.gameObject.active)
				return;
			foreach (Component c in t.gameObject.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !t.gameObject.asset)
					if (active)
						Wake(b);
					else
						Disable(b);
			}
			foreach (Transform child in t.children.ToArray())
				ActiveChanged(child, active, false);
		}

		internal static void ScheduleDestroy(Object obj, float t) {
			if ((object)obj != null)
				destroys.Add(new KeyValuePair<Object, double>(obj, now + t));
		}

		static void RunDestroys() {
			bool any = true;
			while (any) {
				any = false;
				foreach (KeyValuePair<Object, double> d in destroys.ToArray())
					if (d.Value <= now + 1e-7) {
						destroys.Remove(d);
						DestroyNow(d.Key);
						any = true;
					}
			}
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.activeInHierarchy)
					ActiveChanged(go.transform, false);
				MarkDestroyed(go.transform);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component c = obj as Component;
			if (c is MonoBehaviour && c.gameObject.activeInHierarchy)
				Disable((MonoBehaviour)c);
			obj.destroyed = true;
			if (c != null) {
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour)
					behaviours.Remove((MonoBehaviour)c);
			}
		}

		static void MarkDestroyed(Transform t) {
			foreach (Transform child in t.children)
				MarkDestroyed(child);
			t.gameObject.destroyed = true;
			objects.Remove(t.gameObject);
			foreach (Component c in t.gameObject.components) {
				c.destroyed = true;
				if (c is MonoBehaviour)
					behaviours.Remove((MonoBehaviour)c);
			}
		}

		// ---------- scenes ----------

		internal static void RequestLoad(int index, bool additive) {
			levelToLoad = index;
			loadAdditive = additive;
		}

		static void LoadScene(int index, bool additive, bool sendLoaded) {
			if (!additive) {
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.persistent)
						DestroyNow(go);
				loadedLevel = index;
			}
			buildDepth++;
			try {
				scenes[index].build();
			} finally {
				buildDepth--;
			}
			WakePending();
			RunDestroys();
			if (sendLoaded)
				Broadcast("OnLevelWasLoaded", index);
		}

		// ---------- Instantiate ----------

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original).gameObject;
			if (source == null)
				return original.Copy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasAsset = buildingAsset;
			buildingAsset = false;
			buildDepth++;
			GameObject copy;
			try {
				copy = CopyHierarchy(source.transform, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component)
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
				if (position.HasValue) {
					copy.transform.position = position.Value;
					copy.transform.rotation = rotation;
				}
			} finally {
				buildDepth--;
				buildingAsset = wasAsset;
			}
			// Clones made while a scene or another clone is being built wait for that build to
			// finish before Awake and OnEnable, while Unity runs them before Instantiate returns.
			if (buildDepth == 0)
				WakePending();
			return map[original];
		}

		static GameObject CopyHierarchy(Transform source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.gameObject.name);
			go.tag = source.gameObject.tag;
			go.layer = source.gameObject.layer;
			go.active = source.gameObject.active;
			map[source.gameObject] = go;
			if (source is RectTransform)
				go.AddComponent<RectTransform>();
			map[source] = go.transform;
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (Component c in source.gameObject.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in source.children)
				CopyHierarchy(child, go.transform, map);
			return go;
		}

		// Unity copies what it serializes: public or [SerializeField] fields, arrays element by element;
		// references into the original hierarchy point at the copy's counterparts.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
							&& (t.Assembly == typeof(Host).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			Object counterpart;
			if ((object)o != null)
				return map.TryGetValue(o, out counterpart) ? counterpart : o;
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}

		// ---------- coroutines and invokes ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co) {
			try {
				if (!co.routine.MoveNext()) {
					co.done = true;
					return;
				}
			} catch (Exception e) {
				co.done = true;
				Debug.LogException(e);
				return;
			}
			object current = co.routine.Current;
			co.yieldFrame = frameCount;
			co.waitFor = current as Coroutine;
			co.resumeAt = current is WaitForSeconds ? now + ((WaitForSeconds)current).seconds : now;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || co.stopped)
					continue;
				if (co.owner.destroyed) {
					co.stopped = true;
					continue;
				}
				if (co.yieldFrame == frameCount || now + 1e-7 < co.resumeAt)
					continue;
				if (co.waitFor != null && !co.waitFor.done && !co.waitFor.stopped)
					continue;
				Advance(co);
			}
			coroutines.RemoveAll(co => co.done || co.stopped);
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine co in coroutines)
				if (co.owner == owner)
					co.stopped = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) {
			invokes.Add(new Invocation { owner = owner, method = method, time = now + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method) {
			foreach (Invocation i in invokes)
				if (i.owner == owner && (method == null || i.method == method))
					i.cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method) {
			return invokes.Exists(i => !i.cancelled && i.owner == owner && i.method == method);
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray())
				while (!i.cancelled && i.time <= now + 1e-7) {
					if (i.owner.destroyed) {
						i.cancelled = true;
						break;
					}
					if (i.rate <= 0f)
						i.cancelled = true;
					else
						i.time += i.rate;
					if (!Send(i.owner, i.method, null))
						Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				}
			invokes.RemoveAll(i => i.cancelled);
		}
	}
}
