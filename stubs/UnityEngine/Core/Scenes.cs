// Engine stand-in (UnityEngine.SceneManagement): scenes built from the host's table, loaded at the end of a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name { get { return SceneManager.NameOf(handle); } }
        public int buildIndex { get { return SceneManager.IndexOf(handle); } }
        public bool isLoaded { get { return handle != 0 && SceneManager.loaded.ContainsKey(handle); } }
        public bool IsValid() { return handle != 0; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        /// <summary>
        /// The path is built from the name under Assets/Scenes here; Unity reports the scene
        /// asset's real path.
        /// </summary>
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return GameObject.All.Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        internal static readonly Dictionary<int, int> loaded = new Dictionary<int, int>(); // handle -> build index
        static int nextHandle = 1;
        internal static int ActiveHandle;
        class Pending { public int index; public AsyncOperation op; public int frames; public LoadSceneMode mode; }
        static readonly List<Pending> pending = new List<Pending>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return Host.Scenes.Count; } }

        internal static string NameOf(int handle)
        {
            if (handle == DontDestroyHandle) return "DontDestroyOnLoad";
            return loaded.TryGetValue(handle, out var i) && i < Host.Scenes.Count ? Host.Scenes[i].Name : "";
        }
        internal static int IndexOf(int handle) { return loaded.TryGetValue(handle, out var i) ? i : -1; }
        internal static void Reset() { loaded.Clear(); pending.Clear(); ActiveHandle = 0; }

        static int Resolve(string sceneName)
        {
            var n = System.IO.Path.GetFileNameWithoutExtension(sceneName);
            int i = Host.Scenes.FindIndex(s => s.Name == n);
            if (i < 0) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }
        static void Check(int index)
        {
            if (index < 0 || index >= Host.Scenes.Count) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
        }

        public static Scene GetActiveScene() { return new Scene(ActiveHandle); }
        /// <summary>
        /// Any scene, even one not loaded or invalid, becomes active here and true is returned;
        /// Unity returns false for a scene that isn't loaded.
        /// </summary>
        public static bool SetActiveScene(Scene scene) { var old = GetActiveScene(); ActiveHandle = scene.handle; activeSceneChanged?.Invoke(old, scene); return true; }
        public static Scene GetSceneByName(string name) { foreach (var kv in loaded) if (NameOf(kv.Key) == name) return new Scene(kv.Key); return default(Scene); }
        public static Scene GetSceneByBuildIndex(int index) { foreach (var kv in loaded) if (kv.Value == index) return new Scene(kv.Key); return default(Scene); }
        public static Scene GetSceneAt(int i) { return new Scene(loaded.Keys.ElementAt(i)); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName) { LoadScene(Resolve(sceneName), LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(Resolve(sceneName), mode); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Check(sceneBuildIndex);
            pending.Add(new Pending { index = sceneBuildIndex, mode = mode });
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Resolve(sceneName), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(Resolve(sceneName), mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            Check(sceneBuildIndex);
            var op = new AsyncOperation();
            pending.Add(new Pending { index = sceneBuildIndex, op = op, mode = mode });
            return op;
        }

        /// <summary>帧尾: 同步加载立即进行; 异步加载几帧后到 0.9, 允许激活时才进入.</summary>
        internal static void ProcessPending()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.op != null)
                {
                    p.frames++;
                    // Progress rises by 0.3 per frame end whatever the scene, so with activation
                    // allowed it loads at the third frame end (0.3, 0.6, 0.9); Unity's progress
                    // follows the actual background load.
                    p.op.progressField = Mathf.Min(0.9f, p.frames * 0.3f);
                    if (p.op.progressField < 0.9f || !p.op.allowSceneActivation) continue;
                }
                pending.Remove(p);
                Load(p.index, p.mode);
                p.op?.Complete();
            }
        }

        internal static void Load(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var h in loaded.Keys.ToArray())
                {
                    var old = new Scene(h);
                    foreach (var go in old.GetRootGameObjects()) go.DestroyNow();
                    loaded.Remove(h);
                    sceneUnloaded?.Invoke(old);
                }
            }
            int handle = nextHandle++;
            loaded[handle] = index;
            var previous = ActiveHandle;
            if (mode == LoadSceneMode.Single || ActiveHandle == 0) ActiveHandle = handle;
            Time.levelLoadedAt = Time.time;
            Host.Build(index, handle);
            if (previous != ActiveHandle) activeSceneChanged?.Invoke(new Scene(previous), new Scene(ActiveHandle));
            sceneLoaded?.Invoke(new Scene(handle), mode);
        }
    }
}
