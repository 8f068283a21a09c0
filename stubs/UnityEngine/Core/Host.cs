// Engine stand-in (UnityEngine): the small host API of the stand-in: the scene table, stepping frames, running game time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        public class SceneEntry
        {
            public string Name;
            public Action Build;
        }
        /// <summary>Build Settings 里的场景表: 下标即 buildIndex.</summary>
        public static readonly List<SceneEntry> Scenes = new List<SceneEntry>();
        /// <summary>场景建好之后, Awake 之前 (宿主用来补空字段).</summary>
        public static event Action<Scene> SceneBuilt;

        /// <summary>像在编辑器里那样跑 (Application.isEditor); 默认像播放器.</summary>
        public static bool Editor { get; set; }

        public static void AddScene(string name, Action build) { Scenes.Add(new SceneEntry { Name = name, Build = build }); }

        internal static void Build(int index, int handle)
        {
            GameObject.suspendAwake++;
            try { Scenes[index].Build?.Invoke(); }
            finally { GameObject.suspendAwake--; }
            var scene = new Scene(handle);
            SceneBuilt?.Invoke(scene);
            foreach (var root in scene.GetRootGameObjects()) root.AwakeTree();
        }

        /// <summary>清空一切: 物体, 场景, 时间, 输入 (测试之间用).</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.All.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            GameObject.All.Clear();
            PlayerLoop.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            MouseEvents.Reset();
            Screen.Reset();
            Microphone.Reset();
            Scenes.Clear();
            SceneBuilt = null;
            ResetAssets();
        }

        /// <summary>立即加载一个场景 (程序启动时加载场景 0).</summary>
        public static void LoadScene(int index) { SceneManager.Load(index, LoadSceneMode.Single); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Networking.UnityWebRequest.Settle(1000);
                PlayerLoop.Frame();
                Input.EndFrame();
            }
        }
        /// <summary>跑 N 秒游戏时间.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, (int)Math.Round(seconds / Time.Step));
            Step(frames);
        }
        /// <summary>跑到条件成立, 最多 maxSeconds 游戏秒; 返回条件是否成立.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds / Time.Step);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }
        /// <summary>有些作业在真实线程上完成 (网络): 每帧之间让出一点真实时间.</summary>
        public static bool RunUntilReal(Func<bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (DateTime.UtcNow < end)
            {
                if (condition()) return true;
                Step();
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }
    }
}
