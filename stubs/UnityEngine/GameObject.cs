// Stand-in for UnityEngine.GameObject: names, active flags, component list, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		// false for the templates that Resources.Load makes: they stay out of the scene
		internal bool m_inScene;
		Transform m_transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			if (inScene) Engine.AddToScene(this);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public Transform transform { get { return m_transform; } }

		public bool activeSelf { get { return m_activeSelf; } }

		// A template (out of the scene) is never active in the hierarchy.
		public bool activeInHierarchy { get { return m_inScene && !m_destroyed && ActiveChain; } }

		internal bool ActiveChain
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.gameObject.m_activeSelf) return false;
				return true;
			}
		}

		// Unity 4 name of the old flag
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			if (m_inScene) Engine.RefreshTree(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// ---- components

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		internal void CollectInChildren<T>(Type type, bool includeInactive, List<T> list, bool root)
		{
			if (m_destroyed) return;
			if (!includeInactive && !(root ? ActiveChain : m_activeSelf)) return;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
			foreach (Transform ch in m_transform.m_children.ToArray())
				ch.gameObject.CollectInChildren(type, includeInactive, list, false);
		}

		public T GetComponentInChildren<T>()
		{
			List<T> list = new List<T>();
			CollectInChildren(typeof(T), false, list, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(typeof(T), includeInactive, list, true);
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// Only the first type named by each RequireComponent attribute is added here. Unity
			// also adds the second and third types the attribute can name.
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (m_inScene)
			{
				Engine.Register(c);
				Engine.Refresh(c);
			}
			return c;
		}

		// The type is looked up by its simple name in every loaded assembly (game, NGUI, engine).
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t))
			{
				Debug.LogError("AddComponent asking for invalid type '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}

		// ---- messages

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		// ---- finding

		// Only objects active in the scene are found. "/a/b" starts at a root object; "a/b" finds b under any a.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name[0] == '/')
			{
				string[] parts = name.Substring(1).Split('/');
				foreach (GameObject root in Engine.RootList())
				{
					if (root.name != parts[0] || !root.activeInHierarchy) continue;
					GameObject found = Walk(root, parts, 1);
					if (found != null) return found;
				}
				return null;
			}
			string[] segs = name.Split('/');
			foreach (GameObject go in Engine.AllSceneObjects())
			{
				if (go.name != segs[0] || !go.activeInHierarchy) continue;
				GameObject found = Walk(go, segs, 1);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject Walk(GameObject go, string[] parts, int i)
		{
			if (i == parts.Length) return go;
			foreach (Transform ch in go.transform.m_children)
			{
				if (ch.gameObject.m_destroyed || ch.name != parts[i] || !ch.gameObject.activeInHierarchy) continue;
				GameObject r = Walk(ch.gameObject, parts, i + 1);
				if (r != null) return r;
			}
			return null;
		}
	}
}
