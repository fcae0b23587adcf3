// Stand-in for the Unity player loop: the host API (Engine) that the Player and the tests step, plus Time and Debug.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// one frame of game time
		public const float FrameTime = 1f / 30f;
		public const float FixedTime = 0.02f;

		public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		static string s_dataPath;
		public static string DataPath
		{
			get
			{
				if (s_dataPath == null) s_dataPath = Path.Combine(AppContext.BaseDirectory, "data");
				Directory.CreateDirectory(s_dataPath);
				return s_dataPath;
			}
			set { s_dataPath = value; }
		}

		public static readonly List<string> Exceptions = new List<string>();
		public static event Action<string> LogWritten;
		public static bool Quiet;

		// ---- scene state
		static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
		static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
		static string s_pendingLevel;
		static AsyncOperation s_pendingLevelOp;
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		internal static double s_time;
		internal static double s_fixedTime;
		internal static float s_deltaTime = FrameTime;
		internal static int s_frame;
		internal static bool s_inFixed;

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float repeat;
		}

		public static IEnumerable<GameObject> RootObjects
		{
			get
			{
				foreach (GameObject go in s_roots.ToArray())
					if (!go.m_destroyed) yield return go;
			}
		}

		// ---- host API

		public static void Reset()
		{
			foreach (GameObject go in s_roots.ToArray()) DestroyNow(go);
			s_roots.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			Action dummy;
			while (s_posted.TryDequeue(out dummy)) { }
			s_pendingLevel = null;
			s_pendingLevelOp = null;
			s_time = 0;
			s_fixedTime = 0;
			s_deltaTime = FrameTime;
			s_frame = 0;
			lock (Exceptions) Exceptions.Clear();
			Resources.ClearCache();
			Input.ResetState();
		}

		internal static int s_inflight;

		// Runs an action on the main loop at the start of the next frame (thread-safe).
		public static void Post(Action a) { s_posted.Enqueue(a); }

		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			double end = s_time + maxSeconds;
			while (s_time < end - 1e-6)
			{
				if (done()) return true;
				Step();
			}
			return done();
		}

		// One frame: posted actions, input, Start, FixedUpdate (0..n), Update, Invoke, coroutines, LateUpdate,
		// then the end-of-frame destroys and level load.
		public static void Step()
		{
			s_frame++;
			// a WWW request made in the last frame has its answer by now (up to 10 s of waiting)
			System.Threading.SpinWait.SpinUntil(() => System.Threading.Volatile.Read(ref s_inflight) == 0, 10000);
			Action a;
			int posted = s_posted.Count;
			while (posted-- > 0 && s_posted.TryDequeue(out a))
			{
				try { a(); }
				catch (Exception ex) { ReportException(ex); }
			}
			Input.BeginFrame();

			// Game time advances by exactly FrameTime each frame, however long the frame really
			// took, unlike Unity, where deltaTime is the measured time between frames.
			double dt = FrameTime;
			s_time += dt;
			s_deltaTime = (float)dt;
			RunStarts();

			s_deltaTime = FixedTime;
			s_inFixed = true;
			while (s_fixedTime + FixedTime <= s_time + 1e-7)
			{
				s_fixedTime += FixedTime;
				RunMessage("FixedUpdate");
			}
			s_inFixed = false;

			s_deltaTime = (float)dt;
			RunMessage("Update");
			RunInvokes();
			RunCoroutines();
			RunMessage("LateUpdate");
			EndOfFrame();
			Input.EndFrame();
		}

		// A host's input between frames (the Player's click) stands for input read in the last frame's Update:
		// the destroys and the level load it asks for take effect now, at that frame's end, before the next frame.
		public static void EndInput() { EndOfFrame(); }

		// ---- the pointer (one finger / mouse)

		public static void PointerDown(GameObject over) { Input.Queue(Input.EventKind.Down, over, Vector2.zero); }
		public static void PointerMoveBy(Vector2 screenDelta) { Input.Queue(Input.EventKind.MoveBy, null, screenDelta); }
		public static void PointerMoveTo(GameObject over) { Input.Queue(Input.EventKind.MoveTo, over, Vector2.zero); }
		public static void PointerUp() { Input.Queue(Input.EventKind.Up, null, Vector2.zero); }

		// what the pointer is over (null after a move by a delta)
		public static GameObject PointerTarget { get { return Input.s_over; } }

		// ---- internals: scene membership

		internal static IEnumerable<GameObject> RootList() { return s_roots.ToArray(); }

		// Every object of the scene, depth first from the roots.
		internal static List<GameObject> AllSceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject r in s_roots.ToArray()) Collect(r, list);
			return list;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			if (go.m_destroyed) return;
			list.Add(go);
			foreach (Transform ch in go.transform.m_children) Collect(ch.gameObject, list);
		}

		internal static void AddToScene(GameObject go)
		{
			MarkInScene(go);
			if (go.transform.m_parent == null && !s_roots.Exists(x => ReferenceEquals(x, go))) s_roots.Add(go);
		}

		static void MarkInScene(GameObject go)
		{
			go.m_inScene = true;
			foreach (Component c in go.m_components) Register(c);
			foreach (Transform ch in go.transform.m_children) MarkInScene(ch.gameObject);
		}

		internal static void Register(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && c.m_gameObject.m_inScene && !s_behaviours.Exists(x => ReferenceEquals(x, mb))) s_behaviours.Add(mb);
		}

		internal static void ParentChanged(Transform t, Transform old)
		{
			GameObject go = t.gameObject;
			if (go == null) return;
			if (!go.m_inScene)
			{
				if (t.m_parent != null && t.m_parent.gameObject.m_inScene) { MarkInScene(go); RefreshTree(go); }
				return;
			}
			if (t.m_parent == null) { if (!s_roots.Exists(x => ReferenceEquals(x, go))) s_roots.Add(go); }
			else s_roots.RemoveAll(x => ReferenceEquals(x, go));
			RefreshTree(go);
		}

		// Sends Awake/OnEnable/OnDisable as the object's active state now asks.
		internal static void RefreshTree(GameObject go)
		{
			List<Component> all = new List<Component>();
			CollectComponents(go, all);
			foreach (Component c in all) Refresh(c);
		}

		static void CollectComponents(GameObject go, List<Component> list)
		{
			if (go.m_destroyed) return;
			list.AddRange(go.m_components);
			foreach (Transform ch in go.transform.m_children) CollectComponents(ch.gameObject, list);
		}

		internal static void Refresh(Component c)
		{
			if (c.m_destroyed || c.m_gameObject == null || !c.m_gameObject.m_inScene) return;
			bool active = c.m_gameObject.activeInHierarchy;
			if (active && !c.m_awoken)
			{
				c.m_awoken = true;
				CallMessage(c, "Awake");
				if (c.m_destroyed) return;
				active = c.m_gameObject.activeInHierarchy;
			}
			Behaviour b = c as Behaviour;
			if (b == null) return;
			bool want = active && b.m_enabled;
			if (want && !b.m_enableSent)
			{
				b.m_enableSent = true;
				CallMessage(b, "OnEnable");
			}
			else if (!want && b.m_enableSent)
			{
				b.m_enableSent = false;
				CallMessage(b, "OnDisable");
			}
			if (!active && b is MonoBehaviour) StopAllCoroutines((MonoBehaviour)b);
		}

		// ---- destroying

		internal static void QueueDestroy(Object obj, float t)
		{
			s_destroys.Add(new KeyValuePair<Object, double>(obj, s_time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<Component> comps = new List<Component>();
				CollectComponents(go, comps);
				foreach (Component c in comps)
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.m_enableSent && !c.m_destroyed) { b.m_enableSent = false; CallMessage(b, "OnDisable"); }
				}
				foreach (Component c in comps)
					if (c.m_awoken && !c.m_destroyed && c.m_gameObject.m_inScene) CallMessage(c, "OnDestroy");
				MarkDestroyed(go);
				Transform t = go.transform;
				if (t.m_parent != null) { t.m_parent.m_children.RemoveAll(x => ReferenceEquals(x, t)); t.m_parent = null; }
				s_roots.RemoveAll(x => ReferenceEquals(x, go));
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				Behaviour b = comp as Behaviour;
				if (b != null && b.m_enableSent) { b.m_enableSent = false; CallMessage(b, "OnDisable"); }
				if (comp.m_awoken) CallMessage(comp, "OnDestroy");
				comp.m_destroyed = true;
				if (comp.m_gameObject != null) comp.m_gameObject.m_components.RemoveAll(x => ReferenceEquals(x, comp));
				if (comp is MonoBehaviour) ForgetBehaviour((MonoBehaviour)comp);
				return;
			}
			obj.m_destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components)
			{
				c.m_destroyed = true;
				if (c is MonoBehaviour) ForgetBehaviour((MonoBehaviour)c);
			}
			foreach (Transform ch in go.transform.m_children) MarkDestroyed(ch.gameObject);
		}

		static void ForgetBehaviour(MonoBehaviour mb)
		{
			StopAllCoroutines(mb);
			s_invokes.RemoveAll(e => e.owner == (object)mb);
		}

		static void EndOfFrame()
		{
			for (int guard = 0; guard < 100 && s_destroys.Count > 0; guard++)
			{
				List<KeyValuePair<Object, double>> due = s_destroys.FindAll(p => p.Value <= s_time + 1e-7);
				if (due.Count == 0) break;
				s_destroys.RemoveAll(p => p.Value <= s_time + 1e-7);
				foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
			}
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_done);

			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				AsyncOperation op = s_pendingLevelOp;
				s_pendingLevel = null;
				s_pendingLevelOp = null;
				foreach (GameObject go in s_roots.ToArray())
					if (!go.m_keepOnLoad) DestroyNow(go);
				s_behaviours.RemoveAll(b => b.m_destroyed);
				Action build;
				if (SceneBuilders.TryGetValue(level, out build))
				{
					try { build(); }
					catch (Exception ex) { ReportException(ex); }
				}
				else Debug.LogError("Level '" + level + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				if (op != null) { op.m_progress = 1f; op.m_done = true; }
			}
		}

		internal static AsyncOperation LoadLevel(string name)
		{
			AsyncOperation op = new AsyncOperation();
			// LoadLevelAsync reports 0.9 at once, and the scene is then built in one go at this
			// frame's end, when the operation is marked done, unlike Unity, which loads the scene
			// in the background over later frames.
			op.m_progress = 0.9f;
			s_pendingLevel = name;
			s_pendingLevelOp = op;
			return op;
		}

		// ---- message calls

		internal static void CallMessage(Component c, string name)
		{
			MethodInfo m = Messages.FindMethod(c.GetType(), name, 0);
			if (m == null) return;
			object r = Call(c, m, null);
			IEnumerator e = r as IEnumerator;
			if (e != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, e);
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception ex)
			{
				ReportException(ex);
				return null;
			}
		}

		public static void ReportException(Exception ex)
		{
			while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
			string text = ex.GetType().FullName + ": " + ex.Message + "\n" + ex.StackTrace;
			lock (Exceptions) Exceptions.Add(text);
			Debug.LogError(text);
		}

		internal static void WriteLog(string line)
		{
			if (!Quiet)
			{
				lock (Exceptions) Console.WriteLine(line);
			}
			Action<string> h = LogWritten;
			if (h != null) h(line);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_started || !mb.m_awoken || mb.m_destroyed || !mb.m_enabled || !mb.m_gameObject.activeInHierarchy) continue;
				mb.m_started = true;
				CallMessage(mb, "Start");
			}
		}

		static void RunMessage(string name)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (!mb.m_started || mb.m_destroyed || !mb.m_enabled || !mb.m_gameObject.activeInHierarchy) continue;
				MethodInfo m = Messages.FindMethod(mb.GetType(), name, 0);
				if (m != null) Call(mb, m, null);
			}
		}

		// ---- Invoke

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = mb, name = name, due = s_time + time, repeat = repeat });
		}

		// A due call waits while its object is inactive.
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.due > s_time + 1e-7) continue;
				if (e.owner.m_destroyed) { s_invokes.Remove(e); continue; }
				if (!e.owner.m_gameObject.activeInHierarchy) continue;
				if (e.repeat > 0f) e.due += e.repeat;
				else s_invokes.Remove(e);
				MethodInfo m = Messages.FindMethod(e.owner.GetType(), e.name, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called."); continue; }
				Call(e.owner, m, null);
			}
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (mb.m_destroyed || mb.m_gameObject == null || !mb.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (mb.m_gameObject != null ? mb.m_gameObject.name : "") + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = mb;
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopAllCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == (object)mb) co.m_done = true;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == (object)mb && co.m_name == name) co.m_done = true;
		}

		static void Advance(Coroutine co)
		{
			co.m_wait = null;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { ReportException(ex); co.m_done = true; return; }
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { co.m_done = true; ResumeWaiters(co); return; }
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.m_stack.Push(nested); continue; }
				// Null, WaitForEndOfFrame and WaitForFixedUpdate are not told apart here: each
				// resumes in the next frame's coroutine pass after Update, while Unity resumes the
				// last two at the end of this frame and after the next FixedUpdate.
				co.m_frame = s_frame + 1;
				co.m_until = 0f;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) co.m_until = (float)(s_time + ws.m_Seconds);
				else if (y is WWW || y is AsyncOperation || y is Coroutine) co.m_wait = y;
				return;
			}
		}

		// A coroutine waiting on one that just ended goes on in the same frame.
		static void ResumeWaiters(Coroutine done)
		{
			if (s_frame == 0) return;
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_wait != done) continue;
				MonoBehaviour mb = co.m_owner;
				if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) continue;
				if (Ready(co)) Advance(co);
			}
		}

		static bool Ready(Coroutine co)
		{
			if (s_frame < co.m_frame) return false;
			if (co.m_until > 0f && s_time + 1e-6 < co.m_until) return false;
			object w = co.m_wait;
			if (w == null) return true;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				MonoBehaviour mb = co.m_owner;
				if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
				if (Ready(co)) Advance(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---- type lookup by simple name (game, NGUI, engine)

		public static Type FindType(string name)
		{
			lock (s_types)
			{
				Type t;
				if (s_types.TryGetValue(name, out t)) return t;
				Type best = Search(name);
				if (best == null && LoadReferenced()) best = Search(name);
				if (best == null && LoadBaseDirectory()) best = Search(name);
				if (best != null) s_types[name] = best;
				return best;
			}
		}

		// Loads the assemblies that loaded ones reference (NGUI before any of its types was touched).
		static bool LoadReferenced()
		{
			bool any = false;
			HashSet<string> loaded = new HashSet<string>();
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) loaded.Add(asm.GetName().Name);
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic) continue;
				foreach (AssemblyName an in asm.GetReferencedAssemblies())
				{
					if (loaded.Contains(an.Name) || an.Name.StartsWith("System") || an.Name.StartsWith("Microsoft") || an.Name == "netstandard" || an.Name == "mscorlib") continue;
					loaded.Add(an.Name);
					try { Assembly.Load(an); any = true; }
					catch (Exception) { }
				}
			}
			return any;
		}

		// Loads the program's own assemblies from its folder (a host may name the game's types only by name).
		static bool LoadBaseDirectory()
		{
			bool any = false;
			HashSet<string> loaded = new HashSet<string>();
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) loaded.Add(asm.GetName().Name);
			string[] files;
			try { files = Directory.GetFiles(AppContext.BaseDirectory, "*.dll"); }
			catch (Exception) { return false; }
			foreach (string file in files)
			{
				string n = Path.GetFileNameWithoutExtension(file);
				if (loaded.Contains(n) || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n.StartsWith("testhost") || n.StartsWith("NuGet") || n == "netstandard" || n == "mscorlib") continue;
				try { Assembly.Load(new AssemblyName(n)); any = true; }
				catch (Exception) { }
			}
			return any;
		}

		static Type Search(string name)
		{
			Type best = null;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic) continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException ex) { types = ex.Types; }
				foreach (Type ty in types)
				{
					if (ty == null || ty.Name != name) continue;
					if (best == null || (typeof(Object).IsAssignableFrom(ty) && !typeof(Object).IsAssignableFrom(best))) best = ty;
				}
			}
			return best;
		}
	}

	public static class Time
	{
		public static float time { get { return Engine.s_inFixed ? (float)Engine.s_fixedTime : (float)Engine.s_time; } }
		public static float deltaTime { get { return Engine.s_deltaTime; } }
		public static int frameCount { get { return Engine.s_frame; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here; in Unity it is true only in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Engine.WriteLog(message != null ? message.ToString() : "Null"); }
		public static void LogWarning(object message) { Engine.WriteLog("Warning: " + (message != null ? message.ToString() : "Null")); }
		public static void LogError(object message) { Engine.WriteLog("Error: " + (message != null ? message.ToString() : "Null")); }
		public static void LogException(Exception exception) { Engine.ReportException(exception); }
	}
}
