// Stand-in for the Unity engine: sound, animation, particles, cameras, lights, terrain and
// textures. Nothing is heard or drawn; each keeps the state that a caller can read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A blank clip: a name and a length.
	/// </summary>
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>
	/// A clip plays for its length, or until Stop when looping; one-shots play beside it.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		private double _playsUntil = double.NegativeInfinity;
		private double _oneShotsUntil = double.NegativeInfinity;

		/// <summary>
		/// The clip of the latest one-shot.
		/// </summary>
		public AudioClip lastOneShot { get; private set; }

		public bool isPlaying { get { return Time.time < _playsUntil || Time.time < _oneShotsUntil; } }

		public void Play()
		{
			_playsUntil = loop ? double.PositiveInfinity : Time.time + clip.length;
		}

		public void Stop()
		{
			_playsUntil = double.NegativeInfinity;
			_oneShotsUntil = double.NegativeInfinity;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			lastOneShot = oneShot;
			_oneShotsUntil = Math.Max(_oneShotsUntil, Time.time + oneShot.length);
		}
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, float> _values = new Dictionary<string, float>();

		public void SetBool(string name, bool value) { _values[name] = value ? 1 : 0; }
		public void SetFloat(string name, float value) { _values[name] = value; }

		/// <summary>
		/// No state machine consumes it here, so a trigger stays set.
		/// </summary>
		public void SetTrigger(string name) { _values[name] = 1; }

		public bool GetBool(string name) { return GetFloat(name) != 0; }

		public float GetFloat(string name)
		{
			_values.TryGetValue(name, out float value);
			return value;
		}
	}

	/// <summary>
	/// Plays from Play until Stop; a system that does not loop stops by itself after its duration.
	/// </summary>
	public class ParticleSystem : Component
	{
		public float duration = 5;
		public bool loop = true;
		private float _startTime;
		private bool _playing;

		public bool isPlaying { get { return _playing && (loop || Time.time < _startTime + duration); } }

		public void Play()
		{
			_playing = true;
			_startTime = Time.time;
		}

		public void Stop()
		{
			_playing = false;
		}

		public bool IsAlive()
		{
			return isPlaying;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float fieldOfView = 60;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Terrain : Behaviour
	{
		public bool drawHeightmap = true;
		public bool drawTreesAndFoliage = true;
	}

	public class Texture : Object
	{
		/// <summary>
		/// Counts the uploads of the texture's pixels (Apply).
		/// </summary>
		public uint updateCount { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private Color32[] _pixels;

		public Texture2D(int width, int height)
		{
			_pixels = new Color32[width * height];
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != _pixels.Length)
			{
				throw new ArgumentException("SetPixels32 takes " + _pixels.Length + " colours, not " + colors.Length);
			}
			Array.Copy(colors, _pixels, colors.Length);
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])_pixels.Clone();
		}

		public void Apply()
		{
			updateCount++;
		}
	}

	public class Material : Object
	{
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

		public void SetTexture(string name, Texture value) { _textures[name] = value; }

		public Texture GetTexture(string name)
		{
			_textures.TryGetValue(name, out Texture value);
			return value;
		}
	}

	public class Renderer : Component
	{
		private Material _material;

		/// <summary>
		/// This renderer's own material instance.
		/// </summary>
		public Material material { get { return _material ?? (_material = new Material()); } }
	}
}
