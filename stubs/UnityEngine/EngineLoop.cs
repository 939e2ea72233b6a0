// Stand-in for Unity's player loop: the frame driver (EngineLoop), the object registry and
// lifecycle messages (Awake/OnEnable/Start/Update/...), Invoke, destruction and Time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The frame loop, driven by the host program or a test.</summary>
    public static class EngineLoop
    {
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static readonly List<string> s_sceneOrder = new List<string>();

        /// <summary>Registers the build action of a scene (creates its root objects).</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
            s_scenes[name] = build;
        }
        /// <summary>Raised after a scene is built and its objects awakened.</summary>
        public static event Action<string> SceneLoaded;
        internal static void RaiseSceneLoaded(string name) { SceneLoaded?.Invoke(name); }

        /// <summary>One frame of dt unscaled seconds.</summary>
        public static void Step(float dt = 1f / 60f) { Engine.Frame(dt); }
        public static void Run(int frames, float dt = 1f / 60f) { for (int i = 0; i < frames; i++) Step(dt); }
        /// <summary>Runs frames until the given unscaled seconds have passed.</summary>
        public static void RunFor(float seconds, float dt = 1f / 60f)
        {
            double end = Time.s_unscaledTime + seconds - 1e-6;
            while (Time.s_unscaledTime < end) Step(dt);
        }
        /// <summary>For tests: forgets every object (no messages), the scene table, pending loads, time, and the PlayerPrefs cache.</summary>
        /// <summary>Every exception a message or coroutine threw, in order (Unity only logs them).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void Reset()
        {
            Exceptions.Clear();
            Engine.ResetAll();
            s_scenes.Clear(); s_sceneOrder.Clear();
            SceneLoaded = null;
            SceneManager.ResetAll();
            Time.ResetAll();
            PlayerPrefs.s_cache = null;
            Resources.ResetAll();
            ViewFiles.ResetAll();
            Coroutines.ResetAll();
            Application.s_quitRequested = false;
            Debug.unityLogger.logEnabled = true;
        }
    }

    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_fixedTime, s_levelLoadTime;
        internal static float s_deltaTime, s_unscaledDeltaTime;
        internal static bool s_inFixed;
        static float s_timeScale = 1f, s_fixedDeltaTime = 0.02f;
        public static float time { get { return (float)(s_inFixed ? s_fixedTime : s_time); } }
        public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoadTime); } }
        public static float deltaTime { get { return s_inFixed ? s_fixedDeltaTime : s_deltaTime; } }
        /// <summary>
        /// Inside a fixed step this stub still returns the frame's unscaled time, whereas Unity
        /// returns fixedUnscaledTime while FixedUpdate runs.
        /// </summary>
        public static float unscaledTime { get { return (float)s_unscaledTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float fixedTime { get { return (float)s_fixedTime; } }
        /// <summary>
        /// This stub returns fixedTime, which advances by fixedDeltaTime in scaled time. In Unity,
        /// fixedUnscaledTime advances in unscaled time, so the two differ whenever timeScale is not
        /// 1.
        /// </summary>
        public static float fixedUnscaledTime { get { return (float)s_fixedTime; } }
        public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = Mathf.Max(value, 0.0001f); } }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        /// <summary>
        /// No smoothing is applied here: the value equals deltaTime. Unity averages deltaTime over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeScale
        {
            get { return s_timeScale; }
            set { if (value < 0) throw new ArgumentException("Time.timeScale is out of range."); s_timeScale = value; }
        }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// This value is only the sum of the dt values passed to Step, so it stands still within a
        /// frame. Unity reads the real clock, so its value also moves during a frame and while no
        /// frame runs.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_unscaledTime; } }
        public static double timeAsDouble { get { return s_time; } }
        public static bool inFixedTimeStep { get { return s_inFixed; } }
        internal static void ResetAll()
        {
            s_time = s_unscaledTime = s_fixedTime = s_levelLoadTime = 0; s_deltaTime = s_unscaledDeltaTime = 0;
            s_timeScale = 1f; s_fixedDeltaTime = 0.02f; frameCount = 0; s_inFixed = false; maximumDeltaTime = 1f / 3f;
        }
    }

    /// <summary>Message lookup by reflection: public or private, in the class or any base class; cached per type.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Method of that name taking argCount parameters (-1: any), most derived first.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            lock (s_cache)
            {
                if (s_cache.TryGetValue(key, out var m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && (argCount < 0 || x.GetParameters().Length == argCount));
                s_cache[key] = m;
                return m;
            }
        }
        /// <summary>Calls a parameterless message; logs exceptions as Unity does. Returns the method's result.</summary>
        internal static object Send(object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            if (m == null) return null;
            return Call(m, target, null);
        }
        internal static void SendPlain(object target, string name) { Send(target, name); }
        /// <summary>Calls a message that takes one argument, or none.</summary>
        internal static bool SendWithArg(object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name, 1);
            if (m != null && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) { Call(m, target, new[] { arg }); return true; }
            m = FindMethod(target.GetType(), name, 0);
            if (m != null) { Call(m, target, null); return true; }
            return false;
        }
        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { EngineLoop.Exceptions.Add(e.InnerException ?? e); Debug.LogException(e.InnerException ?? e); return null; }
        }
        internal static bool Has(Type t, string name) { return FindMethod(t, name, 0) != null; }
    }

    /// <summary>The object registry and lifecycle.</summary>
    internal static class Engine
    {
        internal struct InvokeEntry { public string method; public double time; public float rate; }

        static readonly List<GameObject> s_objects = new List<GameObject>();          // scene objects, creation order
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly List<(Object obj, double time)> s_timedDestroy = new List<(Object, double)>();
        internal static readonly List<Rigidbody2D> s_bodies = new List<Rigidbody2D>();
        internal static readonly List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();

        // deferred construction (scene build, Instantiate, view files)
        internal static int s_deferDepth, s_sceneBuildDepth, s_assetDepth;
        static List<GameObject> s_deferredObjects = new List<GameObject>();
        static List<Component> s_deferredComponents = new List<Component>();
        internal static bool s_inFrame;
        static double s_fixedAccumulator;

        internal static IEnumerable<GameObject> LiveObjects() { return s_objects.Where(g => !g.m_destroyed).ToList(); }
        internal static int RootIndex(Transform t) { return s_objects.Where(g => g.m_transform.m_parent == null).Select(g => g.m_transform).ToList().IndexOf(t); }

        internal static void ResetAll()
        {
            foreach (var g in s_objects) { g.m_destroyed = true; foreach (var c in g.m_components) c.m_destroyed = true; }
            s_objects.Clear(); s_behaviours.Clear(); s_pendingDestroy.Clear(); s_timedDestroy.Clear(); s_bodies.Clear();
            s_pendingOps.Clear();
            s_deferDepth = s_sceneBuildDepth = s_assetDepth = 0;
            s_deferredObjects.Clear(); s_deferredComponents.Clear();
            s_fixedAccumulator = 0; s_inFrame = false;
        }

        // ---------------- creation
        internal static void OnGameObjectCreated(GameObject go)
        {
            if (s_assetDepth > 0) { go.m_isAsset = true; go.m_placeholderScope = true; return; }
            go.m_scene = SceneManager.s_activeScene;
            s_objects.Add(go);
            if (s_sceneBuildDepth > 0) go.m_placeholderScope = true;
            if (s_deferDepth > 0) s_deferredObjects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type, bool fromPlaceholder)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + type.FullName);
                return null;
            }
            // Asking for a RectTransform on an object that has a plain Transform gives null in
            // this stub, while Unity replaces the Transform with a RectTransform. Other Transform
            // requests return the existing transform, as in Unity.
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_transform is RectTransform || type == typeof(Transform) ? go.m_transform : null;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.m_components.All(c => c.m_destroyed || !req.IsInstanceOfType(c)))
                        AddComponent(go, req, fromPlaceholder);
            var comp = Attach(go, type);
            if (go.m_isAsset) return comp;
            if (s_deferDepth > 0) { comp.m_deferred = true; s_deferredComponents.Add(comp); return comp; }
            var extra = fromPlaceholder ? Placeholders.Fill(new List<Component> { comp }) : new List<Component>();
            foreach (var x in extra) x.m_deferred = false;
            if (go.activeInHierarchy) AwakeAndEnable(comp);
            foreach (var x in extra) if (!x.m_destroyed && x.m_gameObject.activeInHierarchy) AwakeAndEnable(x);
            return comp;
        }

        /// <summary>Adds a component without messages (no RequireComponent); the caller sends them.</summary>
        internal static Component AddComponentDeferred(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_transform;
            var comp = Attach(go, type);
            if (go.m_isAsset) return comp;
            comp.m_deferred = true;
            if (s_deferDepth > 0) s_deferredComponents.Add(comp);
            return comp;
        }

        /// <summary>Creates the component on go and registers it for messages and physics (not for a view template).</summary>
        static Component Attach(GameObject go, Type type)
        {
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.m_gameObject = go;
            go.m_components.Add(comp);
            if (go.m_isAsset) return comp;
            if (comp is MonoBehaviour mb) s_behaviours.Add(mb);
            if (comp is Rigidbody2D rb) s_bodies.Add(rb);
            return comp;
        }

        internal static void BeginDefer() { s_deferDepth++; }
        /// <summary>Ends a deferred block; at the outermost end applies the placeholder rule to the
        /// objects made in it (those flagged) and then sends Awake/OnEnable in creation order.</summary>
        internal static void EndDefer()
        {
            if (--s_deferDepth > 0) return;
            var objs = s_deferredObjects; var comps = s_deferredComponents;
            s_deferredObjects = new List<GameObject>(); s_deferredComponents = new List<Component>();
            // components added to objects made earlier are processed too; order: by object creation, then component order
            var all = new List<Component>();
            foreach (var g in objs) foreach (var c in g.m_components) if (comps.Contains(c) && !all.Contains(c)) all.Add(c);
            foreach (var c in comps) if (!all.Contains(c)) all.Add(c);
            foreach (var c in all) c.m_deferred = false;
            var fill = all.Where(c => c.m_gameObject.m_placeholderScope).ToList();
            var extra = Placeholders.Fill(fill);
            foreach (var c in extra) c.m_deferred = false;
            all.AddRange(extra);
            foreach (var c in all)
                if (!c.m_destroyed && c.m_gameObject.activeInHierarchy) AwakeAndEnable(c);
        }

        static void AwakeAndEnable(Component c)
        {
            if (c.m_deferred || c.m_destroyed) return;
            if (c is ParticleSystem ps) { ps.OnActivated(); return; }
            if (c is AudioSource src) { if (src.playOnAwake && src.clip != null && src.enabled) src.Play(); return; }
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_enabledCalled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_enabledCalled = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root, bool includeInactive)
        {
            if (!includeInactive && !root.activeInHierarchy) yield break;
            var stack = new Stack<Transform>();
            stack.Push(root.m_transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.m_gameObject;
                for (int i = t.m_children.Count - 1; i >= 0; i--)
                    if (includeInactive || t.m_children[i].m_gameObject.m_activeSelf) stack.Push(t.m_children[i]);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var g in Subtree(go, false).ToList())
                foreach (var c in g.m_components.ToList())
                    if (g.activeInHierarchy) AwakeAndEnable(c);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var g in Subtree(go, true).ToList())
                foreach (var c in g.m_components.ToList())
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.Stop(mb, x => true);
                        if (mb.m_enabledCalled) { mb.m_enabledCalled = false; Messages.Send(mb, "OnDisable"); }
                    }
        }
        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.m_deferred || mb.m_gameObject == null || mb.m_destroyed) return;
            if (mb.m_enabled) { if (mb.m_gameObject.activeInHierarchy) AwakeAndEnable(mb); }
            else if (mb.m_enabledCalled) { mb.m_enabledCalled = false; Messages.Send(mb, "OnDisable"); }
        }

        // ---------------- destruction
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0) { s_timedDestroy.Add((obj, Time.s_time + t)); return; }
            if (obj.m_pendingDestroy) return;
            obj.m_pendingDestroy = true;
            s_pendingDestroy.Add(obj);
        }
        internal static void FlushDestroys()
        {
            while (s_pendingDestroy.Count > 0)
            {
                var list = s_pendingDestroy.ToList(); s_pendingDestroy.Clear();
                foreach (var o in list) if (!o.m_destroyed) DestroyNow(o, true);
            }
        }
        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                var tree = Subtree(go, true).ToList();
                if (messages)
                {
                    foreach (var g in tree) foreach (var c in g.m_components.ToList())
                            if (c is MonoBehaviour mb && mb.m_enabledCalled) { mb.m_enabledCalled = false; Messages.Send(mb, "OnDisable"); }
                    foreach (var g in tree) foreach (var c in g.m_components.ToList())
                            if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroySent) { mb.m_destroySent = true; Messages.Send(mb, "OnDestroy"); }
                }
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
                go.m_transform.m_parent = null;
                foreach (var g in tree)
                {
                    g.m_destroyed = true;
                    foreach (var c in g.m_components) Forget(c);
                    s_objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored in this stub, whereas Unity refuses
                // with a logged error telling the caller to destroy the game object instead.
                if (c is Transform) return;
                if (messages && c is MonoBehaviour mb)
                {
                    if (mb.m_enabledCalled) { mb.m_enabledCalled = false; Messages.Send(mb, "OnDisable"); }
                    if (mb.m_awoken && !mb.m_destroySent) { mb.m_destroySent = true; Messages.Send(mb, "OnDestroy"); }
                }
                c.m_gameObject?.m_components.Remove(c);
                Forget(c);
            }
            else obj.m_destroyed = true;
        }
        static void Forget(Component c)
        {
            c.m_destroyed = true;
            if (c is MonoBehaviour mb) { s_behaviours.Remove(mb); mb.m_coroutines.Clear(); mb.m_invokes.Clear(); }
            if (c is Rigidbody2D rb) s_bodies.Remove(rb);
        }

        /// <summary>Scene unload: every root not kept by DontDestroyOnLoad.</summary>
        internal static void DestroySceneRoots()
        {
            foreach (var g in s_objects.Where(g => g.m_transform.m_parent == null && !g.m_ddol).ToList())
                DestroyNow(g, true);
            s_pendingDestroy.RemoveAll(o => o.m_destroyed);
        }

        // ---------------- finding
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var g in s_objects.ToList())
            {
                if (g.m_destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!name.Contains("/")) return s_objects.FirstOrDefault(g => !g.m_destroyed && g.m_name == name && g.activeInHierarchy);
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var g in s_objects.ToList())
            {
                if (g.m_destroyed || g.m_name != parts[0] || !g.activeInHierarchy) continue;
                if (rooted && g.m_transform.m_parent != null) continue;
                var t = g.m_transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.m_children.FirstOrDefault(c => c.m_gameObject.m_name == parts[i]);
                if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
            }
            return null;
        }

        // ---------------- invokes
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
        {
            if (Messages.FindMethod(mb.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            mb.m_invokes.Add(new InvokeEntry { method = method, time = Time.s_time + Math.Max(0, delay), rate = rate });
        }
        static void RunInvokes()
        {
            foreach (var mb in s_behaviours.ToList())
            {
                if (mb.m_destroyed || mb.m_invokes.Count == 0) continue;
                var due = mb.m_invokes.Where(i => i.time <= Time.s_time + 1e-9).ToList();
                foreach (var e in due)
                {
                    if (mb.m_destroyed) break;
                    int idx = mb.m_invokes.FindIndex(x => x.method == e.method && x.time == e.time && x.rate == e.rate);
                    if (idx < 0) continue; // cancelled meanwhile
                    if (e.rate > 0) { var n = e; n.time = e.time + e.rate; mb.m_invokes[idx] = n; }
                    else mb.m_invokes.RemoveAt(idx);
                    var m = Messages.FindMethod(mb.GetType(), e.method, 0);
                    if (m != null) Messages.Call(m, mb, null);
                }
            }
        }

        // ---------------- the frame
        static bool Runs(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_enabled && mb.m_awoken && !mb.m_deferred && mb.m_gameObject.activeInHierarchy; }

        static void StartPhase()
        {
            foreach (var mb in s_behaviours.ToList())
            {
                if (mb.m_started || !Runs(mb)) continue;
                mb.m_started = true;
                var r = Messages.Send(mb, "Start");
                if (r is System.Collections.IEnumerator e) Coroutines.Start(mb, e, "Start");
            }
        }
        static void Broadcast(string message)
        {
            foreach (var mb in s_behaviours.ToList())
                if (mb.m_started && Runs(mb)) Messages.Send(mb, message);
        }

        internal static void Frame(float dt)
        {
            if (s_inFrame) throw new InvalidOperationException("EngineLoop.Step called from inside a frame.");
            s_inFrame = true;
            try
            {
                // work requested while no frame was running
                FlushDestroys();
                SceneManager.ProcessPendingLoads();

                Time.frameCount++;
                Time.s_unscaledDeltaTime = dt;
                Time.s_unscaledTime += dt;
                float scaled = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
                Time.s_deltaTime = scaled;
                Time.s_time += scaled;

                PollOps();
                StartPhase();

                s_fixedAccumulator += scaled;
                float fdt = Time.fixedDeltaTime;
                while (s_fixedAccumulator >= fdt - 1e-7)
                {
                    s_fixedAccumulator -= fdt;
                    Time.s_fixedTime += fdt;
                    Time.s_inFixed = true;
                    try
                    {
                        Broadcast("FixedUpdate");
                        Physics2D.Simulate(fdt);
                        Coroutines.Resume(Coroutines.Phase.FixedUpdate);
                    }
                    finally { Time.s_inFixed = false; }
                }

                StartPhase();
                Broadcast("Update");
                RunInvokes();
                PollOps();
                Coroutines.Resume(Coroutines.Phase.Update);
                foreach (var td in s_timedDestroy.Where(x => x.time <= Time.s_time).ToList())
                {
                    s_timedDestroy.Remove(td);
                    if (!td.obj.m_destroyed) ScheduleDestroy(td.obj, 0);
                }
                Broadcast("LateUpdate");
                Coroutines.Resume(Coroutines.Phase.EndOfFrame);
                FlushDestroys();
                SceneManager.ProcessPendingLoads();
            }
            finally { s_inFrame = false; }
        }

        internal static void PollOps()
        {
            foreach (var op in s_pendingOps.ToList()) op.Poll();
            s_pendingOps.RemoveAll(o => o.m_done);
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (var mb in s_behaviours.ToList())
                if (!mb.m_destroyed && mb.m_awoken) Messages.SendWithArg(mb, message, arg);
        }
    }
}
