// Stand-in for Unity's Input (one pointer the host moves), Screen and Camera (one plain orthographic projection).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
	}

	public struct Touch
	{
		internal Vector2 m_Position;
		internal TouchPhase m_Phase;

		public Vector2 position { get { return m_Position; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	// The host queues pointer events between frames; each frame takes the moves and at most one press or
	// release, so a press and its release never fall in the same frame.
	public static class Input
	{
		internal enum EventKind { Down, Up, MoveBy, MoveTo }

		struct PointerEvent
		{
			public EventKind kind;
			public GameObject over;
			public Vector2 delta;
		}

		static readonly Queue<PointerEvent> s_events = new Queue<PointerEvent>();
		internal static GameObject s_over;
		internal static Vector2 s_pos;
		internal static bool s_pressed;
		static bool s_down, s_up, s_moved;
		static Vector2 s_lastPos;

		internal static void Queue(EventKind kind, GameObject over, Vector2 delta)
		{
			lock (s_events) s_events.Enqueue(new PointerEvent { kind = kind, over = over, delta = delta });
		}

		internal static void ResetState()
		{
			lock (s_events) s_events.Clear();
			s_over = null;
			s_pos = Vector2.zero;
			s_pressed = s_down = s_up = s_moved = false;
		}

		internal static void BeginFrame()
		{
			s_lastPos = s_pos;
			lock (s_events)
			{
				while (s_events.Count > 0)
				{
					PointerEvent e = s_events.Peek();
					if ((e.kind == EventKind.Down || e.kind == EventKind.Up) && (s_down || s_up)) break;
					s_events.Dequeue();
					switch (e.kind)
					{
						case EventKind.Down:
							if (e.over != null) { s_over = e.over; s_pos = Camera.ScreenPointOf(e.over); }
							if (!s_pressed) { s_pressed = true; s_down = true; }
							break;
						case EventKind.Up:
							if (s_pressed) { s_pressed = false; s_up = true; }
							break;
						case EventKind.MoveBy:
							s_pos += e.delta;
							s_over = null;
							break;
						case EventKind.MoveTo:
							s_over = e.over;
							if (e.over != null) s_pos = Camera.ScreenPointOf(e.over);
							break;
					}
				}
			}
			s_moved = s_pos != s_lastPos;
		}

		internal static void EndFrame()
		{
			s_down = false;
			s_up = false;
		}

		public static Vector3 mousePosition { get { return new Vector3(s_pos.x, s_pos.y, 0f); } }

		public static bool GetMouseButton(int button) { return button == 0 && s_pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }

		// One touch while the finger is down, and in the frame it lifts (phase Ended).
		public static int touchCount { get { return s_pressed || s_up ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
			Touch t = new Touch();
			t.m_Position = s_pos;
			t.m_Phase = s_down ? TouchPhase.Began : (s_up ? TouchPhase.Ended : (s_moved ? TouchPhase.Moved : TouchPhase.Stationary));
			return t;
		}
	}

	public static class Screen
	{
		static int s_sleep = SleepTimeout.SystemSetting;
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get { return s_sleep; } set { s_sleep = value; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// One plain projection for every camera: orthographic along the camera's own axes; the screen centre is
	// the camera's position, and orthographicSize world units make half the screen height.
	// ScreenPointToRay gives a ray from that point along the camera's forward (+z when not rotated).
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// Camera.main: the first enabled Camera, active in the scene, on an object tagged "MainCamera" or
		// named "Main Camera"/"MainCamera"; if there is none, the first enabled active Camera.
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (GameObject go in Engine.AllSceneObjects())
				{
					if (!go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera" || go.name == "Main Camera" || go.name == "MainCamera") return c;
					if (any == null) any = c;
				}
				return any;
			}
		}

		float Scale { get { return Screen.height / (2f * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			float s = Scale;
			return new Vector3(Screen.width * 0.5f + Vector3.Dot(d, t.right) * s, Screen.height * 0.5f + Vector3.Dot(d, t.up) * s, Vector3.Dot(d, t.forward));
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Transform t = transform;
			float s = Scale;
			return t.position + t.right * ((p.x - Screen.width * 0.5f) / s) + t.up * ((p.y - Screen.height * 0.5f) / s) + t.forward * p.z;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 sp = WorldToScreenPoint(p);
			return new Vector3(sp.x / Screen.width, sp.y / Screen.height, sp.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
		}

		internal static Vector2 ScreenPointOf(GameObject go)
		{
			Camera c = main;
			if (c == null) return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			Vector3 sp = c.WorldToScreenPoint(go.transform.position);
			return new Vector2(sp.x, sp.y);
		}
	}
}
