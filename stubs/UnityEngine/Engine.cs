// Stand-in for the Unity engine's player loop, which the host drives: scene loading, Awake/Start/
// Update, coroutines, messages by name, Instantiate's copy and end-of-frame destruction. Unity is
// not available here; this does the engine's part that this project's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>While true, new GameObjects are assets (prefabs): not in the scene, never awake.</summary>
		public static bool MakingAssets;
		/// <summary>Real seconds one frame stands for.</summary>
		public static float FrameStep = 1f / 30f;
		public static int Frame { get; private set; }
		/// <summary>Where logs, prints and errors go.</summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>Script exceptions caught by the loop, as Unity logs and survives them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static bool loading;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		/// <summary>Empties the world and the engine's state, for a new start in the same process.</summary>
		public static void Reset()
		{
			scene.Clear(); destroyQueue.Clear(); coroutines.Clear(); Errors.Clear();
			Resources.assets.Clear();
			Camera.cameras.Clear();
			Time.Reset();
			Input.EndFrame();
			Application.quitting = false;
			Frame = 0;
		}

		/// <summary>Builds a scene as Unity loads one: every object exists before any Awake runs.</summary>
		public static void LoadScene(Action build)
		{
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject g in scene.ToList())
				if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Awake(c);
		}

		/// <summary>Every active object of the scene, in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return scene.Where(g => g.activeInHierarchy); } }

		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
				.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
			return types[name] = t;
		}

		internal static void Added(Component c)
		{
			if (!loading && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Awake(c);
		}
		internal static void Activated(GameObject g)
		{
			if (loading || g.isAsset) return;
			foreach (GameObject o in g.Hierarchy(false).ToList())
				foreach (Component c in o.components.ToList()) Awake(c);
		}
		internal static void Deactivated(GameObject g)
		{
			foreach (Coroutine c in coroutines) if (!c.owner.gameObject.activeInHierarchy) c.done = true;
		}
		static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake", null, false);
		}

		/// <summary>Runs one frame: Start, physics, Update, coroutines, animation, destruction.</summary>
		public static void Step()
		{
			Time.Advance(FrameStep);
			List<MonoBehaviour> all = Objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in all)
				if (!b.started && Live(b) && b.enabled && !b.destroyQueued)
				{
					b.started = true;
					Call(b, "Start", null, false);
				}
			// The physics step runs here before FixedUpdate, and FixedUpdate then runs exactly
			// once per frame, just ahead of Update. Unity runs FixedUpdate zero or more times per
			// frame on its fixed timestep and runs the physics step after each call.
			Physics.Step();
			foreach (MonoBehaviour b in all)
				if (b.started && Live(b) && b.enabled)
				{
					Call(b, "FixedUpdate", null, false);
					Call(b, "Update", null, false);
				}
			// After Update this loop goes straight to coroutines and never sends LateUpdate, which
			// Unity calls on each behaviour once every Update of the frame is done.
			foreach (Coroutine c in coroutines.ToList()) Resume(c);
			coroutines.RemoveAll(c => c.done);
			foreach (Animation a in Objects.SelectMany(g => g.components).OfType<Animation>().ToList())
				a.Advance(Time.deltaTime);
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			Input.EndFrame();
			Frame++;
		}

		static bool Live(Component b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (GameObject x in g.Hierarchy(true).ToList())
				{
					foreach (Component c in x.components) c.destroyed = true;
					x.destroyed = true;
					scene.Remove(x);
				}
				if (g.transform.parentValue != null) g.transform.parentValue.children.Remove(g.transform);
			}
			else if (o is Component)
			{
				Component c = (Component)o;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
			foreach (Coroutine c in coroutines) if (c.owner.destroyed) c.done = true;
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				if (found.Length > 0) break;
			}
			return methods[key] = found;
		}

		/// <summary>Calls the named method as Unity does; one returning IEnumerator runs as a coroutine.
		/// Returns that coroutine (a finished one for any other method), or null when the behaviour has none.</summary>
		internal static Coroutine Call(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			MethodInfo[] ms = Methods(b.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? hasArg : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				?? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms[0];
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { arg };
			Coroutine finished = new Coroutine { owner = b, done = true };
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); return finished; }
			IEnumerator routine = result as IEnumerator;
			return routine != null ? b.StartCoroutine(routine) : finished;
		}

		/// <summary>
		/// Send reports nothing when no behaviour on the object has the method, whereas Unity's
		/// SendMessage logs a missing-receiver error by default.
		/// </summary>
		internal static void Send(GameObject g, string name, object arg)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed) Call(b, name, arg, arg != null);
		}

		internal static void Fail(Exception e)
		{
			Errors.Add(e);
			// Every exception is kept in Errors, but only the first one with a given type and
			// stack trace is logged; Unity logs each occurrence to the console.
			if (Errors.Count(x => x.GetType() == e.GetType() && x.StackTrace == e.StackTrace) == 1)
				Log("[error] " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
		}

		// ---- coroutines ----

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			// An inactive or destroyed owner gets an already finished coroutine and no message.
			// For an inactive game object, Unity refuses to start the coroutine and logs an error.
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { c.done = true; return c; }
			coroutines.Add(c);
			MoveNext(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			if (c.done) return;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			if (Frame < c.resumeFrame) return;
			object w = c.wait;
			if (w is WaitForSeconds && Time.time < ((WaitForSeconds)w).until) return;
			if (w is Coroutine && !((Coroutine)w).done) return;
			if (w is WWW && !((WWW)w).isDone) return;
			MoveNext(c);
		}

		static void MoveNext(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Fail(e); c.done = true; return; }
			if (!more) { c.done = true; return; }
			object w = c.routine.Current;
			if (w is WaitForSeconds) ((WaitForSeconds)w).until = Time.time + ((WaitForSeconds)w).seconds;
			if (w is IEnumerator) w = c.owner.StartCoroutine((IEnumerator)w);
			c.wait = w;
			c.resumeFrame = Frame + 1;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> p in map.ToList())
				if (p.Key is Component) CopyFields((Component)p.Key, (Component)p.Value, map);
			foreach (KeyValuePair<Object, Object> p in map.ToList())
				if (p.Key is Component) ((Component)p.Value).Copied((Component)p.Key);
			root.name = source.name + "(Clone)";
			if (position.HasValue) { root.transform.localPosition = position.Value; root.transform.localRotation = rotation.Value; }
			if (!root.isAsset && root.activeInHierarchy) Activated(root);
			return comp != null ? map[comp] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.activeSelfValue = src.activeSelfValue;
			map[src] = g;
			foreach (Component c in src.components.Where(x => !x.destroyed))
			{
				Component copy = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObjectValue = g;
				if (!(c is Transform)) g.components.Add(copy);
				map[c] = copy;
			}
			if (parent != null) { g.transform.parentValue = parent; parent.children.Add(g.transform); }
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					// Non-public fields of script types are never copied, so a private field
					// marked SerializeField keeps its initializer value in the clone; Unity's
					// Instantiate copies such fields.
					if (!engineType && !f.IsPublic) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			System.Array a = v as System.Array;
			if (a != null)
			{
				System.Array copy = (System.Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Other reference values, such as lists or plain class instances, are shared between
			// the clone and the original here; Unity's Instantiate gives the clone its own
			// serialized copies of them.
			return v;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int resumeFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		/// <summary>Runs the named method; one returning IEnumerator runs as a coroutine.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			Coroutine c = Engine.Call(this, methodName, value, value != null);
			if (c == null) Debug.LogError("Coroutine '" + methodName + "' couldn't be started");
			return c ?? new Coroutine { owner = this, done = true };
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
