// Stand-in for the Unity engine: what draws or sounds. Each holds its state and draws or plays nothing,
// except that a playing AudioSource's time advances with the frames and stops at its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;

		public Material() { }

		public Material(Material source)
		{
			color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; name = source.name;
			foreach (var p in source.props) props[p.Key] = p.Value;
		}

		public void SetFloat(string n, float v) { props[n] = v; }
		public float GetFloat(string n) { object v; return props.TryGetValue(n, out v) && v is float f ? f : 0f; }
		public void SetColor(string n, Color c) { if (n == "_Color") color = c; else props[n] = c; }
		public void SetTextureOffset(string n, Vector2 v) { if (n == "_MainTex") mainTextureOffset = v; else props[n] = v; }
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		internal bool _enabled = true;
		Material _material;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		public Material material
		{
			// Unlike Unity, which gives a per-renderer copy of the shared material, this stub
			// hands out a new default Material on the first read when none was set.
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}

		/// <summary>
		/// This stub builds the bounds from the transform's position and lossy scale, unlike Unity,
		/// which measures the mesh or sprite actually drawn.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public float lifetime, rotation;
		}

		internal readonly List<Particle> live = new List<Particle>();
		bool playing = true;
		public float emissionRate = 10f;
		public Color startColor = Color.white;
		public float startSpeed = 5f, startLifetime = 5f;
		public bool enableEmission = true, loop = true;

		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return live.Count; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { live.Clear(); }

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				live.Add(new Particle { position = transform.position, lifetime = startLifetime });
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

		/// <summary>A silent clip of the given length (the host's placeholder for missing sound).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute;
		internal bool playing;
		public float time;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = clip != null; time = 0f; }
		public void Stop() { playing = false; time = 0f; }
		/// <summary>
		/// This stub's PlayOneShot has an empty body and changes no state, unlike Unity, which
		/// plays the clip scaled by volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { }

		internal void Tick(float dt)
		{
			if (!playing || clip == null) return;
			time += dt * Mathf.Abs(pitch);
			if (time >= clip.length)
			{
				if (loop && clip.length > 0f) time %= clip.length;
				else { playing = false; time = 0f; }
			}
		}
	}
}
