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
		/// <summary>
		/// Without a material set, this stub hands out a new blank one with no shader, unlike
		/// Unity, which gives an instance copy of the shared material.
		/// </summary>
		public Material material { get { return m_Material ?? (m_Material = new Material((Shader)null)); } set { m_Material = value; } }
		public int sortingOrder { get; set; }
	}
	public partial class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public partial class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}
	public partial class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
	}

	public partial class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float mass { get; set; }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		/// <summary>
		/// The velocity changes at once and a mass below 1 counts as 1 in this stub, unlike Unity,
		/// which applies the force during the next physics step with the body's real mass.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force / Math.Max(mass, 1f) : force * Time.fixedDeltaTime / Math.Max(mass, 1f); }
	}

	public partial class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public int cullingMask { get; set; }
		public float depth { get; set; }
		public float farClipPlane { get; set; }
		public bool orthographic { get; set; }
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float orthographicSize { get; set; }
		public Camera() { cullingMask = -1; orthographicSize = 1f; farClipPlane = 1000f; }
		// Orthographic mapping: the screen's height spans 2 * orthographicSize world units around the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float u = 2f * orthographicSize / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * u, (p.y - Screen.height / 2f) * u, p.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
	}

	public partial class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get; set; }
		public float time { get; set; }
		bool m_Playing;
		float m_Started;
		// A source that does not loop stops once its clip has played (on the unscaled clock, as sound is).
		public bool isPlaying { get { return m_Playing && m_Clip != null && (loop || Time.unscaledTime - m_Started < m_Clip.length); } }
		public void Play() { m_Playing = m_Clip != null; m_Started = Time.unscaledTime; time = 0f; }
		public void Stop() { m_Playing = false; time = 0f; }
	}

	public partial class AudioClip : Object
	{
		public bool isReadyToPlay { get { return true; } }
		// Every clip here is a blank one (no sound file is decoded): it lasts one second.
		public float length { get { return 1f; } }
	}

	public partial class AnimationState
	{
		public string name { get; internal set; }
		public float time;
	}
	public partial class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		string m_Playing;
		/// <summary>
		/// A name with no state gets a new state here, unlike Unity, which gives null for a clip
		/// the Animation does not have.
		/// </summary>
		public AnimationState this[string name] { get { AnimationState s; if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState { name = name }; return s; } }
		/// <summary>
		/// Returns true for any name, unlike Unity, which returns false when no clip of that name
		/// exists.
		/// </summary>
		public bool Play(string name) { m_Playing = name; this[name].time = 0f; return true; }
		public void Stop() { m_Playing = null; }
		public IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
	}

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
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get { return m_Playing; } }
		public bool isPaused { get { return m_Paused; } }
		public ParticleSystem() { duration = 1f; maxParticles = 1000; startColor = Color.white; startLifetime = 1f; startSpeed = 1f; }
		IEnumerable<ParticleSystem> Tree(bool withChildren) { return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { p.m_Playing = true; p.m_Paused = false; p.time = 0f; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) if (p.m_Playing) { p.m_Playing = false; p.m_Paused = true; } }
		// Without rendering, a looping system is alive while it plays; a one-shot one until its duration has passed.
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) if (p.m_Playing && (p.loop || p.time < p.duration + p.startLifetime)) return true; return false; }
	}

	public partial class GUIElement : Behaviour { }
	public partial class GUIText : GUIElement
	{
		public string text { get; set; }
	}

	public partial class Texture : Object
	{
		[SerializeField] internal int m_Width = 1, m_Height = 1;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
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
	}

	public partial class Sprite : Object
	{
		[SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
		public Rect rect { get { return m_Rect; } }
	}

	public partial class Shader : Object
	{
	}

	public partial class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; mainTextureScale = Vector2.one; }
		/// <summary>
		/// Only the shader is taken from the source here, unlike Unity, which copies all of the
		/// source material's properties.
		/// </summary>
		public Material(Material source) : this(source != null ? source.shader : null) { }
		internal Material() : this((Shader)null) { }
		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }
		internal override Object CloneAsset() { Material m = new Material(this); m.mainTextureOffset = mainTextureOffset; m.mainTextureScale = mainTextureScale; return m; }
	}

	public partial class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return WWW.Decode(m_Bytes); } }
		public override string ToString() { return text; }
	}
}
