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
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }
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
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; }
	}

	public static partial class Time
	{
		public const float FrameStep = 1f / 60f;
		static float s_TimeScale = 1f;
		internal static float s_FixedAccum;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get { return FrameStep; } }
		public static float fixedDeltaTime { get; set; }
		public static float fixedTime { get { return time; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad { get { return time; } }
		// Simulated too (one frame step per frame), so that runs are repeatable.
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
		static Time() { fixedDeltaTime = FrameStep; }
		// A launch starts the clock at zero.
		internal static void Reset() { time = deltaTime = unscaledTime = s_FixedAccum = 0f; frameCount = 0; s_TimeScale = 1f; }
		internal static void BeginFrame()
		{
			frameCount++;
			deltaTime = FrameStep * s_TimeScale;
			time += deltaTime;
			unscaledTime += FrameStep;
		}
	}

	public static partial class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		static void Write(string kind, object message)
		{
			Console.Out.WriteLine("[" + kind + "] " + (message == null ? "Null" : message.ToString()));
			Console.Out.Flush();
		}
		public static void Log(object message) { Write("Log", message); }
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Error", exception); }
		public static void LogException(Exception exception, Object context) { Write("Error", exception); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public static partial class Application
	{
		internal static string s_Persistent;
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return PlayerLoop.s_LoadedLevelName; } }
		public static int loadedLevel { get { return PlayerLoop.s_LoadedLevel; } }
		public static int levelCount { get { return PlayerLoop.SceneNames.Count; } }
		public static bool isLoadingLevel { get { return PlayerLoop.s_PendingLevel != null; } }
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
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static void LoadLevel(string name) { PlayerLoop.s_PendingLevel = name; }
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < PlayerLoop.SceneNames.Count) LoadLevel(PlayerLoop.SceneNames[index]);
			else Debug.LogError("Application.LoadLevel: no scene with index " + index);
		}
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation { isDone = true }; }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public static partial class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float dpi { get { return 326f; } }
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		static Screen() { width = 640; height = 1136; orientation = ScreenOrientation.Portrait; }
	}

	public static partial class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
		public static int systemMemorySize { get { return 2048; } }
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
		public static bool GetKeyDown(string name) { KeyCode k; return Enum.TryParse(name, true, out k) && GetKeyDown(k); }
		public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKey(string name) { return GetKeyDown(name); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		// `key Mouse0` stands for a tap: the button goes down and up in the next frame.
		public static bool GetMouseButton(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetButtonDown(string name) { return false; }
		public static float GetAxis(string name) { return 0f; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool anyKey { get { return s_Down.Count > 0; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool multiTouchEnabled { get; set; }
		public static string inputString { get { return ""; } }
		public static string compositionString { get { return ""; } }
		public static IMECompositionMode imeCompositionMode { get; set; }
		public static Vector2 compositionCursorPos { get; set; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}

	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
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
		static void Set(string key, object v) { Values[key] = v; Save(); }
		static T Get<T>(string key, T def) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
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
		public static Object Load(string path, Type type)
		{
			string file = TextFile(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)) || file != null && type == typeof(GameObject))
				return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			GameObject prefab = type == typeof(GameObject) && PlayerLoop.PrefabBuilder != null ? PlayerLoop.PrefabBuilder(path) : null;
			return prefab ?? PlayerLoop.Blank(type, Path.GetFileName(path));
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object[] LoadAll(string path) { return new Object[0]; }
		// Editor-only in Unity: a player finds nothing.
		public static T LoadAssetAtPath<T>(string path) where T : Object { return null; }
		public static Object LoadAssetAtPath(string path, Type type) { return null; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
		public static void UnloadAsset(Object asset) { }
	}

	public static partial class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
	}

	public partial struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static int NameToLayer(string name) { return Array.IndexOf(s_Names, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Length ? s_Names[layer] : ""; }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public sealed partial class AndroidJavaObject : IDisposable
	{
		readonly string m_Class;
		public AndroidJavaObject(string className, params object[] args) { m_Class = className; Debug.Log("AndroidJavaObject: new " + className); }
		public T Call<T>(string method, params object[] args) { Debug.Log("AndroidJavaObject " + m_Class + "." + method); return default(T); }
		public void Call(string method, params object[] args) { Debug.Log("AndroidJavaObject " + m_Class + "." + method); }
		public T CallStatic<T>(string method, params object[] args) { Debug.Log("AndroidJavaObject " + m_Class + "." + method); return default(T); }
		public void CallStatic(string method, params object[] args) { Debug.Log("AndroidJavaObject " + m_Class + "." + method); }
		public T Get<T>(string field) { Debug.Log("AndroidJavaObject " + m_Class + "." + field); return default(T); }
		public T GetStatic<T>(string field) { Debug.Log("AndroidJavaObject " + m_Class + "." + field); return default(T); }
		public void Dispose() { }
	}
	public sealed partial class AndroidJavaClass : IDisposable
	{
		readonly string m_Class;
		public AndroidJavaClass(string className) { m_Class = className; Debug.Log("AndroidJavaClass: " + className); }
		public T CallStatic<T>(string method, params object[] args) { Debug.Log("AndroidJavaClass " + m_Class + "." + method); return default(T); }
		public void CallStatic(string method, params object[] args) { Debug.Log("AndroidJavaClass " + m_Class + "." + method); }
		public T GetStatic<T>(string field) { Debug.Log("AndroidJavaClass " + m_Class + "." + field); return default(T); }
		public void Dispose() { }
	}

	public sealed partial class SerializeField : Attribute { }
	public sealed partial class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed partial class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
		public RequireComponent(Type t0, Type t1, Type t2) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum IMECompositionMode { Auto, On, Off }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBA4444 = 13 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum ForceMode2D { Force, Impulse }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
}
