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
			PlayerLoop.SceneBuilder = Build;
			PlayerLoop.PrefabBuilder = path => SceneTable.ResourcePrefabs.ContainsKey(path) ? MakeAsset(SceneTable.ResourcePrefabs[path]) : null;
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
				// A touch held over frames (a long tap): press sends OnPress(true); release ends it as NGUI does, OnPress(false) then OnClick.
				case "press": if (Touch(Resolve(arg), o)) Resolve(arg).SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); break;
				case "release":
					if (!Touch(Resolve(arg), o)) break;
					Resolve(arg).SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					Resolve(arg).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					break;
				case "type": Type(arg, o); break;
				case "drag": Drag(arg, o); break;
				case "slide": Slide(arg, o); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
				case "gui": GUI.ArmButton(arg.Replace("\\n", "\n")); break;	// "\n" types a line break of a two-line button
				case "add": Add(arg, o); break;
				case "tree": Tree(arg, o); break;
				case "scene": o.WriteLine(PlayerLoop.LoadedLevelName); break;
				default: o.WriteLine("[Player] unknown command: " + line); break;
				}
			}
			catch (Exception e) { o.WriteLine("[Player] " + line + ": " + (e is TargetInvocationException ? e.InnerException : e).Message); }
			PlayerLoop.DestroyDue();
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
				foreach (KeyValuePair<GameObject, SceneObject> m in made) { SetValues(m.Key, m.Value); SetWires(m.Key, m.Value); }
				HashSet<object> refLists = new HashSet<object>();
				foreach (KeyValuePair<GameObject, SceneObject> m in made)
					foreach (KeyValuePair<string, string> r in m.Value.Refs) SetRef(m.Key, r.Key, Resolve(r.Value), refLists);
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
			foreach (KeyValuePair<string, SceneObject[]> p in def.Prefabs) SetPrefabs(go, p.Key, p.Value);
			SetValues(go, def);
			SetWires(go, def);
			// A prefab's references to its own objects: paths below it.
			HashSet<object> refLists = new HashSet<object>();
			foreach (KeyValuePair<string, string> r in def.Refs) SetRef(go, r.Key, go.transform.Find(r.Value).gameObject, refLists);
			if (def.Complete) foreach (Component t in go.GetComponentsInChildren(typeof(Transform), true)) t.gameObject.isPlaceholder = false;
			if (!def.Active) go.SetActive(false);
			return go;
		}

		static void SetWires(GameObject go, SceneObject def)
		{
			foreach (string[] w in def.Wires)
			{
				MonoBehaviour target = null;
				foreach (Component c in go.GetComponents(typeof(Component))) if (c.GetType().GetMethod(w[2], Any) != null) target = c as MonoBehaviour;
				GameObject at = w[0].Length > 0 ? go.transform.Find(w[0]).gameObject : go;
				foreach (Component c in at.GetComponents(typeof(Component)))
					if (Get(c, w[1]) is IList list) { list.Add(Activator.CreateInstance(PlayerLoop.FindType("EventDelegate"), target, w[2])); break; }
			}
		}

		static void SetValues(GameObject go, SceneObject def)
		{
			foreach (KeyValuePair<string, object> v in def.Values)
			{
				FieldInfo f = null;
				foreach (Component c in go.GetComponents(typeof(Component)))
				{
					for (System.Type t = c.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(v.Key, Any | BindingFlags.DeclaredOnly);
					// A list value is copied, so each build of the scene gets its own list (as Unity deserializes one).
					if (f != null) { f.SetValue(c, v.Value != null && v.Value.GetType().IsGenericType && v.Value.GetType().GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(v.Value.GetType(), v.Value) : v.Value); break; }
				}
				if (f == null) Debug.LogWarning("Object " + go.name + " has no field " + v.Key);
			}
		}

		// A list field gets one element per Ref, in order; an element of a plain [Serializable] class gets each of its
		// GameObject fields from the target's child of that field's name.
		static void SetRef(GameObject owner, string field, GameObject target, HashSet<object> refLists)
		{
			foreach (Component c in owner.GetComponents(typeof(Component)))
			{
				FieldInfo f = null;
				for (System.Type t = c.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, Any | BindingFlags.DeclaredOnly);
				if (f == null) continue;
				System.Type ft = f.FieldType, elem = ft.IsGenericType ? ft.GetGenericArguments()[0] : ft;
				object v = elem == typeof(GameObject) ? (object)target : typeof(Component).IsAssignableFrom(elem) ? target.GetComponent(elem) : Activator.CreateInstance(elem);
				if (!typeof(UnityEngine.Object).IsAssignableFrom(elem))
					foreach (FieldInfo ef in elem.GetFields()) if (ef.FieldType == typeof(GameObject)) ef.SetValue(v, target.transform.Find(ef.Name).gameObject);
				if (!ft.IsGenericType) { f.SetValue(c, v); return; }
				IList list = (IList)f.GetValue(c);
				if (list == null || !refLists.Contains(list)) { f.SetValue(c, list = (IList)Activator.CreateInstance(ft)); refLists.Add(list); }
				list.Add(v);
				return;
			}
			Debug.LogWarning("Scene object " + owner.name + " has no field " + field);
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
					object v = elem == typeof(GameObject) ? (object)asset : typeof(Component).IsAssignableFrom(elem) ? asset.GetComponent(elem) : PlayerLoop.Blank(elem, asset.name);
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
			if (def.Complete || parent != null && !parent.gameObject.isPlaceholder) go.isPlaceholder = false;
			made.Add(new KeyValuePair<GameObject, SceneObject>(go, def));
			if (def.Children != null) foreach (SceneObject c in def.Children) Make(c, go.transform, made);
		}

		// ---- commands ----
		// The object at a path; a path that names no object makes nothing (the scripts' own Find keeps the placeholder rules).
		static GameObject Resolve(string path)
		{
			GameObject go = Lookup(path);
			if (go == null) throw new ArgumentException("no object at " + path);
			return go;
		}

		// A segment "Name#k" is the k-th (from 0) active child called Name, as `tree` lists them (list rows share a name).
		static GameObject Lookup(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in PlayerLoop.Roots)
			{
				if (root.name != parts[0]) continue;
				Transform t = root.transform;
				for (int i = 1; t != null && i < parts.Length; i++)
				{
					int h = parts[i].LastIndexOf('#'), k = -1;
					string name = h >= 0 && int.TryParse(parts[i].Substring(h + 1), out k) ? parts[i].Substring(0, h) : parts[i];
					if (name == parts[i]) k = -1;
					Transform next = null;
					foreach (Transform c in t) if (c.name == name && (k < 0 || c.gameObject.activeSelf && k-- == 0)) { next = c; break; }
					t = next;
				}
				if (t != null) return t.gameObject;
			}
			return null;
		}

		// A touch reaches only what a finger could: an object active in the hierarchy whose buttons are enabled.
		static bool Touch(GameObject go, TextWriter o)
		{
			// NGUI's UICamera picks the touched object by raycasting for a collider under the
			// finger. This check needs no collider and ignores any widget that covers the object.
			// It asks only whether the object is active in the hierarchy and whether each UIButton
			// on it reports isEnabled as true. A UIButton whose isEnabled can't be read gives null
			// here, which counts as disabled.
			bool reached = go.activeInHierarchy;
			System.Type button = PlayerLoop.FindType("UIButton");
			foreach (Component b in go.GetComponents(button)) reached &= Equals(Get(b, "isEnabled"), true);
			if (!reached) o.WriteLine("[Player] the touch found nothing at " + go.name + (go.activeInHierarchy ? " (its button is disabled)" : " (not active)"));
			return reached;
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
			if (!Touch(go, o)) return;
			if (handler != null) Wire(go, handler);
			// Press, release and click all go out within this one call, with no frame run between
			// them, and they go only to the resolved object through SendMessage.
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
			// The clicked object's own component, or its nearest parent's, first (a row's button wires to its row).
			for (Transform t = go.transform; tt != null && target == null && t != null; t = t.parent)
				target = t.gameObject.GetComponents(tt).Length > 0 ? t.gameObject.GetComponents(tt)[0] as MonoBehaviour : null;
			if (tt != null && target == null)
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
			if (!Touch(go, o)) return;
			Component input = Need(go, "UIInput");
			PropertyInfo value = input.GetType().GetProperty("value", BindingFlags.Instance | BindingFlags.Public);
			// The whole text is set through UIInput's value property in one step, not typed a
			// character at a time as NGUI's input handling would receive it. When no shorter
			// prefix of the argument names an object, the whole argument is the path and the text
			// set is empty. Submit is then invoked with no arguments if the component has such a
			// public method.
			value.SetValue(input, text);
			MethodInfo submit = input.GetType().GetMethod("Submit", BindingFlags.Instance | BindingFlags.Public, null, System.Type.EmptyTypes, null);
			if (submit != null) submit.Invoke(input, null);
		}

		// `drag PATH DX [DY]`: as NGUI delivers a touch that moves: OnPress(true), then OnDrag(delta) once a frame while the
		// touch moves in DragSteps equal steps (the touch is at its new place when OnDrag runs), then OnPress(false); no OnClick.
		const int DragSteps = 5;
		void Drag(string arg, TextWriter o)
		{
			string[] p = arg.Split(' ');
			int n = p.Length > 2 && float.TryParse(p[p.Length - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _) ? 2 : 1;
			GameObject go = Resolve(string.Join(" ", p, 0, p.Length - n));
			if (!Touch(go, o)) return;
			Vector2 delta = new Vector2(float.Parse(p[p.Length - n], System.Globalization.CultureInfo.InvariantCulture),
				n == 2 ? float.Parse(p[p.Length - 1], System.Globalization.CultureInfo.InvariantCulture) : 0f) / DragSteps;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			for (int i = 0; i < DragSteps; i++)
			{
				PlayerLoop.Frame();
				Input.MoveMouse(Input.mousePosition + (Vector3)delta);
				go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			}
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		}

		// `slide PATH VALUE`: the UISlider's thumb dragged to VALUE (0..1); the slider runs its onChange.
		void Slide(string arg, TextWriter o)
		{
			int sp = arg.LastIndexOf(' ');
			GameObject go = Resolve(arg.Substring(0, sp));
			if (!Touch(go, o)) return;
			Component slider = Need(go, "UISlider");
			// The value is set straight on UISlider's value property. No press or drag message
			// reaches the slider's thumb, as it would in a real drag. The text after the last
			// space is parsed with the invariant culture, so "0.5" works whatever the machine's
			// locale.
			slider.GetType().GetProperty("value").SetValue(slider, float.Parse(arg.Substring(sp + 1), System.Globalization.CultureInfo.InvariantCulture));
		}

		// `add PATH Component [field=value ...]`: the values stand for what the scene's inspector would set.
		void Add(string arg, TextWriter o)
		{
			List<string> sets = new List<string>();
			int sp;
			while ((sp = arg.LastIndexOf(' ')) > 0 && arg.IndexOf('=', sp) > sp) { sets.Add(arg.Substring(sp + 1)); arg = arg.Substring(0, sp); }
			// The test scene holds the object: below a placeholder it is made as the scripts' own Find would.
			string[] path = arg.Substring(0, sp).Trim('/').Split(new[] { '/' }, 2);
			GameObject go = Resolve(path[0]);
			if (path.Length > 1) go = (go.transform.Find(path[1]) ?? Resolve(arg.Substring(0, sp)).transform).gameObject;
			System.Type t = PlayerLoop.FindType(arg.Substring(sp + 1));
			if (t == null) throw new ArgumentException(arg.Substring(sp + 1) + " is not in the build");
			Component c = PlayerLoop.AddSceneComponent(go, t);
			foreach (string kv in sets)
			{
				FieldInfo f = t.GetField(kv.Substring(0, kv.IndexOf('=')), Any);
				f.SetValue(c, Convert.ChangeType(kv.Substring(kv.IndexOf('=') + 1), f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
			}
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
				// A texture shows its name (scene art) or, for a downloaded picture, its size; a sprite renderer its sprite.
				else if (n == "UITexture" && Get(c, "mainTexture") is Texture tx) sb.Append(" [texture ").Append(string.IsNullOrEmpty(tx.name) ? tx.width + "x" + tx.height : tx.name).Append(']');
				else if (c is SpriteRenderer && ((SpriteRenderer)c).sprite != null) sb.Append(" [sprite ").Append(((SpriteRenderer)c).sprite.name).Append(']');
				else if (n == "UIPanel") sb.Append(" [panel depth ").Append(Get(c, "depth")).Append(']');
				else if (n == "UISlider") sb.Append(" [slider ").Append(((float)Get(c, "value")).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
				else if (c is AudioSource) sb.Append(" [audio ").Append(((AudioSource)c).isPlaying ? "playing" : "stopped").Append(" volume ").Append(((AudioSource)c).volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
				else if (c is Renderer && ((Renderer)c).material.mainTextureOffset != Vector2.zero) sb.Append(" [texture offset ").Append(((Renderer)c).material.mainTextureOffset).Append(']');
				else if (c is ParticleSystem) sb.Append(((ParticleSystem)c).isPlaying ? " [particles playing]" : " [particles stopped]");
				else if (c is GUIText) sb.Append(" [text \"").Append(((GUIText)c).text).Append("\"]");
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
