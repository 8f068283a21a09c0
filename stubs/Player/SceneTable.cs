// The program's start: the host's scene table (the engine's scenes are not in the tree): each scene's root objects
// and the project components they hold, their serialized fields wired as the code reads them; the prefabs they load.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class SceneTable
    {
        public static void Register()
        {
            Host.Reset();
            Host.SceneBuilt += FillEmptyFields;
            // 0 Logo: 两秒后加载场景 1
            Host.AddScene("Logo", () =>
            {
                new GameObject("Logo").AddComponent<Logo>();
            });
            // 1 登录/注册
            Host.AddScene("Login", LoginScene.Build);
            // 2 Loading: 取用户信息和主城要的数据
            Host.AddScene("Loading", HubScenes.Loading);
            // 3 主城
            Host.AddScene("MajorCity", MajorCityScene.Build);
            // 4 进入编程世界前的加载, 5 编程世界
            Host.AddScene("FreeLoading", HubScenes.FreeLoading);
            Host.AddScene("CodeZhiMA", CodeZhiMAScene.Build);
            CodeZhiMAScene.RegisterAssets();
            // 6 旧的主题编辑器 (UiManager): 没有场景加载它, 用 --scene ThemeEditor 从它开始
            Host.AddScene("ThemeEditor", ThemeEditorScene.Build);
            ThemeEditorScene.RegisterAssets();
            // 应用跑在触摸屏上: 按着的鼠标左键是第一根手指
            Input.mouseIsTouch = true;
        }

        static readonly System.Collections.Generic.HashSet<(UnityEngine.Object, string)> leftEmpty = new System.Collections.Generic.HashSet<(UnityEngine.Object, string)>();
        /// <summary>场景里留空的字段 (运行时才设的, 如当前选中的物体): 不用空白子物体补.</summary>
        public static void LeaveEmpty(UnityEngine.Object component, params string[] fields)
        {
            foreach (var f in fields) leftEmpty.Add((component, f));
        }

        /// <summary>表里没连的引擎对象字段 (GameObject, Transform, UI ...) 用以字段命名的空白子物体补上; 空的字符串和数组字段是空串和空数组.</summary>
        static void FillEmptyFields(Scene scene)
        {
            // Unlike a scene loaded by Unity, where an unset reference field stays null, each
            // unset engine-object field here gets a blank child named after the field; an existing
            // child of that name is reused.
            foreach (var root in scene.GetRootGameObjects())
                foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (mb.GetType().Namespace != null && mb.GetType().Namespace.StartsWith("UnityEngine")) continue;
                    for (var t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                            // Unity still serializes [HideInInspector] fields, so a hidden string
                            // or array would be empty there; here such a field is skipped and
                            // keeps null.
                            if (f.GetCustomAttribute<HideInInspector>() != null || leftEmpty.Contains((mb, f.Name))) continue;
                            if (f.IsNotSerialized || f.GetValue(mb) as UnityEngine.Object != null) continue;
                            var ft = f.FieldType;
                            // 场景里存下的字符串和数组没有 null: 空串, 空数组
                            if (ft == typeof(string) && f.GetValue(mb) == null) { f.SetValue(mb, ""); continue; }
                            if (ft.IsArray && f.GetValue(mb) == null) { f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                            bool engine = ft.Assembly == typeof(GameObject).Assembly;
                            if (!engine || !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) || ft.IsAbstract) continue;
                            var child = mb.transform.Find(f.Name)?.gameObject;
                            if (child == null)
                            {
                                child = new GameObject(f.Name);
                                child.transform.SetParent(mb.transform, false);
                            }
                            object value = ft == typeof(GameObject) ? child : (object)(child.GetComponent(ft) ?? child.AddComponent(ft));
                            f.SetValue(mb, value);
                        }
                }
            leftEmpty.Clear();
        }
    }
}
