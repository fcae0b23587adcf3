// Stand-in for UnityEngine.Object (names, Unity's null for destroyed objects, Destroy, Instantiate) and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;

		string m_name = "";
		int m_id = System.Threading.Interlocked.Increment(ref s_nextId);
		internal bool m_destroyed;
		internal bool m_keepOnLoad;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return CompareBaseObjects(this, o as Object); }
		public override int GetHashCode() { return m_id; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		static bool CompareBaseObjects(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an && bn) return true;
			if (an || bn) return false;
			return ReferenceEquals(a, b);
		}

		// Unity's null: a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { return CompareBaseObjects(a, b); }
		public static bool operator !=(Object a, Object b) { return !CompareBaseObjects(a, b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Destruction takes effect at the end of the frame.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
			else target.m_keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		// Used by Instantiate for things that are not objects of the scene (materials, textures...).
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_id = System.Threading.Interlocked.Increment(ref s_nextId);
			copy.m_destroyed = false;
			copy.m_keepOnLoad = false;
			return copy;
		}
	}

	// Instantiate: clones a GameObject tree, copies each component's fields and points the references
	// that lead inside the original tree at their clones.
	internal static class Cloner
	{
		public static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcComp != null) srcGo = srcComp.gameObject;
			if (srcGo == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(srcGo, null, map, pairs);
			clone.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

			Transform t = clone.transform;
			if (placed)
			{
				t.localPosition = position;
				t.localRotation = rotation;
			}
			else
			{
				// a clone of an object in the scene keeps its world place
				Transform st = srcGo.transform;
				if (st.parent != null && srcGo.m_inScene)
				{
					t.localPosition = st.position;
					t.localRotation = st.rotation;
					t.localScale = st.lossyScale;
				}
			}
			Engine.AddToScene(clone);
			Engine.RefreshTree(clone);
			if (srcComp != null) return (Object)map[srcComp];
			return clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform ch in st.m_children.ToArray())
				if (!ch.gameObject.m_destroyed) CloneTree(ch.gameObject, t, map, pairs);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
			for (Type ty = src.GetType(); ty != null && ty != typeof(Behaviour) && ty != typeof(Component) && ty != typeof(MonoBehaviour) && ty != typeof(Object); ty = ty.BaseType)
			{
				foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
#pragma warning disable SYSLIB0050
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral) continue;
#pragma warning restore SYSLIB0050
					object v = f.GetValue(src);
					object nv;
					if (!TryCopyValue(v, f.FieldType, map, 0, out nv)) continue;
					f.SetValue(dst, nv);
				}
			}
		}

		// Returns false for values that Unity does not carry over (dictionaries, delegates, plain classes):
		// the clone keeps what its constructor gave.
		static bool TryCopyValue(object v, Type declared, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null) return true;
			Type vt = v.GetType();
			if (v is Object)
			{
				object m;
				if (map.TryGetValue(v, out m)) result = m;
				return true;
			}
			if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return true;
			if (depth > 7) return false;
			if (vt.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return true;
				Array na = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (TryCopyValue(a.GetValue(i), vt.GetElementType(), map, depth + 1, out e)) na.SetValue(e, i);
				}
				result = na;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList nl = (IList)Activator.CreateInstance(vt);
				Type et = vt.GetGenericArguments()[0];
				foreach (object item in src)
				{
					object e;
					nl.Add(TryCopyValue(item, et, map, depth + 1, out e) ? e : null);
				}
				result = nl;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && !typeof(IDictionary).IsAssignableFrom(vt))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(vt);
				for (Type ty = vt; ty != null && ty != typeof(object); ty = ty.BaseType)
				{
					foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object fv;
						if (TryCopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out fv)) f.SetValue(copy, fv);
						else f.SetValue(copy, f.GetValue(v));
					}
				}
				result = copy;
				return true;
			}
			return false;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
