// Stand-in for Unity's built-in components and assets (the real engine is not in the repository): plain data,
// no rendering, no physics, no sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		[SerializeField] Material m_Material;
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material material { get { return m_Material ?? (m_Material = new Material((Shader)null)); } set { m_Material = value; } }
		public Material sharedMaterial { get { return material; } set { m_Material = value; } }
		public Material[] materials { get { return new[] { material }; } set { m_Material = value != null && value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		public int sortingLayerID { get; set; }
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public partial class MeshRenderer : Renderer { }
	public partial class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
	public partial class ParticleSystemRenderer : Renderer { }

	public partial class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public partial class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one, m_Center;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
	}
	public partial class Collider2D : Behaviour { public bool isTrigger { get; set; } }
	public partial class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_Size = Vector2.one;
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }
	}

	public partial class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; }
		public float mass { get; set; }
		public bool isKinematic { get; set; }
		public float angularVelocity { get; set; }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force / Math.Max(mass, 1f) : force * Time.fixedDeltaTime / Math.Max(mass, 1f); }
		public void AddTorque(float torque) { angularVelocity += torque; }
	}

	public partial class Camera : Behaviour
	{
		static Camera s_Main;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public int cullingMask { get; set; }
		public float depth { get; set; }
		public float nearClipPlane { get; set; }
		public float farClipPlane { get; set; }
		public bool orthographic { get; set; }
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float orthographicSize { get; set; }
		public float fieldOfView { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Rect rect { get; set; }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Camera() { cullingMask = -1; orthographicSize = 1f; farClipPlane = 1000f; nearClipPlane = 0.3f; fieldOfView = 60f; rect = new Rect(0, 0, 1, 1); }
		public static Camera main
		{
			get
			{
				if (s_Main != null && s_Main.isActiveAndEnabled) return s_Main;
				foreach (GameObject go in PlayerLoop.AllLiveObjects(false))
					if (go.tag == "MainCamera") { Camera c = go.GetComponent<Camera>(); if (c != null) return s_Main = c; }
				return null;
			}
		}
		public static Camera[] allCameras { get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }
		// Orthographic mapping: the screen's height spans 2 * orthographicSize world units around the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float u = 2f * orthographicSize / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * u, (p.y - Screen.height / 2f) * u, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float u = 2f * orthographicSize / Screen.height; Vector3 d = p - transform.position;
			return new Vector3(d.x / u + Screen.width / 2f, d.y / u + Screen.height / 2f, d.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Vector3 WorldToViewportPoint(Vector3 p) { return ScreenToViewportPoint(WorldToScreenPoint(p)); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
		public void Render() { }
	}

	public partial class AudioListener : Behaviour
	{
		public static float volume { get; set; }
		public static bool pause { get; set; }
	}

	public partial class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f, m_Pitch = 1f;
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; }
		public float time { get; set; }
		public int priority { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = m_Clip != null; time = 0f; }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { isPlaying = false; time = 0f; }
		public void Pause() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public partial class AudioClip : Object
	{
		public float length { get; internal set; }
		public bool isReadyToPlay { get { return true; } }
		public int samples { get { return 0; } }
		public int channels { get { return 1; } }
		public int frequency { get { return 44100; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) { return new AudioClip { name = name }; }
	}

	public partial class AnimationState
	{
		public string name { get; internal set; }
		public float speed = 1f, time, weight, length;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip { get; internal set; }
	}
	public partial class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}
	public partial class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		string m_Playing;
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationState this[string name] { get { AnimationState s; if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState { name = name }; return s; } }
		public bool isPlaying { get { return m_Playing != null; } }
		public bool IsPlaying(string name) { return m_Playing == name; }
		public bool Play() { return Play(clip != null ? clip.name : ""); }
		public bool Play(string name) { m_Playing = name; this[name].time = 0f; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { m_Playing = null; }
		public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
		public void Rewind() { foreach (AnimationState s in m_States.Values) s.time = 0f; }
		public void Rewind(string name) { this[name].time = 0f; }
		public void Sample() { }
		public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
		public int GetClipCount() { return m_States.Count; }
		public IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
	}
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public partial class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		public float duration { get; set; }
		public float emissionRate { get; set; }
		public int maxParticles { get; set; }
		public Color startColor { get; set; }
		public float startLifetime { get; set; }
		public float startRotation { get; set; }
		public float startSpeed { get; set; }
		public float startSize { get; set; }
		public float startDelay { get; set; }
		public float playbackSpeed { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		public bool enableEmission { get; set; }
		public float time { get; set; }
		public int particleCount { get { return 0; } }
		public bool isPlaying { get { return m_Playing; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused; } }
		public ParticleSystem() { duration = 1f; maxParticles = 1000; startColor = Color.white; startLifetime = 1f; startSpeed = 1f; startSize = 1f; playbackSpeed = 1f; enableEmission = true; }
		IEnumerable<ParticleSystem> Tree(bool withChildren) { return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { p.m_Playing = true; p.m_Paused = false; p.time = 0f; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) if (p.m_Playing) { p.m_Playing = false; p.m_Paused = true; } }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }
		public void Simulate(float t) { }
		// Without rendering, a looping system is alive while it plays; a one-shot one until its duration has passed.
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) if (p.m_Playing && (p.loop || p.time < p.duration + p.startLifetime)) return true; return false; }
	}

	public partial class GUIElement : Behaviour { }
	public partial class GUIText : GUIElement
	{
		public string text { get; set; }
		public Color color { get; set; }
		public int fontSize { get; set; }
		public Material material { get; set; }
	}
	public partial class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; }
	}

	public partial class Texture : Object
	{
		[SerializeField] internal int m_Width = 1, m_Height = 1;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}

	public partial class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = Math.Max(1, width); m_Height = Math.Max(1, height); this.format = format; }
		internal Texture2D() : this(1, 1) { }
		// Reads the size of a PNG or JPEG; the pixels themselves are not kept (nothing is drawn).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length; i += 2 + ((data[i + 2] << 8) | data[i + 3]))
				if (data[i] == 0xFF && data[i + 1] >= 0xC0 && data[i + 1] <= 0xC2)
				{
					m_Height = (data[i + 5] << 8) | data[i + 6]; m_Width = (data[i + 7] << 8) | data[i + 8];
					return true;
				}
			return false;
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public Color GetPixel(int x, int y) { return Color.clear; }
		public void SetPixel(int x, int y, Color c) { }
		public void SetPixels(Color[] colors) { }
		public Color[] GetPixels() { return new Color[m_Width * m_Height]; }
		public bool Resize(int width, int height) { m_Width = width; m_Height = height; return true; }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
	}

	public partial class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
	}

	public partial class Sprite : Object
	{
		[SerializeField] Texture2D m_Texture;
		[SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
		[SerializeField] Vector2 m_Pivot;
		public Texture2D texture { get { return m_Texture ?? (m_Texture = new Texture2D(1, 1)); } }
		public Rect rect { get { return m_Rect; } }
		public Rect textureRect { get { return m_Rect; } }
		public Vector2 pivot { get { return m_Pivot; } }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_Rect.width / 100f, m_Rect.height / 100f, 0)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, name = texture != null ? texture.name : "" }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsToUnits) { return Create(texture, rect, pivot); }
	}

	public partial class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
		public int renderQueue { get; set; }
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; color = Color.white; mainTextureScale = Vector2.one; }
		public Material(Material source) : this(source != null ? source.shader : null) { if (source != null) foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value; }
		internal Material() : this((Shader)null) { }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }
		public int renderQueue { get; set; }
		public void SetColor(string name, Color c) { m_Props[name] = c; }
		public Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) ? (Color)v : Color.white; }
		public void SetTexture(string name, Texture t) { m_Props[name] = t; }
		public Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? (Texture)v : null; }
		public void SetFloat(string name, float f) { m_Props[name] = f; }
		public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) ? (float)v : 0f; }
		public void SetVector(string name, Vector4 v) { m_Props[name] = v; }
		public void SetTextureOffset(string name, Vector2 o) { if (name == "_MainTex") mainTextureOffset = o; }
		public void SetTextureScale(string name, Vector2 s) { if (name == "_MainTex") mainTextureScale = s; }
		public bool HasProperty(string name) { return true; }
		public void CopyPropertiesFromMaterial(Material m) { foreach (KeyValuePair<string, object> kv in m.m_Props) m_Props[kv.Key] = kv.Value; }
		internal override Object CloneAsset() { Material m = new Material(this); m.mainTextureOffset = mainTextureOffset; m.mainTextureScale = mainTextureScale; return m; }
	}

	public partial class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return WWW.Decode(m_Bytes); } }
		public override string ToString() { return text; }
	}

	public partial class Font : Object
	{
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
		public int fontSize { get; set; }
		public int ascent { get { return fontSize; } }
		public int lineHeight { get { return fontSize; } }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters) { }
	}

	public partial class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public Color32[] colors32 { get; set; }
		public Color[] colors { get; set; }
		public int[] triangles { get; set; }
		public void Clear() { vertices = null; uv = null; colors = null; colors32 = null; triangles = null; }
		public void RecalculateBounds() { }
	}
	public partial class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}
}
