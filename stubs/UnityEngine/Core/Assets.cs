// Engine stand-in (UnityEngine): ScriptableObject, TextAsset, Resources (text from the project's Resources folders, the host's asset table, blank placeholders otherwise), PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [Serializable]
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(string className)
        {
            var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null)
                    ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } }).FirstOrDefault(x => x.Name == className);
            return t == null ? null : CreateInstance(t);
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Call("Awake");
            so.Call("OnEnable");
            return so;
        }
        internal void Call(string message)
        {
            var mi = Messages.Lifecycle(GetType(), message);
            if (mi != null) Messages.Invoke(this, mi, null);
        }
        internal override void DestroyNow()
        {
            if (destroyed) return;
            Call("OnDisable");
            Call("OnDestroy");
            base.DestroyNow();
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        /// <summary>程序目录下的 Resources 文件夹 (构建时从项目的 Resources 文件夹拷贝过来).</summary>
        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string FindText(string path)
        {
            foreach (var ext in textExt)
            {
                var f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && systemTypeInstance != typeof(GameObject))
            {
                var file = FindText(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
                if (systemTypeInstance == typeof(TextAsset)) return null;
            }
            var asset = Host.LoadAsset(path, systemTypeInstance);
            if (asset != null) return asset;
            string key = systemTypeInstance.FullName + ":" + path;
            if (placeholders.TryGetValue(key, out var o) && o) return o;
            // A path found neither in the Resources folder nor in the host's table gets a blank
            // placeholder, cached per type and path, where Unity returns null.
            o = MakePlaceholder(path, systemTypeInstance);
            if (o != null) placeholders[key] = o;
            return o;
        }

        /// <summary>缺失的美术资源: 空白占位.</summary>
        static Object MakePlaceholder(string path, Type type)
        {
            string n = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                var go = GameObject.Placeholder(n);
                go.sceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
                GameObject.All.Remove(go);
                go.isAsset = true;
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)MakePlaceholder(path, typeof(GameObject));
                return go.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = n;
                return so;
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var a = (Object)Activator.CreateInstance(type);
                a.name = n;
                return a;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path);
            // Only text files in that folder are returned, and none at all unless the requested
            // type accepts a TextAsset. Unity also returns the folder's other assets of that type.
            if (!Directory.Exists(dir) || !type.IsAssignableFrom(typeof(TextAsset))) return new Object[0];
            return Directory.GetFiles(dir).Where(f => textExt.Contains(Path.GetExtension(f)))
                .Select(f => (Object)new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { asset = Load(path, type) };
            // The request is already done when it is returned, where Unity finishes loading on a
            // later frame.
            r.Complete();
            return r;
        }
        /// <summary>所有对象, 包括未激活的.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var list = new List<Object>();
            // Only objects in GameObject.All and their components not yet destroyed are returned.
            // ScriptableObjects and placeholders made by Load are not found, unlike Unity, which
            // also returns loaded assets.
            foreach (var go in GameObject.All.ToArray())
            {
                if (type.IsInstanceOfType(go)) list.Add(go);
                list.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            return list.ToArray();
        }
        /// <summary>
        /// Empty here; Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }

    /// <summary>PlayerPrefs 存在 persistentDataPath/PlayerPrefs.txt, 一行一个键.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) data[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                    }
                return data;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        /// <summary>重新从文件读 (换了存档目录时).</summary>
        public static void Reload() { data = null; }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Data.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }
        /// <summary>
        /// Every change rewrites the whole file at once, where Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, string value) { Data[key] = value; Save(); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        /// <summary>没有这个键时给缺省值; 缺省值为 null 时引擎给空串.</summary>
        public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out var v) ? v : defaultValue ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out var v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var i) ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Data.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }
}
