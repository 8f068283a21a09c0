// The program's start: the Loading, FreeLoading and CodeZhiMA scenes of the host's table (CodeZhiMA only shows the course code that arrived, until the coding world is built).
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

        /// <summary>
        /// CodeZhiMA (地图编辑和编程世界) 还没有搭: 场景里只有一行字, 显示带进来的课程代码 (ProcessController.StudentCode).
        /// </summary>
        public static void CodeZhiMA()
        {
            var root = new GameObject("CodeZhiMA", typeof(RectTransform));
            var code = new GameObject("StudentCode", typeof(RectTransform)).AddComponent<Text>();
            code.transform.SetParent(root.transform, false);
            code.text = ProcessController.Instance.StudentCode;
        }
    }
}
