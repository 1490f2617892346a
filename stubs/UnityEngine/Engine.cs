// Stand-in for the engine's (UnityEngine) player loop: object registry, lifecycle messages, coroutines, Invoke,
// destruction at the end of the frame, Instantiate and scene loading.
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

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal int lastFrame = -1;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
	}

	static class Engine
	{
		internal static bool assetMode;
		static int deferDepth;
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static string loadedScene = "";
		internal static readonly List<Exception> exceptions = new List<Exception>();

		// Work that other threads (a service's socket) hand to the main loop, run before Update.
		static readonly Queue<Action> posted = new Queue<Action>();
		internal static void Post(Action a) { lock (posted) posted.Enqueue(a); }
		static void RunPosted() {
			while (true) {
				Action a;
				lock (posted) { if (posted.Count == 0) return; a = posted.Dequeue(); }
				try { a(); } catch (Exception ex) { Report(ex); }
			}
		}

		class Invocation { public MonoBehaviour owner; public string method; public float at; }

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToArray(); }

		internal static void Register(GameObject g) {
			if (!g.isAsset) objects.Add(g);
		}

		// Runs Awake and OnEnable for components on an active object, or holds them while a scene or clone is built.
		internal static void Awaken(Component c) {
			if (!(c is MonoBehaviour)) return;
			if (deferDepth > 0) { pendingAwake.Add(c); return; }
			MonoBehaviour b = (MonoBehaviour)c;
			if (b.destroyed || !b.go.activeInHierarchy) return;
			if (!b.awoken) {
				b.awoken = true;
				if (!behaviours.Contains(b)) behaviours.Add(b);
				Message(b, "Awake", null, false);
			}
			if (b.enabledField && !b.onEnabled && b.go.activeInHierarchy && !b.destroyed) Enable(b);
		}
		internal static void Enable(MonoBehaviour b) { b.onEnabled = true; Message(b, "OnEnable", null, false); }
		internal static void Disable(MonoBehaviour b) { if (!b.onEnabled) return; b.onEnabled = false; Message(b, "OnDisable", null, false); }

		internal static void BeginDefer() { deferDepth++; }
		internal static void EndDefer() {
			if (--deferDepth > 0) return;
			Component[] toAwaken = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Component c in toAwaken) Awaken(c);
		}

		internal static void Activate(GameObject g) {
			BeginDefer();
			foreach (GameObject o in g.transform.Subtree().ToArray())
				if (o.activeInHierarchy)
					foreach (Component c in o.components.ToArray()) Awaken(c);
			EndDefer();
		}
		internal static void Deactivate(GameObject g) {
			foreach (GameObject o in g.transform.Subtree().ToArray())
				foreach (Component c in o.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null) continue;
					Disable(b);
					StopCoroutines(b, x => true);
				}
		}

		// Message methods are found by name on the class and its bases, public or not.
		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + "::" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		internal static bool Message(MonoBehaviour b, string name, object arg, bool passArg) {
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				args = new object[] { arg != null && pt.IsInstanceOfType(arg) ? arg : arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : ConvertArg(arg, pt) };
			}
			try {
				IEnumerator e = m.Invoke(b, args) as IEnumerator;
				if (e != null) StartCoroutine(b, e, null);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			return true;
		}
		static object ConvertArg(object arg, Type pt) {
			try { return arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt) ? Convert.ChangeType(arg, pt) : arg; }
			catch (Exception) { return arg; }
		}
		internal static void Report(Exception ex) {
			exceptions.Add(ex);
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			c.lastFrame = Time.frameCount;
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}
		static bool Waiting(Coroutine c) {
			object w = c.waitingOn;
			if (w is WaitForSeconds) return Time.time < c.resumeAt;
			if (w is Coroutine) return !((Coroutine)w).done;
			if (w is AsyncOperation) return !((AsyncOperation)w).done;
			return false;
		}
		static void Step(Coroutine c) {
			while (!c.done) {
				if (Waiting(c)) return;
				c.waitingOn = null;
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Report(ex); more = false; c.stack.Clear(); }
				if (!more) {
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) { c.waitingOn = y; c.resumeAt = Time.time + ((WaitForSeconds)y).seconds; return; }
				if (y is Coroutine || y is AsyncOperation) { c.waitingOn = y; if (Waiting(c)) return; c.waitingOn = null; continue; }
				return;
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time) {
			invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
		}

		// Destruction
		internal static void ScheduleDestroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null) {
				GameObject[] tree = g.transform.Subtree().ToArray();
				// As in the engine, every script of the tree is disabled before any of its components goes.
				foreach (GameObject o in tree)
					foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()) Disable(b);
				foreach (GameObject o in tree)
					foreach (Component c in o.components.ToArray()) Retire(c);
				foreach (GameObject o in tree) { o.destroyed = true; objects.Remove(o); }
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null) { Retire(comp); comp.go.components.Remove(comp); return; }
			// Any other object, such as a material or texture, is only flagged as destroyed here,
			// whereas Unity frees it.
			obj.destroyed = true;
		}
		static void Retire(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) {
				Disable(b);
				StopCoroutines(b, x => true);
				invocations.RemoveAll(i => i.owner == (object)b);
				if (b.awoken) Message(b, "OnDestroy", null, false);
				behaviours.Remove(b);
			}
			c.destroyed = true;
		}

		// Instantiate: the tree is copied with its serialized fields; references inside it point at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldStays) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcRoot == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasAsset = assetMode;
			assetMode = false;
			BeginDefer();
			GameObject root = CopyTree(srcRoot, map);
			root.name = srcRoot.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			Transform t = root.transform;
			if (parent != null) t.SetParent(parent, worldStays);
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			assetMode = wasAsset;
			if (root.activeInHierarchy) Activate(root);
			EndDefer();
			return map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(src.name, true);
			g.layer = src.layer; g.tag = src.tag; g.selfActive = src.selfActive;
			map[src] = g;
			Transform st = src.transform, t = g.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[st] = t;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				Behaviour sb = c as Behaviour;
				if (sb != null) ((Behaviour)copy).enabledField = sb.enabledField;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children.ToArray()) {
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.SetParent(t, false);
			}
			return g;
		}
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map) {
			for (Type type = src.GetType(); type != null && type != typeof(Object); type = type.BaseType) {
				if (type.Namespace == "UnityEngine" && (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// A private field of a game script is never copied in this stub, even one
					// marked SerializeField, whereas Unity's Instantiate copies such serialized
					// private fields.
					if (!f.IsPublic && type.Namespace != "UnityEngine") continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}
		static object CopyValue(object v, Dictionary<Object, Object> map) {
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			// A serializable class is stored by value, so the clone gets its own copy.
			Type t = v.GetType();
			if (t.IsClass && t.IsSerializable && !(v is string)) {
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		internal static IEnumerable<Object> FindObjects(Type type) {
			return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>()
				.Concat(type == typeof(GameObject) ? Live().Where(g => g.activeInHierarchy) : Enumerable.Empty<Object>());
		}

		internal static GameObject Find(string path) {
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject g in Live()) {
				if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) {
					t = t.parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok && (!path.StartsWith("/") || t.parent == null)) return g;
			}
			return null;
		}

		// Scenes
		internal static void RequestLoad(string name, AsyncOperation op, bool additive) {
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(additive ? "+" + name : name, op));
		}
		internal static void LoadNow(string name, bool additive) {
			if (!additive) {
				foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keptOnLoad))
					DestroyNow(g);
				loadedScene = name;
				Time.levelLoadTime = Time.time;
			}
			BeginDefer();
			scenes[name]();
			EndDefer();
			int index = sceneOrder.IndexOf(name);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.go.activeInHierarchy) Message(b, "OnLevelWasLoaded", index, true);
		}

		// One frame: Start, FixedUpdate and physics, Update, coroutines, Invoke, LateUpdate, destruction, scene loads.
		internal static void Frame() {
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate and the physics step run exactly once per frame here, whatever the frame
			// time. In Unity they run zero or more times per frame, on the fixed timestep.
			Each("FixedUpdate");
			Physics.Step();
			RunStarts();
			RunPosted();
			Each("Update");
			AnimatorTicker.Tick();
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.lastFrame == Time.frameCount) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) continue;
				c.lastFrame = Time.frameCount;
				Step(c);
			}
			foreach (Invocation i in invocations.ToArray()) {
				if (i.at > Time.time || !invocations.Contains(i)) continue;
				invocations.Remove(i);
				if (!i.owner.destroyed) Message(i.owner, i.method, null, false);
			}
			Each("LateUpdate");
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); if (!d.Key.destroyed) DestroyNow(d.Key); }
			foreach (KeyValuePair<string, AsyncOperation> load in pendingLoads.ToArray()) {
				pendingLoads.Remove(load);
				bool additive = load.Key.StartsWith("+");
				LoadNow(additive ? load.Key.Substring(1) : load.Key, additive);
				if (load.Value != null) load.Value.done = true;
			}
		}
		static void RunStarts() {
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.started || b.destroyed || !b.enabledField || !b.go.activeInHierarchy) continue;
				b.started = true;
				Message(b, "Start", null, false);
			}
		}
		static void Each(string message) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.enabledField && b.go.activeInHierarchy) Message(b, message, null, false);
		}

		internal static void Reset() {
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invocations.Clear(); doomed.Clear();
			lock (posted) posted.Clear();
			pendingAwake.Clear(); pendingLoads.Clear(); scenes.Clear(); sceneOrder.Clear(); exceptions.Clear();
			loadedScene = ""; deferDepth = 0; assetMode = false;
			Time.ResetClock();
		}
	}
}
