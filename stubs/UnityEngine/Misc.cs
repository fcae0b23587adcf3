// Stand-in for Unity's Animation (clips that play for a set time), AudioSource (silent), renderers, GUI and Handheld.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	// A clip is a name that plays for its length in game time: `length` (1 s by default) unless `clips`
	// ("name:seconds,name:seconds") or SetClipLength names another; the default clip is `clip`.
	// Once/Default clips stop at their end; Loop, PingPong and ClampForever play until stopped.
	// Play stops the clip that played before. Prefab line: `Animation clip="openingcredit" length=2`.
	public class Animation : Behaviour
	{
		public string clip = "";
		public float length = 1f;
		public string clips = "";
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;

		[NonSerialized] string m_playing;
		[NonSerialized] double m_end;
		[NonSerialized] WrapMode m_mode;

		public float GetClipLength(string name)
		{
			if (!string.IsNullOrEmpty(clips))
				foreach (string part in clips.Split(','))
				{
					int c = part.LastIndexOf(':');
					if (c > 0 && part.Substring(0, c).Trim() == name)
						return float.Parse(part.Substring(c + 1).Trim(), CultureInfo.InvariantCulture);
				}
			return length;
		}

		public void SetClipLength(string name, float seconds)
		{
			string entry = name + ":" + seconds.ToString("R", CultureInfo.InvariantCulture);
			clips = string.IsNullOrEmpty(clips) ? entry : clips + "," + entry;
		}

		public bool Play() { return Play(clip); }
		public bool Play(PlayMode mode) { return Play(clip); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public bool Play(string animation)
		{
			if (string.IsNullOrEmpty(animation)) return false;
			m_playing = animation;
			m_mode = wrapMode;
			m_end = Engine.s_time + GetClipLength(animation);
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public bool IsPlaying(string name)
		{
			if (m_playing == null || m_playing != name) return false;
			if (m_mode == WrapMode.Loop || m_mode == WrapMode.PingPong || m_mode == WrapMode.ClampForever) return true;
			return Engine.s_time < m_end - 1e-6;
		}

		public bool isPlaying { get { return m_playing != null && IsPlaying(m_playing); } }

		public void Stop() { m_playing = null; }
		public void Stop(string name) { if (m_playing == name) m_playing = null; }

		void OnEnable()
		{
			if (playAutomatically && m_playing == null && !string.IsNullOrEmpty(clip)) Play();
		}
	}

	// Silent: keeps its settings; isPlaying until Stop, or until a non-looping clip's length has passed.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool playOnAwake = true;

		[NonSerialized] bool m_playing;
		[NonSerialized] double m_end;

		public bool isPlaying { get { return m_playing && (loop || Engine.s_time < m_end); } }

		public void Play()
		{
			m_playing = true;
			m_end = Engine.s_time + (clip != null ? clip.length : 0f);
		}
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }

		void Awake()
		{
			if (playOnAwake && clip != null) Play();
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	// materials: one instance per renderer, named "<shared name> (Instance)". A prefab line may name
	// the shared ones: `MeshRenderer materials="a,b"` (setting materials sets the shared list).
	public class Renderer : Component
	{
		internal bool m_enabled = true;
		Material[] m_shared;
		[NonSerialized] Material[] m_instances;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool castShadows;
		public bool receiveShadows;
		public int sortingOrder;

		Material[] Shared
		{
			get
			{
				if (m_shared == null)
				{
					Material m = new Material();
					m.name = "Default-Material";
					m_shared = new Material[] { m };
				}
				return m_shared;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])Shared.Clone(); }
			set { m_shared = value; m_instances = null; }
		}

		public Material sharedMaterial
		{
			get { return Shared.Length > 0 ? Shared[0] : null; }
			set { Shared[0] = value; m_instances = null; }
		}

		public Material[] materials
		{
			get
			{
				if (m_instances == null)
				{
					Material[] shared = Shared;
					m_instances = new Material[shared.Length];
					for (int i = 0; i < shared.Length; i++)
					{
						if (shared[i] == null) continue;
						Material m = new Material(shared[i]);
						m.name = shared[i].name + " (Instance)";
						m_instances[i] = m;
					}
				}
				return (Material[])m_instances.Clone();
			}
			set { sharedMaterials = value; }
		}

		public Material material
		{
			get { Material[] ms = materials; return ms.Length > 0 ? ms[0] : null; }
			set { if (m_instances == null) { Material[] unused = materials; } m_instances[0] = value; }
		}

		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool isVisible { get { return m_enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		[NonSerialized] Vector3[] m_positions = new Vector3[0];
		[NonSerialized] float m_startWidth = 1f, m_endWidth = 1f;

		public void SetVertexCount(int count) { Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public void SetWidth(float start, float end) { m_startWidth = start; m_endWidth = end; }
		public void SetColors(Color start, Color end) { }
		public int vertexCount { get { return m_positions.Length; } }
		public Vector3 GetPosition(int index) { return m_positions[index]; }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static Color color = Color.white;
		public static int depth;
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3
	}

	public enum FullScreenMovieScalingMode
	{
		None = 0,
		AspectFit = 1,
		AspectFill = 2,
		Fill = 3
	}

	public static class Handheld
	{
		// Returns at once: there is no movie to show.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
			return true;
		}
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
		}
		public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
		public static void Vibrate() { }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// imported by the game, none of its types used
	internal static class GameCenterPlaceholder { }
}
