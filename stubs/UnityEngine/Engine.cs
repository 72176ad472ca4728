// Engine stand-in (Unity 3.x/4.x, headless): the host entry points, the scene, the frame loop, messages and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// ---- Host API ----
		public static Action<string> LevelContent;
		/// <summary>
		/// Every frame moves time by this fixed step (times the time scale), where Unity measures
		/// how long each frame really took.
		/// </summary>
		public static float DeltaTime = 1f / 30f;

		static string persistentDataPath, dataPath;
		public static string PersistentDataPath
		{
			// Unity picks a per-platform user folder here; this stub falls back to a folder beside
			// the running program.
			get { return persistentDataPath ?? Path.Combine(AppContext.BaseDirectory, "PersistentData"); }
			set { persistentDataPath = value; PlayerPrefs.Invalidate(); }
		}
		public static string DataPath
		{
			get { return dataPath ?? Path.Combine(AppContext.BaseDirectory, "Assets"); }
			set { dataPath = value; }
		}

		public static void Start(string firstLevel) { LoadNow(firstLevel, false, null); DrainLoads(); }
		public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
			return condition();
		}
		public static void Touch(Vector2 position, TouchPhase phase, int fingerId = 0, Vector2 deltaPosition = default(Vector2))
		{
			Input.AddTouch(position, phase, fingerId, deltaPosition);
		}
		// The player's hands between frames, handled as input is in a frame: a level they load replaces the scene after them.
		public static void Hands(Action hands)
		{
			bool wasInFrame = inFrame;
			inFrame = true;
			try { hands(); }
			finally { inFrame = wasInFrame; }
			if (!inFrame) DrainLoads();
		}
		public static void Pause(bool paused) { Message(Live().ToList(), "OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver); }
		public static void Quit() { Message(Live().ToList(), "OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver); }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c.awoken && !c.destroyed && c is MonoBehaviour) Call(c, "OnDestroy");
			for (int guard = 0; objects.Count > 0 && guard < 10; guard++)
			{
				GameObject[] all = objects.ToArray();
				objects.Clear();
				foreach (GameObject go in all) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			}
			coroutines.Clear(); destroys.Clear(); loads.Clear(); pendingAwake.Clear(); levels.Clear();
			inFrame = inLoad = loading = endPhase = creatingTemplate = false;
			Input.Reset(); Time.Reset(); Random.seed = 0; Screen.Reset(); QualitySettings.Reset(); RenderSettings.Reset();
			Application.loadedLevelName = "";
			PlayerPrefs.Invalidate(); AssetLoader.Clear();
		}

		// ---- Scene ----
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		class PendingDestroy { public Object obj; public double due; }
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		class Load { public string level; public bool additive; public AsyncOperation op; }
		static readonly List<Load> loads = new List<Load>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly Dictionary<string, int> levels = new Dictionary<string, int>();
		internal static bool creatingTemplate;
		static bool inFrame, inLoad, loading, endPhase;

		internal static void Register(GameObject go)
		{
			if (creatingTemplate) return;
			go.inScene = true;
			objects.Add(go);
		}
		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && g.activeSelf); }
		internal static IEnumerable<Object> FindObjects(Type type, bool inactiveToo = false)
		{
			foreach (GameObject go in (inactiveToo ? objects.Where(g => !g.destroyed) : Live()).ToArray())
			{
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
		internal static GameObject Find(string name)
		{
			if (name.IndexOf('/') < 0) return Live().FirstOrDefault(g => g.name == name);
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Live())
			{
				if (g.name != parts[parts.Length - 1]) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
				if (ok && (!rooted || t.parent == null)) return g;
			}
			return null;
		}

		// ---- Lifecycle ----
		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.inScene && c.gameObject.activeSelf) RequestAwake(c);
		}
		static void RequestAwake(Component c) { if (loading) pendingAwake.Add(c); else DoAwake(c); }
		static void DoAwake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b == null || b.enabled) Enable(c);
		}
		static void Enable(Component c)
		{
			c.EngineEnable();
			if (c is MonoBehaviour) Call(c, "OnEnable");
		}
		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelf == value) return;
			go.activeSelf = value;
			if (!go.inScene || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (value)
				{
					if (!c.awoken) RequestAwake(c);
					else if (b == null || b.enabled) Enable(c);
				}
				else if (c.awoken && c is MonoBehaviour)
				{
					if (b.enabled) Call(c, "OnDisable");
					StopCoroutines((MonoBehaviour)c, null);
				}
			}
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || b.destroyed || !b.gameObject.activeSelf || !b.gameObject.inScene) return;
			if (b.enabled) Enable(b);
			else if (b is MonoBehaviour) Call(b, "OnDisable");
		}
		static bool CanRun(Behaviour b)
		{
			return b.awoken && !b.destroyed && b.enabled && b.gameObject.activeSelf && !b.gameObject.destroyed;
		}

		// ---- Frame loop ----
		public static void Frame()
		{
			inFrame = true;
			try { RunFrame(); }
			finally { inFrame = false; endPhase = false; Input.EndFrame(); }
		}
		static void RunFrame()
		{
			Time.frame++;
			Time.delta = DeltaTime * Time.timeScale;
			Time.t += Time.delta;
			// Real time also moves by the fixed step, not by the wall clock that
			// realtimeSinceStartup follows in Unity.
			Time.real += DeltaTime;
			Time.sinceLevel += Time.delta;
			Input.BeginFrame();

			var comps = new List<Component>();
			foreach (GameObject go in Live().ToArray()) comps.AddRange(go.components);
			var scripts = comps.OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour mb in scripts)
				if (!mb.started && CanRun(mb) && !Doomed(mb)) { mb.started = true; Call(mb, "Start"); }
			// No FixedUpdate is ever sent, and OnGUI is called once a frame, where Unity sends
			// FixedUpdate on each physics step and OnGUI once per GUI event.
			foreach (MonoBehaviour mb in scripts) if (mb.started && CanRun(mb)) Call(mb, "Update");
			TickCoroutines();
			foreach (Animation a in comps.OfType<Animation>()) if (CanRun(a)) a.Tick(Time.deltaTime);
			foreach (MonoBehaviour mb in scripts) if (mb.started && CanRun(mb)) Call(mb, "LateUpdate");
			foreach (MonoBehaviour mb in scripts) if (mb.started && CanRun(mb)) Call(mb, "OnGUI");
			endPhase = true;
			TickCoroutines();
			endPhase = false;

			for (int guard = 0; guard < 10; guard++)
			{
				var due = destroys.Where(d => d.due <= Time.t + 1e-6).ToList();
				if (due.Count == 0) break;
				foreach (PendingDestroy d in due) { destroys.Remove(d); DestroyNow(d.obj); }
			}
			DrainLoads();
		}

		// ---- Destroy ----
		// A script destroyed before its first frame (in an Awake) never starts.
		static bool Doomed(Component c)
		{
			return destroys.Any(d => d.due <= Time.t && (d.obj == c || d.obj == c.gameObject));
		}
		internal static void Destroy(Object obj, float delay)
		{
			if (!Object.IsNull(obj)) destroys.Add(new PendingDestroy { obj = obj, due = Time.t + delay });
		}
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				Transform p = go.transform.parent;
				DestroyTree(go);
				if (p != null) p.children.Remove(go.transform);
			}
			else if (comp is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (comp != null) { Teardown(comp); comp.gameObject.components.Remove(comp); }
			else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Teardown(c);
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform) if (!child.gameObject.destroyed) DestroyTree(child.gameObject);
		}
		static void Teardown(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && c.awoken)
			{
				if (mb.enabled && mb.gameObject.activeSelf) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			if (mb != null) StopCoroutines(mb, null);
			c.destroyed = true;
		}

		// ---- Levels ----
		internal static void RequestLoad(string level, bool additive, AsyncOperation op)
		{
			if (inFrame || inLoad) loads.Add(new Load { level = level, additive = additive, op = op });
			else { LoadNow(level, additive, op); DrainLoads(); }
		}
		static void DrainLoads()
		{
			while (loads.Count > 0)
			{
				Load l = loads[0];
				loads.RemoveAt(0);
				LoadNow(l.level, l.additive, l.op);
			}
		}
		static void LoadNow(string level, bool additive, AsyncOperation op)
		{
			bool wasInLoad = inLoad;
			inLoad = true;
			try { LoadLevelContent(level, additive, op); }
			finally { inLoad = wasInLoad; }
		}
		// Loads asked for meanwhile (in Awake, OnLevelWasLoaded) are queued and run after this one.
		static void LoadLevelContent(string level, bool additive, AsyncOperation op)
		{
			if (!additive)
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
			int index;
			// A level's index is the order in which it was first loaded since the last Reset (the
			// first level gets 0, the next new one 1), where Unity passes the level's index in the
			// build settings to OnLevelWasLoaded.
			if (!levels.TryGetValue(level, out index)) levels[level] = index = levels.Count;
			loading = true;
			try { if (LevelContent != null) LevelContent(level); }
			catch (Exception e) { Debug.LogException(e); }
			finally { loading = false; }
			Component[] pend = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Component c in pend)
				if (!c.gameObject.destroyed && c.gameObject.activeSelf) DoAwake(c);
			if (!additive)
			{
				Application.loadedLevelName = level;
				Time.sinceLevel = 0;
			}
			if (op != null) op.done = true;
			Message(Live().ToList(), "OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
		}

		// ---- Messages (reflection; public or private methods with 0 or 1 parameter) ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Candidates(Type type, string name)
		{
			MethodInfo[] result;
			if (methodCache.TryGetValue((type, name), out result)) return result;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					Type[] sig = m.GetParameters().Select(p => p.ParameterType).ToArray();
					if (!list.Any(x => x.GetParameters().Select(p => p.ParameterType).SequenceEqual(sig))) list.Add(m);
				}
			return methodCache[(type, name)] = list.ToArray();
		}
		static bool Fits(Type t, object value)
		{
			if (value == null) return !t.IsValueType;
			if (t.IsInstanceOfType(value) || value is AnimationEvent) return true;
			return value is IConvertible && (t.IsPrimitive || t.IsEnum || t == typeof(string));
		}
		internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			MethodInfo[] c = Candidates(type, name);
			return (hasArg ? c.FirstOrDefault(m => m.GetParameters().Length == 1) : null)
				?? c.FirstOrDefault(m => m.GetParameters().Length == 0) ?? c.FirstOrDefault();
		}
		static MethodInfo Pick(Type type, string name, object value)
		{
			MethodInfo[] c = Candidates(type, name);
			Func<Func<Type, bool>, MethodInfo> one = ok => c.FirstOrDefault(m => m.GetParameters().Length == 1 && ok(m.GetParameters()[0].ParameterType));
			return (value != null ? one(t => t.IsInstanceOfType(value)) ?? one(t => Fits(t, value)) : null)
				?? c.FirstOrDefault(m => m.GetParameters().Length == 0) ?? one(t => Fits(t, value));
		}
		static object Arg(Type t, object value)
		{
			AnimationEvent ev = value as AnimationEvent;
			if (ev != null && t != typeof(AnimationEvent))
			{
				if (t == typeof(string)) return ev.stringParameter;
				if (t == typeof(int)) return ev.intParameter;
				if (t == typeof(float)) return ev.floatParameter;
				if (typeof(Object).IsAssignableFrom(t)) return ev.objectReferenceParameter;
				return null;
			}
			if (value == null || t.IsInstanceOfType(value)) return value;
			if (t.IsEnum) return value is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, value);
			return Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
		}
		internal static object Invoke(Component target, MethodInfo m, object value)
		{
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { Arg(m.GetParameters()[0].ParameterType, value) };
				object r = m.Invoke(target, args);
				IEnumerator e = r as IEnumerator;
				if (e != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, e, m.Name);
				return r;
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (Exception ex) { Debug.LogException(ex); }
			return null;
		}
		static void Call(Component c, string name)
		{
			MethodInfo m = Candidates(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null) Invoke(c, m, null);
		}
		// Messages reach the MonoBehaviours of active objects only, as in Unity.
		internal static void Message(IList<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToArray())
			{
				if (go.destroyed || !go.activeSelf) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed || !(c is MonoBehaviour)) continue;
					MethodInfo m = Pick(c.GetType(), name, value);
					if (m == null) continue;
					received = true;
					Invoke(c, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- Coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeSelf || !owner.gameObject.inScene)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, methodName = name };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.waitFrame = Time.frame;
				co.waitInEndPhase = endPhase;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) co.resumeAt = Time.t + ws.seconds;
				return;
			}
		}
		static void Finish(Coroutine co)
		{
			if (co.done) return;
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine w in coroutines.Where(w => ReferenceEquals(w.wait, co)).ToArray()) Step(w);
		}
		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endPhase && (Time.frame > co.waitFrame || !co.waitInEndPhase);
			if (endPhase) return false;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation && !((AsyncOperation)w).isDone) return false;
			if (w is WaitForSeconds && Time.t + 1e-6 < co.resumeAt) return false;
			return Time.frame > co.waitFrame;
		}
		static void TickCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed) { Finish(co); continue; }
				if (Ready(co)) Step(co);
			}
		}
		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (ReferenceEquals(co.owner, owner) && (name == null || co.methodName == name)) { co.done = true; coroutines.Remove(co); }
		}

		// ---- Instantiate: clone the hierarchy, remap references inside it, then Awake ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object a = original.CloneAsset();
				a.name = original.name + "(Clone)";
				return a;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasTemplate = creatingTemplate;
			creatingTemplate = false;
			GameObject clone;
			try { clone = CloneTree(src, null, map); }
			finally { creatingTemplate = wasTemplate; }
			clone.name = src.name + "(Clone)";
			clone.transform.position = position ?? src.transform.position;
			clone.transform.rotation = rotation ?? src.transform.rotation;
			var visited = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, typeof(Component), map, visited);
			foreach (var pair in map.ToArray())
			{
				GameObject g = pair.Value as GameObject;
				if (g != null && g.activeSelf) foreach (Component c in g.components.ToArray()) RequestAwake(c);
			}
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag };
			g.activeSelf = src.activeSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) g.transform.SetParentRaw(parent.transform);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)New(c.GetType());
				nc.gameObject = g;
				g.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform)
				if (!child.gameObject.destroyed) CloneTree(child.gameObject, g, map);
			return g;
		}
		internal static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}
		static readonly Dictionary<Type, bool> copyable = new Dictionary<Type, bool>();
		// What Unity would serialize: values, engine objects, lists/arrays of those, [Serializable] classes of the game.
		static bool Copyable(Type t)
		{
			bool r;
			if (copyable.TryGetValue(t, out r)) return r;
			copyable[t] = false;
			// Every value type counts as copyable here, where Unity serializes only primitives,
			// enums, its own structs and structs marked [Serializable].
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) r = true;
			else if (t.IsArray) r = Copyable(t.GetElementType());
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) r = Copyable(t.GetGenericArguments()[0]);
			else r = t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
			return copyable[t] = r;
		}
		static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map, Dictionary<object, object> visited)
		{
			for (Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && Copyable(f.FieldType)) f.SetValue(dst, DeepCopy(f.GetValue(src), map, visited));
		}
		static object DeepCopy(object v, Dictionary<object, object> map, Dictionary<object, object> visited)
		{
			// A null stays null, the copy keeps the value's runtime type, and a plain object
			// reached twice is copied once and shared, cycles included; Unity's serializer instead
			// fills a null [Serializable] class field with a new instance, uses the declared field
			// type and gives each reference its own copy.
			if (v == null) return null;
			object r;
			if (v is Object) return map.TryGetValue(v, out r) ? r : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (visited.TryGetValue(v, out r)) return r;
			if (v is Array)
			{
				Array a = (Array)v, na = Array.CreateInstance(t.GetElementType(), a.Length);
				visited[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(DeepCopy(a.GetValue(i), map, visited), i);
				return na;
			}
			if (v is IList && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				visited[v] = nl;
				foreach (object e in (IList)v) nl.Add(DeepCopy(e, map, visited));
				return nl;
			}
			object n = New(t);
			visited[v] = n;
			CopyFields(v, n, typeof(object), map, visited);
			return n;
		}
	}
}
