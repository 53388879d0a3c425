// Stands in for the Unity engine's player loop: simulated frames (30 a second), the lifecycle calls
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause/Quit) made by reflection
// as Unity does, coroutines with their yield kinds, Invoke, deferred Destroy, Instantiate's copy and
// scene loads through builders that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Every frame is exactly this much unscaled time, however fast the host runs; Unity
		/// measures each real frame.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		internal static List<GameObject> s_roots = new List<GameObject>();
		static List<Behaviour> s_behaviours = new List<Behaviour>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<(MonoBehaviour mb, string name, double at)> s_invokes = new List<(MonoBehaviour, string, double)>();
		static List<Object> s_destroy = new List<Object>();
		static Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		static AsyncOperation s_load;
		static List<Component> s_building;
		static string s_loadName;
		static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		// double, so that long runs keep whole frames per second
		internal static double s_time, s_realTime;
		public static int frameCount { get; private set; }
		public static string activeScene { get; private set; } = "";
		/// <summary>Where an exception thrown by game code goes; the host prints it.</summary>
		public static Action<Exception> onException = e => Console.Error.WriteLine(e);

		/// <summary>Input the host sets: touch 0 held down, the back key for the next frame.</summary>
		public static bool touchDown;
		public static Vector2 touchPosition;
		public static bool backKey;

		public static void RegisterScene(string name, Action builder) { s_builders[name] = builder; }

		/// <summary>Opens a scene at once: what the engine does for the first scene.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in s_roots.ToArray())
				if (!go.m_keep)
					DestroyNow(go);
			activeScene = name;
			Build(s_builders[name]);
		}

		/// <summary>Runs a builder with Awake held back, as a scene is read in whole before its objects
		/// wake; then each component added wakes in the order it was added.</summary>
		public static void Build(Action builder)
		{
			s_building = new List<Component>();
			try
			{
				builder();
			}
			finally
			{
				List<Component> added = s_building;
				s_building = null;
				foreach (Component c in added)
					if (!c.m_destroyed && c.gameObject.activeInHierarchy)
						Activate(c);
			}
		}

		/// <summary>Game objects in hierarchy order (roots, each followed by its children).</summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject root in s_roots.ToArray())
				foreach (GameObject go in Walk(root))
					yield return go;
		}

		static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.m_children.ToArray())
				foreach (GameObject c in Walk(t.gameObject))
					yield return c;
		}

		/// <summary>Calls a lifecycle method if the component's type declares it.</summary>
		public static void Send(Component c, string method, params object[] args)
		{
			MethodInfo mi = Find(c.GetType(), method, args.Length);
			if (mi == null)
				return;
			try
			{
				if (mi.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				onException(e.InnerException);
			}
		}

		static MethodInfo Find(Type type, string method, int argc)
		{
			if (s_methods.TryGetValue((type, method), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == method && mi.GetParameters().Length == argc)
					{
						found = mi;
						break;
					}
				if (found != null)
					break;
			}
			s_methods[(type, method)] = found;
			return found;
		}

		internal static void Register(Behaviour b) { s_behaviours.Add(b); }

		/// <summary>Awake once, then OnEnable, for a component that has become active.</summary>
		internal static void Activate(Component c)
		{
			if (!(c is Behaviour b) || b.m_destroyed)
				return;
			if (s_building != null)
			{
				if (!s_building.Contains(c))
					s_building.Add(c);
				return;
			}
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Send(b, "Awake");
			}
			if (b.m_enabled && !b.m_onEnabled && b.gameObject.activeInHierarchy)
			{
				b.m_onEnabled = true;
				Send(b, "OnEnable");
			}
		}

		internal static void Deactivate(Behaviour b, bool stopCoroutines)
		{
			if (b.m_onEnabled)
			{
				b.m_onEnabled = false;
				Send(b, "OnDisable");
			}
			if (stopCoroutines && b is MonoBehaviour mb)
				StopCoroutines(mb);
		}

		internal static void ActiveChanged(GameObject go, bool before)
		{
			bool now = go.activeInHierarchy;
			if (now == before)
				return;
			foreach (GameObject o in Walk(go))
			{
				if (now && !o.activeInHierarchy)
					continue;
				foreach (Component c in o.m_components.ToArray())
				{
					if (now)
						Activate(c);
					else if (c is Behaviour b)
						Deactivate(b, true);
				}
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!s_destroy.Contains(obj))
				s_destroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
				{
					bool active = true;
					go.m_activeSelf = false;
					ActiveChanged(go, active);
				}
				foreach (GameObject o in Walk(go))
				{
					foreach (Component c in o.m_components)
					{
						if (c is Behaviour b && b.m_awoken)
							Send(b, "OnDestroy");
						Kill(c);
					}
					o.m_destroyed = true;
				}
				Transform t = go.transform;
				if (t.m_parent != null)
					t.m_parent.m_children.Remove(t);
				s_roots.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					Deactivate(b, true);
					if (b.m_awoken)
						Send(b, "OnDestroy");
				}
				c.gameObject.m_components.Remove(c);
				Kill(c);
			}
			else
				obj.m_destroyed = true;
		}

		static void Kill(Component c)
		{
			c.m_destroyed = true;
			if (c is Behaviour b)
				s_behaviours.Remove(b);
			if (c is MonoBehaviour mb)
				StopCoroutines(mb);
		}

		// ---------------------------------------------------------------- coroutines and Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, frame = frameCount };
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.owner == (object)owner)
					Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			s_coroutines.Remove(co);
		}

		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				onException(e);
				more = false;
			}
			if (!more)
			{
				Finish(co);
				return;
			}
			object y = co.routine.Current;
			co.wait = y;
			if (y is WaitForSeconds ws)
				co.until = s_time + ws.m_seconds;
			else if (y is WaitForSecondsRealtime wr)
				co.until = s_realTime + wr.m_seconds;
			else if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				co.wait = StartCoroutine(co.owner, nested);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.wait;
			if (y is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (y is WaitForSeconds)
				return s_time >= co.until - 1e-4;
			if (y is WaitForSecondsRealtime)
				return s_realTime >= co.until - 1e-4;
			if (y is Coroutine inner)
				return inner.done;
			if (y is AsyncOperation op)
				return op.isDone;
			if (y is CustomYieldInstruction cy)
				return !cy.keepWaiting;
			return co.frame < frameCount;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.done || !Ready(co, endOfFrame))
					continue;
				co.frame = frameCount;
				Step(co);
			}
		}

		internal static void Invoke(MonoBehaviour mb, string name, float delay)
		{
			s_invokes.Add((mb, name, s_time + delay));
		}

		// ---------------------------------------------------------------- frames
		/// <summary>Runs one frame: Start, Update, Invoke, coroutines, scene load, end of frame.</summary>
		public static void Frame()
		{
			frameCount++;
			s_time += 1.0 / 30.0 * Time.timeScale;
			s_realTime += 1.0 / 30.0;
			foreach (Behaviour b in s_behaviours.ToArray())
			{
				if (b.m_started || !b.m_enabled || b.m_destroyed || !b.gameObject.activeInHierarchy)
					continue;
				b.m_started = true;
				Send(b, "Start");
			}
			// Only Start and Update are sent each frame; Unity also calls FixedUpdate and
			// LateUpdate.
			foreach (Behaviour b in s_behaviours.ToArray())
				if (b.m_started && b.m_enabled && !b.m_destroyed && b.gameObject.activeInHierarchy)
					Send(b, "Update");
			foreach (var inv in s_invokes.ToArray())
			{
				if (inv.at > s_time + 1e-4)
					continue;
				s_invokes.Remove(inv);
				if (inv.mb != null)
					Send(inv.mb, inv.name);
			}
			RunCoroutines(false);
			ProcessLoad();
			RunCoroutines(true);
			FlushDestroy();
			backKey = false;
		}

		public static void FlushDestroy()
		{
			while (s_destroy.Count > 0)
			{
				Object o = s_destroy[0];
				s_destroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < n; i++)
				Frame();
		}

		/// <summary>Sends a call to every live behaviour, as Unity does for application events.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (Behaviour b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_awoken && b.gameObject.activeInHierarchy)
					Send(b, method, args);
		}

		internal static AsyncOperation BeginLoad(string name)
		{
			s_load = new AsyncOperation();
			s_loadName = name;
			return s_load;
		}

		static void ProcessLoad()
		{
			AsyncOperation op = s_load;
			if (op == null)
				return;
			if (op.m_progress < 0.9f)
			{
				// Progress climbs a fixed 0.3 a frame (0.3, 0.6, then 0.9 after three frames) and
				// the scene opens on the next frame if activation is allowed; Unity's progress
				// follows the real load.
				op.m_progress = Math.Min(0.9f, op.m_progress + 0.3f);
				return;
			}
			if (!op.allowSceneActivation)
				return;
			s_load = null;
			FlushDestroy();
			LoadScene(s_loadName);
			op.m_progress = 1f;
			op.m_done = true;
		}

		// ---------------------------------------------------------------- Instantiate
		/// <summary>Copies a game object with its children and components, as Instantiate does:
		/// references into the copied tree point at the copies, and the copy wakes when active.</summary>
		internal static GameObject CloneTree(GameObject src)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyObject(src, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Value is Component c)
					CopyFields((Component)kv.Key, c, map);
			s_roots.Add(copy);
			ActiveChanged(copy, false);
			return copy;
		}

		static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			map[src] = go;
			foreach (Component c in src.m_components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = go;
				go.m_components.Add(n);
				map[c] = n;
				if (n is Behaviour b)
				{
					b.m_enabled = ((Behaviour)c).m_enabled;
					Register(b);
				}
			}
			Transform t = go.transform, st = src.transform;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localRotation = st.localRotation;
			foreach (Transform child in st.m_children)
			{
				GameObject cc = CopyObject(child.gameObject, map);
				cc.transform.m_parent = t;
				t.m_children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour))
					break;
				// All instance fields are copied here, private ones included, whether or not they
				// carry SerializeField; Unity's Instantiate copies only serialized fields.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					if (f.IsInitOnly || !Copied(v))
						continue;
					f.SetValue(dst, Remap(v, map));
				}
			}
		}

		/// <summary>What Unity's serializer would carry over: values, strings, objects, arrays and lists.</summary>
		static bool Copied(object v)
		{
			if (v == null)
				return false;
			Type t = v.GetType();
			return t.IsValueType || v is string || v is Object || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				|| t.Assembly != typeof(object).Assembly && Attribute.IsDefined(t, typeof(SerializableAttribute)) && !(v is Delegate);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list)
					copy.Add(Remap(e, map));
				return copy;
			}
			return v;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		internal float m_seconds;
		public WaitForSecondsRealtime(float time) { m_seconds = time; }
		/// <summary>
		/// Always false here, unlike Unity, where it stays true until the real time has passed; the
		/// wait holds only because EngineLoop tests WaitForSecondsRealtime before
		/// CustomYieldInstruction in Ready and Step.
		/// </summary>
		public override bool keepWaiting { get { return false; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal float m_progress;
		internal bool m_done;
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_progress; } }
	}

	public class Time
	{
		/// <summary>
		/// A fixed 1/30 s times timeScale (about 0.0167 at timeScale 0.5); Unity's is the measured
		/// frame time.
		/// </summary>
		public static float deltaTime { get { return EngineLoop.FrameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return EngineLoop.FrameTime; } }
		public static float time { get { return (float)EngineLoop.s_time; } }
		/// <summary>
		/// Moves only when a frame runs, by 1/30 s; Unity's reads the real clock, so it also
		/// changes within a frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)EngineLoop.s_realTime; } }
		public static float timeScale { get; set; } = 1f;
	}
}

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineLoop.BeginLoad(sceneName); }
	}
}
