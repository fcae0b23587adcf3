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
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	// A clip is a name that plays for its length in game time: `length` (1 s by default) unless `clips`
	// ("name:seconds,name:seconds") names another; the default clip is `clip`.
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

		public bool Play() { return Play(clip); }
		public bool Play(string animation)
		{
			if (string.IsNullOrEmpty(animation)) return false;
			m_playing = animation;
			m_mode = wrapMode;
			m_end = Engine.s_time + GetClipLength(animation);
			return true;
		}

		public bool IsPlaying(string name)
		{
			if (m_playing == null || m_playing != name) return false;
			if (m_mode == WrapMode.Loop || m_mode == WrapMode.PingPong || m_mode == WrapMode.ClampForever) return true;
			return Engine.s_time < m_end - 1e-6;
		}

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
		public bool playOnAwake = true;

		public void Play() { }
		public void Stop() { }
	}

	// materials: one instance per renderer, named "<shared name> (Instance)". A prefab line may name
	// the shared ones: `MeshRenderer materials="a,b"` (setting materials sets the shared list).
	public class Renderer : Component
	{
		internal bool m_enabled = true;
		Material[] m_shared;
		[NonSerialized] Material[] m_instances;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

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
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		[NonSerialized] Vector3[] m_positions = new Vector3[0];
		[NonSerialized] float m_startWidth = 1f, m_endWidth = 1f;

		public void SetVertexCount(int count) { Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public void SetWidth(float start, float end) { m_startWidth = start; m_endWidth = end; }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		CancelOnInput = 2,
		Hidden = 3
	}

	public enum FullScreenMovieScalingMode
	{
		None = 0,
		AspectFit = 1,
		AspectFill = 2,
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
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// imported by the game, none of its types used
	internal static class GameCenterPlaceholder { }
}
