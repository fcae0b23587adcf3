// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke, print, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal object m_wait;        // WWW, AsyncOperation or Coroutine waited on
		internal float m_until;        // WaitForSeconds
		internal int m_frame;          // not resumed before this frame
		internal string m_name;        // the method's name, for a coroutine started by name
		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		public bool isDone { get { return m_done; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		// As in Unity, only a coroutine started by name can be stopped by name.
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Messages.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			Coroutine co = Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, m, value == null ? null : new object[] { value }));
			if (co != null) co.m_name = methodName;
			return co;
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
	}

	// SendMessage/BroadcastMessage and the lookup of message methods by name (cached per type).
	internal static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly object s_lock = new object();

		// The methods of that name, private or public, declared on the type or its bases (nearest first).
		public static MethodInfo[] Methods(Type type, string name)
		{
			lock (s_lock)
			{
				Dictionary<string, MethodInfo[]> byName;
				if (!s_cache.TryGetValue(type, out byName)) { byName = new Dictionary<string, MethodInfo[]>(); s_cache[type] = byName; }
				MethodInfo[] ms;
				if (byName.TryGetValue(name, out ms)) return ms;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
				ms = list.ToArray();
				byName[name] = ms;
				return ms;
			}
		}

		public static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			foreach (MethodInfo m in Methods(type, name))
				if (m.GetParameters().Length == paramCount) return m;
			return null;
		}

		// Picks the method a message with (or without) an argument goes to.
		static MethodInfo Pick(Type type, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(type, name);
			if (ms.Length == 0) return null;
			if (hasValue && value != null)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) return m;
				}
			if (hasValue && value == null)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && !ps[0].ParameterType.IsValueType) return m;
				}
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 0) return m;
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 1) return m;
			return null;
		}

		// Calls the method on every component of the object that has it; true when one had it.
		// As in Unity, an inactive object gets no messages (disabled scripts do).
		public static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			bool any = false;
			if (go.m_destroyed || !go.activeInHierarchy) return false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = Pick(c.GetType(), name, value, hasValue);
				if (m == null) continue;
				any = true;
				object[] args = null;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1)
				{
					object v = value;
					if (v != null && !ps[0].ParameterType.IsInstanceOfType(v))
					{
						try { v = ps[0].ParameterType.IsEnum ? Enum.ToObject(ps[0].ParameterType, v) : Convert.ChangeType(v, ps[0].ParameterType); }
						catch (Exception) { Debug.LogError("SendMessage " + name + " has a wrong parameter type (" + c.GetType().Name + ")"); continue; }
					}
					if (v == null && ps[0].ParameterType.IsValueType) v = Activator.CreateInstance(ps[0].ParameterType);
					args = new object[] { v };
				}
				Engine.Call(c, m, args);
			}
			return any;
		}

		public static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = Deliver(go, name, value, hasValue);
			if (!any && options == SendMessageOptions.RequireReceiver) NoReceiver(go, name);
		}

		public static void NoReceiver(GameObject go, string name)
		{
			Debug.LogError("SendMessage " + name + " has no receiver! (object " + go.name + ")");
		}
	}
}
