// Stand-in for Unity: the player loop the host drives. It keeps the scene's objects, sends the
// message methods (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable,
// OnDestroy) by name, runs coroutines, destroys objects at the end of the frame and loads levels
// through the scene builder the host hands in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static float fixedAccumulator;
        private static string pendingLevel;

        internal static bool creatingAsset;
        internal static bool deferAwake;
        internal static bool inFixedUpdate;

        /// <summary>Builds the named scene; false when there is no such scene. Set by the host.</summary>
        public static Func<string, bool> SceneBuilder;

        /// <summary>Real seconds one frame stands for: one over the device's frame rate (the FRAME_RATE setting, read on Reset).</summary>
        public static float FrameTime = 1f / 30f;

        public static int Frame { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string LoadedLevel { get; private set; } = "";

        public static IEnumerable<GameObject> SceneObjects { get { return scene.Where(g => !g.destroyed).ToArray(); } }

        public static IEnumerable<T> AllComponents<T>()
        {
            return SceneObjects.SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static string Setting(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        public static void Broadcast(string method, object arg = null)
        {
            foreach (GameObject go in SceneObjects)
                if (go.active) go.SendMessage(method, arg);
        }

        // ---- resources and prefabs ----

        /// <summary>Creates an object that lives outside the scene, as a prefab does.</summary>
        public static GameObject CreatePrefab(string name)
        {
            creatingAsset = true;
            try { return new GameObject(name); }
            finally { creatingAsset = false; }
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            scene.Remove(go);
            foreach (Transform c in go.transform.children) MarkAsset(c.gameObject);
        }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        internal static Object LoadResource(string path, Type type)
        {
            Object o;
            if (!resources.TryGetValue(path, out o)) return null;
            if (type == null || type.IsInstanceOfType(o)) return o;
            GameObject go = o as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        // ---- registry and lifecycle ----

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) scene.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || c.gameObject.isAsset) return;
            if (deferAwake) { pendingAwake.Add(b); return; }
            if (c.gameObject.active) Awaken(b);
        }

        private static void Awaken(Behaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Call(b, "Awake", null);
            if (b.enabled && b.gameObject.active && !b.destroyed) Call(b, "OnEnable", null);
        }

        internal static void RunDeferredAwakes()
        {
            while (pendingAwake.Count > 0)
            {
                Behaviour[] batch = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (Behaviour b in batch)
                    if (b.gameObject.active) Awaken(b);
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isAsset) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                if (active)
                {
                    if (deferAwake && !b.awoken) { if (!pendingAwake.Contains(b)) pendingAwake.Add(b); continue; }
                    if (!b.awoken) Awaken(b);
                    else if (b.enabled) Call(b, "OnEnable", null);
                }
                else
                {
                    if (b.awoken && b.enabled) Call(b, "OnDisable", null);
                    MonoBehaviour mb = b as MonoBehaviour;
                    if (mb != null) StopCoroutines(mb, null);
                }
            }
        }

        internal static Type FindType(string name)
        {
            return typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name, as Unity's SendMessage does.</summary>
        internal static object Call(Component c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
            {
                try { arg = Convert.ChangeType(arg, ps[0].ParameterType); }
                catch (Exception) { return null; }
            }
            try
            {
                object result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
                return result;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, methodName = name };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner && (name == null || co.methodName == name)) co.done = true;
        }

        internal static IEnumerator InvokeLater(MonoBehaviour owner, string method, float time)
        {
            yield return new WaitForSeconds(time);
            Call(owner, method, null);
        }

        private static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            while (!co.done)
            {
                if (co.owner.destroyed) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.waitingOn = Time.time + w.seconds;
                else co.waitingOn = y ?? (object)"frame";
                return;
            }
        }

        private static bool Ready(Coroutine co, object phase)
        {
            object w = co.waitingOn;
            if (w is float until) return phase == null && Time.time >= until;
            if (w is WaitForEndOfFrame) return phase is WaitForEndOfFrame;
            if (w is WaitForFixedUpdate) return phase is WaitForFixedUpdate;
            if (w is Coroutine other) return phase == null && other.done;
            if (w is WWW www) return phase == null && www.isDone;
            return phase == null;
        }

        private static void TickCoroutines(object phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.active) { co.done = true; continue; }
                if (Ready(co, phase)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
                Component[] comps = go.components.ToArray();
                foreach (Component c in comps) Notify(c, "OnDisable");
                foreach (Component c in comps) Notify(c, "OnDestroy");
                foreach (Component c in comps) c.destroyed = true;
                go.transform.setParentLocal(null);
                go.destroyed = true;
                scene.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp != null)
            {
                Notify(comp, "OnDisable");
                Notify(comp, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        /// <summary>Sends OnDisable (to an enabled behaviour on an active object) or OnDestroy before destruction.</summary>
        private static void Notify(Component c, string message)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !b.awoken || c.gameObject.isAsset || c.destroyed) return;
            if (message == "OnDestroy" || (b.enabled && c.gameObject.active)) Call(b, message, null);
        }

        private static void RunDestroys()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        // ---- levels ----

        internal static void RequestLevel(string name) { pendingLevel = name; }

        /// <summary>Drops the scene's objects (but those kept with DontDestroyOnLoad) and builds the named scene.</summary>
        public static void LoadLevelNow(string name)
        {
            pendingLevel = null;
            foreach (GameObject go in SceneObjects)
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            pendingDestroy.RemoveAll(p => p.Key.destroyed);
            deferAwake = true;
            bool built;
            try { built = SceneBuilder != null && SceneBuilder(name); }
            finally { deferAwake = false; }
            if (!built) Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            LoadedLevel = name;
            Time.levelLoadTime = Time.time;
            RunDeferredAwakes();
            // Every loaded level reports index 0 to OnLevelWasLoaded. Unity passes the build index
            // of the level that was loaded.
            Broadcast("OnLevelWasLoaded", 0);
        }

        // ---- the frame ----

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            Frame++;
            Input.BeginFrame();
            // Each step moves time forward by exactly FrameTime, however much real time has
            // passed. In Unity, deltaTime follows how long the frame actually took.
            Time.Advance(FrameTime);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                inFixedUpdate = true;
                try
                {
                    SendToAll("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    TickCoroutines(new WaitForFixedUpdate());
                }
                finally { inFixedUpdate = false; }
            }
            Network.Poll();
            SendToAll("Update");
            TickCoroutines(null);
            SendToAll("LateUpdate");
            GUI.BeginPass();
            // Here OnGUI is sent once per frame. Unity calls OnGUI several times per frame, once
            // for layout and repaint and again for each input event.
            SendToAll("OnGUI");
            GUI.EndPass();
            TickCoroutines(new WaitForEndOfFrame());
            RunDestroys();
            Input.EndFrame();
            if (QuitRequested) Quit();
            else if (pendingLevel != null) LoadLevelNow(pendingLevel);
        }

        /// <summary>Ends the game as Unity does at the end of the frame Application.Quit was called
        /// in: OnApplicationQuit, then OnDisable and OnDestroy to every object still alive.</summary>
        public static void Quit()
        {
            QuitRequested = true;
            Broadcast("OnApplicationQuit");
            foreach (GameObject go in SceneObjects)
                if (go.transform.parent == null) DestroyNow(go);
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = ActiveBehaviours().Where(b => !b.started).ToList();
                if (todo.Count == 0) return;
                foreach (Behaviour b in todo)
                {
                    if (b.started || b.destroyed || !b.enabled || !b.gameObject.active) continue;
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
        }

        private static IEnumerable<Behaviour> ActiveBehaviours()
        {
            return SceneObjects.Where(g => g.active).SelectMany(g => g.components.OfType<Behaviour>())
                .Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
        }

        private static void SendToAll(string message)
        {
            foreach (Behaviour b in ActiveBehaviours())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.active && !b.gameObject.destroyed)
                {
                    if (message == "OnGUI") GUILayout.layoutPass = !(b is MonoBehaviour m) || m.useGUILayout;
                    Call(b, message, null);
                }
        }

        /// <summary>Forgets every object and setting of the last run (tests start each from nothing).</summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects) DestroyNow(go);
            scene.Clear();
            pendingAwake.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            resources.Clear();
            pendingLevel = null;
            fixedAccumulator = 0f;
            FrameTime = 1f / float.Parse(Setting("FRAME_RATE", "30"), CultureInfo.InvariantCulture);
            Frame = 0;
            QuitRequested = false;
            LoadedLevel = "";
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Network.Shutdown();
            GUI.Reset();
        }
    }
}
