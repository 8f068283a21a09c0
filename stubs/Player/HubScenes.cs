// The program's start: the Loading and FreeLoading scenes of the host's table.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class HubScenes
    {
        /// <summary>Loading: 进度条到 5 (场景 0.5, 用户信息 0.5, 四个请求各 1) 时进入主城.</summary>
        public static void Loading()
        {
            var loading = new GameObject("Loading", typeof(RectTransform)).AddComponent<global::Loading>();
            var bar = new GameObject("progressBar", typeof(RectTransform)).AddComponent<Slider>();
            bar.transform.SetParent(loading.transform, false);
            bar.maxValue = 5;
            LoginScene.Set(loading, "progressBar", bar);
        }

        /// <summary>FreeLoading: 两秒后加载 CodeZhiMA, 进度条满了进入.</summary>
        public static void FreeLoading()
        {
            new GameObject("FreeLoading", typeof(RectTransform)).AddComponent<global::FreeLoading>();
        }
    }
}
