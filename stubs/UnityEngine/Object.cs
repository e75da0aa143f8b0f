// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour (the real engine is not in the repository).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		static int s_NextId;
		internal int m_InstanceID = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public HideFlags hideFlags { get; set; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_Destroyed; }
		public override int GetHashCode() { return m_InstanceID; }
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { PlayerLoop.Destroy(obj, 0f); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			// A child object is not refused here; instead its root is marked to survive loads.
			// Unity accepts only root objects and logs a warning for any other.
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}
		public static Object Instantiate(Object original) { return PlayerLoop.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return PlayerLoop.Instantiate(original, position, rotation); }
		internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.m_InstanceID = ++s_NextId; return o; }
	}

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_Placeholder, m_Asset, m_DontDestroy;
		Transform m_Transform;
		public int layer { get; set; }
		public string tag { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }
		internal GameObject(string name, bool live)
		{
			this.name = name; tag = "Untagged";
			m_Transform = new Transform(); m_Transform.m_GameObject = this; m_Components.Add(m_Transform);
			if (live) PlayerLoop.s_Roots.Add(this); else m_Asset = true;
		}
		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { Transform p = m_Transform.m_Parent; return m_ActiveSelf && !m_Destroyed && (p == null ? !m_Asset : p.m_GameObject.activeInHierarchy); }
		}
		// Placeholder objects stand for scene or prefab content that is not written (see DESIGN.md).
		public bool isPlaceholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool before = activeInHierarchy; m_ActiveSelf = value;
			PlayerLoop.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return PlayerLoop.AddComponent(this, type, null); }
		public Component AddComponent(string className) { Type t = PlayerLoop.FindType(className); return t != null ? AddComponent(t) : null; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			// On a placeholder, a missing component is created and filled instead of returning
			// null, which Unity never does; GetComponentInChildren below does the same.
			return m_Placeholder ? PlayerLoop.AddMissing(this, type) : null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type t = PlayerLoop.FindType(type); return t != null ? GetComponent(t) : null; }
		public Component[] GetComponents(Type type) { return m_Components.FindAll(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }
		public Component GetComponentInChildren(Type type)
		{
			foreach (Transform t in m_Transform.AllTransforms())
				if (t.m_GameObject.activeInHierarchy || t.m_GameObject.m_Asset)
					foreach (Component c in t.m_GameObject.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return m_Placeholder ? PlayerLoop.AddMissing(this, type) : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			foreach (Transform t in m_Transform.AllTransforms())
				if (includeInactive || t.m_GameObject.activeInHierarchy || t.m_GameObject.m_Asset)
					foreach (Component c in t.m_GameObject.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) r.Add(c);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public Component GetComponentInParent(Type type)
		{
			// Every parent is searched whether it is active or not, while Unity's
			// GetComponentInParent without includeInactive skips inactive objects.
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				foreach (Component c in t.m_GameObject.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T GetComponentInParent<T>() where T : Component { return (T)GetComponentInParent(typeof(T)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!PlayerLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return PlayerLoop.Find(name); }

		// Renderer-style shortcuts of Unity 4.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public partial class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Rigidbody2D rigidbody2D { get { return m_GameObject.rigidbody2D; } }
		public GUIText guiText { get { return m_GameObject.guiText; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T GetComponentInParent<T>() where T : Component { return m_GameObject.GetComponentInParent<T>(); }
	}

	public partial class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		internal bool m_Awoken, m_Live;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled != value) { m_Enabled = value; PlayerLoop.EnabledChanged(this); } }
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) { return PlayerLoop.StartCoroutine(this, methodName, value); }
		public static void print(object message) { Debug.Log(message); }
	}
}
