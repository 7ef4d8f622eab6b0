// Stand-in for the Unity player loop: scenes built in code by the host, Awake/Start/Update/
// FixedUpdate/LateUpdate/OnGUI, coroutines, Destroy and Instantiate, mouse-up-as-button, and the
// host calls that a player program or a test uses to drive it (options, frames, records, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		// Options the host sets before Reset / LoadScene.
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int screenWidth = 640, screenHeight = 960;
		public static string dataPath = "Data";
		public static bool offline;
		public static string webRoot;
		public static string prefsFile;
		public static string resourcesRoot = "Resources";
		public static int seed;
		public const float frameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> coroutines = new List<Routine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static bool building;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> records = new List<string>();
		static Dictionary<FieldInfo, object> staticSnapshot;
		static float fixedAccumulator;
		static Collider pressedCollider;

		public static IEnumerable<GameObject> SceneObjects { get { return objects.ToArray(); } }
		public static void Record(string line) { records.Add(line); }
		public static List<string> TakeRecords() { List<string> r = new List<string>(records); records.Clear(); return r; }
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Back to a fresh start of the program: no objects, time 0, the game's static fields as they
		// were at the first reset, PlayerPrefs read again from their file.
		public static void Reset()
		{
			foreach(GameObject g in objects) g.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			records.Clear();
			RestoreStatics();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			PlayerPrefs.Load();
			Random.rng = new System.Random(seed);
			fixedAccumulator = 0;
			pressedCollider = null;
		}

		static void RestoreStatics()
		{
			if(staticSnapshot == null)
			{
				staticSnapshot = new Dictionary<FieldInfo, object>();
				foreach(Type t in typeof(Runtime).Assembly.GetTypes())
				{
					if(t.Namespace == "UnityEngine" || t.IsGenericTypeDefinition || t.Name.StartsWith("<")) continue;
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if(!f.IsLiteral && !f.IsInitOnly) staticSnapshot[f] = Copy(f.GetValue(null));
					}
				}
				return;
			}
			foreach(KeyValuePair<FieldInfo, object> e in staticSnapshot) e.Key.SetValue(null, Copy(e.Value));
		}

		static object Copy(object v)
		{
			if(v is ArrayList) return new ArrayList((ArrayList)v);
			if(v is Array) return ((Array)v).Clone();
			return v;
		}

		internal static void AddToScene(GameObject g)
		{
			g.inScene = true;
			objects.Add(g);
		}

		public static GameObject MakePrefab(GameObject root)
		{
			foreach(GameObject g in root.transform.Tree())
			{
				g.inScene = false;
				objects.Remove(g);
			}
			return root;
		}

		// Builds the scene: every object and component first, then Awake on those of active objects.
		public static void LoadScene(string name)
		{
			int first = objects.Count;
			bool wasBuilding = building;
			building = true;
			try { scenes[name](); }
			finally { building = wasBuilding; }
			List<GameObject> created = objects.GetRange(first, objects.Count - first).FindAll(g => g.active);
			foreach(GameObject g in created) AwakeAll(g);
		}

		static void AwakeAll(GameObject g)
		{
			foreach(Component c in g.components.ToArray()) Awake(c);
		}

		internal static void AwakePending(GameObject g)
		{
			if(g.inScene && !building) AwakeAll(g);
		}

		internal static void Awake(Component c)
		{
			if(c.awoken || c.destroyed) return;
			c.awoken = true;
			if(c is MonoBehaviour) Invoke(c, "Awake", null);
		}

		// Runs a script's message, if it has one, as Unity does: an exception is logged and the
		// frame goes on.
		internal static void Invoke(Component c, string method, object arg)
		{
			MethodInfo m = Find(c.GetType(), method, arg != null);
			if(m == null) return;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if(r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			catch(TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				Record("error " + c.GetType().Name + "." + method + ": " + inner.GetType().Name + ": " + inner.Message + " " + FirstFrame(inner));
			}
		}

		static string FirstFrame(Exception e)
		{
			string s = e.StackTrace ?? string.Empty;
			int n = s.IndexOf('\n');
			return (n < 0 ? s : s.Substring(0, n)).Trim();
		}

		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static MethodInfo Find(Type t, string name, bool withArg)
		{
			string key = t.FullName + "." + name + withArg;
			MethodInfo m;
			if(methodCache.TryGetValue(key, out m)) return m;
			for(Type s = t; s != null && m == null; s = s.BaseType)
			{
				foreach(MethodInfo c in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(c.Name == name && c.GetParameters().Length <= (withArg ? 1 : 0) && (m == null || c.GetParameters().Length > m.GetParameters().Length)) m = c;
				}
			}
			methodCache[key] = m;
			return m;
		}

		internal static bool Live(Component c)
		{
			return !c.destroyed && c.go != null && c.go.inScene && c.go.active;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach(GameObject g in objects.ToArray())
			{
				if(!g.active) continue;
				foreach(Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if(b != null && b.enabled && !b.destroyed && b.awoken) list.Add(b);
				}
			}
			return list;
		}

		static void Call(string method)
		{
			foreach(MonoBehaviour b in Behaviours()) if(Live(b) && b.enabled) Invoke(b, method, null);
		}

		// One frame of frameTime seconds at the current time scale.
		public static void Step()
		{
			Time.BeginFrame(frameTime);
			Input.BeginFrame();
			MouseMessages();
			fixedAccumulator += Time.deltaTime;
			int steps = 0;
			while(Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime && steps++ < 50)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			if(steps >= 50) fixedAccumulator = 0;
			// Start runs here only after this frame's fixed steps, so a new script can get
			// FixedUpdate before Start, which Unity never does.
			foreach(MonoBehaviour b in Behaviours())
			{
				if(!b.started && Live(b)) { b.started = true; Invoke(b, "Start", null); }
			}
			Call("Update");
			StepCoroutines();
			Call("LateUpdate");
			GUI.BeginFrame();
			// OnGUI runs once a frame here, while Unity calls it again for each GUI event, such as
			// layout, repaint and input.
			foreach(MonoBehaviour b in Behaviours())
			{
				if(!Live(b) || !b.enabled) continue;
				GUI.enabled = true;
				GUI.color = Color.white;
				Invoke(b, "OnGUI", null);
			}
			GUI.EndFrame();
			DestroyQueued();
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
			for(int i = 0; i < frames; i++) Step();
		}

		static void MouseMessages()
		{
			if(Input.GetMouseButtonDown(0)) pressedCollider = Physics.ColliderUnderMouse();
			if(Input.GetMouseButtonDown(0) && pressedCollider != null && pressedCollider.gameObject.active) pressedCollider.gameObject.SendMessage("OnMouseDown");
			// Release sends only OnMouseUpAsButton, and only on the pressed collider; Unity also
			// sends OnMouseUp to the pressed object wherever the mouse is released, and sends
			// OnMouseEnter, OnMouseOver and OnMouseExit, which nothing here does.
			if(Input.GetMouseButtonUp(0))
			{
				Collider hit = Physics.ColliderUnderMouse();
				if(hit != null && ReferenceEquals(hit, pressedCollider) && hit.gameObject.active) hit.gameObject.SendMessage("OnMouseUpAsButton");
				pressedCollider = null;
			}
		}

		static void DestroyQueued()
		{
			while(destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach(Object o in queue) DestroyNow(o);
			}
		}

		/// <summary>
		/// No OnDestroy message reaches the destroyed scripts here, unlike Unity, which calls it on
		/// scripts whose object was once active.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if(o.destroyed) return;
			GameObject g = o as GameObject;
			if(g != null)
			{
				if(g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				foreach(GameObject d in g.transform.Tree())
				{
					d.destroyed = true;
					foreach(Component c in d.components) c.destroyed = true;
					objects.Remove(d);
				}
				return;
			}
			Component comp = o as Component;
			// A Transform is skipped silently here, while Unity refuses it with an error that a
			// transform cannot be destroyed.
			if(comp is Transform) return;
			o.destroyed = true;
			if(comp != null && comp.go != null) comp.go.components.Remove(comp);
		}

		// Coroutines: run at once to the first yield, then once a frame after Update.
		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public Coroutine handle;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.handle = new Coroutine();
			r.stack.Push(routine);
			if(Advance(r)) coroutines.Add(r);
			return r.handle;
		}

		static bool Ready(object wait)
		{
			if(wait == null) return true;
			if(wait is WaitForSeconds) return Time.time >= ((WaitForSeconds)wait).until;
			if(wait is Coroutine) return ((Coroutine)wait).done;
			if(wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if(wait is WWW) return ((WWW)wait).isDone;
			return true;
		}

		// Moves the routine on until it waits; false once it has ended.
		static bool Advance(Routine r)
		{
			while(r.stack.Count > 0)
			{
				if(!Live(r.owner)) { r.handle.done = true; return false; }
				IEnumerator e = r.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch(Exception ex)
				{
					Record("error " + r.owner.GetType().Name + " coroutine: " + ex.GetType().Name + ": " + ex.Message + " " + FirstFrame(ex));
					r.handle.done = true;
					return false;
				}
				if(!more) { r.stack.Pop(); continue; }
				object y = e.Current;
				if(y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				if(y is WaitForSeconds) ((WaitForSeconds)y).Begin();
				r.wait = y;
				return true;
			}
			r.handle.done = true;
			return false;
		}

		static void StepCoroutines()
		{
			foreach(Routine r in coroutines.ToArray())
			{
				if(!coroutines.Contains(r)) continue;
				if(!Live(r.owner)) { coroutines.Remove(r); r.handle.done = true; continue; }
				if(!Ready(r.wait)) continue;
				if(!Advance(r)) coroutines.Remove(r);
			}
		}

		// Copies the whole GameObject of what it is given; references inside the copy point at the copies.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original is Component ? ((Component)original).gameObject : original as GameObject;
			if(root == null) return original.CloneShallow();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(root, map, null);
			copy.name = root.name + "(Clone)";
			if(position.HasValue) copy.transform.position = position.Value;
			if(rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach(Object o in map.Values) if(o is Component) Remap((Component)o, map);
			if(!building) foreach(GameObject g in copy.transform.Tree()) if(g.active) AwakeAll(g);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject g = new GameObject(src.name, true);
			g.tag = src.tag;
			g.isActive = src.isActive;
			map[src] = g;
			Transform t = g.transform;
			t.SetParentLocal(parent);
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			map[src.transform] = t;
			foreach(Component c in src.components)
			{
				if(c is Transform || c.destroyed) continue;
				Component n = (Component)c.CloneShallow();
				n.go = g;
				n.awoken = false;
				n.started = false;
				if(n is Renderer) ((Renderer)n).material = new Material(((Renderer)c).material);
				g.components.Add(n);
				map[c] = n;
			}
			foreach(Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, map, t);
			return g;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for(Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object o = v as Object;
					Object m;
					if(!ReferenceEquals(o, null) && map.TryGetValue(o, out m)) f.SetValue(c, m);
					else if(v is Object[])
					{
						Object[] a = (Object[])((Object[])v).Clone();
						for(int i = 0; i < a.Length; i++) if(!ReferenceEquals(a[i], null) && map.TryGetValue(a[i], out m)) a[i] = m;
						f.SetValue(c, a);
					}
				}
			}
		}
	}

	public sealed class Coroutine
	{
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		readonly float seconds;
		internal float until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
		internal void Begin() { until = Time.time + seconds; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
