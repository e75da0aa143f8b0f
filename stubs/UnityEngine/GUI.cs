// Stand-in for Unity's immediate-mode GUI, Event and KeyCode (the real engine is not in the repository): nothing is
// drawn; GUI.Button returns true once for the text that the player armed with `gui TEXT`.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GUI
	{
		static readonly List<string> s_Armed = new List<string>();
		// The player's `gui TEXT`: the next Button drawn with that text reports a click.
		public static void ArmButton(string text) { s_Armed.Add(text); }
		internal static bool Pressed(string text) { return text != null && s_Armed.Remove(text); }
		public static Color color { get; set; }
		public static Color backgroundColor { get; set; }
		public static Color contentColor { get; set; }
		public static bool enabled { get; set; }
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static GUISkin skin { get; set; }
		static GUI() { color = Color.white; backgroundColor = Color.white; contentColor = Color.white; enabled = true; skin = new GUISkin(); }
		public static bool Button(Rect position, string text) { return Pressed(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pressed(text); }
		public static bool Button(Rect position, GUIContent content) { return Pressed(content != null ? content.text : null); }
		public static bool Button(Rect position, Texture image) { return false; }
		public static bool RepeatButton(Rect position, string text) { return Pressed(text); }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static string TextField(Rect position, string text) { return text; }
		public static string TextArea(Rect position, string text) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return Pressed(text) ? !value : value; }
		public static float HorizontalSlider(Rect position, float value, float left, float right) { return value; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { return scroll; }
		public static void EndScrollView() { }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
		public static void FocusControl(string name) { }
		public static void SetNextControlName(string name) { }
	}

	public static partial class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Pressed(text) ? !value : value; }
		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] options) { return scroll; }
		public static Vector2 BeginScrollView(Vector2 scroll, GUIStyle style, params GUILayoutOption[] options) { return scroll; }
		public static void EndScrollView() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool e) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool e) { return new GUILayoutOption(); }
	}

	public sealed partial class GUILayoutOption { }
	public partial class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public Font font { get; set; }
		public GUIStyleState normal = new GUIStyleState();
		public Vector2 CalcSize(GUIContent content) { return new Vector2(content != null && content.text != null ? content.text.Length * 10f : 0f, 20f); }
	}
	public partial class GUIStyleState { public Color textColor; public Texture2D background; }
	public partial class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle(), textField = new GUIStyle(), textArea = new GUIStyle(), toggle = new GUIStyle();
		public Font font { get; set; }
	}
	public partial class GUIContent
	{
		public string text, tooltip;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public static GUIContent none { get { return new GUIContent(""); } }
	}

	public partial struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 }; } }
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 x = q * new Vector3(s.x, 0, 0), y = q * new Vector3(0, s.y, 0), z = q * new Vector3(0, 0, s.z);
			return new Matrix4x4 { m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z, m02 = z.x, m12 = z.y, m22 = z.z, m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1 };
		}
		public Vector3 MultiplyPoint(Vector3 p) { return MultiplyPoint3x4(p); }
		public Vector3 MultiplyPoint3x4(Vector3 p) { return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23); }
		public Vector3 MultiplyVector(Vector3 v) { return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z); }
	}

	// OnGUI's current event: the player injects no device events, so it stays a repaint without a key.
	public sealed partial class Event
	{
		static Event s_Current = new Event { type = EventType.Repaint };
		public static Event current { get { return s_Current; } set { s_Current = value ?? new Event { type = EventType.Repaint }; } }
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public EventModifiers modifiers { get; set; }
		public char character { get; set; }
		public Vector2 mousePosition { get; set; }
		public int button { get; set; }
		public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
		public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
		public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
		public bool command { get { return (modifiers & EventModifiers.Command) != 0; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }
		public void Use() { type = EventType.Used; }
		public static Event KeyboardEvent(string key) { KeyCode k; Enum.TryParse(key, true, out k); return new Event { type = EventType.KeyDown, keyCode = k }; }
	}
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12, Ignore = 11 }
	[Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330
	}
}
