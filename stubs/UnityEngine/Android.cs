// Stand-in for Unity's Java bridge (AndroidJavaClass/AndroidJavaObject, AndroidJNI): calls go to C# stand-ins registered per Java class name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The C# side of one Java class (stubs/Android registers these).
	public interface IJavaClass
	{
		object CallStatic(string method, object[] args);
		object Call(AndroidJavaObject self, string method, object[] args);
		object GetStatic(string field);
	}

	public static class AndroidJava
	{
		static readonly Dictionary<string, IJavaClass> s_classes = new Dictionary<string, IJavaClass>();

		public static void Register(string className, IJavaClass impl)
		{
			lock (s_classes) s_classes[className] = impl;
		}

		public static IJavaClass Find(string className)
		{
			lock (s_classes)
			{
				IJavaClass impl;
				return s_classes.TryGetValue(className, out impl) ? impl : null;
			}
		}

		// The Java side answering the game: GameObject.Find(objectName).SendMessage(method, text), run on
		// the main loop in the next frame (callable from any thread).
		public static void UnitySendMessage(string objectName, string method, string text)
		{
			Engine.Post(delegate
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null) { Debug.LogError("UnitySendMessage: no object " + objectName + " for " + method); return; }
				go.SendMessage(method, text, SendMessageOptions.RequireReceiver);
			});
		}

		internal static T As<T>(object value)
		{
			if (value == null) return default(T);
			if (value is T) return (T)value;
			return (T)Convert.ChangeType(value, typeof(T));
		}

		internal static string Describe(string className, string method, object[] args)
		{
			string s = className + "." + method + "(";
			if (args != null)
				for (int i = 0; i < args.Length; i++) s += (i > 0 ? ", " : "") + (args[i] != null ? args[i].ToString() : "null");
			return s + ")";
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string m_className;

		/// <summary>
		/// The arguments are ignored and no Java object is made, unlike Unity, whose constructor
		/// creates a Java instance with them.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { m_className = className; }

		/// <summary>
		/// Does nothing here; Unity's Dispose releases the Java reference.
		/// </summary>
		public void Dispose() { }

		public void Call(string methodName, params object[] args) { DoCall(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { DoCallStatic(methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return AndroidJava.As<ReturnType>(DoCallStatic(methodName, args)); }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			IJavaClass impl = AndroidJava.Find(m_className);
			if (impl == null) { Debug.Log("AndroidJavaObject: no stand-in for " + m_className + "." + fieldName); return default(FieldType); }
			return AndroidJava.As<FieldType>(impl.GetStatic(fieldName));
		}

		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }

		object DoCall(string methodName, object[] args)
		{
			IJavaClass impl = AndroidJava.Find(m_className);
			if (impl == null) { Debug.Log("AndroidJavaObject: no stand-in for " + AndroidJava.Describe(m_className, methodName, args)); return null; }
			return impl.Call(this, methodName, args);
		}

		object DoCallStatic(string methodName, object[] args)
		{
			IJavaClass impl = AndroidJava.Find(m_className);
			if (impl == null) { Debug.Log("AndroidJavaClass: no stand-in for " + AndroidJava.Describe(m_className, methodName, args)); return null; }
			return impl.CallStatic(methodName, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public struct jvalue
	{
		public byte b;
		public char c;
		public short s;
		public double d;
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// Returns IntPtr.Zero without calling anything, unlike Unity, which runs the Java method
		/// through JNI.
		/// </summary>
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
	}

	public static class AndroidJNIHelper
	{
		/// <summary>
		/// Gives an array of the right length with every field left zero, unlike Unity, which
		/// converts each argument into it.
		/// </summary>
		public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args != null ? args.Length : 0]; }
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { return IntPtr.Zero; }
	}
}
