// Stand-in for Unity's physics queries: colliders and a Raycast that hits the object under the host's pointer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		static readonly string[] s_names = new string[32];

		static LayerMask()
		{
			s_names[0] = "Default";
			s_names[1] = "TransparentFX";
			s_names[2] = "Ignore Raycast";
			s_names[4] = "Water";
			// The game's own layers (its project settings are not in src): CARD is 9, the layer of the
			// battle's card mask (512); the tutorial's card mask is 9, 11 and 13; TEMPCARD lies outside it.
			s_names[9] = "CARD";
			s_names[11] = "TUTORIAL";
			s_names[12] = "TEMPCARD";
			s_names[13] = "TUTORIALHIGHLIGHT";
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < 32; i++)
				if (s_names[i] == layerName) return i;
			return -1;
		}
	}

	public class Collider : Component
	{
		internal bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;

		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
	}

	// A ray hits the active object with an enabled collider, on a layer of the mask, whose screen point
	// (Camera.main) is nearest to the ray's screen point, within HitRadius pixels; the object the host put
	// the pointer over (or its nearest ancestor with a collider) wins when the ray starts at the pointer.
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static float HitRadius = 40f;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Raycast(ray, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			List<RaycastHit> hits = Hits(ray, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		static Collider Usable(GameObject go, int layerMask)
		{
			if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) return null;
			Collider c = go.GetComponent<Collider>();
			return c != null && c.enabled ? c : null;
		}

		// The hits, best first.
		static List<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> result = new List<RaycastHit>();
			Camera cam = Camera.main;
			if (cam == null) return result;
			Vector3 o = cam.WorldToScreenPoint(ray.origin);
			Vector2 origin = new Vector2(o.x, o.y);

			Collider preferred = null;
			if (Input.s_over != null && (Input.s_pos - origin).sqrMagnitude < 1f)
			{
				for (Transform t = Input.s_over.transform; t != null && preferred == null; t = t.parent)
					preferred = Usable(t.gameObject, layerMask);
			}

			List<KeyValuePair<float, Collider>> found = new List<KeyValuePair<float, Collider>>();
			foreach (GameObject go in Engine.AllSceneObjects())
			{
				Collider c = Usable(go, layerMask);
				if (c == null) continue;
				Vector3 sp = cam.WorldToScreenPoint(go.transform.position);
				float d = (new Vector2(sp.x, sp.y) - origin).magnitude;
				if (c == preferred) d = -1f;
				else if (d > HitRadius) continue;
				float along = Vector3.Dot(go.transform.position - ray.origin, ray.direction);
				if (!float.IsInfinity(maxDistance) && Math.Abs(along) > maxDistance) continue;
				found.Add(new KeyValuePair<float, Collider>(d, c));
			}
			found.Sort((a, b) => a.Key.CompareTo(b.Key));
			foreach (KeyValuePair<float, Collider> p in found)
			{
				RaycastHit h = new RaycastHit();
				h.m_Collider = p.Value;
				h.m_Point = p.Value.transform.position;
				h.m_Normal = -ray.direction;
				h.m_Distance = Math.Abs(Vector3.Dot(h.m_Point - ray.origin, ray.direction));
				result.Add(h);
			}
			return result;
		}
	}
}
