// Engine stand-in (UnityEngine): GameObject with components, activation, tags, messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal static int suspendAwake;
        internal bool isPlaceholder;
        /// <summary>资源 (预制体): 不在场景里, 不参与查找.</summary>
        internal bool isAsset;
        internal int sceneHandle;
        Transform transformField;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(typeof(Transform), name) { }
        public GameObject(string name, params Type[] components) : this(components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform), name)
        {
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        /// <summary>一个物体和它的 Transform (或 RectTransform); 组件在外面加.</summary>
        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            sceneHandle = SceneManager.ActiveHandle;
            Attach((Component)Activator.CreateInstance(transformType, true), false);
            All.Add(this);
        }

        /// <summary>空白占位物体: 代码要的组件或子物体缺了就给一个新的.</summary>
        public static GameObject Placeholder(string name)
        {
            var go = new GameObject(name);
            go.isPlaceholder = true;
            return go;
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Scene scene { get { return new Scene(transform.root.gameObject.sceneHandle); } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && !isAsset && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// Any string is simply compared here, whereas Unity's CompareTag throws for a tag that is
        /// not defined.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            bool after = activeInHierarchy;
            if (before == after) return;
            if (after) AwakeTree(); else DisableTree();
        }

        internal void Attach(Component c, bool run)
        {
            c.gameObjectField = this;
            if (c is Transform t)
            {
                if (transformField != null)
                {
                    t.TakeOver(transformField);
                    components.Remove(transformField);
                    transformField.destroyed = true;
                }
                transformField = t;
                components.Insert(0, t);
                return;
            }
            components.Add(c);
            if (run && suspendAwake == 0 && activeInHierarchy) c.RunAwake();
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy || suspendAwake > 0) return;
            foreach (var c in components.ToArray()) c.RunAwake();
            foreach (var child in transform.Children.ToArray()) child.gameObject.AwakeTree();
        }
        internal void DisableTree()
        {
            foreach (var c in components.ToArray()) c.RunDisable();
            foreach (var child in transform.Children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.DisableTree();
        }

        // ---- 组件 ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type.IsAbstract) throw new ArgumentException("Cannot add component of abstract type " + type);
            var c = (Component)Activator.CreateInstance(type, true);
            foreach (var rc in type.GetCustomAttributes<RequireComponent>(true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            Attach(c, true);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // A missing component on a placeholder object is created and returned, while Unity's
            // GetComponent never adds a component and gives null.
            if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type));
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject go, Type type, bool inactive, List<Component> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents(type));
            foreach (var child in go.transform.Children) Collect(child.gameObject, type, inactive, list);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            // This walk also looks at inactive parents, whereas Unity's GetComponentInParent
            // without includeInactive skips inactive objects.
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.components.FirstOrDefault(x => !x.destroyed && type.IsInstanceOfType(x));
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            // includeInactive is ignored, so components on inactive parents are always included,
            // whereas Unity leaves them out when it is false.
            for (var t = transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        // ---- 消息 ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                received |= Messages.Call(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // options is ignored: every level is sent with DontRequireReceiver, so nothing is
            // logged when no method answers, whereas Unity logs an error for RequireReceiver.
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            // Every object is sent with DontRequireReceiver, so RequireReceiver never logs an
            // error here, unlike Unity.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (var child in transform.Children.ToArray()) child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        // ---- 查找 ----
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var path = name.TrimStart('/');
                var first = path.Split('/')[0];
                foreach (var root in All.Where(g => g.activeInHierarchy && g.transform.parent == null && g.name == first).ToArray())
                {
                    var rest = path.Length > first.Length ? path.Substring(first.Length + 1) : "";
                    var t = rest == "" ? root.transform : root.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return All.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        /// <summary>
        /// An undefined tag gives an empty array here, whereas Unity throws for it
        /// (FindGameObjectWithTag gives null here and throws in Unity).
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return All.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Only a Transform is added, whereas Unity's CreatePrimitive also adds a MeshFilter, a
            // MeshRenderer and a collider.
            var go = new GameObject(type.ToString());
            return go;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.Children.ToArray()) child.gameObject.DestroyNow();
            if (activeInHierarchy) DisableTree();
            foreach (var c in components.ToArray()) c.RunDestroy();
            if (transform.parent != null) transform.SetParent(null, false);
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            All.Remove(this);
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    /// <summary>引擎按名字调用的消息方法 (Awake, Update, SendMessage ...).</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        public static MethodInfo[] Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out var m)) return m;
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == mi.GetBaseDefinition()))
                            list.Add(mi);
                return cache[(type, name)] = list.ToArray();
            }
        }
        public static MethodInfo Lifecycle(Type type, string name)
        {
            return Find(type, name).FirstOrDefault(m => m.GetParameters().Length == 0);
        }
        /// <summary>调用一个消息, 返回是否有接收者.</summary>
        public static bool Call(object target, string name, object value)
        {
            var methods = Find(target.GetType(), name);
            var mi = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                     ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (mi == null) return false;
            Invoke(target, mi, mi.GetParameters().Length == 0 ? null : new[] { value });
            return true;
        }
        public static object Invoke(object target, MethodInfo mi, object[] args)
        {
            try
            {
                var r = mi.Invoke(target, args);
                if (r is System.Collections.IEnumerator e && target is MonoBehaviour mb && mi.ReturnType == typeof(System.Collections.IEnumerator))
                    mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }
    }
}
