// Stand-in for Unity's runtime services: Time, Application, Debug, Input, Screen, PlayerPrefs, Resources and kin
// (the real engine is not in the repository).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public partial class YieldInstruction { }
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal bool m_Done;
		internal int m_LastFrame = -1;
		internal Coroutine() { }
	}
	public partial class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static partial class Time
	{
		public const float FrameStep = 1f / 60f;
		static float s_TimeScale = 1f;
		internal static float s_FixedAccum;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float fixedDeltaTime { get; set; }
		public static int frameCount { get; private set; }
		// Simulated too (one frame step per frame), so that runs are repeatable.
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
		static Time() { fixedDeltaTime = FrameStep; }
		// A launch starts the clock at zero.
		internal static void Reset() { time = deltaTime = unscaledTime = s_FixedAccum = 0f; frameCount = 0; s_TimeScale = 1f; }
		internal static void BeginFrame()
		{
			frameCount++;
			// deltaTime is a fixed step of 1/60 s scaled by timeScale, not measured wall time as
			// in Unity.
			deltaTime = FrameStep * s_TimeScale;
			time += deltaTime;
			unscaledTime += FrameStep;
		}
	}

	public static partial class Debug
	{
		/// <summary>
		/// Always true here; in Unity it is true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		static void Write(string kind, object message)
		{
			Console.Out.WriteLine("[" + kind + "] " + (message == null ? "Null" : message.ToString()));
			Console.Out.Flush();
		}
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Error", exception); }
	}

	public static partial class Application
	{
		internal static string s_Persistent;
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Taken from the PERSISTENT_DATA_PATH environment variable or a temp subfolder; Unity
		/// gives a fixed path for each platform.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_Persistent == null)
				{
					string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					s_Persistent = string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "unity-persistent-data") : p;
					Directory.CreateDirectory(s_Persistent);
				}
				return s_Persistent;
			}
		}
		public static void LoadLevel(string name) { PlayerLoop.s_PendingLevel = name; }
		/// <summary>
		/// Only logs the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static partial class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		/// <summary>
		/// Fixed at 640 by 1136 and settable; in Unity these are read-only and report the real
		/// screen.
		/// </summary>
		static Screen() { width = 640; height = 1136; }
	}

	public static partial class SystemInfo
	{
		/// <summary>
		/// Fixed strings; Unity reports the actual device.
		/// </summary>
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
	}

	public static partial class Profiler
	{
		// Before the first collection the GC reports no heap yet: at least what is in use.
		public static uint GetMonoHeapSize() { return (uint)Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)); }
		public static uint GetMonoUsedSize() { return (uint)GC.GetTotalMemory(false); }
		public static uint GetTotalAllocatedMemory() { return (uint)GC.GetTotalMemory(false); }
		public static uint GetTotalReservedMemory() { return (uint)Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalMemory(false)); }
	}

	public static partial class Input
	{
		static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();
		// The player's `key NAME`: the key counts as pressed in the next frame.
		public static void PressKey(KeyCode key) { s_Pending.Add(key); }
		internal static void BeginFrame() { s_Down.Clear(); s_Down.UnionWith(s_Pending); s_Pending.Clear(); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Reads the same set as GetMouseButtonDown, so a click counts as pressed and released in
		/// one frame; Unity reports a release only in the frame the button goes up.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
		// The player's `drag` moves the touch; it rests where the last drag left it.
		static Vector3 s_Mouse;
		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static void MoveMouse(Vector3 to) { s_Mouse = to; }
		public static string compositionString { get { return ""; } }
	}

	public static partial class PlayerPrefs
	{
		internal static Dictionary<string, object> s_Values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						s_Values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? (object)int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
					}
				return s_Values;
			}
		}
		/// <summary>
		/// Every set writes the file at once; Unity writes to disk only on Save or on quit.
		/// </summary>
		static void Set(string key, object v) { Values[key] = v; Save(); }
		static T Get<T>(string key, T def) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(t + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static partial class Resources
	{
		// The root Resources/ folder: the first Resources/ found above the working folder or the program's folder.
		static string s_Root;
		static string Root
		{
			get
			{
				if (s_Root != null) return s_Root;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (string d = start; s_Root == null && d != null; d = Path.GetDirectoryName(d))
						if (Directory.Exists(Path.Combine(d, "Resources"))) s_Root = Path.Combine(d, "Resources");
				return s_Root = s_Root ?? "";
			}
		}
		static string TextFile(string path)
		{
			if (Root.Length == 0) return null;
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			foreach (string f in Directory.GetFiles(dir)) if (Path.GetFileNameWithoutExtension(f) == name) return f;
			return null;
		}
		// Untyped loads: the Sound/ folder holds clips, every other asset is taken for a prefab.
		public static Object Load(string path) { return Load(path, path.StartsWith("Sound/") ? typeof(AudioClip) : typeof(GameObject)); }
		/// <summary>
		/// A missing asset gives a blank object rather than null as in Unity, and a file found for
		/// a GameObject request comes back as a TextAsset.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string file = TextFile(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)) || file != null && type == typeof(GameObject))
				return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			GameObject prefab = type == typeof(GameObject) && PlayerLoop.PrefabBuilder != null ? PlayerLoop.PrefabBuilder(path) : null;
			return prefab ?? PlayerLoop.Blank(type, Path.GetFileName(path));
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		// Editor-only in Unity: a player finds nothing.
		public static T LoadAssetAtPath<T>(string path) where T : Object { return null; }
		/// <summary>
		/// Already done when it returns, unlike Unity's operation, which finishes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static partial class Physics
	{
		/// <summary>
		/// Never hits anything, unlike Unity's raycast against colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
	}

	public partial struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static int NameToLayer(string name) { return Array.IndexOf(s_Names, name); }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public sealed partial class AndroidJavaObject : IDisposable
	{
		readonly string m_Class;
		/// <summary>
		/// Only logs; no Java object is created, whereas Unity creates an instance of the Java
		/// class.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { m_Class = className; Debug.Log("AndroidJavaObject: new " + className); }
		AndroidJavaObject(string name, bool result) { m_Class = name; }
		public T Call<T>(string method, params object[] args) { Debug.Log("AndroidJavaObject " + m_Class + "." + method); return Result<T>(m_Class + "." + method); }
		public void Call(string method, params object[] args) { Debug.Log("AndroidJavaObject " + m_Class + "." + method); }
		public void Dispose() { }

		// An object that a call gives (an activity, a package manager, an intent) is one more object that logs its calls,
		// named by the call that gave it; other results are their type's default.
		internal static T Result<T>(string name) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, true) : default(T); }
	}
	public sealed partial class AndroidJavaClass : IDisposable
	{
		readonly string m_Class;
		public AndroidJavaClass(string className) { m_Class = className; Debug.Log("AndroidJavaClass: " + className); }
		public T CallStatic<T>(string method, params object[] args) { Debug.Log("AndroidJavaClass " + m_Class + "." + method); return AndroidJavaObject.Result<T>(m_Class + "." + method); }
		public T GetStatic<T>(string field) { Debug.Log("AndroidJavaClass " + m_Class + "." + field); return AndroidJavaObject.Result<T>(m_Class + "." + field); }
		public void Dispose() { }
	}

	public sealed partial class SerializeField : Attribute { }
	public sealed partial class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed partial class RequireComponent : Attribute
	{
		internal Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}

	public enum HideFlags { None = 0 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum CameraClearFlags { Depth = 3 }
	public enum AudioType { MPEG = 13 }
	public enum TextureFormat { ARGB4444 = 2, RGBA32 = 4 }
	public enum ForceMode2D { Force, Impulse }
}
