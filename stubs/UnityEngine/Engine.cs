// Stand-in for the Unity engine (UnityEngine.dll): the frame loop, scenes, time, input, settings
// and the other engine services. Engine itself is what the host (the example) drives: it registers
// one builder a scene, queues touches and keys and runs frames. Only the members that the game, its
// plug-ins, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string method;
			public int frame;
			public float until;
		}

		class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public float at, repeat;
		}

		/// <summary>Where reports go: one line each, starting with a word.</summary>
		public static TextWriter Output = Console.Out;
		/// <summary>The controls that the last frame's OnGUI calls drew.</summary>
		public static List<GuiControl> Controls = new List<GuiControl>();
		public static bool hasQuit;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> waiting = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<KeyValuePair<Object, float>> later = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int holding, frameCount;
		internal static string pendingLevel;
		internal static AsyncOperation pendingOperation;

		public static void Report(string line) { Output.WriteLine(line); }

		public static void Register(string scene, Action build) { builders[scene] = build; }

		/// <summary>The scene's objects, for the host to find them by name.</summary>
		public static GameObject Find(string name) { return objects.FirstOrDefault(g => g.name == name); }

		/// <summary>Input for the next frame only.</summary>
		public static void Touch(params Touch[] touches) { Input.nextTouches = touches; }
		public static void Key(KeyCode key) { Input.nextKeys.Add(key); }

		/// <summary>Destroys every object, then builds the scene; Awake waits until it is whole.</summary>
		public static void Load(string scene)
		{
			Action build;
			if (!builders.TryGetValue(scene, out build)) {
				Report("error scene " + scene + " is not registered");
				return;
			}
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray()) Destroy(g);
			routines.Clear();
			timers.Clear();
			later.Clear();
			Application.loadedLevelName = scene;
			Report("scene " + scene);
			Whole(build);
			if (pendingOperation != null) pendingOperation.isDone = true;
			pendingOperation = null;
		}

		/// <summary>Runs what makes objects, then wakes the scripts it added.</summary>
		internal static void Whole(Action make)
		{
			holding++;
			try { make(); } finally { holding--; }
			if (holding > 0) return;
			MonoBehaviour[] woken = waiting.ToArray();
			waiting.Clear();
			foreach (MonoBehaviour b in woken)
				if (!b.destroyed && !b.awoken) {
					b.awoken = true;
					// No OnEnable follows, though Unity calls it right after Awake on an enabled
					// script.
					Call(b, "Awake", null);
				}
		}

		internal static void Added(Component component)
		{
			var b = component as MonoBehaviour;
			if (b == null || component.gameObject.prefab) return;
			behaviours.Add(b);
			waiting.Add(b);
			if (holding == 0) Whole(() => { });
		}

		public static void Frame()
		{
			frameCount++;
			// A fixed 1/60 second times timeScale, unlike Unity, where deltaTime is the measured
			// length of the last frame.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Input.Next();
			foreach (Rigidbody body in objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToArray())
				body.Step(Time.deltaTime);

			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (Live(b) && !b.started) {
					b.started = true;
					var routine = Call(b, "Start", null) as IEnumerator;
					if (routine != null) StartCoroutine(b, routine);
				}
			Each(all, "Update");
			foreach (Routine r in routines.ToArray())
				if (r.owner == null) routines.Remove(r);
				else if (Ready(r) && !Advance(r)) routines.Remove(r);
			foreach (Timer t in timers.ToArray())
				if (t.owner == null) timers.Remove(t);
				else if (Time.time >= t.at) {
					if (t.repeat > 0) t.at += t.repeat; else timers.Remove(t);
					Call(t.owner, t.method, null);
				}
			Each(all, "LateUpdate");
			GUI.BeginFrame();
			Each(all, "OnGUI");
			Controls = GUI.controls;

			foreach (var due in later.Where(d => Time.time >= d.Value).ToArray()) {
				later.Remove(due);
				Destroy(due.Key);
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void Each(MonoBehaviour[] all, string message)
		{
			foreach (MonoBehaviour b in all)
				if (b.started && Live(b)) Call(b, message, null);
		}

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[key] = found;
		}

		/// <summary>Calls a script's method by name, public or not; what it throws is reported.</summary>
		internal static object Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo method = Method(b.GetType(), name);
			if (method == null) return null;
			ParameterInfo[] parameters = method.GetParameters();
			try {
				return method.Invoke(b, parameters.Length == 0 ? null : new[] { value ?? (parameters[0].HasDefaultValue ? parameters[0].DefaultValue : null) });
			} catch (TargetInvocationException e) {
				Error(b, name, e.InnerException);
				return null;
			}
		}

		static void Error(MonoBehaviour b, string name, Exception e)
		{
			Report("error " + b.GetType().Name + "." + name + ": " + e.GetType().Name + ": " + e.Message);
		}

		/// <summary>Sends a message to every script of the object that has the method.</summary>
		public static bool Send(GameObject g, string name, object value)
		{
			bool received = false;
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
				if (Method(b.GetType(), name) != null) {
					received = true;
					Call(b, name, value);
				}
			return received;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string method = null)
		{
			var routine = new Routine { owner = owner, body = body, method = method, frame = frameCount };
			if (Advance(routine)) routines.Add(routine);
			return new Coroutine();
		}

		/// <summary>Those started by the method's name; the frame loop then drops them.</summary>
		internal static void StopCoroutine(MonoBehaviour owner, string method)
		{
			foreach (Routine r in routines.Where(r => r.owner == owner && r.method == method)) r.owner = null;
		}

		/// <summary>Not in the frame it started; after its WaitForSeconds or AsyncOperation.</summary>
		static bool Ready(Routine r)
		{
			var operation = r.body.Current as AsyncOperation;
			return r.frame < frameCount && Time.time >= r.until && (operation == null || operation.isDone);
		}

		static bool Advance(Routine r)
		{
			try {
				if (!r.body.MoveNext()) return false;
			} catch (Exception e) {
				Error(r.owner, "coroutine", e);
				return false;
			}
			var wait = r.body.Current as WaitForSeconds;
			r.until = wait != null ? Time.time + wait.seconds : 0;
			return true;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			timers.Add(new Timer { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}

		internal static void DestroyLater(Object obj, float t) { later.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		/// <summary>A whole object with its children, or one component; scripts get OnDisable.</summary>
		internal static void Destroy(Object obj)
		{
			// Removal is immediate; Unity's Object.Destroy takes effect only after the current
			// Update loop.
			if (obj == null) return;
			var g = obj as GameObject;
			if (g != null) {
				g.destroyed = true;
				foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (Component c in g.components.ToArray()) Remove(c);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
			} else if (obj is Component) {
				var c = (Component)obj;
				c.gameObject.components.Remove(c);
				Remove(c);
			} else obj.destroyed = true;
		}

		static void Remove(Component c)
		{
			var b = c as MonoBehaviour;
			bool script = b != null, live = script && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
			c.destroyed = true;
			if (!script) return;
			behaviours.Remove(b);
			// No OnDestroy is sent, unlike Unity, which sends it to each destroyed script that had
			// awoken.
			if (live) Call(b, "OnDisable", null);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction { }

	/// <summary>Reads file:// URLs; anything else fails, as there is no network.</summary>
	public sealed class WWW
	{
		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		/// <summary>
		/// The version is ignored and nothing is cached; the result is complete on return, while
		/// Unity's WWW completes over later frames.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var www = new WWW();
			string path = url.StartsWith("file://") ? url.Substring("file://".Length) : null;
			if (path != null && File.Exists(path)) www.bytes = File.ReadAllBytes(path);
			else www.error = "Couldn't open " + url;
			return www;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Just the frame time, and no FixedUpdate is called; Unity's fixedTime advances in
		/// fixed-timestep steps.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static float timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition) : this()
		{
			this.phase = phase;
			this.position = position;
			this.deltaPosition = deltaPosition;
		}

		public TouchPhase phase { get; private set; }
		/// <summary>In screen pixels from the bottom left.</summary>
		public Vector2 position { get; private set; }
		public Vector2 deltaPosition { get; private set; }
	}

	public static class Input
	{
		static Touch[] touches = new Touch[0];
		static List<KeyCode> keys = new List<KeyCode>();
		internal static Touch[] nextTouches = new Touch[0];
		internal static List<KeyCode> nextKeys = new List<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void Next()
		{
			touches = nextTouches;
			keys = nextKeys;
			nextTouches = new Touch[0];
			nextKeys = new List<KeyCode>();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable sizes; Unity's are read-only and report the real screen or window.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
		public static float dpi;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public enum SystemLanguage { Catalan, English, Spanish }

	public static class Application
	{
		/// <summary>
		/// Writable and fixed; Unity's is read-only and names the platform actually running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; internal set; }

		/// <summary>From the machine's UI culture.</summary>
		public static SystemLanguage systemLanguage
		{
			get {
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
				case "es": return SystemLanguage.Spanish;
				case "ca": return SystemLanguage.Catalan;
				// Any other culture gives English, where Unity would name that language from its
				// much longer enum.
				default: return SystemLanguage.English;
				}
			}
		}

		/// <summary>The scene loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			return Engine.pendingOperation = new AsyncOperation();
		}

		public static void Quit()
		{
			// Only reports and sets hasQuit; Unity's Quit ends the running player.
			Engine.Report("quit");
			Engine.hasQuit = true;
		}

		/// <summary>
		/// Only reports the URL; Unity's OpenURL opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Report("url " + url); }
	}

	public static class QualitySettings
	{
		/// <summary>
		/// Only reports; Unity switches the quality level.
		/// </summary>
		public static void SetQualityLevel(int index) { Engine.Report("quality " + index); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Report(message.ToString()); }
	}

	public static class Resources
	{
		/// <summary>A blank placeholder: a prefab with nothing on it, outside the scene.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Any path gives a fresh, empty prefab named after its last segment, whatever the
			// type; Unity loads the real asset, or gives null when none is there.
			var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { prefab = true };
			Engine.objects.Remove(prefab);
			return prefab;
		}
	}

	/// <summary>Kept in a text file, one key, a tab and the value a line, at $PLAYERPREFS_PATH.</summary>
	public static class PlayerPrefs
	{
		static string loadedPath;
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get {
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "prefs.txt");
				if (path != loadedPath) {
					loadedPath = path;
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 2))
							values[pair[0]] = pair[1];
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			// Each set rewrites the whole file, while Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedPath)));
			File.WriteAllLines(loadedPath, values.Select(p => p.Key + "\t" + p.Value));
		}

		static string Get(string key) { string value; return Values.TryGetValue(key, out value) ? value : null; }

		public static bool HasKey(string key) { return Get(key) != null; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return Get(key) ?? ""; }
		public static void SetString(string key, string value) { Set(key, value); }
	}
}
