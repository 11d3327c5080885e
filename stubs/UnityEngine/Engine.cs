// Stand-in for Unity's player loop: the scene, script messages, coroutines, Invoke, frames and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;
	}

	/// <summary>
	/// The frame loop that Unity runs: the host builds scenes through SceneBuilder and calls Step.
	/// </summary>
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		/// <summary>Builds the named scene's objects; set by the host.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Runs once a frame after Update; plug-ins that poll (Photon) hook in here.</summary>
		public static readonly List<Action> frameHooks = new List<Action>();
		public static int frameCount;
		public static string loadedLevel;
		internal static string pendingLevel;
		internal static bool quit;
		public static bool QuitRequested { get { return quit; } }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static List<MonoBehaviour> pendingAwake;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

		/// <summary>Empties the scene and the clock; tests call it before each run.</summary>
		public static void Reset()
		{
			foreach (GameObject g in roots.Where(r => !r.isPrefab).ToList()) DestroyNow(g);
			roots.Clear(); destroyQueue.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); frameHooks.Clear();
			Time.time = 0; Time.timeScale = 1; frameCount = 0; pendingLevel = null; loadedLevel = null; quit = false;
			Input.Clear();
		}

		/// <summary>While a scene or prefab is built, Awake waits until its fields are wired.</summary>
		public static void BeginBuild() { pendingAwake = new List<MonoBehaviour>(); }
		public static void EndBuild()
		{
			List<MonoBehaviour> list = pendingAwake;
			pendingAwake = null;
			foreach (MonoBehaviour mb in list)
				if (!mb.gameObject.isPrefab && mb.gameObject.activeInHierarchy && !mb.awoken) AwakeOne(mb);
		}
		/// <summary>Takes the object out of the scene: it is kept as a prefab for Resources and Instantiate.</summary>
		public static void MakePrefab(GameObject g)
		{
			if (!(g.transform.parent_ is null)) g.transform.parent = null;
			roots.Remove(g);
			SetPrefab(g, true);
		}
		internal static void SetPrefab(GameObject g, bool value)
		{
			g.isPrefab = value;
			foreach (Transform c in g.transform.children) SetPrefab(c.gameObject, value);
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			var stack = new Stack<GameObject>(roots.Where(r => !r.isPrefab && !r.destroyed).Reverse());
			while (stack.Count > 0)
			{
				GameObject g = stack.Pop();
				yield return g;
				for (int i = g.transform.children.Count - 1; i >= 0; i--)
					if (!g.transform.children[i].destroyed) stack.Push(g.transform.children[i].gameObject);
			}
		}
		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (type == typeof(GameObject)) return AllObjects().Where(g => g.activeInHierarchy).ToList();
			return AllObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>()).ToList();
		}
		static List<MonoBehaviour> Behaviours()
		{
			return AllObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled && m.awoken && !m.destroyed).ToList();
		}

		// ---------------------------------------------------------------- messages
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = m;
			return m;
		}
		/// <summary>Calls the named method, private ones included, passing the argument when it takes one.</summary>
		public static object Send(object target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return null;
			int n = m.GetParameters().Length;
			object[] pass = n == 0 ? null : args.Take(n).ToArray();
			try { return m.Invoke(target, pass); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}
		/// <summary>Sends the message to every script on the object, as GameObject.SendMessage does.</summary>
		public static void SendToObject(GameObject g, string name, params object[] args)
		{
			// A script without the method is skipped without a message, while Unity's
			// GameObject.SendMessage by default logs an error when no script on the object has it.
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed && mb.awoken) Send(mb, name, args);
		}

		// ---------------------------------------------------------------- lifecycle
		internal static void Created(MonoBehaviour mb)
		{
			if (pendingAwake != null) { pendingAwake.Add(mb); return; }
			if (!mb.gameObject.isPrefab && mb.gameObject.activeInHierarchy) AwakeOne(mb);
		}
		static void AwakeOne(MonoBehaviour mb)
		{
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				Send(mb, "OnEnable");
				pendingStart.Add(mb);
			}
		}
		internal static void Activate(GameObject g)
		{
			if (g.isPrefab || pendingAwake != null) return;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.destroyed || !g.activeInHierarchy) continue;
				if (!mb.awoken) AwakeOne(mb);
				else if (mb.enabled)
				{
					Send(mb, "OnEnable");
					if (!mb.started) pendingStart.Add(mb);
				}
			}
			foreach (Transform c in g.transform.children.ToList())
				if (c.gameObject.activeSelf_) Activate(c.gameObject);
		}
		internal static void Deactivate(GameObject g)
		{
			if (g.isPrefab) return;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.awoken && mb.enabled && !mb.destroyed) Send(mb, "OnDisable");
				coroutines.RemoveAll(c => c.owner == mb);
			}
			foreach (Transform c in g.transform.children.ToList())
				if (c.gameObject.activeSelf_) Deactivate(c.gameObject);
		}
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToList()) DestroyNow(c.gameObject);
				bool active = g.activeInHierarchy;
				foreach (Component c in g.components.ToList()) DestroyComponent(c, active);
				g.destroyed = true;
				if (g.transform.parent_ is null) roots.Remove(g); else g.transform.parent_.children.Remove(g.transform);
			}
			else if (obj is Component comp) { DestroyComponent(comp, comp.gameObject.activeInHierarchy); comp.gameObject.components.Remove(comp); }
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (active && mb.enabled) Send(mb, "OnDisable");
				Send(mb, "OnDestroy");
			}
			c.destroyed = true;
			coroutines.RemoveAll(x => x.owner == c);
			invokes.RemoveAll(x => x.owner == c);
		}

		// ---------------------------------------------------------------- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Guard(() => Advance(co));
			return co;
		}
		static void Advance(Coroutine co)
		{
			co.waitFor = null;
			bool more = false;
			try { more = co.routine.MoveNext(); }
			finally { if (!more) { co.done = true; coroutines.Remove(co); } }
			if (!more) return;
			object y = co.routine.Current;
			co.waitFor = y;
			if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
			else if (y is IEnumerator nested) co.waitFor = StartCoroutine(co.owner, nested);
			co.resumeFrame = frameCount + 1;
		}
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.waitFor;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.resumeFrame > frameCount) return false;
			if (y is WaitForSeconds) return Time.time >= co.resumeAt - 1e-4f;
			if (y is Coroutine other) return other.done;
			if (y is WWW www) return www.isDone;
			return true;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
				if (coroutines.Contains(co) && !co.owner.destroyed && Ready(co, endOfFrame)) Guard(() => Advance(co));
		}

		// ---------------------------------------------------------------- Instantiate
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original is GameObject go ? go : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool building = pendingAwake != null;
			if (!building) pendingAwake = new List<MonoBehaviour>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			if (pos.HasValue) copy.transform.position = pos.Value;
			if (rot.HasValue) copy.transform.rotation = rot.Value;
			if (!building) EndBuild();
			return map[original];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, activeSelf_ = src.activeSelf_ };
			map[src] = g;
			map[src.transform] = g.transform;
			Transform t = g.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			if (parent != null) { roots.Remove(g); t.parent_ = parent; parent.children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component k = c.CloneRaw();
				k.gameObject_ = g;
				if (k is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				g.components.Add(k);
				map[c] = k;
				if (k is MonoBehaviour m2) pendingAwake.Add(m2);
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map);
			return g;
		}
		/// <summary>Points references into the original tree at the clone's own parts.</summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			// Generic lists are copied but their elements are not remapped, so a cloned list of
			// objects still points into the original tree, whereas Unity's Instantiate also remaps
			// references held in lists.
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						Array copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType) f.SetValue(c, Activator.CreateInstance(v.GetType(), list));
				}
		}

		// ---------------------------------------------------------------- frames
		/// <summary>One frame of FixedStep times Time.timeScale.</summary>
		public static void Step()
		{
			frameCount++;
			// Every frame lasts the same FixedStep scaled by Time.timeScale, and FixedUpdate runs
			// exactly once per frame, unlike Unity, where frame time varies and FixedUpdate may
			// run zero or several times in one frame.
			Time.deltaTime = FixedStep * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Guard(() => Send(mb, "FixedUpdate"));
			Guard(() => Physics.Simulate(Time.deltaTime));
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Guard(() => Send(mb, "Update"));
			foreach (Action hook in frameHooks.ToList()) Guard(hook);
			foreach (Invocation inv in invokes.Where(i => Time.time >= i.at - 1e-4f).ToList())
			{
				invokes.Remove(inv);
				if (!inv.owner.destroyed) Guard(() => Send(inv.owner, inv.method));
			}
			RunCoroutines(false);
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Guard(() => Send(mb, "LateUpdate"));
			RunCoroutines(true);
			Input.EndFrame();
			while (destroyQueue.Count > 0)
			{
				List<Object> list = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLevel != null) LoadNow();
		}
		/// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.Log(e); }
		}
		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }
		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour mb = pendingStart[0];
				pendingStart.RemoveAt(0);
				if (mb.started || !Live(mb)) continue;
				mb.started = true;
				Guard(() => Send(mb, "Start"));
			}
		}
		/// <summary>Destroys the scene's objects, then has the host build the named scene.</summary>
		public static void LoadNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject g in roots.Where(r => !r.isPrefab).ToList()) DestroyNow(g);
			pendingStart.Clear();
			loadedLevel = level;
			BeginBuild();
			SceneBuilder(level);
			EndBuild();
		}
	}
}
