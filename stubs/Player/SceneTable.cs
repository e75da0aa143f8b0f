// Stand-in for the game's scenes (the scene files are not in the repository): each scene's objects and the
// project components on them, named as the code finds them; components are resolved by type name.
using System.Collections.Generic;

namespace Player
{
	public sealed class SceneObject
	{
		public string Name;
		public string[] Components;
		public SceneObject[] Children;
		public bool Active = true;
		// Serialized fields that the scene sets to prefabs (assets, not in the scene): field name -> prefabs.
		public List<KeyValuePair<string, SceneObject[]>> Prefabs = new List<KeyValuePair<string, SceneObject[]>>();

		public SceneObject With(string field, params SceneObject[] prefabs)
		{
			Prefabs.Add(new KeyValuePair<string, SceneObject[]>(field, prefabs));
			return this;
		}

		public SceneObject Inactive() { Active = false; return this; }

		// Written in full with its children: no placeholder, so GetComponent of a missing component is null, as in Unity
		// (for code that tests which component an object has).
		public bool Complete;
		public SceneObject Whole() { Complete = true; return this; }

		// Serialized fields that the scene sets to its own objects: field name -> path of the object (root first; in a prefab, below it).
		public List<KeyValuePair<string, string>> Refs = new List<KeyValuePair<string, string>>();
		public SceneObject Ref(string field, string path) { Refs.Add(new KeyValuePair<string, string>(field, path)); return this; }

		// Plain serialized values (strings, numbers...) that the scene or prefab sets: field name -> value.
		public List<KeyValuePair<string, object>> Values = new List<KeyValuePair<string, object>>();
		public SceneObject Set(string field, object value) { Values.Add(new KeyValuePair<string, object>(field, value)); return this; }

		// Handlers that the scene wires to a widget's event list (a slider's onChange...): the widget at a path below
		// this object (or "" for itself), its list field, and the method of this object's component that it calls.
		public List<string[]> Wires = new List<string[]>();
		public SceneObject On(string path, string field, string method) { Wires.Add(new[] { path, field, method }); return this; }
	}

	public static partial class SceneTable
	{
		public static SceneObject Obj(string name, string[] components, params SceneObject[] children)
		{
			return new SceneObject { Name = name, Components = components ?? new string[0], Children = children };
		}
		public static string[] C(params string[] names) { return names; }

		// Prefabs that the code loads from Resources (engine assets): path -> prefab; the scene files fill it.
		static Dictionary<string, SceneObject> s_ResourcePrefabs;
		public static Dictionary<string, SceneObject> ResourcePrefabs { get { return s_ResourcePrefabs ?? (s_ResourcePrefabs = new Dictionary<string, SceneObject>()); } }

		// Scene name -> root objects, in build order (the first one is the scene the player starts with).
		public static readonly List<KeyValuePair<string, SceneObject[]>> Scenes = new List<KeyValuePair<string, SceneObject[]>>
		{
			Scene("DALNORENLogoScene", Logo()),
			Scene("Title", Title()),
			Scene("Registration", Registration()),
			Scene("Prologue", Prologue()),
			Scene("GameMain", GameMain()),
			Scene("Loading", Loading()),
			Scene("Quest", Quest()),
			Scene("AfterDrama", AfterDrama()),
			Scene("Epilogue", Epilogue()),
			Scene("Lottery", Lottery()),
			Scene("Consolidation", Consolidation()),
		};

		static KeyValuePair<string, SceneObject[]> Scene(string name, params SceneObject[] roots) { return new KeyValuePair<string, SceneObject[]>(name, roots); }
	}
}
