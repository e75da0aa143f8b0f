// The Unity player's part (the real player is not in the repository): loads scenes from the scene table, runs
// frames and takes the typed commands of DESIGN.md ("The start").
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
	public sealed class Game
	{
		public const int UntilLimit = 10000;
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static int Main(string[] args)
		{
			Game game = new Game();
			game.Start(args.Length > 0 ? args[0] : SceneTable.Scenes[0].Key);
			string line;
			while ((line = Console.In.ReadLine()) != null) game.Run(line, Console.Out);
			return 0;
		}

		public void Start(string firstScene)
		{
			PlayerLoop.Reset();
			PlayerLoop.SceneNames.Clear();
			foreach (KeyValuePair<string, SceneObject[]> s in SceneTable.Scenes) PlayerLoop.SceneNames.Add(s.Key);
			PlayerLoop.SceneBuilder = Build;
			PlayerLoop.LoadLevelNow(firstScene);
		}

		// Runs one command line and returns what it printed (log lines included); the text also goes to stdout.
		public string Command(string line)
		{
			TextWriter original = Console.Out;
			StringWriter capture = new StringWriter();
			Console.SetOut(new Tee(original, capture));
			try { Run(line, Console.Out); }
			finally { Console.SetOut(original); }
			return capture.ToString();
		}

		public void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.Frame(); }

		public bool Until(string scene)
		{
			for (int i = 0; i < UntilLimit; i++)
			{
				if (PlayerLoop.LoadedLevelName == scene) return true;
				PlayerLoop.Frame();
			}
			return PlayerLoop.LoadedLevelName == scene;
		}

		void Run(string line, TextWriter o)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return;
			string[] p = line.Split(new[] { ' ' }, 2);
			string arg = p.Length > 1 ? p[1].Trim() : "";
			try
			{
				switch (p[0])
				{
				case "frames": Frames(int.Parse(arg)); break;
				case "until":
					if (!Until(arg)) o.WriteLine("[Player] scene " + arg + " not reached after " + UntilLimit + " frames");
					break;
				case "click": Click(arg, o); break;
				case "type": Type(arg, o); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
				case "gui": GUI.ArmButton(arg); break;
				case "add": Add(arg, o); break;
				case "tree": Tree(arg, o); break;
				case "scene": o.WriteLine(PlayerLoop.LoadedLevelName); break;
				default: o.WriteLine("[Player] unknown command: " + line); break;
				}
			}
			catch (Exception e) { o.WriteLine("[Player] " + line + ": " + (e is TargetInvocationException ? e.InnerException : e).Message); }
			o.Flush();
		}

		// ---- scenes ----
		static bool Build(string scene)
		{
			foreach (KeyValuePair<string, SceneObject[]> s in SceneTable.Scenes)
			{
				if (s.Key != scene) continue;
				List<KeyValuePair<GameObject, SceneObject>> made = new List<KeyValuePair<GameObject, SceneObject>>();
				foreach (SceneObject root in s.Value) Make(root, null, made);
				foreach (KeyValuePair<GameObject, SceneObject> m in made)
					foreach (string c in m.Value.Components)
					{
						System.Type t = PlayerLoop.FindType(c);
						if (t == null) Debug.LogWarning("Scene " + scene + ": component " + c + " of " + m.Key.name + " is not in the build");
						else PlayerLoop.AddSceneComponent(m.Key, t);
					}
				foreach (KeyValuePair<GameObject, SceneObject> m in made)
					foreach (KeyValuePair<string, SceneObject[]> p in m.Value.Prefabs) SetPrefabs(m.Key, p.Key, p.Value);
				foreach (KeyValuePair<GameObject, SceneObject> m in made) if (!m.Value.Active) m.Key.SetActive(false);
				return true;
			}
			return false;
		}

		// A prefab: an asset (not in the scene, its scripts get no messages) that the code instantiates.
		static GameObject MakeAsset(SceneObject def)
		{
			GameObject go = PlayerLoop.AssetPlaceholder(def.Name);
			if (def.Children != null) foreach (SceneObject c in def.Children) MakeAsset(c).transform.SetParent(go.transform, false);
			foreach (string c in def.Components)
			{
				System.Type t = PlayerLoop.FindType(c);
				if (t == null) Debug.LogWarning("Prefab " + def.Name + ": component " + c + " is not in the build");
				else PlayerLoop.AddSceneComponent(go, t);
			}
			if (!def.Active) go.SetActive(false);
			return go;
		}

		static void SetPrefabs(GameObject owner, string field, SceneObject[] defs)
		{
			foreach (Component c in owner.GetComponents(typeof(Component)))
			{
				FieldInfo f = null;
				for (System.Type t = c.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, Any | BindingFlags.DeclaredOnly);
				if (f == null) continue;
				System.Type ft = f.FieldType, elem = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : ft;
				IList list = ft.IsArray ? (IList)Array.CreateInstance(elem, defs.Length) : ft.IsGenericType ? (IList)Activator.CreateInstance(ft) : null;
				for (int i = 0; i < defs.Length; i++)
				{
					GameObject asset = MakeAsset(defs[i]);
					object v = elem == typeof(GameObject) ? (object)asset : asset.GetComponent(elem);
					if (list == null) { f.SetValue(c, v); return; }
					if (ft.IsArray) list[i] = v; else list.Add(v);
				}
				f.SetValue(c, list);
				return;
			}
			Debug.LogWarning("Scene object " + owner.name + " has no field " + field);
		}

		static void Make(SceneObject def, Transform parent, List<KeyValuePair<GameObject, SceneObject>> made)
		{
			GameObject go = PlayerLoop.CreateSceneObject(def.Name, parent);
			made.Add(new KeyValuePair<GameObject, SceneObject>(go, def));
			if (def.Children != null) foreach (SceneObject c in def.Children) Make(c, go.transform, made);
		}

		// ---- commands ----
		static GameObject Resolve(string path)
		{
			string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject root in PlayerLoop.Roots)
			{
				if (root.name != parts[0]) continue;
				Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
				if (t != null) return t.gameObject;
			}
			throw new ArgumentException("no object at " + path);
		}

		static GameObject Lookup(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in PlayerLoop.Roots)
			{
				if (root.name != parts[0]) continue;
				Transform t = root.transform;
				for (int i = 1; t != null && i < parts.Length; i++)
				{
					Transform next = null;
					foreach (Transform c in t) if (c.name == parts[i]) { next = c; break; }
					t = next;
				}
				if (t != null) return t.gameObject;
			}
			return null;
		}

		static Component Need(GameObject go, string typeName)
		{
			System.Type t = PlayerLoop.FindType(typeName);
			if (t == null) throw new ArgumentException(typeName + " is not in the build");
			Component c = go.GetComponent(t);
			if (c == null) throw new ArgumentException(go.name + " has no " + typeName);
			return c;
		}

		static object Get(object o, string member)
		{
			for (System.Type t = o.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(member, Any | BindingFlags.DeclaredOnly);
				if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(o);
				FieldInfo f = t.GetField(member, Any | BindingFlags.DeclaredOnly);
				if (f != null) return f.GetValue(o);
			}
			return null;
		}

		void Click(string arg, TextWriter o)
		{
			string path = arg, handler = null;
			int sp = arg.LastIndexOf(' ');
			if (sp > 0 && arg.IndexOf('.', sp) > sp) { path = arg.Substring(0, sp); handler = arg.Substring(sp + 1); }
			GameObject go = Resolve(path);
			if (handler != null) Wire(go, handler);
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		// Adds Component.Method to the clicked UIButton's onClick, as the scene would have wired it.
		static void Wire(GameObject go, string handler)
		{
			int dot = handler.LastIndexOf('.');
			string typeName = handler.Substring(0, dot), method = handler.Substring(dot + 1);
			System.Type tt = PlayerLoop.FindType(typeName);
			MonoBehaviour target = null;
			if (tt != null)
				foreach (GameObject g in AllObjects())
				{
					Component[] cs = g.GetComponents(tt);
					if (cs.Length > 0) { target = cs[0] as MonoBehaviour; break; }
				}
			if (target == null) throw new ArgumentException("no " + typeName + " in the scene");
			Component button = Need(go, "UIButton");
			IList onClick = (IList)Get(button, "onClick");
			foreach (object d in onClick) if (d != null && Get(d, "target") == (object)target && (string)Get(d, "methodName") == method) return;
			onClick.Add(Activator.CreateInstance(PlayerLoop.FindType("EventDelegate"), target, method));
		}

		static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject r in PlayerLoop.Roots)
				foreach (Component c in r.GetComponentsInChildren(typeof(Transform), true)) yield return c.gameObject;
		}

		void Type(string arg, TextWriter o)
		{
			// A path may hold spaces: the longest prefix that names an existing object is the path.
			GameObject go = null;
			string text = "";
			for (int sp = arg.LastIndexOf(' '); go == null && sp > 0; sp = arg.LastIndexOf(' ', sp - 1))
				if ((go = Lookup(arg.Substring(0, sp))) != null) text = arg.Substring(sp + 1);
			if (go == null) go = Resolve(arg);
			Component input = Need(go, "UIInput");
			PropertyInfo value = input.GetType().GetProperty("value", BindingFlags.Instance | BindingFlags.Public);
			value.SetValue(input, text);
			MethodInfo submit = input.GetType().GetMethod("Submit", BindingFlags.Instance | BindingFlags.Public, null, System.Type.EmptyTypes, null);
			if (submit != null) submit.Invoke(input, null);
		}

		void Add(string arg, TextWriter o)
		{
			int sp = arg.LastIndexOf(' ');
			GameObject go = Resolve(arg.Substring(0, sp));
			System.Type t = PlayerLoop.FindType(arg.Substring(sp + 1));
			if (t == null) throw new ArgumentException(arg.Substring(sp + 1) + " is not in the build");
			PlayerLoop.AddSceneComponent(go, t);
		}

		void Tree(string arg, TextWriter o)
		{
			if (arg.Length > 0) Print(Resolve(arg).transform, 0, o);
			else foreach (GameObject r in PlayerLoop.Roots) Print(r.transform, 0, o);
		}

		static void Print(Transform t, int depth, TextWriter o)
		{
			if (!t.gameObject.activeInHierarchy) return;
			StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
			foreach (Component c in t.GetComponents(typeof(Component)))
			{
				string n = c.GetType().Name;
				if (n == "UILabel") sb.Append(" [label \"").Append(Get(c, "text")).Append("\"]");
				else if (n == "UISprite") sb.Append(" [sprite ").Append(Get(c, "spriteName")).Append(']');
				else if (n == "UIButton" || c.GetType().BaseType != null && c.GetType().BaseType.Name == "UIButton") sb.Append(" [button ").Append(Equals(Get(c, "isEnabled"), true) ? "enabled" : "disabled").Append(']');
			}
			o.WriteLine(sb.ToString());
			foreach (Transform c in t) Print(c, depth + 1, o);
		}

		sealed class Tee : TextWriter
		{
			readonly TextWriter a, b;
			public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
			public override Encoding Encoding { get { return a.Encoding; } }
			public override void Write(char c) { a.Write(c); b.Write(c); }
			public override void Write(string s) { a.Write(s); b.Write(s); }
			public override void WriteLine(string s) { a.WriteLine(s); b.WriteLine(s); }
			public override void Flush() { a.Flush(); b.Flush(); }
		}
	}
}
