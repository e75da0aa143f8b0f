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
	}

	public static partial class SceneTable
	{
		public static SceneObject Obj(string name, string[] components, params SceneObject[] children)
		{
			return new SceneObject { Name = name, Components = components ?? new string[0], Children = children };
		}
		static string[] C(params string[] names) { return names; }

		// Scene name -> root objects, in build order (the first one is the scene the player starts with).
		public static readonly List<KeyValuePair<string, SceneObject[]>> Scenes = new List<KeyValuePair<string, SceneObject[]>>
		{
			Scene("DALNORENLogoScene",
				Obj("DALNORENLogoScene", C("DALNORENLogoScene"),
					Obj("Logo", C("UI2DSprite")),
					Obj("LogoBack", C("UI2DSprite"))),
				Obj("ADSupport", C("ADHandler"))),
			Scene("Title",
				Obj("Title", C("GameTitle"))),
		};

		static KeyValuePair<string, SceneObject[]> Scene(string name, params SceneObject[] roots) { return new KeyValuePair<string, SceneObject[]>(name, roots); }
	}
}
