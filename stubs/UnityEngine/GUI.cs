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
		static GUI() { color = Color.white; }
		public static bool Button(Rect position, string text) { return Pressed(text); }
	}

	public static partial class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] options) { return scroll; }
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
	}

	public sealed partial class GUILayoutOption { }

	// A GUI event as NGUI's input handles it (the player injects no device events).
	public sealed partial class Event
	{
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public EventModifiers modifiers { get; set; }
		public void Use() { type = EventType.Used; }
	}
	public enum EventType { Used = 12 }
	[Flags] public enum EventModifiers { Control = 2 }

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Space = 32, KeypadEnter = 271, Mouse0 = 323 }
}
