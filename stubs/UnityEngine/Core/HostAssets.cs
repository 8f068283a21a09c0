// Engine stand-in (UnityEngine): the host's asset table (prefabs the project loads from Resources that are not in the tree, built by the host on first load).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        static readonly Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>资源表: Resources 里的路径 → 建出这个资源 (预制体) 的方法. 第一次加载时建, 建出的物体不在场景里, 不醒来.</summary>
        public static void AddAsset(string path, Func<Object> build) { assetBuilders[path] = build; assets.Remove(path); }

        internal static Object LoadAsset(string path, Type type)
        {
            if (!assetBuilders.TryGetValue(path, out var build)) return null;
            if (!assets.TryGetValue(path, out var o) || !o)
            {
                GameObject.suspendAwake++;
                try { o = build(); }
                finally { GameObject.suspendAwake--; }
                if (o is GameObject go)
                {
                    go.sceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
                    go.isAsset = true;
                    foreach (var t in go.GetComponentsInChildren<Transform>(true)) GameObject.All.Remove(t.gameObject);
                }
                assets[path] = o;
            }
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return null;
        }

        static void ResetAssets() { assetBuilders.Clear(); assets.Clear(); }
    }
}
