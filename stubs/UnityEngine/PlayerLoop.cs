// Stand-in for the Unity player's frame loop (the real engine is not in the repository): messages, coroutines,
// destruction, scene loading, Instantiate and the placeholder rules of DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Behaviour> s_Deferred = new List<Behaviour>();
		static int s_Deferring, s_FillDepth;
		internal static string s_PendingLevel;
		internal static string s_LoadedLevelName = "";
		const BindingFlags Members = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// The player's scene table: builds the named scene's objects and returns false for an unknown name.
		public static Func<string, bool> SceneBuilder;
		// The player's prefabs that the code loads from Resources by path (null where the table has none).
		public static Func<string, GameObject> PrefabBuilder;
		public static string LoadedLevelName { get { return s_LoadedLevelName; } }
		public static IList<GameObject> Roots { get { return s_Roots.ToArray(); } }

		// ---- the frame ----
		public static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			WWW.CompletePending(); // requests that commands made between frames complete before the frame runs
			RunStarts();
			// Fixed steps repeat until the accumulator drops below fixedDeltaTime, with no limit
			// on their number per frame, while Unity caps this catch-up through
			// Time.maximumDeltaTime.
			for (Time.s_FixedAccum += Time.deltaTime; Time.s_FixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f; Time.s_FixedAccum -= Time.fixedDeltaTime)
				Broadcast(t => t.FixedUpdate, true);
			Broadcast(t => t.Update, true);
			RunCoroutines();
			Broadcast(t => t.LateUpdate, true);
			Broadcast(t => t.OnGUI, true);
			EndFrame();
		}

		// Back to an empty world (a new run in the same process).
		public static void Reset()
		{
			WWW.CompletePending();	// the last run's requests reach the server before anything else
			foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
			s_DestroyQueue.Clear(); s_Coroutines.Clear(); s_Behaviours.Clear(); s_Deferred.Clear();
			s_PendingLevel = null;
			// A launch: the clock from zero, the same random draws, the device folder and its settings read anew.
			Time.Reset();
			Random.seed = 12345;
			Input.MoveMouse(Vector3.zero);
			Application.s_Persistent = null;
			PlayerPrefs.s_Values = null;
		}

		public static void LoadLevelNow(string name)
		{
			s_PendingLevel = null;
			foreach (GameObject go in s_Roots.ToArray()) if (!go.m_DontDestroy) DestroyNow(go);
			s_LoadedLevelName = name;
			s_Deferring++;
			bool known = false;
			try { known = SceneBuilder != null && SceneBuilder(name); }
			finally { s_Deferring--; }
			// When the name is unknown, the old scene has already been destroyed and the new one
			// stays empty. Unity instead logs an error for a scene missing from the build and
			// leaves the current scene loaded.
			if (!known) Debug.LogWarning("Scene '" + name + "' is not in the scene table: an empty scene is loaded.");
			Behaviour[] wake = s_Deferred.ToArray(); s_Deferred.Clear();
			foreach (Behaviour b in wake) Wake(b);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (b.m_Live && !b.m_Started && !b.m_Destroyed)
					{
						b.m_Started = true; any = true;
						CallMessage(b, MessageTable.Get(b.GetType()).Start, null);
					}
				if (!any) break;
			}
		}

		static void Broadcast(Func<MessageTable, MethodInfo> pick, bool startedOnly)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (!b.m_Live || b.m_Destroyed || (startedOnly && !b.m_Started)) continue;
				MethodInfo m = pick(MessageTable.Get(b.GetType()));
				if (m != null) CallMessage(b, m, null);
			}
		}

		static void EndFrame()
		{
			WWW.CompletePending();
			DestroyDue();
			if (s_PendingLevel != null) LoadLevelNow(s_PendingLevel);
		}

		// Objects whose Destroy is due go now: at the end of a frame, and after a touch of the player's, which Unity
		// takes within a frame (NGUI's UICamera.Update), so what it destroys is gone before the next frame runs.
		public static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> d in s_DestroyQueue.ToArray())
				if (d.Value <= Time.time) { s_DestroyQueue.Remove(d); DestroyNow(d.Key); }
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		// ---- messages ----
		internal sealed class MessageTable
		{
			static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();
			public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnGUI, OnDestroy;
			public static MessageTable Get(Type t)
			{
				MessageTable m;
				if (!s_Tables.TryGetValue(t, out m))
				{
					m = new MessageTable();
					foreach (FieldInfo f in typeof(MessageTable).GetFields()) f.SetValue(m, FindMethod(t, f.Name, null));
					s_Tables[t] = m;
				}
				return m;
			}
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Members))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
				byName[name] = found = l.ToArray();
			}
			MethodInfo best = null;
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] p = m.GetParameters();
				if (value != null && p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value)) return m;
				if (value == null && p.Length == 0) return m;
				if (best == null) best = m;
			}
			return best;
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object value)
		{
			ParameterInfo[] p = m.GetParameters();
			object[] args = null;
			if (p.Length == 1)
			{
				Type pt = p[0].ParameterType;
				args = new object[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
			}
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		internal static void CallMessage(MonoBehaviour b, MethodInfo m, object value)
		{
			if (m == null) return;
			IEnumerator e = Invoke(b, m, value) as IEnumerator;
			if (e != null && !b.m_Destroyed) StartCoroutine(b, e, m.Name);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_Destroyed) continue;
				MethodInfo m = FindMethod(b.GetType(), name, value);
				if (m != null) { found = true; CallMessage(b, m, value); }
			}
			return found;
		}

		// ---- components and activation ----
		internal static Component AddComponent(GameObject go, Type type, Action<Component> beforeAwake)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.Name));
				return null;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.m_Type0.IsAbstract && !go.m_Components.Exists(c => r.m_Type0.IsInstanceOfType(c))) AddComponent(go, r.m_Type0, beforeAwake);
			Component comp = (Component)Activator.CreateInstance(type, true);
			comp.m_GameObject = go;
			go.m_Components.Add(comp);
			if (beforeAwake != null) beforeAwake(comp);
			if (comp is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)comp);
			if (comp is Behaviour) Wake((Behaviour)comp);
			return comp;
		}

		// The placeholder rule: a missing concrete component asked of a placeholder is added (fields filled).
		internal static Component AddMissing(GameObject go, Type type)
		{
			if (type.IsAbstract || type.IsInterface || type == typeof(Transform) || !typeof(Component).IsAssignableFrom(type)
				|| type.ContainsGenericParameters || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			return AddComponent(go, type, Fill);
		}

		static void Wake(Behaviour b)
		{
			if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
			if (s_Deferring > 0) { s_Deferred.Add(b); return; }
			MonoBehaviour mb = b as MonoBehaviour;
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				if (mb != null) CallMessage(mb, MessageTable.Get(b.GetType()).Awake, null);
			}
			if (b.m_Enabled && !b.m_Live && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
			{
				b.m_Live = true;
				if (mb != null) CallMessage(mb, MessageTable.Get(b.GetType()).OnEnable, null);
			}
		}

		static void Unlive(Behaviour b, bool stopCoroutines)
		{
			if (b.m_Live)
			{
				b.m_Live = false;
				if (b is MonoBehaviour) CallMessage((MonoBehaviour)b, MessageTable.Get(b.GetType()).OnDisable, null);
			}
			if (stopCoroutines && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, c => true);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_Enabled) Wake(b); else Unlive(b, false);
		}

		internal static void ActiveChanged(GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (before == after) return;
			foreach (Transform t in go.transform.AllTransforms())
			{
				GameObject g = t.m_GameObject;
				if (after ? !g.activeInHierarchy : !ChainActive(t, go.transform)) continue;
				foreach (Component c in g.m_Components.ToArray())
					if (c is Behaviour) { if (after) Wake((Behaviour)c); else Unlive((Behaviour)c, true); }
			}
		}
		static bool ChainActive(Transform t, Transform top)
		{
			for (; t != top; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
			return true;
		}

		// ---- destruction ----
		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj != null && !obj.m_Destroyed) s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<Transform> all = go.transform.AllTransforms().ToList();
				foreach (Transform t in all) foreach (Component c in t.m_GameObject.m_Components.ToArray()) if (c is Behaviour) Unlive((Behaviour)c, true);
				foreach (Transform t in all)
					foreach (Component c in t.m_GameObject.m_Components.ToArray())
					{
						if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) CallMessage((MonoBehaviour)c, MessageTable.Get(c.GetType()).OnDestroy, null);
						c.m_Destroyed = true;
					}
				Transform p = go.transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.transform); else s_Roots.Remove(go);
				foreach (Transform t in all) t.m_GameObject.m_Destroyed = true;
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead."); return; }
				if (comp is Behaviour) Unlive((Behaviour)comp, true);
				if (comp is MonoBehaviour && ((MonoBehaviour)comp).m_Awoken) CallMessage((MonoBehaviour)comp, MessageTable.Get(comp.GetType()).OnDestroy, null);
				comp.m_Destroyed = true;
				comp.m_GameObject.m_Components.Remove(comp);
			}
			else obj.m_Destroyed = true;
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (!b.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = b, m_Root = routine, m_MethodName = name };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, string methodName, object value)
		{
			MethodInfo m = FindMethod(b.GetType(), methodName, value);
			IEnumerator e = m != null ? Invoke(b, m, value) as IEnumerator : null;
			if (m == null) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return e != null ? StartCoroutine(b, e, methodName) : null;
		}

		internal static void StopCoroutines(MonoBehaviour b, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_Coroutines.ToArray()) if (c.m_Owner == (object)b && match(c)) { c.m_Done = true; s_Coroutines.Remove(c); }
		}

		static void Step(Coroutine co)
		{
			co.m_LastFrame = Time.frameCount; co.m_Wait = null;
			while (co.m_Stack.Count > 0 && !co.m_Done)
			{
				IEnumerator e = co.m_Stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.m_Stack.Clear(); break; }
				if (co.m_Done) return;
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
				Coroutine child = y as Coroutine;
				if (child != null && !child.m_Done) child.m_Waiters.Add(co);
				else if (y is WaitForSeconds) co.m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
				co.m_Wait = child != null && child.m_Done ? null : y;
				return;
			}
			if (co.m_Done) return;
			co.m_Done = true;
			s_Coroutines.Remove(co);
			foreach (Coroutine w in co.m_Waiters) if (!w.m_Done && w.m_Wait == co) Step(w);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_LastFrame == Time.frameCount) continue;
				if (co.m_Owner.m_Destroyed) { co.m_Done = true; s_Coroutines.Remove(co); continue; }
				object w = co.m_Wait;
				// Any other yielded object is treated like null and resumes on the next frame
				// after Update. Unity resumes WaitForEndOfFrame after rendering and
				// WaitForFixedUpdate after FixedUpdate.
				bool ready = w is WaitForSeconds ? Time.time + 1e-4f >= co.m_WaitUntil : w is WWW ? ((WWW)w).isDone
					: w is AsyncOperation ? ((AsyncOperation)w).isDone : !(w is Coroutine);
				if (ready) Step(co);
			}
		}

		// ---- finding ----
		internal static IEnumerable<GameObject> AllLiveObjects(bool includeInactive)
		{
			foreach (GameObject r in s_Roots.ToArray())
				foreach (Transform t in r.transform.AllTransforms())
					if (includeInactive || t.m_GameObject.activeInHierarchy) yield return t.m_GameObject;
		}

		internal static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rootOnly = name[0] == '/';
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in AllLiveObjects(false))
			{
				if (go.name != parts[0] || (rootOnly && go.transform.m_Parent != null)) continue;
				if (parts.Length == 1) return go;
				Transform t = FindPath(go.transform, parts[1]);
				if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}

		// Transform.Find: a path below 'from'; below a placeholder, missing objects are made as blank placeholders.
		internal static Transform FindPath(Transform from, string path)
		{
			Transform cur = from;
			foreach (string seg in path.Split('/'))
			{
				if (seg.Length == 0) continue;
				if (seg == "..") { if ((cur = cur.m_Parent) == null) return null; continue; }
				Transform next = cur.m_Children.Find(c => c.m_GameObject.name == seg && !c.m_GameObject.m_Destroyed);
				if (next == null)
				{
					if (!cur.m_GameObject.m_Placeholder) return null;
					GameObject g = new GameObject(seg, false) { m_Placeholder = true };
					g.transform.SetParent(cur, false);
					next = g.transform;
				}
				cur = next;
			}
			return cur;
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		// A type by name, searched in the game's assembly and the engine (the player's scene table and AddComponent(string)).
		public static Type FindType(string name)
		{
			Type t;
			if (s_Types.TryGetValue(name, out t)) return t;
			try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name, false) ?? (a == typeof(Object).Assembly ? a.GetType("UnityEngine." + name, false) : null);
				if (t != null) break;
			}
			if (t != null) s_Types[name] = t;
			return t;
		}

		// ---- scene table support (used by the player) ----
		public static GameObject CreateSceneObject(string name, Transform parent)
		{
			GameObject go = new GameObject(name) { m_Placeholder = true };
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static Component AddSceneComponent(GameObject go, Type type) { return AddComponent(go, type, Fill); }

		// ---- placeholders ----
		internal static void Fill(Component c)
		{
			if (s_FillDepth > 3) return;
			s_FillDepth++;
			try
			{
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Members))
					{
						if (!Serialized(f) || f.GetValue(c) != null) continue;
						Type ft = f.FieldType;
						Type elem = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
						if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, Blank(ft, f.Name));
						else if (elem != null && typeof(Object).IsAssignableFrom(elem))
						{
							IList l = ft.IsArray ? (IList)Array.CreateInstance(elem, 1) : (IList)Activator.CreateInstance(ft);
							if (ft.IsArray) l[0] = Blank(elem, f.Name); else l.Add(Blank(elem, f.Name));
							f.SetValue(c, l);
						}
					}
			}
			finally { s_FillDepth--; }
		}

		public static GameObject AssetPlaceholder(string name) { return new GameObject(name, false) { m_Placeholder = true }; }

		// A blank stand-in for missing art, sound or prefab content of the given type.
		public static Object Blank(Type ft, string name)
		{
			if (ft == typeof(GameObject) || ft == typeof(Object)) return AssetPlaceholder(name);
			if (ft == typeof(Transform)) return AssetPlaceholder(name).transform;
			if (typeof(Component).IsAssignableFrom(ft)) return AddMissing(AssetPlaceholder(name), ft);
			if (ft.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(1, 1) { name = name };
			if (ft.IsAbstract) return null;
			try { Object o = (Object)Activator.CreateInstance(ft, true); o.name = name; return o; }
			catch (Exception) { return null; }
		}

		// ---- Instantiate ----
		static readonly object s_Skip = new object();

		internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
			{
				Object o = original.CloneAsset(); o.name = original.name + "(Clone)"; return o;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject dst = CloneTree(src, map);
			dst.name = src.name + "(Clone)";
			dst.m_Asset = false;
			if (pos.HasValue) { dst.transform.localPosition = pos.Value; dst.transform.localRotation = rot.Value; }
			s_Roots.Add(dst);
			foreach (KeyValuePair<object, object> kv in map.ToArray())
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
			foreach (Transform t in dst.transform.AllTransforms())
				foreach (Component c in t.m_GameObject.m_Components.ToArray())
				{
					if (t.m_GameObject.m_Placeholder) Fill(c);
					if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
				}
			ActiveChanged(dst, false);
			return original is GameObject ? dst : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name, false) { m_ActiveSelf = src.m_ActiveSelf, layer = src.layer, tag = src.tag, m_Placeholder = src.m_Placeholder };
			map[src] = g; map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = g; g.m_Components.Add(n); map[c] = n;
			}
			foreach (Transform child in src.transform.m_Children)
			{
				if (child.m_GameObject.m_Destroyed) continue;
				GameObject cg = CloneTree(child.m_GameObject, map);
				cg.m_Asset = false; cg.transform.m_Parent = g.transform; g.transform.m_Children.Add(cg.transform);
			}
			return g;
		}

		// Unity serializes public and [SerializeField] fields (here also the hidden fields of public auto-properties).
		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) return true;
			if (!f.Name.StartsWith("<") || !f.Name.EndsWith(">k__BackingField")) return false;
			PropertyInfo p = f.DeclaringType.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), Members);
			return p != null && p.GetMethod != null && p.GetMethod.IsPublic;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Members))
				{
					if (!Serialized(f)) continue;
					object v = CloneValue(f.GetValue(src), map, 0);
					if (v != s_Skip) f.SetValue(dst, v);
				}
		}

		static object CloneValue(object v, Dictionary<object, object> map, int depth)
		{
			// A null stays null here, even for a field of a plain serializable class, while
			// Unity's serializer fills such a field with a new default instance.
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 8) return s_Skip;
			// A plain serializable object reached twice is cloned once and shared through the map.
			// Unity serializes such classes by value, so each field of the clone would get its own
			// copy.
			if (map.TryGetValue(v, out m)) return m;
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) { object e = CloneValue(a.GetValue(i), map, depth + 1); n.SetValue(e == s_Skip ? null : e, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in (IList)v) { object c = CloneValue(e, map, depth + 1); n.Add(c == s_Skip ? null : c); }
				return n;
			}
			if (v is ICollection || v is Delegate || !t.IsDefined(typeof(SerializableAttribute), false)) return s_Skip;
			object o = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = o;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(Members))
				{
					object fv = f.GetValue(v);
					object c = Serialized(f) ? CloneValue(fv, map, depth + 1) : fv;
					f.SetValue(o, c == s_Skip ? null : c);
				}
			return o;
		}
	}
}
