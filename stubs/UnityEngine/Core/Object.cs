// Engine stand-in (UnityEngine): Object, Instantiate, Destroy and the object finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    [Serializable]
    public class Object
    {
        static int nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] int instanceId = ++nextId;
        [NonSerialized] string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return instanceId; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate: 深拷贝 ----
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = Cloner.Clone(original, parent, false);
            var t = TransformOf(copy);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return Cloner.Finish(copy);
        }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Finish(Cloner.Clone(original, parent, instantiateInWorldSpace));
        }
        public static Object Instantiate(Object original)
        {
            return Cloner.Finish(Cloner.Clone(original, null, false));
        }
        static Transform TransformOf(Object o)
        {
            if (o is GameObject g) return g.transform;
            if (o is Component c) return c.transform;
            return null;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, so any object is flagged at once; Unity refuses
        /// to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() { destroyed = true; }
        public static void DontDestroyOnLoad(Object target)
        {
            var t = TransformOf(target);
            // Here the root of whatever hierarchy holds the target moves to the DontDestroyOnLoad
            // scene; Unity acts only on root objects or their components and warns for a child.
            if (t != null) t.root.gameObject.sceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
        }

        // ---- 查找 ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in GameObject.All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
            }
            return list.ToArray();
        }
    }

    /// <summary>Instantiate 的深拷贝: 复制序列化字段, 把指向被复制层级内部的引用换成副本.</summary>
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is GameObject go) return CloneGameObject(go, parent, worldStays, map);
            if (original is Component c)
            {
                CloneGameObject(c.gameObject, parent, worldStays, map);
                return (Object)map[c];
            }
            var receiver = original as ISerializationCallbackReceiver;
            if (receiver != null) receiver.OnBeforeSerialize();
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            map[original] = copy;
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            if (copy is ISerializationCallbackReceiver r2) r2.OnAfterDeserialize();
            return copy;
        }

        public static Object Finish(Object copy)
        {
            GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go != null) go.AwakeTree();
            return copy;
        }

        static GameObject CloneGameObject(GameObject src, Transform parent, bool worldStays, Dictionary<object, object> map)
        {
            var copy = Build(src, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component sc && !(sc is Transform))
                    CopyFields(sc, pair.Value, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Transform st)
                {
                    var ct = (Transform)pair.Value;
                    ct.CopyLocal(st);
                }
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, worldStays);
            return copy;
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var copy = new GameObject(src.transform.GetType(), src.name);
            copy.isPlaceholder = src.isPlaceholder;
            copy.tag = src.tag;
            copy.layer = src.layer;
            copy.activeSelfField = src.activeSelf;
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc, false);
                if (c is Behaviour b) ((Behaviour)cc).enabledField = b.enabled;
                map[c] = cc;
            }
            foreach (Transform child in src.transform)
            {
                var cg = Build(child.gameObject, map);
                cg.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var f)) return f;
                var list = new List<FieldInfo>();
                for (var x = t; x != null && x != typeof(Object) && x != typeof(object); x = x.BaseType)
                    foreach (var fi in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // A public readonly field passes this filter and is copied by Instantiate;
                        // Unity serializes no readonly field, so its clone keeps the constructor's
                        // value.
                        if (fi.IsNotSerialized || fi.IsInitOnly && !fi.IsPublic) continue;
                        if (!fi.IsPublic && fi.GetCustomAttribute<SerializeField>() == null) continue;
                        if (typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
                        list.Add(fi);
                    }
                return fieldCache[t] = list.ToArray();
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var fi in SerializedFields(src.GetType()))
                fi.SetValue(dst, CloneValue(fi.GetValue(src), map));
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : v;
            // A plain object reached through two fields becomes one shared copy here; Unity's
            // serializer, outside SerializeReference, gives each field its own copy.
            if (map.TryGetValue(v, out var done)) return done;
            if (t.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)v;
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in l) nl.Add(CloneValue(e, map));
                return nl;
            }
            // A struct comes back as is, so a list or class inside it stays shared between
            // original and clone; Unity copies the struct's serialized contents too.
            if (t.IsValueType) return v;
            // A class not marked Serializable is passed on as the same instance, so both share it;
            // Unity skips such a field, leaving the clone its default or initializer value.
            if (!t.IsSerializable || typeof(Delegate).IsAssignableFrom(t)) return v;
            object copy;
            try { copy = Activator.CreateInstance(t, true); } catch { return v; }
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
