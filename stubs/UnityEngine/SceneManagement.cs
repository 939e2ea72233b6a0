// Stand-in for Unity's UnityEngine.SceneManagement: Scene, SceneManager and LoadSceneMode. Scenes
// come from the table the host registers with EngineLoop.RegisterScene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_handle;
        internal string m_name;
        internal Scene(int handle, string name) { m_handle = handle; m_name = name; }
        public int handle { get { return m_handle; } }
        public string name { get { return m_name ?? ""; } }
        /// <summary>
        /// The path is always built from the name under Assets/Scenes. Unity returns the scene's
        /// actual asset path, wherever the file lies.
        /// </summary>
        public string path { get { return m_handle == 0 || m_handle == -1 ? "" : "Assets/Scenes/" + name + ".unity"; } }
        public int buildIndex { get { return EngineLoop.s_sceneOrder.IndexOf(name); } }
        public bool isLoaded { get { return m_handle != 0 && (m_handle == -1 || SceneManager.s_loaded.Contains(this)); } }
        public bool IsValid() { return m_handle != 0; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects()
        {
            var me = this;
            return Engine.LiveObjects().Where(g => g.m_transform.m_parent == null && g.m_scene == me).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
        public bool Equals(Scene o) { return m_handle == o.m_handle; }
        public override bool Equals(object o) { return o is Scene s && Equals(s); }
        public override int GetHashCode() { return m_handle; }
    }

    public static class SceneManager
    {
        internal static readonly Scene s_ddolScene = new Scene(-1, "DontDestroyOnLoad");
        internal static Scene s_activeScene = new Scene(1, "");
        internal static readonly List<Scene> s_loaded = new List<Scene> { new Scene(1, "") };
        static int s_nextHandle = 2;
        static bool s_ranInitMethods;

        sealed class PendingLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; }
        static readonly List<PendingLoad> s_pending = new List<PendingLoad>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static void ResetAll()
        {
            s_pending.Clear();
            s_activeScene = new Scene(1, ""); s_loaded.Clear(); s_loaded.Add(s_activeScene); s_nextHandle = 2;
            s_ranInitMethods = false;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }

        public static int sceneCount { get { return s_loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return EngineLoop.s_sceneOrder.Count; } }
        public static Scene GetActiveScene() { return s_activeScene; }
        public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; var old = s_activeScene; s_activeScene = scene; activeSceneChanged?.Invoke(old, scene); return true; }
        public static Scene GetSceneAt(int index) { return s_loaded[index]; }
        public static Scene GetSceneByName(string name) { return s_loaded.FirstOrDefault(s => s.name == name); }

        static string Check(string sceneName)
        {
            if (sceneName == null || !EngineLoop.s_scenes.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded. (No scene of that name is registered with EngineLoop.RegisterScene.)");
            return sceneName;
        }
        static string NameOf(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= EngineLoop.s_sceneOrder.Count)
                throw new ArgumentException("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
            return EngineLoop.s_sceneOrder[buildIndex];
        }

        /// <summary>Takes effect at the end of the current frame (or at the next step if no frame runs).</summary>
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { s_pending.Add(new PendingLoad { name = Check(sceneName), mode = mode }); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Progress starts at 0.9 and stays there until the queued load runs. Unity reports
            // progress rising from 0 while it loads, and holds it at 0.9 only while activation is
            // held back.
            var op = new AsyncOperation { m_progress = 0.9f };
            s_pending.Add(new PendingLoad { name = Check(sceneName), mode = mode, op = op });
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }

        internal static void ProcessPendingLoads()
        {
            while (s_pending.Count > 0)
            {
                var p = s_pending[0];
                if (p.op != null && !p.op.m_allowSceneActivation) return; // held until allowed (progress stays 0.9)
                s_pending.RemoveAt(0);
                DoLoad(p.name, p.mode);
                p.op?.Complete();
            }
        }

        static void DoLoad(string name, LoadSceneMode mode)
        {
            if (!s_ranInitMethods) RunInitMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
            var old = s_activeScene;
            if (mode == LoadSceneMode.Single)
            {
                Engine.DestroySceneRoots();
                foreach (var s in s_loaded.ToList()) sceneUnloaded?.Invoke(s);
                s_loaded.Clear();
            }
            var scene = new Scene(s_nextHandle++, name);
            s_loaded.Add(scene);
            if (mode == LoadSceneMode.Single) s_activeScene = scene;
            var build = EngineLoop.s_scenes[name];
            var prevActive = s_activeScene;
            s_activeScene = scene; // objects the build makes belong to the new scene
            Engine.BeginDefer();
            Engine.s_sceneBuildDepth++;
            try { build?.Invoke(); }
            finally
            {
                Engine.s_sceneBuildDepth--;
                Engine.EndDefer();
            }
            if (mode != LoadSceneMode.Single) s_activeScene = prevActive;
            Time.s_levelLoadTime = Time.s_time;
            if (mode == LoadSceneMode.Single && old != s_activeScene) activeSceneChanged?.Invoke(old, s_activeScene);
            sceneLoaded?.Invoke(scene, mode);
            if (!s_ranInitMethods) { s_ranInitMethods = true; RunInitMethods(RuntimeInitializeLoadType.AfterSceneLoad); }
            EngineLoop.RaiseSceneLoaded(name);
        }

        static void RunInitMethods(RuntimeInitializeLoadType when)
        {
            foreach (var a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies)
            {
                var n = a.GetName().Name ?? "";
                if (a.IsDynamic || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n == "mscorlib" || n == "netstandard" || n.StartsWith("Newtonsoft")) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var at = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (at == null || m.GetParameters().Length != 0) continue;
                        // Any load type other than AfterSceneLoad runs with the BeforeSceneLoad
                        // group, just before the first scene load. Unity runs its other load
                        // types, such as SubsystemRegistration and AfterAssembliesLoaded, at their
                        // own earlier points.
                        var lt = at.loadType == RuntimeInitializeLoadType.AfterSceneLoad ? RuntimeInitializeLoadType.AfterSceneLoad : RuntimeInitializeLoadType.BeforeSceneLoad;
                        if (lt == when) Messages.Call(m, null, null);
                    }
            }
        }
    }
}
