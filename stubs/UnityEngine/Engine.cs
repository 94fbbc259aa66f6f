// Not a Unity type: the host-facing core that plays Unity's part (frame loop, messages, coroutines, scenes).
//
// Host API: RegisterScene(name, compose), RegisterResource(path, asset), Prefab(obj), Compose(action), Start(firstScene),
// Step(), Run(seconds), Reset(), LoadedScenes, AllGameObjects, ResourceRoot, QuitRequested / Quit.
//
// Composing. A composer (the Action registered for a scene name) builds the scene in code: new GameObject(...),
// AddComponent<T>(), public fields set afterwards. In Unity, scene objects get their serialized fields BEFORE Awake, so
// while a composer runs (also inside Compose(action)) AddComponent and Instantiate do not call Awake/OnEnable: when the
// composer returns, every component created meanwhile gets Awake then OnEnable, script by script in creation order, if
// its object is active in the hierarchy; Start follows on the next frame, before the first Update. An object that the
// composer left inactive gets Awake when first activated, as in Unity. Outside a composer, AddComponent awakes at once.
// Prefabs: Prefab(obj) (and RegisterResource of a GameObject/Component) turns the object's hierarchy into an asset: out of
// the scene, never receives messages, not found by Find/FindObjectsOfType, kept across level loads; objects parented under
// it later become part of it. Instantiate makes live scene copies of it (see Instantiate.cs).
//
// Frame order (Step): time advance (1/30 s scaled by Time.timeScale); Input.BeginFrame; Start of new scripts; OnMouseOver;
// FixedUpdate; Update; coroutines and Invoke; LateUpdate; Component.EngineUpdate of built-in components of active objects;
// GUI.BeginFrame, OnGUI, GUI.EndFrame; Input.EndFrame; WaitForEndOfFrame coroutines; end-of-frame Destroy; level loads.
// Script exceptions are printed (as Unity logs them) and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<Tuple<string, bool, AsyncOperation>> loads = new List<Tuple<string, bool, AsyncOperation>>();
		static readonly List<string> loaded = new List<string>();
		static readonly List<List<GameObject>> loadedObjects = new List<List<GameObject>>(); // what each loaded scene's composer made
		static List<Component> deferred;
		internal static double time, realtime, levelTime, fixedAcc;
		internal static int frame;
		internal static string levelName = "";
		internal static int levelIndex = -1;
		internal static readonly object[] NoArgs = new object[0];

		internal class Pending { public MonoBehaviour mb; public string method; public double at; public float repeat; }

		/// <summary>Raised when a script calls Application.Quit.</summary>
		public static event Action Quit;
		public static bool QuitRequested { get; private set; }
		/// <summary>Folder holding the Resources/ data (src/Resources); found from the working folder when not set.</summary>
		public static string ResourceRoot { get; set; }
		/// <summary>Names of the scenes loaded now (the last non-additive one first, then the additive ones).</summary>
		public static IList<string> LoadedScenes
		{
			get
			{
				// an additive scene whose objects are all destroyed (a cutscene that cleaned itself up) is gone
				for (int i = loaded.Count - 1; i > 0; i--)
					if (loadedObjects[i].Count > 0 && loadedObjects[i].All(g => g.destroyed)) { loaded.RemoveAt(i); loadedObjects.RemoveAt(i); }
				return loaded.AsReadOnly();
			}
		}
		/// <summary>Every live GameObject of the scene (inactive ones included), in creation order.</summary>
		public static IList<GameObject> AllGameObjects { get { return objects.Where(g => !g.destroyed).ToList(); } }
		internal static bool IsComposing { get { return deferred != null; } }

		public static void RegisterScene(string name, Action compose) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = compose; }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; Prefab(asset); }
		/// <summary>Makes the hierarchy of a GameObject (or of a Component's object) a prefab asset; returns obj.</summary>
		public static T Prefab<T>(T obj) where T : Object
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null)
				foreach (var t in go.transform.root.Descendants()) { t.go.asset = true; objects.Remove(t.go); deferred?.RemoveAll(c => c.go == t.go); }
			return obj;
		}
		internal static void RequestQuit() { QuitRequested = true; Quit?.Invoke(); }

		/// <summary>Runs build code with Awake/OnEnable deferred until it returns (see the header).</summary>
		public static void Compose(Action build)
		{
			if (deferred != null) { build(); return; }
			deferred = new List<Component>();
			try { build(); }
			catch (Exception e) { LogException(e); }
			finally
			{
				var list = deferred;
				deferred = null;
				foreach (var c in list) if (!c.destroyed && c.go.activeInHierarchy) Wake(c);
			}
		}

		/// <summary>Loads the first scene (non-additive, at once). Call Step() then to play frames.</summary>
		public static void Start(string firstScene) { LoadNow(firstScene, false, null, false); }

		/// <summary>Steps whole frames covering the given seconds of real time (game time follows Time.timeScale); stops at Quit.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		/// <summary>Destroys everything (OnDisable/OnDestroy run), forgets registrations, sets time back to 0.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToList()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
			objects.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); scenes.Clear(); sceneOrder.Clear();
			resources.Clear(); loads.Clear(); loaded.Clear(); loadedObjects.Clear(); deferred = null;
			time = realtime = levelTime = fixedAcc = 0; frame = 0; levelName = ""; levelIndex = -1;
			QuitRequested = false; Quit = null;
			Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; Random.seed = 0;
			Network.Shutdown();
		}

		/// <summary>Plays one frame.</summary>
		public static void Step()
		{
			frame++;
			time += FrameTime * Time.timeScale;
			realtime += FrameTime;
			Input.BeginFrame();
			Network.Poll();
			for (int pass = 0; pass < 8; pass++)
			{
				var fresh = Scripts(false).Where(m => !m.started).ToList();
				if (fresh.Count == 0) break;
				foreach (var m in fresh) if (Live(m) && !m.started) { m.started = true; Call(m, "Start"); }
			}
			if (Input.mouseOver != null && !Input.mouseOver.destroyed && Input.mouseOver.activeInHierarchy) Input.mouseOver.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
			fixedAcc += FrameTime * Time.timeScale;
			for (int i = 0; fixedAcc >= Time.fixedDeltaTime - 1e-6 && i < 10; i++) { fixedAcc -= Time.fixedDeltaTime; Time.inFixed = true; Each("FixedUpdate"); Time.inFixed = false; }
			Each("Update");
			foreach (var c in routines.ToList()) if (!c.done && c.frame < frame && Ready(c, false)) StepRoutine(c);
			foreach (var p in invokes.Where(p => p.at <= time + 1e-6).ToList())
			{
				if (!p.mb || !invokes.Contains(p)) { invokes.Remove(p); continue; }
				if (!p.mb.go.activeInHierarchy) continue;
				if (p.repeat > 0) p.at += p.repeat; else invokes.Remove(p);
				Invoke(p.mb, p.method, NoArgs, false);
			}
			routines.RemoveAll(c => c.done);
			Each("LateUpdate");
			foreach (var g in objects.ToList()) if (!g.destroyed && g.activeInHierarchy) foreach (var c in g.comps.ToList()) if (!(c is MonoBehaviour) && !c.destroyed) try { c.EngineUpdate(); } catch (Exception e) { LogException(e); }
			GUI.BeginFrame();
			Each("OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			foreach (var c in routines.ToList()) if (!c.done && Ready(c, true)) StepRoutine(c);
			foreach (var d in doomed.Where(d => d.Value <= time + 1e-6).ToList()) { doomed.Remove(d); if (d.Key) DestroyNow(d.Key); }
			while (loads.Count > 0) { var l = loads[0]; loads.RemoveAt(0); LoadNow(l.Item1, l.Item2, l.Item3, true); }
		}

		// ---- scripts and messages
		static bool Live(MonoBehaviour m) { return !m.destroyed && m.enabled && m.awoken && m.go.activeInHierarchy && !m.go.asset; }
		static List<MonoBehaviour> Scripts(bool started)
		{
			var l = new List<MonoBehaviour>();
			foreach (var g in objects) if (!g.destroyed && g.activeInHierarchy) foreach (var c in g.comps) { var m = c as MonoBehaviour; if (m != null && Live(m) && (!started || m.started)) l.Add(m); }
			return l;
		}
		static void Each(string message) { foreach (var m in Scripts(true)) if (Live(m)) Call(m, message); }

		/// <summary>Sends a message (e.g. a network event) to every running script, as Unity does.</summary>
		internal static void Broadcast(string message, params object[] args)
		{
			foreach (var m in Scripts(false)) if (Live(m)) { var f = Find(m.GetType(), message, args.Length); if (f != null) Run(m, f, args); }
		}

		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
		internal static MethodInfo Find(Type type, string name, int argc)
		{
			var key = Tuple.Create(type, name, argc);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
			return methods[key] = found;
		}

		// calls a message with no argument (OnLevelWasLoaded gets the level index); a returned IEnumerator runs as a coroutine
		internal static void Call(Component c, string message)
		{
			var m = c as MonoBehaviour;
			if (m == null) return;
			if (message == "OnLevelWasLoaded") { var f = Find(m.GetType(), message, 1); if (f != null) Run(m, f, new object[] { levelIndex }); return; }
			var g = Find(m.GetType(), message, 0);
			if (g != null) Run(m, g, NoArgs);
		}
		static object Run(MonoBehaviour m, MethodInfo f, object[] args)
		{
			object r = null;
			try { r = f.Invoke(m, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
			catch (ArgumentException e) { LogException(e); return null; }
			var ie = r as IEnumerator;
			if (ie != null && f.ReturnType == typeof(IEnumerator) && m) StartRoutine(m, ie, null);
			return r;
		}
		// SendMessage: true if m has the method
		internal static bool Message(MonoBehaviour m, string name, object value, bool hasArg)
		{
			var t = m.GetType();
			var f = hasArg ? Find(t, name, 1) ?? Find(t, name, 0) : Find(t, name, 0) ?? Find(t, name, 1);
			if (f == null) return false;
			var ps = f.GetParameters();
			object[] args = ps.Length == 0 ? NoArgs : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			Run(m, f, args);
			return true;
		}
		// Invoke / StartCoroutine(string): runs the method, returns its result (the IEnumerator is not started here)
		internal static object Invoke(MonoBehaviour m, string name, object[] args, bool coroutine)
		{
			var f = Find(m.GetType(), name, args.Length) ?? (args.Length == 0 ? null : Find(m.GetType(), name, 0));
			if (f == null) { Debug.LogError(coroutine ? "Coroutine '" + name + "' couldn't be started!" : "Trying to Invoke method: " + m.GetType().Name + "." + name + " couldn't be called."); return null; }
			try { return f.Invoke(m, f.GetParameters().Length == 0 ? NoArgs : args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}
		internal static void LogException(Exception e) { if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException; Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace); }

		// ---- life cycle
		static void Wake(Component c)
		{
			var m = c as MonoBehaviour;
			if (m == null || m.awoken || m.go.asset) return;
			m.awoken = true;
			Call(m, "Awake");
			if (!m.destroyed && m.enabled && m.go.activeInHierarchy) Call(m, "OnEnable");
		}
		internal static void Added(Component c)
		{
			if (c.go.asset) return;
			if (deferred != null) deferred.Add(c);
			else if (c.go.activeInHierarchy) Wake(c);
		}
		internal static Dictionary<GameObject, bool> ActiveMap(GameObject root)
		{
			return root.transform.Descendants().ToDictionary(t => t.go, t => t.go.activeInHierarchy);
		}
		internal static void ActivationChanged(GameObject root, Dictionary<GameObject, bool> was)
		{
			if (root.asset) return;
			foreach (var t in root.transform.Descendants().ToList())
			{
				var g = t.go;
				bool before, now = g.activeInHierarchy;
				if (!was.TryGetValue(g, out before) || before == now) continue;
				foreach (var c in g.comps.OfType<MonoBehaviour>().ToList())
				{
					if (c.destroyed) continue;
					if (now)
					{
						if (!c.awoken) { if (deferred == null) Wake(c); else if (!deferred.Contains(c)) deferred.Add(c); }
						else if (c.enabled) Call(c, "OnEnable");
					}
					else
					{
						if (c.awoken && c.enabled) Call(c, "OnDisable");
						StopRoutines(c);
					}
				}
			}
		}

		internal static void QueueDestroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, double>(o, time + t)); }
		internal static void DestroyNow(Object o)
		{
			if (o == null || o.destroyed) return;
			var go = o as GameObject;
			if (go != null)
			{
				var all = go.transform.Descendants().Select(t => t.go).ToList();
				if (!go.asset)
				{
					foreach (var g in all) if (g.activeInHierarchy) foreach (var m in g.comps.OfType<MonoBehaviour>().ToList()) if (m.awoken && m.enabled && !m.destroyed) Call(m, "OnDisable");
					foreach (var g in all) foreach (var m in g.comps.OfType<MonoBehaviour>().ToList()) if (m.awoken && !m.destroyed) Call(m, "OnDestroy");
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (var g in all)
				{
					foreach (var c in g.comps) { c.destroyed = true; if (c is MonoBehaviour) StopRoutines((MonoBehaviour)c); }
					g.destroyed = true;
					objects.Remove(g);
				}
				return;
			}
			var comp = o as Component;
			if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (comp != null)
			{
				var m = comp as MonoBehaviour;
				if (m != null && !comp.go.asset && m.awoken)
				{
					if (m.enabled && m.go.activeInHierarchy) Call(m, "OnDisable");
					Call(m, "OnDestroy");
				}
				comp.go.comps.Remove(comp);
				if (m != null) StopRoutines(m);
			}
			o.destroyed = true;
		}

		// ---- coroutines
		internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (!m.go.activeInHierarchy || m.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = m, method = method };
			c.stack.Push(e);
			routines.Add(c);
			StepRoutine(c);
			return c;
		}
		internal static void StopRoutines(MonoBehaviour m)
		{
			foreach (var c in routines) if (c.owner == m) c.done = true;
			invokes.RemoveAll(p => p.mb == m && m.destroyed);
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return time + 1e-5 >= c.until;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			var p = w?.GetType().GetProperty("isDone"); // WWW
			return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(w);
		}
		static void StepRoutine(Coroutine c)
		{
			c.frame = frame;
			c.wait = null;
			while (!c.done)
			{
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { LogException(x); c.done = true; break; }
				if (c.done) break;
				if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
				var y = e.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine && ((Coroutine)y).done) continue;
				c.wait = y;
				if (y is WaitForSeconds) c.until = time + ((WaitForSeconds)y).seconds;
				return;
			}
			// a finished routine resumes at once the routines that wait for it
			foreach (var r in routines.ToList()) if (!r.done && r.wait == c) StepRoutine(r);
		}

		// ---- scenes
		internal static AsyncOperation QueueLoad(string name, bool additive, bool async)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\nTo add a level to the build settings use the menu File->Build Settings...");
				return null;
			}
			var op = async ? new AsyncOperation() : null;
			loads.Add(Tuple.Create(name, additive, op));
			return op;
		}
		internal static bool IsLoading { get { return loads.Count > 0; } }
		static void LoadNow(string name, bool additive, AsyncOperation op, bool notify)
		{
			Action compose;
			if (!scenes.TryGetValue(name, out compose)) { QueueLoad(name, additive, false); return; }
			if (!additive)
			{
				foreach (var g in objects.ToList()) if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
				foreach (var d in doomed.ToList()) if (!d.Key) doomed.Remove(d);
				loaded.Clear();
				loadedObjects.Clear();
				levelName = name;
				levelIndex = sceneOrder.IndexOf(name);
				levelTime = time;
			}
			loaded.Add(name);
			var before = new HashSet<GameObject>(objects);
			Compose(compose);
			loadedObjects.Add(objects.Where(g => !before.Contains(g)).ToList());
			if (op != null) op.done = true;
			if (!additive && notify) foreach (var m in Scripts(false)) if (Live(m)) Call(m, "OnLevelWasLoaded");
		}

		internal static Type FindType(string name)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1))
			{
				Type t;
				try { t = a.GetType(name) ?? a.GetType("UnityEngine." + name); } catch { continue; }
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}
	}
}
