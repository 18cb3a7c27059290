// Stand-in for the Unity engine: what draws or sounds. Each holds its state and draws or plays nothing,
// except that a playing AudioSource's time advances with the frames and stops at its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public Shader shader;
		public int renderQueue;

		public Material() { }

		public Material(Material source)
		{
			color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale; shader = source.shader; name = source.name;
			foreach (var p in source.props) props[p.Key] = p.Value;
		}

		public Material(Shader shader) { this.shader = shader; }

		public void SetFloat(string n, float v) { props[n] = v; }
		public float GetFloat(string n) { object v; return props.TryGetValue(n, out v) && v is float f ? f : 0f; }
		public void SetColor(string n, Color c) { if (n == "_Color") color = c; else props[n] = c; }
		public Color GetColor(string n) { object v; return n == "_Color" ? color : props.TryGetValue(n, out v) && v is Color c ? c : Color.clear; }
		public bool HasProperty(string n) { return true; }
		public void SetTextureOffset(string n, Vector2 offset) { if (n == "_MainTex") mainTextureOffset = offset; else props[n] = offset; }
	}

	public class Sprite : Object
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public Texture2D texture;
		public Vector2 pivot;
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class Renderer : Component
	{
		internal bool _enabled = true;
		Material _material;
		public int sortingOrder;
		public string sortingLayerName = "Default";

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		public bool isVisible { get { return _enabled && gameObject.activeInHierarchy; } }

		public Material material
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}

		public Material sharedMaterial { get { return material; } set { material = value; } }

		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }

		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextAlignment { Left, Center, Right }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Font : Object { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
		public int fontSize;
		public float lineSpacing = 1f;
		public float offsetZ;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public FontStyle fontStyle;
		public Font font;
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity;
			public Color32 color;
			public float lifetime, startLifetime, size, rotation;
		}

		internal readonly List<Particle> live = new List<Particle>();
		bool playing = true;
		public float emissionRate = 10f;
		public Color startColor = Color.white;
		public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, playbackSpeed = 1f, duration = 5f;
		public bool enableEmission = true, loop = true, playOnAwake = true;

		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing && live.Count == 0; } }
		public int particleCount { get { return live.Count; } }

		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { live.Clear(); }
		public void Clear(bool withChildren) { live.Clear(); }
		public void Simulate(float t) { }

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				live.Add(new Particle { position = transform.position, color = startColor, lifetime = startLifetime, startLifetime = startLifetime, size = startSize });
		}

		public int GetParticles(Particle[] particles)
		{
			int n = System.Math.Min(particles.Length, live.Count);
			for (int i = 0; i < n; i++) particles[i] = live[i];
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			live.Clear();
			for (int i = 0; i < size && i < particles.Length; i++) live.Add(particles[i]);
		}

		internal void Tick(float dt)
		{
			for (int i = live.Count - 1; i >= 0; i--)
			{
				Particle p = live[i];
				p.lifetime -= dt;
				if (p.lifetime <= 0f) live.RemoveAt(i); else live[i] = p;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public int samples, frequency = 44100, channels = 1;

		/// <summary>A silent clip of the given length (the host's placeholder for missing sound).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, panStereo;
		public bool loop, mute, playOnAwake = true, ignoreListenerPause;
		internal bool playing, paused;
		public float time;

		public bool isPlaying { get { return playing && !paused; } }

		public void Play() { playing = clip != null; paused = false; time = 0f; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { playing = false; paused = false; time = 0f; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }

		internal void Tick(float dt)
		{
			if (!playing || paused || clip == null) return;
			time += dt * Mathf.Abs(pitch);
			if (time >= clip.length)
			{
				if (loop && clip.length > 0f) time %= clip.length;
				else { playing = false; time = 0f; }
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;
		public bool Play() { return true; }
		public bool Play(string n) { return true; }
		public void Stop() { }
	}
}
